using Logic.LPC;

// 竞技场、连斩、决战之塔、排位赛和副本抽奖调用的公式：价格取 COST 的常数，没有常数的数取 gem_cost_config 表
public partial class ScriptM
{
    // 当天第 n 次重置竞技场挑战次数要的魔石：每次 arena_reset 的 n 倍
    static object CALC_RESET_CHALLENGE_TIMS_GEM_COST(Logic.User user)
    {
        return COST.GetConfigValue("arena_reset", 50) * (user.Query<int>("arena/reset_times") + 1);
    }

    // 连斩当天最好成绩 best（斩杀人数）换来的声望：每斩一人 chop_rep
    static object CALC_CHOP_DAILY_REP_BOUNS(int best)
    {
        return COST.GetConfigValue("chop_rep", 20) * best;
    }

    // 连斩当天最好成绩 best 换来的碎片：每斩一人 chop_chip
    static object CALC_CHOP_DAILY_CHIP_BOUNS(int best)
    {
        return COST.GetConfigValue("chop_chip", 2) * best;
    }
}
