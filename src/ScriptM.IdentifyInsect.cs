/*
 * Computes values for named script formulas: per-level skill property lists, identification colour
 * bonuses, gold costs and max-value checks for equipment, pet recast costs, insect skill property
 * pairs and an insect talent description list. Every method is static and returns a boxed int, a
 * boxed bool or an LPCValue array. CALC_IDENTIFY_EQUIP_COST combines the level and colour cost
 * helpers. CALC_IDENTIFY_MAX_VALUE feeds the item's required level into CALC_IDENTIFY_EQUIP_COLOR.
 * The insect skill methods scale level-based rates by a max-HP figure fetched through
 * Formula<int>. No state is kept between calls.
 */
using System;
using System.Collections.Generic;
using Logic;
using Logic.LPC;

/// 脚本元件
public partial class ScriptM {
    // 诅咒冰晶炮 VALUE_CALC: skill_level=natural
    static object CALC_ICE_SHOOTER_PROP(int skill_level) {
        // Builds an array of mappings. Each mapping has a "level" at which an entry applies and a
        // "prop" array holding an id followed by either a value or "?" when skill_level has not
        // reached that level. opt1 holds one pending five-element entry, which is either inserted
        // after later entries or dropped. Traced: skill_level 5 gives levels 1,6,10,11,15,16,20;
        // 12 gives 1,6,11,10,15,16,20; 15 gives 1,6,11,15,16,20; 17 gives 1,6,11,16,15,20; 20 or
        // more gives 1,6,11,16,20.
        LPCValue opt1 = null;

        LPCValue result = LPCValueFactory.CreateArray();
        // arr is the array view of result, so every append through arr fills the value that is
        // returned at the end.
        LPCArray arr = result.AsArray;

        // 技能1
        LPCValue opt_1 = LPCValueFactory.CreateArray();
        // Each entry gets a freshly created array and mapping, so rebinding opt_1 and opt_2 below
        // leaves entries already added untouched.
        LPCValue opt_2 = LPCValueFactory.CreateMapping();
        opt_1.AsArray.Add(LPCValueFactory.Create(25));
        if (skill_level > 0) {
            // The value grows by 50 per skill level from level 1, e.g. skill_level 4 gives 200; at
            // 0 or below the entry shows "?" instead.
            opt_1.AsArray.Add(LPCValueFactory.Create((skill_level) * 50));
        } else {
            opt_1.AsArray.Add(LPCValueFactory.Create("?"));
        }
        opt_2.AsMapping.Add("level", LPCValueFactory.Create(1));
        opt_2.AsMapping.Add("prop", opt_1);
        arr.Add(opt_2);

        // 技能2
        opt_1 = LPCValueFactory.CreateArray();
        opt_2 = LPCValueFactory.CreateMapping();
        opt_1.AsArray.Add(LPCValueFactory.Create(2865));
        if (skill_level > 5) {
            // Counts only levels beyond 5: skill_level 8 gives (8-5)*30 = 90, while 5 or less
            // shows "?".
            opt_1.AsArray.Add(LPCValueFactory.Create((skill_level - 5) * 30));
        } else {
            opt_1.AsArray.Add(LPCValueFactory.Create("?"));
        }
        opt_2.AsMapping.Add("level", LPCValueFactory.Create(6));
        opt_2.AsMapping.Add("prop", opt_1);
        arr.Add(opt_2);

        // 技能3
        opt_1 = LPCValueFactory.CreateArray();
        opt_2 = LPCValueFactory.CreateMapping();
        opt_1.AsArray.Add(LPCValueFactory.Create(4693));
        opt_1.AsArray.Add(LPCValueFactory.Create(200));
        opt_1.AsArray.Add(LPCValueFactory.Create(22104));
        opt_1.AsArray.Add(LPCValueFactory.Create(1));
        opt_1.AsArray.Add(LPCValueFactory.Create(1));
        opt_2.AsMapping.Add("level", LPCValueFactory.Create(10));
        opt_2.AsMapping.Add("prop", opt_1);
        // This entry is not appended yet; it stays pending in opt1 until a check below places it
        // or the next held entry overwrites it.
        opt1 = opt_2;

        // 技能4
        if (skill_level < 11 && opt1 != null) {
            arr.Add(opt1);
            opt1 = null;
        }
        opt_1 = LPCValueFactory.CreateArray();
        opt_2 = LPCValueFactory.CreateMapping();
        opt_1.AsArray.Add(LPCValueFactory.Create(495));
        if (skill_level > 10) {
            // Counts levels beyond 10, e.g. skill_level 12 gives (12-10)*30 = 60.
            opt_1.AsArray.Add(LPCValueFactory.Create((skill_level - 10) * 30));
        } else {
            opt_1.AsArray.Add(LPCValueFactory.Create("?"));
        }
        opt_2.AsMapping.Add("level", LPCValueFactory.Create(11));
        opt_2.AsMapping.Add("prop", opt_1);
        arr.Add(opt_2);

        // 神化等级，次数加1
        if (skill_level < 15 && opt1 != null) {
            arr.Add(opt1);
            opt1 = null;
        }
        opt_1 = LPCValueFactory.CreateArray();
        opt_2 = LPCValueFactory.CreateMapping();
        opt_1.AsArray.Add(LPCValueFactory.Create(4693));
        opt_1.AsArray.Add(LPCValueFactory.Create(200));
        opt_1.AsArray.Add(LPCValueFactory.Create(22104));
        opt_1.AsArray.Add(LPCValueFactory.Create(1));
        opt_1.AsArray.Add(LPCValueFactory.Create(2));
        opt_2.AsMapping.Add("level", LPCValueFactory.Create(15));
        opt_2.AsMapping.Add("prop", opt_1);
        // Same sequence as the level-10 entry except the last element is 2; this one now becomes
        // the pending entry.
        opt1 = opt_2;

