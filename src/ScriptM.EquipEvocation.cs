/*
 * Static formula methods on the partial ScriptM class turn game data into costs, caps, tiers and
 * display lists. The inputs are item dbase fields, the current user's level, a VIP level, a skill
 * level and EscortManager's escort records. Results come back boxed as object: plain ints or
 * floats, or LPC arrays of mappings built with LPCValueFactory. The methods keep no state between
 * calls and need no call order; CALC_EQUIP_MAX_DURABILITY is the only one that calls another
 * method here, the private calc_equip_rank_effect.
 */
using Logic;
using Logic.LPC;

public partial class ScriptM
{
	/// <summary>
	/// Maps a level to one of the COST enchant-material caps in bands of ten, e.g. level 45 gives
	/// the 41_TO_50 value and level 1 has its own constant. Levels of 0 or below, and above 120,
	/// match no band and fall through to the 111_TO_120 value.
	/// </summary>
	private static object CALC_ENCHANT_MATERIAL_MAX_NUM(int level)
	{
		if (level == 1)
			return COST.ENCHANT_MATERIAL_MAX_COST_LV_1;
		if (level>1 && level<=10)
			return COST.ENCHANT_MATERIAL_MAX_COST_LV_2_TO_10;
		if (level>10 && level<=20)
			return COST.ENCHANT_MATERIAL_MAX_COST_LV_11_TO_20;
		if (level>20 && level<=30)
			return COST.ENCHANT_MATERIAL_MAX_COST_LV_21_TO_30;
		if (level>30 && level<=40)
			return COST.ENCHANT_MATERIAL_MAX_COST_LV_31_TO_40;
		if (level>40 && level<=50)
			return COST.ENCHANT_MATERIAL_MAX_COST_LV_41_TO_50;
		if (level>50 && level<=60)
			return COST.ENCHANT_MATERIAL_MAX_COST_LV_51_TO_60;
		if (level>60 && level<=70)
			return COST.ENCHANT_MATERIAL_MAX_COST_LV_61_TO_70;
		if (level>70 && level<=80)
			return COST.ENCHANT_MATERIAL_MAX_COST_LV_71_TO_80;
		if (level>80 && level<=90)
			return COST.ENCHANT_MATERIAL_MAX_COST_LV_81_TO_90;
		if (level>90 && level<=100)
			return COST.ENCHANT_MATERIAL_MAX_COST_LV_91_TO_100;
		if (level>100 && level<=110)
			return COST.ENCHANT_MATERIAL_MAX_COST_LV_101_TO_110;
		if (level>110 && level<=120)
			return COST.ENCHANT_MATERIAL_MAX_COST_LV_111_TO_120;
		return COST.ENCHANT_MATERIAL_MAX_COST_LV_111_TO_120;
	}

	/// <summary>
	/// Returns 0 for a null item, otherwise 60 per point of the item's level_request, so
	/// level_request 35 costs 2100.
	/// </summary>
	private static object CALC_ENCHASE_EQUIP_COST(Item equip_ob)
	{
		if (equip_ob == null)
			return 0;
		int level = equip_ob.Query("level_request").AsInt;
		return 60*level;
	}

	/// <summary>
	/// Builds a list of mappings, each with a "level" threshold and a "prop" array, sorted by
	/// threshold. Regular tiers hold [id, bonus], where the bonus grows once skill_level reaches
	/// the threshold and is the string "?" below it. The five-value tiers at 10, 15, …, 45 are
	/// inserted through the pending variable info.
	/// </summary>
	private static object CALC_ENERGY_HEART_PROP(int skill_level)
	{
		LPCValue info = null;
		// retarr is the array inside retv, so each retarr.Add fills the value this method returns.
		LPCValue retv = LPCValueFactory.CreateArray();
		LPCArray retarr = retv.AsArray;

		LPCValue value1 = LPCValueFactory.CreateArray();
		LPCValue mapping1 = LPCValueFactory.CreateMapping();
		value1.AsArray.Add( LPCValueFactory.Create(2774) );
		// Tier 1 bonus is 50 per skill level, e.g. skill 12 gives 600; skill 0 or below shows "?".
		if (skill_level > 0) {
			value1.AsArray.Add( LPCValueFactory.Create(skill_level*50) );
		} else {
			value1.AsArray.Add( LPCValueFactory.Create("?") );
		}

		mapping1.AsMapping.Add("level", LPCValueFactory.Create(1));
		mapping1.AsMapping.Add("prop", value1);

		retarr.Add(mapping1);

		value1 = LPCValueFactory.CreateArray();
		mapping1 = LPCValueFactory.CreateMapping();
		value1.AsArray.Add( LPCValueFactory.Create(3) );
		// Tier 6 counts only the levels above 5: skill 12 gives (12-5)*100 = 700.
		if (skill_level > 5) {
			value1.AsArray.Add( LPCValueFactory.Create((skill_level-5)*100) ); // 最大力气上限
		} else {
			value1.AsArray.Add( LPCValueFactory.Create("?") ); // 最大力气上限
		}

		mapping1.AsMapping.Add("level", LPCValueFactory.Create(6));
		mapping1.AsMapping.Add("prop", value1);

