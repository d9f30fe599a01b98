/*
 * Builds display data for skill progression. One method assembles a tiered list of level/prop
 * mappings from a skill level. Three parallel methods each compose a localized description string
 * for a camp training skill from gangLevel, skillLevel and basic_level. The three text builders
 * share one recipe: read the current player's "level" attribute, turn it into a base value with
 * the CALC_LEVEL_MAX_HP formula, and scale it by per-skill coefficients into current and next-step
 * bonus figures. They then append L strings chosen by skillLevel, basic_level and a gangLevel
 * threshold. No state is kept between calls, and all four methods return object.
 */
using Logic;
using Logic.LPC;

public partial class ScriptM
{
    /// <summary>
    /// 生成宝箱属性用参数
    /// </summary>
    private static object CALC_BXZH_PROP(int skill_level)
    {
        // Holds one five-element entry (levels 10, 15 and 20) until its place is known. If
        // skill_level has not reached the next tier, the entry goes in before that tier. If
        // skill_level is inside the band that follows, it goes in after that tier. If temp is
        // reassigned while the entry is still held, the entry is dropped.
        LPCValue temp = null;
        // m is the LPC value that gets returned, and m_res is its array view. Every Add on m_res
        // therefore fills m.
        LPCValue m = LPCValueFactory.CreateArray();
        LPCArray m_res = m.AsArray;

        // prop and line are reused for every tier. Each block creates a fresh array and mapping,
        // so entries already added to m_res are not touched by later blocks.
        LPCValue prop = LPCValueFactory.CreateArray();
        LPCValue line = LPCValueFactory.CreateMapping();
        // Two-element tiers hold a fixed first number and a second number scaled by how far
        // skill_level is past the tier's start. The string "?" takes the second slot while the
        // tier is not yet reached.
        prop.AsArray.Add(LPCValueFactory.Create(25));
        // Level-1 tier: skill_level 3 gives 3 * 40 = 120; zero or a negative skill_level gets "?".
        if (skill_level > 0)
        {
            prop.AsArray.Add(LPCValueFactory.Create(skill_level * 40));
        }
        else
        {
            prop.AsArray.Add(LPCValueFactory.Create("?"));
        }
        // Each line mapping holds the tier's starting level under "level" and its prop array under
        // "prop". Two-element tiers are added as soon as they are built, whatever skill_level is.
        line.AsMapping.Add("level", LPCValueFactory.Create(1));
        line.AsMapping.Add("prop", prop);
        m_res.Add(line);

        prop = LPCValueFactory.CreateArray();
        line = LPCValueFactory.CreateMapping();
        prop.AsArray.Add(LPCValueFactory.Create(10));
        // Level-6 tier counts only the levels past 5: skill_level 8 gives (8 - 5) * 30 = 90, while
        // 5 or less gives "?".
        if (skill_level > 5)
        {
            prop.AsArray.Add(LPCValueFactory.Create((skill_level - 5) * 30));
        }
        else
        {
            prop.AsArray.Add(LPCValueFactory.Create("?"));
        }
        line.AsMapping.Add("level", LPCValueFactory.Create(6));
        line.AsMapping.Add("prop", prop);
        m_res.Add(line);

        prop = LPCValueFactory.CreateArray();
        line = LPCValueFactory.CreateMapping();
        // Five constant numbers form the level-10 entry. The entries for levels 15, 20 and 25
        // repeat them, with only the last number changing from 1 to 4.
        prop.AsArray.Add(LPCValueFactory.Create(4693));
        prop.AsArray.Add(LPCValueFactory.Create(200));
        prop.AsArray.Add(LPCValueFactory.Create(22298));
        prop.AsArray.Add(LPCValueFactory.Create(1));
        prop.AsArray.Add(LPCValueFactory.Create(1));
        line.AsMapping.Add("level", LPCValueFactory.Create(10));
        line.AsMapping.Add("prop", prop);
        // The level-10 entry is parked in temp rather than added at once, so its position in the
        // list can depend on skill_level.
        temp = line;
        // Below 11 the entry is added now, ahead of the level-11 tier. temp is cleared so that the
        // later check does not add it a second time.
        if (skill_level < 11)
        {
            if (temp != null)
            {
                m_res.Add(temp);
                temp = null;
            }
        }

        prop = LPCValueFactory.CreateArray();
        line = LPCValueFactory.CreateMapping();
        prop.AsArray.Add(LPCValueFactory.Create(520));
        // Level-11 tier: skill_level 12 gives (12 - 10) * 30 = 60; 10 or less gives "?".
        if (skill_level > 10)
        {
            prop.AsArray.Add(LPCValueFactory.Create((skill_level - 10) * 30));
        }
        else
        {
            prop.AsArray.Add(LPCValueFactory.Create("?"));
        }
        line.AsMapping.Add("level", LPCValueFactory.Create(11));
        line.AsMapping.Add("prop", prop);
        m_res.Add(line);

        // For skill_level 11 to 14, the held level-10 entry is added here, after the level-11
        // tier. At 15 or more it is still held and is overwritten by the next block, so it never
        // reaches the list.
        if (skill_level < 15)
        {
            if (temp != null)
            {
                m_res.Add(temp);
                temp = null;
            }
        }

