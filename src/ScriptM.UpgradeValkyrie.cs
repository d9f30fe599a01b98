/*
 * Builds the data for skill property tables, equipment and gem upgrade costs, upgrade success
 * rates, pet upgrade growth, a user level derived from a skill, and an event reward list. Each
 * method is private and static, takes plain inputs and returns its result as an object, usually an
 * LPC array or mapping built through LPCValueFactory. The methods declare no fields and keep no
 * state between calls, so they can be called in any order. The two pet methods reach other
 * calculations only through the named Formula<int> lookups, and the cost methods read fixed values
 * from COST and L.
 */
using Logic;
using Logic.LPC;
using Logic.LPC.EFUN;
using UnityEngine;

public partial class ScriptM
{
    /// <summary>
    /// Returns an array of mappings, each holding a fixed "level" threshold and a "prop" array
    /// whose first number is a code. Entries that scale with skill_level hold the amount gained
    /// past their threshold, or the string "?" when the threshold is not yet reached. The fixed
    /// five-number entries at levels 10 and 15 differ only in their last number.
    /// </summary>
    private static object CALC_UNDERSTRAPPER_PROP(int skill_level)
    {
        // Holds the level-10 entry while it waits to be appended after the level-11 entry instead
        // of in threshold order.
        LPCValue alt_1 = null;
        var prop_value = LPCValueFactory.CreateArray();
        var prop_list = prop_value.AsArray;
        var effect_list_1 = LPCValueFactory.CreateArray();
        var effect_item_1 = LPCValueFactory.CreateMapping();
        effect_list_1.AsArray.Add(LPCValueFactory.Create(26));
        // The level-1 value grows by 30 per skill level, so skill 4 gives 120. Zero or a negative
        // skill gets the "?" placeholder instead of a number.
        if (skill_level > 0)
        {
            effect_list_1.AsArray.Add(LPCValueFactory.Create(skill_level*30));
        }
        else
        {
            effect_list_1.AsArray.Add(LPCValueFactory.Create((string)"?"));
        }
        effect_item_1.AsMapping.Add((string)"level", LPCValueFactory.Create(1));
        effect_item_1.AsMapping.Add((string)"prop", effect_list_1);
        prop_list.Add(effect_item_1);
        effect_list_1 = LPCValueFactory.CreateArray();
        effect_item_1 = LPCValueFactory.CreateMapping();
        effect_list_1.AsArray.Add(LPCValueFactory.Create(496));
        // Only levels past 5 count here: skill 8 gives (8-5)*30 = 90, and skill 5 or below gets
        // "?".
        if (skill_level > 5)
        {
            effect_list_1.AsArray.Add(LPCValueFactory.Create((skill_level-5)*30));
        }
        else
        {
            effect_list_1.AsArray.Add(LPCValueFactory.Create((string)"?"));
        }
        effect_item_1.AsMapping.Add((string)"level", LPCValueFactory.Create(6));
        effect_item_1.AsMapping.Add((string)"prop", effect_list_1);
        prop_list.Add(effect_item_1);
        effect_list_1 = LPCValueFactory.CreateArray();
        effect_item_1 = LPCValueFactory.CreateMapping();
        effect_list_1.AsArray.Add(LPCValueFactory.Create(4693));
        effect_list_1.AsArray.Add(LPCValueFactory.Create(200));
        effect_list_1.AsArray.Add(LPCValueFactory.Create(22048));
        effect_list_1.AsArray.Add(LPCValueFactory.Create(1));
        effect_list_1.AsArray.Add(LPCValueFactory.Create(1));
        effect_item_1.AsMapping.Add((string)"level", LPCValueFactory.Create(10));
        effect_item_1.AsMapping.Add((string)"prop", effect_list_1);
        // At skill 10 or below, the level-10 entry goes straight into the list in threshold order.
        // Above 10 it is parked in alt_1 and placed later.
        if (skill_level <= 10)
        {
            prop_list.Add(effect_item_1);
        }
        else
        {
            alt_1 = effect_item_1;
        }
        if (skill_level < 11 && alt_1 != null)
        {
            prop_list.Add(alt_1);
            alt_1 = null;
        }
        effect_list_1 = LPCValueFactory.CreateArray();
        effect_item_1 = LPCValueFactory.CreateMapping();
        effect_list_1.AsArray.Add(LPCValueFactory.Create(2995));
        // Grows by 20 per level past 10, so skill 13 gives 60.
        if (skill_level > 10)
        {
            effect_list_1.AsArray.Add(LPCValueFactory.Create((skill_level-10)*20));
        }
        else
        {
            effect_list_1.AsArray.Add(LPCValueFactory.Create((string)"?"));
        }
        effect_item_1.AsMapping.Add((string)"level", LPCValueFactory.Create(11));
        effect_item_1.AsMapping.Add((string)"prop", effect_list_1);
        prop_list.Add(effect_item_1);
        // For skill 11 to 14 the parked level-10 entry lands right after the level-11 entry. At
        // skill 15 or more it is never appended. For example, skill 15 yields only four entries:
        // level 1 with 450, level 6 with 300, level 11 with 100, then level 15.
        if (skill_level < 15 && alt_1 != null)
        {
            prop_list.Add(alt_1);
            alt_1 = null;
        }
        effect_list_1 = LPCValueFactory.CreateArray();
        effect_item_1 = LPCValueFactory.CreateMapping();
        effect_list_1.AsArray.Add(LPCValueFactory.Create(4693));
        effect_list_1.AsArray.Add(LPCValueFactory.Create(200));
        effect_list_1.AsArray.Add(LPCValueFactory.Create(22048));
        effect_list_1.AsArray.Add(LPCValueFactory.Create(1));
        effect_list_1.AsArray.Add(LPCValueFactory.Create(2));
        effect_item_1.AsMapping.Add((string)"level", LPCValueFactory.Create(15));
        effect_item_1.AsMapping.Add((string)"prop", effect_list_1);
        // The level-15 entry is appended at every skill level, so it is always last.
        prop_list.Add(effect_item_1);
        return prop_value;
    }

