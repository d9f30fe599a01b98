/*
 * Computes pet numbers for the ScriptM formula set: a skill-level unlock table, penetration
 * damage, stat dimensions, equipment slot counts, evaluation cost and text, extraction value, and
 * two fight scores. Each method reads the property it is given through Query, QueryAttrib or
 * AttribM, and keeps nothing between calls. Several results are built by calling Formula<T> with
 * names that match methods here, such as CALC_PET_EVALUATION_COST inside CALC_PET_EVALUATION_DESC.
 * The fight value adds up five private scoring helpers. The growth fight value picks its helpers
 * by whether the object has a class_id, and then always adds the equipment score, which in turn
 * adds the blacksmith value of each equipped item.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Logic;
using Logic.LPC;

public partial class ScriptM
{
    /// <summary>
    /// Builds an ordered LPC array of {level, prop} mappings. Each prop array holds a fixed first
    /// number. For the ordinary tiers (1, 6, 11, 16, 21, 26, 31), the second number grows with
    /// skill_level past the tier's threshold, or is "?" if that threshold is not reached yet. For
    /// example, skill_level 8 gives [25, 400] at level 1, [13, 90] at level 6 and [2865, "?"] at
    /// level 11. Tiers 10 to 35 carry a five-number prop that differs only in its last number.
    /// </summary>
    private static object CALC_ONE_LIKE_PROP(int skill_level)
    {
        // Holds a pending special tier (levels 10, 15, 20, 25, 30). It is appended as soon as a
        // check below finds skill_level under the limit, and then cleared. If it is still pending
        // when the next special tier is built, it is overwritten and never appended.
        LPCValue prop = null;
        LPCValue value = LPCValueFactory.CreateArray();
        LPCArray array = value.AsArray;

        LPCValue temp = LPCValueFactory.CreateArray();
        LPCValue mapping = LPCValueFactory.CreateMapping();

        temp.AsArray.Add(LPCValueFactory.Create(25));
        if (skill_level > 0)
        {
            temp.AsArray.Add(LPCValueFactory.Create(skill_level * 50));
        }
        else
        {
            temp.AsArray.Add(LPCValueFactory.Create("?"));
        }
        mapping.AsMapping.Add("level", LPCValueFactory.Create(1));
        mapping.AsMapping.Add("prop", temp);
        array.Add(mapping);


        temp = LPCValueFactory.CreateArray();
        mapping = LPCValueFactory.CreateMapping();

        temp.AsArray.Add(LPCValueFactory.Create(13));
        if (skill_level > 5)
        {
            temp.AsArray.Add(LPCValueFactory.Create((skill_level - 5) * 30));
        }
        else
        {
            temp.AsArray.Add(LPCValueFactory.Create("?"));
        }
        mapping.AsMapping.Add("level", LPCValueFactory.Create(6));
        mapping.AsMapping.Add("prop", temp);
        array.Add(mapping);


        temp = LPCValueFactory.CreateArray();
        mapping = LPCValueFactory.CreateMapping();

        temp.AsArray.Add(LPCValueFactory.Create(4693));
        temp.AsArray.Add(LPCValueFactory.Create(200));
        temp.AsArray.Add(LPCValueFactory.Create(22266));
        temp.AsArray.Add(LPCValueFactory.Create(1));
        temp.AsArray.Add(LPCValueFactory.Create(1));

        mapping.AsMapping.Add("level", LPCValueFactory.Create(10));
        mapping.AsMapping.Add("prop", temp);
        prop = mapping;

        // If skill_level is 10 or less, the level-10 tier goes in right away, before level 11.
        // Otherwise it waits for the check after level 11. Example: skill_level 12 yields the
        // order 1, 6, 11, 10, 15, 16, 20, ...
        if (skill_level < 11 && prop != null)
        {
            array.Add(prop);
            prop = null;
        }

        temp = LPCValueFactory.CreateArray();
        mapping = LPCValueFactory.CreateMapping();

        temp.AsArray.Add(LPCValueFactory.Create(2865));
        if (skill_level > 10)
        {
            temp.AsArray.Add(LPCValueFactory.Create((skill_level - 10) * 30));
        }
        else
        {
            temp.AsArray.Add(LPCValueFactory.Create("?"));
        }
        mapping.AsMapping.Add("level", LPCValueFactory.Create(11));
        mapping.AsMapping.Add("prop", temp);
        array.Add(mapping);


        // A pending level-10 tier is placed after level 11 only while skill_level is below 15. At
        // 15 or more it stays pending and is replaced by the level-15 tier, so it is dropped from
        // the result.
        if (skill_level < 15 && prop != null)
        {
            array.Add(prop);
            prop = null;
        }

        temp = LPCValueFactory.CreateArray();
        mapping = LPCValueFactory.CreateMapping();

        temp.AsArray.Add(LPCValueFactory.Create(4693));
        temp.AsArray.Add(LPCValueFactory.Create(200));
        temp.AsArray.Add(LPCValueFactory.Create(22266));
        temp.AsArray.Add(LPCValueFactory.Create(1));
        temp.AsArray.Add(LPCValueFactory.Create(2));

        mapping.AsMapping.Add("level", LPCValueFactory.Create(15));
        mapping.AsMapping.Add("prop", temp);
        prop = mapping;

        // Same pattern as level 10: the tier is appended at once when skill_level is 15 or less.
        // Otherwise it is held for the check after level 16, where it is kept only if skill_level
        // is below 20.
        if (skill_level < 16 && prop != null)
        {
            array.Add(prop);
            prop = null;
        }

        temp = LPCValueFactory.CreateArray();
        mapping = LPCValueFactory.CreateMapping();

        temp.AsArray.Add(LPCValueFactory.Create(13));
        if (skill_level > 15)
        {
            temp.AsArray.Add(LPCValueFactory.Create((skill_level - 15) * 30));
        }
        else
        {
            temp.AsArray.Add(LPCValueFactory.Create("?"));
        }
        mapping.AsMapping.Add("level", LPCValueFactory.Create(16));
        mapping.AsMapping.Add("prop", temp);
        array.Add(mapping);


        if (skill_level < 20 && prop != null)
        {
            array.Add(prop);
            prop = null;
        }

        temp = LPCValueFactory.CreateArray();
        mapping = LPCValueFactory.CreateMapping();

        temp.AsArray.Add(LPCValueFactory.Create(4693));
        temp.AsArray.Add(LPCValueFactory.Create(200));
        temp.AsArray.Add(LPCValueFactory.Create(22266));
        temp.AsArray.Add(LPCValueFactory.Create(1));
        temp.AsArray.Add(LPCValueFactory.Create(3));

        mapping.AsMapping.Add("level", LPCValueFactory.Create(20));
        mapping.AsMapping.Add("prop", temp);
        prop = mapping;

        if (skill_level < 21 && prop != null)
        {
            array.Add(prop);
            prop = null;
        }

        temp = LPCValueFactory.CreateArray();
        mapping = LPCValueFactory.CreateMapping();

        temp.AsArray.Add(LPCValueFactory.Create(4715));
        if (skill_level > 20)
        {
            temp.AsArray.Add(LPCValueFactory.Create((skill_level - 20) * 20));
        }
        else
        {
            temp.AsArray.Add(LPCValueFactory.Create("?"));
        }
        mapping.AsMapping.Add("level", LPCValueFactory.Create(21));
        mapping.AsMapping.Add("prop", temp);
        array.Add(mapping);


        // For skill_level 40, every pending special tier is overwritten in turn, so the result is
        // 1, 6, 11, 16, 21, 26, 31, 35.
        if (skill_level < 25 && prop != null)
        {
            array.Add(prop);
            prop = null;
        }

        temp = LPCValueFactory.CreateArray();
        mapping = LPCValueFactory.CreateMapping();

        temp.AsArray.Add(LPCValueFactory.Create(4693));
        temp.AsArray.Add(LPCValueFactory.Create(200));
        temp.AsArray.Add(LPCValueFactory.Create(22266));
        temp.AsArray.Add(LPCValueFactory.Create(1));
        temp.AsArray.Add(LPCValueFactory.Create(4));

        mapping.AsMapping.Add("level", LPCValueFactory.Create(25));
        mapping.AsMapping.Add("prop", temp);
        prop = mapping;

        if (skill_level < 26 && prop != null)
        {
            array.Add(prop);
            prop = null;
        }

        temp = LPCValueFactory.CreateArray();
        mapping = LPCValueFactory.CreateMapping();

        temp.AsArray.Add(LPCValueFactory.Create(520));
        if (skill_level > 25)
        {
            temp.AsArray.Add(LPCValueFactory.Create((skill_level - 25) * 50));
        }
        else
        {
            temp.AsArray.Add(LPCValueFactory.Create("?"));
        }
        mapping.AsMapping.Add("level", LPCValueFactory.Create(26));
        mapping.AsMapping.Add("prop", temp);
        array.Add(mapping);


        if (skill_level < 30 && prop != null)
        {
            array.Add(prop);
            prop = null;
        }

        temp = LPCValueFactory.CreateArray();
        mapping = LPCValueFactory.CreateMapping();

        temp.AsArray.Add(LPCValueFactory.Create(4693));
        temp.AsArray.Add(LPCValueFactory.Create(200));
        temp.AsArray.Add(LPCValueFactory.Create(22266));
        temp.AsArray.Add(LPCValueFactory.Create(1));
        temp.AsArray.Add(LPCValueFactory.Create(5));

        mapping.AsMapping.Add("level", LPCValueFactory.Create(30));
        mapping.AsMapping.Add("prop", temp);
        prop = mapping;

        if (skill_level < 31 && prop != null)
        {
            array.Add(prop);
            prop = null;
        }

        temp = LPCValueFactory.CreateArray();
        mapping = LPCValueFactory.CreateMapping();

        temp.AsArray.Add(LPCValueFactory.Create(25));
        if (skill_level > 30)
        {
            temp.AsArray.Add(LPCValueFactory.Create((skill_level - 30) * 100));
        }
        else
        {
            temp.AsArray.Add(LPCValueFactory.Create("?"));
        }

        mapping.AsMapping.Add("level", LPCValueFactory.Create(31));
        mapping.AsMapping.Add("prop", temp);
        array.Add(mapping);


        if (skill_level < 35 && prop != null)
        {
            array.Add(prop);
            prop = null;
        }

        temp = LPCValueFactory.CreateArray();
        mapping = LPCValueFactory.CreateMapping();

        temp.AsArray.Add(LPCValueFactory.Create(4693));
        temp.AsArray.Add(LPCValueFactory.Create(200));
        temp.AsArray.Add(LPCValueFactory.Create(22266));
        temp.AsArray.Add(LPCValueFactory.Create(1));
        temp.AsArray.Add(LPCValueFactory.Create(6));

        mapping.AsMapping.Add("level", LPCValueFactory.Create(35));
        mapping.AsMapping.Add("prop", temp);
        // The level-35 tier is appended with no condition, so it always closes the array.
        array.Add(mapping);

        return value;
    }

    private static object CALC_PENETRATE_DAMAGE(int deadly_value, LPCValue level)
    {
        int levelValue = level.AsInt;
        // Computed as 60·deadly_value divided by 2% of the level's max HP, then scaled by
        // 40/(level+40) in double and truncated. Example: deadly 100, max HP 5000, level 10 gives
        // 6000/100 = 60, then 60·40/50 = 48.
        int penetrate_damage = (int)(60 * deadly_value / (0.02 * Formula<int>("CALC_LEVEL_MAX_HP", levelValue)) * 40 / (levelValue + 40));
        return penetrate_damage;
    }

    private static object CALC_PET_ACTIVITY_SKILL_COUNT(Property pet)
    {
        // The count is a base of 3 plus the pet's active_skill_can_learn_level attribute.
        return 3 + pet.QueryAttrib("active_skill_can_learn_level");
    }

    /// <summary>
    /// Adds the stored dimension value and the matching growth_addon entry. Pets of color 195 then
    /// add a bonus from the ex_skills entry keyed 1, and pets of color 197 add one from the entry
    /// keyed 20. A null pet yields 0.
    /// </summary>
    private static object CALC_PET_DIMENSIONS(Property pet, string dimension)
    {
        int value = 0;
        if (pet == null)
            return 0;

        value += pet.Query<int>(dimension);
        LPCValue growth = pet.Query("growth_addon");
        if (growth != null && growth.IsMapping && growth.AsMapping.ContainsKey(dimension))
        {
            value += growth.AsMapping[dimension].AsInt;
        }

        if (pet.Query<int>("color") == 195)
        {
            int addLevel = 0;
            if (pet.Query("ex_skills") != null && pet.Query("ex_skills").IsMapping && pet.Query("ex_skills").AsMapping.Count > 0)
            {
                addLevel = pet.Query("ex_skills").AsMapping[1].AsInt;
            }
            // The offsets stagger the bonuses: str rises at levels 1, 11, 21, int at 2, 12, vit at
            // 3, 13 and dex at 4, 14. Example: addLevel 12 gives str (21)/10 = 2, int 20/10 = 2,
            // vit 19/10 = 1 and dex 18/10 = 1. Any other dimension gets no bonus.
            switch (dimension)
            {
                case "str":
                    if (addLevel > 0)
                        value += (addLevel + 9) / 10;
                    break;
                case "int":
                    if (addLevel > 1)
                        value += (addLevel + 8) / 10;
                    break;
                case "vit":
                    if (addLevel > 2)
                        value += (addLevel + 7) / 10;
                    break;
                case "dex":
                    if (addLevel > 3)
                        value += (addLevel + 6) / 10;
                    break;
                default:
                    break;
            }
        }

        if (pet.Query<int>("color") == 197)
        {
            int oggAddLevel = 0;
            if (pet.Query("ex_skills") != null && pet.Query("ex_skills").IsMapping)
            {
                oggAddLevel = pet.Query("ex_skills").AsMapping[20].AsInt;
            }
            // Uses the same staggered rounding as the color-195 branch, only with the level taken
            // from ex_skills key 20.
            switch (dimension)
            {
                case "str":
                    if (oggAddLevel > 0)
                        value += (oggAddLevel + 9) / 10;
                    break;
                case "int":
                    if (oggAddLevel > 1)
                        value += (oggAddLevel + 8) / 10;
                    break;
                case "vit":
                    if (oggAddLevel > 2)
                        value += (oggAddLevel + 7) / 10;
                    break;
                case "dex":
                    if (oggAddLevel > 3)
                        value += (oggAddLevel + 6) / 10;
                    break;
                default:
                    break;
            }
        }
        return value;
    }

    /// <summary>
    /// The slot count is 1, plus a color bonus (194 adds 1, 195 adds 2, 197 adds 3, others add 0),
    /// plus two improvement counters. Example: color 195 with evaluate slots 1 and extra slots 0
    /// gives 4.
    /// </summary>
    private static object CALC_PET_EQUIP_POS_NUM(Property pet)
    {
        if (pet == null)
            return 0;

        int color = 0;
        switch (pet.Query<int>("color"))
        {
            case 194: color = 1; break;
            case 195: color = 2; break;
            case 197: color = 3; break;
        }
        return 1 + color + pet.Query<int>("improvement/pet_evaluate_equip_pos_num") + pet.Query<int>("improvement/equip_pos_num");
    }

    /// <summary>
    /// Uses the same color bonus as CALC_PET_EQUIP_POS_NUM. The evaluation share here comes from
    /// evaluate_level itself (7 to 9 adds 1, 10 and up adds 2) and not from the
    /// improvement/pet_evaluate_equip_pos_num counter. Example: color 194 at evaluate level 8 gives
    /// 1 + 1 + 1 plus equip_pos_num.
    /// </summary>
    private static object CALC_PET_EQUIP_POS_NUM_FOR_RANK(Property pet)
    {
        if (pet == null)
            return 0;

        int color = 0;
        switch (pet.Query<int>("color"))
        {
            case 194: color = 1; break;
            case 195: color = 2; break;
            case 197: color = 3; break;
        }

        int evaluateColor = 0;
        int evaluateLv = pet.QueryAttrib("evaluate_level");
        if (evaluateLv >= 7)
            evaluateColor = 1;
        if (evaluateLv >= 10)
            evaluateColor = 2;

        return 1 + color + evaluateColor + pet.Query<int>("improvement/equip_pos_num");
    }

    private static object CALC_PET_EVALUATION_COST(int evaluateLv)
    {
        // Hands the lookup to COST. CALC_PET_EVALUATION_DESC calls this through Formula with the
        // next level.
        return COST.GetPetEvaluationCost(evaluateLv);
    }

    /// <summary>
    /// Builds the text in a fixed order: a header, a 10-slot gauge, the current level, the cost of
    /// the next level, and then text for the current level. Example: evaluateLv 3 gives 3 copies of
    /// DESC_2 followed by 7 copies of DESC_3.
    /// </summary>
    private static object CALC_PET_EVALUATION_DESC(int evaluateLv)
    {
        string desc = string.Empty;
        desc += L.CALC_PET_EVALUATION_DESC_1;
        // When evaluateLv is above 10, this loop adds more than 10 filled slots and the next loop
        // adds none. When it is negative, the second loop runs more than 10 times.
        for (int i = 0; i < evaluateLv; ++i)
        {
            desc += L.CALC_PET_EVALUATION_DESC_2;
        }
        for (int i = evaluateLv; i < 10; ++i)
        {
            desc += L.CALC_PET_EVALUATION_DESC_3;
        }
        desc += L.CALC_PET_EVALUATION_DESC_4;
        desc += string.Format(L.CALC_PET_EVALUATION_DESC_5, evaluateLv);

        // At level 10 no next-level cost line is shown.
        if (evaluateLv < 10)
        {
            desc += string.Format(L.CALC_PET_EVALUATION_DESC_6, Formula<int>("CALC_PET_EVALUATION_COST", evaluateLv + 1));
        }

        // Levels 1 to 9 each add two strings, levels 0 and 10 add one, and values outside 0 to 10
        // add nothing.
        switch (evaluateLv)
        {
            case 0: desc += L.CALC_PET_EVALUATION_DESC_7; break;
            case 1: desc += L.CALC_PET_EVALUATION_DESC_8;
                desc += L.CALC_PET_EVALUATION_DESC_9; break;
            case 2: desc += L.CALC_PET_EVALUATION_DESC_10;
                desc += L.CALC_PET_EVALUATION_DESC_11; break;
            case 3: desc += L.CALC_PET_EVALUATION_DESC_12;
                desc += L.CALC_PET_EVALUATION_DESC_13; break;
            case 4: desc += L.CALC_PET_EVALUATION_DESC_14;
                desc += L.CALC_PET_EVALUATION_DESC_15; break;
            case 5: desc += L.CALC_PET_EVALUATION_DESC_16;
                desc += L.CALC_PET_EVALUATION_DESC_17; break;
            case 6: desc += L.CALC_PET_EVALUATION_DESC_18;
                desc += L.CALC_PET_EVALUATION_DESC_19; break;
            case 7: desc += L.CALC_PET_EVALUATION_DESC_20;
                desc += L.CALC_PET_EVALUATION_DESC_21; break;
            case 8: desc += L.CALC_PET_EVALUATION_DESC_22;
                desc += L.CALC_PET_EVALUATION_DESC_23; break;
            case 9: desc += L.CALC_PET_EVALUATION_DESC_24;
                desc += L.CALC_PET_EVALUATION_DESC_25; break;
            case 10: desc += L.CALC_PET_EVALUATION_DESC_26; break;
            default: break;
        }

        return desc;
    }

    /// <summary>
    /// Chooses the value by color, and for some colors by the level of the class template (read
    /// through BasicQuery on class_id rather than from the pet itself). Any color other than 193,
    /// 194, 195 or 197 leaves the value at 0.
    /// </summary>
    private static object CALC_PET_EXTRACT_SP(Property pro)
    {
        int color = pro.Query<int>("color", true);
        int level = PropertyM.BasicQuery(pro.Query<int>("class_id"), "level").AsInt;
        int value = 0;

        if (color == 197)
        {
            // 7000 plus 80% of the full ex-skill upgrade cost, with the float product truncated.
            value = 7000 + (int)(0.8f * Formula<int>("EX_SKILLS_UPGRADE_ALL_COST", pro));
        }
        if (color == 193)
        {
            // Color 193 steps by 700 for each band of ten levels, from 10–19 up to 90–99. Levels
            // below 10 or above 99 stay at 0.
            if (level >= 10 && level <= 19)
            {
                value = 700;
            }
            else if (level >= 20 && level <= 29)
            {
                value = 1400;
            }
            else if (level >= 30 && level <= 39)
            {
                value = 2100;
            }
            else if (level >= 40 && level <= 49)
            {
                value = 2800;
            }
            else if (level >= 50 && level <= 59)
            {
                value = 3500;
            }
            else if (level >= 60 && level <= 69)
            {
                value = 4200;
            }
            else if (level >= 70 && level <= 79)
            {
                value = 4900;
            }
            else if (level >= 80 && level <= 89)
            {
                value = 5600;
            }
            else if (level >= 90 && level <= 99)
            {
                value = 6300;
            }
        }

        if (color == 194)
        {
            // Color 194 uses bands of 15 levels up to 55 and then bands of 10 up to 95. Each band
            // adds 700 over the one before, and a level above 95 stays at 0.
            if (level <= 25)
            {
                value = 700;
            }
            else if (level > 25 && level <= 40)
            {
                value = 1400;
            }
            else if (level > 40 && level <= 55)
            {
                value = 2100;
            }
            else if (level > 55 && level <= 65)
            {
                value = 2800;
            }
            else if (level > 65 && level <= 75)
            {
                value = 3500;
            }
            else if (level > 75 && level <= 85)
            {
                value = 4200;
            }
            else if (level > 85 && level <= 95)
            {
                value = 4900;
            }
        }

        if (color == 195)
        {
            // Color 195 uses a base of 750 below level 60, 1000 for levels 60–89 and 2000 from
            // level 90, plus 80% of the upgrade cost. Example: level 75 with cost 500 gives 1000 +
            // 400 = 1400.
            if (level < 60)
            {
                value = 750 + (int)(0.8f * Formula<int>("EX_SKILLS_UPGRADE_ALL_COST", pro));
            }
            else if (level >= 90)
            {
                value = 2000 + (int)(0.8f * Formula<int>("EX_SKILLS_UPGRADE_ALL_COST", pro));
            }
            else
            {
                value = 1000 + (int)(0.8f * Formula<int>("EX_SKILLS_UPGRADE_ALL_COST", pro));
            }
        }

        return value;
    }

    /// <summary>
    /// A null pet scores 0. Otherwise the result is the sum of the five sub-scores below, each an
    /// int computed on its own.
    /// </summary>
    private static object CALC_PET_FIGHT_VALUE(Property pet)
    {
        if (pet == null)
            return 0;

        int value = 0;

        //4D
        value += CALC_4D_ATTRIBUTE_SCORE(pet);
        //血脉
        value += CALC_LINEAGE_SCORE(pet);
        //技能 
        value += CALC_SKILL_SCORE(pet);
        //基础属性
        value += CALC_BASE_ATTRIBUTE_SCORE(pet);
        //等级
        value += CALC_LEVEL_SCORE(pet);
        return value;
    }

    /// <summary>
    /// Sums the four attribute values from AttribM and multiplies by 10. Example: 10 + 20 + 30 + 40
    /// = 100 gives 1000.
    /// </summary>
    private static int CALC_4D_ATTRIBUTE_SCORE(Property ob)
    {
        int str = AttribM.GetAttribValue(ob, "str");
        int Int = AttribM.GetAttribValue(ob, "int");
        int dex = AttribM.GetAttribValue(ob, "dex");
        int vit = AttribM.GetAttribValue(ob, "vit");

        return (str + Int + dex + vit) * 10;
    }
    private static int CALC_LINEAGE_SCORE(Property ob)
    {
        //血脉
        int score = 0;
        int magnification = 0;
        int userLevel = 0;
        int maxLevel = 0;
        // Looks up lineages by the object's rid first, and falls back to looking them up from the
        // object when the rid gives nothing.
        LPCValue lineages = LineageM.GetLineage(ob.GetRid());
        if (lineages == null)
        {
            lineages = LineageM.GetLineage(ob);
        }
        if (lineages != null && lineages.IsMapping)
        {
            foreach (int lid in lineages.AsMapping.Keys)
            {
                magnification = LineageM.GetLineageRarity(lid);
                // The stored level is shifted by START_LEVEL to give the level gained so far. The
                // maximum is converted the same way through GetLineageRealLevel.
                userLevel = lineages.AsMapping[lid].AsInt - LineageM.START_LEVEL;
                maxLevel = LineageM.GetLineageRealLevel(LineageM.GetLineageMaxLevel(lid));
                // A zero maximum is skipped because it would divide by zero. Example: rarity 2,
                // user level 3, max 10 gives 100·2·13/10 = 260, using integer division.
                if (maxLevel != 0)
                {
                    score += 100 * magnification * (userLevel + maxLevel) / maxLevel;
                }
            }
        }
        return score;
    }
    private static int CALC_SKILL_SCORE(Property ob)
    {
        int score = 0;
        int rank = 0;
        int sklv = 0;
        LPCMapping skills = ob.skill.GetAllSkills();
        foreach (int skill in skills.Keys)
        {
            sklv = ob.GetSkill(skill);
            rank = SkillM.GetSkillInfo(skill).Query("rank").AsInt;
            // This is the same as rank·(100 + 10·level), with the product divided before
            // truncation. Example: rank 3 at skill level 5 gives 300·150/100 = 450.
            score += rank * 100 * (100 + sklv * 10) / 100;
        }
        return score;
    }
    /// <summary>
    /// Attack comes from AttribM and the other three come from QueryAttrib. Their sum is divided by
    /// 10 and truncated.
    /// </summary>
    private static int CALC_BASE_ATTRIBUTE_SCORE(Property ob)
    {
        int attack = AttribM.GetAttribValue(ob, "attack");
        int defense = ob.QueryAttrib("defense");
        int magic = ob.QueryAttrib("magic_defense");
        int speed = ob.QueryAttrib("speed");
        return (attack + defense + magic + speed) / 10;
    }
    private static int CALC_LEVEL_SCORE(Property ob)
    {
        return ob.QueryAttrib("level") * 10;
    }

    private static object CALC_PET_FRIENDLY_VALUE(int times)
    {
        // Times 0 gives 10, times 1–2 give 15, times 3–4 give 25, and 5 or more gives 30. Negative
        // values also fall to the default of 30.
        switch (times)
        {
            case 0: return 10;
            case 1: return 15;
            case 2: return 15;
            case 3: return 25;
            case 4: return 25;
            case 5: return 30;
            default: return 30;
        }
    }

    private static object CALC_PET_FRIENDLY_VALUE_ACT(int times)
    {
        return 20;
    }

    private static object CALC_PET_GIFTS_COST(int times)
    {
        return COST.GetPetGiftCost(times);
    }

    /// <summary>
    /// Returns a {type: "money", num} mapping. Times 0 costs 80000, and every other value,
    /// including negatives, costs 180000.
    /// </summary>
    private static object CALC_PET_GIFTS_COST_ACT(int times)
    {
        int price = 180000;
        switch (times)
        {
            case 0: price = 80000; break;
            case 1: price = 180000; break;
        }
        LPCValue ret = LPCValueFactory.CreateMapping();
        ret.AsMapping.Add("type", LPCValueFactory.Create("money"));
        ret.AsMapping.Add("num", LPCValueFactory.Create(price));
        return ret;
    }

    private static object CALC_PET_GROWTH_FIGHT_VALUE(Property pet)
    {
        if (pet == null)
            return 0;

        int value = 0;
        // An object with no class_id is scored on miracle, totem and VIP. One that has a class_id
        // is scored on its color instead. The equipment score is added in both cases.
        if (pet.Query("class_id") == null)
        {

            //神迹加分
            value += CALC_MIRACLE_SCORE(pet);
            //图腾加分
            value += CALC_TOTRM_SCORE(pet);
            //vip加分
            value += CALC_VIP_SCORE(pet);
        }
        else
        {
            value += CALC_PET_COLOR_SCORE(pet);
        }
        //装备加分
        value += CALC_EQUIPMENT_SCORE(pet);

        return value;
    }
    /// <summary>
    /// For each slot, the live item in the baggage is used first. If there is none, an Item is
    /// rebuilt from the dbase stored in "equips", so equipment saved on the property still counts
    /// when it is not carried.
    /// </summary>
    private static int CALC_EQUIPMENT_SCORE(Property pet)
    {
        Container pet_con = (pet as Container);
        // Falls back to an empty mapping, so the ContainsKey checks below need no null test.
        LPCMapping petEquips = pet.Query("equips") != null && pet.Query("equips").IsMapping ? pet.Query("equips").AsMapping : LPCValueFactory.CreateMapping().AsMapping;
        Property petProp = null;

        int score = 0;
        //造化水晶得分
        petProp = pet_con.baggage.GetCarryByPos(EquipM.bookEquipPos);
        if (petProp == null && petEquips.ContainsKey(EquipM.bookEquipPos))
        {
            petProp = new Item(PropertyM.ConvertDbase(petEquips[EquipM.bookEquipPos].AsMapping));
        }
        if (petProp != null)
        {
            // A book adds 20 points for each book_level.
            score += petProp.Query<int>("book_level") * 20;
        }

        //元魂加分
        int eqScoreBA = 0;
        petProp = pet_con.baggage.GetCarryByPos(EquipM.gemEquipPos);
        if (petProp == null && petEquips.ContainsKey(EquipM.gemEquipPos))
        {
            petProp = new Item(PropertyM.ConvertDbase(petEquips[EquipM.gemEquipPos].AsMapping));
        }
        // The gem slot counts only for objects with no class_id. Its color maps to a tier (0 gives
        // 0, 193 gives 2, 194 gives 5, 195 gives 10, any other value gives 20), and the tier is
        // multiplied by 50.
        if (pet.Query("class_id") == null && petProp != null)
        {
            switch (petProp.Query<int>("color"))
            {
                case 0: break;
                case 193: eqScoreBA = 2; break;
                case 194: eqScoreBA = 5; break;
                case 195: eqScoreBA = 10; break;
                default: eqScoreBA = 20; break;
            }
            score += eqScoreBA * 50;
        }

        //装备加分
        int eqScore = 0;
        int lvScore = 0;
        // The array is sized to pos2type and filled from its keys when there is no class_id.
        // Otherwise it is replaced by the petEquipPos array.
        string[] posKeys = new string[EquipM.pos2type.Count];
        if (pet.Query("class_id") == null)
        {
            EquipM.pos2type.Keys.CopyTo(posKeys, 0);
        }
        else
        {
            posKeys = EquipM.petEquipPos;
        }
        for (int i = 0; i < posKeys.Length; i++)
        {
            petProp = pet_con.baggage.GetCarryByPos(posKeys[i]);
            if (petProp == null && petEquips.ContainsKey(posKeys[i]))
            {
                petProp = new Item(PropertyM.ConvertDbase(petEquips[posKeys[i]].AsMapping));
            }
            if (petProp != null)
            {
                eqScore = 0;
                switch (petProp.Query<int>("color"))
                {
                    case 0: break;
                    case 193: eqScore = 2; break;
                    case 194: eqScore = 5; break;
                    case 195: eqScore = 10; break;
                    default: eqScore = 20; break;
                }
                lvScore = petProp.Query<int>("level_request");
                // Each item adds its color tier times level_request. Example: color 195 with
                // level_request 40 adds 400, and then its blacksmith value is added on top.
                score += eqScore * lvScore;

                //宠物强化
                score += CALC_EQUIP_BLACKSMITH_FIGHT_VALUE(petProp);
            }
        }

        return score;
    }

    /// <summary>
    /// Adds one amount per socket cost entry and one per enchant cost entry. The weight comes from
    /// the display color string that BlackSmithUIM returns for the entry's first number, and an
    /// unlisted color weighs 1. Each amount is truncated on its own before being added.
    /// </summary>
    private static int CALC_EQUIP_BLACKSMITH_FIGHT_VALUE(Property equip)
    {
        int value = 0;
        //打孔
        if (equip.Query("enchase_cost", true) != null && equip.Query("enchase_cost", true).IsArray)
        {
            int lvl = equip.Query<int>("level_request");
            int num = 25;
            Dictionary<string, int> dict = new Dictionary<string, int>()
            {
                {"[46bfb8]",1},
                {"[ffc75a]",3},
                {"[e4751b]",5}
            };
            float coe = 0.25f;
            string color = string.Empty;
            int temp;
            foreach (LPCValue cost in equip.Query("enchase_cost", true).AsArray.Values)
            {
                // Entries that are not arrays or are empty are skipped, because the color lookup
                // needs element 0.
                if (!cost.IsArray || cost.AsArray.Count < 1)
                {
                    continue;
                }
                color = BlackSmithUIM.GetEnchaseColor(cost.AsArray[0].AsInt);
                temp = dict.ContainsKey(color) ? dict[color] : 1;
                // Example: level_request 40 with weight 3 gives (int)(40·75·0.25) = 750.
                value += (int)(lvl * (num * temp) * coe);
            }
        }
        //附魔
        if (equip.Query("enchant_cost", true) != null && equip.Query("enchant_cost", true).IsArray)
        {
            float num = 2.5f;
            Dictionary<string, int> dict = new Dictionary<string, int>()
            {
                {"[d9d9d9]",1},
                {"[46bfb8]",3},
                {"[ffc75a]",6},
                {"[e4751b]",10}
            };
            float coe = 0.3f;
            string color = string.Empty;
            int temp;
            foreach (LPCValue cost in equip.Query("enchant_cost", true).AsArray.Values)
            {
                // Enchant entries need two elements, because element 1 is the amount that scales
                // the score.
                if (!cost.IsArray || cost.AsArray.Count < 2)
                {
                    continue;
                }
                color = BlackSmithUIM.GetPropertyColor(cost.AsArray[0].AsInt);
                temp = dict.ContainsKey(color) ? dict[color] : 1;
                // Example: weight 6 and amount 20 give (int)(2.5·6·20·0.3) = 90.
                value += (int)(num * temp * cost.AsArray[1].AsInt * coe);
            }
        }
        return value;
    }

    private static int CALC_MIRACLE_SCORE(Property ob)
    {
        //神迹
        if (ob.Query("miracle") == null || !ob.Query("miracle").IsMapping)
        {
            return 0;
        }
        int val = 0;
        int score = 0;
        LPCMapping miracles = ob.Query("miracle").AsMapping;
        foreach (int mid in miracles.Keys)
        {
            val = MiracleM.GetRarity(mid);
            // Each miracle adds its rarity times 100 plus its faith times 50, and assumes every
            // entry is a mapping with a "faith" key. Example: rarity 3 and faith 4 give 500.
            score += val * 100 + miracles[mid].AsMapping["faith"].AsInt * 50;
        }
        return score;
    }
    private static int CALC_TOTRM_SCORE(Property ob)
    {
        //图腾
        if (ob.Query("totem") == null || !ob.Query("totem").IsMapping)
        {
            return 0;
        }
        int score = 0;
        LPCMapping totems = ob.Query("totem").AsMapping;
        List<string> ss = new List<string>() { "0-0-0", "0-0-2", "0-0-3" };
        // Keys found in ss score 15 per point and all other keys score 10. Example: "0-0-2" with
        // value 4 adds 60.
        foreach (string key in totems.Keys)
        {
            if (ss.IndexOf(key) >= 0)
            {
                score += totems[key].AsInt * 15;
            }
            else
            {
                score += totems[key].AsInt * 10;
            }
        }
        return score;
    }
    private static int CALC_VIP_SCORE(Property ob)
    {
        //vip
        int vipLvl = ob.Query<int>("charge_vip/level");
        // Level 11 and above is capped at 3000. Levels 1–10 index the table at vipLvl − 1, so
        // level 4 gives 800. Zero or negative levels give 0.
        if (vipLvl >= 11)
        {
            return 3000;
        }
        if (vipLvl > 0 && vipLvl < 11)
        {
            List<int> ss = new List<int>() { 100, 300, 600, 800, 1000, 1500, 1700, 2000, 2500, 3000 };
            return ss[vipLvl - 1];
        }
        return 0;
    }

    private static int CALC_PET_COLOR_SCORE(Property ob)
    {
        // Only colors 194, 195 and 197 score (2000, 5000 and 8000), and every other color scores
        // 0.
        switch (ob.Query<int>("color"))
        {
            case 194:
                return 2000;
            case 195:
                return 5000;
            case 197:
                return 8000;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Gives a nonzero value only for the "int" dimension, and only when
    /// improvement/add_attrib_int_for_str is set. Any other dimension returns 0.
    /// </summary>
    private static object CALC_PET_OTHER_ATTRIB(Property pro, string dimension)
    {
        LPCValue skill_str = pro.Query("improvement/add_attrib_int_for_str");
        int value = 0;
        if (skill_str != null && dimension == "int")
        {
            LPCValue add = pro.Query("improvement/skill_str_add");
            if (add != null && add.AsMapping["value"] != null)
            {
                int skill_id = add.AsMapping["skill_id"].AsInt;
                int v1 = add.AsMapping["value"].AsArray[0].AsInt;
                int v2 = add.AsMapping["value"].AsArray[1].AsInt;
                // Multiplication comes before the integer division, so v1 10, v2 50 and power 120
                // give 10 + 6000/100 = 70.
                value += v1 + v2 * Formula<int>("CALC_SKILL_POWER_CO",pro.GetFixedSkill(skill_id)) / 100;
            }
            // The next three blocks repeat the same v1 + v2·power/100 rule for the other
            // improvement keys, and each present key adds to the total.
            add = pro.Query("improvement/annihilate_skill_str_add");
            if (add != null && add.AsMapping["value"] != null)
            {
                int skill_id = add.AsMapping["skill_id"].AsInt;
                int v1 = add.AsMapping["value"].AsArray[0].AsInt;
                int v2 = add.AsMapping["value"].AsArray[1].AsInt;
                value += v1 + v2 * Formula<int>("CALC_SKILL_POWER_CO", pro.GetFixedSkill(skill_id)) / 100;
            }
            add = pro.Query("improvement/domain_skill_str_add");
            if (add != null && add.AsMapping["value"] != null)
            {
                int skill_id = add.AsMapping["skill_id"].AsInt;
                int v1 = add.AsMapping["value"].AsArray[0].AsInt;
                int v2 = add.AsMapping["value"].AsArray[1].AsInt;
                value += v1 + v2 * Formula<int>("CALC_SKILL_POWER_CO", pro.GetFixedSkill(skill_id)) / 100;
            }
            add = pro.Query("improvement/rule_skill_str_add");
            if (add != null && add.AsMapping["value"] != null)
            {
                int skill_id = add.AsMapping["skill_id"].AsInt;
                int v1 = add.AsMapping["value"].AsArray[0].AsInt;
                int v2 = add.AsMapping["value"].AsArray[1].AsInt;
                value += v1 + v2 * Formula<int>("CALC_SKILL_POWER_CO", pro.GetFixedSkill(skill_id)) / 100;
            }
            // Also adds the extra str dimension from CALC_EXTRA_PET_DIMENSIONS when
            // improvement/str is set.
            if (pro.Query("improvement/str") != null)
            {
                value += Formula<int>("CALC_EXTRA_PET_DIMENSIONS", pro, "str");
            }
        }
        return value;
    }
}