        prop = LPCValueFactory.CreateArray();
        line = LPCValueFactory.CreateMapping();
        prop.AsArray.Add(LPCValueFactory.Create(4693));
        prop.AsArray.Add(LPCValueFactory.Create(200));
        prop.AsArray.Add(LPCValueFactory.Create(22298));
        prop.AsArray.Add(LPCValueFactory.Create(1));
        prop.AsArray.Add(LPCValueFactory.Create(2));
        line.AsMapping.Add("level", LPCValueFactory.Create(15));
        line.AsMapping.Add("prop", prop);
        // Reassigning temp discards any level-10 entry still held, which is the case when
        // skill_level is 15 or more.
        temp = line;
        // The level-15 entry follows the same placement rule. Below 16 it precedes the level-16
        // tier, from 16 to 19 it follows that tier, and at 20 or more it is replaced.
        if (skill_level < 16)
        {
            if (temp != null)
            {
                m_res.Add(temp);
                temp = null;
            }
        }

        prop = LPCValueFactory.CreateArray();
        line = LPCValueFactory.CreateMapping();
        prop.AsArray.Add(LPCValueFactory.Create(2866));
        // Level-16 tier: skill_level 18 gives (18 - 15) * 30 = 90; 15 or less gives "?".
        if (skill_level > 15)
        {
            prop.AsArray.Add(LPCValueFactory.Create((skill_level - 15) * 30));
        }
        else
        {
            prop.AsArray.Add(LPCValueFactory.Create("?"));
        }
        line.AsMapping.Add("level", LPCValueFactory.Create(16));
        line.AsMapping.Add("prop", prop);
        m_res.Add(line);

        // Adds a held level-15 entry after the level-16 tier when skill_level is 16 to 19.
        if (skill_level < 20)
        {
            if (temp != null)
            {
                m_res.Add(temp);
                temp = null;
            }
        }

        prop = LPCValueFactory.CreateArray();
        line = LPCValueFactory.CreateMapping();
        prop.AsArray.Add(LPCValueFactory.Create(4693));
        prop.AsArray.Add(LPCValueFactory.Create(200));
        prop.AsArray.Add(LPCValueFactory.Create(22298));
        prop.AsArray.Add(LPCValueFactory.Create(1));
        prop.AsArray.Add(LPCValueFactory.Create(3));
        line.AsMapping.Add("level", LPCValueFactory.Create(20));
        line.AsMapping.Add("prop", prop);
        // The level-20 entry is held like the earlier ones. This assignment also drops a level-15
        // entry still held when skill_level is 20 or more.
        temp = line;
        // Below 21 the level-20 entry is placed before the level-21 tier and temp is cleared.
        if (skill_level < 21)
        {
            if (temp != null)
            {
                m_res.Add(temp);
                temp = null;
            }
        }

        prop = LPCValueFactory.CreateArray();
        line = LPCValueFactory.CreateMapping();
        prop.AsArray.Add(LPCValueFactory.Create(562));
        // Level-21 tier steps by 40 instead of 30: skill_level 23 gives (23 - 20) * 40 = 120.
        if (skill_level > 20)
        {
            prop.AsArray.Add(LPCValueFactory.Create((skill_level - 20) * 40));
        }
        else
        {
            prop.AsArray.Add(LPCValueFactory.Create("?"));
        }
        line.AsMapping.Add("level", LPCValueFactory.Create(21));
        line.AsMapping.Add("prop", prop);
        m_res.Add(line);

        // For skill_level 21 to 24, a held level-20 entry is added after the level-21 tier. From
        // 25 up it is never added, because no later step reads temp.
        if (skill_level < 25)
        {
            if (temp != null)
            {
                m_res.Add(temp);
                temp = null;
            }
        }

        prop = LPCValueFactory.CreateArray();
        line = LPCValueFactory.CreateMapping();
        prop.AsArray.Add(LPCValueFactory.Create(4693));
        prop.AsArray.Add(LPCValueFactory.Create(200));
        prop.AsArray.Add(LPCValueFactory.Create(22298));
        prop.AsArray.Add(LPCValueFactory.Create(1));
        prop.AsArray.Add(LPCValueFactory.Create(4));
        line.AsMapping.Add("level", LPCValueFactory.Create(25));
        line.AsMapping.Add("prop", prop);
        // The level-25 entry is added last, whatever skill_level is. Traced: skill_level 0 gives
        // nine entries in order 1, 6, 10, 11, 15, 16, 20, 21, 25, with "?" in every scaled slot. A
        // skill_level of 12 gives 1, 6, 11, 10, 15, 16, 20, 21, 25. Thirty gives six entries, 1,
        // 6, 11, 16, 21, 25, whose scaled values are 1200, 750, 600, 450 and 400.
        m_res.Add(line);

        // Returns the LPCValue wrapper m, boxed as object, not the LPCArray view.
        return m;
    }