        // 技能5
        if (skill_level < 16 && opt1 != null) {
            arr.Add(opt1);
            opt1 = null;
        }
        opt_1 = LPCValueFactory.CreateArray();
        opt_2 = LPCValueFactory.CreateMapping();
        opt_1.AsArray.Add(LPCValueFactory.Create(2773));
        if (skill_level > 15) {
            opt_1.AsArray.Add(LPCValueFactory.Create((skill_level - 15) * 50));
        } else {
            opt_1.AsArray.Add(LPCValueFactory.Create("?"));
        }
        opt_2.AsMapping.Add("level", LPCValueFactory.Create(16));
        opt_2.AsMapping.Add("prop", opt_1);
        arr.Add(opt_2);

        // 神化等级，次数加1
        if (skill_level < 20 && opt1 != null) {
            arr.Add(opt1);
            opt1 = null;
        }
        opt_1 = LPCValueFactory.CreateArray();
        opt_2 = LPCValueFactory.CreateMapping();
        opt_1.AsArray.Add(LPCValueFactory.Create(4693));
        opt_1.AsArray.Add(LPCValueFactory.Create(200));
        opt_1.AsArray.Add(LPCValueFactory.Create(22104));
        opt_1.AsArray.Add(LPCValueFactory.Create(1));
        opt_1.AsArray.Add(LPCValueFactory.Create(3));
        opt_2.AsMapping.Add("level", LPCValueFactory.Create(20));
        opt_2.AsMapping.Add("prop", opt_1);
        // Unlike the level-10 and level-15 entries, this one is appended immediately, so every
        // result ends with the level-20 entry.
        arr.Add(opt_2);

        return result;
    }
#region 鉴定装备概率计算
    // 计算鉴定装备的颜色加成 VALUE_CALC: name=EQUIP,level=nature
    static object CALC_IDENTIFY_EQUIP_COLOR(Property equip, int level) {
        // Returns a percentage bonus chosen by the item's "color" and the level band: level 1,
        // then bands of ten up to 111-120. Orange and fire share a value. White, any other colour,
        // and levels below 1 or above 120 give 0. Example: level 35 with golden falls in 31-40 and
        // returns 40.
        int color = equip.Query<int>("color");
        int bonus = 0;
        // 1
        if (level == 1) {
            // Level 1 gives blue, golden and green the same 5, unlike every later band.
            switch (color) {
            case COLOR_CODE.white:
                break;
            case COLOR_CODE.blue:
                bonus += 5;
                break;
            case COLOR_CODE.golden:
                bonus += 5;
                break;
            case COLOR_CODE.green:
                bonus += 5;
                break;
            case COLOR_CODE.orange:
            case COLOR_CODE.fire:
                bonus += 10;
                break;
            default:
                break;
            }
        }

        // 1-10
        else if (level > 1 && level <= 10) {
            // Covers levels 2 to 10, since level 1 takes the branch above.
            switch (color) {
            case COLOR_CODE.white:
                break;
            case COLOR_CODE.blue:
                bonus += 5;
                break;
            case COLOR_CODE.golden:
                bonus += 10;
                break;
            case COLOR_CODE.green:
                bonus += 15;
                break;
            case COLOR_CODE.orange:
            case COLOR_CODE.fire:
                bonus += 20;
                break;
            default:
                break;
            }
        }

        // 10-20
        else if (level > 10 && level <= 20) {
            switch (color) {
            case COLOR_CODE.white:
                break;
            case COLOR_CODE.blue:
                bonus += 10;
                break;
            case COLOR_CODE.golden:
                bonus += 20;
                break;
            case COLOR_CODE.green:
                bonus += 25;
                break;
            case COLOR_CODE.orange:
            case COLOR_CODE.fire:
                bonus += 30;
                break;
            default:
                break;
            }
        }

        // 20-30
        else if (level > 20 && level <= 30) {
            switch (color) {
            case COLOR_CODE.white:
                break;
            case COLOR_CODE.blue:
                bonus += 20;
                break;
            case COLOR_CODE.golden:
                bonus += 30;
                break;
            case COLOR_CODE.green:
                bonus += 35;
                break;
            case COLOR_CODE.orange:
            case COLOR_CODE.fire:
                bonus += 40;
                break;
            default:
                break;
            }
        }

        // 30-40
        else if (level > 30 && level <= 40) {
            switch (color) {
            case COLOR_CODE.white:
                break;
            case COLOR_CODE.blue:
                bonus += 30;
                break;
            case COLOR_CODE.golden:
                bonus += 40;
                break;
            case COLOR_CODE.green:
                bonus += 50;
                break;
            case COLOR_CODE.orange:
            case COLOR_CODE.fire:
                bonus += 60;
                break;
            default:
                break;
            }
        }

