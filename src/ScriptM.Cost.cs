/*
 * Tiered price lookups in which the level, count or layer picks one COST constant or COST helper
 * result. The methods return boxed ints, LPCValue mappings, or null for a free attempt. The two
 * gamble methods read ME.user, so they need a logged-in user.
 */
using Logic.LPC;

// 按 COST 里分段的价格算花费的公式：调用方按名字要它们，价格表就在 COST 里
public partial class ScriptM
{
    // 生灵装备（造化水晶）升到 level 级要的领悟点和魔石
    static object CALC_BOOK_UPGRADE_COST(int level, int vipLevel)
    {
        int point, gem;
        // Points are the same from level 1 to 5, but gems split: level 1 or lower has its own
        // price, and levels 2 to 5 share one. Everything above 55 uses the last band.
        if (level <= 5) { point = COST.BOOK_UPGRADE_COST_LV_TO_5; gem = level <= 1 ? COST.BOOK_UPGRADE_COST_GEM_LV1 : COST.BOOK_UPGRADE_COST_GEM_LV2_TO_5; }
        else if (level <= 10) { point = COST.BOOK_UPGRADE_COST_LV_6_TO_10; gem = COST.BOOK_UPGRADE_COST_GEM_LV_6_TO_10; }
        else if (level <= 15) { point = COST.BOOK_UPGRADE_COST_LV_11_TO_15; gem = COST.BOOK_UPGRADE_COST_GEM_LV_11_TO_15; }
        else if (level <= 20) { point = COST.BOOK_UPGRADE_COST_LV_16_TO_20; gem = COST.BOOK_UPGRADE_COST_GEM_LV_16_TO_20; }
        else if (level <= 25) { point = COST.BOOK_UPGRADE_COST_LV_21_TO_25; gem = COST.BOOK_UPGRADE_COST_GEM_LV_21_TO_25; }
        else if (level <= 30) { point = COST.BOOK_UPGRADE_COST_LV_26_TO_30; gem = COST.BOOK_UPGRADE_COST_GEM_LV_26_TO_30; }
        else if (level <= 35) { point = COST.BOOK_UPGRADE_COST_LV_31_TO_35; gem = COST.BOOK_UPGRADE_COST_GEM_LV_31_TO_35; }
        else if (level <= 40) { point = COST.BOOK_UPGRADE_COST_LV_36_TO_40; gem = COST.BOOK_UPGRADE_COST_GEM_LV_36_TO_40; }
        else if (level <= 45) { point = COST.BOOK_UPGRADE_COST_LV_41_TO_45; gem = COST.BOOK_UPGRADE_COST_GEM_LV_41_TO_45; }
        else if (level <= 50) { point = COST.BOOK_UPGRADE_COST_LV_46_TO_50; gem = COST.BOOK_UPGRADE_COST_GEM_LV_46_TO_50; }
        else if (level <= 55) { point = COST.BOOK_UPGRADE_COST_LV_51_TO_55; gem = COST.BOOK_UPGRADE_COST_GEM_LV_51_TO_55; }
        else { point = COST.BOOK_UPGRADE_COST_LV_56_TO; gem = COST.BOOK_UPGRADE_COST_GEM_LV_56_TO; }
        LPCValue ret = LPCValueFactory.CreateMapping();
        ret.AsMapping.Add("lineage_point", LPCValueFactory.Create(point));
        ret.AsMapping.Add("gem", LPCValueFactory.Create(gem));
        return ret;
    }

    // 降一级要的魔石
    static object CALC_BOOK_DEGRADE_COST(int level)
    {
        // The price is the same for every level.
        return COST.BOOK_DEGRADE_COST_GEM;
    }

    // 联盟捐赠三档（普通、高级、超级）各要的：前两档金钱，第三档魔石（COST 的基础、普通、高级捐赠）
    static object CALC_DONATE_CONDITION()
    {
        // types and values are paired by index, so the output keeps the order basic, normal,
        // advanced.
        string[] types = { "money", "money", "gem" };
        int[] values = { COST.BASE_DONATE, COST.NORMAL_DONATE, COST.ADVANCE_DONATE };
        LPCValue ret = LPCValueFactory.CreateArray();
        for (int i = 0; i < types.Length; i++)
        {
            LPCValue v = LPCValueFactory.CreateMapping();
            v.AsMapping.Add("cost_type", LPCValueFactory.Create(types[i]));
            v.AsMapping.Add("cost_value", LPCValueFactory.Create(values[i]));
            ret.AsArray.Add(v);
        }
        return ret;
    }

    // 点燃圣火要的魔石
    static object CALC_COST_FOR_LIGHT_GOD_FIRE()
    {
        LPCValue ret = LPCValueFactory.CreateMapping();
        ret.AsMapping.Add("cost", LPCValueFactory.Create(COST.LIGHT_GOD_FIRE));
        return ret;
    }

    // 当天第 times 次挑战神要的魔石（第一次免费）
    static object CALC_COST_FOR_START_GOD_COMBAT(int times)
    {
        // A free attempt returns null rather than a zero cost, so callers must check for null.
        if (times <= 1)
            return null;
        LPCValue ret = LPCValueFactory.CreateMapping();
        // Times 2 to 5 use the first price, 6 to 10 the second, and 11 or more the third.
        ret.AsMapping.Add("cost", LPCValueFactory.Create(times <= 5 ? COST.GOD_ROAD_COMBAT_2_TO_5 : times <= 10 ? COST.GOD_ROAD_COMBAT_6_TO_10 : COST.GOD_ROAD_COMBAT_11_TO));
        return ret;
    }