    /// <summary>
    /// Multiplies 120 by equip_ob's "level_request" and by item_ob's "rank" plus one. For example,
    /// a level_request of 20 and a rank of 2 give 120*20*3 = 7200. That product is passed to
    /// GameUtil.FormulaFloor with a second argument of 1.
    /// </summary>
    private static object CALC_UPGRADE_EQUIP_COST(Item equip_ob, Item item_ob)
    {
        var rank = item_ob.Query<int>("rank") + 1;
        var level_request = equip_ob.Query<int>("level_request");
        var cost = 120*level_request*rank;
        return (object) GameUtil.FormulaFloor(cost, 1);
    }

    /// <summary>
    /// Picks one of four cost bands by times: 0, 1 to 4, 5 to 9, and 10 or more. For example, times
    /// 4 selects the _2_TO_5 constants and times 5 the _6_TO_10 ones. The result is a mapping with
    /// "cost" and "tag" entries. A negative times falls through every band and returns null, so
    /// callers must allow for that.
    /// </summary>
    private static object CALC_UPGRADE_GEM_COST(int times)
    {
        LPCValue result = LPCValueFactory.CreateMapping();
        if (times == 0)
        {
            result.AsMapping.Add("cost", LPCValueFactory.Create(COST.PET_SACRIFICE_COST_1));
            result.AsMapping.Add("tag", LPCValueFactory.Create(L.CALC_UPGRADE_GEM_COST_1));
        }
        else if (times >= 1 && times <= 4)
        {
            result.AsMapping.Add("cost", LPCValueFactory.Create(COST.PET_SACRIFICE_COST_2_TO_5));
            result.AsMapping.Add("tag", LPCValueFactory.Create(L.CALC_UPGRADE_GEM_COST_2));
        }
        else if (times >= 5 && times <= 9)
        {
            result.AsMapping.Add("cost", LPCValueFactory.Create(COST.PET_SACRIFICE_COST_6_TO_10));
            result.AsMapping.Add("tag", LPCValueFactory.Create(L.CALC_UPGRADE_GEM_COST_3));
        }
        else if (times >= 10)
        {
            result.AsMapping.Add("cost", LPCValueFactory.Create(COST.PET_SACRIFICE_COST_11_TO));
            result.AsMapping.Add("tag", LPCValueFactory.Create(L.CALC_UPGRADE_GEM_COST_4));
        }
        else
        {
            result = null;
        }
        return result;
    }

