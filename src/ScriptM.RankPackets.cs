/*
 * Builds the LPC mapping and array values behind a list of reward entries and a level-by-level
 * property list. Each of the five set*Packet methods fills the shared static text fields (name,
 * need, explain, rewards, the item fields, desc) and joins them into one description string. It
 * then appends one mapping to the shared reward array. The entry order in reward therefore follows
 * call order, and each call overwrites the text the previous call left in those fields.
 * CALC_CRIME_PUNISHMENT_ANGEL_PROP stands apart and shares no state with them: it builds and
 * returns a new array whose contents depend only on its skill_level argument.
 */
using System;
using Logic;
using Logic.LPC;

public partial class ScriptM {

	/// <summary>
	/// Appends the rank-2 pack entry to reward, which must already hold an array because it is used
	/// through AsArray directly. It reads cnt2, secondCredit, secondName and the current user's
	/// name. The entry's desc string is built from the shared text fields, so those fields hold
	/// rank-2 text until another set*Packet call replaces them.
	/// </summary>
	static void setRank2Packet(){

		LPCValue curr = LPCValueFactory.CreateMapping ();

		// The colour tag is format argument 0 and the count is argument 1. A count above zero
		// picks "[ffc75a]", and zero or a negative count picks "[8e8e8e]". For example, cnt2 = 3
		// passes ("[ffc75a]", 3).
		name = string.Format (L.CALC_CREDIT_REWARD_R2_NAME,cnt2>0?"[ffc75a]":"[8e8e8e]",cnt2);
		// A credit of exactly zero is treated as "nobody holds this place" and shows the generic
		// need text. Any other value, negative included, is formatted with a holder name and that
		// credit.
		if(secondCredit==0){
			rank = L.CALC_CREDIT_REWARD_NEED;
		}else{
			// When the holder's name equals the current user's name, the self label is shown in
			// place of the name.
			String _name = secondName==ME.user.GetName()?L.CALC_CREDIT_REWARD_SELF:secondName;
			rank  = string.Format(L.CALC_CREDIT_REWARD_RANK,_name,secondCredit);
		}

		// need ends with the rank text just chosen, so rank must be assigned before this line.
		need = L.CALC_CREDIT_REWARD_R2_NEED+rank;
		explain = L.CALC_CREDIT_REWARD_R2_EXPLAIN;
		rewards = L.CALC_CREDIT_REWARD_R2_REWARDS;
		item1 = L.CALC_CREDIT_REWARD_R2_ITEM1;
		item2 = L.CALC_CREDIT_REWARD_R2_ITEM2;
		item3 = L.CALC_CREDIT_REWARD_R2_ITEM3;
		item4 = L.CALC_CREDIT_REWARD_R2_ITEM4;
		item5 = L.CALC_CREDIT_REWARD_R2_ITEM5;
		// Header lines are joined by single newlines, and each item line is set off by a blank
		// line. With five items the string holds eight "\n\n" separators in all, counting the one
		// after rewards.
		desc = name+"\n"+need+"\n"+explain+"\n"+rewards+"\n\n"+item1+"\n\n"+item2+"\n\n"+item3+"\n\n"+item4+"\n\n"+item5;

		// Every entry gets the same six keys (type, icon, desc, flag, name, cnt). flag is the only
		// key that tells the rank packs apart.
		curr.AsMapping.Add ("type", LPCValueFactory.Create ("pack"));
		curr.AsMapping.Add ("icon", LPCValueFactory.Create (L.CALC_CREDIT_REWARD_R2_ICON1));
		curr.AsMapping.Add ("desc", LPCValueFactory.Create (desc));
		curr.AsMapping.Add ("flag", LPCValueFactory.Create ("rank2"));
		curr.AsMapping.Add ("name", LPCValueFactory.Create (name));
		curr.AsMapping.Add ("cnt", LPCValueFactory.Create (cnt2));

		// Each item mapping carries an id, an icon string taken from SkillM.GetExSkillIcon, a
		// fixed colour tag and a desc text. Unlike the pack name, the item colour does not depend
		// on the count. Ids 4 to 8 are used here, and the rank-3 pack continues with 9 to 14, so
		// item ids do not repeat across the two packs.
		LPCValue items = LPCValueFactory.CreateArray ();
		LPCValue entry1 = LPCValueFactory.CreateMapping ();
		entry1.AsMapping.Add ("id",LPCValueFactory.Create(4));
		entry1.AsMapping.Add ("icon",LPCValueFactory.Create(SkillM.GetExSkillIcon(26).ToString()));
		entry1.AsMapping.Add ("color",LPCValueFactory.Create("[ffc75a]"));
		entry1.AsMapping.Add ("desc",LPCValueFactory.Create(L.CALC_CREDIT_REWARD_R2_ITEM1_NAME));
		items.AsArray.Add (entry1); 
		
		LPCValue entry2 = LPCValueFactory.CreateMapping ();
		entry2.AsMapping.Add ("id",LPCValueFactory.Create(5));
		entry2.AsMapping.Add ("icon",LPCValueFactory.Create(SkillM.GetExSkillIcon(27).ToString()));
		entry2.AsMapping.Add ("color",LPCValueFactory.Create("[ffc75a]"));
		entry2.AsMapping.Add ("desc",LPCValueFactory.Create(L.CALC_CREDIT_REWARD_R2_ITEM2_NAME));
		items.AsArray.Add (entry2);

		LPCValue entry3 = LPCValueFactory.CreateMapping ();
		entry3.AsMapping.Add ("id",LPCValueFactory.Create(6));
		entry3.AsMapping.Add ("icon",LPCValueFactory.Create(SkillM.GetExSkillIcon(42).ToString()));
		entry3.AsMapping.Add ("color",LPCValueFactory.Create("[ffc75a]"));
		entry3.AsMapping.Add ("desc",LPCValueFactory.Create(L.CALC_CREDIT_REWARD_R2_ITEM3_NAME));
		items.AsArray.Add (entry3);
		
		LPCValue entry4 = LPCValueFactory.CreateMapping ();
		entry4.AsMapping.Add ("id",LPCValueFactory.Create(7));
		entry4.AsMapping.Add ("icon",LPCValueFactory.Create(SkillM.GetExSkillIcon(43).ToString()));
		entry4.AsMapping.Add ("color",LPCValueFactory.Create("[ffc75a]"));
		entry4.AsMapping.Add ("desc",LPCValueFactory.Create(L.CALC_CREDIT_REWARD_R2_ITEM4_NAME));
		items.AsArray.Add (entry4);
		
		LPCValue entry5 = LPCValueFactory.CreateMapping ();
		entry5.AsMapping.Add ("id",LPCValueFactory.Create(8));
		entry5.AsMapping.Add ("icon",LPCValueFactory.Create(SkillM.GetExSkillIcon(44).ToString()));
		entry5.AsMapping.Add ("color",LPCValueFactory.Create("[ffc75a]"));
		entry5.AsMapping.Add ("desc",LPCValueFactory.Create(L.CALC_CREDIT_REWARD_R2_ITEM5_NAME));
		items.AsArray.Add (entry5);

		curr.AsMapping.Add ("items", items);
		// The mapping is appended only after all of its keys and items are filled.
		reward.AsArray.Add (curr); 
	}
	
