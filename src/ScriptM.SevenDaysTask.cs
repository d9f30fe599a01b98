/*
 * Builds game data for skill property tables and for a seven-day task list, returning LPC values
 * or strings. Two skill builders take a skill level. Each returns an LPC array of mappings with a
 * "level" and a "prop" key. In that array, per-level entries whose numbers scale with the level
 * alternate with fixed milestone entries, which are kept, moved or dropped depending on how far
 * the level has passed them. The task helpers pick description text by task ID, reading the
 * "style" value through ME.user for task 2, and turn a fixed per-day reward table into
 * type/icon/desc mappings. The methods keep no fields between calls, so they can be called in any
 * order.
 */
using System.Collections.Generic;
using Logic;
using Logic.LPC;

public partial class ScriptM
{
    #region CALC_SKILL_PROP_BOOK

    /// <summary>
    /// Returns an LPC array of {"level", "prop"} mappings in a fixed block order. Regular blocks at
    /// levels 1, 6, 11, ..., 41 are always added. Milestone blocks at 10, 15, ..., 40 pass through
    /// the prop hand-off below, and the level 45 milestone is always last. Example for skill_level
    /// 12: L1, L6, L11, M10, M15, L16, M20, L21, M25, L26, M30, L31, M35, L36, M40, L41, M45.
    /// </summary>
    private static object CALC_SCOURGE_PALADIN_PROP(int skill_level)
    {
        // Holds a built milestone until it is placed; null means nothing is waiting. A milestone
        // still here when the next one is assigned is lost, so the output keeps at most one
        // milestone whose level skill_level has reached or passed.
        LPCValue prop = null;
        // skill_prop is what the method returns; propList is the same array, used for the Add
        // calls.
        LPCValue skill_prop = LPCValueFactory.CreateArray();
        LPCArray propList = skill_prop.AsArray;

        LPCValue tmpProp = LPCValueFactory.CreateArray();
        LPCValue tmpLv = LPCValueFactory.CreateMapping();

        // Each regular prop array is [leading constant, value]. The value is computed from
        // skill_level once the block's threshold is passed; otherwise it is the string "?".
        tmpProp.AsArray.Add(LPCValueFactory.Create(2775));
        if (skill_level > 0)
        {
            // Example: skill_level 12 gives 12 * 50 = 600. A zero or negative level takes the "?"
            // branch, as does every later block.
            tmpProp.AsArray.Add(LPCValueFactory.Create(skill_level * 50));
        }
        else
        {
            tmpProp.AsArray.Add(LPCValueFactory.Create("?"));
        }
        tmpLv.AsMapping.Add("level", LPCValueFactory.Create(1));
        tmpLv.AsMapping.Add("prop", tmpProp);
        propList.Add(tmpLv);

        tmpProp = LPCValueFactory.CreateArray();
        tmpLv = LPCValueFactory.CreateMapping();
        tmpProp.AsArray.Add(LPCValueFactory.Create(520));
        // The threshold is one below the block's level, 6 - 1 = 5. Example: skill_level 12 gives
        // (12 - 5) * 20 = 140, and 5 or less shows "?".
        if (skill_level > 5)
        {
            tmpProp.AsArray.Add(LPCValueFactory.Create((skill_level - 5) * 20));
        }
        else
        {
            tmpProp.AsArray.Add(LPCValueFactory.Create("?"));
        }
        tmpLv.AsMapping.Add("level", LPCValueFactory.Create(6));
        tmpLv.AsMapping.Add("prop", tmpProp);
        propList.Add(tmpLv);

        tmpProp = LPCValueFactory.CreateArray();
        tmpLv = LPCValueFactory.CreateMapping();
        // Milestone prop arrays hold five entries that do not depend on skill_level. Across the
        // milestones only the last entry changes, counting 1 at level 10 up to 8 at level 45.
        tmpProp.AsArray.Add(LPCValueFactory.Create(4693));
        tmpProp.AsArray.Add(LPCValueFactory.Create(200));
        tmpProp.AsArray.Add(LPCValueFactory.Create(22172));
        tmpProp.AsArray.Add(LPCValueFactory.Create(1));
        tmpProp.AsArray.Add(LPCValueFactory.Create(1));
        tmpLv.AsMapping.Add("level", LPCValueFactory.Create(10));
        tmpLv.AsMapping.Add("prop", tmpProp);
        prop = tmpLv;
        // If skill_level is at most 10, this milestone is not yet passed and is added at once, in
        // level order. Otherwise it stays in prop and may be placed after the level 11 block.
        if (skill_level < 11 && prop != null)
        {
            propList.Add(prop);
            prop = null;
        }