    /// <summary>
    /// Computes the growth a main pet gains from a second pet. The second pet's "color" sets a base
    /// amount. Each of str, int, vit and dex then receives that base unless the main pet's value,
    /// from CALC_MAIN_PET_DIMENSIONS, is strictly greater than the second pet's, from
    /// CALC_PET_DIMENSIONS.
    /// </summary>
    private static object CALC_UPGRADE_PET_RESULT_INFO(Property main_pet, Property second_pet)
    {
        var second_pet_grade = second_pet.Query("color").AsInt;
        // Only colors 197, 195, 194 and 193 give a nonzero base (8, 4, 2 and 1). Any other color
        // leaves 0, so every stat and the growth total come out as 0.
        var totle_growth = 0;
        if (second_pet_grade == 197)
        {
            totle_growth = 8;
        }
        else if (second_pet_grade == 195)
        {
            totle_growth = 4;
        }
        else if (second_pet_grade == 194)
        {
            totle_growth = 2;
        }
        else if (second_pet_grade == 193)
        {
            totle_growth = 1;
        }
        // The total starts at the base, so the growth is the base times one plus the number of
        // stats credited.
        var total = totle_growth;
        LPCValue result = LPCValueFactory.CreateMapping();
        // A tie goes to the second pet: the stat is credited because the test needs the main pet
        // to be strictly greater.
        if (Formula<int>("CALC_MAIN_PET_DIMENSIONS", new object[] {main_pet, "str"}) >
            Formula<int>("CALC_PET_DIMENSIONS", new object[] {second_pet, "str"}))
        {
            result.AsMapping.Add("str", LPCValueFactory.Create(0));
        }
        else
        {
            result.AsMapping.Add("str", LPCValueFactory.Create(totle_growth));
            total = total + totle_growth;
        }
        if (Formula<int>("CALC_MAIN_PET_DIMENSIONS", new object[] {main_pet, "int"}) >
            Formula<int>("CALC_PET_DIMENSIONS", new object[] {second_pet, "int"}))
        {
            result.AsMapping.Add("int", LPCValueFactory.Create(0));
        }
        else
        {
            result.AsMapping.Add("int", LPCValueFactory.Create(totle_growth));
            total = total + totle_growth;
        }
        if (Formula<int>("CALC_MAIN_PET_DIMENSIONS", new object[] {main_pet, "vit"}) >
            Formula<int>("CALC_PET_DIMENSIONS", new object[] {second_pet, "vit"}))
        {
            result.AsMapping.Add("vit", LPCValueFactory.Create(0));
        }
        else
        {
            result.AsMapping.Add("vit", LPCValueFactory.Create(totle_growth));
            total = total + totle_growth;
        }
        if (Formula<int>("CALC_MAIN_PET_DIMENSIONS", new object[] {main_pet, "dex"}) >
            Formula<int>("CALC_PET_DIMENSIONS", new object[] {second_pet, "dex"}))
        {
            result.AsMapping.Add("dex", LPCValueFactory.Create(0));
        }
        else
        {
            result.AsMapping.Add("dex", LPCValueFactory.Create(totle_growth));
            total = total + totle_growth;
        }
        // Example: a color-195 second pet with a weaker main pet in int and dex only gives str 0,
        // int 4, vit 0, dex 4 and growth 4+4+4 = 12.
        result.AsMapping.Add("growth", LPCValueFactory.Create(total));
        return result;
    }