	/// <summary>
	/// Same construction as the rank-2 pack, but it reads cnt3, thirdCredit and thirdName, uses the
	/// R3 texts, sets flag "rank3" and adds a sixth item. As in rank 2, a thirdCredit of zero falls
	/// back to the generic need text.
	/// </summary>
	static void setRank3Packet(){
		
		LPCValue curr = LPCValueFactory.CreateMapping ();
		
		name = string.Format (L.CALC_CREDIT_REWARD_R3_NAME,cnt3>0?"[ffc75a]":"[8e8e8e]",cnt3);
		if(thirdCredit==0){
			rank = L.CALC_CREDIT_REWARD_NEED;
		}else{
			String _name = thirdName==ME.user.GetName()?L.CALC_CREDIT_REWARD_SELF:thirdName;
			rank  = string.Format(L.CALC_CREDIT_REWARD_RANK,_name,thirdCredit);
		}
		need = L.CALC_CREDIT_REWARD_R3_NEED+rank;
		explain = L.CALC_CREDIT_REWARD_R3_EXPLAIN;
		rewards = L.CALC_CREDIT_REWARD_R3_REWARDS;
		item1 = L.CALC_CREDIT_REWARD_R3_ITEM1;
		item2 = L.CALC_CREDIT_REWARD_R3_ITEM2;
		item3 = L.CALC_CREDIT_REWARD_R3_ITEM3;
		item4 = L.CALC_CREDIT_REWARD_R3_ITEM4;
		item5 = L.CALC_CREDIT_REWARD_R3_ITEM5;
		item6 = L.CALC_CREDIT_REWARD_R3_ITEM6;
		// Same layout as rank 2, with one more item block, so the string holds nine "\n\n"
		// separators.
		desc = name+"\n"+need+"\n"+explain+"\n"+rewards+"\n\n"+item1+"\n\n"+item2+"\n\n"+item3+"\n\n"+item4+"\n\n"+item5+"\n\n"+item6;
		
		curr.AsMapping.Add ("type", LPCValueFactory.Create ("pack"));
		curr.AsMapping.Add ("icon", LPCValueFactory.Create (L.CALC_CREDIT_REWARD_R3_ICON1));
		curr.AsMapping.Add ("desc", LPCValueFactory.Create (desc));
		curr.AsMapping.Add ("flag", LPCValueFactory.Create ("rank3"));
		curr.AsMapping.Add ("name", LPCValueFactory.Create (name));
		curr.AsMapping.Add ("cnt", LPCValueFactory.Create (cnt3));
		// Item ids run from 9 to 14, picking up after the rank-2 range of 4 to 8.
		LPCValue items = LPCValueFactory.CreateArray ();
		LPCValue entry1 = LPCValueFactory.CreateMapping ();
		entry1.AsMapping.Add ("id",LPCValueFactory.Create(9));
		entry1.AsMapping.Add ("icon",LPCValueFactory.Create(SkillM.GetExSkillIcon(28).ToString()));
		entry1.AsMapping.Add ("color",LPCValueFactory.Create("[ffc75a]"));
		entry1.AsMapping.Add ("desc",LPCValueFactory.Create(L.CALC_CREDIT_REWARD_R3_ITEM1_NAME));
		items.AsArray.Add (entry1); 
		
		LPCValue entry2 = LPCValueFactory.CreateMapping ();
		entry2.AsMapping.Add ("id",LPCValueFactory.Create(10));
		entry2.AsMapping.Add ("icon",LPCValueFactory.Create(SkillM.GetExSkillIcon(29).ToString()));
		entry2.AsMapping.Add ("color",LPCValueFactory.Create("[ffc75a]"));
		entry2.AsMapping.Add ("desc",LPCValueFactory.Create(L.CALC_CREDIT_REWARD_R3_ITEM2_NAME));
		items.AsArray.Add (entry2);
		
		LPCValue entry3 = LPCValueFactory.CreateMapping ();
		entry3.AsMapping.Add ("id",LPCValueFactory.Create(11));
		entry3.AsMapping.Add ("icon",LPCValueFactory.Create(SkillM.GetExSkillIcon(45).ToString()));
		entry3.AsMapping.Add ("color",LPCValueFactory.Create("[ffc75a]"));
		entry3.AsMapping.Add ("desc",LPCValueFactory.Create(L.CALC_CREDIT_REWARD_R3_ITEM3_NAME));
		items.AsArray.Add (entry3);
		
		LPCValue entry4 = LPCValueFactory.CreateMapping ();
		entry4.AsMapping.Add ("id",LPCValueFactory.Create(12));
		entry4.AsMapping.Add ("icon",LPCValueFactory.Create(SkillM.GetExSkillIcon(46).ToString()));
		entry4.AsMapping.Add ("color",LPCValueFactory.Create("[ffc75a]"));
		entry4.AsMapping.Add ("desc",LPCValueFactory.Create(L.CALC_CREDIT_REWARD_R3_ITEM4_NAME));
		items.AsArray.Add (entry4);
		
		LPCValue entry5 = LPCValueFactory.CreateMapping ();
		entry5.AsMapping.Add ("id",LPCValueFactory.Create(13));
		entry5.AsMapping.Add ("icon",LPCValueFactory.Create(SkillM.GetExSkillIcon(47).ToString()));
		entry5.AsMapping.Add ("color",LPCValueFactory.Create("[ffc75a]"));
		entry5.AsMapping.Add ("desc",LPCValueFactory.Create(L.CALC_CREDIT_REWARD_R3_ITEM5_NAME));
		items.AsArray.Add (entry5); 
		
		LPCValue entry6 = LPCValueFactory.CreateMapping ();
		entry6.AsMapping.Add ("id",LPCValueFactory.Create(14));
		entry6.AsMapping.Add ("icon",LPCValueFactory.Create(SkillM.GetExSkillIcon(48).ToString()));
		entry6.AsMapping.Add ("color",LPCValueFactory.Create("[ffc75a]"));
		entry6.AsMapping.Add ("desc",LPCValueFactory.Create(L.CALC_CREDIT_REWARD_R3_ITEM6_NAME));
		items.AsArray.Add (entry6);
		
		curr.AsMapping.Add ("items", items);
		reward.AsArray.Add (curr); 
	}