        // 40-50
        else if (level > 40 && level <= 50) {
            switch (color) {
            case COLOR_CODE.white:
                break;
            case COLOR_CODE.blue:
                bonus += 40;
                break;
            case COLOR_CODE.golden:
                bonus += 60;
                break;
            case COLOR_CODE.green:
                bonus += 70;
                break;
            case COLOR_CODE.orange:
            case COLOR_CODE.fire:
                bonus += 80;
                break;
            default:
                break;
            }
        }

        // 50-60
        else if (level > 50 && level <= 60) {
            switch (color) {
            case COLOR_CODE.white:
                break;
            case COLOR_CODE.blue:
                bonus += 60;
                break;
            case COLOR_CODE.golden:
                bonus += 80;
                break;
            case COLOR_CODE.green:
                bonus += 90;
                break;
            case COLOR_CODE.orange:
            case COLOR_CODE.fire:
                bonus += 100;
                break;
            default:
                break;
            }
        }

        // 60-70
        else if (level > 60 && level <= 70) {
            switch (color) {
            case COLOR_CODE.white:
                break;
            case COLOR_CODE.blue:
                bonus += 80;
                break;
            case COLOR_CODE.golden:
                bonus += 100;
                break;
            case COLOR_CODE.green:
                bonus += 110;
                break;
            case COLOR_CODE.orange:
            case COLOR_CODE.fire:
                bonus += 120;
                break;
            default:
                break;
            }
        }

        // 70-80
        else if (level > 70 && level <= 80) {
            // From this band upward, green sits 15 above golden and orange/fire 30 above golden;
            // e.g. level 75 gives 100, 120, 135 and 150 for blue, golden, green and orange.
            switch (color) {
            case COLOR_CODE.white:
                break;
            case COLOR_CODE.blue:
                bonus += 100;
                break;
            case COLOR_CODE.golden:
                bonus += 120;
                break;
            case COLOR_CODE.green:
                bonus += 135;
                break;
            case COLOR_CODE.orange:
            case COLOR_CODE.fire:
                bonus += 150;
                break;
            default:
                break;
            }
        }

        // 80-90
        else if (level > 80 && level <= 90) {
            switch (color) {
            case COLOR_CODE.white:
                break;
            case COLOR_CODE.blue:
                bonus += 120;
                break;
            case COLOR_CODE.golden:
                bonus += 150;
                break;
            case COLOR_CODE.green:
                bonus += 165;
                break;
            case COLOR_CODE.orange:
            case COLOR_CODE.fire:
                bonus += 180;
                break;
            default:
                break;
            }
        }

        // 90-100
        else if (level > 90 && level <= 100) {
            switch (color) {
            case COLOR_CODE.white:
                break;
            case COLOR_CODE.blue:
                bonus += 150;
                break;
            case COLOR_CODE.golden:
                bonus += 180;
                break;
            case COLOR_CODE.green:
                bonus += 195;
                break;
            case COLOR_CODE.orange:
            case COLOR_CODE.fire:
                bonus += 210;
                break;
            default:
                break;
            }
        }

        // 100-110
        else if (level > 100 && level <= 110) {
            switch (color) {
            case COLOR_CODE.white:
                break;
            case COLOR_CODE.blue:
                bonus += 180;
                break;
            case COLOR_CODE.golden:
                bonus += 210;
                break;
            case COLOR_CODE.green:
                bonus += 225;
                break;
            case COLOR_CODE.orange:
            case COLOR_CODE.fire:
                bonus += 240;
                break;
            default:
                break;
            }
        }

        // 110-120
        else if (level > 110 && level <= 120) {
            switch (color) {
            case COLOR_CODE.white:
                break;
            case COLOR_CODE.blue:
                bonus += 210;
                break;
            case COLOR_CODE.golden:
                bonus += 240;
                break;
            case COLOR_CODE.green:
                bonus += 255;
                break;
            case COLOR_CODE.orange:
            case COLOR_CODE.fire:
                bonus += 270;
                break;
            default:
                break;
            }
        }
        // The result is a boxed int; callers unbox it with an (int) cast, as
        // CALC_IDENTIFY_MAX_VALUE does.
        return bonus;
    }

    // 计算消耗金币 VALUE_CALC: 
    static object CALC_IDENTIFY_EQUIP_COST_COLOR(Property equip) {
        // Colour factor of the identification gold cost. White and unknown colours give 0, which
        // makes the product in CALC_IDENTIFY_EQUIP_COST 0 for them as well.
        int color = equip.Query<int>("color");
        int color_bonus = 0;
        switch (color) {
        case COLOR_CODE.white:
            break;
        case COLOR_CODE.blue:
            color_bonus += 30;
            break;
        case COLOR_CODE.golden:
            color_bonus += 45;
            break;
        case COLOR_CODE.green:
            color_bonus += 50;
            break;
        case COLOR_CODE.orange:
        case COLOR_CODE.fire:
            color_bonus += 60;
            break;
        default:
            break;
        }
        return color_bonus;
    }
    static object CALC_IDENTIFY_EQUIP_COST_LEVEL(Property equip) {
        // The required level comes from the description table looked up by class id, not from the
        // item's own properties. A missing "level_request" key throws KeyNotFoundException, and a
        // non-numeric string makes Convert.ToInt32 throw.
        Dictionary<string, string> desc_table = EquipM.GetDescTable(equip.GetClassID());
        int level_request = Convert.ToInt32(desc_table["level_request"]);
        // The step grows by 5 per band up to 41-50, by 10 per band up to 71-80 and by 15 per band
        // after that; e.g. level_request 35 gives 25.
        if (level_request == 1) {
            return 5;
        }
        if (level_request > 1 && level_request <= 10) {
            return 10;
        }
        if (level_request > 10 && level_request <= 20) {
            return 15;
        }
        if (level_request > 20 && level_request <= 30) {
            return 20;
        }
        if (level_request > 30 && level_request <= 40) {
            return 25;
        }
        if (level_request > 40 && level_request <= 50) {
            return 30;
        }
        if (level_request > 50 && level_request <= 60) {
            return 40;
        }
        if (level_request > 60 && level_request <= 70) {
            return 50;
        }
        if (level_request > 70 && level_request <= 80) {
            return 60;
        }
        if (level_request > 80 && level_request <= 90) {
            return 75;
        }
        if (level_request > 90 && level_request <= 100) {
            return 90;
        }
        if (level_request > 100 && level_request <= 110) {
            return 105;
        }
        if (level_request > 110 && level_request <= 120) {
            return 120;
        }