		retarr.Add(mapping1);

		// Temp
		value1 = LPCValueFactory.CreateArray();
		mapping1 = LPCValueFactory.CreateMapping();
		value1.AsArray.Add( LPCValueFactory.Create(4693) ); // 进阶力量之灵芽
		value1.AsArray.Add( LPCValueFactory.Create(200) ); // 每颗提升的值
		value1.AsArray.Add( LPCValueFactory.Create(22348) ); // 中级力量附灵
		value1.AsArray.Add( LPCValueFactory.Create(1) ); // 最大力气上限
		value1.AsArray.Add( LPCValueFactory.Create(1) ); // 科技等级
		mapping1.AsMapping.Add("level", LPCValueFactory.Create(10));
		mapping1.AsMapping.Add("prop", value1);

		// The five-value tier is held in info. When skill_level is still at or below its threshold
		// it is added at once, ahead of the next regular tier; otherwise the check after that tier
		// decides.
		info = mapping1;
		if (skill_level < 11 && info != null) {
			retarr.Add(info);
			info = null;
		}

		value1 = LPCValueFactory.CreateArray();
		mapping1 = LPCValueFactory.CreateMapping();
		value1.AsArray.Add( LPCValueFactory.Create(26) );
		if (skill_level > 10) {
			value1.AsArray.Add( LPCValueFactory.Create((skill_level-10)*30) ); // 最大力气上限
		} else {
			value1.AsArray.Add( LPCValueFactory.Create("?") ); // 最大力气上限
		}

		mapping1.AsMapping.Add("level", LPCValueFactory.Create(11));
		mapping1.AsMapping.Add("prop", value1);

		retarr.Add(mapping1);
		// A held five-value tier is kept only while skill_level is below its threshold plus 5. If
		// it is not flushed here, the next assignment to info overwrites it and it is dropped.
		// Skill 12 keeps the tier-10 entry after tier 11, while skill 20 drops both the tier-10
		// and tier-15 entries.
		if (skill_level < 15 && info != null) {
			retarr.Add(info);
			info = null;
		}

		// Temp
		value1 = LPCValueFactory.CreateArray();
		mapping1 = LPCValueFactory.CreateMapping();
		value1.AsArray.Add( LPCValueFactory.Create(4693) ); // 进阶力量之灵芽
		value1.AsArray.Add( LPCValueFactory.Create(200) ); // 每颗提升的值
		value1.AsArray.Add( LPCValueFactory.Create(22348) ); // 中级力量附灵
		value1.AsArray.Add( LPCValueFactory.Create(1) ); // 最大力气上限
		value1.AsArray.Add( LPCValueFactory.Create(2) ); // 科技等级
		mapping1.AsMapping.Add("level", LPCValueFactory.Create(15));
		mapping1.AsMapping.Add("prop", value1);

		// Reassigning info discards any tier still held from the previous block. That is how
		// five-value tiers more than four levels below the skill fall out of the list.
		info = mapping1;
		if (skill_level < 16 && info != null) {
			retarr.Add(info);
			info = null;
		}

		value1 = LPCValueFactory.CreateArray();
		mapping1 = LPCValueFactory.CreateMapping();
		value1.AsArray.Add( LPCValueFactory.Create(2865) );
		if (skill_level > 15) {
			// Tiers 16 through 31 grow by 30 per level past their threshold minus one, e.g. skill
			// 20 at tier 16 gives (20-15)*30 = 150.
			value1.AsArray.Add( LPCValueFactory.Create((skill_level-15)*30) ); // 最大力气上限
		} else {
			value1.AsArray.Add( LPCValueFactory.Create("?") ); // 最大力气上限
		}

		mapping1.AsMapping.Add("level", LPCValueFactory.Create(16));
		mapping1.AsMapping.Add("prop", value1);

		retarr.Add(mapping1);
		if (skill_level < 20 && info != null) {
			retarr.Add(info);
			info = null;
		}

		// Temp
		value1 = LPCValueFactory.CreateArray();
		mapping1 = LPCValueFactory.CreateMapping();
		value1.AsArray.Add( LPCValueFactory.Create(4693) ); // 进阶力量之灵芽
		value1.AsArray.Add( LPCValueFactory.Create(200) ); // 每颗提升的值
		value1.AsArray.Add( LPCValueFactory.Create(22348) ); // 中级力量附灵
		value1.AsArray.Add( LPCValueFactory.Create(1) ); // 最大力气上限
		value1.AsArray.Add( LPCValueFactory.Create(3) ); // 科技等级
		mapping1.AsMapping.Add("level", LPCValueFactory.Create(20));
		mapping1.AsMapping.Add("prop", value1);
		info = mapping1;
		if (skill_level < 21 && info != null) {
			retarr.Add(info);
			info = null;
		}

		value1 = LPCValueFactory.CreateArray();
		mapping1 = LPCValueFactory.CreateMapping();
		value1.AsArray.Add( LPCValueFactory.Create(562) );
		if (skill_level > 20) {
			value1.AsArray.Add( LPCValueFactory.Create((skill_level-20)*30) ); // 最大力气上限
		} else {
			value1.AsArray.Add( LPCValueFactory.Create("?") ); // 最大力气上限
		}