    /// <summary>
    /// Same rules as CALC_UPGRADE_PET_RESULT_INFO, but the second pet is a RecruitedPet. Its base
    /// comes from petType, and its stats are read directly from petStr, petInt, petVit and petDex
    /// instead of through CALC_PET_DIMENSIONS.
    /// </summary>
    private static object CALC_UPGRADE_PET_RECRUIT_INFO(Property main_pet, RecruitedPet second_pet)
    {
        var second_pet_grade = second_pet.petType;
        var totle_growth = 0;
        if (second_pet_grade == 197)
        {
            totle_growth = 8;
        }
        else if (second_pet_grade == 195)
        {
            totle_growth = 4;
        }
        else if (second_pet_grade == 194)
        {
            totle_growth = 2;
        }
        else if (second_pet_grade == 193)
        {
            totle_growth = 1;
        }
        var total = totle_growth;
        LPCValue result = LPCValueFactory.CreateMapping();
        // As in the other version, a tie credits the stat with the base amount.
        if (Formula<int>("CALC_MAIN_PET_DIMENSIONS", new object[] {main_pet, "str"}) >
            second_pet.petStr)
        {
            result.AsMapping.Add("str", LPCValueFactory.Create(0));
        }
        else
        {
            result.AsMapping.Add("str", LPCValueFactory.Create(totle_growth));
            total = total + totle_growth;
        }
        if (Formula<int>("CALC_MAIN_PET_DIMENSIONS", new object[] {main_pet, "int"}) >
            second_pet.petInt)
        {
            result.AsMapping.Add("int", LPCValueFactory.Create(0));
        }
        else
        {
            result.AsMapping.Add("int", LPCValueFactory.Create(totle_growth));
            total = total + totle_growth;
        }
        if (Formula<int>("CALC_MAIN_PET_DIMENSIONS", new object[] {main_pet, "vit"}) >
            second_pet.petVit)
        {
            result.AsMapping.Add("vit", LPCValueFactory.Create(0));
        }
        else
        {
            result.AsMapping.Add("vit", LPCValueFactory.Create(totle_growth));
            total = total + totle_growth;
        }
        if (Formula<int>("CALC_MAIN_PET_DIMENSIONS", new object[] {main_pet, "dex"}) >
            second_pet.petDex)
        {
            result.AsMapping.Add("dex", LPCValueFactory.Create(0));
        }
        else
        {
            result.AsMapping.Add("dex", LPCValueFactory.Create(totle_growth));
            total = total + totle_growth;
        }
        result.AsMapping.Add("growth", LPCValueFactory.Create(total));
        return result;
    }

    /// <summary>
    /// Returns the success rate for upgrading equip_ob with material item_ob. The material's
    /// class_id picks a three-step table, and the equipment's current rank indexes it. For example,
    /// class 52401 at rank 1 gives 50.
    /// </summary>
    private static object CALC_UPGRADE_RATE(Item equip_ob, Item item_ob)
    {
        // Unlike CALC_UPGRADE_EQUIP_COST, the rank here is read from equip_ob, not from the
        // material.
        var rank = equip_ob.Query<int>("rank");
        var class_id = item_ob.Query("class_id").AsInt;
        switch (class_id)
        {
            case 52400:
                int[] MATERIAL_UPGRADE_RATE_1 = new int[3] {50, 25, 1};
                // Rank 3 or above runs past the three-entry table and yields 0, as does any
                // class_id not listed.
                if (rank >= MATERIAL_UPGRADE_RATE_1.Length)
                    return 0;
                return MATERIAL_UPGRADE_RATE_1[rank];
            case 52401:
                int[] MATERIAL_UPGRADE_RATE_2 = new int[3] {70, 50, 25};
                if (rank >= MATERIAL_UPGRADE_RATE_2.Length)
                    return 0;
                return MATERIAL_UPGRADE_RATE_2[rank];
            case 52402:
                int[] MATERIAL_UPGRADE_RATE_3 = new int[3] {100, 75, 50};
                if (rank >= MATERIAL_UPGRADE_RATE_3.Length)
                    return 0;
                return MATERIAL_UPGRADE_RATE_3[rank];
            default:
                return 0;
        }
    }