        tmpProp = LPCValueFactory.CreateArray();
        tmpLv = LPCValueFactory.CreateMapping();
        tmpProp.AsArray.Add(LPCValueFactory.Create(2795));
        if (skill_level > 10)
        {
            tmpProp.AsArray.Add(LPCValueFactory.Create((skill_level - 10) * 30));
        }
        else
        {
            tmpProp.AsArray.Add(LPCValueFactory.Create("?"));
        }
        tmpLv.AsMapping.Add("level", LPCValueFactory.Create(11));
        tmpLv.AsMapping.Add("prop", tmpProp);
        propList.Add(tmpLv);
        // A milestone passed by fewer than five levels (skill_level 11 to 14 here) is appended
        // after the level 11 block, so it follows a higher-level entry. At 15 or more it stays in
        // prop and is overwritten below.
        if (skill_level < 15 && prop != null)
        {
            propList.Add(prop);
            prop = null;
        }

        tmpProp = LPCValueFactory.CreateArray();
        tmpLv = LPCValueFactory.CreateMapping();
        tmpProp.AsArray.Add(LPCValueFactory.Create(4693));
        tmpProp.AsArray.Add(LPCValueFactory.Create(200));
        tmpProp.AsArray.Add(LPCValueFactory.Create(22172));
        tmpProp.AsArray.Add(LPCValueFactory.Create(1));
        tmpProp.AsArray.Add(LPCValueFactory.Create(2));
        tmpLv.AsMapping.Add("level", LPCValueFactory.Create(15));
        tmpLv.AsMapping.Add("prop", tmpProp);
        // Reassigning prop discards a milestone that is still waiting. Example: for skill_level 15
        // the level 10 milestone is dropped here, and the level 15 one is added just below because
        // 15 < 16.
        prop = tmpLv;
        if (skill_level < 16 && prop != null)
        {
            propList.Add(prop);
            prop = null;
        }

        tmpProp = LPCValueFactory.CreateArray();
        tmpLv = LPCValueFactory.CreateMapping();
        tmpProp.AsArray.Add(LPCValueFactory.Create(13));
        if (skill_level > 15)
        {
            tmpProp.AsArray.Add(LPCValueFactory.Create((skill_level - 15) * 30));
        }
        else
        {
            tmpProp.AsArray.Add(LPCValueFactory.Create("?"));
        }
        tmpLv.AsMapping.Add("level", LPCValueFactory.Create(16));
        tmpLv.AsMapping.Add("prop", tmpProp);
        propList.Add(tmpLv);
        // Same rule one tier up: a level 15 milestone passed by one to four levels is placed after
        // the level 16 block.
        if (skill_level < 20 && prop != null)
        {
            propList.Add(prop);
            prop = null;
        }

        tmpProp = LPCValueFactory.CreateArray();
        tmpLv = LPCValueFactory.CreateMapping();
        tmpProp.AsArray.Add(LPCValueFactory.Create(4693));
        tmpProp.AsArray.Add(LPCValueFactory.Create(200));
        tmpProp.AsArray.Add(LPCValueFactory.Create(22172));
        tmpProp.AsArray.Add(LPCValueFactory.Create(1));
        tmpProp.AsArray.Add(LPCValueFactory.Create(3));
        tmpLv.AsMapping.Add("level", LPCValueFactory.Create(20));
        tmpLv.AsMapping.Add("prop", tmpProp);
        prop = tmpLv;
        if (skill_level < 21 && prop != null)
        {
            propList.Add(prop);
            prop = null;
        }

        tmpProp = LPCValueFactory.CreateArray();
        tmpLv = LPCValueFactory.CreateMapping();
        tmpProp.AsArray.Add(LPCValueFactory.Create(2996));
        if (skill_level > 20)
        {
            tmpProp.AsArray.Add(LPCValueFactory.Create((skill_level - 20) * 30));
        }
        else
        {
            tmpProp.AsArray.Add(LPCValueFactory.Create("?"));
        }
        tmpLv.AsMapping.Add("level", LPCValueFactory.Create(21));
        tmpLv.AsMapping.Add("prop", tmpProp);
        propList.Add(tmpLv);
        if (skill_level < 25 && prop != null)
        {
            propList.Add(prop);
            prop = null;
        }