		mapping1.AsMapping.Add("level", LPCValueFactory.Create(21));
		mapping1.AsMapping.Add("prop", value1);

		retarr.Add(mapping1);
		if (skill_level < 25 && info != null) {
			retarr.Add(info);
			info = null;
		}

		// Temp
		value1 = LPCValueFactory.CreateArray();
		mapping1 = LPCValueFactory.CreateMapping();
		value1.AsArray.Add( LPCValueFactory.Create(4693) ); // 进阶力量之灵芽
		value1.AsArray.Add( LPCValueFactory.Create(200) ); // 每颗提升的值
		value1.AsArray.Add( LPCValueFactory.Create(22348) ); // 中级力量附灵
		value1.AsArray.Add( LPCValueFactory.Create(1) ); // 最大力气上限
		value1.AsArray.Add( LPCValueFactory.Create(4) ); // 科技等级
		mapping1.AsMapping.Add("level", LPCValueFactory.Create(25));
		mapping1.AsMapping.Add("prop", value1);

		info = mapping1;
		if (skill_level < 26 && info != null) {
			retarr.Add(info);
			info = null;
		}

		value1 = LPCValueFactory.CreateArray();
		mapping1 = LPCValueFactory.CreateMapping();
		value1.AsArray.Add( LPCValueFactory.Create(13) );
		if (skill_level > 25) {
			value1.AsArray.Add( LPCValueFactory.Create((skill_level-25)*30) ); // 最大力气上限
		} else {
			value1.AsArray.Add( LPCValueFactory.Create("?") ); // 最大力气上限
		}

		mapping1.AsMapping.Add("level", LPCValueFactory.Create(26));
		mapping1.AsMapping.Add("prop", value1);

		retarr.Add(mapping1);
		if (skill_level < 30 && info != null) {
			retarr.Add(info);
			info = null;
		}

		// Temp
		value1 = LPCValueFactory.CreateArray();
		mapping1 = LPCValueFactory.CreateMapping();
		value1.AsArray.Add( LPCValueFactory.Create(4693) ); // 进阶力量之灵芽
		value1.AsArray.Add( LPCValueFactory.Create(200) ); // 每颗提升的值
		value1.AsArray.Add( LPCValueFactory.Create(22348) ); // 中级力量附灵
		value1.AsArray.Add( LPCValueFactory.Create(1) ); // 最大力气上限
		value1.AsArray.Add( LPCValueFactory.Create(5) ); // 科技等级
		mapping1.AsMapping.Add("level", LPCValueFactory.Create(30));
		mapping1.AsMapping.Add("prop", value1);

		info = mapping1;
		if (skill_level < 31 && info != null) {
			retarr.Add(info);
			info = null;
		}

		value1 = LPCValueFactory.CreateArray();
		mapping1 = LPCValueFactory.CreateMapping();
		value1.AsArray.Add( LPCValueFactory.Create(26) );
		if (skill_level > 30) {
			value1.AsArray.Add( LPCValueFactory.Create((skill_level-30)*30) ); // 最大力气上限
		} else {
			value1.AsArray.Add( LPCValueFactory.Create("?") ); // 最大力气上限
		}

		mapping1.AsMapping.Add("level", LPCValueFactory.Create(31));
		mapping1.AsMapping.Add("prop", value1);
		retarr.Add(mapping1);

		if (skill_level < 35 && info != null) {
			retarr.Add(info);
			info = null;
		}

		// Temp
		value1 = LPCValueFactory.CreateArray();
		mapping1 = LPCValueFactory.CreateMapping();
		value1.AsArray.Add( LPCValueFactory.Create(4693) ); // 进阶力量之灵芽
		value1.AsArray.Add( LPCValueFactory.Create(200) ); // 每颗提升的值
		value1.AsArray.Add( LPCValueFactory.Create(22348) ); // 中级力量附灵
		value1.AsArray.Add( LPCValueFactory.Create(1) ); // 最大力气上限
		value1.AsArray.Add( LPCValueFactory.Create(6) ); // 科技等级
		mapping1.AsMapping.Add("level", LPCValueFactory.Create(35));
		mapping1.AsMapping.Add("prop", value1);

		info = mapping1;
		if (skill_level < 36 && info != null) {
			retarr.Add(info);
			info = null;
		}

		value1 = LPCValueFactory.CreateArray();
		mapping1 = LPCValueFactory.CreateMapping();
		value1.AsArray.Add( LPCValueFactory.Create(2774) );
		if (skill_level > 35) {
			// Tier 36 grows by 50 per level and tier 41 by 60, e.g. skill 45 gives (45-35)*50 =
			// 500 and (45-40)*60 = 300.
			value1.AsArray.Add( LPCValueFactory.Create((skill_level-35)*50) ); // 最大力气上限
		} else {
			value1.AsArray.Add( LPCValueFactory.Create("?") ); // 最大力气上限
		}

		mapping1.AsMapping.Add("level", LPCValueFactory.Create(36));
		mapping1.AsMapping.Add("prop", value1);
		retarr.Add(mapping1);

