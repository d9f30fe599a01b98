/*
 * Static rule helpers on the partial ScriptM class. One checks a gang level against a per-skill
 * level cap. Three builders turn a level into fixed equipment property lists, and they differ only
 * in one property id. One tests for three fixed effect ids. One turns a skill level into tiered
 * bonus entries, giving the current amounts and the next upgrades that come at higher levels. No
 * method keeps shared state: each builds its tables again on every call and returns LPCValue
 * arrays or mappings made through LPCValueFactory.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Logic;
using Logic.LPC;

public partial class ScriptM
{
    /// <summary>
    /// Returns true when skillLevel is still below the cap that ganglevel sets for skillId. Returns
    /// false when ganglevel is outside 1 to 10, when skillId is beyond that level's row, or when
    /// the cap is already reached.
    /// </summary>
    static private Object CAN_STUDY_CAMP_SKILL(int ganglevel, int skillId, int skillLevel)
    {
        // Row key is ganglevel - 1 and the entry index is skillId - 1. Only the number after the
        // colon is read as the cap, so the number before it is never compared with skillId and the
        // position alone picks the entry.
        Dictionary<int, string[]> conditions = new Dictionary<int, string[]>();
        conditions.Add(0, new string[] { "1 : 1", "2 : 1" });
        conditions.Add(1, new string[] { "1 : 2", "2 : 2", "3 : 1" });
        conditions.Add(2, new string[] { "1 : 3", "2 : 3", "3 : 2", "4 : 1" });
        conditions.Add(3, new string[] { "1 : 4", "2 : 4", "3 : 3", "4 : 2", "5 : 1" });
        conditions.Add(4, new string[] { "1 : 5", "2 : 5", "3 : 4", "4 : 3", "5 : 2", "6 : 1" });
        conditions.Add(5, new string[] { "1 : 5", "2 : 5", "3 : 5", "4 : 4", "5 : 3", "6 : 2" });
        conditions.Add(6, new string[] { "1 : 5", "2 : 5", "3 : 5", "4 : 5", "5 : 4", "6 : 3" });
        conditions.Add(7, new string[] { "1 : 5", "2 : 5", "3 : 5", "4 : 5", "5 : 5", "6 : 4" });
        conditions.Add(8, new string[] { "1 : 5", "2 : 5", "3 : 5", "4 : 5", "5 : 5", "6 : 5" });
        conditions.Add(9, new string[] { "1 : 6", "2 : 6", "3 : 6", "4 : 6", "5 : 6", "6 : 6" });
        if (ganglevel >= 1 && ganglevel <= 10)
        {
            // Rows grow from two entries to six, so a high skillId can be too new for a low gang
            // level. For example, ganglevel 1 with skillId 3 returns false here.
            if (skillId > conditions[ganglevel - 1].Length)
            {
                return (false);
            }
            string condition = conditions[ganglevel - 1][skillId - 1];
            if (!string.IsNullOrEmpty(condition) && condition.IndexOf(':') > -1)
            {
                // Splitting "3 : 2" gives "3 " and " 2". Convert.ToInt32 accepts the surrounding
                // spaces, so kv[1] parses as 2.
                string[] kv = condition.Split(':');
                int lv = 0;
                if (!string.IsNullOrEmpty(kv[1]))
                {
                    lv = Convert.ToInt32(kv[1]);
                }
                // Example: ganglevel 3 uses row 2 {"1 : 3","2 : 3","3 : 2","4 : 1"}. With skillId
                // 3 the cap is 2, so skillLevel 1 returns true and skillLevel 2 or more returns
                // false.
                if (lv <= skillLevel)
                {
                    return (false);
                }
                return (true);
            }
            
        }
        return (false);
    }
    /// <summary>
    /// Builds ten entries in a fixed order. Four-element entries [id, amount, 23000, n] take n = 1,
    /// 11, 21, 31 and 41. They alternate with three-element entries [5, 1, n] that take n = 10, 20,
    /// 30, 40 and 50.
    /// </summary>
    static private Object DIABLO_EQUIP_A_PROP(int level)
    {
        LPCValue prop_array = LPCValueFactory.CreateArray();
        // Only the 4010 entries scale with level, through this max HP value. Every other amount in
        // the list is constant.
        int maxhp = Formula<int>("CALC_LEVEL_MAX_HP", level);

        LPCValue prop = LPCValueFactory.CreateArray();
        prop.AsArray.Add(LPCValueFactory.Create(4010));
        // The first 4010 entry takes 1% of maxhp and the later ones take 0.5%, each truncated by
        // the int cast. With maxhp 12345 that gives 123 and then 61.
        prop.AsArray.Add(LPCValueFactory.Create((int)(maxhp * 0.01)));
        prop.AsArray.Add(LPCValueFactory.Create(23000));
        prop.AsArray.Add(LPCValueFactory.Create(1));
        prop_array.AsArray.Add(prop);

        prop = LPCValueFactory.CreateArray();
        prop.AsArray.Add(LPCValueFactory.Create(5));
        prop.AsArray.Add(LPCValueFactory.Create(1));
        prop.AsArray.Add(LPCValueFactory.Create(10));
        prop_array.AsArray.Add(prop);

        prop = LPCValueFactory.CreateArray();
        prop.AsArray.Add(LPCValueFactory.Create(2869));
        // The 2869 entry carries a fixed amount of 5 whatever the level.
        prop.AsArray.Add(LPCValueFactory.Create(5));
        prop.AsArray.Add(LPCValueFactory.Create(23000));
        prop.AsArray.Add(LPCValueFactory.Create(11));
        prop_array.AsArray.Add(prop);

        prop = LPCValueFactory.CreateArray();
        prop.AsArray.Add(LPCValueFactory.Create(5));
        prop.AsArray.Add(LPCValueFactory.Create(1));
        prop.AsArray.Add(LPCValueFactory.Create(20));
        prop_array.AsArray.Add(prop);

        prop = LPCValueFactory.CreateArray();
        prop.AsArray.Add(LPCValueFactory.Create(4010));
        prop.AsArray.Add(LPCValueFactory.Create((int)(maxhp * 0.005)));
        prop.AsArray.Add(LPCValueFactory.Create(23000));
        prop.AsArray.Add(LPCValueFactory.Create(21));
        prop_array.AsArray.Add(prop);

        prop = LPCValueFactory.CreateArray();
        prop.AsArray.Add(LPCValueFactory.Create(118));
        prop.AsArray.Add(LPCValueFactory.Create(1));
        prop.AsArray.Add(LPCValueFactory.Create(30));
        prop_array.AsArray.Add(prop);

        prop = LPCValueFactory.CreateArray();
        prop.AsArray.Add(LPCValueFactory.Create(4010));
        prop.AsArray.Add(LPCValueFactory.Create((int)(maxhp * 0.005)));
        prop.AsArray.Add(LPCValueFactory.Create(23000));
        prop.AsArray.Add(LPCValueFactory.Create(31));
        prop_array.AsArray.Add(prop);

        prop = LPCValueFactory.CreateArray();
        prop.AsArray.Add(LPCValueFactory.Create(5));
        prop.AsArray.Add(LPCValueFactory.Create(1));
        prop.AsArray.Add(LPCValueFactory.Create(40));
        prop_array.AsArray.Add(prop);

        prop = LPCValueFactory.CreateArray();
        prop.AsArray.Add(LPCValueFactory.Create(4010));
        prop.AsArray.Add(LPCValueFactory.Create((int)(maxhp * 0.005)));
        prop.AsArray.Add(LPCValueFactory.Create(23000));
        prop.AsArray.Add(LPCValueFactory.Create(41));
        prop_array.AsArray.Add(prop);

        prop = LPCValueFactory.CreateArray();
        prop.AsArray.Add(LPCValueFactory.Create(5));
        prop.AsArray.Add(LPCValueFactory.Create(1));
        prop.AsArray.Add(LPCValueFactory.Create(50));
        prop_array.AsArray.Add(prop);

        return (prop_array);
    }
    /// <summary>
    /// Same layout and amounts as DIABLO_EQUIP_A_PROP, except that the three-element entries use id
    /// 8 in place of 5.
    /// </summary>
    static private Object DIABLO_EQUIP_B_PROP(int level)
    {
        LPCValue prop_array = LPCValueFactory.CreateArray();
        int maxhp = Formula<int>("CALC_LEVEL_MAX_HP", level);

        LPCValue prop = LPCValueFactory.CreateArray();
        prop.AsArray.Add(LPCValueFactory.Create(4010));
        prop.AsArray.Add(LPCValueFactory.Create((int)(maxhp * 0.01)));
        prop.AsArray.Add(LPCValueFactory.Create(23000));
        prop.AsArray.Add(LPCValueFactory.Create(1));
        prop_array.AsArray.Add(prop);

        prop = LPCValueFactory.CreateArray();
        prop.AsArray.Add(LPCValueFactory.Create(8));
        prop.AsArray.Add(LPCValueFactory.Create(1));
        prop.AsArray.Add(LPCValueFactory.Create(10));
        prop_array.AsArray.Add(prop);

        prop = LPCValueFactory.CreateArray();
        prop.AsArray.Add(LPCValueFactory.Create(2869));
        prop.AsArray.Add(LPCValueFactory.Create(5));
        prop.AsArray.Add(LPCValueFactory.Create(23000));
        prop.AsArray.Add(LPCValueFactory.Create(11));
        prop_array.AsArray.Add(prop);

        prop = LPCValueFactory.CreateArray();
        prop.AsArray.Add(LPCValueFactory.Create(8));
        prop.AsArray.Add(LPCValueFactory.Create(1));
        prop.AsArray.Add(LPCValueFactory.Create(20));
        prop_array.AsArray.Add(prop);

        prop = LPCValueFactory.CreateArray();
        prop.AsArray.Add(LPCValueFactory.Create(4010));
        prop.AsArray.Add(LPCValueFactory.Create((int)(maxhp * 0.005)));
        prop.AsArray.Add(LPCValueFactory.Create(23000));
        prop.AsArray.Add(LPCValueFactory.Create(21));
        prop_array.AsArray.Add(prop);

        prop = LPCValueFactory.CreateArray();
        prop.AsArray.Add(LPCValueFactory.Create(118));
        prop.AsArray.Add(LPCValueFactory.Create(1));
        prop.AsArray.Add(LPCValueFactory.Create(30));
        prop_array.AsArray.Add(prop);

        prop = LPCValueFactory.CreateArray();
        prop.AsArray.Add(LPCValueFactory.Create(4010));
        prop.AsArray.Add(LPCValueFactory.Create((int)(maxhp * 0.005)));
        prop.AsArray.Add(LPCValueFactory.Create(23000));
        prop.AsArray.Add(LPCValueFactory.Create(31));
        prop_array.AsArray.Add(prop);

        prop = LPCValueFactory.CreateArray();
        prop.AsArray.Add(LPCValueFactory.Create(8));
        prop.AsArray.Add(LPCValueFactory.Create(1));
        prop.AsArray.Add(LPCValueFactory.Create(40));
        prop_array.AsArray.Add(prop);

        prop = LPCValueFactory.CreateArray();
        prop.AsArray.Add(LPCValueFactory.Create(4010));
        prop.AsArray.Add(LPCValueFactory.Create((int)(maxhp * 0.005)));
        prop.AsArray.Add(LPCValueFactory.Create(23000));
        prop.AsArray.Add(LPCValueFactory.Create(41));
        prop_array.AsArray.Add(prop);

        prop = LPCValueFactory.CreateArray();
        prop.AsArray.Add(LPCValueFactory.Create(8));
        prop.AsArray.Add(LPCValueFactory.Create(1));
        prop.AsArray.Add(LPCValueFactory.Create(50));
        prop_array.AsArray.Add(prop);

        return (prop_array);
    }

    /// <summary>
    /// Same layout and amounts as DIABLO_EQUIP_A_PROP, except that the three-element entries use id
    /// 6 in place of 5.
    /// </summary>
    static private Object DIABLO_EQUIP_C_PROP(int level)
    {
        LPCValue prop_array = LPCValueFactory.CreateArray();
        int maxhp = Formula<int>("CALC_LEVEL_MAX_HP", level);

        LPCValue prop = LPCValueFactory.CreateArray();
        prop.AsArray.Add(LPCValueFactory.Create(4010));
        prop.AsArray.Add(LPCValueFactory.Create((int)(maxhp * 0.01)));
        prop.AsArray.Add(LPCValueFactory.Create(23000));
        prop.AsArray.Add(LPCValueFactory.Create(1));
        prop_array.AsArray.Add(prop);

        prop = LPCValueFactory.CreateArray();
        prop.AsArray.Add(LPCValueFactory.Create(6));
        prop.AsArray.Add(LPCValueFactory.Create(1));
        prop.AsArray.Add(LPCValueFactory.Create(10));
        prop_array.AsArray.Add(prop);

        prop = LPCValueFactory.CreateArray();
        prop.AsArray.Add(LPCValueFactory.Create(2869));
        prop.AsArray.Add(LPCValueFactory.Create(5));
        prop.AsArray.Add(LPCValueFactory.Create(23000));
        prop.AsArray.Add(LPCValueFactory.Create(11));
        prop_array.AsArray.Add(prop);

        prop = LPCValueFactory.CreateArray();
        prop.AsArray.Add(LPCValueFactory.Create(6));
        prop.AsArray.Add(LPCValueFactory.Create(1));
        prop.AsArray.Add(LPCValueFactory.Create(20));
        prop_array.AsArray.Add(prop);

        prop = LPCValueFactory.CreateArray();
        prop.AsArray.Add(LPCValueFactory.Create(4010));
        prop.AsArray.Add(LPCValueFactory.Create((int)(maxhp * 0.005)));
        prop.AsArray.Add(LPCValueFactory.Create(23000));
        prop.AsArray.Add(LPCValueFactory.Create(21));
        prop_array.AsArray.Add(prop);

        prop = LPCValueFactory.CreateArray();
        prop.AsArray.Add(LPCValueFactory.Create(118));
        prop.AsArray.Add(LPCValueFactory.Create(1));
        prop.AsArray.Add(LPCValueFactory.Create(30));
        prop_array.AsArray.Add(prop);

        prop = LPCValueFactory.CreateArray();
        prop.AsArray.Add(LPCValueFactory.Create(4010));
        prop.AsArray.Add(LPCValueFactory.Create((int)(maxhp * 0.005)));
        prop.AsArray.Add(LPCValueFactory.Create(23000));
        prop.AsArray.Add(LPCValueFactory.Create(31));
        prop_array.AsArray.Add(prop);

        prop = LPCValueFactory.CreateArray();
        prop.AsArray.Add(LPCValueFactory.Create(6));
        prop.AsArray.Add(LPCValueFactory.Create(1));
        prop.AsArray.Add(LPCValueFactory.Create(40));
        prop_array.AsArray.Add(prop);

        prop = LPCValueFactory.CreateArray();
        prop.AsArray.Add(LPCValueFactory.Create(4010));
        prop.AsArray.Add(LPCValueFactory.Create((int)(maxhp * 0.005)));
        prop.AsArray.Add(LPCValueFactory.Create(23000));
        prop.AsArray.Add(LPCValueFactory.Create(41));
        prop_array.AsArray.Add(prop);

        prop = LPCValueFactory.CreateArray();
        prop.AsArray.Add(LPCValueFactory.Create(6));
        prop.AsArray.Add(LPCValueFactory.Create(1));
        prop.AsArray.Add(LPCValueFactory.Create(50));
        prop_array.AsArray.Add(prop);

        return (prop_array);
    }

    /// <summary>
    /// Membership test against exactly three effect ids. Any other id returns false.
    /// </summary>
    static private bool EFFECT_NEED_CAMP_ROTATE(int effect_id)
    {
        if (effect_id == 20089 || effect_id == 20092 || effect_id == 20096)
        {
            return (true);
        }
        return (false);
    }

    /// <summary>
    /// Each of ten property groups unlocks at a start level and steps up in tiers. Current amounts
    /// go first, as mappings {"prop": [id, amount], "level": start} in group order, so they are not
    /// sorted by level. Then come upcoming upgrades sorted by level, each holding the amount its
    /// next tier adds. Every table lookup stays in range for skill_level 0 through 50.
    /// </summary>
    static private Object EX_SKILLS_PROP_ABADDON(int skill_level)
    {
        // Lowest upcoming level found so far among the first eight groups. Only that single
        // earliest upgrade is emitted, and Int32.MaxValue means none was found.
        int toggle_prop_p = Int32.MaxValue;
        // Upgrade levels to emit. The groups for props 3 and 2865 always add theirs, and the
        // earliest one from toggle_prop_p joins at the end.
        List<int> toggle_prop_t = new List<int>();
        // Maps an upgrade level to its mapping. Entries later beaten by an earlier level stay here
        // but are never emitted.
        Dictionary<int, LPCValue> toggle_prop_l = new Dictionary<int, LPCValue>();

        LPCValue prop_array = LPCValueFactory.CreateArray();
        LPCValue value;
        LPCValue mapping;

        // The tier is (skill_level + 4) / 5, so prop 2772 steps at skill levels 1, 6, 11 and so
        // on. Example: skill_level 7 gives tier 2 and an amount of 400.
        int pp_d = new int[] { 0, 200, 400, 700, 1000, 1500, 2000, 2750, 3500, 4500, 5500, 0 }[(skill_level + 4) / 5];
        if (pp_d > 0)
        {
            value = LPCValueFactory.CreateArray();
            value.AsArray.Add(LPCValueFactory.Create(2772));
            value.AsArray.Add(LPCValueFactory.Create(pp_d));
            mapping = LPCValueFactory.CreateMapping();
            mapping.AsMapping.Add("prop", value);
            mapping.AsMapping.Add("level", LPCValueFactory.Create(1));
            prop_array.AsArray.Add(mapping);
        }

        // pp_t is the skill level where the next tier starts, and the second table holds the
        // difference between that tier and the current one. For skill_level 7, pp_t is 11 and the
        // table gives 300, which is 700 - 400.
        int pp_t = 1 + (skill_level + 4) / 5 * 5;
        pp_d = new int[] { 0, 200, 200, 300, 300, 500, 500, 750, 750, 1000, 1000, 0 }[(pp_t + 4) / 5];
        // The strict pp_t < toggle_prop_p test keeps a candidate only if it comes earlier than
        // every one kept so far. Because of this, no level is added twice from these groups.
        if (pp_t <= 46 && pp_t < toggle_prop_p && pp_d > 0)
        {
            toggle_prop_p = pp_t;
            value = LPCValueFactory.CreateArray();
            value.AsArray.Add(LPCValueFactory.Create(2772));
            value.AsArray.Add(LPCValueFactory.Create(pp_d));
            mapping = LPCValueFactory.CreateMapping();
            mapping.AsMapping.Add("prop", value);
            mapping.AsMapping.Add("level", LPCValueFactory.Create(pp_t));
            toggle_prop_l.Add(pp_t, mapping);
        }

        // The tier index is (skill_level + 18) / 10 - 1. Prop 2978 is 0 below level 2, 200 from 2,
        // 700 from 22 and 1450 from 32.
        pp_d = new int[] { 0, 200, 200, 700, 1450, 1450 }[(skill_level + 18) / 10 - 1];
        if (pp_d > 0)
        {
            value = LPCValueFactory.CreateArray();
            value.AsArray.Add(LPCValueFactory.Create(2978));
            value.AsArray.Add(LPCValueFactory.Create(pp_d));
            mapping = LPCValueFactory.CreateMapping();
            mapping.AsMapping.Add("prop", value);
            mapping.AsMapping.Add("level", LPCValueFactory.Create(2));
            prop_array.AsArray.Add(mapping);
        }

        // The next-tier levels and increments are listed directly here rather than computed. The
        // zeros in the last two slots mean that no further upgrade exists past level 32.
        pp_t = new int[] { 2, 22, 22, 32, 0, 0 }[(skill_level + 18) / 10 - 1];
        pp_d = new int[] { 200, 500, 500, 750, 0, 0 }[(skill_level + 18) / 10 - 1];
        if (pp_t <= 32 && pp_t < toggle_prop_p && pp_d > 0)
        {
            toggle_prop_p = pp_t;
            value = LPCValueFactory.CreateArray();
            value.AsArray.Add(LPCValueFactory.Create(2978));
            value.AsArray.Add(LPCValueFactory.Create(pp_d));
            mapping = LPCValueFactory.CreateMapping();
            mapping.AsMapping.Add("prop", value);
            mapping.AsMapping.Add("level", LPCValueFactory.Create(pp_t));
            toggle_prop_l.Add(pp_t, mapping);
        }

        // Same step tables as prop 2772, shifted by (skill_level + 2) / 5 so that prop 25 steps at
        // 3, 8, 13 and so on.
        pp_d = new int[] { 0, 200, 400, 700, 1000, 1500, 2000, 2750, 3500, 4500, 5500, 0 }[(skill_level + 2) / 5];
        if (pp_d > 0)
        {
            value = LPCValueFactory.CreateArray();
            value.AsArray.Add(LPCValueFactory.Create(25));
            value.AsArray.Add(LPCValueFactory.Create(pp_d));
            mapping = LPCValueFactory.CreateMapping();
            mapping.AsMapping.Add("prop", value);
            mapping.AsMapping.Add("level", LPCValueFactory.Create(3));
            prop_array.AsArray.Add(mapping);
        }

        pp_t = 3 + (skill_level + 2) / 5 * 5;
        pp_d = new int[] { 0, 200, 200, 300, 300, 500, 500, 750, 750, 1000, 1000, 0 }[(pp_t + 2) / 5];
        if (pp_t <= 48 && pp_t < toggle_prop_p && pp_d > 0)
        {
            toggle_prop_p = pp_t;
            value = LPCValueFactory.CreateArray();
            value.AsArray.Add(LPCValueFactory.Create(25));
            value.AsArray.Add(LPCValueFactory.Create(pp_d));
            mapping = LPCValueFactory.CreateMapping();
            mapping.AsMapping.Add("prop", value);
            mapping.AsMapping.Add("level", LPCValueFactory.Create(pp_t));
            toggle_prop_l.Add(pp_t, mapping);
        }

        // Prop 10 steps every ten levels from 4. The increment table below mirrors the cumulative
        // one: 200, 300, 500, 750 and 1000 are its successive differences.
        pp_d = new int[] { 0, 200, 500, 1000, 1750, 2750, 0 }[(skill_level + 6) / 10];
        if (pp_d > 0)
        {
            value = LPCValueFactory.CreateArray();
            value.AsArray.Add(LPCValueFactory.Create(10));
            value.AsArray.Add(LPCValueFactory.Create(pp_d));
            mapping = LPCValueFactory.CreateMapping();
            mapping.AsMapping.Add("prop", value);
            mapping.AsMapping.Add("level", LPCValueFactory.Create(4));
            prop_array.AsArray.Add(mapping);
        }

        pp_t = 4 + (skill_level + 6) / 10 * 10;
        pp_d = new int[] { 0, 200, 300, 500, 750, 1000, 0 }[(pp_t + 6) / 10];
        if (pp_t <= 44 && pp_t < toggle_prop_p && pp_d > 0)
        {
            toggle_prop_p = pp_t;
            value = LPCValueFactory.CreateArray();
            value.AsArray.Add(LPCValueFactory.Create(10));
            value.AsArray.Add(LPCValueFactory.Create(pp_d));
            mapping = LPCValueFactory.CreateMapping();
            mapping.AsMapping.Add("prop", value);
            mapping.AsMapping.Add("level", LPCValueFactory.Create(pp_t));
            toggle_prop_l.Add(pp_t, mapping);
        }

        // Same tables as prop 2978, shifted by 13, so prop 2980 unlocks at 7 and rises at 27 and
        // 37.
        pp_d = new int[] { 0, 200, 200, 700, 1450, 1450 }[(skill_level + 13) / 10 - 1];
        if (pp_d > 0)
        {
            value = LPCValueFactory.CreateArray();
            value.AsArray.Add(LPCValueFactory.Create(2980));
            value.AsArray.Add(LPCValueFactory.Create(pp_d));
            mapping = LPCValueFactory.CreateMapping();
            mapping.AsMapping.Add("prop", value);
            mapping.AsMapping.Add("level", LPCValueFactory.Create(7));
            prop_array.AsArray.Add(mapping);
        }

        pp_t = new int[] { 7, 27, 27, 37, 0, 0 }[(skill_level + 13) / 10 - 1];
        pp_d = new int[] { 200, 500, 500, 750, 0, 0 }[(skill_level + 13) / 10 - 1];
        if (pp_t <= 37 && pp_t < toggle_prop_p && pp_d > 0)
        {
            toggle_prop_p = pp_t;
            value = LPCValueFactory.CreateArray();
            value.AsArray.Add(LPCValueFactory.Create(2980));
            value.AsArray.Add(LPCValueFactory.Create(pp_d));
            mapping = LPCValueFactory.CreateMapping();
            mapping.AsMapping.Add("prop", value);
            mapping.AsMapping.Add("level", LPCValueFactory.Create(pp_t));
            toggle_prop_l.Add(pp_t, mapping);
        }

        // Prop 2768 steps every ten levels from 9: 9, 19, 29 and so on.
        pp_d = new int[] { 0, 200, 500, 1000, 1750, 2750, 0 }[(skill_level + 1) / 10];
        if (pp_d > 0)
        {
            value = LPCValueFactory.CreateArray();
            value.AsArray.Add(LPCValueFactory.Create(2768));
            value.AsArray.Add(LPCValueFactory.Create(pp_d));
            mapping = LPCValueFactory.CreateMapping();
            mapping.AsMapping.Add("prop", value);
            mapping.AsMapping.Add("level", LPCValueFactory.Create(9));
            prop_array.AsArray.Add(mapping);
        }

        pp_t = 9 + (skill_level + 1) / 10 * 10;
        pp_d = new int[] { 0, 200, 300, 500, 750, 1000, 0 }[(pp_t + 1) / 10];
        if (pp_t <= 49 && pp_t < toggle_prop_p && pp_d > 0)
        {
            toggle_prop_p = pp_t;
            value = LPCValueFactory.CreateArray();
            value.AsArray.Add(LPCValueFactory.Create(2768));
            value.AsArray.Add(LPCValueFactory.Create(pp_d));
            mapping = LPCValueFactory.CreateMapping();
            mapping.AsMapping.Add("prop", value);
            mapping.AsMapping.Add("level", LPCValueFactory.Create(pp_t));
            toggle_prop_l.Add(pp_t, mapping);
        }

        // Prop 2979 has only two tiers, 300 from level 12 and 1300 from level 42. At 42 the
        // upgrade entry carries 1000, the gap between the two.
        pp_d = new int[] { 0, 300, 1300, 0 }[(skill_level + 18) / 30];
        if (pp_d > 0)
        {
            value = LPCValueFactory.CreateArray();
            value.AsArray.Add(LPCValueFactory.Create(2979));
            value.AsArray.Add(LPCValueFactory.Create(pp_d));
            mapping = LPCValueFactory.CreateMapping();
            mapping.AsMapping.Add("prop", value);
            mapping.AsMapping.Add("level", LPCValueFactory.Create(12));
            prop_array.AsArray.Add(mapping);
        }

        // (pp_t + 30) / 30 is the next tier index. For example, pp_t 12 reads index 1, which is
        // 300.
        pp_t = 12 + (skill_level + 18) / 30 * 30;
        pp_d = new int[] { 0, 300, 1000, 0 }[(pp_t + 30) / 30];
        if (pp_t <= 42 && pp_t < toggle_prop_p && pp_d > 0)
        {
            toggle_prop_p = pp_t;
            value = LPCValueFactory.CreateArray();
            value.AsArray.Add(LPCValueFactory.Create(2979));
            value.AsArray.Add(LPCValueFactory.Create(pp_d));
            mapping = LPCValueFactory.CreateMapping();
            mapping.AsMapping.Add("prop", value);
            mapping.AsMapping.Add("level", LPCValueFactory.Create(pp_t));
            toggle_prop_l.Add(pp_t, mapping);
        }

        // Same two-tier tables as prop 2979, shifted by 5, so prop 2981 unlocks at 17 and rises at
        // 47.
        pp_d = new int[] { 0, 300, 1300, 0 }[(skill_level + 13) / 30];
        if (pp_d > 0)
        {
            value = LPCValueFactory.CreateArray();
            value.AsArray.Add(LPCValueFactory.Create(2981));
            value.AsArray.Add(LPCValueFactory.Create(pp_d));
            mapping = LPCValueFactory.CreateMapping();
            mapping.AsMapping.Add("prop", value);
            mapping.AsMapping.Add("level", LPCValueFactory.Create(17));
            prop_array.AsArray.Add(mapping);
        }

        pp_t = 17 + (skill_level + 13) / 30 * 30;
        pp_d = new int[] { 0, 300, 1000, 0 }[(pp_t + 30) / 30];
        if (pp_t <= 47 && pp_t < toggle_prop_p && pp_d > 0)
        {
            toggle_prop_p = pp_t;
            value = LPCValueFactory.CreateArray();
            value.AsArray.Add(LPCValueFactory.Create(2981));
            value.AsArray.Add(LPCValueFactory.Create(pp_d));
            mapping = LPCValueFactory.CreateMapping();
            mapping.AsMapping.Add("prop", value);
            mapping.AsMapping.Add("level", LPCValueFactory.Create(pp_t));
            toggle_prop_l.Add(pp_t, mapping);
        }

        // Prop 3 steps every ten levels from 5. Its amounts are ten times the scale of the props
        // 10 and 2768 tables.
        pp_d = new int[] { 0, 2000, 5000, 10000, 17500, 27500, 0 }[(skill_level + 5) / 10];
        if (pp_d > 0)
        {
            value = LPCValueFactory.CreateArray();
            value.AsArray.Add(LPCValueFactory.Create(3));
            value.AsArray.Add(LPCValueFactory.Create(pp_d));
            mapping = LPCValueFactory.CreateMapping();
            mapping.AsMapping.Add("prop", value);
            mapping.AsMapping.Add("level", LPCValueFactory.Create(5));
            prop_array.AsArray.Add(mapping);
        }

        pp_t = 5 + (skill_level + 5) / 10 * 10;
        pp_d = new int[] { 0, 2000, 3000, 5000, 7500, 10000, 0 }[(pp_t + 5) / 10];
        // This group does not compare against toggle_prop_p, so its next upgrade is always emitted
        // while pp_t is at most 45.
        if (pp_t <= 45 && pp_d > 0)
        {
            value = LPCValueFactory.CreateArray();
            value.AsArray.Add(LPCValueFactory.Create(3));
            value.AsArray.Add(LPCValueFactory.Create(pp_d));
            mapping = LPCValueFactory.CreateMapping();
            mapping.AsMapping.Add("prop", value);
            mapping.AsMapping.Add("level", LPCValueFactory.Create(pp_t));
            toggle_prop_t.Add(pp_t);
            toggle_prop_l.Add(pp_t, mapping);
        }

        // Prop 2865 steps every ten levels from 10, so it contributes nothing below skill level
        // 10.
        pp_d = new int[] { 0, 200, 500, 1000, 1750, 2750, 0 }[skill_level / 10];
        if (pp_d > 0)
        {
            value = LPCValueFactory.CreateArray();
            value.AsArray.Add(LPCValueFactory.Create(2865));
            value.AsArray.Add(LPCValueFactory.Create(pp_d));
            mapping = LPCValueFactory.CreateMapping();
            mapping.AsMapping.Add("prop", value);
            mapping.AsMapping.Add("level", LPCValueFactory.Create(10));
            prop_array.AsArray.Add(mapping);
        }

        // There is no pp_d > 0 check here. Any pp_t of 50 or less reads an index from 1 to 5, so
        // pp_d is at least 200.
        pp_t = 10 + skill_level / 10 * 10;
        pp_d = new int[] { 0, 200, 300, 500, 750, 1000, 0 }[pp_t / 10];
        if (pp_t <= 50)
        {
            value = LPCValueFactory.CreateArray();
            value.AsArray.Add(LPCValueFactory.Create(2865));
            value.AsArray.Add(LPCValueFactory.Create(pp_d));
            mapping = LPCValueFactory.CreateMapping();
            mapping.AsMapping.Add("prop", value);
            mapping.AsMapping.Add("level", LPCValueFactory.Create(pp_t));
            toggle_prop_t.Add(pp_t);
            toggle_prop_l.Add(pp_t, mapping);
        }

        // Adds the single earliest upgrade from the first eight groups, if any group produced one.
        if (toggle_prop_p != Int32.MaxValue)
        {
            toggle_prop_t.Add(toggle_prop_p);
        }
        // Sorting puts upgrades in rising level order. The candidate levels of the different
        // groups never coincide, so every key is unique in toggle_prop_l. Example: skill_level 7
        // queues 8 (prop 25, +200), 10 (prop 2865, +200) and 15 (prop 3, +3000).
        toggle_prop_t.Sort();
        for (int i = 0; i < toggle_prop_t.Count; i++)
        {
            prop_array.AsArray.Add(toggle_prop_l[toggle_prop_t[i]]);
        }

        return (prop_array);
    }
}