	/// <summary>
	/// Appends a "bonus" entry that, unlike the rank packs, has no items array. Its need line is
	/// formatted with the player's own myCredit instead of a leader's name and credit. cnt4
	/// controls the name colour in the same way as the rank packs.
	/// </summary>
	static void setC1000Packet(){
		
		LPCValue curr = LPCValueFactory.CreateMapping ();
		name = string.Format(L.CALC_CREDIT_REWARD_C1000_NAME,cnt4>0?"[ffc75a]":"[8e8e8e]",cnt4);
		need = string.Format(L.CALC_CREDIT_REWARD_C1000_NEED,myCredit);
		explain = L.CALC_CREDIT_REWARD_C1000_EXPLAIN;
		rewards = L.CALC_CREDIT_REWARD_C1000_REWARDS;
		item1 = L.CALC_CREDIT_REWARD_C1000_ITEM1;
		desc = name+"\n"+need+"\n"+explain+"\n"+rewards+"\n\n"+item1;
		
		curr.AsMapping.Add ("type", LPCValueFactory.Create ("bonus"));
		// The icon is a fixed string shared by all three bonus entries. Only flag, name and the
		// texts set them apart.
		curr.AsMapping.Add ("icon", LPCValueFactory.Create ("40720"));
		curr.AsMapping.Add ("desc", LPCValueFactory.Create (desc));
		curr.AsMapping.Add ("flag", LPCValueFactory.Create ("c1000"));
		curr.AsMapping.Add ("name", LPCValueFactory.Create (name));
		curr.AsMapping.Add ("cnt", LPCValueFactory.Create (cnt4));
		reward.AsArray.Add (curr); 
	}

