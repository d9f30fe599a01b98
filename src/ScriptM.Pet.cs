/*
 * Each static method returns a number or a text that callers fetch by name through Formula, boxed
 * as object so the dispatcher can convert it. Several methods read tunable values with
 * COST.GetConfigValue, passing a key built from a level, step or index plus a computed second
 * argument. Two methods chain through Formula to others here: the other-dimension bonus goes
 * through the extra-dimension bonus, and the damage ratio goes through the power coefficient.
 */
using System.Collections.Generic;
using Logic;
using Logic.LPC;

// 生灵技能、成长、献祭、评级和图书馆（天梯）的公式：调用方按名字要它们；没有常量的数字在 gem_cost_config 里
public partial class ScriptM
{
    // 生灵开放的被动技能栏数（同主动技能栏：3 个，加上已开的栏）
    static object CALC_PET_PASSIVE_SKILL_COUNT(Property pet)
    {
        return 3 + pet.QueryAttrib("passive_skill_can_learn_level");
    }

    // 生灵的技能从 level 级升一级要的成长点
    static object CALC_EXPEND_GROWTH_POINT(int level, Property pet)
    {
        // Both the key and the second argument use the target level, so upgrading from level 2
        // looks up pet_skill_growth3 with 3.
        return COST.GetConfigValue("pet_skill_growth" + (level + 1), level + 1);
    }

    // 没有推荐表行的生灵的技能推荐：生灵名和它已有的技能
    static object CALC_PET_SKILL_RECOMMEND_DESC(int monsterStyle, bool hasLearned, List<string> skillNames, string petName)
    {
        return string.Format(L.CALC_PET_SKILL_RECOMMEND_DESC_1, petName) + "\n" + string.Join("、", skillNames.ToArray()) + "\n";
    }

    // 献祭时成长的生灵的属性：它自己的加上已得的成长（和被献祭生灵的 CALC_PET_DIMENSIONS 比）
    static object CALC_MAIN_PET_DIMENSIONS(Property pet, string dimension)
    {
        if (pet == null)
            return 0;
        int value = pet.Query<int>(dimension);
        LPCValue growth = pet.Query("growth_addon");
        // Growth is added only when growth_addon is a mapping that holds this dimension; otherwise
        // the raw attribute is returned, and a null pet gives 0.
        if (growth != null && growth.IsMapping && growth.AsMapping.ContainsKey(dimension))
            value += growth.AsMapping[dimension].AsInt;
        return value;
    }

    // 生灵装备和技能给这项属性的加成（improvement 里的该属性）
    static object CALC_EXTRA_PET_DIMENSIONS(Property pet, string dimension)
    {
        return pet == null ? 0 : pet.Query<int>("improvement/" + dimension);
    }

    // 评级时属性之外另算的加成
    static object CALC_PET_OTHER_DIMENSIONS(Property pet, string dimension)
    {
        // Going through Formula means this returns whatever CALC_EXTRA_PET_DIMENSIONS returns,
        // converted to int.
        return Formula<int>("CALC_EXTRA_PET_DIMENSIONS", pet, dimension);
    }

    // 升华加的成长：魔城到达第 step + 1 层，每层一份（gem_cost_config 的 sublime_growth）
    static object CALC_SUBLIME_GROWTH_ADD(int step)
    {
        // Step 0 gives one share of sublime_growth, and step 2 gives three.
        return (step + 1) * COST.GetConfigValue("sublime_growth", 1);
    }

    // 招募的白、蓝、金魂生灵激活的绑定装备数（同生灵装备栏：白 1、蓝 2、金 3）
    static object CALC_ACTIVE_RECRUIT_EQUIP(int petType)
    {
        if (petType == FunctionID.PET_RECRUIT_BLUE) return 2;
        if (petType == FunctionID.PET_RECRUIT_GOLD) return 3;
        // Any type other than blue or gold, including white and unknown values, yields 1.
        return 1;
    }

    // 图书馆第 floor 层的说明：层名、技能书，扩建了没有，没扩建时扩建的花费
    static object CALC_LIBRARY_LAYER_DESC(bool canExpand, bool hasExpand, int floor, int gem, int learnPoint, string skillNames)
    {
        string desc = string.Format(L.CALC_LIBRARY_LAYER_DESC_1, floor) + string.Format(L.CALC_LIBRARY_LAYER_DESC_2, skillNames);
        // An expanded floor takes priority over canExpand; only a floor that is neither expanded
        // nor blocked shows the gem and learnPoint cost.
        if (hasExpand)
            return desc + L.CALC_LIBRARY_LAYER_DESC_3;
        if (!canExpand)
            return desc + L.CALC_LIBRARY_LAYER_DESC_4;
        return desc + string.Format(L.CALC_LIBRARY_LAYER_DESC_5, gem, learnPoint);
    }

    // 技能威力系数（百分数）：1 级 100，每升一级多 10（gem_cost_config 的 skill_power_coN），未学的按 1 级说明
    static object CALC_SKILL_POWER_CO(int level)
    {
        // Levels of 0 and below are treated as 1, so an unlearned skill uses key skill_power_co1
        // with 100, and level 3 uses skill_power_co3 with 120.
        level = System.Math.Max(level, 1);
        return COST.GetConfigValue("skill_power_co" + level, 100 + 10 * (level - 1));
    }

    // 技能伤害比例：威力系数的倍数
    static object SKILL_DAMAGE_RATIO(int level)
    {
        // Turns the percentage into a fraction, so a coefficient of 120 gives 1.2f.
        return Formula<int>("CALC_SKILL_POWER_CO", level) * 0.01f;
    }

    // 威力系数之外另加的增幅（gem_cost_config 的 skill_increase_ratio，百分数，每级）
    static object SKILL_INCREASE_RATIO(int level)
    {
        // Scales linearly with level: a config value of 5 at level 4 gives 5 * 4 * 0.01 = 0.2f.
        return COST.GetConfigValue("skill_increase_ratio", 0) * level * 0.01f;
    }
}