        // Reached for a level_request of 0 or less and for one above 120; both are priced like the
        // top band.
        return 120;
    }
    /// <summary>
    /// Multiplies the colour and level factors into a gold cost for the given index; v is only
    /// tested for null. Traced for golden (45), level_request 35 (25) and bind code "0-0-0": index
    /// 0 gives 45*25*3/4/100 = 8. Index 3 gives 1125*3/2 = 1687, times 3 is 5061, divided by 100 is
    /// 50, which is then rounded to 48.
    /// </summary>
    static object CALC_IDENTIFY_EQUIP_COST(Property equip, int index, LPCValue v) {
        int level_bonus = (int)CALC_IDENTIFY_EQUIP_COST_LEVEL(equip);
        int color_bonus = (int)CALC_IDENTIFY_EQUIP_COST_COLOR(equip);
        int equip_type = equip.Query<int>("equip_type");
        // Only the first element of the bind info is read. The three listed codes get a 1.5x
        // factor: 3/4 instead of 1/2 at index 0, and 3/2 instead of 1 otherwise.
        string[] tbl = EquipM.GetBindInfo(equip_type);
        string b = tbl[0];
        int cost = 0;
        if (index == 0) {
            if (b == "0-0-0" || b == "0-0-2" || b == "0-0-3") {
                // Integer division runs left to right and truncates at each step, so small
                // products shrink fast: 30*5*3 = 450, /4 = 112, /100 = 1.
                cost = color_bonus * level_bonus * 3 / 4 / 100;
            } else {
                cost = color_bonus * level_bonus / 2 / 100;
            }
        } else {
            if (b == "0-0-0" || b == "0-0-2" || b == "0-0-3") {
                cost = color_bonus * level_bonus * 3 / 2 * index / 100;
            } else {
                cost = color_bonus * level_bonus * index / 100;
            }
        }
        // 如果有宝石，进行折扣
        if (v != null) {
            // Halving happens before rounding, so a non-null v turns 50 into 25, which stays under
            // the rounding threshold below.
            cost /= 2;
        }

        // Costs of 30 or more are rounded up to the next multiple of ten, minus 2: 31 becomes 38,
        // 40 becomes 38 and 50 becomes 48.
        if (cost >= 30) {
            cost = (int)(Math.Ceiling(cost / 10.0) * 10) - 2;
        }
        // Index 1 or 2 with a null v returns the rounded cost times 2000; e.g. golden, level 35,
        // "0-0-0", index 1 gives 1687/100 = 16, returned as 32000. A non-null v never gets this
        // multiplier.
        if ((index == 1 || index == 2) && v == null) {
            return cost * 2000;
        }
        return cost;
    }
    // 计算玩家是否能获得最大值属性。
    static object CALC_IDENTIFY_MAX_VALUE(Property equip, LPCValue max, LPCValue prop) {
        // Returns true when the colour-scaled cap from max is no greater than the current value at
        // prop[1]. max must be a mapping with an int "value" and a string "prop". When prop is
        // null or not an array, the current value counts as 0.
        float total = 0;
        Dictionary<string, string> desc_table = EquipM.GetDescTable(equip.GetClassID());
        int level_request = Convert.ToInt32(desc_table["level_request"]);
        int max_value = max.AsMapping["value"].AsInt;
        string name = max.AsMapping["prop"].AsString;
        int prop_value = 0;
        if (prop != null && prop.IsArray) {
            prop_value = prop.AsArray[1].AsInt;
        }
        // The bonus percentage comes from the item's required level, e.g. a green item with
        // level_request 45 gets 70.
        int color = (int)CALC_IDENTIFY_EQUIP_COLOR(equip, level_request);
        // Both branches compare max_value*color/100, computed in integer arithmetic before any
        // float conversion. Example: value 200 and bonus 70 give 140, so a current value of 140 or
        // more returns true.
        if (name == L.GENERATE_IDENTIFY_EQUIP_PROPS_1) {
            total += max_value * color / 100;
            if (total <= prop_value) {
                return true;
            } else {
                return false;
            }
        } else {
            max_value = max_value * color / 100;
            if (max_value <= prop_value) {
                return true;
            } else {
                return false;
            }
        }
    }
#endregion


    // 不朽之王 VALUE_CALC: skill_level=natural
    static object CALC_IMMORTAL_KING_PROP(int skill_level) {
        // Uses the same pending-entry scheme as CALC_ICE_SHOOTER_PROP, with three held entries
        // (levels 10, 15 and 20) and the level-25 entry always appended last. Traced: skill_level
        // 22 drops the level-10 and level-15 entries and yields levels 1,6,11,16,21,20,25; 25 or
        // more yields 1,6,11,16,21,25.
        LPCValue opt1 = null;