	/// <summary>
	/// Same shape as the c1000 entry, built from cnt5, the C500 texts and flag "c500". Need is
	/// again formatted with myCredit.
	/// </summary>
	static void setC500Packet(){

		LPCValue curr = LPCValueFactory.CreateMapping ();
		name = string.Format(L.CALC_CREDIT_REWARD_C500_NAME,cnt5>0?"[ffc75a]":"[8e8e8e]",cnt5);
		need = string.Format(L.CALC_CREDIT_REWARD_C500_NEED,myCredit);
		explain = L.CALC_CREDIT_REWARD_C500_EXPLAIN;
		rewards = L.CALC_CREDIT_REWARD_C500_REWARDS;
		item1 = L.CALC_CREDIT_REWARD_C500_ITEM1;
		desc = name+"\n"+need+"\n"+explain+"\n"+rewards+"\n\n"+item1;
		
		curr.AsMapping.Add ("type", LPCValueFactory.Create ("bonus"));
		curr.AsMapping.Add ("icon", LPCValueFactory.Create ("40720"));
		curr.AsMapping.Add ("desc", LPCValueFactory.Create (desc));
		curr.AsMapping.Add ("flag", LPCValueFactory.Create ("c500"));
		curr.AsMapping.Add ("name", LPCValueFactory.Create (name));
		curr.AsMapping.Add ("cnt", LPCValueFactory.Create (cnt5));
		reward.AsArray.Add (curr); 
	}