        tmpProp = LPCValueFactory.CreateArray();
        tmpLv = LPCValueFactory.CreateMapping();
        tmpProp.AsArray.Add(LPCValueFactory.Create(4693));
        tmpProp.AsArray.Add(LPCValueFactory.Create(200));
        tmpProp.AsArray.Add(LPCValueFactory.Create(22172));
        tmpProp.AsArray.Add(LPCValueFactory.Create(1));
        tmpProp.AsArray.Add(LPCValueFactory.Create(4));
        tmpLv.AsMapping.Add("level", LPCValueFactory.Create(25));
        tmpLv.AsMapping.Add("prop", tmpProp);
        prop = tmpLv;
        if (skill_level < 26 && prop != null)
        {
            propList.Add(prop);
            prop = null;
        }

        tmpProp = LPCValueFactory.CreateArray();
        tmpLv = LPCValueFactory.CreateMapping();
        tmpProp.AsArray.Add(LPCValueFactory.Create(3));
        if (skill_level > 25)
        {
            // This tier grows by 60 per level. Example: skill_level 28 gives (28 - 25) * 60 = 180.
            tmpProp.AsArray.Add(LPCValueFactory.Create((skill_level - 25) * 60));
        }
        else
        {
            tmpProp.AsArray.Add(LPCValueFactory.Create("?"));
        }
        tmpLv.AsMapping.Add("level", LPCValueFactory.Create(26));
        tmpLv.AsMapping.Add("prop", tmpProp);
        propList.Add(tmpLv);
        if (skill_level < 30 && prop != null)
        {
            propList.Add(prop);
            prop = null;
        }

        tmpProp = LPCValueFactory.CreateArray();
        tmpLv = LPCValueFactory.CreateMapping();
        tmpProp.AsArray.Add(LPCValueFactory.Create(4693));
        tmpProp.AsArray.Add(LPCValueFactory.Create(200));
        tmpProp.AsArray.Add(LPCValueFactory.Create(22172));
        tmpProp.AsArray.Add(LPCValueFactory.Create(1));
        tmpProp.AsArray.Add(LPCValueFactory.Create(5));
        tmpLv.AsMapping.Add("level", LPCValueFactory.Create(30));
        tmpLv.AsMapping.Add("prop", tmpProp);
        prop = tmpLv;
        if (skill_level < 31 && prop != null)
        {
            propList.Add(prop);
            prop = null;
        }

        tmpProp = LPCValueFactory.CreateArray();
        tmpLv = LPCValueFactory.CreateMapping();
        tmpProp.AsArray.Add(LPCValueFactory.Create(2811));
        if (skill_level > 30)
        {
            // This is the steepest rate in the table. Example: skill_level 33 gives (33 - 30) *
            // 200 = 600.
            tmpProp.AsArray.Add(LPCValueFactory.Create((skill_level - 30) * 200));
        }
        else
        {
            tmpProp.AsArray.Add(LPCValueFactory.Create("?"));
        }
        tmpLv.AsMapping.Add("level", LPCValueFactory.Create(31));
        tmpLv.AsMapping.Add("prop", tmpProp);
        propList.Add(tmpLv);
        if (skill_level < 35 && prop != null)
        {
            propList.Add(prop);
            prop = null;
        }

        tmpProp = LPCValueFactory.CreateArray();
        tmpLv = LPCValueFactory.CreateMapping();
        tmpProp.AsArray.Add(LPCValueFactory.Create(4693));
        tmpProp.AsArray.Add(LPCValueFactory.Create(200));
        tmpProp.AsArray.Add(LPCValueFactory.Create(22172));
        tmpProp.AsArray.Add(LPCValueFactory.Create(1));
        tmpProp.AsArray.Add(LPCValueFactory.Create(6));
        tmpLv.AsMapping.Add("level", LPCValueFactory.Create(35));
        tmpLv.AsMapping.Add("prop", tmpProp);
        prop = tmpLv;
        if (skill_level < 36 && prop != null)
        {
            propList.Add(prop);
            prop = null;
        }

        tmpProp = LPCValueFactory.CreateArray();
        tmpLv = LPCValueFactory.CreateMapping();
        tmpProp.AsArray.Add(LPCValueFactory.Create(2775));
        if (skill_level > 35)
        {
            // The level 1 block's leading constant appears again here with its own threshold of
            // 35. Example: skill_level 40 gives (40 - 35) * 50 = 250.
            tmpProp.AsArray.Add(LPCValueFactory.Create((skill_level - 35) * 50));
        }
        else
        {
            tmpProp.AsArray.Add(LPCValueFactory.Create("?"));
        }
        tmpLv.AsMapping.Add("level", LPCValueFactory.Create(36));
        tmpLv.AsMapping.Add("prop", tmpProp);
        propList.Add(tmpLv);
        if (skill_level < 40 && prop != null)
        {
            propList.Add(prop);
            prop = null;
        }