    // 魔装部件从 level 级升一级要的魔晶
    static object CALC_DEVIL_EQUIP_COST(int level)
    {
        int[] costs = { COST.UPGRADE_DEVIL_LEVEL_1_TO_5, COST.UPGRADE_DEVIL_LEVEL_6_TO_10, COST.UPGRADE_DEVIL_LEVEL_11_TO_15,
            COST.UPGRADE_DEVIL_LEVEL_16_TO_20, COST.UPGRADE_DEVIL_LEVEL_21_TO_25, COST.UPGRADE_DEVIL_LEVEL_26_TO_30,
            COST.UPGRADE_DEVIL_LEVEL_31_TO_35, COST.UPGRADE_DEVIL_LEVEL_36_TO_40, COST.UPGRADE_DEVIL_LEVEL_41_TO_45,
            COST.UPGRADE_DEVIL_LEVEL_46_TO_50, COST.UPGRADE_DEVIL_LEVEL_51_TO_55, COST.UPGRADE_DEVIL_LEVEL_56_TO_60,
            COST.UPGRADE_DEVIL_LEVEL_61_TO_65, COST.UPGRADE_DEVIL_LEVEL_66_TO_70, COST.UPGRADE_DEVIL_LEVEL_71_TO_75,
            COST.UPGRADE_DEVIL_LEVEL_76_TO_80, COST.UPGRADE_DEVIL_LEVEL_81_TO_85, COST.UPGRADE_DEVIL_LEVEL_86_TO_90,
            COST.UPGRADE_DEVIL_LEVEL_91_TO_95, COST.UPGRADE_DEVIL_LEVEL_96_TO_100 };
        // The index is (level - 1) / 5 clamped to 0 to 19: level 7 gives 1, level 0 gives 0, and
        // level 120 gives 19.
        return costs[System.Math.Min(costs.Length - 1, System.Math.Max(0, (level - 1) / 5))];
    }

    // 技能书翻牌：当天下一次用金钱翻要的金钱（book_gamble_normal 是当天已翻的次数，第一次免费）
    static object CALC_SKILL_BOOK_GAMBLE_MONEY_COST()
    {
        // The + 1 turns the number of flips done today into the number of the next flip.
        return COST.GetSkillBookGambleMoneyCost(ME.user.Query<int>("book_gamble_normal") + 1);
    }

    // 当天下一次用魔石翻要的魔石（book_gamble_gem 是当天已翻的次数）
    static object CALC_SKILL_BOOK_GAMBLE_GEM_COST()
    {
        return COST.GetSkillBookGambleGemCost(ME.user.Query<int>("book_gamble_gem") + 1);
    }

    // 扩建图书馆第 layer 层（第一层是商店，扩建从 2 层起）要的学习精华
    static object CALC_LEARNPOINT_FOR_EXTEND_LIBRARY(int layer)
    {
        return COST.GetLearnPointExtendLibraryCost(layer);
    }

    // 用魔石扩建第 layer 层要的魔石
    static object CALC_GEM_FOR_EXTEND_LIBRARY(int layer)
    {
        return COST.GetGemExtendLibraryCost(layer);
    }

    // 招募 level 级的白、蓝、金魂生灵要的魂（sp、bsp、gsp）
    static object CALC_RECRUIT_GEM(int level, int petType)
    {
        // An unknown petType costs 0.
        if (petType == Logic.FunctionID.PET_RECRUIT_WHITE)
            return COST.GetWhitePetRecruitCost(level);
        if (petType == Logic.FunctionID.PET_RECRUIT_BLUE)
            return COST.GetBluePetRecruitCost(level);
        if (petType == Logic.FunctionID.PET_RECRUIT_GOLD)
            return COST.GetGoldPetRecruitCost(level);
        return 0;
    }

    // 当天第 num 次银行兑换要的魔石
    static object CALC_BANK_EXCHANGE_COST(int num)
    {
        // 0 and 1 both use the first price; every count above 100 uses the 101 to 200 price.
        if (num <= 1) return COST.BANK_EXCHANGE_1;
        if (num <= 5) return COST.BANK_EXCHANGE_2_TO_5;
        if (num <= 10) return COST.BANK_EXCHANGE_6_TO_10;
        if (num <= 20) return COST.BANK_EXCHANGE_11_TO_20;
        if (num <= 25) return COST.BANK_EXCHANGE_21_TO_25;
        if (num <= 30) return COST.BANK_EXCHANGE_26_TO_30;
        if (num <= 40) return COST.BANK_EXCHANGE_31_TO_40;
        if (num <= 50) return COST.BANK_EXCHANGE_41_TO_50;
        if (num <= 75) return COST.BANK_EXCHANGE_51_TO_75;
        if (num <= 100) return COST.BANK_EXCHANGE_76_TO_100;
        return COST.BANK_EXCHANGE_101_TO_200;
    }

    // 天梯（图书馆）第 floor 层的技能书要的学习精华
    static object CALC_SKILL_BOOK_PRICE(int floor)
    {
        return COST.GetLearnPointsLibrarySkillCost(floor);
    }

    // 当天已膜拜 times 次时再膜拜要的魔石（第一次免费，每天四次）
    static object CALC_WORSHIP_COST(int times)
    {
        // 0 means nothing was done yet, so the first worship is free.
        if (times <= 0) return 0;
        if (times == 1) return COST.WORSHIP_2;
        // A count of 3 or more always gets the fourth price.
        return times == 2 ? COST.WORSHIP_3 : COST.WORSHIP_4;
    }
}
