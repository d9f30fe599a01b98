/*
 * Builds LPC value trees (arrays and mappings created through Logic.LPC.LPCValueFactory) that
 * describe level-based property tiers, prompts chosen by status, a fixed reward list and bonuses
 * scaled by level. CALC_LMSN_PROP and CALC_LORD_HATRED_PROP share one layout: seven tier entries
 * whose values grow with the given skill level or show "?" until it is reached, with milestone
 * entries placed between them according to how close the skill level is.
 * CALC_LORD_PET_ACTIVITY_DESC is the only method that reads shared game state, from
 * Logic.ActivityM, Logic.EquipM and Logic.BaggageM. The other methods depend only on their
 * argument, on fixed strings from L, or on the named formula CALC_LEVEL_MAX_HP. Each call builds a
 * new tree and returns it typed as System.Object, so callers must know the layout to read it.
 */
#pragma warning disable 109
using System;
using System.Collections.Generic;
public partial class ScriptM {
    private static string desc ;
    /// <summary>
    /// Returns an array of mappings, each with "level" (a start level) and "prop" (an array led by
    /// a constant id). Regular tiers start at 1, 6, 11, 16, 21, 26 and 31, and their second prop
    /// element grows linearly once skill_level passes the previous tier's end. For example, tier 6
    /// gives (skill_level - 5) * 50, so skill_level 8 gives 150. Milestone entries for levels 10,
    /// 15, 20, 25, 30 and 35 each have a five-element prop whose last element counts from 1 to 6,
    /// and are placed between the tiers as traced below.
    /// </summary>
    private static System.Object CALC_LMSN_PROP (int skill_level){
        // Holds a milestone mapping that has been built but not yet placed. It is set back to null
        // once appended, so the null checks keep a milestone from being added twice.
        Logic.LPC.LPCValue value_0 = null;
        Logic.LPC.LPCValue slot_arg = Logic.LPC.LPCValueFactory.CreateArray();
        Logic.LPC.LPCArray slot_list = slot_arg.AsArray;
        Logic.LPC.LPCValue slot_arg_1 = Logic.LPC.LPCValueFactory.CreateArray();
        Logic.LPC.LPCValue slot_arg_2 = Logic.LPC.LPCValueFactory.CreateMapping();
        slot_arg_1.AsArray.Add(Logic.LPC.LPCValueFactory.Create(26));
        // Tier 1 counts from zero, so skill_level 3 gives 3 * 40 = 120. A skill_level of 0 or
        // below shows "?" instead of 0 or a negative value, and nothing else limits skill_level.
        if ((skill_level > 0)){
            slot_arg_1.AsArray.Add(Logic.LPC.LPCValueFactory.Create(((skill_level * 40))));
        }else{
            slot_arg_1.AsArray.Add(Logic.LPC.LPCValueFactory.Create("?"));
        };
        // "level" is the tier's start level, not the given skill_level.
        slot_arg_2.AsMapping.Add("level", Logic.LPC.LPCValueFactory.Create(1));
        slot_arg_2.AsMapping.Add("prop", slot_arg_1);
        slot_list.Add(slot_arg_2);
        // temp_0_0 and temp_0_1 are reassigned to new values for each later entry, so no entry
        // already added is changed afterwards.
        Logic.LPC.LPCValue temp_0_0 = Logic.LPC.LPCValueFactory.CreateArray();
        Logic.LPC.LPCValue temp_0_1 = Logic.LPC.LPCValueFactory.CreateMapping();
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(2772));
        // Each later tier keeps "?" until skill_level exceeds the previous tier's last level, here
        // 5.
        if ((skill_level > 5)){
            temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(((skill_level - 5) * 50)));
        }else{
            temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create("?"));
        };
        temp_0_1.AsMapping.Add("level", Logic.LPC.LPCValueFactory.Create(6));
        temp_0_1.AsMapping.Add("prop", temp_0_0);
        slot_list.Add(temp_0_1);
        temp_0_0 = Logic.LPC.LPCValueFactory.CreateArray();
        temp_0_1 = Logic.LPC.LPCValueFactory.CreateMapping();
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(4693));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(200));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(22322));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(1));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(1));
        temp_0_1.AsMapping.Add("level", Logic.LPC.LPCValueFactory.Create(10));
        temp_0_1.AsMapping.Add("prop", temp_0_0);
        // Level-10 milestone. It is placed right after the level-6 tier when skill_level is 10 or
        // less; otherwise it stays pending for the check after the level-11 tier.
        value_0 = temp_0_1;
        if (((skill_level < 11) && (value_0 != null))){
            slot_list.Add(value_0);
            value_0 = null;
        };
        temp_0_0 = Logic.LPC.LPCValueFactory.CreateArray();
        temp_0_1 = Logic.LPC.LPCValueFactory.CreateMapping();
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(2866));
        if ((skill_level > 10)){
            temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(((skill_level - 10) * 30)));
        }else{
            temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create("?"));
        };
        temp_0_1.AsMapping.Add("level", Logic.LPC.LPCValueFactory.Create(11));
        temp_0_1.AsMapping.Add("prop", temp_0_0);
        slot_list.Add(temp_0_1);
        // Second chance for a pending level-10 milestone. At skill_level 11 to 14 it goes after
        // the level-11 tier. At 15 or more it is still pending when value_0 is overwritten below,
        // so it is dropped.
        if (((skill_level < 15) && (value_0 != null))){
            slot_list.Add(value_0);
            value_0 = null;
        };
        temp_0_0 = Logic.LPC.LPCValueFactory.CreateArray();
        temp_0_1 = Logic.LPC.LPCValueFactory.CreateMapping();
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(4693));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(200));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(22322));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(1));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(2));
        temp_0_1.AsMapping.Add("level", Logic.LPC.LPCValueFactory.Create(15));
        temp_0_1.AsMapping.Add("prop", temp_0_0);
        // Every later milestone at level L follows the same rule: it goes before the tier starting
        // at L+1 when skill_level is L or less, after that tier when skill_level is L+1 to L+4,
        // and it is dropped from L+5 on. For example, skill_level 17 gives L1, L6, L11, L16, M15,
        // M20, L21, M25, L26, M30, L31, M35. M10 is dropped, and M15 lands after L16.
        value_0 = temp_0_1;
        if (((skill_level < 16) && (value_0 != null))){
            slot_list.Add(value_0);
            value_0 = null;
        };
        temp_0_0 = Logic.LPC.LPCValueFactory.CreateArray();
        temp_0_1 = Logic.LPC.LPCValueFactory.CreateMapping();
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(2993));
        if ((skill_level > 15)){
            temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(((skill_level - 15) * 50)));
        }else{
            temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create("?"));
        };
        temp_0_1.AsMapping.Add("level", Logic.LPC.LPCValueFactory.Create(16));
        temp_0_1.AsMapping.Add("prop", temp_0_0);
        slot_list.Add(temp_0_1);
        // For the level-15 milestone, skill_level 16 to 19 places it after the level-16 tier. In
        // that case it is added just before the level-20 milestone, which is also placed because
        // skill_level is below 21.
        if (((skill_level < 20) && (value_0 != null))){
            slot_list.Add(value_0);
            value_0 = null;
        };
        temp_0_0 = Logic.LPC.LPCValueFactory.CreateArray();
        temp_0_1 = Logic.LPC.LPCValueFactory.CreateMapping();
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(4693));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(200));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(22322));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(1));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(3));
        temp_0_1.AsMapping.Add("level", Logic.LPC.LPCValueFactory.Create(20));
        temp_0_1.AsMapping.Add("prop", temp_0_0);
        value_0 = temp_0_1;
        if (((skill_level < 21) && (value_0 != null))){
            slot_list.Add(value_0);
            value_0 = null;
        };
        temp_0_0 = Logic.LPC.LPCValueFactory.CreateArray();
        temp_0_1 = Logic.LPC.LPCValueFactory.CreateMapping();
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(4));
        if ((skill_level > 20)){
            // Tier 21 uses a factor of 80, so skill_level 23 gives (23 - 20) * 80 = 240.
            temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(((skill_level - 20) * 80)));
        }else{
            temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create("?"));
        };
        temp_0_1.AsMapping.Add("level", Logic.LPC.LPCValueFactory.Create(21));
        temp_0_1.AsMapping.Add("prop", temp_0_0);
        slot_list.Add(temp_0_1);
        if (((skill_level < 25) && (value_0 != null))){
            slot_list.Add(value_0);
            value_0 = null;
        };
        temp_0_0 = Logic.LPC.LPCValueFactory.CreateArray();
        temp_0_1 = Logic.LPC.LPCValueFactory.CreateMapping();
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(4693));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(200));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(22322));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(1));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(4));
        temp_0_1.AsMapping.Add("level", Logic.LPC.LPCValueFactory.Create(25));
        temp_0_1.AsMapping.Add("prop", temp_0_0);
        value_0 = temp_0_1;
        if (((skill_level < 26) && (value_0 != null))){
            slot_list.Add(value_0);
            value_0 = null;
        };
        temp_0_0 = Logic.LPC.LPCValueFactory.CreateArray();
        temp_0_1 = Logic.LPC.LPCValueFactory.CreateMapping();
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(2788));
        if ((skill_level > 25)){
            // Tier 26 uses the smallest factor, 20, so skill_level 28 gives 60.
            temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(((skill_level - 25) * 20)));
        }else{
            temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create("?"));
        };
        temp_0_1.AsMapping.Add("level", Logic.LPC.LPCValueFactory.Create(26));
        temp_0_1.AsMapping.Add("prop", temp_0_0);
        slot_list.Add(temp_0_1);
        if (((skill_level < 30) && (value_0 != null))){
            slot_list.Add(value_0);
            value_0 = null;
        };
        temp_0_0 = Logic.LPC.LPCValueFactory.CreateArray();
        temp_0_1 = Logic.LPC.LPCValueFactory.CreateMapping();
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(4693));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(200));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(22322));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(1));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(5));
        temp_0_1.AsMapping.Add("level", Logic.LPC.LPCValueFactory.Create(30));
        temp_0_1.AsMapping.Add("prop", temp_0_0);
        value_0 = temp_0_1;
        if (((skill_level < 31) && (value_0 != null))){
            slot_list.Add(value_0);
            value_0 = null;
        };
        temp_0_0 = Logic.LPC.LPCValueFactory.CreateArray();
        temp_0_1 = Logic.LPC.LPCValueFactory.CreateMapping();
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(26));
        if ((skill_level > 30)){
            temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(((skill_level - 30) * 40)));
        }else{
            temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create("?"));
        };
        temp_0_1.AsMapping.Add("level", Logic.LPC.LPCValueFactory.Create(31));
        temp_0_1.AsMapping.Add("prop", temp_0_0);
        slot_list.Add(temp_0_1);
        if (((skill_level < 35) && (value_0 != null))){
            slot_list.Add(value_0);
            value_0 = null;
        };
        // The level-35 milestone has no level check and is appended last, so it appears for every
        // skill_level and always ends the list.
        temp_0_0 = Logic.LPC.LPCValueFactory.CreateArray();
        temp_0_1 = Logic.LPC.LPCValueFactory.CreateMapping();
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(4693));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(200));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(22322));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(1));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(6));
        temp_0_1.AsMapping.Add("level", Logic.LPC.LPCValueFactory.Create(35));
        temp_0_1.AsMapping.Add("prop", temp_0_0);
        slot_list.Add(temp_0_1);
        // Returns the value created at the top. Every entry was added through slot_list, which was
        // taken from this value's AsArray.
        return slot_arg;
    }
    /// <summary>
    /// Same tier list, milestone placement rules and milestone count as CALC_LMSN_PROP, but with
    /// different leading ids and factors. Tier 1 uses 60 per level, tier 31 uses 100 and the others
    /// use 30, and the milestone props have 22154 as their third element. For example, at
    /// skill_level 33 tier 1 shows 1980, tier 31 shows (33 - 30) * 100 = 300, and only the M30 and
    /// M35 milestones appear.
    /// </summary>
    private static System.Object CALC_LORD_HATRED_PROP (int skill_level){
        Logic.LPC.LPCValue value_0 = null;
        Logic.LPC.LPCValue slot_arg = Logic.LPC.LPCValueFactory.CreateArray();
        Logic.LPC.LPCArray slot_list = slot_arg.AsArray;
        Logic.LPC.LPCValue slot_arg_1 = Logic.LPC.LPCValueFactory.CreateArray();
        Logic.LPC.LPCValue slot_arg_2 = Logic.LPC.LPCValueFactory.CreateMapping();
        slot_arg_1.AsArray.Add(Logic.LPC.LPCValueFactory.Create(26));
        if ((skill_level > 0)){
            slot_arg_1.AsArray.Add(Logic.LPC.LPCValueFactory.Create(((skill_level * 60))));
        }else{
            slot_arg_1.AsArray.Add(Logic.LPC.LPCValueFactory.Create("?"));
        };
        slot_arg_2.AsMapping.Add("level", Logic.LPC.LPCValueFactory.Create(1));
        slot_arg_2.AsMapping.Add("prop", slot_arg_1);
        slot_list.Add(slot_arg_2);
        Logic.LPC.LPCValue temp_0_0 = Logic.LPC.LPCValueFactory.CreateArray();
        Logic.LPC.LPCValue temp_0_1 = Logic.LPC.LPCValueFactory.CreateMapping();
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(4714));
        if ((skill_level > 5)){
            temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(((skill_level - 5) * 30)));
        }else{
            temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create("?"));
        };
        temp_0_1.AsMapping.Add("level", Logic.LPC.LPCValueFactory.Create(6));
        temp_0_1.AsMapping.Add("prop", temp_0_0);
        slot_list.Add(temp_0_1);
        temp_0_0 = Logic.LPC.LPCValueFactory.CreateArray();
        temp_0_1 = Logic.LPC.LPCValueFactory.CreateMapping();
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(4693));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(200));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(22154));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(1));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(1));
        temp_0_1.AsMapping.Add("level", Logic.LPC.LPCValueFactory.Create(10));
        temp_0_1.AsMapping.Add("prop", temp_0_0);
        // Pending-milestone handling matches CALC_LMSN_PROP. Level 10 is placed at skill_level 10
        // or less, moved after the level-11 tier at 11 to 14, and dropped from 15.
        value_0 = temp_0_1;
        if (((skill_level < 11) && (value_0 != null))){
            slot_list.Add(value_0);
            value_0 = null;
        };
        temp_0_0 = Logic.LPC.LPCValueFactory.CreateArray();
        temp_0_1 = Logic.LPC.LPCValueFactory.CreateMapping();
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(2865));
        if ((skill_level > 10)){
            temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(((skill_level - 10) * 30)));
        }else{
            temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create("?"));
        };
        temp_0_1.AsMapping.Add("level", Logic.LPC.LPCValueFactory.Create(11));
        temp_0_1.AsMapping.Add("prop", temp_0_0);
        slot_list.Add(temp_0_1);
        if (((skill_level < 15) && (value_0 != null))){
            slot_list.Add(value_0);
            value_0 = null;
        };
        temp_0_0 = Logic.LPC.LPCValueFactory.CreateArray();
        temp_0_1 = Logic.LPC.LPCValueFactory.CreateMapping();
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(4693));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(200));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(22154));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(1));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(2));
        temp_0_1.AsMapping.Add("level", Logic.LPC.LPCValueFactory.Create(15));
        temp_0_1.AsMapping.Add("prop", temp_0_0);
        value_0 = temp_0_1;
        if (((skill_level < 16) && (value_0 != null))){
            slot_list.Add(value_0);
            value_0 = null;
        };
        temp_0_0 = Logic.LPC.LPCValueFactory.CreateArray();
        temp_0_1 = Logic.LPC.LPCValueFactory.CreateMapping();
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(2866));
        if ((skill_level > 15)){
            temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(((skill_level - 15) * 30)));
        }else{
            temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create("?"));
        };
        temp_0_1.AsMapping.Add("level", Logic.LPC.LPCValueFactory.Create(16));
        temp_0_1.AsMapping.Add("prop", temp_0_0);
        slot_list.Add(temp_0_1);
        if (((skill_level < 20) && (value_0 != null))){
            slot_list.Add(value_0);
            value_0 = null;
        };
        temp_0_0 = Logic.LPC.LPCValueFactory.CreateArray();
        temp_0_1 = Logic.LPC.LPCValueFactory.CreateMapping();
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(4693));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(200));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(22154));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(1));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(3));
        temp_0_1.AsMapping.Add("level", Logic.LPC.LPCValueFactory.Create(20));
        temp_0_1.AsMapping.Add("prop", temp_0_0);
        value_0 = temp_0_1;
        if (((skill_level < 21) && (value_0 != null))){
            slot_list.Add(value_0);
            value_0 = null;
        };
        temp_0_0 = Logic.LPC.LPCValueFactory.CreateArray();
        temp_0_1 = Logic.LPC.LPCValueFactory.CreateMapping();
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(520));
        if ((skill_level > 20)){
            temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(((skill_level - 20) * 30)));
        }else{
            temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create("?"));
        };
        temp_0_1.AsMapping.Add("level", Logic.LPC.LPCValueFactory.Create(21));
        temp_0_1.AsMapping.Add("prop", temp_0_0);
        slot_list.Add(temp_0_1);
        if (((skill_level < 25) && (value_0 != null))){
            slot_list.Add(value_0);
            value_0 = null;
        };
        temp_0_0 = Logic.LPC.LPCValueFactory.CreateArray();
        temp_0_1 = Logic.LPC.LPCValueFactory.CreateMapping();
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(4693));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(200));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(22154));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(1));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(4));
        temp_0_1.AsMapping.Add("level", Logic.LPC.LPCValueFactory.Create(25));
        temp_0_1.AsMapping.Add("prop", temp_0_0);
        value_0 = temp_0_1;
        if (((skill_level < 26) && (value_0 != null))){
            slot_list.Add(value_0);
            value_0 = null;
        };
        temp_0_0 = Logic.LPC.LPCValueFactory.CreateArray();
        temp_0_1 = Logic.LPC.LPCValueFactory.CreateMapping();
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(2795));
        if ((skill_level > 25)){
            temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(((skill_level - 25) * 30)));
        }else{
            temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create("?"));
        };
        temp_0_1.AsMapping.Add("level", Logic.LPC.LPCValueFactory.Create(26));
        temp_0_1.AsMapping.Add("prop", temp_0_0);
        slot_list.Add(temp_0_1);
        if (((skill_level < 30) && (value_0 != null))){
            slot_list.Add(value_0);
            value_0 = null;
        };
        temp_0_0 = Logic.LPC.LPCValueFactory.CreateArray();
        temp_0_1 = Logic.LPC.LPCValueFactory.CreateMapping();
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(4693));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(200));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(22154));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(1));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(5));
        temp_0_1.AsMapping.Add("level", Logic.LPC.LPCValueFactory.Create(30));
        temp_0_1.AsMapping.Add("prop", temp_0_0);
        value_0 = temp_0_1;
        if (((skill_level < 31) && (value_0 != null))){
            slot_list.Add(value_0);
            value_0 = null;
        };
        temp_0_0 = Logic.LPC.LPCValueFactory.CreateArray();
        temp_0_1 = Logic.LPC.LPCValueFactory.CreateMapping();
        // Tier 31 has the largest factor in this table. At skill_level 30 or less it shows "?"
        // like every other tier.
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(527));
        if ((skill_level > 30)){
            temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(((skill_level - 30) * 100)));
        }else{
            temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create("?"));
        };
        temp_0_1.AsMapping.Add("level", Logic.LPC.LPCValueFactory.Create(31));
        temp_0_1.AsMapping.Add("prop", temp_0_0);
        slot_list.Add(temp_0_1);
        if (((skill_level < 35) && (value_0 != null))){
            slot_list.Add(value_0);
            value_0 = null;
        };
        temp_0_0 = Logic.LPC.LPCValueFactory.CreateArray();
        temp_0_1 = Logic.LPC.LPCValueFactory.CreateMapping();
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(4693));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(200));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(22154));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(1));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(6));
        temp_0_1.AsMapping.Add("level", Logic.LPC.LPCValueFactory.Create(35));
        temp_0_1.AsMapping.Add("prop", temp_0_0);
        slot_list.Add(temp_0_1);
        return slot_arg;
    }
    /// <summary>
    /// Maps Logic.ActivityM.curLordPetStatus to up to three strings from L and returns them in a
    /// mapping under "prompt1", "prompt2" and "prompt3". For S4, S6 and S8, the third string also
    /// depends on whether the player owns a particular piece of equipment.
    /// </summary>
    private static System.Object CALC_LORD_PET_ACTIVITY_DESC (){
        Logic.LPC.LPCValue temp_0_0 = Logic.LPC.LPCValueFactory.CreateMapping();
        // All three prompts start empty. A status with no case returns three empty strings, and
        // S11 and None return an empty "prompt2", rather than null.
        string prompt_1 = string.Empty;
        string prompt_2 = string.Empty;
        string prompt_3 = string.Empty;
        switch (Logic.ActivityM.curLordPetStatus) {
        case (Logic.ActivityM.LordPetStatus.S1):
            prompt_1 = L.CALC_LORD_PET_ACTIVITY_DESC_0;
            prompt_2 = L.CALC_LORD_PET_ACTIVITY_DESC_1;
            prompt_3 = L.CALC_LORD_PET_ACTIVITY_DESC_2;
            break;
        case (Logic.ActivityM.LordPetStatus.S2):
            prompt_1 = L.CALC_LORD_PET_ACTIVITY_DESC_3;
            prompt_2 = L.CALC_LORD_PET_ACTIVITY_DESC_4;
            prompt_3 = L.CALC_LORD_PET_ACTIVITY_DESC_5;
            break;
        case (Logic.ActivityM.LordPetStatus.S3):
            prompt_1 = L.CALC_LORD_PET_ACTIVITY_DESC_6;
            prompt_2 = L.CALC_LORD_PET_ACTIVITY_DESC_7;
            prompt_3 = L.CALC_LORD_PET_ACTIVITY_DESC_8;
            break;
        case (Logic.ActivityM.LordPetStatus.S4):
            prompt_1 = L.CALC_LORD_PET_ACTIVITY_DESC_9;
            prompt_2 = L.CALC_LORD_PET_ACTIVITY_DESC_10;
            // S4, S6 and S8 test indices 1, 2 and 3 of Logic.BaggageM.bulkathosEquipID with
            // Logic.EquipM.HasOwnEquip. Reaching S8 therefore needs that array to hold at least
            // four entries. Index 0 is not read here.
            if (Logic.EquipM.HasOwnEquip(Logic.BaggageM.bulkathosEquipID[1])){
                prompt_3 = L.CALC_LORD_PET_ACTIVITY_DESC_11;
            }else{
                prompt_3 = L.CALC_LORD_PET_ACTIVITY_DESC_32;
            };
            break;
        case (Logic.ActivityM.LordPetStatus.S5):
            prompt_1 = L.CALC_LORD_PET_ACTIVITY_DESC_12;
            prompt_2 = L.CALC_LORD_PET_ACTIVITY_DESC_13;
            prompt_3 = L.CALC_LORD_PET_ACTIVITY_DESC_14;
            break;
        case (Logic.ActivityM.LordPetStatus.S6):
            prompt_1 = L.CALC_LORD_PET_ACTIVITY_DESC_15;
            prompt_2 = L.CALC_LORD_PET_ACTIVITY_DESC_16;
            if (Logic.EquipM.HasOwnEquip(Logic.BaggageM.bulkathosEquipID[2])){
                prompt_3 = L.CALC_LORD_PET_ACTIVITY_DESC_17;
            }else{
                prompt_3 = L.CALC_LORD_PET_ACTIVITY_DESC_33;
            };
            break;
        case (Logic.ActivityM.LordPetStatus.S7):
            prompt_1 = L.CALC_LORD_PET_ACTIVITY_DESC_18;
            prompt_2 = L.CALC_LORD_PET_ACTIVITY_DESC_19;
            prompt_3 = L.CALC_LORD_PET_ACTIVITY_DESC_20;
            break;
        case (Logic.ActivityM.LordPetStatus.S8):
            prompt_1 = L.CALC_LORD_PET_ACTIVITY_DESC_21;
            prompt_2 = L.CALC_LORD_PET_ACTIVITY_DESC_22;
            if (Logic.EquipM.HasOwnEquip(Logic.BaggageM.bulkathosEquipID[3])){
                prompt_3 = L.CALC_LORD_PET_ACTIVITY_DESC_23;
            }else{
                prompt_3 = L.CALC_LORD_PET_ACTIVITY_DESC_34;
            };
            break;
        case (Logic.ActivityM.LordPetStatus.S9):
            prompt_1 = L.CALC_LORD_PET_ACTIVITY_DESC_24;
            prompt_2 = L.CALC_LORD_PET_ACTIVITY_DESC_25;
            prompt_3 = L.CALC_LORD_PET_ACTIVITY_DESC_26;
            break;
        case (Logic.ActivityM.LordPetStatus.S10):
            prompt_1 = L.CALC_LORD_PET_ACTIVITY_DESC_27;
            prompt_2 = L.CALC_LORD_PET_ACTIVITY_DESC_28;
            prompt_3 = L.CALC_LORD_PET_ACTIVITY_DESC_29;
            break;
        // S11 and None share their text and set only the first and third prompts.
        case (Logic.ActivityM.LordPetStatus.S11):
        case (Logic.ActivityM.LordPetStatus.None):
            prompt_1 = L.CALC_LORD_PET_ACTIVITY_DESC_30;
            prompt_3 = L.CALC_LORD_PET_ACTIVITY_DESC_31;
            break;
        }
        // All three keys are always added, even when a prompt is empty, so a reader can look up
        // each key without checking first.
        temp_0_0.AsMapping.Add("prompt1", Logic.LPC.LPCValueFactory.Create(prompt_1));
        temp_0_0.AsMapping.Add("prompt2", Logic.LPC.LPCValueFactory.Create(prompt_2));
        temp_0_0.AsMapping.Add("prompt3", Logic.LPC.LPCValueFactory.Create(prompt_3));
        return temp_0_0;
    }
    /// <summary>
    /// Returns a fixed list of five reward mappings, four of type "equip" followed by one of type
    /// "item". Each has an "icon" from L.CALC_LORD_PET_REWARD_24 to _28 and a "desc" joined from
    /// consecutive L members. The result does not depend on any state or argument.
    /// </summary>
    private static System.Object CALC_LORD_PET_REWARD (){
        Logic.LPC.LPCValue arg_0 = Logic.LPC.LPCValueFactory.CreateArray();
        // desc_1 is reset to empty before each entry, so each description holds only its own group
        // of members.
        string desc_1 = string.Empty;
        // The members are joined directly with nothing between them, so any spacing or line breaks
        // must already be inside the strings.
        desc_1+= L.CALC_LORD_PET_REWARD_1;
        desc_1+= L.CALC_LORD_PET_REWARD_2;
        desc_1+= L.CALC_LORD_PET_REWARD_3;
        Logic.LPC.LPCValue slot_arg = Logic.LPC.LPCValueFactory.CreateMapping();
        slot_arg.AsMapping.Add("type", Logic.LPC.LPCValueFactory.Create("equip"));
        slot_arg.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create(L.CALC_LORD_PET_REWARD_24));
        slot_arg.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(desc_1));
        // The four equip entries all carry this same "color" literal.
        slot_arg.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create("暗金"));
        arg_0.AsArray.Add(slot_arg);
        desc_1 = string.Empty;
        desc_1+= L.CALC_LORD_PET_REWARD_4;
        desc_1+= L.CALC_LORD_PET_REWARD_5;
        desc_1+= L.CALC_LORD_PET_REWARD_6;
        desc_1+= L.CALC_LORD_PET_REWARD_7;
        slot_arg = Logic.LPC.LPCValueFactory.CreateMapping();
        slot_arg.AsMapping.Add("type", Logic.LPC.LPCValueFactory.Create("equip"));
        slot_arg.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create(L.CALC_LORD_PET_REWARD_25));
        slot_arg.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(desc_1));
        slot_arg.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create("暗金"));
        arg_0.AsArray.Add(slot_arg);
        desc_1 = string.Empty;
        desc_1+= L.CALC_LORD_PET_REWARD_8;
        desc_1+= L.CALC_LORD_PET_REWARD_9;
        desc_1+= L.CALC_LORD_PET_REWARD_10;
        desc_1+= L.CALC_LORD_PET_REWARD_11;
        slot_arg = Logic.LPC.LPCValueFactory.CreateMapping();
        slot_arg.AsMapping.Add("type", Logic.LPC.LPCValueFactory.Create("equip"));
        slot_arg.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create(L.CALC_LORD_PET_REWARD_26));
        slot_arg.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(desc_1));
        slot_arg.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create("暗金"));
        arg_0.AsArray.Add(slot_arg);
        desc_1 = string.Empty;
        desc_1+= L.CALC_LORD_PET_REWARD_12;
        desc_1+= L.CALC_LORD_PET_REWARD_13;
        desc_1+= L.CALC_LORD_PET_REWARD_14;
        desc_1+= L.CALC_LORD_PET_REWARD_15;
        slot_arg = Logic.LPC.LPCValueFactory.CreateMapping();
        slot_arg.AsMapping.Add("type", Logic.LPC.LPCValueFactory.Create("equip"));
        slot_arg.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create(L.CALC_LORD_PET_REWARD_27));
        slot_arg.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(desc_1));
        slot_arg.AsMapping.Add("color", Logic.LPC.LPCValueFactory.Create("暗金"));
        arg_0.AsArray.Add(slot_arg);
        desc_1 = string.Empty;
        // The item description joins eight members, _16 to _23, the longest group in this list.
        desc_1+= L.CALC_LORD_PET_REWARD_16;
        desc_1+= L.CALC_LORD_PET_REWARD_17;
        desc_1+= L.CALC_LORD_PET_REWARD_18;
        desc_1+= L.CALC_LORD_PET_REWARD_19;
        desc_1+= L.CALC_LORD_PET_REWARD_20;
        desc_1+= L.CALC_LORD_PET_REWARD_21;
        desc_1+= L.CALC_LORD_PET_REWARD_22;
        desc_1+= L.CALC_LORD_PET_REWARD_23;
        slot_arg = Logic.LPC.LPCValueFactory.CreateMapping();
        // The item entry has no "color" key, so code that reads the entries must not expect one on
        // every element.
        slot_arg.AsMapping.Add("type", Logic.LPC.LPCValueFactory.Create("item"));
        slot_arg.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create(L.CALC_LORD_PET_REWARD_28));
        slot_arg.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(desc_1));
        arg_0.AsArray.Add(slot_arg);
        return arg_0;
    }
    /// <summary>
    /// Returns six entries in a fixed order: [3, maxhp_bonus_5], [2787, defence_bonus_6], the
    /// reached group count, the reached increase count, the next increase threshold, and the next
    /// group threshold. Any of the last four is an empty array when it does not apply. Both bonuses
    /// scale one base value, summed over each level step with a rate that rises every ten levels.
    /// </summary>
    private static System.Object CALC_LUCIFER_FAITH_PROP (int level){
        Logic.LPC.LPCValue return_0 = Logic.LPC.LPCValueFactory.CreateArray();
        // The base comes from the named formula CALC_LEVEL_MAX_HP evaluated at 60, so it is the
        // same for every level passed in.
        int base_value_0 = Formula<System.Int32>("CALC_LEVEL_MAX_HP",60);
        // param_1 and param_2 each hold one rate per block of ten levels. Step i uses entry i / 10
        // with integer division, so steps 0 to 9 use the first rate and steps 40 to 49 use the
        // fifth.
        List<float> param_1 = new List<float>{0.008f,0.009f,0.01f,0.011f,0.012f};
        List<float> param_2 = new List<float>{0.0016f,0.0018f,0.002f,0.0022f,0.0024f};
        // extra_group_level_9 and extra_group_increase_level_10 count how many of these thresholds
        // level has reached. Each count is then used as the index of the next threshold, which
        // only works while both lists stay in ascending order.
        List<int> extra_level_3 = new List<int>{15,30,45};
        List<int> extra_level_4 = new List<int>{5,10,15,20,25,30,35,40,45,50};
        float maxhp_bonus_5 = 0f;
        float defence_bonus_6 = 0f;
        int index_7 = 0;
        
        // Adds one step per level at the rate for its block. For level 12, ten steps at 0.008 and
        // two at 0.009 give base * 0.098 for maxhp_bonus_5; with a base of 1000 that is 98. A
        // level above 50 would index past the five rates and throw, so level must be at most 50.
        for(index_7 = 0; (index_7 < level); index_7++){
            int param_index_8 = (index_7 / 10);
            maxhp_bonus_5+= (base_value_0 * param_1[param_index_8]);
            defence_bonus_6+= (base_value_0 * param_2[param_index_8]);
        }
        // Level 0 gets one step at the first rate instead of zero, so it shows the same bonuses as
        // level 1. A negative level skips both the loop and this case and leaves both bonuses at
        // 0.
        if ((level == 0)){
            maxhp_bonus_5 = (base_value_0 * param_1[0]);
            defence_bonus_6 = (base_value_0 * param_2[0]);
        }
        int extra_group_level_9 = 0;
        
        // Counts reached group thresholds. Level 32 reaches 15 and 30, giving 2; level 45 or more
        // gives all 3.
        for(index_7 = 0; (index_7 < extra_level_3.Count); index_7++){
            if ((level >= extra_level_3[index_7])){
                extra_group_level_9++;
            }
        }
        int extra_group_increase_level_10 = 0;
        
        // Counts reached increase thresholds. Level 32 reaches 5 through 30, giving 6; level 50
        // gives all 10.
        for(index_7 = 0; (index_7 < extra_level_4.Count); index_7++){
            if ((level >= extra_level_4[index_7])){
                extra_group_increase_level_10++;
            }
        }
        // The bonuses are summed as floats and truncated toward zero by the int casts, so 98.9
        // would become 98.
        Logic.LPC.LPCValue temp_0_0 = Logic.LPC.LPCValueFactory.CreateArray();
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(3));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create((int)maxhp_bonus_5));
        return_0.AsArray.Add(temp_0_0);
        temp_0_0 = Logic.LPC.LPCValueFactory.CreateArray();
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(2787));
        temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create((int)defence_bonus_6));
        return_0.AsArray.Add(temp_0_0);
        // If no group threshold has been reached, an empty array takes this place. The empty
        // arrays keep the result at six entries in the same order for every level.
        if ((extra_group_level_9 != 0)){
            temp_0_0 = Logic.LPC.LPCValueFactory.CreateArray();
            temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(639));
            temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(extra_group_level_9));
            temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(20530));
            return_0.AsArray.Add(temp_0_0);
        }else{
            return_0.AsArray.Add(Logic.LPC.LPCValueFactory.CreateArray());
        };
        // Reports the reached increase count with the same 4000 and 23009 constants that the
        // next-threshold entry below uses.
        if ((extra_group_increase_level_10 != 0)){
            temp_0_0 = Logic.LPC.LPCValueFactory.CreateArray();
            temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(4000));
            temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(extra_group_increase_level_10));
            temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(23009));
            return_0.AsArray.Add(temp_0_0);
        }else{
            return_0.AsArray.Add(Logic.LPC.LPCValueFactory.CreateArray());
        };
        // Next increase threshold. At level 32 the count is 6, so this adds [4000, 7, 23009, 35].
        // From level 50 all ten are reached and an empty array is added instead.
        if ((extra_group_increase_level_10 < extra_level_4.Count)){
            temp_0_0 = Logic.LPC.LPCValueFactory.CreateArray();
            temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(4000));
            temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create((extra_group_increase_level_10 + 1)));
            temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(23009));
            temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(extra_level_4[extra_group_increase_level_10]));
            return_0.AsArray.Add(temp_0_0);
        }else{
            return_0.AsArray.Add(Logic.LPC.LPCValueFactory.CreateArray());
        };
        // Next group threshold. At level 32 this adds [639, 1, 20530, 45]; the second element is
        // the constant 1 whatever the count. From level 45 all three are reached and an empty
        // array is added.
        if ((extra_group_level_9 < extra_level_3.Count)){
            temp_0_0 = Logic.LPC.LPCValueFactory.CreateArray();
            temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(639));
            temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(1));
            temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(20530));
            temp_0_0.AsArray.Add(Logic.LPC.LPCValueFactory.Create(extra_level_3[extra_group_level_9]));
            return_0.AsArray.Add(temp_0_0);
        }else{
            return_0.AsArray.Add(Logic.LPC.LPCValueFactory.CreateArray());
        };
        return return_0;
    }
}