        LPCValue result = LPCValueFactory.CreateArray();
        LPCArray arr = result.AsArray;

        // 技能1
        LPCValue opt_1 = LPCValueFactory.CreateArray();
        LPCValue opt_2 = LPCValueFactory.CreateMapping();
        opt_1.AsArray.Add(LPCValueFactory.Create(25));
        if (skill_level > 0) {
            opt_1.AsArray.Add(LPCValueFactory.Create((skill_level) * 30));
        } else {
            opt_1.AsArray.Add(LPCValueFactory.Create("?"));
        }
        opt_2.AsMapping.Add("level", LPCValueFactory.Create(1));
        opt_2.AsMapping.Add("prop", opt_1);
        arr.Add(opt_2);

        // 技能2
        opt_1 = LPCValueFactory.CreateArray();
        opt_2 = LPCValueFactory.CreateMapping();
        opt_1.AsArray.Add(LPCValueFactory.Create(13));
        if (skill_level > 5) {
            opt_1.AsArray.Add(LPCValueFactory.Create((skill_level - 5) * 20));
        } else {
            opt_1.AsArray.Add(LPCValueFactory.Create("?"));
        }
        opt_2.AsMapping.Add("level", LPCValueFactory.Create(6));
        opt_2.AsMapping.Add("prop", opt_1);
        arr.Add(opt_2);

        // 技能3
        opt_1 = LPCValueFactory.CreateArray();
        opt_2 = LPCValueFactory.CreateMapping();
        opt_1.AsArray.Add(LPCValueFactory.Create(4693));
        opt_1.AsArray.Add(LPCValueFactory.Create(200));
        opt_1.AsArray.Add(LPCValueFactory.Create(22226));
        opt_1.AsArray.Add(LPCValueFactory.Create(1));
        opt_1.AsArray.Add(LPCValueFactory.Create(1));
        opt_2.AsMapping.Add("level", LPCValueFactory.Create(10));
        opt_2.AsMapping.Add("prop", opt_1);
        opt1 = opt_2;

        // 技能4
        if (skill_level < 11 && opt1 != null) {
            arr.Add(opt1);
            opt1 = null;
        }
        opt_1 = LPCValueFactory.CreateArray();
        opt_2 = LPCValueFactory.CreateMapping();
        opt_1.AsArray.Add(LPCValueFactory.Create(2772));
        if (skill_level > 10) {
            opt_1.AsArray.Add(LPCValueFactory.Create((skill_level - 10) * 30));
        } else {
            opt_1.AsArray.Add(LPCValueFactory.Create("?"));
        }
        opt_2.AsMapping.Add("level", LPCValueFactory.Create(11));
        opt_2.AsMapping.Add("prop", opt_1);
        arr.Add(opt_2);

        // 神化等级，次数加1
        if (skill_level < 15 && opt1 != null) {
            arr.Add(opt1);
            opt1 = null;
        }
        opt_1 = LPCValueFactory.CreateArray();
        opt_2 = LPCValueFactory.CreateMapping();
        opt_1.AsArray.Add(LPCValueFactory.Create(4693));
        opt_1.AsArray.Add(LPCValueFactory.Create(200));
        opt_1.AsArray.Add(LPCValueFactory.Create(22226));
        opt_1.AsArray.Add(LPCValueFactory.Create(1));
        opt_1.AsArray.Add(LPCValueFactory.Create(2));
        opt_2.AsMapping.Add("level", LPCValueFactory.Create(15));
        opt_2.AsMapping.Add("prop", opt_1);
        opt1 = opt_2;

        // 技能5
        if (skill_level < 16 && opt1 != null) {
            arr.Add(opt1);
            opt1 = null;
        }
        opt_1 = LPCValueFactory.CreateArray();
        opt_2 = LPCValueFactory.CreateMapping();
        opt_1.AsArray.Add(LPCValueFactory.Create(2795));
        if (skill_level > 15) {
            opt_1.AsArray.Add(LPCValueFactory.Create((skill_level - 15) * 30));
        } else {
            opt_1.AsArray.Add(LPCValueFactory.Create("?"));
        }
        opt_2.AsMapping.Add("level", LPCValueFactory.Create(16));
        opt_2.AsMapping.Add("prop", opt_1);
        arr.Add(opt_2);

        // 神化等级，次数加1
        if (skill_level < 20 && opt1 != null) {
            arr.Add(opt1);
            opt1 = null;
        }
        opt_1 = LPCValueFactory.CreateArray();
        opt_2 = LPCValueFactory.CreateMapping();
        opt_1.AsArray.Add(LPCValueFactory.Create(4693));
        opt_1.AsArray.Add(LPCValueFactory.Create(200));
        opt_1.AsArray.Add(LPCValueFactory.Create(22226));
        opt_1.AsArray.Add(LPCValueFactory.Create(1));
        opt_1.AsArray.Add(LPCValueFactory.Create(3));
        opt_2.AsMapping.Add("level", LPCValueFactory.Create(20));
        opt_2.AsMapping.Add("prop", opt_1);
        opt1 = opt_2;