    /// <summary>
    /// Composes the text for the CALC_CAMP_BREAKING_RESISTANCE_TRAINING strings. skillLevel 0
    /// yields an introduction with the one-step bonus. Any other skillLevel yields a per-level line
    /// followed by the cost, current total and next-step lines. The bonus formulas use only the sum
    /// n = skillLevel + basic_level.
    /// </summary>
    private static object CALC_CAMP_BREAKING_RESISTANCE_TRAINING(int gangLevel, int skillId, int skillLevel, int basic_level)
    {
        // The figures scale with the current player's level through CALC_LEVEL_MAX_HP. The same
        // arguments therefore give different numbers for players of different levels.
        int Lv = Logic.ME.user.QueryAttrib("level");
        int value = Formula<int>("CALC_LEVEL_MAX_HP", Lv);
        string msg = string.Empty;
        // One-step amount of 1.2% of value, shown only in the skillLevel 0 text. It ignores
        // basic_level.
        float basic_improve = 0.012f * value;
        // Total for n steps: 0.012 * value per step, plus 0.004 * value times max(n-1,0) +
        // max(n-2,0) + max(n-3,0) + max(n-4,0). With value 1000 and n = 3 this is 36 + 4 * (2 + 1
        // + 0 + 0) = 48, before the float is truncated.
        float basic_improve_max = 0.012f * value * (skillLevel + basic_level)
                                       + 0.004f * value * (System.Math.Max(skillLevel + basic_level - 1, 0) + System.Math.Max(skillLevel + basic_level - 2, 0) + System.Math.Max(skillLevel + basic_level - 3, 0) + System.Math.Max(skillLevel + basic_level - 4, 0));
        // The same total at n + 1, with each max term shifted by one. With value 1000 and n = 3 it
        // gives 48 + 4 * (3 + 2 + 1 + 0) = 72.
        float basic_improve_max_next = 0.012f * value * (skillLevel + basic_level + 1)
                               + 0.004f * value * (System.Math.Max(skillLevel + basic_level, 0) + System.Math.Max(skillLevel + basic_level - 1, 0) + System.Math.Max(skillLevel + basic_level - 2, 0) + System.Math.Max(skillLevel + basic_level - 3, 0));
        // The cost is looked up from COST by the current skillLevel only. It is printed only for
        // skillLevel 1 to 5.
        int cost = COST.GetBreakTrainningCost(skillLevel);

