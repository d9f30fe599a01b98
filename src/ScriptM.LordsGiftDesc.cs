public partial class ScriptM 
{
	/// <summary>
	/// Builds the level-scaled row table for this equipment as one LPC array of small integer
	/// arrays and hands it back typed as object, so callers must treat the result as an LPC array
	/// themselves. Two row shapes are mixed. Four-element rows carry an identifier, an amount, the
	/// constant 23014 and a trailing number. Three-element rows carry an identifier, the constant 1
	/// and a trailing number. The trailing numbers rise in append order (1, 10, 11, 20, 21, 30, 31,
	/// 40, 41, 50), and the array keeps that order.
	/// </summary>
	private static object LEVIATHAN_EQUIP_B_PROP(int level)
	{
		// The outer array starts empty and receives exactly ten rows below, one per block; nothing
		// is filtered or skipped, whatever level is passed.
		Logic.LPC.LPCValue value = Logic.LPC.LPCValueFactory.CreateArray();
		
		// The maximum HP for the given level is computed once and shared by every HP-based row, so
		// all percentages below come from the same base and the formula is not evaluated
		// repeatedly.
		int hp = Formula<int>("CALC_LEVEL_MAX_HP", level);
		
		// First four-element row: its amount is 2 percent of hp. The other three HP-based rows use
		// 1 percent.
		Logic.LPC.LPCValue hpPropLv1 = Logic.LPC.LPCValueFactory.CreateArray();
		hpPropLv1.AsArray.Add(Logic.LPC.LPCValueFactory.Create(2885));
		// The double product is cast to int, which truncates toward zero. For hp = 12345 this
		// gives 246.9 → 246. Any hp below 50 gives 0, so at very low levels this amount can be
		// zero.
		hpPropLv1.AsArray.Add(Logic.LPC.LPCValueFactory.Create((int)(hp * 0.02)));
		hpPropLv1.AsArray.Add(Logic.LPC.LPCValueFactory.Create(23014));
		hpPropLv1.AsArray.Add(Logic.LPC.LPCValueFactory.Create(1));
		value.AsArray.Add(hpPropLv1);
		
		// Three-element row with leading identifier 8. The same shape repeats with trailing 20, 40
		// and 50. Only the trailing number changes between these repeats.
		Logic.LPC.LPCValue attackNumPropLv10 = Logic.LPC.LPCValueFactory.CreateArray();
		attackNumPropLv10.AsArray.Add(Logic.LPC.LPCValueFactory.Create(8));
		attackNumPropLv10.AsArray.Add(Logic.LPC.LPCValueFactory.Create(1));
		attackNumPropLv10.AsArray.Add(Logic.LPC.LPCValueFactory.Create(10));
		value.AsArray.Add(attackNumPropLv10);
		
		// This four-element row is the only one here whose amount is a fixed 5 rather than a share
		// of hp, so it does not change with level.
		Logic.LPC.LPCValue hitRatePropLv11 = Logic.LPC.LPCValueFactory.CreateArray();
		hitRatePropLv11.AsArray.Add(Logic.LPC.LPCValueFactory.Create(4053));
		hitRatePropLv11.AsArray.Add(Logic.LPC.LPCValueFactory.Create(5));
		hitRatePropLv11.AsArray.Add(Logic.LPC.LPCValueFactory.Create(23014));
		hitRatePropLv11.AsArray.Add(Logic.LPC.LPCValueFactory.Create(11));
		value.AsArray.Add(hitRatePropLv11);
		
		Logic.LPC.LPCValue attackNumPropLv20 = Logic.LPC.LPCValueFactory.CreateArray();
		attackNumPropLv20.AsArray.Add(Logic.LPC.LPCValueFactory.Create(8));
		attackNumPropLv20.AsArray.Add(Logic.LPC.LPCValueFactory.Create(1));
		attackNumPropLv20.AsArray.Add(Logic.LPC.LPCValueFactory.Create(20));
		value.AsArray.Add(attackNumPropLv20);
		
		// This row and the ones at trailing 31 and 41 share identifier 2885 with the first row but
		// use 1 percent of hp. For hp = 12345 that is 123.45 → 123.
		Logic.LPC.LPCValue absPropLv21 = Logic.LPC.LPCValueFactory.CreateArray();
		absPropLv21.AsArray.Add(Logic.LPC.LPCValueFactory.Create(2885));
		absPropLv21.AsArray.Add(Logic.LPC.LPCValueFactory.Create((int)(hp * 0.01)));
		absPropLv21.AsArray.Add(Logic.LPC.LPCValueFactory.Create(23014));
		absPropLv21.AsArray.Add(Logic.LPC.LPCValueFactory.Create(21));
		value.AsArray.Add(absPropLv21);
		
		// Three-element row with leading identifier 118. It is the only three-element row here
		// that does not start with 8, and the C variant below repeats it unchanged.
		Logic.LPC.LPCValue finalEquip16Lv30 = Logic.LPC.LPCValueFactory.CreateArray();
		finalEquip16Lv30.AsArray.Add(Logic.LPC.LPCValueFactory.Create(118));
		finalEquip16Lv30.AsArray.Add(Logic.LPC.LPCValueFactory.Create(1));
		finalEquip16Lv30.AsArray.Add(Logic.LPC.LPCValueFactory.Create(30));
		value.AsArray.Add(finalEquip16Lv30);
		
		// Built the same way as the row at trailing 21, with identifier 2885, 1 percent of hp and
		// 23014. Only the trailing number differs.
		Logic.LPC.LPCValue removeAbsPropLv31 = Logic.LPC.LPCValueFactory.CreateArray();
		removeAbsPropLv31.AsArray.Add(Logic.LPC.LPCValueFactory.Create(2885));
		removeAbsPropLv31.AsArray.Add(Logic.LPC.LPCValueFactory.Create((int)(hp * 0.01)));
		removeAbsPropLv31.AsArray.Add(Logic.LPC.LPCValueFactory.Create(23014));
		removeAbsPropLv31.AsArray.Add(Logic.LPC.LPCValueFactory.Create(31));
		value.AsArray.Add(removeAbsPropLv31);
		
		Logic.LPC.LPCValue attackNumPropLv40 = Logic.LPC.LPCValueFactory.CreateArray();
		attackNumPropLv40.AsArray.Add(Logic.LPC.LPCValueFactory.Create(8));
		attackNumPropLv40.AsArray.Add(Logic.LPC.LPCValueFactory.Create(1));
		attackNumPropLv40.AsArray.Add(Logic.LPC.LPCValueFactory.Create(40));
		value.AsArray.Add(attackNumPropLv40);
		
		// Again identifier 2885 with 1 percent of hp. This is the last HP-based row, so hp is not
		// read after this point.
		Logic.LPC.LPCValue beMaxHPPropLv41 = Logic.LPC.LPCValueFactory.CreateArray();
		beMaxHPPropLv41.AsArray.Add(Logic.LPC.LPCValueFactory.Create(2885));
		beMaxHPPropLv41.AsArray.Add(Logic.LPC.LPCValueFactory.Create((int)(hp * 0.01)));
		beMaxHPPropLv41.AsArray.Add(Logic.LPC.LPCValueFactory.Create(23014));
		beMaxHPPropLv41.AsArray.Add(Logic.LPC.LPCValueFactory.Create(41));
		value.AsArray.Add(beMaxHPPropLv41);
		
		Logic.LPC.LPCValue attackNumPropLv50 = Logic.LPC.LPCValueFactory.CreateArray();
		attackNumPropLv50.AsArray.Add(Logic.LPC.LPCValueFactory.Create(8));
		attackNumPropLv50.AsArray.Add(Logic.LPC.LPCValueFactory.Create(1));
		attackNumPropLv50.AsArray.Add(Logic.LPC.LPCValueFactory.Create(50));
		value.AsArray.Add(attackNumPropLv50);
		
		// The LPCValue array is returned boxed as object. Its length is always ten.
		return value;
	}
	
	/// <summary>
	/// Same ten-row table as LEVIATHAN_EQUIP_B_PROP, built in the same order with the same
	/// constants and hp percentages. The only difference is the leading identifier of the repeated
	/// three-element rows: 7 here instead of 8. A change to shared rows usually has to be made in
	/// both methods.
	/// </summary>
	private static object LEVIATHAN_EQUIP_C_PROP(int level)
	{
		Logic.LPC.LPCValue value = Logic.LPC.LPCValueFactory.CreateArray();
		
		// As in the B variant, hp is computed once from the level and reused. The int truncation
		// means the 1 and 2 percent amounts are floor values for positive hp.
		int hp = Formula<int>("CALC_LEVEL_MAX_HP", level);
		
		Logic.LPC.LPCValue hpPropLv1 = Logic.LPC.LPCValueFactory.CreateArray();
		hpPropLv1.AsArray.Add(Logic.LPC.LPCValueFactory.Create(2885));
		hpPropLv1.AsArray.Add(Logic.LPC.LPCValueFactory.Create((int)(hp * 0.02)));
		hpPropLv1.AsArray.Add(Logic.LPC.LPCValueFactory.Create(23014));
		hpPropLv1.AsArray.Add(Logic.LPC.LPCValueFactory.Create(1));
		value.AsArray.Add(hpPropLv1);
		
		// Leading identifier 7 is the one value that separates this table from the B variant. It
		// repeats with trailing 20, 40 and 50.
		Logic.LPC.LPCValue attackPropLv10 = Logic.LPC.LPCValueFactory.CreateArray();
		attackPropLv10.AsArray.Add(Logic.LPC.LPCValueFactory.Create(7));
		attackPropLv10.AsArray.Add(Logic.LPC.LPCValueFactory.Create(1));
		attackPropLv10.AsArray.Add(Logic.LPC.LPCValueFactory.Create(10));
		value.AsArray.Add(attackPropLv10);
		
		Logic.LPC.LPCValue hitRatePropLv11 = Logic.LPC.LPCValueFactory.CreateArray();
		hitRatePropLv11.AsArray.Add(Logic.LPC.LPCValueFactory.Create(4053));
		hitRatePropLv11.AsArray.Add(Logic.LPC.LPCValueFactory.Create(5));
		hitRatePropLv11.AsArray.Add(Logic.LPC.LPCValueFactory.Create(23014));
		hitRatePropLv11.AsArray.Add(Logic.LPC.LPCValueFactory.Create(11));
		value.AsArray.Add(hitRatePropLv11);
		
		Logic.LPC.LPCValue attackPropLv20 = Logic.LPC.LPCValueFactory.CreateArray();
		attackPropLv20.AsArray.Add(Logic.LPC.LPCValueFactory.Create(7));
		attackPropLv20.AsArray.Add(Logic.LPC.LPCValueFactory.Create(1));
		attackPropLv20.AsArray.Add(Logic.LPC.LPCValueFactory.Create(20));
		value.AsArray.Add(attackPropLv20);
		
		// The 1 percent amount is the same for the rows at trailing 21, 31 and 41. For hp = 800
		// each gets 8, while the first row gets 16.
		Logic.LPC.LPCValue absPropLv21 = Logic.LPC.LPCValueFactory.CreateArray();
		absPropLv21.AsArray.Add(Logic.LPC.LPCValueFactory.Create(2885));
		absPropLv21.AsArray.Add(Logic.LPC.LPCValueFactory.Create((int)(hp * 0.01)));
		absPropLv21.AsArray.Add(Logic.LPC.LPCValueFactory.Create(23014));
		absPropLv21.AsArray.Add(Logic.LPC.LPCValueFactory.Create(21));
		value.AsArray.Add(absPropLv21);
		
		Logic.LPC.LPCValue finalEquip16Lv30 = Logic.LPC.LPCValueFactory.CreateArray();
		finalEquip16Lv30.AsArray.Add(Logic.LPC.LPCValueFactory.Create(118));
		finalEquip16Lv30.AsArray.Add(Logic.LPC.LPCValueFactory.Create(1));
		finalEquip16Lv30.AsArray.Add(Logic.LPC.LPCValueFactory.Create(30));
		value.AsArray.Add(finalEquip16Lv30);
		
		Logic.LPC.LPCValue removeAbsPropLv31 = Logic.LPC.LPCValueFactory.CreateArray();
		removeAbsPropLv31.AsArray.Add(Logic.LPC.LPCValueFactory.Create(2885));
		removeAbsPropLv31.AsArray.Add(Logic.LPC.LPCValueFactory.Create((int)(hp * 0.01)));
		removeAbsPropLv31.AsArray.Add(Logic.LPC.LPCValueFactory.Create(23014));
		removeAbsPropLv31.AsArray.Add(Logic.LPC.LPCValueFactory.Create(31));
		value.AsArray.Add(removeAbsPropLv31);
		
		Logic.LPC.LPCValue attackPropLv40 = Logic.LPC.LPCValueFactory.CreateArray();
		attackPropLv40.AsArray.Add(Logic.LPC.LPCValueFactory.Create(7));
		attackPropLv40.AsArray.Add(Logic.LPC.LPCValueFactory.Create(1));
		attackPropLv40.AsArray.Add(Logic.LPC.LPCValueFactory.Create(40));
		value.AsArray.Add(attackPropLv40);
		
		Logic.LPC.LPCValue beMaxHPPropLv41 = Logic.LPC.LPCValueFactory.CreateArray();
		beMaxHPPropLv41.AsArray.Add(Logic.LPC.LPCValueFactory.Create(2885));
		beMaxHPPropLv41.AsArray.Add(Logic.LPC.LPCValueFactory.Create((int)(hp * 0.01)));
		beMaxHPPropLv41.AsArray.Add(Logic.LPC.LPCValueFactory.Create(23014));
		beMaxHPPropLv41.AsArray.Add(Logic.LPC.LPCValueFactory.Create(41));
		value.AsArray.Add(beMaxHPPropLv41);
		
		Logic.LPC.LPCValue attackPropLv50 = Logic.LPC.LPCValueFactory.CreateArray();
		attackPropLv50.AsArray.Add(Logic.LPC.LPCValueFactory.Create(7));
		attackPropLv50.AsArray.Add(Logic.LPC.LPCValueFactory.Create(1));
		attackPropLv50.AsArray.Add(Logic.LPC.LPCValueFactory.Create(50));
		value.AsArray.Add(attackPropLv50);
		
		// Returns the ten-row array as object, exactly like the B variant.
		return value;
	}
	
	/// <summary>
	/// Builds a list of display rows for this gift as an LPC array of mappings. Each mapping has
	/// exactly the keys "icon", "desc" and "color". The first row's text comes from
	/// PropertyDescM.GetBookEquipMaxLevelDesc. The remaining rows use fixed localized strings from
	/// L. Icons are passed as strings, not integers.
	/// </summary>
	private static object LORDS_GIFT_DESC_BFTQ()
	{
		Logic.LPC.LPCValue value = Logic.LPC.LPCValueFactory.CreateArray();
		
		string text1 = string.Empty;
		// Appending to string.Empty leaves text1 equal to the returned description. If the call
		// returned null, the concatenation would yield an empty string instead of null. The other
		// arguments (30, 23, 195) are the same in most gift descriptions here; only the formula
		// name and localized label vary.
		text1 += PropertyDescM.GetBookEquipMaxLevelDesc("CALC_BOOK_FBSS_PROP", 30, L.MonsterGiftBag_32, 23, 195);
		// A new mapping is created for each row, so the three keys are added once per mapping and
		// never collide.
		Logic.LPC.LPCValue t1 = Logic.LPC.LPCValueFactory.CreateMapping();
		t1.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("40717"));
		t1.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(text1));
		// The first row takes its color from L.MonsterGiftBag_0. The later rows use
		// L.CALC_ABYSS_FIRSTKILL_REWARD_31.
		t1.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create(L.MonsterGiftBag_0));		
		value.AsArray.Add(t1);
		
		// The second row carries the item-specific text and icon. It is the only part besides the
		// first row that differs from the other 30-level gift descriptions.
		string text2 = string.Empty;
		text2 += L.MonsterGiftBag_15;
		Logic.LPC.LPCValue t2 = Logic.LPC.LPCValueFactory.CreateMapping();
		t2.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("40006"));
		t2.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(text2));
		t2.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create(L.CALC_ABYSS_FIRSTKILL_REWARD_31));		
		value.AsArray.Add(t2);
		
		// The last two rows, with icon "40745" and texts MonsterGiftBag_18 then MonsterGiftBag_19,
		// are identical in every gift description in this file. Editing one usually means editing
		// all of them.
		string text3 = string.Empty;
		text3 += L.MonsterGiftBag_18;
		Logic.LPC.LPCValue t3 = Logic.LPC.LPCValueFactory.CreateMapping();
		t3.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("40745"));
		t3.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(text3));
		t3.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create(L.CALC_ABYSS_FIRSTKILL_REWARD_31));		
		value.AsArray.Add(t3);
		
		// text3 and t3 are reused. t3 is reassigned to a fresh mapping before keys are added, so
		// the row appended just above is not modified again.
		text3 = string.Empty;
		text3 += L.MonsterGiftBag_19;
		t3 = Logic.LPC.LPCValueFactory.CreateMapping();
		t3.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("40745"));
		t3.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(text3));
		t3.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create(L.CALC_ABYSS_FIRSTKILL_REWARD_31));		
		value.AsArray.Add(t3);		
		
		// Four rows are returned in append order: description, item row, then the two shared
		// closing rows.
		return value;
	}
	
	/// <summary>
	/// Same four-row layout as LORDS_GIFT_DESC_BFTQ, with its own formula name, label and icons.
	/// </summary>
	private static object LORDS_GIFT_DESC_BJDZHJP()
	{
		Logic.LPC.LPCValue value = Logic.LPC.LPCValueFactory.CreateArray();
		
		string text1 = string.Empty;
		// Uses formula "CALC_BOOK_YMDSYQY_PROP" with the shared 30, 23, 195 arguments. The label
		// is L.MonsterGiftBag_29.
		text1 += PropertyDescM.GetBookEquipMaxLevelDesc("CALC_BOOK_YMDSYQY_PROP", 30, L.MonsterGiftBag_29, 23, 195);
		Logic.LPC.LPCValue t1 = Logic.LPC.LPCValueFactory.CreateMapping();
		t1.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("40742"));
		t1.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(text1));
		t1.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create(L.MonsterGiftBag_0));		
		value.AsArray.Add(t1);
		
		// The item row uses icon "40090", which LORDS_GIFT_DESC_JJSZZ also uses, with different
		// text.
		string text2 = string.Empty;
		text2 += L.MonsterGiftBag_12;
		Logic.LPC.LPCValue t2 = Logic.LPC.LPCValueFactory.CreateMapping();
		t2.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("40090"));
		t2.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(text2));
		t2.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create(L.CALC_ABYSS_FIRSTKILL_REWARD_31));		
		value.AsArray.Add(t2);
		
		string text3 = string.Empty;
		text3 += L.MonsterGiftBag_18;
		Logic.LPC.LPCValue t3 = Logic.LPC.LPCValueFactory.CreateMapping();
		t3.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("40745"));
		t3.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(text3));
		t3.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create(L.CALC_ABYSS_FIRSTKILL_REWARD_31));		
		value.AsArray.Add(t3);
		
		// Fresh mapping for the second closing row, as in the other gift descriptions.
		text3 = string.Empty;
		text3 += L.MonsterGiftBag_19;
		t3 = Logic.LPC.LPCValueFactory.CreateMapping();
		t3.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("40745"));
		t3.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(text3));
		t3.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create(L.CALC_ABYSS_FIRSTKILL_REWARD_31));		
		value.AsArray.Add(t3);		
		
		return value;
	}
	
	/// <summary>
	/// Four-row gift description built exactly like LORDS_GIFT_DESC_BFTQ.
	/// </summary>
	private static object LORDS_GIFT_DESC_BJZG()
	{
		Logic.LPC.LPCValue value = Logic.LPC.LPCValueFactory.CreateArray();
		
		string text1 = string.Empty;
		// The label here is L.MonsterGiftBag_25, and the first row's icon is "40753".
		text1 += PropertyDescM.GetBookEquipMaxLevelDesc("CALC_BOOK_JHDMY_PROP", 30, L.MonsterGiftBag_25, 23, 195);
		Logic.LPC.LPCValue t1 = Logic.LPC.LPCValueFactory.CreateMapping();
		t1.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("40753"));
		t1.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(text1));
		t1.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create(L.MonsterGiftBag_0));		
		value.AsArray.Add(t1);
		
		// The item row text is L.MonsterGiftBag_8 with icon "40084".
		string text2 = string.Empty;
		text2 += L.MonsterGiftBag_8;
		Logic.LPC.LPCValue t2 = Logic.LPC.LPCValueFactory.CreateMapping();
		t2.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("40084"));
		t2.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(text2));
		t2.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create(L.CALC_ABYSS_FIRSTKILL_REWARD_31));		
		value.AsArray.Add(t2);
		
		string text3 = string.Empty;
		text3 += L.MonsterGiftBag_18;
		Logic.LPC.LPCValue t3 = Logic.LPC.LPCValueFactory.CreateMapping();
		t3.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("40745"));
		t3.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(text3));
		t3.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create(L.CALC_ABYSS_FIRSTKILL_REWARD_31));		
		value.AsArray.Add(t3);
		
		text3 = string.Empty;
		text3 += L.MonsterGiftBag_19;
		t3 = Logic.LPC.LPCValueFactory.CreateMapping();
		t3.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("40745"));
		t3.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(text3));
		t3.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create(L.CALC_ABYSS_FIRSTKILL_REWARD_31));		
		value.AsArray.Add(t3);		
		
		return value;
	}
	
	/// <summary>
	/// Four-row gift description. The locals are named text0/t0 for the first row instead of
	/// text1/t1, but the output layout is the same as the other 30-level descriptions.
	/// </summary>
	private static object LORDS_GIFT_DESC_BLQZ()
	{
		Logic.LPC.LPCValue value = Logic.LPC.LPCValueFactory.CreateArray();	
		
		string text0 = string.Empty;
		// Formula "CALC_BOOK_BXZH_PROP" with label L.MonsterGiftBag_59. The first-row icon "40731"
		// is shared with LORDS_GIFT_DESC_GYMT.
		text0 += PropertyDescM.GetBookEquipMaxLevelDesc("CALC_BOOK_BXZH_PROP", 30, L.MonsterGiftBag_59, 23, 195);
		Logic.LPC.LPCValue t0 = Logic.LPC.LPCValueFactory.CreateMapping();
		t0.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("40731"));
		t0.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(text0));
		t0.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create(L.MonsterGiftBag_0));		
		value.AsArray.Add(t0);		
		
		// The item row uses L.MonsterGiftBag_52 and icon "40064".
		string text1 = string.Empty;
		text1 += L.MonsterGiftBag_52;
		Logic.LPC.LPCValue t1 = Logic.LPC.LPCValueFactory.CreateMapping();
		t1.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("40064"));
		t1.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(text1));
		t1.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create(L.CALC_ABYSS_FIRSTKILL_REWARD_31));		
		value.AsArray.Add(t1);
		
		string text3 = string.Empty;
		text3 += L.MonsterGiftBag_18;
		Logic.LPC.LPCValue t3 = Logic.LPC.LPCValueFactory.CreateMapping();
		t3.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("40745"));
		t3.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(text3));
		t3.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create(L.CALC_ABYSS_FIRSTKILL_REWARD_31));		
		value.AsArray.Add(t3);
		
		// The second closing row again gets its own mapping.
		text3 = string.Empty;
		text3 += L.MonsterGiftBag_19;
		t3 = Logic.LPC.LPCValueFactory.CreateMapping();
		t3.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("40745"));
		t3.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(text3));
		t3.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create(L.CALC_ABYSS_FIRSTKILL_REWARD_31));		
		value.AsArray.Add(t3);		
		
		return value;
	}
	
	/// <summary>
	/// Four-row gift description with the same layout and closing rows as the others at level
	/// argument 30.
	/// </summary>
	private static object LORDS_GIFT_DESC_CKXT()
	{
		Logic.LPC.LPCValue value = Logic.LPC.LPCValueFactory.CreateArray();	
		
		string text0 = string.Empty;
		// Uses "CALC_BOOK_ASDAY_PROP" with label L.MonsterGiftBag_28. The first-row icon "40753"
		// matches LORDS_GIFT_DESC_BJZG.
		text0 += PropertyDescM.GetBookEquipMaxLevelDesc("CALC_BOOK_ASDAY_PROP", 30, L.MonsterGiftBag_28, 23, 195);
		Logic.LPC.LPCValue t0 = Logic.LPC.LPCValueFactory.CreateMapping();
		t0.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("40753"));
		t0.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(text0));
		t0.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create(L.MonsterGiftBag_0));		
		value.AsArray.Add(t0);		
		
		// Item row text L.MonsterGiftBag_11 with icon "40030", the same icon LORDS_GIFT_DESC_FYGJ
		// uses for its first item row.
		string text1 = string.Empty;
		text1 += L.MonsterGiftBag_11;
		Logic.LPC.LPCValue t1 = Logic.LPC.LPCValueFactory.CreateMapping();
		t1.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("40030"));
		t1.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(text1));
		t1.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create(L.CALC_ABYSS_FIRSTKILL_REWARD_31));		
		value.AsArray.Add(t1);
		
		string text3 = string.Empty;
		text3 += L.MonsterGiftBag_18;
		Logic.LPC.LPCValue t3 = Logic.LPC.LPCValueFactory.CreateMapping();
		t3.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("40745"));
		t3.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(text3));
		t3.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create(L.CALC_ABYSS_FIRSTKILL_REWARD_31));		
		value.AsArray.Add(t3);
		
		text3 = string.Empty;
		text3 += L.MonsterGiftBag_19;
		t3 = Logic.LPC.LPCValueFactory.CreateMapping();
		t3.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("40745"));
		t3.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(text3));
		t3.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create(L.CALC_ABYSS_FIRSTKILL_REWARD_31));		
		value.AsArray.Add(t3);		
		
		return value;		
	}
	
	/// <summary>
	/// Five-row variant: one description row, two item rows, then the shared closing rows. The
	/// color scheme differs from the four-row descriptions. The first row uses
	/// L.CALC_ABYSS_FIRSTKILL_REWARD_31 and the item rows use L.MonsterGiftBag_1.
	/// </summary>
	private static object LORDS_GIFT_DESC_FYGJ()
	{
		Logic.LPC.LPCValue value = Logic.LPC.LPCValueFactory.CreateArray();
		
		string text1 = string.Empty;
		// Here the description call passes 40 and 197 instead of 30 and 195; 23 stays the same.
		// LORDS_GIFT_DESC_GSDFQ uses the same pair.
		text1 += PropertyDescM.GetBookEquipMaxLevelDesc("CALC_BOOK_WLS_PROP", 40, L.MonsterGiftBag_45, 23, 197);
		Logic.LPC.LPCValue t1 = Logic.LPC.LPCValueFactory.CreateMapping();
		t1.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("40742"));
		t1.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(text1));
		t1.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create(L.CALC_ABYSS_FIRSTKILL_REWARD_31));		
		value.AsArray.Add(t1);
		
		// First of two item rows, colored with L.MonsterGiftBag_1 rather than the color used by
		// four-row descriptions.
		string text2 = string.Empty;
		text2 += L.MonsterGiftBag_35;
		Logic.LPC.LPCValue t2 = Logic.LPC.LPCValueFactory.CreateMapping();
		t2.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("40030"));
		t2.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(text2));
		t2.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create(L.MonsterGiftBag_1));		
		value.AsArray.Add(t2);
		
		// The second item row reuses text2 and t2, but t2 is reassigned to a new mapping first, so
		// the row already appended keeps icon "40030".
		text2 = string.Empty;
		text2 += L.MonsterGiftBag_36;
		t2 = Logic.LPC.LPCValueFactory.CreateMapping();
		t2.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("40072"));
		t2.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(text2));
		t2.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create(L.MonsterGiftBag_1));		
		value.AsArray.Add(t2);		
		
		
		// The closing rows keep L.CALC_ABYSS_FIRSTKILL_REWARD_31 as their color, even in this
		// five-row variant.
		string text3 = string.Empty;
		text3 += L.MonsterGiftBag_18;
		Logic.LPC.LPCValue t3 = Logic.LPC.LPCValueFactory.CreateMapping();
		t3.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("40745"));
		t3.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(text3));
		t3.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create(L.CALC_ABYSS_FIRSTKILL_REWARD_31));		
		value.AsArray.Add(t3);
		
		text3 = string.Empty;
		text3 += L.MonsterGiftBag_19;
		t3 = Logic.LPC.LPCValueFactory.CreateMapping();
		t3.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("40745"));
		t3.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(text3));
		t3.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create(L.CALC_ABYSS_FIRSTKILL_REWARD_31));		
		value.AsArray.Add(t3);		
		
		// Five rows are returned.
		return value;
	}
	
	/// <summary>
	/// Five-row gift description built like LORDS_GIFT_DESC_FYGJ, with the same 40/197 arguments
	/// and the same color pattern.
	/// </summary>
	private static object LORDS_GIFT_DESC_GSDFQ()
	{
		Logic.LPC.LPCValue value = Logic.LPC.LPCValueFactory.CreateArray();
		
		string text1 = string.Empty;
		// Formula "CALC_BOOK_BRXJ_PROP" with label L.MonsterGiftBag_49. The first-row icon is
		// "40718".
		text1 += PropertyDescM.GetBookEquipMaxLevelDesc("CALC_BOOK_BRXJ_PROP", 40, L.MonsterGiftBag_49, 23, 197);
		Logic.LPC.LPCValue t1 = Logic.LPC.LPCValueFactory.CreateMapping();
		t1.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("40718"));
		t1.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(text1));
		t1.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create(L.CALC_ABYSS_FIRSTKILL_REWARD_31));		
		value.AsArray.Add(t1);
		
		// Two item rows follow, using icons "40072" and then "40096", each in its own mapping.
		string text2 = string.Empty;
		text2 += L.MonsterGiftBag_43;
		Logic.LPC.LPCValue t2 = Logic.LPC.LPCValueFactory.CreateMapping();
		t2.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("40072"));
		t2.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(text2));
		t2.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create(L.MonsterGiftBag_1));		
		value.AsArray.Add(t2);
		
		text2 = string.Empty;
		text2 += L.MonsterGiftBag_44;
		t2 = Logic.LPC.LPCValueFactory.CreateMapping();
		t2.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("40096"));
		t2.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(text2));
		t2.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create(L.MonsterGiftBag_1));		
		value.AsArray.Add(t2);		
		
		
		string text3 = string.Empty;
		text3 += L.MonsterGiftBag_18;
		Logic.LPC.LPCValue t3 = Logic.LPC.LPCValueFactory.CreateMapping();
		t3.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("40745"));
		t3.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(text3));
		t3.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create(L.CALC_ABYSS_FIRSTKILL_REWARD_31));		
		value.AsArray.Add(t3);
		
		text3 = string.Empty;
		text3 += L.MonsterGiftBag_19;
		t3 = Logic.LPC.LPCValueFactory.CreateMapping();
		t3.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("40745"));
		t3.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(text3));
		t3.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create(L.CALC_ABYSS_FIRSTKILL_REWARD_31));		
		value.AsArray.Add(t3);		
		
		// Returns five rows: description, two item rows and the two shared closing rows.
		return value;
	}	
	
	/// <summary>
	/// Four-row gift description at level argument 30, laid out like LORDS_GIFT_DESC_BLQZ with
	/// text0/t0 for the first row.
	/// </summary>
	private static object LORDS_GIFT_DESC_GYMT()
	{
		Logic.LPC.LPCValue value = Logic.LPC.LPCValueFactory.CreateArray();	
		
		string text0 = string.Empty;
		// Formula "CALC_BOOK_GTHS_PROP" with label L.MonsterGiftBag_60 and first-row icon "40731".
		text0 += PropertyDescM.GetBookEquipMaxLevelDesc("CALC_BOOK_GTHS_PROP", 30, L.MonsterGiftBag_60, 23, 195);
		Logic.LPC.LPCValue t0 = Logic.LPC.LPCValueFactory.CreateMapping();
		t0.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("40731"));
		t0.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(text0));
		t0.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create(L.MonsterGiftBag_0));		
		value.AsArray.Add(t0);		
		
		// Item row text L.MonsterGiftBag_53 with icon "40096".
		string text1 = string.Empty;
		text1 += L.MonsterGiftBag_53;
		Logic.LPC.LPCValue t1 = Logic.LPC.LPCValueFactory.CreateMapping();
		t1.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("40096"));
		t1.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(text1));
		t1.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create(L.CALC_ABYSS_FIRSTKILL_REWARD_31));		
		value.AsArray.Add(t1);
		
		string text3 = string.Empty;
		text3 += L.MonsterGiftBag_18;
		Logic.LPC.LPCValue t3 = Logic.LPC.LPCValueFactory.CreateMapping();
		t3.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("40745"));
		t3.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(text3));
		t3.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create(L.CALC_ABYSS_FIRSTKILL_REWARD_31));		
		value.AsArray.Add(t3);
		
		text3 = string.Empty;
		text3 += L.MonsterGiftBag_19;
		t3 = Logic.LPC.LPCValueFactory.CreateMapping();
		t3.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("40745"));
		t3.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(text3));
		t3.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create(L.CALC_ABYSS_FIRSTKILL_REWARD_31));		
		value.AsArray.Add(t3);		
		
		return value;
	}
	
	/// <summary>
	/// Four-row gift description at level argument 30, with the same layout and shared closing rows
	/// as the others.
	/// </summary>
	private static object LORDS_GIFT_DESC_JJSZZ()
	{
		Logic.LPC.LPCValue value = Logic.LPC.LPCValueFactory.CreateArray();	
		
		string text0 = string.Empty;
		// Formula "CALC_BOOK_ZNCZXD_PROP" with label L.MonsterGiftBag_26 and first-row icon
		// "40718".
		text0 += PropertyDescM.GetBookEquipMaxLevelDesc("CALC_BOOK_ZNCZXD_PROP", 30, L.MonsterGiftBag_26, 23, 195);
		Logic.LPC.LPCValue t0 = Logic.LPC.LPCValueFactory.CreateMapping();
		t0.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("40718"));
		t0.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(text0));
		t0.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create(L.MonsterGiftBag_0));		
		value.AsArray.Add(t0);		
		
		// Item row text L.MonsterGiftBag_9 with icon "40090".
		string text1 = string.Empty;
		text1 += L.MonsterGiftBag_9;
		Logic.LPC.LPCValue t1 = Logic.LPC.LPCValueFactory.CreateMapping();
		t1.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("40090"));
		t1.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(text1));
		t1.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create(L.CALC_ABYSS_FIRSTKILL_REWARD_31));		
		value.AsArray.Add(t1);
		
		string text3 = string.Empty;
		text3 += L.MonsterGiftBag_18;
		Logic.LPC.LPCValue t3 = Logic.LPC.LPCValueFactory.CreateMapping();
		t3.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("40745"));
		t3.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(text3));
		t3.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create(L.CALC_ABYSS_FIRSTKILL_REWARD_31));		
		value.AsArray.Add(t3);
		
		text3 = string.Empty;
		text3 += L.MonsterGiftBag_19;
		t3 = Logic.LPC.LPCValueFactory.CreateMapping();
		t3.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("40745"));
		t3.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(text3));
		t3.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create(L.CALC_ABYSS_FIRSTKILL_REWARD_31));		
		value.AsArray.Add(t3);		
		
		// Returns four rows in append order.
		return value;		
	}	
}