        tmpProp = LPCValueFactory.CreateArray();
        tmpLv = LPCValueFactory.CreateMapping();
        tmpProp.AsArray.Add(LPCValueFactory.Create(4693));
        tmpProp.AsArray.Add(LPCValueFactory.Create(200));
        tmpProp.AsArray.Add(LPCValueFactory.Create(22172));
        tmpProp.AsArray.Add(LPCValueFactory.Create(1));
        tmpProp.AsArray.Add(LPCValueFactory.Create(7));
        tmpLv.AsMapping.Add("level", LPCValueFactory.Create(40));
        tmpLv.AsMapping.Add("prop", tmpProp);
        prop = tmpLv;
        if (skill_level < 41 && prop != null)
        {
            propList.Add(prop);
            prop = null;
        }

        tmpProp = LPCValueFactory.CreateArray();
        tmpLv = LPCValueFactory.CreateMapping();
        tmpProp.AsArray.Add(LPCValueFactory.Create(2996));
        if (skill_level > 40)
        {
            tmpProp.AsArray.Add(LPCValueFactory.Create((skill_level - 40) * 50));
        }
        else
        {
            tmpProp.AsArray.Add(LPCValueFactory.Create("?"));
        }
        tmpLv.AsMapping.Add("level", LPCValueFactory.Create(41));
        tmpLv.AsMapping.Add("prop", tmpProp);
        propList.Add(tmpLv);
        // Last deferred check in this table. A level 40 milestone passed by one to four levels
        // goes after the level 41 block. At 45 or more it is left in prop and never added, because
        // no later step reads prop.
        if (skill_level < 45 && prop != null)
        {
            propList.Add(prop);
            prop = null;
        }

        tmpProp = LPCValueFactory.CreateArray();
        tmpLv = LPCValueFactory.CreateMapping();
        tmpProp.AsArray.Add(LPCValueFactory.Create(4693));
        tmpProp.AsArray.Add(LPCValueFactory.Create(200));
        tmpProp.AsArray.Add(LPCValueFactory.Create(22172));
        tmpProp.AsArray.Add(LPCValueFactory.Create(1));
        tmpProp.AsArray.Add(LPCValueFactory.Create(8));
        tmpLv.AsMapping.Add("level", LPCValueFactory.Create(45));
        tmpLv.AsMapping.Add("prop", tmpProp);
        // The level 45 milestone skips prop and is appended unconditionally, so it is always the
        // final element whatever skill_level is.
        propList.Add(tmpLv);

        // Returned as object; the value is the LPCValue array built above.
        return skill_prop;
    }

    /// <summary>
    /// Same construction as CALC_SCOURGE_PALADIN_PROP, with its own constants and rates, and
    /// stopping at level 30. Regular blocks sit at 1, 6, 11, 16, 21 and 26, milestones 10 to 25 go
    /// through prop, and the level 30 milestone is appended last. Example for skill_level 22: L1,
    /// L6, L11, L16, L21, M20, M25, L26, M30.
    /// </summary>
    private static object CALC_SDZS_PROP(int skill_level)
    {
        LPCValue prop = null;
        LPCValue skill_prop = LPCValueFactory.CreateArray();
        LPCArray propList = skill_prop.AsArray;

        LPCValue tmpProp = LPCValueFactory.CreateArray();
        LPCValue tmpLv = LPCValueFactory.CreateMapping();

        tmpProp.AsArray.Add(LPCValueFactory.Create(2772));
        if (skill_level > 0)
        {
            // Example: skill_level 22 gives 22 * 30 = 660; zero or negative shows "?".
            tmpProp.AsArray.Add(LPCValueFactory.Create(skill_level * 30));
        }
        else
        {
            tmpProp.AsArray.Add(LPCValueFactory.Create("?"));
        }
        tmpLv.AsMapping.Add("level", LPCValueFactory.Create(1));
        tmpLv.AsMapping.Add("prop", tmpProp);
        propList.Add(tmpLv);