        // skillLevel 0 gets the fixed introduction. A gangLevel of 3 or more selects text 1, and
        // anything lower selects text 2.
        if (skillLevel == 0)
        {
            if (gangLevel >= 3)
            {
                msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_1;
            }
            else
            {
                msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_2;
            }
            msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_3;
            msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_4;
            // The cast drops the fractional part of the float bonus rather than rounding it.
            msg += string.Format(L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_5, (int)(basic_improve));
            msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_6;
        }
        else
        {
            // For other skillLevels, one line is picked from skillLevel, basic_level 0 to 3 and a
            // gangLevel threshold. Once the threshold is met, only skillLevel + basic_level
            // decides: sums 1 to 9 map to texts 14, 12, 10, 8, 7, 23, 24, 25, 38. Below the
            // threshold each pair has its own text. A basic_level outside 0 to 3, or a skillLevel
            // above 6 or negative, appends nothing here.
            if (skillLevel == 6)
            {
                // skillLevel 6 has no gangLevel check. basic_level 0, 1, 2 and 3 map to texts 23,
                // 24, 25 and 38.
                if (basic_level == 0)
                {
                    msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_23;
                }
                if (basic_level == 1)
                {
                    msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_24;
                }
                if (basic_level == 2)
                {
                    msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_25;
                }
                if (basic_level == 3)
                {
                    msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_38;
                }
            }
            else if (skillLevel == 5)
            {
                // skillLevel 5 needs gangLevel 10 or more. Otherwise texts 39 to 42 are used in
                // basic_level order.
                if (gangLevel >= 10)
                {
                    if (basic_level == 0)
                    {
                        msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_7;
                    }
                    if (basic_level == 1)
                    {
                        msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_23;
                    }
                    if (basic_level == 2)
                    {
                        msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_24;
                    }
                    if (basic_level == 3)
                    {
                        msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_25;
                    }
                }
                else
                {
                    if (basic_level == 0)
                    {
                        msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_39;
                    }
                    if (basic_level == 1)
                    {
                        msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_40;
                    }
                    if (basic_level == 2)
                    {
                        msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_41;
                    }
                    if (basic_level == 3)
                    {
                        msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_42;
                    }
                }
            }
            else if (skillLevel == 4)
            {
                // From here on the thresholds are strict: skillLevel 4 needs gangLevel above 6 and
                // otherwise falls back to texts 9, 26, 27, 28.
                if (gangLevel > 6)
                {
                    if (basic_level == 0)
                    {
                        msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_8;
                    }
                    if (basic_level == 1)
                    {
                        msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_7;
                    }
                    if (basic_level == 2)
                    {
                        msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_23;
                    }
                    if (basic_level == 3)
                    {
                        msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_24;
                    }
                }
                else
                {
                    if (basic_level == 0)
                    {
                        msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_9;
                    }
                    if (basic_level == 1)
                    {
                        msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_26;
                    }
                    if (basic_level == 2)
                    {
                        msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_27;
                    }
                    if (basic_level == 3)
                    {
                        msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_28;
                    }
                }

            }
            else if (skillLevel == 3)
            {
                // skillLevel 3 needs gangLevel above 5; the fallback texts are 11, 29, 30, 31.
                if (gangLevel > 5)
                {
                    if (basic_level == 0)
                    {
                        msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_10;
                    }
                    if (basic_level == 1)
                    {
                        msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_8;
                    }
                    if (basic_level == 2)
                    {
                        msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_7;
                    }
                    if (basic_level == 3)
                    {
                        msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_23;
                    }
                }
                else
                {
                    if (basic_level == 0)
                    {
                        msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_11;
                    }
                    if (basic_level == 1)
                    {
                        msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_29;
                    }
                    if (basic_level == 2)
                    {
                        msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_30;
                    }
                    if (basic_level == 3)
                    {
                        msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_31;
                    }
                }

            }
            else if (skillLevel == 2)
            {
                // skillLevel 2 needs gangLevel above 4; the fallback texts are 13, 32, 33, 34.
                if (gangLevel > 4)
                {
                    if (basic_level == 0)
                    {
                        msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_12;
                    }
                    if (basic_level == 1)
                    {
                        msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_10;
                    }
                    if (basic_level == 2)
                    {
                        msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_8;
                    }
                    if (basic_level == 3)
                    {
                        msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_7;
                    }
                }
                else
                {
                    if (basic_level == 0)
                    {
                        msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_13;
                    }
                    if (basic_level == 1)
                    {
                        msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_32;
                    }
                    if (basic_level == 2)
                    {
                        msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_33;
                    }
                    if (basic_level == 3)
                    {
                        msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_34;
                    }
                }
            }
            else if (skillLevel == 1)
            {
                // skillLevel 1 needs gangLevel above 3; the fallback texts are 15, 35, 36, 37.
                if (gangLevel > 3)
                {
                    if (basic_level == 0)
                    {
                        msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_14;
                    }
                    if (basic_level == 1)
                    {
                        msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_12;
                    }
                    if (basic_level == 2)
                    {
                        msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_10;
                    }
                    if (basic_level == 3)
                    {
                        msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_8;
                    }

                }
                else
                {
                    if (basic_level == 0)
                    {
                        msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_15;
                    }
                    if (basic_level == 1)
                    {
                        msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_35;
                    }
                    if (basic_level == 2)
                    {
                        msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_36;
                    }
                    if (basic_level == 3)
                    {
                        msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_37;
                    }
                }

            }
            // Common tail for every skillLevel except 0. Text 16 always comes first.
            msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_16;
            // The cost and next-step lines appear only for skillLevel 5 or below, so skillLevel 6
            // shows just the current total.
            if (skillLevel <= 5)
            {
                msg += string.Format(L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_17, cost);
            }
            // When n is 5 or more, the total is shown with text 18 followed by text 19. Otherwise
            // it is shown with text 20.
            if ((skillLevel + basic_level) >= 5)
            {
                msg += string.Format(L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_18, (int)basic_improve_max);
                msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_19;
            }
            else
            {
                msg += string.Format(L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_20, (int)basic_improve_max);
            }
            if (skillLevel <= 5)
            {
                // Shows step number n + 1 with its total. For example, skillLevel 2 with
                // basic_level 1 announces step 4.
                msg += string.Format(L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_21, (skillLevel + basic_level + 1), (int)basic_improve_max_next);
            }
            // Text 22 is added only while n is 4 or less, which is exactly the range that chose
            // text 20 above.
            if ((skillLevel + basic_level) <= 4)
            {
                msg += L.CALC_CAMP_BREAKING_RESISTANCE_TRAINING_22;
            }
        }
        // msg starts as string.Empty and is only ever extended, so the result is a string even
        // when no per-level line matched.
        return msg;
    }