    /// <summary>
    /// Maps a skill level and rank to a user level. Each rank step adds 9 and each level step adds
    /// 3.
    /// </summary>
    private static object CALC_USER_LEVEL_BY_SKILL(int skill_level, int skill_rank)
    {
        int result;
        // Skill level 1 at rank 1 would give 0 from the formula, so it returns 1 instead.
        // Otherwise rank 2 at level 3 gives 9 + 6 = 15, and rank 1 at level 2 gives 3.
        if (skill_level == 1 && skill_rank == 1)
            result = skill_level;
        else
            result = (skill_rank - 1)*9 + (skill_level - 1)*3;
        return result;
    }

    /// <summary>
    /// Returns an array of five reward mappings, each with "type", "icon" and "desc". Only the
    /// first has type "equip".
    /// </summary>
    private static object CALC_VALENTINE_ACTIVITY_REWARD()
    {
        var reward_inf = LPCValueFactory.CreateArray();
        // The seven localized strings are joined back to back with no separator added, forming the
        // first reward's description.
        var reward_desc = string.Empty;
        reward_desc += L.CALC_VALENTINE_ACTIVITY_REWARD_1;
        reward_desc += L.CALC_VALENTINE_ACTIVITY_REWARD_2;
        reward_desc += L.CALC_VALENTINE_ACTIVITY_REWARD_3;
        reward_desc += L.CALC_VALENTINE_ACTIVITY_REWARD_4;
        reward_desc += L.CALC_VALENTINE_ACTIVITY_REWARD_5;
        reward_desc += L.CALC_VALENTINE_ACTIVITY_REWARD_6;
        reward_desc += L.CALC_VALENTINE_ACTIVITY_REWARD_7;
        LPCValue data = LPCValueFactory.CreateMapping();
        data.AsMapping.Add("type", LPCValueFactory.Create("equip"));
        data.AsMapping.Add("icon", LPCValueFactory.Create("40717"));
        data.AsMapping.Add("desc", LPCValueFactory.Create(reward_desc));
        reward_inf.AsArray.Add(data);
        data = LPCValueFactory.CreateMapping();
        data.AsMapping.Add("type", LPCValueFactory.Create("item"));
        data.AsMapping.Add("icon", LPCValueFactory.Create("60037"));
        data.AsMapping.Add("desc", LPCValueFactory.Create(L.CALC_VALENTINE_ACTIVITY_REWARD_8));
        reward_inf.AsArray.Add(data);
        data = LPCValueFactory.CreateMapping();
        data.AsMapping.Add("type", LPCValueFactory.Create("item"));
        data.AsMapping.Add("icon", LPCValueFactory.Create("money"));
        data.AsMapping.Add("desc", LPCValueFactory.Create(L.CALC_VALENTINE_ACTIVITY_REWARD_9));
        reward_inf.AsArray.Add(data);
        data = LPCValueFactory.CreateMapping();
        data.AsMapping.Add("type", LPCValueFactory.Create("item"));
        data.AsMapping.Add("icon", LPCValueFactory.Create("lineage"));
        data.AsMapping.Add("desc", LPCValueFactory.Create(L.CALC_VALENTINE_ACTIVITY_REWARD_10));
        reward_inf.AsArray.Add(data);
        data = LPCValueFactory.CreateMapping();
        data.AsMapping.Add("type", LPCValueFactory.Create("item"));
        data.AsMapping.Add("icon", LPCValueFactory.Create("skill_learn_point"));
        data.AsMapping.Add("desc", LPCValueFactory.Create(L.CALC_VALENTINE_ACTIVITY_REWARD_11));
        reward_inf.AsArray.Add(data);
        return reward_inf;
    }