        tmpProp = LPCValueFactory.CreateArray();
        tmpLv = LPCValueFactory.CreateMapping();
        tmpProp.AsArray.Add(LPCValueFactory.Create(520));
        if (skill_level > 5)
        {
            // Example: skill_level 22 gives (22 - 5) * 30 = 510.
            tmpProp.AsArray.Add(LPCValueFactory.Create((skill_level - 5) * 30));
        }
        else
        {
            tmpProp.AsArray.Add(LPCValueFactory.Create("?"));
        }
        tmpLv.AsMapping.Add("level", LPCValueFactory.Create(6));
        tmpLv.AsMapping.Add("prop", tmpProp);
        // No waiting-milestone check follows this block, because prop stays null until the level
        // 10 milestone is built.
        propList.Add(tmpLv);

        tmpProp = LPCValueFactory.CreateArray();
        tmpLv = LPCValueFactory.CreateMapping();
        tmpProp.AsArray.Add(LPCValueFactory.Create(4693));
        tmpProp.AsArray.Add(LPCValueFactory.Create(200));
        tmpProp.AsArray.Add(LPCValueFactory.Create(22302));
        tmpProp.AsArray.Add(LPCValueFactory.Create(1));
        tmpProp.AsArray.Add(LPCValueFactory.Create(1));
        tmpLv.AsMapping.Add("level", LPCValueFactory.Create(10));
        tmpLv.AsMapping.Add("prop", tmpProp);
        prop = tmpLv;
        // Same placement rule as the other table: added now if skill_level is at most 10,
        // otherwise held in prop.
        if (skill_level < 11 && prop != null)
        {
            propList.Add(prop);
            prop = null;
        }

        tmpProp = LPCValueFactory.CreateArray();
        tmpLv = LPCValueFactory.CreateMapping();
        tmpProp.AsArray.Add(LPCValueFactory.Create(13));
        if (skill_level > 10)
        {
            tmpProp.AsArray.Add(LPCValueFactory.Create((skill_level - 10) * 30));
        }
        else
        {
            tmpProp.AsArray.Add(LPCValueFactory.Create("?"));
        }
        tmpLv.AsMapping.Add("level", LPCValueFactory.Create(11));
        tmpLv.AsMapping.Add("prop", tmpProp);
        propList.Add(tmpLv);
        // A level 10 milestone passed by one to four levels lands after the level 11 block. For
        // skill_level 22 it stays held and is overwritten at the next milestone.
        if (skill_level < 15 && prop != null)
        {
            propList.Add(prop);
            prop = null;
        }

        tmpProp = LPCValueFactory.CreateArray();
        tmpLv = LPCValueFactory.CreateMapping();
        tmpProp.AsArray.Add(LPCValueFactory.Create(4693));
        tmpProp.AsArray.Add(LPCValueFactory.Create(200));
        tmpProp.AsArray.Add(LPCValueFactory.Create(22302));
        tmpProp.AsArray.Add(LPCValueFactory.Create(1));
        tmpProp.AsArray.Add(LPCValueFactory.Create(2));
        tmpLv.AsMapping.Add("level", LPCValueFactory.Create(15));
        tmpLv.AsMapping.Add("prop", tmpProp);
        // For skill_level 22 this drops the waiting level 10 milestone; the level 15 one is also
        // held, since 22 is not below 16.
        prop = tmpLv;
        if (skill_level < 16 && prop != null)
        {
            propList.Add(prop);
            prop = null;
        }

        tmpProp = LPCValueFactory.CreateArray();
        tmpLv = LPCValueFactory.CreateMapping();
        tmpProp.AsArray.Add(LPCValueFactory.Create(2772));
        if (skill_level > 15)
        {
            tmpProp.AsArray.Add(LPCValueFactory.Create((skill_level - 15) * 30));
        }
        else
        {
            tmpProp.AsArray.Add(LPCValueFactory.Create("?"));
        }
        tmpLv.AsMapping.Add("level", LPCValueFactory.Create(16));
        tmpLv.AsMapping.Add("prop", tmpProp);
        propList.Add(tmpLv);
        if (skill_level < 20 && prop != null)
        {
            propList.Add(prop);
            prop = null;
        }

        tmpProp = LPCValueFactory.CreateArray();
        tmpLv = LPCValueFactory.CreateMapping();
        tmpProp.AsArray.Add(LPCValueFactory.Create(4693));
        tmpProp.AsArray.Add(LPCValueFactory.Create(200));
        tmpProp.AsArray.Add(LPCValueFactory.Create(22302));
        tmpProp.AsArray.Add(LPCValueFactory.Create(1));
        tmpProp.AsArray.Add(LPCValueFactory.Create(3));
        tmpLv.AsMapping.Add("level", LPCValueFactory.Create(20));
        tmpLv.AsMapping.Add("prop", tmpProp);
        prop = tmpLv;
        if (skill_level < 21 && prop != null)
        {
            propList.Add(prop);
            prop = null;
        }