    /// <summary>
    /// Composes the CALC_CAMP_CRIT_TRAINING text with the same layout as the breaking-resistance
    /// builder. The differences are coefficients 0.02 and 0.005 of value, a cost computed inline,
    /// and gangLevel thresholds one higher for skillLevel 0 to 4. skillLevel 5 keeps the threshold
    /// of 10.
    /// </summary>
    private static object CALC_CAMP_CRIT_TRAINING(int gangLevel, int skillId, int skillLevel, int basic_level)
    {
        int Lv = Logic.ME.user.QueryAttrib("level");
        int value = Formula<int>("CALC_LEVEL_MAX_HP", Lv);
        string msg = string.Empty;
        // The one-step amount is 2% of value, so a value of 1000 shows 20 in the introduction.
        float basic_improve = 0.02f * value;
        // 0.02 * value per step, plus 0.005 * value times the same four-term max sum. With value
        // 1000 and n = 5 this is 100 + 5 * (4 + 3 + 2 + 1) = 150.
        float basic_improve_max = 0.02f * value * (skillLevel + basic_level)
                                       + 0.005f * value * (System.Math.Max(skillLevel + basic_level - 1, 0) + System.Math.Max(skillLevel + basic_level - 2, 0) + System.Math.Max(skillLevel + basic_level - 3, 0) + System.Math.Max(skillLevel + basic_level - 4, 0));
        // The total at n + 1. With value 1000 and n = 5 it is 120 + 5 * (5 + 4 + 3 + 2) = 190.
        float basic_improve_max_next = 0.02f * value * (skillLevel + basic_level + 1)
                               + 0.005f * value * (System.Math.Max(skillLevel + basic_level, 0) + System.Math.Max(skillLevel + basic_level - 1, 0) + System.Math.Max(skillLevel + basic_level - 2, 0) + System.Math.Max(skillLevel + basic_level - 3, 0));
        // The Max calls keep the second and third terms at zero for low levels. This gives 8000 at
        // skillLevel 0, then 20000 * skillLevel from 1 upward: 20000, 40000, 60000, 80000, 100000
        // for levels 1 to 5.
        int cost = 8000 * (skillLevel + 1) + 4000 * System.Math.Max(skillLevel, 0)
                          + 8000 * System.Math.Max(skillLevel - 1, 0);
        if (skillLevel == 0)
        {
            // A gangLevel of 4 or more selects introduction text 1, and a lower value selects text
            // 2.
            if (gangLevel >= 4)
            {
                msg += L.CALC_CAMP_CRIT_TRAINING_1;
            }
            else
            {
                msg += L.CALC_CAMP_CRIT_TRAINING_2;
            }
            msg += L.CALC_CAMP_CRIT_TRAINING_3;
            msg += L.CALC_CAMP_CRIT_TRAINING_4;
            msg += string.Format(L.CALC_CAMP_CRIT_TRAINING_5, (int)(basic_improve));
            msg += L.CALC_CAMP_CRIT_TRAINING_6;
        }
        else
        {
            // Per-level selection mirrors the breaking-resistance builder. Once the threshold is
            // met, skillLevel + basic_level maps to texts 14, 12, 10, 8, 7, 23, 24, 25, 38.
            // skillLevel 6 again skips the gangLevel check.
            if (skillLevel == 6)
            {
                if (basic_level == 0)
                {
                    msg += L.CALC_CAMP_CRIT_TRAINING_23;
                }
                if (basic_level == 1)
                {
                    msg += L.CALC_CAMP_CRIT_TRAINING_24;
                }
                if (basic_level == 2)
                {
                    msg += L.CALC_CAMP_CRIT_TRAINING_25;
                }
                if (basic_level == 3)
                {
                    msg += L.CALC_CAMP_CRIT_TRAINING_38;
                }
            }
            else if (skillLevel == 5)
            {
                // skillLevel 5 needs gangLevel 10 or more, the same as in the other builders.
                if (gangLevel >= 10)
                {
                    if (basic_level == 0)
                    {
                        msg += L.CALC_CAMP_CRIT_TRAINING_7;
                    }
                    if (basic_level == 1)
                    {
                        msg += L.CALC_CAMP_CRIT_TRAINING_23;
                    }
                    if (basic_level == 2)
                    {
                        msg += L.CALC_CAMP_CRIT_TRAINING_24;
                    }
                    if (basic_level == 3)
                    {
                        msg += L.CALC_CAMP_CRIT_TRAINING_25;
                    }
                }
                else
                {
                    if (basic_level == 0)
                    {
                        msg += L.CALC_CAMP_CRIT_TRAINING_39;
                    }
                    if (basic_level == 1)
                    {
                        msg += L.CALC_CAMP_CRIT_TRAINING_40;
                    }
                    if (basic_level == 2)
                    {
                        msg += L.CALC_CAMP_CRIT_TRAINING_41;
                    }
                    if (basic_level == 3)
                    {
                        msg += L.CALC_CAMP_CRIT_TRAINING_42;
                    }
                }
            }
            else if (skillLevel == 4)
            {
                // skillLevel 4 needs gangLevel above 7 here; the fallback texts are 9, 26, 27, 28.
                if (gangLevel > 7)
                {
                    if (basic_level == 0)
                    {
                        msg += L.CALC_CAMP_CRIT_TRAINING_8;
                    }
                    if (basic_level == 1)
                    {
                        msg += L.CALC_CAMP_CRIT_TRAINING_7;
                    }
                    if (basic_level == 2)
                    {
                        msg += L.CALC_CAMP_CRIT_TRAINING_23;
                    }
                    if (basic_level == 3)
                    {
                        msg += L.CALC_CAMP_CRIT_TRAINING_24;
                    }
                }
                else
                {
                    if (basic_level == 0)
                    {
                        msg += L.CALC_CAMP_CRIT_TRAINING_9;
                    }
                    if (basic_level == 1)
                    {
                        msg += L.CALC_CAMP_CRIT_TRAINING_26;
                    }
                    if (basic_level == 2)
                    {
                        msg += L.CALC_CAMP_CRIT_TRAINING_27;
                    }
                    if (basic_level == 3)
                    {
                        msg += L.CALC_CAMP_CRIT_TRAINING_28;
                    }
                }

            }
            else if (skillLevel == 3)
            {
                // skillLevel 3 needs gangLevel above 6; the fallback texts are 11, 29, 30, 31.
                if (gangLevel > 6)
                {
                    if (basic_level == 0)
                    {
                        msg += L.CALC_CAMP_CRIT_TRAINING_10;
                    }
                    if (basic_level == 1)
                    {
                        msg += L.CALC_CAMP_CRIT_TRAINING_8;
                    }
                    if (basic_level == 2)
                    {
                        msg += L.CALC_CAMP_CRIT_TRAINING_7;
                    }
                    if (basic_level == 3)
                    {
                        msg += L.CALC_CAMP_CRIT_TRAINING_23;
                    }
                }
                else
                {
                    if (basic_level == 0)
                    {
                        msg += L.CALC_CAMP_CRIT_TRAINING_11;
                    }
                    if (basic_level == 1)
                    {
                        msg += L.CALC_CAMP_CRIT_TRAINING_29;
                    }
                    if (basic_level == 2)
                    {
                        msg += L.CALC_CAMP_CRIT_TRAINING_30;
                    }
                    if (basic_level == 3)
                    {
                        msg += L.CALC_CAMP_CRIT_TRAINING_31;
                    }
                }

            }
            else if (skillLevel == 2)
            {
                // skillLevel 2 needs gangLevel above 5; the fallback texts are 13, 32, 33, 34.
                if (gangLevel > 5)
                {
                    if (basic_level == 0)
                    {
                        msg += L.CALC_CAMP_CRIT_TRAINING_12;
                    }
                    if (basic_level == 1)
                    {
                        msg += L.CALC_CAMP_CRIT_TRAINING_10;
                    }
                    if (basic_level == 2)
                    {
                        msg += L.CALC_CAMP_CRIT_TRAINING_8;
                    }
                    if (basic_level == 3)
                    {
                        msg += L.CALC_CAMP_CRIT_TRAINING_7;
                    }
                }
                else
                {
                    if (basic_level == 0)
                    {
                        msg += L.CALC_CAMP_CRIT_TRAINING_13;
                    }
                    if (basic_level == 1)
                    {
                        msg += L.CALC_CAMP_CRIT_TRAINING_32;
                    }
                    if (basic_level == 2)
                    {
                        msg += L.CALC_CAMP_CRIT_TRAINING_33;
                    }
                    if (basic_level == 3)
                    {
                        msg += L.CALC_CAMP_CRIT_TRAINING_34;
                    }
                }
            }
            else if (skillLevel == 1)
            {
                // skillLevel 1 needs gangLevel above 4; the fallback texts are 15, 35, 36, 37.
                if (gangLevel > 4)
                {
                    if (basic_level == 0)
                    {
                        msg += L.CALC_CAMP_CRIT_TRAINING_14;
                    }
                    if (basic_level == 1)
                    {
                        msg += L.CALC_CAMP_CRIT_TRAINING_12;
                    }
                    if (basic_level == 2)
                    {
                        msg += L.CALC_CAMP_CRIT_TRAINING_10;
                    }
                    if (basic_level == 3)
                    {
                        msg += L.CALC_CAMP_CRIT_TRAINING_8;
                    }

                }
                else
                {
                    if (basic_level == 0)
                    {
                        msg += L.CALC_CAMP_CRIT_TRAINING_15;
                    }
                    if (basic_level == 1)
                    {
                        msg += L.CALC_CAMP_CRIT_TRAINING_35;
                    }
                    if (basic_level == 2)
                    {
                        msg += L.CALC_CAMP_CRIT_TRAINING_36;
                    }
                    if (basic_level == 3)
                    {
                        msg += L.CALC_CAMP_CRIT_TRAINING_37;
                    }
                }

            }
            // Tail shared by skillLevels other than 0, starting with text 16.
            msg += L.CALC_CAMP_CRIT_TRAINING_16;
            if (skillLevel <= 5)
            {
                // Shows the inline cost for the current skillLevel, for example 60000 at
                // skillLevel 3.
                msg += string.Format(L.CALC_CAMP_CRIT_TRAINING_17, cost);
            }
            // When n reaches 5, the total moves to text 18 plus text 19. With value 1000 and n = 5
            // the shown figure is 150.
            if ((skillLevel + basic_level) >= 5)
            {
                msg += string.Format(L.CALC_CAMP_CRIT_TRAINING_18, (int)basic_improve_max);
                msg += L.CALC_CAMP_CRIT_TRAINING_19;
            }
            else
            {
                msg += string.Format(L.CALC_CAMP_CRIT_TRAINING_20, (int)basic_improve_max);
            }
            if (skillLevel <= 5)
            {
                // Announces step n + 1 with basic_improve_max_next, for example 190 for step 6
                // when value is 1000.
                msg += string.Format(L.CALC_CAMP_CRIT_TRAINING_21, (skillLevel + basic_level + 1), (int)basic_improve_max_next);
            }
            if ((skillLevel + basic_level) <= 4)
            {
                // Appended only while n is 4 or less.
                msg += L.CALC_CAMP_CRIT_TRAINING_22;
            }
        }
        // Returns the assembled string as object.
        return msg;
    }

