/*
 * Builds lookup tables as LPC values for moor exploration and two skill ladders. The tables cover
 * an exploration cost keyed by attempt count, a six-entry reward list per day, and level
 * milestones for two skills. Every method is static and shares no state, building fresh LPCValue
 * mappings and arrays from literals, COST constants and L strings on each call. Both ladder
 * builders follow one pattern. Stat milestones carry a bonus computed from how far skill_level
 * exceeds their threshold, or "?" below it, while give milestones already passed are held in
 * on_skill_give and moved after the next stat milestone or dropped.
 */
using System.IO;
using System.Collections.Generic;
using Logic;
using Logic.LPC;
public partial class ScriptM
{
  /// <summary>
  /// Maps an exploration attempt count to a mapping with "cost" and "tag". Counts 1 to 4 each have
  /// their own tier, then 5–10, 11–15, 16–20 and 21 upward each share a tier. For example, times 12
  /// takes the 11–15 branch and gets COST.MOOR_EXPLORE_11_TO_15 with tag 6. Zero or negative counts
  /// return null instead of a mapping, so callers must handle null.
  /// </summary>
  static object CALC_MOOR_EXPLORE_COST(int times)
  {
    LPCValue returnValue = LPCValueFactory.CreateMapping ();
    if (times == 1)
    {
      returnValue.AsMapping.Add("cost", LPCValueFactory.Create(COST.MOOR_EXPLORE_1));
      returnValue.AsMapping.Add("tag", LPCValueFactory.Create(L.CALC_MOOR_EXPLORE_COST_1));
    }
    else if (times == 2)
    {
      returnValue.AsMapping.Add("cost", LPCValueFactory.Create(COST.MOOR_EXPLORE_2));
      returnValue.AsMapping.Add("tag", LPCValueFactory.Create(L.CALC_MOOR_EXPLORE_COST_2));
    }
    else if (times == 3)
    {
      returnValue.AsMapping.Add("cost", LPCValueFactory.Create(COST.MOOR_EXPLORE_3));
      returnValue.AsMapping.Add("tag", LPCValueFactory.Create(L.CALC_MOOR_EXPLORE_COST_3));
    }
    else if (times == 4)
    {
      returnValue.AsMapping.Add("cost", LPCValueFactory.Create(COST.MOOR_EXPLORE_4));
      returnValue.AsMapping.Add("tag", LPCValueFactory.Create(L.CALC_MOOR_EXPLORE_COST_4));
    }
    else if (times >= 5 && times <= 10)
    {
      returnValue.AsMapping.Add("cost", LPCValueFactory.Create(COST.MOOR_EXPLORE_5));
      returnValue.AsMapping.Add("tag", LPCValueFactory.Create(L.CALC_MOOR_EXPLORE_COST_5));
    }
    else if (times >= 11 && times <= 15)
    {
      returnValue.AsMapping.Add("cost", LPCValueFactory.Create(COST.MOOR_EXPLORE_11_TO_15));
      returnValue.AsMapping.Add("tag", LPCValueFactory.Create(L.CALC_MOOR_EXPLORE_COST_6));
    }
    else if (times >= 16 && times <= 20)
    {
      // The 16–20 and 21-and-up tiers use the same tag string and differ only in cost.
      returnValue.AsMapping.Add("cost", LPCValueFactory.Create(COST.MOOR_EXPLORE_16_TO_20));
      returnValue.AsMapping.Add("tag", LPCValueFactory.Create(L.CALC_MOOR_EXPLORE_COST_7));
    }
    else if (times >= 21)
    {
      returnValue.AsMapping.Add("cost", LPCValueFactory.Create(COST.MOOR_EXPLORE_21_TO));
      returnValue.AsMapping.Add("tag", LPCValueFactory.Create(L.CALC_MOOR_EXPLORE_COST_7));
    }
    else
    {
      // Reached only for times below 1; the mapping created at the top is discarded.
      returnValue = null;
    }
    return returnValue;
  }
  /// <summary>
  /// Returns the rewards for day 1 to 7 as an array of mappings with "type", "icon" and "desc"
  /// keys, six per day in the listed order. Any other day number yields an empty array rather than
  /// null, so callers can iterate the result without a null check.
  /// </summary>
  static object CALC_MORROW_REWARD (int dayNum)
  {
    LPCValue returnValue = LPCValueFactory.CreateArray ();
    List<string[]> crystal = null;
    if (dayNum < 1 || dayNum > 7) {
      return returnValue;
    }
    if (dayNum == 1) {
      // Each row is {type, icon, desc}. Every row uses type "item" and a fixed icon key, except
      // this first row, which takes its icon from an L string.
      crystal = new List<string[]> {
        new string[] {"item", L.CALC_MORROW_REWARD_22, L.CALC_MORROW_REWARD_1},
        new string[] {"item", "gem", L.CALC_MORROW_REWARD_2},
        new string[] {"item", "money", L.CALC_MORROW_REWARD_3},
        new string[] {"item", "rep", L.CALC_MORROW_REWARD_4},
        new string[] {"item", "faith", L.CALC_MORROW_REWARD_5},
        new string[] {"item", "lineage_point", L.CALC_MORROW_REWARD_6},
      };
    } else if (dayNum == 2) {
      // Descriptions are shared across days. For example, rep uses CALC_MORROW_REWARD_4 on days 1
      // to 4 and CALC_MORROW_REWARD_16 on days 5 and 7.
      crystal = new List<string[]> {
        new string[] {"item", "bsp", L.CALC_MORROW_REWARD_7},
        new string[] {"item", "sp", L.CALC_MORROW_REWARD_8},
        new string[] {"item", "money", L.CALC_MORROW_REWARD_9},
        new string[] {"item", "rep", L.CALC_MORROW_REWARD_4},
        new string[] {"item", "faith", L.CALC_MORROW_REWARD_5},
        new string[] {"item", "lineage_point", L.CALC_MORROW_REWARD_6},
      };
    } else if (dayNum == 3) {
      crystal = new List<string[]> {
        new string[] {"item", "gem", L.CALC_MORROW_REWARD_10},
        new string[] {"item", "money", L.CALC_MORROW_REWARD_9},
        new string[] {"item", "talent", L.CALC_MORROW_REWARD_11},
        new string[] {"item", "sp", L.CALC_MORROW_REWARD_8},
        new string[] {"item", "rep", L.CALC_MORROW_REWARD_4},
        new string[] {"item", "totem_chip", L.CALC_MORROW_REWARD_12},
      };
    } else if (dayNum == 4) {
      crystal = new List<string[]> {
        new string[] {"item", "money", L.CALC_MORROW_REWARD_9},
        new string[] {"item", "totem_chip", L.CALC_MORROW_REWARD_12},
        new string[] {"item", "bsp", L.CALC_MORROW_REWARD_7},
        new string[] {"item", "rep", L.CALC_MORROW_REWARD_4},
        new string[] {"item", "faith", L.CALC_MORROW_REWARD_5},
        new string[] {"item", "lineage_point", L.CALC_MORROW_REWARD_6},
      };
    } else if (dayNum == 5) {
      crystal = new List<string[]> {
        new string[] {"item", "gem", L.CALC_MORROW_REWARD_13},
        new string[] {"item", "money", L.CALC_MORROW_REWARD_14},
        new string[] {"item", "talent", L.CALC_MORROW_REWARD_15},
        new string[] {"item", "rep", L.CALC_MORROW_REWARD_16},
        new string[] {"item", "faith", L.CALC_MORROW_REWARD_17},
        new string[] {"item", "lineage_point", L.CALC_MORROW_REWARD_18},
      };
    } else if (dayNum == 6) {
      crystal = new List<string[]> {
        new string[] {"item", "bsp", L.CALC_MORROW_REWARD_19},
        new string[] {"item", "sp", L.CALC_MORROW_REWARD_20},
        new string[] {"item", "money", L.CALC_MORROW_REWARD_14},
        new string[] {"item", "totem_chip", L.CALC_MORROW_REWARD_12},
        new string[] {"item", "faith", L.CALC_MORROW_REWARD_17},
        new string[] {"item", "lineage_point", L.CALC_MORROW_REWARD_18},
      };
    } else if (dayNum == 7) {
      // Day 7 puts activity_26 in the first slot; the remaining five rows reuse the day 5
      // description strings.
      crystal = new List<string[]> {
        new string[] {"item", "activity_26", L.CALC_MORROW_REWARD_21},
        new string[] {"item", "money", L.CALC_MORROW_REWARD_14},
        new string[] {"item", "talent", L.CALC_MORROW_REWARD_15},
        new string[] {"item", "rep", L.CALC_MORROW_REWARD_16},
        new string[] {"item", "faith", L.CALC_MORROW_REWARD_17},
        new string[] {"item", "lineage_point", L.CALC_MORROW_REWARD_18},
      };
    }
    // Every day from 1 to 7 assigns crystal and other days returned above, so this guard only
    // matters if a list were left null or empty.
    if (crystal != null && crystal.Count > 0) {
      for (int i=0; i<crystal.Count; ++i) {
        LPCValue tmpValue = LPCValueFactory.CreateMapping();
        var tmp = crystal[i];
        // The length checks let a shorter row omit trailing keys instead of throwing; all rows
        // above have three elements, so each mapping gets all three keys.
        if (tmp.Length > 0) {
          tmpValue.AsMapping.Add("type", LPCValueFactory.Create(tmp[0]));
        }
        if (tmp.Length > 1) {
          tmpValue.AsMapping.Add("icon", LPCValueFactory.Create(tmp[1]));
        }
        if (tmp.Length > 2) {
          tmpValue.AsMapping.Add("desc", LPCValueFactory.Create(tmp[2]));
        }
        // Appended in list order, so the array keeps the row order of the chosen day.
        returnValue.AsArray.Add(tmpValue);
      }
    }
    return returnValue;
  }
  /// <summary>
  /// Builds the milestone ladder for a skill as an array of {level, prop} mappings. Stat milestones
  /// at 1, 6, 11, 16, 21 and 26 hold [fixed value, bonus], with "?" as the bonus until skill_level
  /// passes the previous level. Give milestones at 10, 15, 20, 25 and 30 hold five values whose
  /// last one counts 1 to 5. For skill_level 12 the order is L1 (360), L6 (700), L11 (40), L10
  /// give, L15 give, L16 "?", L20 give, L21 "?", L25 give, L26 "?", L30 give.
  /// </summary>
  static object CALC_MOUNTAIN_GIANT_PROP(int skill_level)
  {
    // Holds the latest give milestone once skill_level is past it, so it can be placed after the
    // following stat milestone. The next give milestone overwrites it, dropping the older one from
    // the output.
    LPCValue on_skill_give = null;
    LPCValue returnValue = LPCValueFactory.CreateArray();
    LPCArray return_arr = returnValue.AsArray;
    LPCValue tmpValue = LPCValueFactory.CreateArray();
    LPCValue newTempValue = LPCValueFactory.CreateMapping();
    tmpValue.AsArray.Add(LPCValueFactory.Create(10));
    // Bonus is 30 per level: skill_level 4 gives 4*30 = 120. Zero or negative gives "?".
    if (skill_level > 0) {
      tmpValue.AsArray.Add(LPCValueFactory.Create(skill_level * 30));
    } else {
      // The placeholder is a string, so the prop array holds either a number or a string in its
      // second slot depending on skill_level.
      tmpValue.AsArray.Add(LPCValueFactory.Create("?"));
    }
    newTempValue.AsMapping.Add("level", LPCValueFactory.Create(1));
    newTempValue.AsMapping.Add("prop", tmpValue);
    return_arr.Add(newTempValue);
    tmpValue = LPCValueFactory.CreateArray();
    newTempValue = LPCValueFactory.CreateMapping();
    tmpValue.AsArray.Add(LPCValueFactory.Create(3));
    // One step per level past 5: skill_level 6 gives 100, skill_level 8 gives 300.
    if (skill_level > 5) {
      tmpValue.AsArray.Add(LPCValueFactory.Create((skill_level-5)*100));
    } else {
      tmpValue.AsArray.Add(LPCValueFactory.Create("?"));
    }
    newTempValue.AsMapping.Add("level", LPCValueFactory.Create(6));
    newTempValue.AsMapping.Add("prop", tmpValue);
    return_arr.Add(newTempValue);
    tmpValue = LPCValueFactory.CreateArray();
    newTempValue = LPCValueFactory.CreateMapping();
    // Give milestone for level 10. The first four values repeat in every give milestone of this
    // method; only the last element changes.
    tmpValue.AsArray.Add(LPCValueFactory.Create(4693));
    tmpValue.AsArray.Add(LPCValueFactory.Create(200));
    tmpValue.AsArray.Add(LPCValueFactory.Create(22246));
    tmpValue.AsArray.Add(LPCValueFactory.Create(1));
    tmpValue.AsArray.Add(LPCValueFactory.Create(1));
    newTempValue.AsMapping.Add("level", LPCValueFactory.Create(10));
    newTempValue.AsMapping.Add("prop", tmpValue);
    on_skill_give = newTempValue;
    // For skill_level 10 or below this is appended in level order right after level 6. Otherwise
    // it stays held for the check after level 11.
    if (skill_level < 11 && on_skill_give != null) {
      return_arr.Add(on_skill_give);
      on_skill_give = null;
    }
    tmpValue = LPCValueFactory.CreateArray();
    newTempValue = LPCValueFactory.CreateMapping();
    tmpValue.AsArray.Add(LPCValueFactory.Create(2796));
    if (skill_level > 10) {
      tmpValue.AsArray.Add(LPCValueFactory.Create((skill_level-10)*20));
    } else {
      tmpValue.AsArray.Add(LPCValueFactory.Create("?"));
    }
    newTempValue.AsMapping.Add("level", LPCValueFactory.Create(11));
    newTempValue.AsMapping.Add("prop", tmpValue);
    return_arr.Add(newTempValue);
    // A held level-10 entry goes after level 11 only while skill_level is below 15. At 15 or above
    // it is overwritten just below, so for skill_level 15 the output has no level-10 give at all.
    if (skill_level < 15 && on_skill_give != null) {
      return_arr.Add(on_skill_give);
      on_skill_give = null;
    }
    tmpValue = LPCValueFactory.CreateArray();
    newTempValue = LPCValueFactory.CreateMapping();
    tmpValue.AsArray.Add(LPCValueFactory.Create(4693));
    tmpValue.AsArray.Add(LPCValueFactory.Create(200));
    tmpValue.AsArray.Add(LPCValueFactory.Create(22246));
    tmpValue.AsArray.Add(LPCValueFactory.Create(1));
    tmpValue.AsArray.Add(LPCValueFactory.Create(2));
    newTempValue.AsMapping.Add("level", LPCValueFactory.Create(15));
    newTempValue.AsMapping.Add("prop", tmpValue);
    on_skill_give = newTempValue;
    // Same rule shifted by five: appended in level order for skill_level 15 or below, held
    // otherwise.
    if (skill_level < 16 && on_skill_give != null) {
      return_arr.Add(on_skill_give);
      on_skill_give = null;
    }
    tmpValue = LPCValueFactory.CreateArray();
    newTempValue = LPCValueFactory.CreateMapping();
    tmpValue.AsArray.Add(LPCValueFactory.Create(3));
    if (skill_level > 15) {
      tmpValue.AsArray.Add(LPCValueFactory.Create((skill_level-15)*100));
    } else {
      tmpValue.AsArray.Add(LPCValueFactory.Create("?"));
    }
    newTempValue.AsMapping.Add("level", LPCValueFactory.Create(16));
    newTempValue.AsMapping.Add("prop", tmpValue);
    return_arr.Add(newTempValue);
    // A held level-15 entry (skill_level 16 to 19) is placed after level 16.
    if (skill_level < 20 && on_skill_give != null) {
      return_arr.Add(on_skill_give);
      on_skill_give = null;
    }
    tmpValue = LPCValueFactory.CreateArray();
    newTempValue = LPCValueFactory.CreateMapping();
    tmpValue.AsArray.Add(LPCValueFactory.Create(4693));
    tmpValue.AsArray.Add(LPCValueFactory.Create(200));
    tmpValue.AsArray.Add(LPCValueFactory.Create(22246));
    tmpValue.AsArray.Add(LPCValueFactory.Create(1));
    tmpValue.AsArray.Add(LPCValueFactory.Create(3));
    newTempValue.AsMapping.Add("level", LPCValueFactory.Create(20));
    newTempValue.AsMapping.Add("prop", tmpValue);
    on_skill_give = newTempValue;
    if (skill_level < 21 && on_skill_give != null) {
      return_arr.Add(on_skill_give);
      on_skill_give = null;
    }
    tmpValue = LPCValueFactory.CreateArray();
    newTempValue = LPCValueFactory.CreateMapping();
    tmpValue.AsArray.Add(LPCValueFactory.Create(10));
    // At skill_level 23 this bonus is (23-20)*30 = 90.
    if (skill_level > 20) {
      tmpValue.AsArray.Add(LPCValueFactory.Create((skill_level-20)*30));
    } else {
      tmpValue.AsArray.Add(LPCValueFactory.Create("?"));
    }
    newTempValue.AsMapping.Add("level", LPCValueFactory.Create(21));
    newTempValue.AsMapping.Add("prop", tmpValue);
    return_arr.Add(newTempValue);
    // A held level-20 entry (skill_level 21 to 24) is placed after level 21.
    if (skill_level < 25 && on_skill_give != null) {
      return_arr.Add(on_skill_give);
      on_skill_give = null;
    }
    tmpValue = LPCValueFactory.CreateArray();
    newTempValue = LPCValueFactory.CreateMapping();
    tmpValue.AsArray.Add(LPCValueFactory.Create(4693));
    tmpValue.AsArray.Add(LPCValueFactory.Create(200));
    tmpValue.AsArray.Add(LPCValueFactory.Create(22246));
    tmpValue.AsArray.Add(LPCValueFactory.Create(1));
    tmpValue.AsArray.Add(LPCValueFactory.Create(4));
    newTempValue.AsMapping.Add("level", LPCValueFactory.Create(25));
    newTempValue.AsMapping.Add("prop", tmpValue);
    on_skill_give = newTempValue;
    if (skill_level < 26 && on_skill_give != null) {
      return_arr.Add(on_skill_give);
      on_skill_give = null;
    }
    tmpValue = LPCValueFactory.CreateArray();
    newTempValue = LPCValueFactory.CreateMapping();
    tmpValue.AsArray.Add(LPCValueFactory.Create(2977));
    // 40 per level above 25: skill_level 27 gives 80.
    if (skill_level > 25) {
      tmpValue.AsArray.Add(LPCValueFactory.Create((skill_level-25)*40));
    } else {
      tmpValue.AsArray.Add(LPCValueFactory.Create("?"));
    }
    newTempValue.AsMapping.Add("level", LPCValueFactory.Create(26));
    newTempValue.AsMapping.Add("prop", tmpValue);
    return_arr.Add(newTempValue);
    // A held level-25 entry (skill_level 26 to 29) is placed after level 26.
    if (skill_level < 30 && on_skill_give != null) {
      return_arr.Add(on_skill_give);
      on_skill_give = null;
    }
    tmpValue = LPCValueFactory.CreateArray();
    newTempValue = LPCValueFactory.CreateMapping();
    tmpValue.AsArray.Add(LPCValueFactory.Create(4693));
    tmpValue.AsArray.Add(LPCValueFactory.Create(200));
    tmpValue.AsArray.Add(LPCValueFactory.Create(22246));
    tmpValue.AsArray.Add(LPCValueFactory.Create(1));
    tmpValue.AsArray.Add(LPCValueFactory.Create(5));
    newTempValue.AsMapping.Add("level", LPCValueFactory.Create(30));
    newTempValue.AsMapping.Add("prop", tmpValue);
    // The level-30 give milestone is appended unconditionally as the last entry, since no later
    // stat milestone exists to move it behind.
    return_arr.Add(newTempValue);
    return returnValue;
  }
  /// <summary>
  /// Uses the same ladder scheme as CALC_MOUNTAIN_GIANT_PROP, with different first values, rates
  /// and third give value, and one more tier. Stat milestones are at 1, 6, 11, 16, 21, 26 and 31,
  /// and give milestones are at 10, 15, 20, 25, 30 and 35, counting 1 to 6. Here the level-30 give
  /// also follows the hold-and-move rule, and the level-35 give is always last. For skill_level 33
  /// the level-31 bonus is (33-30)*240 = 720, and the level-30 give appears right after level 31.
  /// </summary>
  static object CALC_NAGHTMARE_PROP(int skill_level)
  {
    // Same role as in the mountain ladder: a passed give milestone waiting to be placed after the
    // next stat milestone, or overwritten and dropped.
    LPCValue on_skill_give = null;
    LPCValue returnValue = LPCValueFactory.CreateArray();
    LPCArray return_arr = returnValue.AsArray;
    LPCValue tmpValue = LPCValueFactory.CreateArray();
    LPCValue newTempValue = LPCValueFactory.CreateMapping();
    tmpValue.AsArray.Add(LPCValueFactory.Create(2768));
    // 60 per level from level 1: skill_level 7 gives 420.
    if (skill_level > 0) {
      tmpValue.AsArray.Add(LPCValueFactory.Create(skill_level*60));
    } else {
      tmpValue.AsArray.Add(LPCValueFactory.Create("?"));
    }
    newTempValue.AsMapping.Add("level", LPCValueFactory.Create(1));
    newTempValue.AsMapping.Add("prop", tmpValue);
    return_arr.Add(newTempValue);
    tmpValue = LPCValueFactory.CreateArray();
    newTempValue = LPCValueFactory.CreateMapping();
    tmpValue.AsArray.Add(LPCValueFactory.Create(2980));
    if (skill_level > 5) {
      // skill_level 9 gives (9-5)*40 = 160.
      tmpValue.AsArray.Add(LPCValueFactory.Create((skill_level-5)*40));
    } else {
      tmpValue.AsArray.Add(LPCValueFactory.Create("?"));
    }
    newTempValue.AsMapping.Add("level", LPCValueFactory.Create(6));
    newTempValue.AsMapping.Add("prop", tmpValue);
    return_arr.Add(newTempValue);
    tmpValue = LPCValueFactory.CreateArray();
    newTempValue = LPCValueFactory.CreateMapping();
    tmpValue.AsArray.Add(LPCValueFactory.Create(4693));
    tmpValue.AsArray.Add(LPCValueFactory.Create(200));
    tmpValue.AsArray.Add(LPCValueFactory.Create(22152));
    tmpValue.AsArray.Add(LPCValueFactory.Create(1));
    tmpValue.AsArray.Add(LPCValueFactory.Create(1));
    newTempValue.AsMapping.Add("level", LPCValueFactory.Create(10));
    newTempValue.AsMapping.Add("prop", tmpValue);
    on_skill_give = newTempValue;
    // For skill_level 10 or below the level-10 give follows level 6 in order; otherwise it is
    // held.
    if (skill_level < 11 && on_skill_give != null) {
      return_arr.Add(on_skill_give);
      on_skill_give = null;
    }
    tmpValue = LPCValueFactory.CreateArray();
    newTempValue = LPCValueFactory.CreateMapping();
    tmpValue.AsArray.Add(LPCValueFactory.Create(3));
    if (skill_level > 10) {
      // skill_level 12 gives (12-10)*60 = 120.
      tmpValue.AsArray.Add(LPCValueFactory.Create((skill_level-10)*60));
    } else {
      tmpValue.AsArray.Add(LPCValueFactory.Create("?"));
    }
    newTempValue.AsMapping.Add("level", LPCValueFactory.Create(11));
    newTempValue.AsMapping.Add("prop", tmpValue);
    return_arr.Add(newTempValue);
    // The held level-10 entry survives only for skill_level 11 to 14; from 15 it is overwritten
    // below.
    if (skill_level < 15 && on_skill_give != null) {
      return_arr.Add(on_skill_give);
      on_skill_give = null;
    }
    tmpValue = LPCValueFactory.CreateArray();
    newTempValue = LPCValueFactory.CreateMapping();
    tmpValue.AsArray.Add(LPCValueFactory.Create(4693));
    tmpValue.AsArray.Add(LPCValueFactory.Create(200));
    tmpValue.AsArray.Add(LPCValueFactory.Create(22152));
    tmpValue.AsArray.Add(LPCValueFactory.Create(1));
    tmpValue.AsArray.Add(LPCValueFactory.Create(2));
    newTempValue.AsMapping.Add("level", LPCValueFactory.Create(15));
    newTempValue.AsMapping.Add("prop", tmpValue);
    on_skill_give = newTempValue;
    // Appended in order for skill_level 15 or below.
    if (skill_level < 16 && on_skill_give != null) {
      return_arr.Add(on_skill_give);
      on_skill_give = null;
    }
    tmpValue = LPCValueFactory.CreateArray();
    newTempValue = LPCValueFactory.CreateMapping();
    tmpValue.AsArray.Add(LPCValueFactory.Create(2978));
    if (skill_level > 15) {
      tmpValue.AsArray.Add(LPCValueFactory.Create((skill_level-15)*60));
    } else {
      tmpValue.AsArray.Add(LPCValueFactory.Create("?"));
    }
    newTempValue.AsMapping.Add("level", LPCValueFactory.Create(16));
    newTempValue.AsMapping.Add("prop", tmpValue);
    return_arr.Add(newTempValue);
    // A held level-15 entry (skill_level 16 to 19) is placed after level 16.
    if (skill_level < 20 && on_skill_give != null) {
      return_arr.Add(on_skill_give);
      on_skill_give = null;
    }
    tmpValue = LPCValueFactory.CreateArray();
    newTempValue = LPCValueFactory.CreateMapping();
    tmpValue.AsArray.Add(LPCValueFactory.Create(4693));
    tmpValue.AsArray.Add(LPCValueFactory.Create(200));
    tmpValue.AsArray.Add(LPCValueFactory.Create(22152));
    tmpValue.AsArray.Add(LPCValueFactory.Create(1));
    tmpValue.AsArray.Add(LPCValueFactory.Create(3));
    newTempValue.AsMapping.Add("level", LPCValueFactory.Create(20));
    newTempValue.AsMapping.Add("prop", tmpValue);
    on_skill_give = newTempValue;
    // Appended in order for skill_level 20 or below.
    if (skill_level < 21 && on_skill_give != null) {
      return_arr.Add(on_skill_give);
      on_skill_give = null;
    }
    tmpValue = LPCValueFactory.CreateArray();
    newTempValue = LPCValueFactory.CreateMapping();
    tmpValue.AsArray.Add(LPCValueFactory.Create(2787));
    if (skill_level > 20) {
      tmpValue.AsArray.Add(LPCValueFactory.Create((skill_level-20)*30));
    } else {
      tmpValue.AsArray.Add(LPCValueFactory.Create("?"));
    }
    newTempValue.AsMapping.Add("level", LPCValueFactory.Create(21));
    newTempValue.AsMapping.Add("prop", tmpValue);
    return_arr.Add(newTempValue);
    // A held level-20 entry (skill_level 21 to 24) is placed after level 21.
    if (skill_level < 25 && on_skill_give != null) {
      return_arr.Add(on_skill_give);
      on_skill_give = null;
    }
    tmpValue = LPCValueFactory.CreateArray();
    newTempValue = LPCValueFactory.CreateMapping();
    tmpValue.AsArray.Add(LPCValueFactory.Create(4693));
    tmpValue.AsArray.Add(LPCValueFactory.Create(200));
    tmpValue.AsArray.Add(LPCValueFactory.Create(22152));
    tmpValue.AsArray.Add(LPCValueFactory.Create(1));
    tmpValue.AsArray.Add(LPCValueFactory.Create(4));
    newTempValue.AsMapping.Add("level", LPCValueFactory.Create(25));
    newTempValue.AsMapping.Add("prop", tmpValue);
    on_skill_give = newTempValue;
    if (skill_level < 26 && on_skill_give != null) {
      return_arr.Add(on_skill_give);
      on_skill_give = null;
    }
    tmpValue = LPCValueFactory.CreateArray();
    newTempValue = LPCValueFactory.CreateMapping();
    tmpValue.AsArray.Add(LPCValueFactory.Create(2981));
    if (skill_level > 25) {
      // The top tiers climb fastest: 120 per level above 25 here, then 240 per level above 30.
      tmpValue.AsArray.Add(LPCValueFactory.Create((skill_level-25)*120));
    } else {
      tmpValue.AsArray.Add(LPCValueFactory.Create("?"));
    }
    newTempValue.AsMapping.Add("level", LPCValueFactory.Create(26));
    newTempValue.AsMapping.Add("prop", tmpValue);
    return_arr.Add(newTempValue);
    // A held level-25 entry (skill_level 26 to 29) is placed after level 26.
    if (skill_level < 30 && on_skill_give != null) {
      return_arr.Add(on_skill_give);
      on_skill_give = null;
    }
    tmpValue = LPCValueFactory.CreateArray();
    newTempValue = LPCValueFactory.CreateMapping();
    tmpValue.AsArray.Add(LPCValueFactory.Create(4693));
    tmpValue.AsArray.Add(LPCValueFactory.Create(200));
    tmpValue.AsArray.Add(LPCValueFactory.Create(22152));
    tmpValue.AsArray.Add(LPCValueFactory.Create(1));
    tmpValue.AsArray.Add(LPCValueFactory.Create(5));
    newTempValue.AsMapping.Add("level", LPCValueFactory.Create(30));
    newTempValue.AsMapping.Add("prop", tmpValue);
    on_skill_give = newTempValue;
    // Unlike the mountain ladder, the level-30 give is held and moved after level 31 when
    // skill_level is 31 or more.
    if (skill_level < 31 && on_skill_give != null) {
      return_arr.Add(on_skill_give);
      on_skill_give = null;
    }
    tmpValue = LPCValueFactory.CreateArray();
    newTempValue = LPCValueFactory.CreateMapping();
    tmpValue.AsArray.Add(LPCValueFactory.Create(2979));
    if (skill_level > 30) {
      tmpValue.AsArray.Add(LPCValueFactory.Create((skill_level-30)*240));
    } else {
      tmpValue.AsArray.Add(LPCValueFactory.Create("?"));
    }
    newTempValue.AsMapping.Add("level", LPCValueFactory.Create(31));
    newTempValue.AsMapping.Add("prop", tmpValue);
    return_arr.Add(newTempValue);
    // A held level-30 entry goes after level 31 only for skill_level 31 to 34. From 35 it is never
    // emitted, since nothing reads on_skill_give afterwards.
    if (skill_level < 35 && on_skill_give != null) {
      return_arr.Add(on_skill_give);
      on_skill_give = null;
    }
    tmpValue = LPCValueFactory.CreateArray();
    newTempValue = LPCValueFactory.CreateMapping();
    tmpValue.AsArray.Add(LPCValueFactory.Create(4693));
    tmpValue.AsArray.Add(LPCValueFactory.Create(200));
    tmpValue.AsArray.Add(LPCValueFactory.Create(22152));
    tmpValue.AsArray.Add(LPCValueFactory.Create(1));
    tmpValue.AsArray.Add(LPCValueFactory.Create(6));
    newTempValue.AsMapping.Add("level", LPCValueFactory.Create(35));
    newTempValue.AsMapping.Add("prop", tmpValue);
    // The level-35 give milestone closes the array whatever the skill_level.
    return_arr.Add(newTempValue);
    return returnValue;
  }
}
