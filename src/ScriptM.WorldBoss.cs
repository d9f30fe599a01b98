/*
 * Builds LPC values (mappings and arrays from LPCValueFactory) that describe game content for
 * display. The setPacket methods describe three weekly rebate packages and append them to the
 * shared weekRebates array. The CALC_ methods build per-skill lists of level tiers whose values
 * scale with skill_level, plus world boss and world cup lookups. The setPacket methods read live
 * counts from ActivityM and change weekRebates; nothing here clears that array, so each call adds
 * one more entry. The CALC_ methods depend only on their arguments and return System.Object. The
 * tier builders share one pattern: an add_mutex slot holds back a five-element entry so that only
 * one such entry is shown, placed next to the tier that the skill level has reached.
 */
using System;
using System.IO;
using UnityEngine;
using Logic;
using Logic.LPC;

public partial class ScriptM
{
	/// <summary>
	/// Describes rebate package 4 as a mapping with id, icon, desc, cnt and diamonds keys, then
	/// appends it to weekRebates. The description is four parts joined with newlines: name,
	/// requirement, explanation and item text.
	/// </summary>
	private static void setPacket4()
	{
		Logic.LPC.LPCValue map = Logic.LPC.LPCValueFactory.CreateMapping ();
		// The count for package 4 from ActivityM. It picks the tag passed to the name format and
		// is stored unchanged under cnt.
		int cntNum = Logic.ActivityM.GetWeekRebatePackage(4);
		map.AsMapping.Add ("id", Logic.LPC.LPCValueFactory.Create ("4"));
		map.AsMapping.Add ("icon", Logic.LPC.LPCValueFactory.Create ("40720"));
		// A count above zero passes the "[ffc75a]" tag as the first format argument; zero or less
		// passes "[8e8e8e]". The count itself is the second argument.
		string name = String.Format (L.CALC_WEEK_REBATE_P4_NAME, (cntNum > 0 ? "[ffc75a]" : "[8e8e8e]"), cntNum);
		// The diamond figure comes from the same call for packages 4, 5 and 6. Only a positive
		// figure gets the "[d9d9d9]" tag in the requirement line.
		int needDia = Logic.ActivityM.GetWeekRebateDiamonds();
		string need = String.Format (L.CALC_WEEK_REBATE_P4_NEED, (needDia > 0 ? "[d9d9d9]" : "[8e8e8e]"), needDia);
		string explain = L.CALC_WEEK_REBATE_P4_EXPLAIN;
		string items = L.CALC_WEEK_REBATE_P4_ITEM1;
		string desc = name + "\n" + need + "\n" + explain + "\n" + items;
		map.AsMapping.Add ("desc", Logic.LPC.LPCValueFactory.Create (desc));
		map.AsMapping.Add ("cnt", Logic.LPC.LPCValueFactory.Create (cntNum));
		// The diamonds value is a fixed 2000 here, separate from the needDia figure shown in the
		// text.
		map.AsMapping.Add ("diamonds", Logic.LPC.LPCValueFactory.Create (2000));
		weekRebates.AsArray.Add (map);
	}
	/// <summary>
	/// Same layout as setPacket4, with id "5", the P5 strings and a count from
	/// GetWeekRebatePackage(5).
	/// </summary>
	private static void setPacket5()
	{
		Logic.LPC.LPCValue map = Logic.LPC.LPCValueFactory.CreateMapping ();
		int cntNum = Logic.ActivityM.GetWeekRebatePackage(5);
		map.AsMapping.Add ("id", Logic.LPC.LPCValueFactory.Create ("5"));
		map.AsMapping.Add ("icon", Logic.LPC.LPCValueFactory.Create ("40720"));
		string name = String.Format (L.CALC_WEEK_REBATE_P5_NAME, (cntNum > 0 ? "[ffc75a]" : "[8e8e8e]"), cntNum);
		int needDia = Logic.ActivityM.GetWeekRebateDiamonds();
		string need = String.Format (L.CALC_WEEK_REBATE_P5_NEED, (needDia > 0 ? "[d9d9d9]" : "[8e8e8e]"), needDia);
		string explain = L.CALC_WEEK_REBATE_P5_EXPLAIN;
		string items = L.CALC_WEEK_REBATE_P5_ITEM1;
		string desc = name + "\n" + need + "\n" + explain + "\n" + items;
		map.AsMapping.Add ("desc", Logic.LPC.LPCValueFactory.Create (desc));
		map.AsMapping.Add ("cnt", Logic.LPC.LPCValueFactory.Create (cntNum));
		// This package stores a fixed 5000.
		map.AsMapping.Add ("diamonds", Logic.LPC.LPCValueFactory.Create (5000));
		weekRebates.AsArray.Add (map);
	}
	/// <summary>
	/// Same layout as setPacket4, with id "6", the P6 strings, a count from GetWeekRebatePackage(6)
	/// and a fixed 10000 diamonds. Entries are appended in call order, so calling 4, 5 and 6 in
	/// turn gives that order in weekRebates.
	/// </summary>
	private static void setPacket6()
	{
		Logic.LPC.LPCValue map = Logic.LPC.LPCValueFactory.CreateMapping ();
		int cntNum = Logic.ActivityM.GetWeekRebatePackage(6);
		map.AsMapping.Add ("id", Logic.LPC.LPCValueFactory.Create ("6"));
		map.AsMapping.Add ("icon", Logic.LPC.LPCValueFactory.Create ("40720"));
		string name = String.Format (L.CALC_WEEK_REBATE_P6_NAME, (cntNum > 0 ? "[ffc75a]" : "[8e8e8e]"), cntNum);
		int needDia = Logic.ActivityM.GetWeekRebateDiamonds();
		string need = String.Format (L.CALC_WEEK_REBATE_P6_NEED, (needDia > 0 ? "[d9d9d9]" : "[8e8e8e]"), needDia);
		string explain = L.CALC_WEEK_REBATE_P6_EXPLAIN;
		string items = L.CALC_WEEK_REBATE_P6_ITEM1;
		string desc = name + "\n" + need + "\n" + explain + "\n" + items;
		map.AsMapping.Add ("desc", Logic.LPC.LPCValueFactory.Create (desc));
		map.AsMapping.Add ("cnt", Logic.LPC.LPCValueFactory.Create (cntNum));
		map.AsMapping.Add ("diamonds", Logic.LPC.LPCValueFactory.Create (10000));
		weekRebates.AsArray.Add (map);
	}
	/// <summary>
	/// Returns an array of mappings, each holding a level threshold and a prop array, for tiers 1,
	/// 6, 10, 11, 15, 16 and 20. A scaling tier pairs a fixed number with a value computed from
	/// skill_level, or with "?" while skill_level has not passed the threshold. The five-element
	/// entries at 10 and 15 go through add_mutex: each is listed only until the skill reaches the
	/// next such entry. Example skill_level 17: 1 [3,1360], 6 [2775,540], 11 [2977,105], 16
	/// [2795,60], then the 15 and 20 entries; the level 10 entry is left out.
	/// </summary>
	private static System.Object CALC_WITCH_DOCTOR_PROP(int skill_level) {
		// add_mutex starts null, so a check made while nothing is held adds nothing.
		LPCValue add_mutex = null;
		LPCValue ret = LPCValueFactory.CreateArray();
		// arr is ret's own array, so every add to arr ends up in the returned value.
		LPCArray arr = ret.AsArray;
		LPCValue add_prop = LPCValueFactory.CreateArray();
		LPCValue add_value = LPCValueFactory.CreateMapping();

		add_prop.AsArray.Add(LPCValueFactory.Create(3));
		// Any skill_level of 0 or less, including negatives, shows "?" instead of a number;
		// skill_level 1 gives 80.
		if (skill_level > 0) {
			add_prop.AsArray.Add(LPCValueFactory.Create(skill_level * 80));
		}
		else {
			add_prop.AsArray.Add(LPCValueFactory.Create("?"));
		}

		add_value.AsMapping.Add("level", LPCValueFactory.Create(1));
		add_value.AsMapping.Add("prop", add_prop);
		arr.Add(add_value);

		add_prop = LPCValueFactory.CreateArray();
		add_value = LPCValueFactory.CreateMapping();

		add_prop.AsArray.Add(LPCValueFactory.Create(2775));
		// This value scales from the tier's threshold: skill_level 6 gives 45 and 8 gives 135.
		if (skill_level > 5) {
			add_prop.AsArray.Add(LPCValueFactory.Create((skill_level - 5) * 45));
		}
		else {
			add_prop.AsArray.Add(LPCValueFactory.Create("?"));
		}

		add_value.AsMapping.Add("level", LPCValueFactory.Create(6));
		add_value.AsMapping.Add("prop", add_prop);
		arr.Add(add_value);

		add_prop = LPCValueFactory.CreateArray();
		add_value = LPCValueFactory.CreateMapping();

		add_prop.AsArray.Add(LPCValueFactory.Create(4693));
		add_prop.AsArray.Add(LPCValueFactory.Create(200));
		add_prop.AsArray.Add(LPCValueFactory.Create(22062));
		add_prop.AsArray.Add(LPCValueFactory.Create(1));
		add_prop.AsArray.Add(LPCValueFactory.Create(1));

		add_value.AsMapping.Add("level", LPCValueFactory.Create(10));
		add_value.AsMapping.Add("prop", add_prop);
		// The level 10 entry is held rather than added. At skill_level 10 or below it is added
		// here, ahead of the level 11 tier.
		add_mutex = add_value;
		if (skill_level < 11) {
			if (add_mutex != null) {
				arr.Add(add_mutex);
				add_mutex = null;
			}
		}

		add_prop = LPCValueFactory.CreateArray();
		add_value = LPCValueFactory.CreateMapping();

		add_prop.AsArray.Add(LPCValueFactory.Create(2977));
		if (skill_level > 10) {
			add_prop.AsArray.Add(LPCValueFactory.Create((skill_level - 10) * 15));
		}
		else {
			add_prop.AsArray.Add(LPCValueFactory.Create("?"));
		}

		add_value.AsMapping.Add("level", LPCValueFactory.Create(11));
		add_value.AsMapping.Add("prop", add_prop);
		arr.Add(add_value);

		// At skill_level 11 to 14, the held level 10 entry goes after the level 11 tier. At 15 or
		// above it is still held and is overwritten below, so it never appears.
		if (skill_level < 15) {
			if (add_mutex != null) {
				arr.Add(add_mutex);
				add_mutex = null;
			}
		}

		add_prop = LPCValueFactory.CreateArray();
		add_value = LPCValueFactory.CreateMapping();

		add_prop.AsArray.Add(LPCValueFactory.Create(4693));
		add_prop.AsArray.Add(LPCValueFactory.Create(200));
		add_prop.AsArray.Add(LPCValueFactory.Create(22062));
		add_prop.AsArray.Add(LPCValueFactory.Create(1));
		add_prop.AsArray.Add(LPCValueFactory.Create(2));

		add_value.AsMapping.Add("level", LPCValueFactory.Create(15));
		add_value.AsMapping.Add("prop", add_prop);
		// Replacing add_mutex drops any level 10 entry that is still held. The level 15 entry
		// follows the same rule, with 16 and 20 as its limits.
		add_mutex = add_value;
		if (skill_level < 16) {
			if (add_mutex != null) {
				arr.Add(add_mutex);
				add_mutex = null;
			}
		}

		add_prop = LPCValueFactory.CreateArray();
		add_value = LPCValueFactory.CreateMapping();

		add_prop.AsArray.Add(LPCValueFactory.Create(2795));
		if (skill_level > 15) {
			add_prop.AsArray.Add(LPCValueFactory.Create((skill_level - 15) * 30));
		}
		else {
			add_prop.AsArray.Add(LPCValueFactory.Create("?"));
		}

		add_value.AsMapping.Add("level", LPCValueFactory.Create(16));
		add_value.AsMapping.Add("prop", add_prop);
		arr.Add(add_value);

		// At skill_level 16 to 19, the held level 15 entry is added after the level 16 tier; at 20
		// or above it is dropped.
		if (skill_level < 20) {
			if (add_mutex != null) {
				arr.Add(add_mutex);
				add_mutex = null;
			}
		}

		add_prop = LPCValueFactory.CreateArray();
		add_value = LPCValueFactory.CreateMapping();

		add_prop.AsArray.Add(LPCValueFactory.Create(4693));
		add_prop.AsArray.Add(LPCValueFactory.Create(200));
		add_prop.AsArray.Add(LPCValueFactory.Create(22062));
		add_prop.AsArray.Add(LPCValueFactory.Create(1));
		add_prop.AsArray.Add(LPCValueFactory.Create(3));

		// The level 20 entry is always added last. Results hold seven mappings up to skill_level
		// 14, six from 15 to 19, and five from 20 on.
		add_value.AsMapping.Add("level", LPCValueFactory.Create(20));
		add_value.AsMapping.Add("prop", add_prop);
		arr.Add(add_value);
		return ret;
	}
	/// <summary>
	/// Builds tiers 1, 6, 10, 11 and 15 in the same shape as CALC_WITCH_DOCTOR_PROP, with one held
	/// entry. Example skill_level 13: 1 [26,390], 6 [4,800], 11 [2774,135], then the level 10
	/// entry, then level 15.
	/// </summary>
	private static System.Object CALC_WITCH_PROP(int skill_level) {
		LPCValue add_mutex = null;
		LPCValue ret = LPCValueFactory.CreateArray();
		LPCArray arr = ret.AsArray;
		LPCValue add_prop = LPCValueFactory.CreateArray();
		LPCValue add_value = LPCValueFactory.CreateMapping();

		add_prop.AsArray.Add(LPCValueFactory.Create(26));
		if (skill_level > 0) {
			add_prop.AsArray.Add(LPCValueFactory.Create(skill_level * 30));
		}
		else {
			add_prop.AsArray.Add(LPCValueFactory.Create("?"));
		}

		add_value.AsMapping.Add("level", LPCValueFactory.Create(1));
		add_value.AsMapping.Add("prop", add_prop);
		arr.Add(add_value);

		add_prop = LPCValueFactory.CreateArray();
		add_value = LPCValueFactory.CreateMapping();

		add_prop.AsArray.Add(LPCValueFactory.Create(4));
		if (skill_level > 5) {
			add_prop.AsArray.Add(LPCValueFactory.Create((skill_level - 5) * 100));
		}
		else {
			add_prop.AsArray.Add(LPCValueFactory.Create("?"));
		}

		add_value.AsMapping.Add("level", LPCValueFactory.Create(6));
		add_value.AsMapping.Add("prop", add_prop);
		arr.Add(add_value);

		add_prop = LPCValueFactory.CreateArray();
		add_value = LPCValueFactory.CreateMapping();

		add_prop.AsArray.Add(LPCValueFactory.Create(4693));
		add_prop.AsArray.Add(LPCValueFactory.Create(200));
		add_prop.AsArray.Add(LPCValueFactory.Create(22034));
		add_prop.AsArray.Add(LPCValueFactory.Create(1));
		add_prop.AsArray.Add(LPCValueFactory.Create(1));

		add_value.AsMapping.Add("level", LPCValueFactory.Create(10));
		add_value.AsMapping.Add("prop", add_prop);

		// At skill_level 10 or below, the level 10 entry is added directly, before the level 11
		// tier; above that it is held in add_mutex.
		if (skill_level <= 10) {
			arr.Add(add_value);
		}
		else {
			add_mutex = add_value;
		}

		if (skill_level < 11) {
			if (add_mutex != null) {
				arr.Add(add_mutex);
				add_mutex = null;
			}
		}

		add_prop = LPCValueFactory.CreateArray();
		add_value = LPCValueFactory.CreateMapping();

		add_prop.AsArray.Add(LPCValueFactory.Create(2774));
		if (skill_level > 10) {
			add_prop.AsArray.Add(LPCValueFactory.Create((skill_level - 10) * 45));
		}
		else {
			add_prop.AsArray.Add(LPCValueFactory.Create("?"));
		}

		add_value.AsMapping.Add("level", LPCValueFactory.Create(11));
		add_value.AsMapping.Add("prop", add_prop);
		arr.Add(add_value);

		// At skill_level 11 to 14, the held entry is added after the level 11 tier. From 15 on it
		// stays held and is never added, leaving four mappings instead of five.
		if (skill_level < 15) {
			if (add_mutex != null) {
				arr.Add(add_mutex);
				add_mutex = null;
			}
		}

		add_prop = LPCValueFactory.CreateArray();
		add_value = LPCValueFactory.CreateMapping();

		add_prop.AsArray.Add(LPCValueFactory.Create(4693));
		add_prop.AsArray.Add(LPCValueFactory.Create(200));
		add_prop.AsArray.Add(LPCValueFactory.Create(22034));
		add_prop.AsArray.Add(LPCValueFactory.Create(1));
		add_prop.AsArray.Add(LPCValueFactory.Create(2));

		add_value.AsMapping.Add("level", LPCValueFactory.Create(15));
		add_value.AsMapping.Add("prop", add_prop);
		// The level 15 entry is added for every skill_level, so it always closes the list.
		arr.Add(add_value);
		return ret;
	}
	/// <summary>
	/// Same tier layout and holding rule as CALC_WITCH_PROP, with other fixed numbers and rates.
	/// Level 1 adds 20 per skill level, level 6 adds 30 per level past 5, and level 11 adds 15 per
	/// level past 10. Example skill_level 12: [562,240], [25,210], [2977,30], then the level 10 and
	/// level 15 entries.
	/// </summary>
	private static System.Object CALC_WITHERED_VINE_PROP(int skill_level) {
		LPCValue add_mutex = null;
		LPCValue ret = LPCValueFactory.CreateArray();
		LPCArray arr = ret.AsArray;
		LPCValue add_prop = LPCValueFactory.CreateArray();
		LPCValue add_value = LPCValueFactory.CreateMapping();

		add_prop.AsArray.Add(LPCValueFactory.Create(562));
		if (skill_level > 0) {
			add_prop.AsArray.Add(LPCValueFactory.Create(skill_level * 20));
		}
		else {
			add_prop.AsArray.Add(LPCValueFactory.Create("?"));
		}

		add_value.AsMapping.Add("level", LPCValueFactory.Create(1));
		add_value.AsMapping.Add("prop", add_prop);
		arr.Add(add_value);

		add_prop = LPCValueFactory.CreateArray();
		add_value = LPCValueFactory.CreateMapping();

		add_prop.AsArray.Add(LPCValueFactory.Create(25));
		if (skill_level > 5) {
			add_prop.AsArray.Add(LPCValueFactory.Create((skill_level - 5) * 30));
		}
		else {
			add_prop.AsArray.Add(LPCValueFactory.Create("?"));
		}

		add_value.AsMapping.Add("level", LPCValueFactory.Create(6));
		add_value.AsMapping.Add("prop", add_prop);
		arr.Add(add_value);

		add_prop = LPCValueFactory.CreateArray();
		add_value = LPCValueFactory.CreateMapping();

		add_prop.AsArray.Add(LPCValueFactory.Create(4693));
		add_prop.AsArray.Add(LPCValueFactory.Create(200));
		add_prop.AsArray.Add(LPCValueFactory.Create(22018));
		add_prop.AsArray.Add(LPCValueFactory.Create(1));
		add_prop.AsArray.Add(LPCValueFactory.Create(1));

		add_value.AsMapping.Add("level", LPCValueFactory.Create(10));
		add_value.AsMapping.Add("prop", add_prop);

		// The entry is added directly only up to skill_level 10. At higher levels it is held for
		// the check after the level 11 tier.
		if (skill_level <= 10) {
			arr.Add(add_value);
		}
		else {
			add_mutex = add_value;
		}


		if (skill_level < 11) {
			if (add_mutex != null) {
				arr.Add(add_mutex);
				add_mutex = null;
			}
		}

		add_prop = LPCValueFactory.CreateArray();
		add_value = LPCValueFactory.CreateMapping();

		add_prop.AsArray.Add(LPCValueFactory.Create(2977));
		if (skill_level > 10) {
			add_prop.AsArray.Add(LPCValueFactory.Create((skill_level - 10) * 15));
		}
		else {
			add_prop.AsArray.Add(LPCValueFactory.Create("?"));
		}

		add_value.AsMapping.Add("level", LPCValueFactory.Create(11));
		add_value.AsMapping.Add("prop", add_prop);
		arr.Add(add_value);

		// From skill_level 15 on, the held level 10 entry is not added.
		if (skill_level < 15) {
			if (add_mutex != null) {
				arr.Add(add_mutex);
				add_mutex = null;
			}
		}

		add_prop = LPCValueFactory.CreateArray();
		add_value = LPCValueFactory.CreateMapping();

		add_prop.AsArray.Add(LPCValueFactory.Create(4693));
		add_prop.AsArray.Add(LPCValueFactory.Create(200));
		add_prop.AsArray.Add(LPCValueFactory.Create(22018));
		add_prop.AsArray.Add(LPCValueFactory.Create(1));
		add_prop.AsArray.Add(LPCValueFactory.Create(2));

		add_value.AsMapping.Add("level", LPCValueFactory.Create(15));
		add_value.AsMapping.Add("prop", add_prop);
		arr.Add(add_value);
		return ret;
	}
	/// <summary>
	/// Same layout as CALC_WITCH_PROP. Tier 1 adds 20 per level, tier 6 adds 45 per level past 5,
	/// and tier 11 adds 20 per level past 10. Example skill_level 5: [13,100], [2772,"?"], the
	/// level 10 entry, [2865,"?"], then the level 15 entry.
	/// </summary>
	private static System.Object CALC_WOLF_PROP(int skill_level) {
		LPCValue add_mutex = null;
		LPCValue ret = LPCValueFactory.CreateArray();
		LPCArray arr = ret.AsArray;
		LPCValue add_prop = LPCValueFactory.CreateArray();
		LPCValue add_value = LPCValueFactory.CreateMapping();

		add_prop.AsArray.Add(LPCValueFactory.Create(13));
		if (skill_level > 0) {
			add_prop.AsArray.Add(LPCValueFactory.Create(skill_level * 20));
		}
		else {
			add_prop.AsArray.Add(LPCValueFactory.Create("?"));
		}

		add_value.AsMapping.Add("level", LPCValueFactory.Create(1));
		add_value.AsMapping.Add("prop", add_prop);
		arr.Add(add_value);

		add_prop = LPCValueFactory.CreateArray();
		add_value = LPCValueFactory.CreateMapping();

		add_prop.AsArray.Add(LPCValueFactory.Create(2772));
		if (skill_level > 5) {
			add_prop.AsArray.Add(LPCValueFactory.Create((skill_level - 5) * 45));
		}
		else {
			add_prop.AsArray.Add(LPCValueFactory.Create("?"));
		}

		add_value.AsMapping.Add("level", LPCValueFactory.Create(6));
		add_value.AsMapping.Add("prop", add_prop);
		arr.Add(add_value);

		add_prop = LPCValueFactory.CreateArray();
		add_value = LPCValueFactory.CreateMapping();

		add_prop.AsArray.Add(LPCValueFactory.Create(4693));
		add_prop.AsArray.Add(LPCValueFactory.Create(200));
		add_prop.AsArray.Add(LPCValueFactory.Create(22036));
		add_prop.AsArray.Add(LPCValueFactory.Create(1));
		add_prop.AsArray.Add(LPCValueFactory.Create(1));

		add_value.AsMapping.Add("level", LPCValueFactory.Create(10));
		add_value.AsMapping.Add("prop", add_prop);

		// Up to skill_level 10 the entry comes before the level 11 tier; from 11 on it is held.
		if (skill_level <= 10) {
			arr.Add(add_value);
		}
		else {
			add_mutex = add_value;
		}

		if (skill_level < 11) {
			if (add_mutex != null) {
				arr.Add(add_mutex);
				add_mutex = null;
			}
		}

		add_prop = LPCValueFactory.CreateArray();
		add_value = LPCValueFactory.CreateMapping();

		add_prop.AsArray.Add(LPCValueFactory.Create(2865));
		if (skill_level > 10) {
			add_prop.AsArray.Add(LPCValueFactory.Create((skill_level - 10) * 20));
		}
		else {
			add_prop.AsArray.Add(LPCValueFactory.Create("?"));
		}

		add_value.AsMapping.Add("level", LPCValueFactory.Create(11));
		add_value.AsMapping.Add("prop", add_prop);
		arr.Add(add_value);

		// Only skill_level 11 to 14 places the held entry after the level 11 tier.
		if (skill_level < 15) {
			if (add_mutex != null) {
				arr.Add(add_mutex);
				add_mutex = null;
			}
		}

		add_prop = LPCValueFactory.CreateArray();
		add_value = LPCValueFactory.CreateMapping();

		add_prop.AsArray.Add(LPCValueFactory.Create(4693));
		add_prop.AsArray.Add(LPCValueFactory.Create(200));
		add_prop.AsArray.Add(LPCValueFactory.Create(22036));
		add_prop.AsArray.Add(LPCValueFactory.Create(1));
		add_prop.AsArray.Add(LPCValueFactory.Create(2));

		add_value.AsMapping.Add("level", LPCValueFactory.Create(15));
		add_value.AsMapping.Add("prop", add_prop);
		arr.Add(add_value);
		return ret;
	}
	/// <summary>
	/// Builds the longest tier list here, for levels 1, 6, 10, 11, 15, 16, 20, 21 and 25. Held
	/// five-element entries sit at 10, 15 and 20, and the level 25 entry is always last. Each held
	/// entry survives only until the next one is assigned to add_mutex. Example skill_level 22: 1
	/// [10,880], 6 [2977,510], 11 [562,600], 16 [2768,350], 21 [2796,60], then the level 20 and
	/// level 25 entries; the level 10 and 15 entries are left out.
	/// </summary>
	private static System.Object CALC_WOMEN_GENERAL_PROP(int skill_level) {
		LPCValue add_mutex = null;
		LPCValue ret = LPCValueFactory.CreateArray();
		LPCArray arr = ret.AsArray;
		LPCValue add_prop = LPCValueFactory.CreateArray();
		LPCValue add_value = LPCValueFactory.CreateMapping();

		add_prop.AsArray.Add(LPCValueFactory.Create(10));
		if (skill_level > 0) {
			add_prop.AsArray.Add(LPCValueFactory.Create(skill_level * 40));
		}
		else {
			add_prop.AsArray.Add(LPCValueFactory.Create("?"));
		}

		add_value.AsMapping.Add("level", LPCValueFactory.Create(1));
		add_value.AsMapping.Add("prop", add_prop);
		arr.Add(add_value);

		add_prop = LPCValueFactory.CreateArray();
		add_value = LPCValueFactory.CreateMapping();

		add_prop.AsArray.Add(LPCValueFactory.Create(2977));
		if (skill_level > 5) {
			add_prop.AsArray.Add(LPCValueFactory.Create((skill_level - 5) * 30));
		}
		else {
			add_prop.AsArray.Add(LPCValueFactory.Create("?"));
		}

		add_value.AsMapping.Add("level", LPCValueFactory.Create(6));
		add_value.AsMapping.Add("prop", add_prop);
		arr.Add(add_value);

		add_prop = LPCValueFactory.CreateArray();
		add_value = LPCValueFactory.CreateMapping();

		add_prop.AsArray.Add(LPCValueFactory.Create(4693));
		add_prop.AsArray.Add(LPCValueFactory.Create(200));
		add_prop.AsArray.Add(LPCValueFactory.Create(22082));
		add_prop.AsArray.Add(LPCValueFactory.Create(1));
		add_prop.AsArray.Add(LPCValueFactory.Create(1));

		add_value.AsMapping.Add("level", LPCValueFactory.Create(10));
		add_value.AsMapping.Add("prop", add_prop);
		// The level 10 entry is held first; at skill_level 10 or below it is added at once, ahead
		// of the level 11 tier.
		add_mutex = add_value;
		if (skill_level < 11) {
			if (add_mutex != null) {
				arr.Add(add_mutex);
				add_mutex = null;
			}
		}

		add_prop = LPCValueFactory.CreateArray();
		add_value = LPCValueFactory.CreateMapping();

		add_prop.AsArray.Add(LPCValueFactory.Create(562));
		if (skill_level > 10) {
			add_prop.AsArray.Add(LPCValueFactory.Create((skill_level - 10) * 50));
		}
		else {
			add_prop.AsArray.Add(LPCValueFactory.Create("?"));
		}

		add_value.AsMapping.Add("level", LPCValueFactory.Create(11));
		add_value.AsMapping.Add("prop", add_prop);
		arr.Add(add_value);

		// At skill_level 11 to 14, the level 10 entry goes after the level 11 tier.
		if (skill_level < 15) {
			if (add_mutex != null) {
				arr.Add(add_mutex);
				add_mutex = null;
			}
		}

		add_prop = LPCValueFactory.CreateArray();
		add_value = LPCValueFactory.CreateMapping();

		add_prop.AsArray.Add(LPCValueFactory.Create(4693));
		add_prop.AsArray.Add(LPCValueFactory.Create(200));
		add_prop.AsArray.Add(LPCValueFactory.Create(22082));
		add_prop.AsArray.Add(LPCValueFactory.Create(1));
		add_prop.AsArray.Add(LPCValueFactory.Create(2));

		add_value.AsMapping.Add("level", LPCValueFactory.Create(15));
		add_value.AsMapping.Add("prop", add_prop);
		// This overwrites any level 10 entry still held. At skill_level 15 or below, the level 15
		// entry is added at once.
		add_mutex = add_value;
		if (skill_level < 16) {
			if (add_mutex != null) {
				arr.Add(add_mutex);
				add_mutex = null;
			}
		}

		add_prop = LPCValueFactory.CreateArray();
		add_value = LPCValueFactory.CreateMapping();

		add_prop.AsArray.Add(LPCValueFactory.Create(2768));
		if (skill_level > 15) {
			add_prop.AsArray.Add(LPCValueFactory.Create((skill_level - 15) * 50));
		}
		else {
			add_prop.AsArray.Add(LPCValueFactory.Create("?"));
		}

		add_value.AsMapping.Add("level", LPCValueFactory.Create(16));
		add_value.AsMapping.Add("prop", add_prop);
		arr.Add(add_value);

		// At skill_level 16 to 19, the level 15 entry goes after the level 16 tier.
		if (skill_level < 20) {
			if (add_mutex != null) {
				arr.Add(add_mutex);
				add_mutex = null;
			}
		}

		add_prop = LPCValueFactory.CreateArray();
		add_value = LPCValueFactory.CreateMapping();

		add_prop.AsArray.Add(LPCValueFactory.Create(4693));
		add_prop.AsArray.Add(LPCValueFactory.Create(200));
		add_prop.AsArray.Add(LPCValueFactory.Create(22082));
		add_prop.AsArray.Add(LPCValueFactory.Create(1));
		add_prop.AsArray.Add(LPCValueFactory.Create(3));

		add_value.AsMapping.Add("level", LPCValueFactory.Create(20));
		add_value.AsMapping.Add("prop", add_prop);
		// Same rule one step on. Up to skill_level 20, the level 20 entry comes before the level
		// 21 tier; otherwise it replaces any level 15 entry still held.
		add_mutex = add_value;
		if (skill_level < 21) {
			if (add_mutex != null) {
				arr.Add(add_mutex);
				add_mutex = null;
			}
		}

		add_prop = LPCValueFactory.CreateArray();
		add_value = LPCValueFactory.CreateMapping();

		add_prop.AsArray.Add(LPCValueFactory.Create(2796));
		if (skill_level > 20) {
			add_prop.AsArray.Add(LPCValueFactory.Create((skill_level - 20) * 30));
		}
		else {
			add_prop.AsArray.Add(LPCValueFactory.Create("?"));
		}

		add_value.AsMapping.Add("level", LPCValueFactory.Create(21));
		add_value.AsMapping.Add("prop", add_prop);
		arr.Add(add_value);

		// At skill_level 21 to 24, the level 20 entry goes after the level 21 tier; from 25 on it
		// is dropped.
		if (skill_level < 25) {
			if (add_mutex != null) {
				arr.Add(add_mutex);
				add_mutex = null;
			}
		}

		add_prop = LPCValueFactory.CreateArray();
		add_value = LPCValueFactory.CreateMapping();

		add_prop.AsArray.Add(LPCValueFactory.Create(4693));
		add_prop.AsArray.Add(LPCValueFactory.Create(200));
		add_prop.AsArray.Add(LPCValueFactory.Create(22082));
		add_prop.AsArray.Add(LPCValueFactory.Create(1));
		add_prop.AsArray.Add(LPCValueFactory.Create(4));

		// The level 25 entry is always added, so it ends every result.
		add_value.AsMapping.Add("level", LPCValueFactory.Create(25));
		add_value.AsMapping.Add("prop", add_prop);
		arr.Add(add_value);
		return ret;
	}
	/// <summary>
	/// Returns two reward mappings, each with icon and num keys: money first, then a second
	/// resource chosen by boss_id. Both amounts come from rewards_id, and the second is always one
	/// hundredth of the money amount. Example boss_id 2, rewards_id 3: money 400000, then
	/// lineagePoint 4000.
	/// </summary>
	private static System.Object CALC_WORLDBOSS_BONUS(int boss_id, int rewards_id) {
		LPCValue ret = LPCValueFactory.CreateArray();
		int[] MONEY_BONUS = new int[]{ 800000, 600000, 400000, 300000, 150000, 300000 };
		// rewards_id is 1-based and must be 1 to 6; any other value throws
		// IndexOutOfRangeException before any mapping is added. Ids 4 and 6 both give 300000.
		int TYPE_BONUS_NUM = MONEY_BONUS[rewards_id-1];
		LPCValue v = LPCValueFactory.CreateMapping();
		v.AsMapping.Add("icon", LPCValueFactory.Create("money"));
		v.AsMapping.Add("num", LPCValueFactory.Create(TYPE_BONUS_NUM));
		ret.AsArray.Add(v);
		// boss_id is 1-based over seven names and must be 1 to 7, or the indexing throws. The
		// names repeat every three ids, except for 7.
		string[] TYPE_BONUS = new string[]{ "talent", "lineagePoint", "faith", "talent", "lineagePoint", "faith", "devilMetal" };
		TYPE_BONUS_NUM = new int[]{ 8000, 6000, 4000, 3000, 1500, 3000 }[rewards_id-1];
		v = LPCValueFactory.CreateMapping();
		v.AsMapping.Add("icon", LPCValueFactory.Create(TYPE_BONUS[boss_id-1]));
		v.AsMapping.Add("num", LPCValueFactory.Create(TYPE_BONUS_NUM));
		ret.AsArray.Add(v);
		return ret;
	}
	/// <summary>
	/// Maps the time count to one of four COST.WORLDBOSS values in bands: 1 to 3, 4 to 6, 7 to 9,
	/// and everything else.
	/// </summary>
	private static System.Object CALC_WORLDBOSS_INSPIRE_COST(int time) {
		if (time >= 1 && time <= 3) {
			return COST.WORLDBOSS_1;
		}
		else if (time >= 4 && time <= 6) {
			return COST.WORLDBOSS_2;
		}
		else if (time >= 7 && time <= 9) {
			return COST.WORLDBOSS_3;
		}
		else {
			// This fallback takes 10 and above, and also 0 and negative counts, so time 0 returns
			// COST.WORLDBOSS_4, not COST.WORLDBOSS_1.
			return COST.WORLDBOSS_4;
		}
	}
	/// <summary>
	/// Returns the matching L.CALC_WORLD_BOSS_STEP_BONUS_ string for steps 1 to 4.
	/// </summary>
	private static System.Object CALC_WORLD_BOSS_STEP_BONUS(int  step) {
		if (step == 1)
			return L.CALC_WORLD_BOSS_STEP_BONUS_1;
		else if (step == 2)
			return L.CALC_WORLD_BOSS_STEP_BONUS_2;
		else if (step == 3)
			return L.CALC_WORLD_BOSS_STEP_BONUS_3;
		else if (step == 4)
			return L.CALC_WORLD_BOSS_STEP_BONUS_4;
		// Any other step, including 0 and 5, yields an empty string rather than null.
		return String.Empty;
	}
	/// <summary>
	/// Builds a mapping with an icon key and a desc that joins a fixed run of
	/// L.CALC_WORLD_CUP_INFO_ strings, with no separators added. Id 1 uses strings 1 to 8, and ids
	/// 2 to 4 take the following ranges up to 22.
	/// </summary>
	private static System.Object CALC_WORLD_CUP_INFO(int id) {
		LPCValue m = LPCValueFactory.CreateMapping();
		string str = String.Empty;
		// Only ids 1 to 4 match; any other id skips the switch.
		switch (id) {
		case 1:
			//40753
			str += L.CALC_WORLD_CUP_INFO_1;
			str += L.CALC_WORLD_CUP_INFO_2;
			str += L.CALC_WORLD_CUP_INFO_3;
			str += L.CALC_WORLD_CUP_INFO_4;
			str += L.CALC_WORLD_CUP_INFO_5;
			str += L.CALC_WORLD_CUP_INFO_6;
			str += L.CALC_WORLD_CUP_INFO_7;
			str += L.CALC_WORLD_CUP_INFO_8;
			m.AsMapping.Add("icon", LPCValueFactory.Create("40753"));
			m.AsMapping.Add("desc", LPCValueFactory.Create(str));
			break;
		case 2:
			//40720
			str += L.CALC_WORLD_CUP_INFO_9;
			str += L.CALC_WORLD_CUP_INFO_10;
			str += L.CALC_WORLD_CUP_INFO_11;
			m.AsMapping.Add("icon", LPCValueFactory.Create("40720"));
			m.AsMapping.Add("desc", LPCValueFactory.Create(str));
			break;
		case 3:
			//40720
			str += L.CALC_WORLD_CUP_INFO_12;
			str += L.CALC_WORLD_CUP_INFO_13;
			str += L.CALC_WORLD_CUP_INFO_14;
			str += L.CALC_WORLD_CUP_INFO_15;
			str += L.CALC_WORLD_CUP_INFO_16;
			m.AsMapping.Add("icon", LPCValueFactory.Create("40720"));
			m.AsMapping.Add("desc", LPCValueFactory.Create(str));
			break;
		case 4:
			//40720
			str += L.CALC_WORLD_CUP_INFO_17;
			str += L.CALC_WORLD_CUP_INFO_18;
			str += L.CALC_WORLD_CUP_INFO_19;
			str += L.CALC_WORLD_CUP_INFO_20;
			str += L.CALC_WORLD_CUP_INFO_21;
			str += L.CALC_WORLD_CUP_INFO_22;
			m.AsMapping.Add("icon", LPCValueFactory.Create("40720"));
			m.AsMapping.Add("desc", LPCValueFactory.Create(str));
			break;
		}
		// For an unmatched id the mapping is returned empty, with no icon or desc key.
		return m;
	}
}