		if (skill_level < 40 && info != null) {
			retarr.Add(info);
			info = null;
		}

		// Temp
		value1 = LPCValueFactory.CreateArray();
		mapping1 = LPCValueFactory.CreateMapping();
		value1.AsArray.Add( LPCValueFactory.Create(4693) ); // 进阶力量之灵芽
		value1.AsArray.Add( LPCValueFactory.Create(200) ); // 每颗提升的值
		value1.AsArray.Add( LPCValueFactory.Create(22348) ); // 中级力量附灵
		value1.AsArray.Add( LPCValueFactory.Create(1) ); // 最大力气上限
		value1.AsArray.Add( LPCValueFactory.Create(7) ); // 科技等级
		mapping1.AsMapping.Add("level", LPCValueFactory.Create(40));
		mapping1.AsMapping.Add("prop", value1);

		info = mapping1;
		if (skill_level < 41 && info != null) {
			retarr.Add(info);
			info = null;
		}

		value1 = LPCValueFactory.CreateArray();
		mapping1 = LPCValueFactory.CreateMapping();
		value1.AsArray.Add( LPCValueFactory.Create(2977) );
		if (skill_level > 40) {
			value1.AsArray.Add( LPCValueFactory.Create((skill_level-40)*60) ); // 最大力气上限
		} else {
			value1.AsArray.Add( LPCValueFactory.Create("?") ); // 最大力气上限
		}

		mapping1.AsMapping.Add("level", LPCValueFactory.Create(41));
		mapping1.AsMapping.Add("prop", value1);
		retarr.Add(mapping1);

		if (skill_level < 45 && info != null) {
			retarr.Add(info);
			info = null;
		}

		// Temp
		value1 = LPCValueFactory.CreateArray();
		mapping1 = LPCValueFactory.CreateMapping();
		value1.AsArray.Add( LPCValueFactory.Create(4693) ); // 进阶力量之灵芽
		value1.AsArray.Add( LPCValueFactory.Create(200) ); // 每颗提升的值
		value1.AsArray.Add( LPCValueFactory.Create(22348) ); // 中级力量附灵
		value1.AsArray.Add( LPCValueFactory.Create(1) ); // 最大力气上限
		value1.AsArray.Add( LPCValueFactory.Create(8) ); // 科技等级
		mapping1.AsMapping.Add("level", LPCValueFactory.Create(45));
		mapping1.AsMapping.Add("prop", value1);
		// The tier-45 mapping is appended directly, without the info check, so it appears at the
		// end for every skill level.
		retarr.Add(mapping1);

		return retv;
	}

	/// <summary>
	/// Returns [cost, remaining tries] for an entry. The cost is picked from COST.ELITE_CHALLENGE_4
	/// to _8 when iFightedTimes is 3 to 7, and is 0 for any other count. The remaining tries are a
	/// VIP-dependent ceiling minus iFightedTimes.
	/// </summary>
	private static object CALC_ENTER_INSTANCE_COST(int iVipLevel, int iFightedTimes)
	{
		LPCValue result = LPCValueFactory.CreateArray();
		int iCost = 0;
		int iLeftTimes = 0;
		// VIP levels above 10 use the level-10 ceiling of 8, so VIP 12 with 4 fights gives 4
		// remaining.
		if (iVipLevel > 10)
			iVipLevel = 10;
		switch (iFightedTimes) {
			case 3:
				iCost = COST.ELITE_CHALLENGE_4;
				break;
			case 4:
				iCost = COST.ELITE_CHALLENGE_5;
				break;
			case 5:
				iCost = COST.ELITE_CHALLENGE_6;
				break;
			case 6:
				iCost = COST.ELITE_CHALLENGE_7;
				break;
			case 7:
				iCost = COST.ELITE_CHALLENGE_8;
				break;
			default:
				break;
		}
		// VIP below 3 hits the default case and leaves 0 remaining. Nothing clamps the
		// subtraction, so VIP 3 with 5 fights yields -1.
		switch (iVipLevel) {
			case 3:
			case 4:
				iLeftTimes = 4 - iFightedTimes;
				break;
			case 5:
			case 6:
				iLeftTimes = 5 - iFightedTimes;
				break;
			case 7:
			case 8:
				iLeftTimes = 6 - iFightedTimes;
				break;
			case 9:
				iLeftTimes = 7 - iFightedTimes;
				break;
			case 10:
				iLeftTimes = 8 - iFightedTimes;
				break;
			default:
				break;
		}
		result.AsArray.Add(LPCValueFactory.Create(iCost));
		result.AsArray.Add(LPCValueFactory.Create(iLeftTimes));
		return result;
	}