    /// <summary>
    /// Returns five property arrays, four of which scale with the adjusted skill level. Input 11
    /// becomes 10 and gives 300, 200, 200 and 100, with the fifth entry ending in 0. Input 1 gives
    /// all zeros, and input 0 gives negative values.
    /// </summary>
    private static object CALC_VALKYRIE_PROP(int skill_level)
    {
        // The skill level is reduced by one before scaling, so the first level contributes
        // nothing.
        skill_level--;
        int i = 0;
        // Input 22 is capped again to 20 and sets i to 1. It therefore yields 600, 400, 400 and
        // 200 with the fifth entry ending in 1, instead of the 630, 420, 420 and 210 that a level
        // of 21 would give.
        if (skill_level == 21)
        {
            skill_level--;
            i++;
        }
        LPCValue prop_value = LPCValueFactory.CreateArray();
        LPCValue real_prop = LPCValueFactory.CreateArray();
        real_prop.AsArray.Add(LPCValueFactory.Create(13));
        real_prop.AsArray.Add(LPCValueFactory.Create(skill_level * 30));
        prop_value.AsArray.Add(real_prop);
        real_prop = LPCValueFactory.CreateArray();
        real_prop.AsArray.Add(LPCValueFactory.Create(25));
        real_prop.AsArray.Add(LPCValueFactory.Create(skill_level * 20));
        prop_value.AsArray.Add(real_prop);
        real_prop = LPCValueFactory.CreateArray();
        real_prop.AsArray.Add(LPCValueFactory.Create(26));
        real_prop.AsArray.Add(LPCValueFactory.Create(skill_level * 20));
        prop_value.AsArray.Add(real_prop);
        real_prop = LPCValueFactory.CreateArray();
        real_prop.AsArray.Add(LPCValueFactory.Create(2977));
        real_prop.AsArray.Add(LPCValueFactory.Create(skill_level * 10));
        prop_value.AsArray.Add(real_prop);
        real_prop = LPCValueFactory.CreateArray();
        real_prop.AsArray.Add(LPCValueFactory.Create(4693));
        real_prop.AsArray.Add(LPCValueFactory.Create(200));
        real_prop.AsArray.Add(LPCValueFactory.Create(22010));
        real_prop.AsArray.Add(LPCValueFactory.Create(1));
        // i is 1 only in the capped case above, and 0 otherwise.
        real_prop.AsArray.Add(LPCValueFactory.Create(i));
        prop_value.AsArray.Add(real_prop);
        return prop_value;
    }