	/// <summary>
	/// Same shape as the other bonus entries, built from cnt6, the C100 texts and flag "c100".
	/// </summary>
	static void setC100Packet(){

		LPCValue curr = LPCValueFactory.CreateMapping ();
		name = string.Format(L.CALC_CREDIT_REWARD_C100_NAME,cnt6>0?"[ffc75a]":"[8e8e8e]",cnt6);
		need = string.Format(L.CALC_CREDIT_REWARD_C100_NEED,myCredit);
		explain = L.CALC_CREDIT_REWARD_C100_EXPLAIN;
		rewards = L.CALC_CREDIT_REWARD_C100_REWARDS;
		item1 = L.CALC_CREDIT_REWARD_C100_ITEM1;
		desc = name+"\n"+need+"\n"+explain+"\n"+rewards+"\n\n"+item1;
		
		curr.AsMapping.Add ("type", LPCValueFactory.Create ("bonus"));
		curr.AsMapping.Add ("icon", LPCValueFactory.Create ("40720"));
		curr.AsMapping.Add ("desc", LPCValueFactory.Create (desc));
		curr.AsMapping.Add ("flag", LPCValueFactory.Create ("c100"));
		curr.AsMapping.Add ("name", LPCValueFactory.Create (name));
		curr.AsMapping.Add ("cnt", LPCValueFactory.Create (cnt6));
		reward.AsArray.Add (curr); 
	}