    /// <summary>
    /// Composes the CALC_CAMP_LIFE_TRAINING text with the largest coefficients, 0.08 and 0.02 of
    /// value, and a cost from COST.GetLifeTrainningCost. Its gangLevel thresholds are inclusive: 1
    /// for the introduction, then 2, 3, 4 and 5 for skillLevel 1 to 4, and 10 for skillLevel 5.
    /// </summary>
    private static object CALC_CAMP_LIFE_TRAINING(int gangLevel, int skillId, int skillLevel, int basic_level)
    {
        int Lv = Logic.ME.user.QueryAttrib("level");
        int value = Formula<int>("CALC_LEVEL_MAX_HP", Lv);
        string msg = string.Empty;
        // The one-step amount is 8% of value, so a value of 1000 shows 80.
        float basic_improve = 0.08f * value;
        // With value 1000 and n = 2: 160 + 20 * (1 + 0 + 0 + 0) = 180. Only offsets below n
        // contribute, so with n = 1 the second part is zero.
        float basic_improve_max = 0.08f * value * (skillLevel + basic_level)
                                       + 0.02f * value * (System.Math.Max(skillLevel + basic_level - 1, 0) + System.Math.Max(skillLevel + basic_level - 2, 0) + System.Math.Max(skillLevel + basic_level - 3, 0) + System.Math.Max(skillLevel + basic_level - 4, 0));
        // The total at n + 1. With value 1000 and n = 2: 240 + 20 * (2 + 1 + 0 + 0) = 300.
        float basic_improve_max_next = 0.08f * value * (skillLevel + basic_level + 1)
                               + 0.02f * value * (System.Math.Max(skillLevel + basic_level, 0) + System.Math.Max(skillLevel + basic_level - 1, 0) + System.Math.Max(skillLevel + basic_level - 2, 0) + System.Math.Max(skillLevel + basic_level - 3, 0));
        // The cost comes from COST keyed by skillLevel. It is printed only for skillLevel 1 to 5.
        int cost = COST.GetLifeTrainningCost(skillLevel);
        if (skillLevel == 0)
        {

            // With a threshold of 1, any positive gangLevel picks text 1, and zero or a negative
            // gangLevel picks text 2.
            if (gangLevel >= 1)
            {
                msg += L.CALC_CAMP_LIFE_TRAINING_1;
            }
            else
            {
                msg += L.CALC_CAMP_LIFE_TRAINING_2;
            }
            msg += L.CALC_CAMP_LIFE_TRAINING_3;
            msg += L.CALC_CAMP_LIFE_TRAINING_4;
            msg += string.Format(L.CALC_CAMP_LIFE_TRAINING_5, (int)(basic_improve));
            msg += L.CALC_CAMP_LIFE_TRAINING_6;
        }
        else
        {
            // Same per-level table as the other builders. skillLevel 6 ignores gangLevel and maps
            // basic_level 0 to 3 onto texts 23, 24, 25, 38.
            if (skillLevel == 6)
            {
                if (basic_level == 0)
                {
                    msg += L.CALC_CAMP_LIFE_TRAINING_23;
                }
                if (basic_level == 1)
                {
                    msg += L.CALC_CAMP_LIFE_TRAINING_24;
                }
                if (basic_level == 2)
                {
                    msg += L.CALC_CAMP_LIFE_TRAINING_25;
                }
                if (basic_level == 3)
                {
                    msg += L.CALC_CAMP_LIFE_TRAINING_38;
                }
            }
            else if (skillLevel == 5)
            {
                // skillLevel 5 needs gangLevel 10 or more; the fallback texts are 39 to 42.
                if (gangLevel >= 10)
                {
                    if (basic_level == 0)
                    {
                        msg += L.CALC_CAMP_LIFE_TRAINING_7;
                    }
                    if (basic_level == 1)
                    {
                        msg += L.CALC_CAMP_LIFE_TRAINING_23;
                    }
                    if (basic_level == 2)
                    {
                        msg += L.CALC_CAMP_LIFE_TRAINING_24;
                    }
                    if (basic_level == 3)
                    {
                        msg += L.CALC_CAMP_LIFE_TRAINING_25;
                    }
                }
                else
                {
                    if (basic_level == 0)
                    {
                        msg += L.CALC_CAMP_LIFE_TRAINING_39;
                    }
                    if (basic_level == 1)
                    {
                        msg += L.CALC_CAMP_LIFE_TRAINING_40;
                    }
                    if (basic_level == 2)
                    {
                        msg += L.CALC_CAMP_LIFE_TRAINING_41;
                    }
                    if (basic_level == 3)
                    {
                        msg += L.CALC_CAMP_LIFE_TRAINING_42;
                    }
                }
            }
            else if (skillLevel == 4)
            {
                // skillLevel 4 accepts gangLevel 5 and up; the fallback texts are 9, 26, 27, 28.
                if (gangLevel >= 5)
                {
                    if (basic_level == 0)
                    {
                        msg += L.CALC_CAMP_LIFE_TRAINING_8;
                    }
                    if (basic_level == 1)
                    {
                        msg += L.CALC_CAMP_LIFE_TRAINING_7;
                    }
                    if (basic_level == 2)
                    {
                        msg += L.CALC_CAMP_LIFE_TRAINING_23;
                    }
                    if (basic_level == 3)
                    {
                        msg += L.CALC_CAMP_LIFE_TRAINING_24;
                    }
                }
                else
                {
                    if (basic_level == 0)
                    {
                        msg += L.CALC_CAMP_LIFE_TRAINING_9;
                    }
                    if (basic_level == 1)
                    {
                        msg += L.CALC_CAMP_LIFE_TRAINING_26;
                    }
                    if (basic_level == 2)
                    {
                        msg += L.CALC_CAMP_LIFE_TRAINING_27;
                    }
                    if (basic_level == 3)
                    {
                        msg += L.CALC_CAMP_LIFE_TRAINING_28;
                    }
                }

            }
            else if (skillLevel == 3)
            {
                // skillLevel 3 accepts gangLevel 4 and up; the fallback texts are 11, 29, 30, 31.
                if (gangLevel >= 4)
                {
                    if (basic_level == 0)
                    {
                        msg += L.CALC_CAMP_LIFE_TRAINING_10;
                    }
                    if (basic_level == 1)
                    {
                        msg += L.CALC_CAMP_LIFE_TRAINING_8;
                    }
                    if (basic_level == 2)
                    {
                        msg += L.CALC_CAMP_LIFE_TRAINING_7;
                    }
                    if (basic_level == 3)
                    {
                        msg += L.CALC_CAMP_LIFE_TRAINING_23;
                    }
                }
                else
                {
                    if (basic_level == 0)
                    {
                        msg += L.CALC_CAMP_LIFE_TRAINING_11;
                    }
                    if (basic_level == 1)
                    {
                        msg += L.CALC_CAMP_LIFE_TRAINING_29;
                    }
                    if (basic_level == 2)
                    {
                        msg += L.CALC_CAMP_LIFE_TRAINING_30;
                    }
                    if (basic_level == 3)
                    {
                        msg += L.CALC_CAMP_LIFE_TRAINING_31;
                    }
                }

            }
            else if (skillLevel == 2)
            {
                // skillLevel 2 accepts gangLevel 3 and up; the fallback texts are 13, 32, 33, 34.
                if (gangLevel >= 3)
                {
                    if (basic_level == 0)
                    {
                        msg += L.CALC_CAMP_LIFE_TRAINING_12;
                    }
                    if (basic_level == 1)
                    {
                        msg += L.CALC_CAMP_LIFE_TRAINING_10;
                    }
                    if (basic_level == 2)
                    {
                        msg += L.CALC_CAMP_LIFE_TRAINING_8;
                    }
                    if (basic_level == 3)
                    {
                        msg += L.CALC_CAMP_LIFE_TRAINING_7;
                    }
                }
                else
                {
                    if (basic_level == 0)
                    {
                        msg += L.CALC_CAMP_LIFE_TRAINING_13;
                    }
                    if (basic_level == 1)
                    {
                        msg += L.CALC_CAMP_LIFE_TRAINING_32;
                    }
                    if (basic_level == 2)
                    {
                        msg += L.CALC_CAMP_LIFE_TRAINING_33;
                    }
                    if (basic_level == 3)
                    {
                        msg += L.CALC_CAMP_LIFE_TRAINING_34;
                    }
                }
            }
            else if (skillLevel == 1)
            {
                // skillLevel 1 accepts gangLevel 2 and up. When met, texts 14, 12, 10, 8 follow
                // basic_level 0 to 3; otherwise 15, 35, 36, 37 are used.
                if (gangLevel >= 2)
                {
                    if (basic_level == 0)
                    {
                        msg += L.CALC_CAMP_LIFE_TRAINING_14;
                    }
                    if (basic_level == 1)
                    {
                        msg += L.CALC_CAMP_LIFE_TRAINING_12;
                    }
                    if (basic_level == 2)
                    {
                        msg += L.CALC_CAMP_LIFE_TRAINING_10;
                    }
                    if (basic_level == 3)
                    {
                        msg += L.CALC_CAMP_LIFE_TRAINING_8;
                    }

                }
                else
                {
                    if (basic_level == 0)
                    {
                        msg += L.CALC_CAMP_LIFE_TRAINING_15;
                    }
                    if (basic_level == 1)
                    {
                        msg += L.CALC_CAMP_LIFE_TRAINING_35;
                    }
                    if (basic_level == 2)
                    {
                        msg += L.CALC_CAMP_LIFE_TRAINING_36;
                    }
                    if (basic_level == 3)
                    {
                        msg += L.CALC_CAMP_LIFE_TRAINING_37;
                    }
                }

            }
            // Tail for skillLevels other than 0, opened by text 16.
            msg += L.CALC_CAMP_LIFE_TRAINING_16;
            // skillLevel 6 or above skips the cost line.
            if (skillLevel <= 5)
            {
                msg += string.Format(L.CALC_CAMP_LIFE_TRAINING_17, cost);
            }
            // When n is 5 or more, the total uses texts 18 and 19. With value 1000 and n = 5 it is
            // 400 + 20 * 10 = 600.
            if ((skillLevel + basic_level) >= 5)
            {
                msg += string.Format(L.CALC_CAMP_LIFE_TRAINING_18, (int)basic_improve_max);
                msg += L.CALC_CAMP_LIFE_TRAINING_19;
            }
            else
            {
                msg += string.Format(L.CALC_CAMP_LIFE_TRAINING_20, (int)basic_improve_max);
            }
            if (skillLevel <= 5)
            {
                // Announces step n + 1 and its total. With value 1000 and n = 2 this shows step 3
                // and 300.
                msg += string.Format(L.CALC_CAMP_LIFE_TRAINING_21, (skillLevel + basic_level + 1), (int)basic_improve_max_next);
            }
            // Text 22 closes the message only while n is 4 or less.
            if ((skillLevel + basic_level) <= 4)
            {
                msg += L.CALC_CAMP_LIFE_TRAINING_22;
            }
        }
        // Returns msg, which is never null because it starts as string.Empty.
        return msg;
    }
}