        // 闪避
        if (skill_level < 21 && opt1 != null) {
            arr.Add(opt1);
            opt1 = null;
        }
        opt_1 = LPCValueFactory.CreateArray();
        opt_2 = LPCValueFactory.CreateMapping();
        opt_1.AsArray.Add(LPCValueFactory.Create(559));
        if (skill_level > 20) {
            // Multiplying by 1.0f stores a float rather than an int, e.g. skill_level 23 gives
            // 3.0.
            opt_1.AsArray.Add(LPCValueFactory.Create((skill_level - 20) * 1.0f));
        } else {
            opt_1.AsArray.Add(LPCValueFactory.Create("?"));
        }
        opt_2.AsMapping.Add("level", LPCValueFactory.Create(21));
        opt_2.AsMapping.Add("prop", opt_1);
        arr.Add(opt_2);

        // 神化等级，次数加1
        if (skill_level < 25 && opt1 != null) {
            arr.Add(opt1);
            opt1 = null;
        }
        opt_1 = LPCValueFactory.CreateArray();
        opt_2 = LPCValueFactory.CreateMapping();
        opt_1.AsArray.Add(LPCValueFactory.Create(4693));
        opt_1.AsArray.Add(LPCValueFactory.Create(200));
        opt_1.AsArray.Add(LPCValueFactory.Create(22226));
        opt_1.AsArray.Add(LPCValueFactory.Create(1));
        opt_1.AsArray.Add(LPCValueFactory.Create(4));
        opt_2.AsMapping.Add("level", LPCValueFactory.Create(25));
        opt_2.AsMapping.Add("prop", opt_1);
        // Appended directly, so every result ends with the level-25 entry.
        arr.Add(opt_2);
        return result;
    }


#region 宠物重铸消耗
    // 计算宠物重铸消耗的金币 VALUE_CALC: level=5-100, color=135:144
    static object CALC_INIT_RECRUIT_GEM(int level, int color) {
        // Picks a per-colour cost function from COST by level. The checks are independent ifs, and
        // a colour other than white, blue or golden leaves value at 0.
        int value = 0;
        if (color == COLOR_CODE.white) {
            value = COST.GetWhitePetRefreshCost(level);
        }
        if (color == COLOR_CODE.blue) {
            value = COST.GetBluePetRefreshCost(level);
        }
        if (color == COLOR_CODE.golden) {
            value = COST.GetGoldPetRefreshCost(level);
        }

        return value;
    }
#endregion


#region 蜘蛛技能
    // 蜘蛛 VALUE_CALC: level=1-100
    static object CALC_INSECT_BLADE_SEGMENTS(int level, int user_level) {
        // Returns two [id, amount] arrays. Each amount is the max HP for user_level, taken from
        // the CALC_LEVEL_MAX_HP formula, times a rate that depends on the skill level.
        LPCValue result = LPCValueFactory.CreateArray();
        int user_max_hp = Formula<int>("CALC_LEVEL_MAX_HP", user_level);
        // Clamps level to 0..99, so 100 is treated as 99 and negative levels as 0.
        level = Math.Min(99, Math.Max(0, level));
        // Piecewise rate: each 20-level band adds its own per-level step (0.0015 up to 0.0035),
        // and the last band is capped at 19 levels. Level 50 gives 20*0.0015 + 20*0.0020 +
        // 10*0.0025 = 0.095, and level 99 reaches 0.2465.
        float temp1 = (0.0015f * Math.Min(20, level) +
            0.0020f * Math.Min(20, Math.Max(level - 20, 0)) +
            0.0025f * Math.Min(20, Math.Max(level - 40, 0)) +
            0.0030f * Math.Min(20, Math.Max(level - 60, 0)) +
            0.0035f * Math.Min(19, Math.Max(level - 80, 0)));
        // Uses the same bands with steps at 60% of temp1's; level 50 gives 0.018 + 0.024 + 0.015 =
        // 0.057.
        float temp2 = (0.0009f * Math.Min(20, level) +
            0.0012f * Math.Min(20, Math.Max(level - 20, 0)) +
            0.0015f * Math.Min(20, Math.Max(level - 40, 0)) +
            0.0018f * Math.Min(20, Math.Max(level - 60, 0)) +
            0.0021f * Math.Min(19, Math.Max(level - 80, 0)));

        LPCValue opt2 = LPCValueFactory.CreateArray();
        opt2.AsArray.Add(LPCValueFactory.Create(25));
        // The cast truncates the float product toward zero, e.g. 1234 * 0.095 ≈ 117.2 becomes 117.
        opt2.AsArray.Add(LPCValueFactory.Create((int)(user_max_hp * temp1)));
        result.AsArray.Add(opt2);

        opt2 = LPCValueFactory.CreateArray();
        opt2.AsArray.Add(LPCValueFactory.Create(562));
        opt2.AsArray.Add(LPCValueFactory.Create((int)(user_max_hp * temp2)));
        result.AsArray.Add(opt2);
        return result;
    }
    // 蜘蛛 VALUE_CALC: level=1-100
    static object CALC_INSECT_CRISIS(int level, int user_level) {
        // Uses the same rates as CALC_INSECT_BLADE_SEGMENTS, but the first pair takes the smaller
        // temp2 rate and the second pair the temp1 rate.
        LPCValue result = LPCValueFactory.CreateArray();
        int user_max_hp = Formula<int>("CALC_LEVEL_MAX_HP", user_level);
        level = Math.Min(99, Math.Max(0, level));
        float temp1 = (0.0015f * Math.Min(20, level) +
            0.0020f * Math.Min(20, Math.Max(level - 20, 0)) +
            0.0025f * Math.Min(20, Math.Max(level - 40, 0)) +
            0.0030f * Math.Min(20, Math.Max(level - 60, 0)) +
            0.0035f * Math.Min(19, Math.Max(level - 80, 0)));
        float temp2 = (0.0009f * Math.Min(20, level) +
            0.0012f * Math.Min(20, Math.Max(level - 20, 0)) +
            0.0015f * Math.Min(20, Math.Max(level - 40, 0)) +
            0.0018f * Math.Min(20, Math.Max(level - 60, 0)) +
            0.0021f * Math.Min(19, Math.Max(level - 80, 0)));

