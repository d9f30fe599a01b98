/*
 * Builds description text for three camp training skills (shooting, speed and through) and looks
 * up a camp skill cost from a fixed table. Each training method reads the current user's level and
 * turns it into maxHp with the CALC_LEVEL_MAX_HP formula. It then computes three HP-scaled values
 * and appends L entries to one string, chosen by skillLevel, basic_level and gangLevel thresholds,
 * before returning it. The three training methods share one layout and differ in their L entries,
 * their COST lookup, their gangLevel thresholds and, for the through method, their HP
 * coefficients. CALC_CAMP_SKILL_COST stands apart: it indexes a table rebuilt on each call and
 * returns 0 past its upper bounds.
 */
using System;
using System.Collections.Generic;

public partial class ScriptM {
    /// <summary>
    /// Returns the shooting training text. skillLevel 0 yields a short fixed block that shows v1.
    /// skillLevel 1 to 6 yields one tier entry picked by basic_level and gangLevel, followed by
    /// trailing lines with the cost and the current and next HP values.
    /// </summary>
    private static object CALC_CAMP_SHOOTING_TRAINING(int gangLevel, int skillId, int skillLevel, int basic_level) {
        // The user's level, not any argument, sets the scale of every HP figure below, so the same
        // skill inputs show different numbers for players of different level.
        int level = Logic.ME.user.QueryAttrib("level");
        // Every value below is a fraction of this maxHp, so a change to the CALC_LEVEL_MAX_HP
        // formula moves all displayed numbers together.
        int maxHp = Formula<int>("CALC_LEVEL_MAX_HP", level);
        string buf = string.Empty;
        // v1 is 2% of maxHp and is shown only on the skillLevel 0 path. Example: maxHp 1000 gives
        // 20.
        float v1 = (0.02f * maxHp);
        // With n = skillLevel + basic_level, v2 is 2% of maxHp per point of n plus 0.5% of maxHp
        // for each of max(n-1,0), max(n-2,0), max(n-3,0) and max(n-4,0), so higher points earn a
        // growing bonus. Example: maxHp 1000 and n 3 give 20*3 + 5*(2+1+0+0) = 75; n 5 gives 100 +
        // 5*(4+3+2+1) = 150.
        float v2 = (0.02f * maxHp * (skillLevel + basic_level) + 0.005f * maxHp * (Math.Max(skillLevel + basic_level - 1,0) + Math.Max(skillLevel + basic_level - 2,0) + Math.Max(skillLevel + basic_level - 3,0) +Math.Max( skillLevel + basic_level - 4,0)));
        // v3 is the v2 formula evaluated at n + 1, the value one level up: each Math.Max argument
        // is one higher than in v2. Example: maxHp 1000 and n 3 give 20*4 + 5*(3+2+1+0) = 110.
        float v3 = (0.02f * maxHp * (skillLevel + basic_level + 1) + 0.005f * maxHp * (Math.Max(skillLevel + basic_level,0) + Math.Max(skillLevel + basic_level - 1,0) + Math.Max(skillLevel + basic_level - 2,0) +Math.Max( skillLevel + basic_level - 3,0)));
        // Fetched on every call, even for skillLevel 0 and 6, but printed only when skillLevel is
        // 1 to 5.
        int cost = COST.GetShootTrainningCost(skillLevel);