	/// <summary>
	/// Computes the item's maximum durability from its level_request, rank, base_type and the
	/// "improvement" mapping. It returns -1 when infinity_durability is set and 0 for base types
	/// outside the two listed groups.
	/// </summary>
	private static object CALC_EQUIP_MAX_DURABILITY(Item item_ob, int args)
	{
		// An item without "improvement" gets an empty mapping, so every improvement lookup below
		// falls back to its default of 0.
		LPCValue v = item_ob.Query("improvement");
		if (v == null)
			v = LPCValueFactory.CreateMapping();
		Dbase improvement = new Logic.Dbase(v.AsMapping);
		if (improvement.Query("infinity_durability", 0) > 0)
			return -1;
		int level_request = item_ob.Query("level_request").AsInt;
		int rank = item_ob.QueryAttrib("rank", false);
		int rate_max_durability = improvement.Query("rate_max_durability", 0);
		int max_durability = improvement.Query("max_durability", 0);
		int base_type = item_ob.Query<int>("base_type", false);
		int durability = 0;

		int count = 0;
		// Base types 1 and 3 use a factor of 8, and types 2, 4, 5, 6, 8 and 9 use 6; any other
		// type returns 0 before any durability is computed.
		switch (base_type)
		{
			case 1:
			case 3:
				count = 8;
				break;

			case 2:
			case 4:
			case 5:
			case 6:
			case 8:
			case 9:
				count = 6;
				break;

			default:
				return 0;
		}

		// This uses integer math, so multiplication happens before the single truncating division.
		// For example, level_request 10, type 1 and rank 1 give (60+20)*8*115/100 = 736. A rank
		// above 3 makes the rank factor 0 and the base durability 0.
		durability = (60 + 2 * level_request) * count * calc_equip_rank_effect(rank) / 100;
		int max = durability * rate_max_durability;
		// rate_max_durability scales the base per mille: with the base of 736 and a rate of 5, max
		// is 3680, which adds 3.68 plus GameUtil.Sig(680) to the base and the flat max_durability.
		// The sum is passed to GameUtil.FormulaFloor with precision 0.
		return GameUtil.FormulaFloor((float)durability + (float)max_durability + max / 1000f + GameUtil.Sig(max % 1000), 0);
	}

	/// <summary>
	/// Returns the percent multiplier for ranks 0 to 3 (100, 115, 130, 150). Any other rank,
	/// including negatives, returns 0.
	/// </summary>
	private static int calc_equip_rank_effect(int rank)
	{
		switch (rank) {
		case 0:
			return 100;
		case 1:
			return 115;
		case 2:
			return 130;
		case 3:
			return 150;
		default:
			return 0;
		}
	}

	/// <summary>
	/// Starts from the item's stored rank and adds a bonus from the owner's "totem" mapping, keyed
	/// by the slot the item is equipped in. Each failed lookup returns the stored rank unchanged.
	/// </summary>
	private static object CALC_EQUIP_RANK(Item item_ob, int args)
	{
		int rank = item_ob.dbase.Query("rank", 0);
		
		// 回炉增加 2012/07/09
		string equip_address = item_ob.Query<string>("domain_address");
		// The owner is found through the item's domain_address. An empty address, an owner that
		// cannot be found, a non-equipment item or an unequipped item all skip the bonus.
		if (equip_address == string.Empty)
			return rank;
		string rid = DomainAddress.GetRidByDomainAddress(equip_address);
		Property master = Rid.FindObjectByRid(rid);
		if (master == null)
			return rank;
		if (!PropertyM.IsEquipment(item_ob))
			return rank;
		if (!item_ob.IsEquipped())
			return rank;
		string pos = item_ob.move.GetPos();
		
		LPCValue totem = null;
		if (master is User) {
			totem = master.dbase.Query("totem");
		}
		// A Monster reads the totem of the user stored in its "owner" field. A Property that is
		// neither User nor Monster leaves totem null and gets no bonus.
		if (master is Monster) {
			string owner = master.dbase.Query("owner").AsString;
			Property usr = Rid.FindObjectByRid(owner);

			if (usr != null) {
				totem = usr.dbase.Query("totem");
			}
		}
		
		if (totem == null)
			return rank;
		LPCMapping m = totem.AsMapping;
		if (!m.ContainsKey(pos))
			return rank;
		LPCValue v = m[pos];
		if (v == null)
			return rank;
		// The value stored for the slot is added to the base, so rank 2 with a slot value of 3
		// returns 5.
		return rank + v.AsInt;
	}


	/// <summary>
	/// The multiplier grows in three linear segments joined end to end: rank 20 gives 300, rank 21
	/// gives 315, rank 60 gives 900 and rank 61 gives 920. Negative ranks fall into the last
	/// branch, so rank -1 gives -320.
	/// </summary>
	private static object CALC_EQUIP_RANK_EFFECT(int rank)
	{
		float v;
		
		if (rank >= 0 && rank <= 20)
			v = (float)(1 + 0.1 * rank) * 100;
		else if (rank >= 21 && rank <= 60)
			v = (float)(3 + 0.15 * (rank - 20)) * 100;
		else
			v = (float)(9 + 0.2 * (rank - 60)) * 100;
		return v;
	}

	/// <summary>
	/// The cost is 500 per point of the current user's level, e.g. level 40 costs 20000.
	/// </summary>
	private static object CALC_ESCORT_COST() 
	{
		int reward = ME.user.QueryAttrib("level") * 500;
		return reward; 
	}
	