        tmpProp = LPCValueFactory.CreateArray();
        tmpLv = LPCValueFactory.CreateMapping();
        tmpProp.AsArray.Add(LPCValueFactory.Create(2865));
        if (skill_level > 20)
        {
            // Example: skill_level 22 gives (22 - 20) * 30 = 60.
            tmpProp.AsArray.Add(LPCValueFactory.Create((skill_level - 20) * 30));
        }
        else
        {
            tmpProp.AsArray.Add(LPCValueFactory.Create("?"));
        }
        tmpLv.AsMapping.Add("level", LPCValueFactory.Create(21));
        tmpLv.AsMapping.Add("prop", tmpProp);
        propList.Add(tmpLv);
        // For skill_level 22 this places the level 20 milestone right after the level 21 block,
        // because 22 < 25.
        if (skill_level < 25 && prop != null)
        {
            propList.Add(prop);
            prop = null;
        }

        tmpProp = LPCValueFactory.CreateArray();
        tmpLv = LPCValueFactory.CreateMapping();
        tmpProp.AsArray.Add(LPCValueFactory.Create(4693));
        tmpProp.AsArray.Add(LPCValueFactory.Create(200));
        tmpProp.AsArray.Add(LPCValueFactory.Create(22302));
        tmpProp.AsArray.Add(LPCValueFactory.Create(1));
        tmpProp.AsArray.Add(LPCValueFactory.Create(4));
        tmpLv.AsMapping.Add("level", LPCValueFactory.Create(25));
        tmpLv.AsMapping.Add("prop", tmpProp);
        prop = tmpLv;
        if (skill_level < 26 && prop != null)
        {
            propList.Add(prop);
            prop = null;
        }

        tmpProp = LPCValueFactory.CreateArray();
        tmpLv = LPCValueFactory.CreateMapping();
        tmpProp.AsArray.Add(LPCValueFactory.Create(25));
        if (skill_level > 25)
        {
            // The rate doubles to 60 in the last tier. Example: skill_level 28 gives (28 - 25) *
            // 60 = 180.
            tmpProp.AsArray.Add(LPCValueFactory.Create((skill_level - 25) * 60));
        }
        else
        {
            tmpProp.AsArray.Add(LPCValueFactory.Create("?"));
        }
        tmpLv.AsMapping.Add("level", LPCValueFactory.Create(26));
        tmpLv.AsMapping.Add("prop", tmpProp);
        propList.Add(tmpLv);
        // Last deferred check. With skill_level 30 or above, the level 25 milestone left in prop
        // is never added.
        if (skill_level < 30 && prop != null)
        {
            propList.Add(prop);
            prop = null;
        }

        tmpProp = LPCValueFactory.CreateArray();
        tmpLv = LPCValueFactory.CreateMapping();
        tmpProp.AsArray.Add(LPCValueFactory.Create(4693));
        tmpProp.AsArray.Add(LPCValueFactory.Create(200));
        tmpProp.AsArray.Add(LPCValueFactory.Create(22302));
        tmpProp.AsArray.Add(LPCValueFactory.Create(1));
        tmpProp.AsArray.Add(LPCValueFactory.Create(5));
        tmpLv.AsMapping.Add("level", LPCValueFactory.Create(30));
        tmpLv.AsMapping.Add("prop", tmpProp);
        // The level 30 milestone is appended without a condition and closes the list for every
        // skill_level.
        propList.Add(tmpLv);

        return skill_prop;
    }

    #endregion

    #region 七日任务