        LPCValue opt2 = LPCValueFactory.CreateArray();
        opt2.AsArray.Add(LPCValueFactory.Create(496));
        opt2.AsArray.Add(LPCValueFactory.Create((int)(user_max_hp * temp2)));
        result.AsArray.Add(opt2);

        opt2 = LPCValueFactory.CreateArray();
        opt2.AsArray.Add(LPCValueFactory.Create(2981));
        opt2.AsArray.Add(LPCValueFactory.Create((int)(user_max_hp * temp1)));
        result.AsArray.Add(opt2);
        return result;
    }
    // 蜘蛛 VALUE_CALC: level=1-100
    static object CALC_INSECT_CRYSTAL_WING_MEMBRANE(int level, int user_level) {
        // Only the temp1 rate is computed, so both pairs carry the same amount.
        LPCValue result = LPCValueFactory.CreateArray();
        int user_max_hp = Formula<int>("CALC_LEVEL_MAX_HP", user_level);
        level = Math.Min(99, Math.Max(0, level));
        float temp1 = (0.0015f * Math.Min(20, level) +
            0.0020f * Math.Min(20, Math.Max(level - 20, 0)) +
            0.0025f * Math.Min(20, Math.Max(level - 40, 0)) +
            0.0030f * Math.Min(20, Math.Max(level - 60, 0)) +
            0.0035f * Math.Min(19, Math.Max(level - 80, 0)));

        LPCValue opt2 = LPCValueFactory.CreateArray();
        opt2.AsArray.Add(LPCValueFactory.Create(10));
        opt2.AsArray.Add(LPCValueFactory.Create((int)(user_max_hp * temp1)));
        result.AsArray.Add(opt2);

        opt2 = LPCValueFactory.CreateArray();
        opt2.AsArray.Add(LPCValueFactory.Create(2979));
        opt2.AsArray.Add(LPCValueFactory.Create((int)(user_max_hp * temp1)));
        result.AsArray.Add(opt2);
        return result;
    }
    // 蜘蛛 VALUE_CALC: level=1-100
    static object CALC_INSECT_GOLDER_EYE(int level, int user_level) {
        // Both pairs carry the same temp1-scaled amount, each with its own id.
        LPCValue result = LPCValueFactory.CreateArray();
        int user_max_hp = Formula<int>("CALC_LEVEL_MAX_HP", user_level);
        level = Math.Min(99, Math.Max(0, level));
        float temp1 = (0.0015f * Math.Min(20, level) +
            0.0020f * Math.Min(20, Math.Max(level - 20, 0)) +
            0.0025f * Math.Min(20, Math.Max(level - 40, 0)) +
            0.0030f * Math.Min(20, Math.Max(level - 60, 0)) +
            0.0035f * Math.Min(19, Math.Max(level - 80, 0)));

        LPCValue opt2 = LPCValueFactory.CreateArray();
        opt2.AsArray.Add(LPCValueFactory.Create(495));
        opt2.AsArray.Add(LPCValueFactory.Create((int)(user_max_hp * temp1)));
        result.AsArray.Add(opt2);

        opt2 = LPCValueFactory.CreateArray();
        opt2.AsArray.Add(LPCValueFactory.Create(2980));
        opt2.AsArray.Add(LPCValueFactory.Create((int)(user_max_hp * temp1)));
        result.AsArray.Add(opt2);
        return result;
    }
    // 蜘蛛 VALUE_CALC: level=1-100
    static object CALC_INSECT_HEART_OF_THE_SWARM(int level, int user_level) {
        // Same single-rate pattern: both pairs get max HP times temp1.
        LPCValue result = LPCValueFactory.CreateArray();
        int user_max_hp = Formula<int>("CALC_LEVEL_MAX_HP", user_level);
        level = Math.Min(99, Math.Max(0, level));
        float temp1 = (0.0015f * Math.Min(20, level) +
            0.0020f * Math.Min(20, Math.Max(level - 20, 0)) +
            0.0025f * Math.Min(20, Math.Max(level - 40, 0)) +
            0.0030f * Math.Min(20, Math.Max(level - 60, 0)) +
            0.0035f * Math.Min(19, Math.Max(level - 80, 0)));
        LPCValue opt2 = LPCValueFactory.CreateArray();
        opt2.AsArray.Add(LPCValueFactory.Create(2768));
        opt2.AsArray.Add(LPCValueFactory.Create((int)(user_max_hp * temp1)));
        result.AsArray.Add(opt2);