	/// <summary>
	/// Builds five display entries, each with an icon and a localized description. The first entry
	/// embeds the same level*500 amount as CALC_ESCORT_COST. The last three show EscortManager's
	/// first, second and third records.
	/// </summary>
	private static object CALC_ESCORT_INFO()
	{
		LPCValue result = LPCValueFactory.CreateArray();
		int reward = 500 * (ME.user.QueryAttrib("level"));
		
		LPCValue mapping2 = LPCValueFactory.CreateMapping();
		string desc2 = string.Empty;
		desc2 = desc2 + L.CALC_ESCORT_INFO_1;
		desc2 = desc2 + L.CALC_ESCORT_INFO_2;
		desc2 = desc2 + string.Format(@L.CALC_ESCORT_INFO_3,reward);
		desc2 = desc2 + L.CALC_ESCORT_INFO_4;
		desc2 = desc2 + L.CALC_ESCORT_INFO_5;
		desc2 = desc2 + L.CALC_ESCORT_INFO_6;
		mapping2.AsMapping.Add("icon", LPCValueFactory.Create("40515"));
		mapping2.AsMapping.Add("desc", LPCValueFactory.Create(desc2));
		result.AsArray.Add(mapping2);
		
		mapping2 = LPCValueFactory.CreateMapping();
		desc2 = string.Empty;
		desc2 = desc2 + L.CALC_ESCORT_INFO_7;
		desc2 = desc2 + L.CALC_ESCORT_INFO_8;
		mapping2.AsMapping.Add("icon", LPCValueFactory.Create("money"));
		mapping2.AsMapping.Add("desc", LPCValueFactory.Create(desc2));
		result.AsArray.Add(mapping2);
		
		mapping2 = LPCValueFactory.CreateMapping();
		desc2 = string.Empty;
		desc2 = desc2 + L.CALC_ESCORT_INFO_9;
		desc2 = desc2 + L.CALC_ESCORT_INFO_10;
		// A slot with an empty name shows the placeholder text. When the current user holds that
		// slot (userRank equals the slot number), L.CALC_ESCORT_INFO_23 replaces the stored name;
		// the stored time is shown in both cases.
		if (EscortManager.name1 != string.Empty)
		  desc2 = desc2 + string.Format(L.CALC_ESCORT_INFO_21, EscortManager.userRank == 1 ? L.CALC_ESCORT_INFO_23 : EscortManager.name1, EscortManager.time1);
		else
		  desc2 = desc2 + L.CALC_ESCORT_INFO_22;  
		desc2 = desc2 + L.CALC_ESCORT_INFO_11;
		desc2 = desc2 + L.CALC_ESCORT_INFO_12;
		mapping2.AsMapping.Add("icon", LPCValueFactory.Create("40720"));
		mapping2.AsMapping.Add("desc", LPCValueFactory.Create(desc2));
		result.AsArray.Add(mapping2);
		
		mapping2 = LPCValueFactory.CreateMapping();
		desc2 = string.Empty;
		desc2 = desc2 + L.CALC_ESCORT_INFO_13;
		desc2 = desc2 + L.CALC_ESCORT_INFO_14;
		if (EscortManager.name2 != string.Empty)
		  desc2 = desc2 + string.Format(L.CALC_ESCORT_INFO_21, EscortManager.userRank == 2 ? L.CALC_ESCORT_INFO_23 : EscortManager.name2, EscortManager.time2);
		else
		  desc2 = desc2 + L.CALC_ESCORT_INFO_22;  
		desc2 = desc2 + L.CALC_ESCORT_INFO_15;
		desc2 = desc2 + L.CALC_ESCORT_INFO_16;
        mapping2.AsMapping.Add("icon", LPCValueFactory.Create("40720"));
		mapping2.AsMapping.Add("desc", LPCValueFactory.Create(desc2));
		result.AsArray.Add(mapping2);

		mapping2 = LPCValueFactory.CreateMapping();
		desc2 = string.Empty;
		desc2 = desc2 + L.CALC_ESCORT_INFO_17;
		desc2 = desc2 + L.CALC_ESCORT_INFO_18;
		if (EscortManager.name3 != string.Empty)
		  desc2 = desc2 + string.Format(L.CALC_ESCORT_INFO_21, EscortManager.userRank == 3 ? L.CALC_ESCORT_INFO_23 : EscortManager.name3, EscortManager.time3);
		else
		  desc2 = desc2 + L.CALC_ESCORT_INFO_22;  
		desc2 = desc2 + L.CALC_ESCORT_INFO_19;
		desc2 = desc2 + L.CALC_ESCORT_INFO_20;
		mapping2.AsMapping.Add("icon", LPCValueFactory.Create("40720"));
		mapping2.AsMapping.Add("desc", LPCValueFactory.Create(desc2));
		result.AsArray.Add(mapping2);
		
		return result;
	}
		
	/// <summary>
	/// Uses the same tier layout and pending-info scheme as CALC_ENERGY_HEART_PROP, with tiers at
	/// 1, 6 and 11 and five-value tiers at 10 and 15. Tier 1 gives 30 per skill level, e.g. skill
	/// 12 gives 360.
	/// </summary>
	private static object CALC_EVIL_BARON_PROP(int skill_level)
	{
		LPCValue info = null;
		LPCValue retv = LPCValueFactory.CreateArray();
		LPCArray retarr = retv.AsArray;