    /// <summary>
    /// Returns the text for a task ID from 1 to 28, each ID reading its own member of L. Any other
    /// ID, including 0 and negatives, falls through the switch and yields string.Empty.
    /// </summary>
    private static string CALC_SEVENDAYSTASK_DESC(int taskID)
    {
        string tmpDesc = string.Empty;

        switch (taskID)
        {
            case 1:
                tmpDesc = L.CALC_SEVENDAYSTASK_DESC_1;
                break;
            case 2:
                string styleDesc = string.Empty;
                // Task 2 adds a second text chosen by the integer "style" read through
                // ME.user.Query. Styles 1 to 5 use members 29 to 33. Any other value leaves
                // styleDesc as string.Empty, and that empty string is what gets inserted.
                switch (ME.user.Query<int>("style"))
                {
                    case 1:
                        styleDesc = L.CALC_SEVENDAYSTASK_DESC_29;
                        break;
                    case 2:
                        styleDesc = L.CALC_SEVENDAYSTASK_DESC_30;
                        break;
                    case 3:
                        styleDesc = L.CALC_SEVENDAYSTASK_DESC_31;
                        break;
                    case 4:
                        styleDesc = L.CALC_SEVENDAYSTASK_DESC_32;
                        break;
                    case 5:
                        styleDesc = L.CALC_SEVENDAYSTASK_DESC_33;
                        break;
                }
                // styleDesc is passed as format argument 0 to the task 2 text.
                tmpDesc = string.Format(L.CALC_SEVENDAYSTASK_DESC_2, styleDesc);
                break;

            case 3:
                tmpDesc = L.CALC_SEVENDAYSTASK_DESC_3;
                break;
            case 4:
                tmpDesc = L.CALC_SEVENDAYSTASK_DESC_4;
                break;
            case 5:
                tmpDesc = L.CALC_SEVENDAYSTASK_DESC_5;
                break;
            case 6:
                tmpDesc = L.CALC_SEVENDAYSTASK_DESC_6;
                break;
            case 7:
                tmpDesc = L.CALC_SEVENDAYSTASK_DESC_7;
                break;
            case 8:
                tmpDesc = L.CALC_SEVENDAYSTASK_DESC_8;
                break;
            case 9:
                tmpDesc = L.CALC_SEVENDAYSTASK_DESC_9;
                break;
            case 10:
                tmpDesc = L.CALC_SEVENDAYSTASK_DESC_10;
                break;
            case 11:
                tmpDesc = L.CALC_SEVENDAYSTASK_DESC_11;
                break;
            case 12:
                tmpDesc = L.CALC_SEVENDAYSTASK_DESC_12;
                break;
            case 13:
                tmpDesc = L.CALC_SEVENDAYSTASK_DESC_13;
                break;
            case 14:
                tmpDesc = L.CALC_SEVENDAYSTASK_DESC_14;
                break;
            case 15:
                tmpDesc = L.CALC_SEVENDAYSTASK_DESC_15;
                break;
            case 16:
                tmpDesc = L.CALC_SEVENDAYSTASK_DESC_16;
                break;
            case 17:
                tmpDesc = L.CALC_SEVENDAYSTASK_DESC_17;
                break;
            case 18:
                tmpDesc = L.CALC_SEVENDAYSTASK_DESC_18;
                break;
            case 19:
                tmpDesc = L.CALC_SEVENDAYSTASK_DESC_19;
                break;
            case 20:
                tmpDesc = L.CALC_SEVENDAYSTASK_DESC_20;
                break;
            case 21:
                tmpDesc = L.CALC_SEVENDAYSTASK_DESC_21;
                break;
            case 22:
                tmpDesc = L.CALC_SEVENDAYSTASK_DESC_22;
                break;
            case 23:
                tmpDesc = L.CALC_SEVENDAYSTASK_DESC_23;
                break;
            case 24:
                tmpDesc = L.CALC_SEVENDAYSTASK_DESC_24;
                break;
            case 25:
                tmpDesc = L.CALC_SEVENDAYSTASK_DESC_25;
                break;
            case 26:
                tmpDesc = L.CALC_SEVENDAYSTASK_DESC_26;
                break;
            case 27:
                tmpDesc = L.CALC_SEVENDAYSTASK_DESC_27;
                break;
            case 28:
                tmpDesc = L.CALC_SEVENDAYSTASK_DESC_28;
                break;
        }

        // string.Empty here means the ID matched no case.
        return tmpDesc;
    }

    /// <summary>
    /// Returns an LPC array of reward mappings for a day from 1 to 7, built from a fixed table in
    /// which each day has its own set of rows.
    /// </summary>
    private static object CALC_SEVENDAYSTASK_REWARD(int dayNum)
    {
        LPCValue arrRewards = LPCValueFactory.CreateArray();

        List<string[]> rewards = null;
        // Out-of-range days return the empty array at once, so callers get an empty array rather
        // than null.
        if (dayNum < 1 || dayNum > 7)
            return arrRewards;