        // skillLevel 0 takes a fixed block with no basic_level tiers. Every other value, including
        // negatives and values above 6, goes to the tier ladder and the trailing lines.
        if (skillLevel == 0) {
            // A gangLevel of at least 1 picks entry 1, otherwise entry 2. The rest of the block is
            // the same either way.
            if (gangLevel >= 1) {
                buf += L.CALC_CAMP_SHOOTING_TRAINING_1;
            } else {
                buf += L.CALC_CAMP_SHOOTING_TRAINING_2;
            }
            buf += L.CALC_CAMP_SHOOTING_TRAINING_3;
            buf += L.CALC_CAMP_SHOOTING_TRAINING_4;
            // The int cast truncates toward zero, so a v1 of 20.9 is shown as 20.
            buf += string.Format(L.CALC_CAMP_SHOOTING_TRAINING_5, (int)v1);
            buf += L.CALC_CAMP_SHOOTING_TRAINING_6;
        } else {
            // Level 6 picks its entry by basic_level alone, while each lower level first checks
            // its own gangLevel threshold. A basic_level outside 0 to 3, or a skillLevel outside 1
            // to 6, adds no tier entry but still gets the trailing lines.
            if (skillLevel == 6) {
                if (basic_level == 0) {
                    buf += L.CALC_CAMP_SHOOTING_TRAINING_23;
                }
                if (basic_level == 1) {
                    buf += L.CALC_CAMP_SHOOTING_TRAINING_24;
                }
                if (basic_level == 2) {
                    buf += L.CALC_CAMP_SHOOTING_TRAINING_25;
                }
                if (basic_level == 3) {
                    // Level 6 with basic_level 3 (sum 9) is the only case that uses entry 38.
                    buf += L.CALC_CAMP_SHOOTING_TRAINING_38;
                }
            } else if (skillLevel == 5) {
                // When gangLevel meets the threshold, the entry depends only on the sum skillLevel
                // + basic_level. Sum 1 gives 14, 2 gives 12, 3 gives 10, 4 gives 8, 5 gives 7, 6
                // gives 23, 7 gives 24, 8 gives 25 and 9 gives 38. Example: level 4 with
                // basic_level 1 (sum 5) takes entry 7, the same entry as level 5 with basic_level
                // 0.
                if (gangLevel >= 10) {
                    if (basic_level == 0) {
                        buf += L.CALC_CAMP_SHOOTING_TRAINING_7;
                    }
                    if (basic_level == 1) {
                        buf += L.CALC_CAMP_SHOOTING_TRAINING_23;
                    }
                    if (basic_level == 2) {
                        buf += L.CALC_CAMP_SHOOTING_TRAINING_24;
                    }
                    if (basic_level == 3) {
                        buf += L.CALC_CAMP_SHOOTING_TRAINING_25;
                    }
                } else {
                    // Below the threshold, each skillLevel and basic_level pair has its own entry:
                    // 39 to 42 here, then 9 and 26 to 28 at level 4, 11 and 29 to 31 at level 3,
                    // 13 and 32 to 34 at level 2, and 15 and 35 to 37 at level 1.
                    if (basic_level == 0) {
                        buf += L.CALC_CAMP_SHOOTING_TRAINING_39;
                    }
                    if (basic_level == 1) {
                        buf += L.CALC_CAMP_SHOOTING_TRAINING_40;
                    }
                    if (basic_level == 2) {
                        buf += L.CALC_CAMP_SHOOTING_TRAINING_41;
                    }
                    if (basic_level == 3) {
                        buf += L.CALC_CAMP_SHOOTING_TRAINING_42;
                    }
                }
            } else if (skillLevel == 4) {
                // Level 5 needs gangLevel 10. Below it the threshold steps down by one per level:
                // 5 for level 4, 4 for level 3, 3 for level 2 and 2 for level 1.
                if (gangLevel >= 5) {
                    if (basic_level == 0) {
                        buf += L.CALC_CAMP_SHOOTING_TRAINING_8;
                    }
                    if (basic_level == 1) {
                        buf += L.CALC_CAMP_SHOOTING_TRAINING_7;
                    }
                    if (basic_level == 2) {
                        buf += L.CALC_CAMP_SHOOTING_TRAINING_23;
                    }
                    if (basic_level == 3) {
                        buf += L.CALC_CAMP_SHOOTING_TRAINING_24;
                    }
                } else {
                    if (basic_level == 0) {
                        buf += L.CALC_CAMP_SHOOTING_TRAINING_9;
                    }
                    if (basic_level == 1) {
                        buf += L.CALC_CAMP_SHOOTING_TRAINING_26;
                    }
                    if (basic_level == 2) {
                        buf += L.CALC_CAMP_SHOOTING_TRAINING_27;
                    }
                    if (basic_level == 3) {
                        buf += L.CALC_CAMP_SHOOTING_TRAINING_28;
                    }
                }
            } else if (skillLevel == 3) {
                if (gangLevel >= 4) {
                    if (basic_level == 0) {
                        buf += L.CALC_CAMP_SHOOTING_TRAINING_10;
                    }
                    if (basic_level == 1) {
                        buf += L.CALC_CAMP_SHOOTING_TRAINING_8;
                    }
                    if (basic_level == 2) {
                        buf += L.CALC_CAMP_SHOOTING_TRAINING_7;
                    }
                    if (basic_level == 3) {
                        buf += L.CALC_CAMP_SHOOTING_TRAINING_23;
                    }
                } else {
                    if (basic_level == 0) {
                        buf += L.CALC_CAMP_SHOOTING_TRAINING_11;
                    }
                    if (basic_level == 1) {
                        buf += L.CALC_CAMP_SHOOTING_TRAINING_29;
                    }
                    if (basic_level == 2) {
                        buf += L.CALC_CAMP_SHOOTING_TRAINING_30;
                    }
                    if (basic_level == 3) {
                        buf += L.CALC_CAMP_SHOOTING_TRAINING_31;
                    }
                }
            } else if (skillLevel == 2) {
                // Any sum-based entry here lines up with the level above. Example: level 2 with
                // basic_level 2 (sum 4) takes entry 8, as does level 4 with basic_level 0.
                if (gangLevel >= 3) {
                    if (basic_level == 0) {
                        buf += L.CALC_CAMP_SHOOTING_TRAINING_12;
                    }
                    if (basic_level == 1) {
                        buf += L.CALC_CAMP_SHOOTING_TRAINING_10;
                    }
                    if (basic_level == 2) {
                        buf += L.CALC_CAMP_SHOOTING_TRAINING_8;
                    }
                    if (basic_level == 3) {
                        buf += L.CALC_CAMP_SHOOTING_TRAINING_7;
                    }
                } else {
                    if (basic_level == 0) {
                        buf += L.CALC_CAMP_SHOOTING_TRAINING_13;
                    }
                    if (basic_level == 1) {
                        buf += L.CALC_CAMP_SHOOTING_TRAINING_32;
                    }
                    if (basic_level == 2) {
                        buf += L.CALC_CAMP_SHOOTING_TRAINING_33;
                    }
                    if (basic_level == 3) {
                        buf += L.CALC_CAMP_SHOOTING_TRAINING_34;
                    }
                }
            } else if (skillLevel == 1) {
                if (gangLevel >= 2) {
                    if (basic_level == 0) {
                        buf += L.CALC_CAMP_SHOOTING_TRAINING_14;
                    }
                    if (basic_level == 1) {
                        buf += L.CALC_CAMP_SHOOTING_TRAINING_12;
                    }
                    if (basic_level == 2) {
                        buf += L.CALC_CAMP_SHOOTING_TRAINING_10;
                    }
                    if (basic_level == 3) {
                        buf += L.CALC_CAMP_SHOOTING_TRAINING_8;
                    }
                } else {
                    if (basic_level == 0) {
                        buf += L.CALC_CAMP_SHOOTING_TRAINING_15;
                    }
                    if (basic_level == 1) {
                        buf += L.CALC_CAMP_SHOOTING_TRAINING_35;
                    }
                    if (basic_level == 2) {
                        buf += L.CALC_CAMP_SHOOTING_TRAINING_36;
                    }
                    if (basic_level == 3) {
                        buf += L.CALC_CAMP_SHOOTING_TRAINING_37;
                    }
                }
            }
            // Trailing lines for every nonzero skillLevel. Entry 16 always comes first; the cost,
            // current value, next value and entry 22 follow under the conditions below.
            buf += L.CALC_CAMP_SHOOTING_TRAINING_16;
            // Level 6 skips this cost line and the next-level line further down; levels 1 to 5
            // show both.
            if (skillLevel <= 5) {
                buf += string.Format(L.CALC_CAMP_SHOOTING_TRAINING_17, cost);
            }
            // A sum of 5 or more uses entry 18 with v2 followed by entry 19, and a smaller sum
            // uses entry 20 with v2. Example: skillLevel 3 and basic_level 2 give sum 5, which
            // takes entries 18 and 19.
            if (skillLevel + basic_level >= 5) {
                buf += string.Format(L.CALC_CAMP_SHOOTING_TRAINING_18, (int)v2);
                buf += L.CALC_CAMP_SHOOTING_TRAINING_19;
            } else {
                buf += string.Format(L.CALC_CAMP_SHOOTING_TRAINING_20, (int)v2);
            }
            if (skillLevel <= 5) {
                // The first argument is the next sum, one above skillLevel + basic_level, and it
                // is paired with v3 computed for that same sum.
                buf += string.Format(L.CALC_CAMP_SHOOTING_TRAINING_21, skillLevel + basic_level + 1, (int)v3);
            }
            // Entry 22 appears only for sums up to 4, which is exactly the case where entry 20 was
            // used above.
            if (skillLevel + basic_level <= 4) {
                buf += L.CALC_CAMP_SHOOTING_TRAINING_22;
            }
        }
        // The built string is returned typed as object.
        return buf;
    }
    /// <summary>
    /// Returns a cost from a six-by-six table, boxed as object, or 0 when skillId is above 6 or
    /// skillLevel is 6 or more. skillId 1 to 6 selects dictionary keys 0 to 5, and skillLevel
    /// indexes that row from 0. Example: skillId 3 with skillLevel 2 reads key 2, index 2, giving
    /// 8000.
    /// </summary>
    private static object CALC_CAMP_SKILL_COST(int skillId, int skillLevel) {
        // The table is rebuilt on every call. Rows are keyed 0 to 5, and each row holds six costs
        // for skillLevel 0 to 5.
        Dictionary<int, int[]> cost = new Dictionary<int, int[]>();
        // Keys 0 and 1 carry identical rows, so skillId 1 and 2 cost the same at every level.
        cost.Add(0, new int[] { 1000, 2000, 4000, 8000, 20000, 32000 });
        cost.Add(1, new int[] { 1000, 2000, 4000, 8000, 20000, 32000 });
        cost.Add(2, new int[] { 2000, 4000, 8000, 20000, 40000, 60000 });
        cost.Add(3, new int[] { 4000, 8000, 20000, 40000, 60000, 80000 });
        cost.Add(4, new int[] { 8000, 20000, 40000, 60000, 80000, 100000 });
        cost.Add(5, new int[] { 20000, 40000, 60000, 80000, 120000, 160000 });
        // Only the upper bounds are checked here. The lookup expects skillId of at least 1 and a
        // non-negative skillLevel, because key skillId - 1 must exist and the index must fall
        // inside the six-entry row.
        if (skillId <= 6 && skillLevel < 6) {
            return cost[skillId - 1][skillLevel];
        }
        // An id above 6 or a level above the table falls through to 0, returned as object just
        // like a table cost.
        return 0;
    }
    /// <summary>
    /// Builds the speed training text with the same layout, HP formulas and trailing lines as the
    /// shooting method. It uses its own L entries, its COST lookup and higher gangLevel thresholds.
    /// </summary>
    private static object CALC_CAMP_SPEED_TRAINING(int gangLevel, int skillId, int skillLevel, int basic_level) {
        int level = Logic.ME.user.QueryAttrib("level");
        int maxHp = Formula<int>("CALC_LEVEL_MAX_HP", level);
        string buf = string.Empty;
        // Uses the same 2% and 0.5% coefficients as the shooting method, so equal maxHp and sums
        // give equal numbers. Example: maxHp 1000 gives a v1 of 20.
        float v1 = (0.02f * maxHp);
        float v2 = (0.02f * maxHp * (skillLevel + basic_level) + 0.005f * maxHp * (Math.Max(skillLevel + basic_level-1,0) + Math.Max(skillLevel + basic_level - 2,0) + Math.Max(skillLevel + basic_level - 3,0) +Math.Max( skillLevel + basic_level - 4,0)));
        float v3 = (0.02f * maxHp * (skillLevel + basic_level + 1) + 0.005f * maxHp * (Math.Max(skillLevel + basic_level,0) + Math.Max(skillLevel + basic_level-1,0) + Math.Max(skillLevel + basic_level - 2,0) +Math.Max( skillLevel + basic_level - 3,0)));
        // Read through GetSpeedTrainningCost and shown only for skillLevel 1 to 5.
        int cost = COST.GetSpeedTrainningCost(skillLevel);