	/// <summary>
	/// Returns an array of {level, prop} mappings. Scaled entries at levels 1, 6, 11, 16, 21, 26
	/// and 31 have a two-element prop: a fixed number, then a value computed from skill_level, or
	/// "?" if the level is not yet reached. Milestone entries at levels 10, 15, 20, 25, 30 and 35
	/// have a five-element prop that ends with a counter from 1 to 6. Zero or a negative
	/// skill_level turns every scaled value into "?" and keeps all 13 entries in level order.
	/// </summary>
	static object CALC_CRIME_PUNISHMENT_ANGEL_PROP(int skill_level)
	{
		// ret holds a milestone entry whose insertion is put off until after the next scaled entry
		// has been added.
		LPCValue ret = null;
		LPCValue lst = LPCValueFactory.CreateArray();
		LPCArray p_lst = lst.AsArray;
		LPCValue temp_lst = LPCValueFactory.CreateArray();
		LPCValue item = LPCValueFactory.CreateMapping();
		temp_lst.AsArray.Add(LPCValueFactory.Create(25));
		// Example: skill_level 3 gives 3*60 = 180. Zero gives "?".
		if (skill_level > 0) temp_lst.AsArray.Add(LPCValueFactory.Create(skill_level*60));
		else temp_lst.AsArray.Add(LPCValueFactory.Create("?"));
		item.AsMapping.Add("level", LPCValueFactory.Create(1));
		item.AsMapping.Add("prop", temp_lst);
		p_lst.Add(item);
		temp_lst = LPCValueFactory.CreateArray();
		item = LPCValueFactory.CreateMapping();
		temp_lst.AsArray.Add(LPCValueFactory.Create(4715));
		// Each later tier counts only the levels beyond its threshold. For example, skill_level 8
		// gives (8-5)*30 = 90 here, while the level-11 tier still shows "?".
		if (skill_level > 5) temp_lst.AsArray.Add(LPCValueFactory.Create((skill_level-5)*30));
		else temp_lst.AsArray.Add(LPCValueFactory.Create("?"));
		item.AsMapping.Add("level", LPCValueFactory.Create(6));
		item.AsMapping.Add("prop", temp_lst);
		p_lst.Add(item);
		temp_lst = LPCValueFactory.CreateArray();
		item = LPCValueFactory.CreateMapping();
		temp_lst.AsArray.Add(LPCValueFactory.Create(4693));
		temp_lst.AsArray.Add(LPCValueFactory.Create(200));
		temp_lst.AsArray.Add(LPCValueFactory.Create(22156));
		temp_lst.AsArray.Add(LPCValueFactory.Create(1));
		temp_lst.AsArray.Add(LPCValueFactory.Create(1));
		item.AsMapping.Add("level", LPCValueFactory.Create(10));
		item.AsMapping.Add("prop", temp_lst);
		// If skill_level is at or below the milestone level (here 10 or less), the milestone is
		// added right away, before the level-11 entry. Otherwise it stays in ret.
		ret = item;
		if (skill_level < 11 && ret != null) {
			p_lst.Add(ret);
			ret = null;
		}
		temp_lst = LPCValueFactory.CreateArray();
		item = LPCValueFactory.CreateMapping();
		temp_lst.AsArray.Add(LPCValueFactory.Create(2865));
		if (skill_level > 10) temp_lst.AsArray.Add(LPCValueFactory.Create((skill_level - 10)*30));
		else temp_lst.AsArray.Add(LPCValueFactory.Create("?"));
		item.AsMapping.Add("level", LPCValueFactory.Create(11));
		item.AsMapping.Add("prop", temp_lst);
		p_lst.Add(item);
		// A held milestone is added after the level-11 entry only while skill_level is below 15.
		// Example: skill_level 12 orders the entries 1, 6, 11, 10, then 15, which is added at once
		// because 12 < 16.
		if (skill_level < 15 && ret != null) {
			p_lst.Add(ret);
			ret = null;
		}
		temp_lst = LPCValueFactory.CreateArray();
		item = LPCValueFactory.CreateMapping();
		temp_lst.AsArray.Add(LPCValueFactory.Create(4693));
		temp_lst.AsArray.Add(LPCValueFactory.Create(200));
		temp_lst.AsArray.Add(LPCValueFactory.Create(22156));
		temp_lst.AsArray.Add(LPCValueFactory.Create(1));
		temp_lst.AsArray.Add(LPCValueFactory.Create(2));
		item.AsMapping.Add("level", LPCValueFactory.Create(15));
		item.AsMapping.Add("prop", temp_lst);
		// ret is replaced by the new milestone even if it still holds one, so a milestone passed
		// by five or more levels never appears. For example, skill_level 15 leaves out the
		// level-10 entry.
		ret = item;
		if (skill_level < 16 && ret != null) {
			p_lst.Add(ret);
			ret = null;
		}
		temp_lst = LPCValueFactory.CreateArray();
		item = LPCValueFactory.CreateMapping();
		temp_lst.AsArray.Add(LPCValueFactory.Create(2866));
		if (skill_level > 15) temp_lst.AsArray.Add(LPCValueFactory.Create((skill_level-15)*30));
		else temp_lst.AsArray.Add(LPCValueFactory.Create("?"));
		item.AsMapping.Add("level", LPCValueFactory.Create(16));
		item.AsMapping.Add("prop", temp_lst);
		p_lst.Add(item);
		// Same deferral for the level-15 milestone. skill_level 16 to 19 places it after the
		// level-16 entry, and 20 or more drops it when ret is reassigned.
		if (skill_level < 20 && ret != null) {
			p_lst.Add(ret);
			ret = null;
		}
		temp_lst = LPCValueFactory.CreateArray();
		item = LPCValueFactory.CreateMapping();
		temp_lst.AsArray.Add(LPCValueFactory.Create(4693));
		temp_lst.AsArray.Add(LPCValueFactory.Create(200));
		temp_lst.AsArray.Add(LPCValueFactory.Create(22156));
		temp_lst.AsArray.Add(LPCValueFactory.Create(1));
		temp_lst.AsArray.Add(LPCValueFactory.Create(3));
		item.AsMapping.Add("level", LPCValueFactory.Create(20));
		item.AsMapping.Add("prop", temp_lst);
		ret = item;
		if (skill_level < 21 && ret != null) {
			p_lst.Add(ret);
			ret = null;
		}
		temp_lst = LPCValueFactory.CreateArray();
		item = LPCValueFactory.CreateMapping();
		temp_lst.AsArray.Add(LPCValueFactory.Create(520));
		if (skill_level > 20) temp_lst.AsArray.Add(LPCValueFactory.Create((skill_level-20)*30));
		else temp_lst.AsArray.Add(LPCValueFactory.Create("?"));
		item.AsMapping.Add("level", LPCValueFactory.Create(21));
		item.AsMapping.Add("prop", temp_lst);
		p_lst.Add(item);
		// Same rule for the level-20 milestone: it is added after the level-21 entry when
		// skill_level is 21 to 24.
		if (skill_level < 25 && ret != null) {
			p_lst.Add(ret);
			ret = null;
		}
		temp_lst = LPCValueFactory.CreateArray();
		item = LPCValueFactory.CreateMapping();
		temp_lst.AsArray.Add(LPCValueFactory.Create(4693));
		temp_lst.AsArray.Add(LPCValueFactory.Create(200));
		temp_lst.AsArray.Add(LPCValueFactory.Create(22156));
		temp_lst.AsArray.Add(LPCValueFactory.Create(1));
		temp_lst.AsArray.Add(LPCValueFactory.Create(4));
		item.AsMapping.Add("level", LPCValueFactory.Create(25));
		item.AsMapping.Add("prop", temp_lst);
		ret = item;
		if (skill_level < 26 && ret != null) {
			p_lst.Add(ret);
			ret = null;
		}		
		temp_lst = LPCValueFactory.CreateArray();
		item = LPCValueFactory.CreateMapping();
		temp_lst.AsArray.Add(LPCValueFactory.Create(2795));
		if (skill_level > 25) temp_lst.AsArray.Add(LPCValueFactory.Create((skill_level-25)*30));
		else temp_lst.AsArray.Add(LPCValueFactory.Create("?"));
		item.AsMapping.Add("level", LPCValueFactory.Create(26));
		item.AsMapping.Add("prop", temp_lst);
		p_lst.Add(item);
		// Same rule for the level-25 milestone, which is placed after level 26 when skill_level is
		// 26 to 29.
		if (skill_level < 30 && ret != null) {
			p_lst.Add(ret);
			ret = null;
		}
		temp_lst = LPCValueFactory.CreateArray();
		item = LPCValueFactory.CreateMapping();
		temp_lst.AsArray.Add(LPCValueFactory.Create(4693));
		temp_lst.AsArray.Add(LPCValueFactory.Create(200));
		temp_lst.AsArray.Add(LPCValueFactory.Create(22156));
		temp_lst.AsArray.Add(LPCValueFactory.Create(1));
		temp_lst.AsArray.Add(LPCValueFactory.Create(5));
		item.AsMapping.Add("level", LPCValueFactory.Create(30));
		item.AsMapping.Add("prop", temp_lst);
		ret = item;
		if (skill_level < 31 && ret != null) {
			p_lst.Add(ret);
			ret = null;
		}
		temp_lst = LPCValueFactory.CreateArray();
		item = LPCValueFactory.CreateMapping();
		temp_lst.AsArray.Add(LPCValueFactory.Create(527));
		// This tier scales by 100 instead of 30. For example, skill_level 33 gives (33-30)*100 =
		// 300.
		if (skill_level > 30) temp_lst.AsArray.Add(LPCValueFactory.Create((skill_level-30)*100));
		else temp_lst.AsArray.Add(LPCValueFactory.Create("?"));
		item.AsMapping.Add("level", LPCValueFactory.Create(31));
		item.AsMapping.Add("prop", temp_lst);
		p_lst.Add(item);
		// The level-30 milestone follows level 31 only for skill_level 31 to 34. At 35 or above it
		// is dropped, so skill_level 35 yields just 8 entries: 1, 6, 11, 16, 21, 26, 31, 35.
		if (skill_level < 35 && ret != null) {
			p_lst.Add(ret);
			ret = null;
		}
		temp_lst = LPCValueFactory.CreateArray();
		item = LPCValueFactory.CreateMapping();
		temp_lst.AsArray.Add(LPCValueFactory.Create(4693));
		temp_lst.AsArray.Add(LPCValueFactory.Create(200));
		temp_lst.AsArray.Add(LPCValueFactory.Create(22156));
		temp_lst.AsArray.Add(LPCValueFactory.Create(1));
		temp_lst.AsArray.Add(LPCValueFactory.Create(6));
		item.AsMapping.Add("level", LPCValueFactory.Create(35));
		item.AsMapping.Add("prop", temp_lst);
		// The level-35 milestone is never deferred through ret and is always the last entry.
		p_lst.Add(item);
		// The array value is returned typed as object, and ret is not part of the result. Callers
		// must cast the result back to LPCValue to read the entries.
		return lst;
	}
}