		LPCValue value1 = LPCValueFactory.CreateArray();
		LPCValue mapping1 = LPCValueFactory.CreateMapping();
		value1.AsArray.Add( LPCValueFactory.Create(25) );
		if (skill_level > 0) {
			value1.AsArray.Add( LPCValueFactory.Create(skill_level*30) );
		} else {
			value1.AsArray.Add( LPCValueFactory.Create("?") );
		}

		mapping1.AsMapping.Add("level", LPCValueFactory.Create(1));
		mapping1.AsMapping.Add("prop", value1);

		retarr.Add(mapping1);

		value1 = LPCValueFactory.CreateArray();
		mapping1 = LPCValueFactory.CreateMapping();
		value1.AsArray.Add( LPCValueFactory.Create(2767) );
		if (skill_level > 5) {
			value1.AsArray.Add( LPCValueFactory.Create((skill_level-5)*100) );
		} else {
			value1.AsArray.Add( LPCValueFactory.Create("?") );
		}

		mapping1.AsMapping.Add("level", LPCValueFactory.Create(6));
		mapping1.AsMapping.Add("prop", value1);

		retarr.Add(mapping1);

		value1 = LPCValueFactory.CreateArray();
		mapping1 = LPCValueFactory.CreateMapping();
		value1.AsArray.Add( LPCValueFactory.Create(4693) ); //进阶速度之灵芽
		value1.AsArray.Add( LPCValueFactory.Create(200) );
		value1.AsArray.Add( LPCValueFactory.Create(22090) ); // 速度附灵初级
		value1.AsArray.Add( LPCValueFactory.Create(1) ); // 速度上限
		value1.AsArray.Add( LPCValueFactory.Create(1) ); // 科技等级
		mapping1.AsMapping.Add("level", LPCValueFactory.Create(10));
		mapping1.AsMapping.Add("prop", value1);
		// The tier-10 entry goes in before tier 11 while skill_level is at most 10, goes after
		// tier 11 while skill_level is 11 to 14, and is left out at 15 and above.
		info = mapping1;
		if (skill_level < 11 && info != null) {
			retarr.Add(info);
			info = null;
		}

		value1 = LPCValueFactory.CreateArray();
		mapping1 = LPCValueFactory.CreateMapping();
		value1.AsArray.Add( LPCValueFactory.Create(520) );
		if (skill_level > 10) {
			value1.AsArray.Add( LPCValueFactory.Create((skill_level-10)*30) );
		} else {
			value1.AsArray.Add( LPCValueFactory.Create("?") );
		}

		mapping1.AsMapping.Add("level", LPCValueFactory.Create(11));
		mapping1.AsMapping.Add("prop", value1);

		retarr.Add(mapping1);
		if (skill_level < 15 && info != null) {
			retarr.Add(info);
			info = null;
		}

		//Temp
		value1 = LPCValueFactory.CreateArray();
		mapping1 = LPCValueFactory.CreateMapping();
		value1.AsArray.Add( LPCValueFactory.Create(4693) ); //进阶速度之灵芽
		value1.AsArray.Add( LPCValueFactory.Create(200) );
		value1.AsArray.Add( LPCValueFactory.Create(22090) ); // 速度附灵初级
		value1.AsArray.Add( LPCValueFactory.Create(1) ); // 速度上限
		value1.AsArray.Add( LPCValueFactory.Create(2) ); // 科技等级
		mapping1.AsMapping.Add("level", LPCValueFactory.Create(15));
		mapping1.AsMapping.Add("prop", value1);

		// The tier-15 entry is appended directly, so it closes the list at every skill level.
		retarr.Add(mapping1);
		return retv;
	}

	/// <summary>
	/// For "sp" the first use (iCurNum 0) costs 0 and later ones cost the COST white constant.
	/// "bsp" returns -1 when iVipLv is below 1, checked before the count, and otherwise follows the
	/// same 0-then-constant rule. "gsp" and any other string cost 0.
	/// </summary>
	private static object CALC_EVOCATION_COST(string strType, int iCurNum, int iVipLv) 
	{
		int iCost = 0;
		if (strType == "sp") {
			if (iCurNum == 0)
				iCost = 0;
			else 
				iCost = COST.COLLECT_1_WHITE_SOUL;
		} else if (strType == "bsp") {
			if (iVipLv < 1)
				iCost = -1;
			else if (iCurNum == 0)
				iCost = 0;
			else 
				iCost = COST.COLLECT_1_BLUE_SOUL;
		} else if (strType == "gsp") {
		}
		return iCost;
	}
	
	/// <summary>
	/// Mirrors CALC_EVOCATION_COST branch for branch, reading the FASTER_ COST constants instead.
	/// </summary>
	private static object CALC_FASTER_EVOCATION_COST(string strType, int iCurNum, int iVipLv) 
	{
		int iCost = 0;
		if (strType == "sp") {
			if (iCurNum == 0)
				iCost = 0;
			else 
				iCost = COST.FASTER_COLLECT_1_WHITE_SOUL;
		} else if (strType == "bsp") {
			if (iVipLv < 1)
				iCost = -1;
			else if (iCurNum == 0)
				iCost = 0;
			else 
				iCost = COST.FASTER_COLLECT_1_BLUE_SOUL;
		} else if (strType == "gsp") {
		}
		return iCost;
	}	