    /// <summary>
    /// Builds an entry list like CALC_UNDERSTRAPPER_PROP's, but with scaling entries at levels 1,
    /// 6, 11, 16, 21 and 26, and fixed entries at levels 10, 15, 20, 25 and 30 that differ only in
    /// their last number (1 to 5). Scaling values use the amount past each threshold, with "?"
    /// below it. Skill 30 gives 900, 750, 600, 1500, 300 and 300.
    /// </summary>
    private static object CALC_VALKYRIE_TWO_PROP(int skill_level)
    {
        // Holds the most recent fixed entry until the skill level decides where it goes.
        LPCValue alt_1 = null;
        var prop_value = LPCValueFactory.CreateArray();
        var prop_list = prop_value.AsArray;
        var effect_list_1 = LPCValueFactory.CreateArray();
        var effect_item_1 = LPCValueFactory.CreateMapping();
        effect_list_1.AsArray.Add(LPCValueFactory.Create(496));
        if (skill_level > 0)
        {
            effect_list_1.AsArray.Add(LPCValueFactory.Create(skill_level * 30));
        }
        else
        {
            effect_list_1.AsArray.Add(LPCValueFactory.Create((string)"?"));
        }
        effect_item_1.AsMapping.Add((string)"level", LPCValueFactory.Create(1));
        effect_item_1.AsMapping.Add((string)"prop", effect_list_1);
        prop_list.Add(effect_item_1);
        effect_list_1 = LPCValueFactory.CreateArray();
        effect_item_1 = LPCValueFactory.CreateMapping();
        effect_list_1.AsArray.Add(LPCValueFactory.Create(2774));
        if (skill_level > 5)
        {
            effect_list_1.AsArray.Add(LPCValueFactory.Create((skill_level - 5) * 30));
        }
        else
        {
            effect_list_1.AsArray.Add(LPCValueFactory.Create((string)"?"));
        }
        effect_item_1.AsMapping.Add((string)"level", LPCValueFactory.Create(6));
        effect_item_1.AsMapping.Add((string)"prop", effect_list_1);
        prop_list.Add(effect_item_1);
        effect_list_1 = LPCValueFactory.CreateArray();
        effect_item_1 = LPCValueFactory.CreateMapping();
        effect_list_1.AsArray.Add(LPCValueFactory.Create(4693));
        effect_list_1.AsArray.Add(LPCValueFactory.Create(200));
        effect_list_1.AsArray.Add(LPCValueFactory.Create(22256));
        effect_list_1.AsArray.Add(LPCValueFactory.Create(1));
        effect_list_1.AsArray.Add(LPCValueFactory.Create(1));
        effect_item_1.AsMapping.Add((string)"level", LPCValueFactory.Create(10));
        effect_item_1.AsMapping.Add((string)"prop", effect_list_1);
        // Each fixed entry is parked first. It is appended at once while the skill is below the
        // next scaling threshold. It is appended after that next scaling entry while the skill is
        // still below the following fixed threshold. Past that, it is dropped.
        alt_1 = effect_item_1;
        if (skill_level < 11 && alt_1 != null)
        {
            prop_list.Add(alt_1);
            alt_1 = null;
        }
        effect_list_1 = LPCValueFactory.CreateArray();
        effect_item_1 = LPCValueFactory.CreateMapping();
        effect_list_1.AsArray.Add(LPCValueFactory.Create(13));
        if (skill_level > 10)
        {
            effect_list_1.AsArray.Add(LPCValueFactory.Create((skill_level - 10) * 30));
        }
        else
        {
            effect_list_1.AsArray.Add(LPCValueFactory.Create((string)"?"));
        }
        effect_item_1.AsMapping.Add((string)"level", LPCValueFactory.Create(11));
        effect_item_1.AsMapping.Add((string)"prop", effect_list_1);
        prop_list.Add(effect_item_1);
        // Example at skill 12: the order becomes levels 1, 6, 11, then 10, followed by 15, 16, 20,
        // 21, 25, 26 and 30, eleven entries in all.
        if (skill_level < 15 && alt_1 != null)
        {
            prop_list.Add(alt_1);
            alt_1 = null;
        }
        effect_list_1 = LPCValueFactory.CreateArray();
        effect_item_1 = LPCValueFactory.CreateMapping();
        effect_list_1.AsArray.Add(LPCValueFactory.Create(4693));
        effect_list_1.AsArray.Add(LPCValueFactory.Create(200));
        effect_list_1.AsArray.Add(LPCValueFactory.Create(22256));
        effect_list_1.AsArray.Add(LPCValueFactory.Create(1));
        effect_list_1.AsArray.Add(LPCValueFactory.Create(2));
        effect_item_1.AsMapping.Add((string)"level", LPCValueFactory.Create(15));
        effect_item_1.AsMapping.Add((string)"prop", effect_list_1);
        // Reassigning alt_1 here discards an unplaced level-10 entry, so at skill 15 or more it is
        // never in the list. The same happens to each later fixed entry.
        alt_1 = effect_item_1;
        if (skill_level < 16 && alt_1 != null)
        {
            prop_list.Add(alt_1);
            alt_1 = null;
        }
        effect_list_1 = LPCValueFactory.CreateArray();
        effect_item_1 = LPCValueFactory.CreateMapping();
        effect_list_1.AsArray.Add(LPCValueFactory.Create(527));
        if (skill_level > 15)
        {
            // This scaling entry grows by 100 per level past 15, so skill 18 gives 300.
            effect_list_1.AsArray.Add(LPCValueFactory.Create((skill_level - 15) * 100));
        }
        else
        {
            effect_list_1.AsArray.Add(LPCValueFactory.Create((string)"?"));
        }
        effect_item_1.AsMapping.Add((string)"level", LPCValueFactory.Create(16));
        effect_item_1.AsMapping.Add((string)"prop", effect_list_1);
        prop_list.Add(effect_item_1);
        if (skill_level < 20 && alt_1 != null)
        {
            prop_list.Add(alt_1);
            alt_1 = null;
        }
        effect_list_1 = LPCValueFactory.CreateArray();
        effect_item_1 = LPCValueFactory.CreateMapping();
        effect_list_1.AsArray.Add(LPCValueFactory.Create(4693));
        effect_list_1.AsArray.Add(LPCValueFactory.Create(200));
        effect_list_1.AsArray.Add(LPCValueFactory.Create(22256));
        effect_list_1.AsArray.Add(LPCValueFactory.Create(1));
        effect_list_1.AsArray.Add(LPCValueFactory.Create(3));
        effect_item_1.AsMapping.Add((string)"level", LPCValueFactory.Create(20));
        effect_item_1.AsMapping.Add((string)"prop", effect_list_1);
        alt_1 = effect_item_1;
        if (skill_level < 21 && alt_1 != null)
        {
            prop_list.Add(alt_1);
            alt_1 = null;
        }
        effect_list_1 = LPCValueFactory.CreateArray();
        effect_item_1 = LPCValueFactory.CreateMapping();
        effect_list_1.AsArray.Add(LPCValueFactory.Create(2995));
        if (skill_level > 20)
        {
            effect_list_1.AsArray.Add(LPCValueFactory.Create((skill_level - 20) * 30));
        }
        else
        {
            effect_list_1.AsArray.Add(LPCValueFactory.Create((string)"?"));
        }
        effect_item_1.AsMapping.Add((string)"level", LPCValueFactory.Create(21));
        effect_item_1.AsMapping.Add((string)"prop", effect_list_1);
        prop_list.Add(effect_item_1);
        if (skill_level < 25 && alt_1 != null)
        {
            prop_list.Add(alt_1);
            alt_1 = null;
        }
        effect_list_1 = LPCValueFactory.CreateArray();
        effect_item_1 = LPCValueFactory.CreateMapping();
        effect_list_1.AsArray.Add(LPCValueFactory.Create(4693));
        effect_list_1.AsArray.Add(LPCValueFactory.Create(200));
        effect_list_1.AsArray.Add(LPCValueFactory.Create(22256));
        effect_list_1.AsArray.Add(LPCValueFactory.Create(1));
        effect_list_1.AsArray.Add(LPCValueFactory.Create(4));
        effect_item_1.AsMapping.Add((string)"level", LPCValueFactory.Create(25));
        effect_item_1.AsMapping.Add((string)"prop", effect_list_1);
        alt_1 = effect_item_1;
        if (skill_level < 26 && alt_1 != null)
        {
            prop_list.Add(alt_1);
            alt_1 = null;
        }
        effect_list_1 = LPCValueFactory.CreateArray();
        effect_item_1 = LPCValueFactory.CreateMapping();
        effect_list_1.AsArray.Add(LPCValueFactory.Create(2774));
        if (skill_level > 25)
        {
            effect_list_1.AsArray.Add(LPCValueFactory.Create((skill_level - 25) * 60));
        }
        else
        {
            effect_list_1.AsArray.Add(LPCValueFactory.Create((string)"?"));
        }
        effect_item_1.AsMapping.Add((string)"level", LPCValueFactory.Create(26));
        effect_item_1.AsMapping.Add((string)"prop", effect_list_1);
        prop_list.Add(effect_item_1);
        // A level-25 entry still held here is dropped at skill 30, because nothing reads alt_1
        // afterwards.
        if (skill_level < 30 && alt_1 != null)
        {
            prop_list.Add(alt_1);
            alt_1 = null;
        }
        effect_list_1 = LPCValueFactory.CreateArray();
        effect_item_1 = LPCValueFactory.CreateMapping();
        effect_list_1.AsArray.Add(LPCValueFactory.Create(4693));
        effect_list_1.AsArray.Add(LPCValueFactory.Create(200));
        effect_list_1.AsArray.Add(LPCValueFactory.Create(22256));
        effect_list_1.AsArray.Add(LPCValueFactory.Create(1));
        effect_list_1.AsArray.Add(LPCValueFactory.Create(5));
        effect_item_1.AsMapping.Add((string)"level", LPCValueFactory.Create(30));
        effect_item_1.AsMapping.Add((string)"prop", effect_list_1);
        // The level-30 entry is appended at every skill level.
        prop_list.Add(effect_item_1);
        return prop_value;
    }

    /// <summary>
    /// Scales linearly, at 30 per skill level, so skill 7 gives 210.
    /// </summary>
    private static object CALC_VALKYRIE_UPGRADE_REQUEST(int skill_level, int rarity)
    {
        return skill_level * 30;
    }
}