        if (skillLevel == 0) {
            // Speed needs gangLevel 5 for level 0. The strict comparisons below mean at least 6,
            // 7, 8, 9 and 10 for levels 1 to 5.
            if (gangLevel >= 5) {
                buf += L.CALC_CAMP_SPEED_TRAINING_1;
            } else {
                buf += L.CALC_CAMP_SPEED_TRAINING_2;
            }
            buf += L.CALC_CAMP_SPEED_TRAINING_3;
            buf += L.CALC_CAMP_SPEED_TRAINING_4;
            buf += string.Format(L.CALC_CAMP_SPEED_TRAINING_5, (int)v1);
            buf += L.CALC_CAMP_SPEED_TRAINING_6;
        } else {
            // The tier ladder maps entries exactly as in the shooting method, with the same
            // sum-based entries above the threshold and the same per-pair entries below it.
            if (skillLevel == 6) {
                if (basic_level == 0) {
                    buf += L.CALC_CAMP_SPEED_TRAINING_23;
                }
                if (basic_level == 1) {
                    buf += L.CALC_CAMP_SPEED_TRAINING_24;
                }
                if (basic_level == 2) {
                    buf += L.CALC_CAMP_SPEED_TRAINING_25;
                }
                if (basic_level == 3) {
                    buf += L.CALC_CAMP_SPEED_TRAINING_38;
                }
            } else if (skillLevel == 5) {
                // For integers, gangLevel > 9 equals gangLevel >= 10, so level 5 needs 10 here as
                // in the shooting method.
                if (gangLevel > 9) {
                    if (basic_level == 0) {
                        buf += L.CALC_CAMP_SPEED_TRAINING_7;
                    }
                    if (basic_level == 1) {
                        buf += L.CALC_CAMP_SPEED_TRAINING_23;
                    }
                    if (basic_level == 2) {
                        buf += L.CALC_CAMP_SPEED_TRAINING_24;
                    }
                    if (basic_level == 3) {
                        buf += L.CALC_CAMP_SPEED_TRAINING_25;
                    }
                } else {
                    if (basic_level == 0) {
                        buf += L.CALC_CAMP_SPEED_TRAINING_39;
                    }
                    if (basic_level == 1) {
                        buf += L.CALC_CAMP_SPEED_TRAINING_40;
                    }
                    if (basic_level == 2) {
                        buf += L.CALC_CAMP_SPEED_TRAINING_41;
                    }
                    if (basic_level == 3) {
                        buf += L.CALC_CAMP_SPEED_TRAINING_42;
                    }
                }
            } else if (skillLevel == 4) {
                // From here the threshold drops by one per level: more than 8 for level 4, 7 for
                // level 3, 6 for level 2 and 5 for level 1.
                if (gangLevel > 8) {
                    if (basic_level == 0) {
                        buf += L.CALC_CAMP_SPEED_TRAINING_8;
                    }
                    if (basic_level == 1) {
                        buf += L.CALC_CAMP_SPEED_TRAINING_7;
                    }
                    if (basic_level == 2) {
                        buf += L.CALC_CAMP_SPEED_TRAINING_23;
                    }
                    if (basic_level == 3) {
                        buf += L.CALC_CAMP_SPEED_TRAINING_24;
                    }
                } else {
                    if (basic_level == 0) {
                        buf += L.CALC_CAMP_SPEED_TRAINING_9;
                    }
                    if (basic_level == 1) {
                        buf += L.CALC_CAMP_SPEED_TRAINING_26;
                    }
                    if (basic_level == 2) {
                        buf += L.CALC_CAMP_SPEED_TRAINING_27;
                    }
                    if (basic_level == 3) {
                        buf += L.CALC_CAMP_SPEED_TRAINING_28;
                    }
                }
            } else if (skillLevel == 3) {
                if (gangLevel > 7) {
                    if (basic_level == 0) {
                        buf += L.CALC_CAMP_SPEED_TRAINING_10;
                    }
                    if (basic_level == 1) {
                        buf += L.CALC_CAMP_SPEED_TRAINING_8;
                    }
                    if (basic_level == 2) {
                        buf += L.CALC_CAMP_SPEED_TRAINING_7;
                    }
                    if (basic_level == 3) {
                        buf += L.CALC_CAMP_SPEED_TRAINING_23;
                    }
                } else {
                    if (basic_level == 0) {
                        buf += L.CALC_CAMP_SPEED_TRAINING_11;
                    }
                    if (basic_level == 1) {
                        buf += L.CALC_CAMP_SPEED_TRAINING_29;
                    }
                    if (basic_level == 2) {
                        buf += L.CALC_CAMP_SPEED_TRAINING_30;
                    }
                    if (basic_level == 3) {
                        buf += L.CALC_CAMP_SPEED_TRAINING_31;
                    }
                }
            } else if (skillLevel == 2) {
                if (gangLevel > 6) {
                    if (basic_level == 0) {
                        buf += L.CALC_CAMP_SPEED_TRAINING_12;
                    }
                    if (basic_level == 1) {
                        buf += L.CALC_CAMP_SPEED_TRAINING_10;
                    }
                    if (basic_level == 2) {
                        buf += L.CALC_CAMP_SPEED_TRAINING_8;
                    }
                    if (basic_level == 3) {
                        buf += L.CALC_CAMP_SPEED_TRAINING_7;
                    }
                } else {
                    if (basic_level == 0) {
                        buf += L.CALC_CAMP_SPEED_TRAINING_13;
                    }
                    if (basic_level == 1) {
                        buf += L.CALC_CAMP_SPEED_TRAINING_32;
                    }
                    if (basic_level == 2) {
                        buf += L.CALC_CAMP_SPEED_TRAINING_33;
                    }
                    if (basic_level == 3) {
                        buf += L.CALC_CAMP_SPEED_TRAINING_34;
                    }
                }
            } else if (skillLevel == 1) {
                if (gangLevel > 5) {
                    if (basic_level == 0) {
                        buf += L.CALC_CAMP_SPEED_TRAINING_14;
                    }
                    if (basic_level == 1) {
                        buf += L.CALC_CAMP_SPEED_TRAINING_12;
                    }
                    if (basic_level == 2) {
                        buf += L.CALC_CAMP_SPEED_TRAINING_10;
                    }
                    if (basic_level == 3) {
                        buf += L.CALC_CAMP_SPEED_TRAINING_8;
                    }
                } else {
                    if (basic_level == 0) {
                        buf += L.CALC_CAMP_SPEED_TRAINING_15;
                    }
                    if (basic_level == 1) {
                        buf += L.CALC_CAMP_SPEED_TRAINING_35;
                    }
                    if (basic_level == 2) {
                        buf += L.CALC_CAMP_SPEED_TRAINING_36;
                    }
                    if (basic_level == 3) {
                        buf += L.CALC_CAMP_SPEED_TRAINING_37;
                    }
                }
            }
            // The trailing lines follow the same conditions as in the shooting method, keyed on
            // skillLevel and on the sum with basic_level.
            buf += L.CALC_CAMP_SPEED_TRAINING_16;
            if (skillLevel <= 5) {
                buf += string.Format(L.CALC_CAMP_SPEED_TRAINING_17, cost);
            }
            // Example: skillLevel 2 with basic_level 2 gives sum 4, so entry 20 is shown with v2,
            // and entries 21 and 22 both appear below.
            if (skillLevel + basic_level >= 5) {
                buf += string.Format(L.CALC_CAMP_SPEED_TRAINING_18, (int)v2);
                buf += L.CALC_CAMP_SPEED_TRAINING_19;
            } else {
                buf += string.Format(L.CALC_CAMP_SPEED_TRAINING_20, (int)v2);
            }
            if (skillLevel <= 5) {
                buf += string.Format(L.CALC_CAMP_SPEED_TRAINING_21, skillLevel + basic_level + 1, (int)v3);
            }
            if (skillLevel + basic_level <= 4) {
                buf += L.CALC_CAMP_SPEED_TRAINING_22;
            }
        }
        return buf;
    }
    /// <summary>
    /// Builds the through training text in the shared layout, with smaller HP coefficients and its
    /// own gangLevel thresholds.
    /// </summary>
    private static object CALC_CAMP_THROUGH_TRAINING(int gangLevel, int skillId, int skillLevel, int basic_level) {
        int level = Logic.ME.user.QueryAttrib("level");
        int maxHp = Formula<int>("CALC_LEVEL_MAX_HP", level);
        string buf = string.Empty;
        // v1 is 1.2% of maxHp here instead of 2%. Example: maxHp 1000 gives 12.
        float v1 = (0.012f * maxHp);
        // The per-point rate is 1.2% and the bonus rate is 0.4%. Example: maxHp 1000 and n 3 give
        // 12*3 + 4*(2+1+0+0) = 48.
        float v2 = (0.012f * maxHp * (skillLevel + basic_level) + 0.004f * maxHp * (Math.Max(skillLevel + basic_level-1,0) + Math.Max(skillLevel + basic_level - 2,0) + Math.Max(skillLevel + basic_level - 3,0) +Math.Max( skillLevel + basic_level - 4,0)));
        // Example: maxHp 1000 and n 3 give v3 = 12*4 + 4*(3+2+1+0) = 72, the value at sum 4.
        float v3 = (0.012f * maxHp * (skillLevel + basic_level + 1) + 0.004f * maxHp * (Math.Max(skillLevel + basic_level,0) + Math.Max(skillLevel + basic_level-1,0) + Math.Max(skillLevel + basic_level - 2,0) +Math.Max( skillLevel + basic_level - 3,0)));
        int cost = COST.GetThroughTrainningCost(skillLevel);