	/// <summary>
	/// Buckets a count into 0 to 3: up to 3 gives 0 (negatives included), 4 to 6 gives 1, 7 to 11
	/// gives 2, and 12 or more gives 3.
	/// </summary>
	private static object CALC_EVOCATION_EFFECT(int iNum)
	{
		int ret = 0;
		if (iNum <= 3) {
			ret = 0;
		} else if (iNum >= 4 && iNum <= 6) {
			ret = 1;
		} else if (iNum >= 7 && iNum <= 11) {
			ret = 2;
		} else {
			ret = 3;
		}
		return ret;
	}

	/// <summary>
	/// Returns the five localized lines in a fixed order, each prefixed with the same bracketed
	/// colour tag; the three flags do not change the list.
	/// </summary>
	private static System.Collections.Generic.List<string> CALC_EVOCATION_NEW(bool vip, bool wfree, bool bfree)
	{
		// 必须要加颜色，很让人头痛的代码啊。。。
		return new System.Collections.Generic.List<string>() {
			"[e4751b]" + L.Evocation_New_28, // 半径：6 ～ 7
			"[e4751b]" + L.Evocation_New_29, // 半径：7 ～ 8
			"[e4751b]" + L.Evocation_New_30, // 半径：8 ～ 9
			"[e4751b]" + L.Evocation_New_31, // 半径：9 ～ 10
			"[e4751b]" + L.Evocation_New_32  // 半径：≥ 10
		};
	}

	/// <summary>
	/// "sp" and "bsp" read their COST constants, and every other type, "gsp" included, keeps the
	/// default of 15.
	/// </summary>
	private static object CALC_EVOCATION_TOP_COST(string strType)
	{
		int iCost = 15;
		if (strType == "sp") {
			iCost = COST.COLLECT_WHITE_SOUL_SPEED_UP;
		} else if (strType == "bsp") {
			iCost = COST.COLLECT_BLUE_SOUL_SPEED_UP;
		} else if (strType == "gsp") {
		}
		return iCost;
	}

	/// <summary>
	/// Same type rules as CALC_EVOCATION_TOP_COST, using the FASTER_ constants and the same default
	/// of 15.
	/// </summary>
	private static object CALC_FASTER_EVOCATION_TOP_COST(string strType)
	{
		int iCost = 15;
		if (strType == "sp") {
			iCost = COST.FASTER_COLLECT_WHITE_SOUL_SPEED_UP;
		} else if (strType == "bsp") {
			iCost = COST.FASTER_COLLECT_BLUE_SOUL_SPEED_UP;
		} else if (strType == "gsp") {
		}
		return iCost;
	}

	/// <summary>
	/// The 1000 + 100*iCurNum default (e.g. 1500 at count 5) only survives for types other than
	/// "sp" and "bsp". Those two return fixed COST constants regardless of the count.
	/// </summary>
	private static object CALC_EVOCATION_UP_COST(string strType, int iCurNum)
	{
		int result = 1000 + 100 * iCurNum;
		if (strType == "sp") {
			result = COST.COLLECT_WHITE_SOUL_GLOW_UP;
		} else if (strType == "bsp") {
			result = COST.COLLECT_BLUE_SOUL_GLOW_UP;
		} else if (strType == "gsp") {
		}
		return result;
	}

	/// <summary>
	/// Same as CALC_EVOCATION_UP_COST but with the FASTER_ constants; other types still get 1000 +
	/// 100*iCurNum.
	/// </summary>
	private static object CALC_FASTER_EVOCATION_UP_COST(string strType, int iCurNum)
	{
		int result = 1000 + 100 * iCurNum;
		if (strType == "sp") {
			result = COST.FASTER_COLLECT_WHITE_SOUL_GLOW_UP;
		} else if (strType == "bsp") {
			result = COST.FASTER_COLLECT_BLUE_SOUL_GLOW_UP;
		} else if (strType == "gsp") {
		}
		return result;
	}

	/// <summary>
	/// Returns a one-element array holding an "item" mapping whose description joins four localized
	/// strings in order.
	/// </summary>
	private static object CALC_EXCHANGE_CODE_REWARD()
	{
		LPCValue result = LPCValueFactory.CreateArray();

		string desc = string.Empty;
		desc += L.CALC_EXCHANGE_CODE_REWARD_1;
		desc += L.CALC_EXCHANGE_CODE_REWARD_2;
		desc += L.CALC_EXCHANGE_CODE_REWARD_3;
		desc += L.CALC_EXCHANGE_CODE_REWARD_4;
		LPCValue mapping = LPCValueFactory.CreateMapping();

		mapping.AsMapping.Add("type", LPCValueFactory.Create("item"));
		mapping.AsMapping.Add("icon", LPCValueFactory.Create("40517"));
		mapping.AsMapping.Add("desc", LPCValueFactory.Create(desc));
		result.AsArray.Add(mapping);

		return result;
	}
}
