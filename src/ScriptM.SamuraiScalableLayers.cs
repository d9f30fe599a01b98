/*
 * Builds the level-by-level property tables for several skills or lineages, returned to callers as
 * LPC arrays wrapped in `object`, and computes how many layers a given level unlocks. The two
 * staged builders (samurai and sanctuary monk) append one mapping per level step with a "level"
 * key and a "prop" array. They share one ordering rule: each milestone entry is held in a local
 * variable and appended either at once or after the next per-level entry, depending on the
 * caller's skill level. The faith builder instead returns a fixed six-slot array of current values
 * and next thresholds. The layer calculator only compares a level against `SkillShopM.needLevel`.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Logic;
using Logic.LPC;

public partial class ScriptM {
    /// <summary>
    /// Returns an array of mappings, each with a "level" key and a "prop" array. Two kinds of
    /// entries alternate: per-level entries at levels 1, 6, 11, … 51 hold a first element and a
    /// value that grows with `skill_level`. Milestone entries at levels 10, 15, … 55 hold five
    /// fixed numbers whose last one counts up from 1 to 10. Pairs from level 11 upward are built
    /// only while `LineageM.GetLineageMaxLevel(22)` reaches the pair's milestone level. With the
    /// gate at 55 and `skill_level` 0, every entry is added in level order.
    /// </summary>
    private static object CALC_SAMURAI_PROP(int skill_level) {
        // Holds at most one milestone mapping whose append has been postponed. Each per-level
        // block flushes it, and the next milestone block overwrites it.
        LPCValue extra = null;
        // `result` is the LPC wrapper handed back to the caller, and `prop1` is its underlying
        // array, so adding to `prop1` fills `result`.
        LPCValue result = LPCValueFactory.CreateArray();
        LPCArray prop1 = result.AsArray;
        {
            // lv 1
            {
                LPCValue prop = LPCValueFactory.CreateArray();
                LPCValue dict = LPCValueFactory.CreateMapping();
                prop.AsArray.Add(LPCValueFactory.Create(3));
                // A per-level entry shows "?" until `skill_level` reaches its own start level. For
                // level 1, `skill_level` 3 gives 3 * 60 = 180.
                if (skill_level > 0) {
                    prop.AsArray.Add(LPCValueFactory.Create(skill_level * 60));
                }
                else {
                    prop.AsArray.Add(LPCValueFactory.Create("?"));
                }
                dict.AsMapping.Add("level", LPCValueFactory.Create(1));
                dict.AsMapping.Add("prop", prop);
                prop1.Add(dict);
            }
            // lv 6
            {
                LPCValue prop = LPCValueFactory.CreateArray();
                LPCValue dict = LPCValueFactory.CreateMapping();
                prop.AsArray.Add(LPCValueFactory.Create(2977));
                // The value counts only the levels gained since level 5. For example,
                // `skill_level` 8 gives (8 - 5) * 20 = 60, and `skill_level` 5 gives "?".
                if (skill_level > 5) {
                    prop.AsArray.Add(LPCValueFactory.Create((skill_level - 5) * 20));
                }
                else {
                    prop.AsArray.Add(LPCValueFactory.Create("?"));
                }
                dict.AsMapping.Add("level", LPCValueFactory.Create(6));
                dict.AsMapping.Add("prop", prop);
                prop1.Add(dict);
            }
            // lv 10
            {
                LPCValue prop = LPCValueFactory.CreateArray();
                LPCValue dict = LPCValueFactory.CreateMapping();
                prop.AsArray.Add(LPCValueFactory.Create(4693));
                prop.AsArray.Add(LPCValueFactory.Create(200));
                prop.AsArray.Add(LPCValueFactory.Create(22042));
                prop.AsArray.Add(LPCValueFactory.Create(1));
                prop.AsArray.Add(LPCValueFactory.Create(1));
                dict.AsMapping.Add("level", LPCValueFactory.Create(10));
                dict.AsMapping.Add("prop", prop);
                // A milestone at or above `skill_level` is appended in level order right away. One
                // below `skill_level` waits in `extra` so that it can follow the next per-level
                // entry.
                extra = dict;
                // The condition `skill_level < 11` is the same as `skill_level <= 10`. At
                // `skill_level` 10 the entry goes in now; at 11 or more it waits.
                if (skill_level < 11 && extra != null) {
                    prop1.Add(extra);
                    extra = null;
                }
            }
            // If this gate fails, no later entry is built. A milestone still waiting in `extra` is
            // then returned without ever being appended.
            if (LineageM.GetLineageMaxLevel(22) >= 15) {
                // lv 11
                {
                    LPCValue prop = LPCValueFactory.CreateArray();
                    LPCValue dict = LPCValueFactory.CreateMapping();
                    prop.AsArray.Add(LPCValueFactory.Create(13));
                    if (skill_level > 10) {
                        prop.AsArray.Add(LPCValueFactory.Create((skill_level - 10) * 20));
                    }
                    else {
                        prop.AsArray.Add(LPCValueFactory.Create("?"));
                    }
                    dict.AsMapping.Add("level", LPCValueFactory.Create(11));
                    dict.AsMapping.Add("prop", prop);
                    prop1.Add(dict);
                    // This flushes the postponed level-10 milestone after the level-11 entry, but
                    // only while `skill_level` is still below the next milestone. For
                    // `skill_level` 12 the order becomes lv1, lv6, lv11, lv10, lv15, …
                    if (skill_level < 15 && extra != null) {
                        prop1.Add(extra);
                        extra = null;
                    }
                }
                // lv 15
                {
                    LPCValue prop = LPCValueFactory.CreateArray();
                    LPCValue dict = LPCValueFactory.CreateMapping();
                    prop.AsArray.Add(LPCValueFactory.Create(4693));
                    prop.AsArray.Add(LPCValueFactory.Create(200));
                    prop.AsArray.Add(LPCValueFactory.Create(22042));
                    prop.AsArray.Add(LPCValueFactory.Create(1));
                    prop.AsArray.Add(LPCValueFactory.Create(2));
                    dict.AsMapping.Add("level", LPCValueFactory.Create(15));
                    dict.AsMapping.Add("prop", prop);
                    // Overwriting `extra` discards a level-10 entry that was not flushed. For
                    // `skill_level` 15, lv10 was held and then dropped, while lv15 is appended
                    // here because 15 < 16. Only the highest milestone below `skill_level` can
                    // survive.
                    extra = dict;
                    if (skill_level < 16 && extra != null) {
                        prop1.Add(extra);
                        extra = null;
                    }
                }
            }
            if (LineageM.GetLineageMaxLevel(22) >= 20) {
                // lv 16
                {
                    LPCValue prop = LPCValueFactory.CreateArray();
                    LPCValue dict = LPCValueFactory.CreateMapping();
                    prop.AsArray.Add(LPCValueFactory.Create(520));
                    if (skill_level > 15) {
                        prop.AsArray.Add(LPCValueFactory.Create((skill_level - 15) * 20));
                    }
                    else {
                        prop.AsArray.Add(LPCValueFactory.Create("?"));
                    }
                    dict.AsMapping.Add("level", LPCValueFactory.Create(16));
                    dict.AsMapping.Add("prop", prop);
                    prop1.Add(dict);
                    // For `skill_level` 17 the held lv15 lands here, after lv16. The full order is
                    // lv1, lv6, lv11, lv16, lv15, lv20, lv21, lv25, lv26, …, and lv10 is gone.
                    if (skill_level < 20 && extra != null) {
                        prop1.Add(extra);
                        extra = null;
                    }
                }
                // lv 20
                {
                    LPCValue prop = LPCValueFactory.CreateArray();
                    LPCValue dict = LPCValueFactory.CreateMapping();
                    prop.AsArray.Add(LPCValueFactory.Create(4693));
                    prop.AsArray.Add(LPCValueFactory.Create(200));
                    prop.AsArray.Add(LPCValueFactory.Create(22042));
                    prop.AsArray.Add(LPCValueFactory.Create(1));
                    prop.AsArray.Add(LPCValueFactory.Create(3));
                    dict.AsMapping.Add("level", LPCValueFactory.Create(20));
                    dict.AsMapping.Add("prop", prop);
                    extra = dict;
                    // Every milestone from here on that is not below `skill_level` is appended as
                    // soon as it is built, in plain level order.
                    if (skill_level < 21 && extra != null) {
                        prop1.Add(extra);
                        extra = null;
                    }
                }
            }
            if (LineageM.GetLineageMaxLevel(22) >= 25) {
                // lv 21
                {
                    LPCValue prop = LPCValueFactory.CreateArray();
                    LPCValue dict = LPCValueFactory.CreateMapping();
                    prop.AsArray.Add(LPCValueFactory.Create(2865));
                    if (skill_level > 20) {
                        prop.AsArray.Add(LPCValueFactory.Create((skill_level - 20) * 20));
                    }
                    else {
                        prop.AsArray.Add(LPCValueFactory.Create("?"));
                    }
                    dict.AsMapping.Add("level", LPCValueFactory.Create(21));
                    dict.AsMapping.Add("prop", prop);
                    prop1.Add(dict);
                    if (skill_level < 25 && extra != null) {
                        prop1.Add(extra);
                        extra = null;
                    }
                }
                // lv 25
                {
                    LPCValue prop = LPCValueFactory.CreateArray();
                    LPCValue dict = LPCValueFactory.CreateMapping();
                    prop.AsArray.Add(LPCValueFactory.Create(4693));
                    prop.AsArray.Add(LPCValueFactory.Create(200));
                    prop.AsArray.Add(LPCValueFactory.Create(22042));
                    prop.AsArray.Add(LPCValueFactory.Create(1));
                    prop.AsArray.Add(LPCValueFactory.Create(4));
                    dict.AsMapping.Add("level", LPCValueFactory.Create(25));
                    dict.AsMapping.Add("prop", prop);
                    extra = dict;
                    if (skill_level < 26 && extra != null) {
                        prop1.Add(extra);
                        extra = null;
                    }
                }
            }
            if (LineageM.GetLineageMaxLevel(22) >= 30) {
                // lv 26
                {
                    LPCValue prop = LPCValueFactory.CreateArray();
                    LPCValue dict = LPCValueFactory.CreateMapping();
                    prop.AsArray.Add(LPCValueFactory.Create(2866));
                    if (skill_level > 25) {
                        prop.AsArray.Add(LPCValueFactory.Create((skill_level - 25) * 20));
                    }
                    else {
                        prop.AsArray.Add(LPCValueFactory.Create("?"));
                    }
                    dict.AsMapping.Add("level", LPCValueFactory.Create(26));
                    dict.AsMapping.Add("prop", prop);
                    prop1.Add(dict);
                    if (skill_level < 30 && extra != null) {
                        prop1.Add(extra);
                        extra = null;
                    }
                }
                // lv 30
                {
                    LPCValue prop = LPCValueFactory.CreateArray();
                    LPCValue dict = LPCValueFactory.CreateMapping();
                    prop.AsArray.Add(LPCValueFactory.Create(4693));
                    prop.AsArray.Add(LPCValueFactory.Create(200));
                    prop.AsArray.Add(LPCValueFactory.Create(22042));
                    prop.AsArray.Add(LPCValueFactory.Create(1));
                    prop.AsArray.Add(LPCValueFactory.Create(5));
                    dict.AsMapping.Add("level", LPCValueFactory.Create(30));
                    dict.AsMapping.Add("prop", prop);
                    extra = dict;
                    if (skill_level < 31 && extra != null) {
                        prop1.Add(extra);
                        extra = null;
                    }
                }
            }
            if (LineageM.GetLineageMaxLevel(22) >= 35) {
                // lv 31
                {
                    LPCValue prop = LPCValueFactory.CreateArray();
                    LPCValue dict = LPCValueFactory.CreateMapping();
                    prop.AsArray.Add(LPCValueFactory.Create(2796));
                    if (skill_level > 30) {
                        prop.AsArray.Add(LPCValueFactory.Create((skill_level - 30) * 20));
                    }
                    else {
                        prop.AsArray.Add(LPCValueFactory.Create("?"));
                    }
                    dict.AsMapping.Add("level", LPCValueFactory.Create(31));
                    dict.AsMapping.Add("prop", prop);
                    prop1.Add(dict);
                    if (skill_level < 35 && extra != null) {
                        prop1.Add(extra);
                        extra = null;
                    }
                }
                // lv 35
                {
                    LPCValue prop = LPCValueFactory.CreateArray();
                    LPCValue dict = LPCValueFactory.CreateMapping();
                    prop.AsArray.Add(LPCValueFactory.Create(4693));
                    prop.AsArray.Add(LPCValueFactory.Create(200));
                    prop.AsArray.Add(LPCValueFactory.Create(22042));
                    prop.AsArray.Add(LPCValueFactory.Create(1));
                    prop.AsArray.Add(LPCValueFactory.Create(6));
                    dict.AsMapping.Add("level", LPCValueFactory.Create(35));
                    dict.AsMapping.Add("prop", prop);
                    extra = dict;
                    if (skill_level < 36 && extra != null) {
                        prop1.Add(extra);
                        extra = null;
                    }
                }
            }
            if (LineageM.GetLineageMaxLevel(22) >= 40) {
                // lv 36
                {
                    LPCValue prop = LPCValueFactory.CreateArray();
                    LPCValue dict = LPCValueFactory.CreateMapping();
                    prop.AsArray.Add(LPCValueFactory.Create(2795));
                    if (skill_level > 35) {
                        prop.AsArray.Add(LPCValueFactory.Create((skill_level - 35) * 20));
                    }
                    else {
                        prop.AsArray.Add(LPCValueFactory.Create("?"));
                    }
                    dict.AsMapping.Add("level", LPCValueFactory.Create(36));
                    dict.AsMapping.Add("prop", prop);
                    prop1.Add(dict);
                    if (skill_level < 40 && extra != null) {
                        prop1.Add(extra);
                        extra = null;
                    }
                }
                // lv 40
                {
                    LPCValue prop = LPCValueFactory.CreateArray();
                    LPCValue dict = LPCValueFactory.CreateMapping();
                    prop.AsArray.Add(LPCValueFactory.Create(4693));
                    prop.AsArray.Add(LPCValueFactory.Create(200));
                    prop.AsArray.Add(LPCValueFactory.Create(22042));
                    prop.AsArray.Add(LPCValueFactory.Create(1));
                    prop.AsArray.Add(LPCValueFactory.Create(7));
                    dict.AsMapping.Add("level", LPCValueFactory.Create(40));
                    dict.AsMapping.Add("prop", prop);
                    extra = dict;
                    if (skill_level < 41 && extra != null) {
                        prop1.Add(extra);
                        extra = null;
                    }
                }
            }
            if (LineageM.GetLineageMaxLevel(22) >= 45) {
                // lv 41
                {
                    LPCValue prop = LPCValueFactory.CreateArray();
                    LPCValue dict = LPCValueFactory.CreateMapping();
                    prop.AsArray.Add(LPCValueFactory.Create(3));
                    if (skill_level > 40) {
                        // This bracket grows six times faster than the other bracket steps. For
                        // example, `skill_level` 43 gives (43 - 40) * 120 = 360.
                        prop.AsArray.Add(LPCValueFactory.Create((skill_level - 40) * 120));
                    }
                    else {
                        prop.AsArray.Add(LPCValueFactory.Create("?"));
                    }
                    dict.AsMapping.Add("level", LPCValueFactory.Create(41));
                    dict.AsMapping.Add("prop", prop);
                    prop1.Add(dict);
                    if (skill_level < 45 && extra != null) {
                        prop1.Add(extra);
                        extra = null;
                    }
                }
                // lv 45
                {
                    LPCValue prop = LPCValueFactory.CreateArray();
                    LPCValue dict = LPCValueFactory.CreateMapping();
                    prop.AsArray.Add(LPCValueFactory.Create(4693));
                    prop.AsArray.Add(LPCValueFactory.Create(200));
                    prop.AsArray.Add(LPCValueFactory.Create(22042));
                    prop.AsArray.Add(LPCValueFactory.Create(1));
                    prop.AsArray.Add(LPCValueFactory.Create(8));
                    dict.AsMapping.Add("level", LPCValueFactory.Create(45));
                    dict.AsMapping.Add("prop", prop);
                    extra = dict;
                    if (skill_level < 46 && extra != null) {
                        prop1.Add(extra);
                        extra = null;
                    }
                }
            }
            if (LineageM.GetLineageMaxLevel(22) >= 50) {
                // lv 46
                {
                    LPCValue prop = LPCValueFactory.CreateArray();
                    LPCValue dict = LPCValueFactory.CreateMapping();
                    prop.AsArray.Add(LPCValueFactory.Create(2977));
                    if (skill_level > 45) {
                        // The steps for levels 46 and 51 use 40 per level. For example,
                        // `skill_level` 48 gives (48 - 45) * 40 = 120.
                        prop.AsArray.Add(LPCValueFactory.Create((skill_level - 45) * 40));
                    }
                    else {
                        prop.AsArray.Add(LPCValueFactory.Create("?"));
                    }
                    dict.AsMapping.Add("level", LPCValueFactory.Create(46));
                    dict.AsMapping.Add("prop", prop);
                    prop1.Add(dict);
                    if (skill_level < 50 && extra != null) {
                        prop1.Add(extra);
                        extra = null;
                    }
                }
                // lv 50
                {
                    LPCValue prop = LPCValueFactory.CreateArray();
                    LPCValue dict = LPCValueFactory.CreateMapping();
                    prop.AsArray.Add(LPCValueFactory.Create(4693));
                    prop.AsArray.Add(LPCValueFactory.Create(200));
                    prop.AsArray.Add(LPCValueFactory.Create(22042));
                    prop.AsArray.Add(LPCValueFactory.Create(1));
                    prop.AsArray.Add(LPCValueFactory.Create(9));
                    dict.AsMapping.Add("level", LPCValueFactory.Create(50));
                    dict.AsMapping.Add("prop", prop);
                    extra = dict;
                    if (skill_level < 51 && extra != null) {
                        prop1.Add(extra);
                        extra = null;
                    }
                }
            }
            if (LineageM.GetLineageMaxLevel(22) >= 55) {
                // lv 51
                {
                    LPCValue prop = LPCValueFactory.CreateArray();
                    LPCValue dict = LPCValueFactory.CreateMapping();
                    prop.AsArray.Add(LPCValueFactory.Create(2997));
                    if (skill_level > 50) {
                        prop.AsArray.Add(LPCValueFactory.Create((skill_level - 50) * 40));
                    }
                    else {
                        prop.AsArray.Add(LPCValueFactory.Create("?"));
                    }
                    dict.AsMapping.Add("level", LPCValueFactory.Create(51));
                    dict.AsMapping.Add("prop", prop);
                    prop1.Add(dict);
                    // This is the last flush point. With `skill_level` 55 or more, a held level-50
                    // milestone is replaced and dropped by the next block.
                    if (skill_level < 55 && extra != null) {
                        prop1.Add(extra);
                        extra = null;
                    }
                }
                // lv 55
                {
                    LPCValue prop = LPCValueFactory.CreateArray();
                    LPCValue dict = LPCValueFactory.CreateMapping();
                    prop.AsArray.Add(LPCValueFactory.Create(4693));
                    prop.AsArray.Add(LPCValueFactory.Create(200));
                    prop.AsArray.Add(LPCValueFactory.Create(22042));
                    prop.AsArray.Add(LPCValueFactory.Create(1));
                    prop.AsArray.Add(LPCValueFactory.Create(10));
                    dict.AsMapping.Add("level", LPCValueFactory.Create(55));
                    dict.AsMapping.Add("prop", prop);
                    // The final milestone is appended unconditionally at the end, so there is no
                    // later block that could flush it.
                    prop1.Add(dict);
                }
            }
        }
        // The LPC array is returned boxed as `object`, so callers must cast it back to `LPCValue`.
        return result;
    }

    /// <summary>
    /// Uses the same per-level and milestone pattern, and the same `extra` postponing rule, as the
    /// samurai builder, but it has no lineage gate. The entries always run from level 1 to level
    /// 35, and the milestones end at level 35. Per-level steps use multipliers of 50, 30, 30, 30,
    /// 20, 50 and 20. The milestones carry a different third element and count 1 through 6.
    /// </summary>
    private static object CALC_SANCTUARY_MONK_PROP(int skill_level) {
        LPCValue extra = null;
        LPCValue result = LPCValueFactory.CreateArray();
        LPCArray prop1 = result.AsArray;
        {   // lv 1
            LPCValue prop = LPCValueFactory.CreateArray();
            LPCValue dict = LPCValueFactory.CreateMapping();
            prop.AsArray.Add(LPCValueFactory.Create(2795));
            if (skill_level > 0) {
                // Level 1 counts every skill level. For example, `skill_level` 4 gives 4 * 50 =
                // 200, and 0 or less gives "?".
                prop.AsArray.Add(LPCValueFactory.Create(skill_level * 50));
            }
            else {
                prop.AsArray.Add(LPCValueFactory.Create("?"));
            }
            dict.AsMapping.Add("level", LPCValueFactory.Create(1));
            dict.AsMapping.Add("prop", prop);
            prop1.Add(dict);
        }
        {   // lv 6
            LPCValue prop = LPCValueFactory.CreateArray();
            LPCValue dict = LPCValueFactory.CreateMapping();
            prop.AsArray.Add(LPCValueFactory.Create(13));
            if (skill_level > 5) {
                // For example, `skill_level` 9 gives (9 - 5) * 30 = 120.
                prop.AsArray.Add(LPCValueFactory.Create((skill_level - 5) * 30));
            }
            else {
                prop.AsArray.Add(LPCValueFactory.Create("?"));
            }
            dict.AsMapping.Add("level", LPCValueFactory.Create(6));
            dict.AsMapping.Add("prop", prop);
            prop1.Add(dict);
        }
        {   // lv 10
            LPCValue prop = LPCValueFactory.CreateArray();
            LPCValue dict = LPCValueFactory.CreateMapping();
            prop.AsArray.Add(LPCValueFactory.Create(4693));
            prop.AsArray.Add(LPCValueFactory.Create(200));
            prop.AsArray.Add(LPCValueFactory.Create(22116));
            prop.AsArray.Add(LPCValueFactory.Create(1));
            prop.AsArray.Add(LPCValueFactory.Create(1));
            dict.AsMapping.Add("level", LPCValueFactory.Create(10));
            dict.AsMapping.Add("prop", prop);
            extra = dict;
            // The milestone is appended now only when `skill_level` is 10 or less. Otherwise it
            // waits in `extra` for the level-11 block.
            if (skill_level < 11 && extra != null) {
                prop1.Add(extra);
                extra = null;
            }
        }
        {   // lv 11
            LPCValue prop = LPCValueFactory.CreateArray();
            LPCValue dict = LPCValueFactory.CreateMapping();
            prop.AsArray.Add(LPCValueFactory.Create(2865));
            if (skill_level > 10) {
                prop.AsArray.Add(LPCValueFactory.Create((skill_level - 10) * 30));
            }
            else {
                prop.AsArray.Add(LPCValueFactory.Create("?"));
            }
            dict.AsMapping.Add("level", LPCValueFactory.Create(11));
            dict.AsMapping.Add("prop", prop);
            prop1.Add(dict);
            // For `skill_level` 11 to 14, the held level-10 milestone follows the level-11 entry.
            // At 15 or more it is overwritten below and never appears.
            if (skill_level < 15 && extra != null) {
                prop1.Add(extra);
                extra = null;
            }
        }
        {   // lv 15
            LPCValue prop = LPCValueFactory.CreateArray();
            LPCValue dict = LPCValueFactory.CreateMapping();
            prop.AsArray.Add(LPCValueFactory.Create(4693));
            prop.AsArray.Add(LPCValueFactory.Create(200));
            prop.AsArray.Add(LPCValueFactory.Create(22116));
            prop.AsArray.Add(LPCValueFactory.Create(1));
            prop.AsArray.Add(LPCValueFactory.Create(2));
            dict.AsMapping.Add("level", LPCValueFactory.Create(15));
            dict.AsMapping.Add("prop", prop);
            // From this point the same hold-or-append rule repeats for each milestone. A held
            // entry is flushed by the next per-level block only while `skill_level` is below the
            // following milestone.
            extra = dict;
            if (skill_level < 16 && extra != null) {
                prop1.Add(extra);
                extra = null;
            }
        }
        {   // lv 16
            LPCValue prop = LPCValueFactory.CreateArray();
            LPCValue dict = LPCValueFactory.CreateMapping();
            prop.AsArray.Add(LPCValueFactory.Create(2866));
            if (skill_level > 15) {
                prop.AsArray.Add(LPCValueFactory.Create((skill_level - 15) * 30));
            }
            else {
                prop.AsArray.Add(LPCValueFactory.Create("?"));
            }
            dict.AsMapping.Add("level", LPCValueFactory.Create(16));
            dict.AsMapping.Add("prop", prop);
            prop1.Add(dict);
            if (skill_level < 20 && extra != null) {
                prop1.Add(extra);
                extra = null;
            }
        }
        {   // lv 20
            LPCValue prop = LPCValueFactory.CreateArray();
            LPCValue dict = LPCValueFactory.CreateMapping();
            prop.AsArray.Add(LPCValueFactory.Create(4693));
            prop.AsArray.Add(LPCValueFactory.Create(200));
            prop.AsArray.Add(LPCValueFactory.Create(22116));
            prop.AsArray.Add(LPCValueFactory.Create(1));
            prop.AsArray.Add(LPCValueFactory.Create(3));
            dict.AsMapping.Add("level", LPCValueFactory.Create(20));
            dict.AsMapping.Add("prop", prop);
            extra = dict;
            if (skill_level < 21 && extra != null) {
                prop1.Add(extra);
                extra = null;
            }
        }
        {   // lv 21
            LPCValue prop = LPCValueFactory.CreateArray();
            LPCValue dict = LPCValueFactory.CreateMapping();
            prop.AsArray.Add(LPCValueFactory.Create(2997));
            if (skill_level > 20) {
                // The multiplier drops to 20 here. For example, `skill_level` 23 gives (23 - 20) *
                // 20 = 60.
                prop.AsArray.Add(LPCValueFactory.Create((skill_level - 20) * 20));
            }
            else {
                prop.AsArray.Add(LPCValueFactory.Create("?"));
            }
            dict.AsMapping.Add("level", LPCValueFactory.Create(21));
            dict.AsMapping.Add("prop", prop);
            prop1.Add(dict);
            if (skill_level < 25 && extra != null) {
                prop1.Add(extra);
                extra = null;
            }
        }
        {   // lv 25
            LPCValue prop = LPCValueFactory.CreateArray();
            LPCValue dict = LPCValueFactory.CreateMapping();
            prop.AsArray.Add(LPCValueFactory.Create(4693));
            prop.AsArray.Add(LPCValueFactory.Create(200));
            prop.AsArray.Add(LPCValueFactory.Create(22116));
            prop.AsArray.Add(LPCValueFactory.Create(1));
            prop.AsArray.Add(LPCValueFactory.Create(4));
            dict.AsMapping.Add("level", LPCValueFactory.Create(25));
            dict.AsMapping.Add("prop", prop);
            extra = dict;
            if (skill_level < 26 && extra != null) {
                prop1.Add(extra);
                extra = null;
            }
        }
        {   // lv 26
            LPCValue prop = LPCValueFactory.CreateArray();
            LPCValue dict = LPCValueFactory.CreateMapping();
            prop.AsArray.Add(LPCValueFactory.Create(520));
            if (skill_level > 25) {
                // For example, `skill_level` 27 gives (27 - 25) * 50 = 100.
                prop.AsArray.Add(LPCValueFactory.Create((skill_level - 25) * 50));
            }
            else {
                prop.AsArray.Add(LPCValueFactory.Create("?"));
            }
            dict.AsMapping.Add("level", LPCValueFactory.Create(26));
            dict.AsMapping.Add("prop", prop);
            prop1.Add(dict);
            if (skill_level < 30 && extra != null) {
                prop1.Add(extra);
                extra = null;
            }
        }
        {   // lv 30
            LPCValue prop = LPCValueFactory.CreateArray();
            LPCValue dict = LPCValueFactory.CreateMapping();
            prop.AsArray.Add(LPCValueFactory.Create(4693));
            prop.AsArray.Add(LPCValueFactory.Create(200));
            prop.AsArray.Add(LPCValueFactory.Create(22116));
            prop.AsArray.Add(LPCValueFactory.Create(1));
            prop.AsArray.Add(LPCValueFactory.Create(5));
            dict.AsMapping.Add("level", LPCValueFactory.Create(30));
            dict.AsMapping.Add("prop", prop);
            extra = dict;
            if (skill_level < 31 && extra != null) {
                prop1.Add(extra);
                extra = null;
            }
        }
        {   // lv 31
            LPCValue prop = LPCValueFactory.CreateArray();
            LPCValue dict = LPCValueFactory.CreateMapping();
            prop.AsArray.Add(LPCValueFactory.Create(559));
            if (skill_level > 30) {
                prop.AsArray.Add(LPCValueFactory.Create((skill_level - 30) * 20));
            }
            else {
                prop.AsArray.Add(LPCValueFactory.Create("?"));
            }
            dict.AsMapping.Add("level", LPCValueFactory.Create(31));
            dict.AsMapping.Add("prop", prop);
            prop1.Add(dict);
            // This is the last flush. For `skill_level` 35 or more, a held level-30 milestone is
            // replaced by level 35 and dropped.
            if (skill_level < 35 && extra != null) {
                prop1.Add(extra);
                extra = null;
            }
        }
        {   // lv 35
            LPCValue prop = LPCValueFactory.CreateArray();
            LPCValue dict = LPCValueFactory.CreateMapping();
            prop.AsArray.Add(LPCValueFactory.Create(4693));
            prop.AsArray.Add(LPCValueFactory.Create(200));
            prop.AsArray.Add(LPCValueFactory.Create(22116));
            prop.AsArray.Add(LPCValueFactory.Create(1));
            prop.AsArray.Add(LPCValueFactory.Create(6));
            dict.AsMapping.Add("level", LPCValueFactory.Create(35));
            dict.AsMapping.Add("prop", prop);
            // The closing milestone is always appended last, with no postponing.
            prop1.Add(dict);
        }
        return result;
    }

    /// <summary>
    /// Returns six slots in a fixed order. Slots 0 and 1 hold two accumulated values; slot 2 is the
    /// current HP-ratio stage; slot 3 is the current stage from the second threshold list. Slots 4
    /// and 5 give the next step on each threshold list, with slot 4 using the second list and slot
    /// 5 the HP-ratio list. A slot with nothing to show holds an empty array, so index positions
    /// never shift.
    /// </summary>
    private static object CALC_SARIEL_FAITH_PROP(int level) {
        LPCValue result = LPCValueFactory.CreateArray();
        // The value from `Formula` is cast to `int` and scales both accumulated sums below.
        int maxHp = (int)Formula<int>("CALC_LEVEL_MAX_HP", 60);
        // The two rate lists hold the same values, one rate per band of ten levels. The two
        // threshold lists are ascending, so the number of thresholds reached equals the index of
        // the next threshold.
        List<float> a1_list = new List<float>() { 0.0016f, 0.0018f, 0.002f, 0.0022f, 0.0024f };
        List<float> a2_list = new List<float>() { 0.0016f, 0.0018f, 0.002f, 0.0022f, 0.0024f };
        List<int> hp_ratio_list = new List<int>() { 15, 30, 45 };
        List<int> sp_dmg_list = new List<int>() { 5, 10, 15, 20, 25, 30, 35, 40, 45, 50 };
        float a1 = 0;
        float a2 = 0;
        int i;
        // Each level adds `maxHp` times the rate of its band, where `j = i / 10`. The five rates
        // therefore cover levels 1 to 50 (indices 0 to 4). For example, level 12 sums 10 * 0.0016
        // + 2 * 0.0018 = 0.0196 times `maxHp`.
        for (i = 0; i < level; i++) {
            int j = i / 10;
            a1 += maxHp * a1_list[j];
            a2 += maxHp * a2_list[j];
        }
        // At level 0 the loop adds nothing, so the first level's amount is shown instead of 0. A
        // negative level skips both paths and leaves 0.
        if (level == 0) {
            a1 = maxHp * a1_list[0];
            a2 = maxHp * a2_list[0];
        }

        int hp_ratio2 = 0;
        // Counts the thresholds that `level` has reached. For example, level 32 reaches 15 and 30,
        // giving 2, and level 45 or above gives 3.
        for (i = 0; i < hp_ratio_list.Count; i++) {
            if (level >= hp_ratio_list[i]) {
                hp_ratio2++;
            }
        }
        int spdmg2 = 0;
        // For example, level 32 reaches 5 through 30, giving 6. Level 50 or above gives 10.
        for (i = 0; i < sp_dmg_list.Count; i++) {
            if (level >= sp_dmg_list[i]) {
                spdmg2++;
            }
        }

        LPCValue prop;

        prop = LPCValueFactory.CreateArray();
        prop.AsArray.Add(LPCValueFactory.Create(2789));
        // The cast to `int` truncates toward zero. A sum of 195.9 is stored as 195.
        prop.AsArray.Add(LPCValueFactory.Create((int)a1));
        result.AsArray.Add(prop);

        prop = LPCValueFactory.CreateArray();
        prop.AsArray.Add(LPCValueFactory.Create(2788));
        prop.AsArray.Add(LPCValueFactory.Create((int)a2));
        result.AsArray.Add(prop);

        // Below level 15 no stage is reached, so an empty array holds the slot instead.
        if (hp_ratio2 != 0) {
            prop = LPCValueFactory.CreateArray();
            prop.AsArray.Add(LPCValueFactory.Create(639));
            prop.AsArray.Add(LPCValueFactory.Create(hp_ratio2));
            prop.AsArray.Add(LPCValueFactory.Create(20533));
            result.AsArray.Add(prop);
        }
        else {
            // Empty arrays keep every slot at a fixed index, so readers can index the result
            // directly.
            result.AsArray.Add(LPCValueFactory.CreateArray());
        }

        if (spdmg2 != 0) {
            prop = LPCValueFactory.CreateArray();
            prop.AsArray.Add(LPCValueFactory.Create(4000));
            prop.AsArray.Add(LPCValueFactory.Create(spdmg2));
            prop.AsArray.Add(LPCValueFactory.Create(23003));
            result.AsArray.Add(prop);
        }
        else {
            result.AsArray.Add(LPCValueFactory.CreateArray());
        }

        // This slot describes the next stage: the stage number `spdmg2 + 1` and the level needed
        // to reach it. For level 32 it holds stage 7 and level 35. Once all ten stages are
        // reached, the slot is empty.
        if (spdmg2 < sp_dmg_list.Count) {
            prop = LPCValueFactory.CreateArray();
            prop.AsArray.Add(LPCValueFactory.Create(4000));
            prop.AsArray.Add(LPCValueFactory.Create(spdmg2 + 1));
            prop.AsArray.Add(LPCValueFactory.Create(23003));
            // Because the list is ascending, `sp_dmg_list[spdmg2]` is the smallest threshold not
            // yet reached.
            prop.AsArray.Add(LPCValueFactory.Create(sp_dmg_list[spdmg2]));
            result.AsArray.Add(prop);
        }
        else {
            result.AsArray.Add(LPCValueFactory.CreateArray());
        }

        // The next HP-ratio stage always carries the fixed count 1, not `hp_ratio2 + 1`, along
        // with the level needed. For level 32 that level is `hp_ratio_list[2]`, which is 45.
        if (hp_ratio2 < hp_ratio_list.Count) {
            prop = LPCValueFactory.CreateArray();
            prop.AsArray.Add(LPCValueFactory.Create(639));
            prop.AsArray.Add(LPCValueFactory.Create(1));
            prop.AsArray.Add(LPCValueFactory.Create(20533));
            prop.AsArray.Add(LPCValueFactory.Create(hp_ratio_list[hp_ratio2]));
            result.AsArray.Add(prop);
        }
        else {
            result.AsArray.Add(LPCValueFactory.CreateArray());
        }
        // The result always holds six entries. It is returned boxed as `object`.
        return result;
    }

    // 技能可殖入層數
    private static object CALC_SCALABLE_LAYERS(int level) {
        // Tests the threshold at index 5 first and works down to index 0, returning the index plus
        // one for the first threshold that `level` meets. For example, a level that meets
        // `needLevel[2]` but none of the higher ones returns 3. `needLevel` must hold at least six
        // entries, because index 5 is always read first.
        if (level >= SkillShopM.needLevel[5]) {
            return 6;
        }
        if (level >= SkillShopM.needLevel[4]) {
            return 5;
        }
        if (level >= SkillShopM.needLevel[3]) {
            return 4;
        }
        if (level >= SkillShopM.needLevel[2]) {
            return 3;
        }
        if (level >= SkillShopM.needLevel[1]) {
            return 2;
        }
        if (level >= SkillShopM.needLevel[0]) {
            return 1;
        }
        // A level below `needLevel[0]` unlocks no layers.
        return 0;
    }
}