        if (skillLevel == 0) {
            // Through needs gangLevel 2 for level 0. The strict comparisons below mean at least 3,
            // 4, 5 and 6 for levels 1 to 4, while level 5 needs 10 as in the other two methods.
            if (gangLevel >= 2) {
                buf += L.CALC_CAMP_THROUGH_TRAINING_1;
            } else {
                buf += L.CALC_CAMP_THROUGH_TRAINING_2;
            }
            buf += L.CALC_CAMP_THROUGH_TRAINING_3;
            buf += L.CALC_CAMP_THROUGH_TRAINING_4;
            buf += string.Format(L.CALC_CAMP_THROUGH_TRAINING_5, (int)v1);
            buf += L.CALC_CAMP_THROUGH_TRAINING_6;
        } else {
            // Level 6 picks entry 23, 24, 25 or 38 by basic_level without any gangLevel check,
            // matching the other methods.
            if (skillLevel == 6) {
                if (basic_level == 0) {
                    buf += L.CALC_CAMP_THROUGH_TRAINING_23;
                }
                if (basic_level == 1) {
                    buf += L.CALC_CAMP_THROUGH_TRAINING_24;
                }
                if (basic_level == 2) {
                    buf += L.CALC_CAMP_THROUGH_TRAINING_25;
                }
                if (basic_level == 3) {
                    buf += L.CALC_CAMP_THROUGH_TRAINING_38;
                }
            } else if (skillLevel == 5) {
                if (gangLevel >= 10) {
                    if (basic_level == 0) {
                        buf += L.CALC_CAMP_THROUGH_TRAINING_7;
                    }
                    if (basic_level == 1) {
                        buf += L.CALC_CAMP_THROUGH_TRAINING_23;
                    }
                    if (basic_level == 2) {
                        buf += L.CALC_CAMP_THROUGH_TRAINING_24;
                    }
                    if (basic_level == 3) {
                        buf += L.CALC_CAMP_THROUGH_TRAINING_25;
                    }
                } else {
                    if (basic_level == 0) {
                        buf += L.CALC_CAMP_THROUGH_TRAINING_39;
                    }
                    if (basic_level == 1) {
                        buf += L.CALC_CAMP_THROUGH_TRAINING_40;
                    }
                    if (basic_level == 2) {
                        buf += L.CALC_CAMP_THROUGH_TRAINING_41;
                    }
                    if (basic_level == 3) {
                        buf += L.CALC_CAMP_THROUGH_TRAINING_42;
                    }
                }
            } else if (skillLevel == 4) {
                // gangLevel > 5 means at least 6. This is one more than the shooting method asks
                // at level 4 and three less than the speed method.
                if (gangLevel > 5) {
                    if (basic_level == 0) {
                        buf += L.CALC_CAMP_THROUGH_TRAINING_8;
                    }
                    if (basic_level == 1) {
                        buf += L.CALC_CAMP_THROUGH_TRAINING_7;
                    }
                    if (basic_level == 2) {
                        buf += L.CALC_CAMP_THROUGH_TRAINING_23;
                    }
                    if (basic_level == 3) {
                        buf += L.CALC_CAMP_THROUGH_TRAINING_24;
                    }
                } else {
                    if (basic_level == 0) {
                        buf += L.CALC_CAMP_THROUGH_TRAINING_9;
                    }
                    if (basic_level == 1) {
                        buf += L.CALC_CAMP_THROUGH_TRAINING_26;
                    }
                    if (basic_level == 2) {
                        buf += L.CALC_CAMP_THROUGH_TRAINING_27;
                    }
                    if (basic_level == 3) {
                        buf += L.CALC_CAMP_THROUGH_TRAINING_28;
                    }
                }
            } else if (skillLevel == 3) {
                if (gangLevel > 4) {
                    if (basic_level == 0) {
                        buf += L.CALC_CAMP_THROUGH_TRAINING_10;
                    }
                    if (basic_level == 1) {
                        buf += L.CALC_CAMP_THROUGH_TRAINING_8;
                    }
                    if (basic_level == 2) {
                        buf += L.CALC_CAMP_THROUGH_TRAINING_7;
                    }
                    if (basic_level == 3) {
                        buf += L.CALC_CAMP_THROUGH_TRAINING_23;
                    }
                } else {
                    if (basic_level == 0) {
                        buf += L.CALC_CAMP_THROUGH_TRAINING_11;
                    }
                    if (basic_level == 1) {
                        buf += L.CALC_CAMP_THROUGH_TRAINING_29;
                    }
                    if (basic_level == 2) {
                        buf += L.CALC_CAMP_THROUGH_TRAINING_30;
                    }
                    if (basic_level == 3) {
                        buf += L.CALC_CAMP_THROUGH_TRAINING_31;
                    }
                }
            } else if (skillLevel == 2) {
                if (gangLevel > 3) {
                    if (basic_level == 0) {
                        buf += L.CALC_CAMP_THROUGH_TRAINING_12;
                    }
                    if (basic_level == 1) {
                        buf += L.CALC_CAMP_THROUGH_TRAINING_10;
                    }
                    if (basic_level == 2) {
                        buf += L.CALC_CAMP_THROUGH_TRAINING_8;
                    }
                    if (basic_level == 3) {
                        buf += L.CALC_CAMP_THROUGH_TRAINING_7;
                    }
                } else {
                    if (basic_level == 0) {
                        buf += L.CALC_CAMP_THROUGH_TRAINING_13;
                    }
                    if (basic_level == 1) {
                        buf += L.CALC_CAMP_THROUGH_TRAINING_32;
                    }
                    if (basic_level == 2) {
                        buf += L.CALC_CAMP_THROUGH_TRAINING_33;
                    }
                    if (basic_level == 3) {
                        buf += L.CALC_CAMP_THROUGH_TRAINING_34;
                    }
                }
            } else if (skillLevel == 1) {
                if (gangLevel > 2) {
                    if (basic_level == 0) {
                        buf += L.CALC_CAMP_THROUGH_TRAINING_14;
                    }
                    if (basic_level == 1) {
                        buf += L.CALC_CAMP_THROUGH_TRAINING_12;
                    }
                    if (basic_level == 2) {
                        buf += L.CALC_CAMP_THROUGH_TRAINING_10;
                    }
                    if (basic_level == 3) {
                        buf += L.CALC_CAMP_THROUGH_TRAINING_8;
                    }
                } else {
                    if (basic_level == 0) {
                        buf += L.CALC_CAMP_THROUGH_TRAINING_15;
                    }
                    if (basic_level == 1) {
                        buf += L.CALC_CAMP_THROUGH_TRAINING_35;
                    }
                    if (basic_level == 2) {
                        buf += L.CALC_CAMP_THROUGH_TRAINING_36;
                    }
                    if (basic_level == 3) {
                        buf += L.CALC_CAMP_THROUGH_TRAINING_37;
                    }
                }
            }
            // Entry 16 comes first. The cost and next-level lines appear only up to level 5, and
            // the choice between entries 18 and 19 or entry 20, and whether entry 22 appears,
            // depends on whether the sum reaches 5.
            buf += L.CALC_CAMP_THROUGH_TRAINING_16;
            if (skillLevel <= 5) {
                buf += string.Format(L.CALC_CAMP_THROUGH_TRAINING_17, cost);
            }
            if (skillLevel + basic_level >= 5) {
                buf += string.Format(L.CALC_CAMP_THROUGH_TRAINING_18, (int)v2);
                buf += L.CALC_CAMP_THROUGH_TRAINING_19;
            } else {
                buf += string.Format(L.CALC_CAMP_THROUGH_TRAINING_20, (int)v2);
            }
            if (skillLevel <= 5) {
                // Example: skillLevel 5 with basic_level 3 gives sum 8, so entries 18 and 19 show
                // v2, entry 21 shows 9 with v3, and entry 22 is left out.
                buf += string.Format(L.CALC_CAMP_THROUGH_TRAINING_21, skillLevel + basic_level + 1, (int)v3);
            }
            if (skillLevel + basic_level <= 4) {
                buf += L.CALC_CAMP_THROUGH_TRAINING_22;
            }
        }
        // Returns the text typed as object, like the other two training methods.
        return buf;
    }
}