        opt2 = LPCValueFactory.CreateArray();
        opt2.AsArray.Add(LPCValueFactory.Create(26));
        opt2.AsArray.Add(LPCValueFactory.Create((int)(user_max_hp * temp1)));
        result.AsArray.Add(opt2);
        return result;
    }
    // 蜘蛛 VALUE_CALC: level=1-100
    static object CALC_INSECT_PHAGOCYTOSIS_OF_PLANTS(int level, int user_level) {
        // Does not depend on max HP: each pair gets 10 per clamped level, e.g. level 100 clamps to
        // 99 and gives 990.
        LPCValue result = LPCValueFactory.CreateArray();
        level = Math.Min(99, Math.Max(0, level));
        LPCValue opt2 = LPCValueFactory.CreateArray();
        opt2.AsArray.Add(LPCValueFactory.Create(2802));
        opt2.AsArray.Add(LPCValueFactory.Create(10 * level));
        result.AsArray.Add(opt2);

        opt2 = LPCValueFactory.CreateArray();
        opt2.AsArray.Add(LPCValueFactory.Create(2783));
        opt2.AsArray.Add(LPCValueFactory.Create(10 * level));
        result.AsArray.Add(opt2);
        return result;
    }
    // 蜘蛛 VALUE_CALC: level=1-100
    static object CALC_INSECT_SUPER_DISTANCE_TOUCH(int level, int user_level) {
        LPCValue result = LPCValueFactory.CreateArray();
        // Both pairs carry the same temp1-scaled amount of the user's max HP.
        int user_max_hp = Formula<int>("CALC_LEVEL_MAX_HP", user_level);
        level = Math.Min(99, Math.Max(0, level));
        float temp1 = (0.0015f * Math.Min(20, level) +
            0.0020f * Math.Min(20, Math.Max(level - 20, 0)) +
            0.0025f * Math.Min(20, Math.Max(level - 40, 0)) +
            0.0030f * Math.Min(20, Math.Max(level - 60, 0)) +
            0.0035f * Math.Min(19, Math.Max(level - 80, 0)));
        LPCValue opt2 = LPCValueFactory.CreateArray();
        opt2.AsArray.Add(LPCValueFactory.Create(13));
        opt2.AsArray.Add(LPCValueFactory.Create((int)(user_max_hp * temp1)));
        result.AsArray.Add(opt2);

        opt2 = LPCValueFactory.CreateArray();
        opt2.AsArray.Add(LPCValueFactory.Create(2978));
        opt2.AsArray.Add(LPCValueFactory.Create((int)(user_max_hp * temp1)));
        result.AsArray.Add(opt2);
        return result;
    }

    // 蜘蛛 VALUE_CALC: undefined=natural
    static object CALC_INSECT_TALENT_DESC() {
        // Returns seven mappings in ascending "percent" order (10, 25, 40, 55, 70, 85, 99), each
        // pairing a threshold with a localized text from L.
        LPCValue result = LPCValueFactory.CreateArray();

        int percent = 10;
        string str = L.CALC_INSECT_TALENT_DESC_1;
        LPCValue opt2 = LPCValueFactory.CreateMapping();
        opt2.AsMapping.Add("percent", LPCValueFactory.Create(percent));
        opt2.AsMapping.Add("content", LPCValueFactory.Create(str));
        result.AsArray.Add(opt2);

        percent = 25;
        // string.Format with no arguments returns the text with doubled braces collapsed, and a
        // {0}-style placeholder in that text would throw FormatException.
        str = string.Format(L.CALC_INSECT_TALENT_DESC_2);
        opt2 = LPCValueFactory.CreateMapping();
        opt2.AsMapping.Add("percent", LPCValueFactory.Create(percent));
        opt2.AsMapping.Add("content", LPCValueFactory.Create(str));
        result.AsArray.Add(opt2);

        percent = 40;
        str = L.CALC_INSECT_TALENT_DESC_3;
        opt2 = LPCValueFactory.CreateMapping();
        opt2.AsMapping.Add("percent", LPCValueFactory.Create(percent));
        opt2.AsMapping.Add("content", LPCValueFactory.Create(str));
        result.AsArray.Add(opt2);

        percent = 55;
        str = string.Format(L.CALC_INSECT_TALENT_DESC_4);
        opt2 = LPCValueFactory.CreateMapping();
        opt2.AsMapping.Add("percent", LPCValueFactory.Create(percent));
        opt2.AsMapping.Add("content", LPCValueFactory.Create(str));
        result.AsArray.Add(opt2);

        percent = 70;
        str = L.CALC_INSECT_TALENT_DESC_5;
        opt2 = LPCValueFactory.CreateMapping();
        opt2.AsMapping.Add("percent", LPCValueFactory.Create(percent));
        opt2.AsMapping.Add("content", LPCValueFactory.Create(str));
        result.AsArray.Add(opt2);

        percent = 85;
        str = string.Format(L.CALC_INSECT_TALENT_DESC_6);
        opt2 = LPCValueFactory.CreateMapping();
        opt2.AsMapping.Add("percent", LPCValueFactory.Create(percent));
        opt2.AsMapping.Add("content", LPCValueFactory.Create(str));
        result.AsArray.Add(opt2);

        percent = 99;
        str = L.CALC_INSECT_TALENT_DESC_7;
        opt2 = LPCValueFactory.CreateMapping();
        opt2.AsMapping.Add("percent", LPCValueFactory.Create(percent));
        opt2.AsMapping.Add("content", LPCValueFactory.Create(str));
        result.AsArray.Add(opt2);

        return result;
    }
#endregion
}