        if (dayNum == 1)
        {
            // Each row is {type, icon key, description}. Every row uses type "item", the second
            // field becomes the "icon" value, and the text comes from a member of L.
            rewards = new List<string[]>() {
            new string[] {"item","money", L.CALC_SEVENDAYSTASK_REWARD_1},
            new string[] {"item","rep", L.CALC_SEVENDAYSTASK_REWARD_2},
            new string[] {"item","faith", L.CALC_SEVENDAYSTASK_REWARD_3},
            new string[] {"item","lineage_point", L.CALC_SEVENDAYSTASK_REWARD_4},
        };
        }
        else if (dayNum == 2)
        {
            rewards = new List<string[]>() {
            new string[] {"item","money", L.CALC_SEVENDAYSTASK_REWARD_5},
            new string[] {"item","sp", L.CALC_SEVENDAYSTASK_REWARD_6},
            new string[] {"item","bind_gem", L.CALC_SEVENDAYSTASK_REWARD_7},
            new string[] {"item","gang_money", L.CALC_SEVENDAYSTASK_REWARD_8},
        };
        }
        else if (dayNum == 3)
        {
            rewards = new List<string[]>() {
            new string[] {"item","money", L.CALC_SEVENDAYSTASK_REWARD_9},
            new string[] {"item","bsp", L.CALC_SEVENDAYSTASK_REWARD_10},
            new string[] {"item","faith", L.CALC_SEVENDAYSTASK_REWARD_11},
            new string[] {"item","rep", L.CALC_SEVENDAYSTASK_REWARD_12},
        };
        }
        else if (dayNum == 4)
        {
            rewards = new List<string[]>() {
            new string[] {"item","money", L.CALC_SEVENDAYSTASK_REWARD_13},
            new string[] {"item","lineage_point", L.CALC_SEVENDAYSTASK_REWARD_14},
            new string[] {"item","faith", L.CALC_SEVENDAYSTASK_REWARD_15},
            new string[] {"item","talent", L.CALC_SEVENDAYSTASK_REWARD_16},
        };
        }
        else if (dayNum == 5)
        {
            rewards = new List<string[]>() {
            new string[] {"item","money", L.CALC_SEVENDAYSTASK_REWARD_17},
            new string[] {"item","totem_chip", L.CALC_SEVENDAYSTASK_REWARD_18},
            new string[] {"item","talent", L.CALC_SEVENDAYSTASK_REWARD_19},
            new string[] {"item","skill_learn_point", L.CALC_SEVENDAYSTASK_REWARD_20},
        };
        }
        else if (dayNum == 6)
        {
            rewards = new List<string[]>() {
            new string[] {"item","money", L.CALC_SEVENDAYSTASK_REWARD_21},
            new string[] {"item","bsp", L.CALC_SEVENDAYSTASK_REWARD_22},
            new string[] {"item","gang_money", L.CALC_SEVENDAYSTASK_REWARD_23},
            new string[] {"item","skill_learn_point", L.CALC_SEVENDAYSTASK_REWARD_24},
        };
        }
        else if (dayNum == 7)
        {
            // Day 7 lists six rows; days 1 to 6 list four each.
            rewards = new List<string[]>() {
            new string[] {"item","money", L.CALC_SEVENDAYSTASK_REWARD_25},
            new string[] {"item","totem_chip", L.CALC_SEVENDAYSTASK_REWARD_26},
            new string[] {"item","bind_gem", L.CALC_SEVENDAYSTASK_REWARD_27},
            new string[] {"item","talent", L.CALC_SEVENDAYSTASK_REWARD_28},
            new string[] {"item","lineage_point", L.CALC_SEVENDAYSTASK_REWARD_29},
            new string[] {"item","faith", L.CALC_SEVENDAYSTASK_REWARD_30},
        };
        }

        // Rows are converted in list order, so the output keeps the table's order.
        if (rewards != null && rewards.Count > 0)
        {
            for (int i = 0; i < rewards.Count; i++)
            {
                // Each row gets its own new mapping.
                LPCValue objReward = LPCValueFactory.CreateMapping();

                string[] r = rewards[i];

                // Keys are added only for fields the row has, so a shorter row would yield a
                // mapping without "icon" or "desc". Every row shown has all three fields.
                if (r.Length > 0)
                    objReward.AsMapping.Add("type", LPCValueFactory.Create(r[0]));
                if (r.Length > 1)
                    objReward.AsMapping.Add("icon", LPCValueFactory.Create(r[1]));
                if (r.Length > 2)
                    objReward.AsMapping.Add("desc", LPCValueFactory.Create(r[2]));

                arrRewards.AsArray.Add(objReward);
            }
        }

        // For valid days this holds one mapping per row, for example four for day 1 and six for
        // day 7.
        return arrRewards;
    }
    #endregion
}
