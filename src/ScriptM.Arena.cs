/*
 * Every method is a private static formula that returns an object: a boxed int, or an LPCValue
 * array of mappings. Reward entries are mappings with name and desc, sometimes color, built by
 * DuelTowerReward, QualifyReward and QualifyPet. Prices multiply a COST.GetConfigValue result by a
 * level, step, rank or count. CALC_DUEL_TOWER reuses the tier list from CALC_DUEL_TOWER_1.
 */
using Logic.LPC;

// 竞技场、连斩、决战之塔、排位赛和副本抽奖调用的公式：价格取 COST 的常数，没有常数的数取 gem_cost_config 表
public partial class ScriptM
{
    // 当天第 n 次重置竞技场挑战次数要的魔石：每次 arena_reset 的 n 倍
    static object CALC_RESET_CHALLENGE_TIMS_GEM_COST(Logic.User user)
    {
        // The + 1 turns the count already used into the number of this reset: if arena_reset gives
        // 50 and reset_times is 2, the third reset costs 150.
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

    // 决战之塔结束时到达第 step 层得的奖励（名字、说明）：每层 duel_tower_money 金钱、duel_tower_rep 声望
    static LPCValue DuelTowerReward(int step)
    {
        LPCValue bonus = LPCValueFactory.CreateMapping();
        // Both money and reputation are linear in step, so step 0 gives zero of each.
        bonus.AsMapping.Add("money", LPCValueFactory.Create(COST.GetConfigValue("duel_tower_money", 2000) * step));
        bonus.AsMapping.Add("rep", LPCValueFactory.Create(COST.GetConfigValue("duel_tower_rep", 10) * step));
        LPCValue ret = LPCValueFactory.CreateMapping();
        ret.AsMapping.Add("name", LPCValueFactory.Create(string.Format(L.DuelFloor_3, step)));
        ret.AsMapping.Add("desc", LPCValueFactory.Create(Logic.ActivityM.GetBonusDescByLPCValue(bonus)));
        return ret;
    }

    // 决战之塔各档的奖励：到达最高层的五分之一、五分之二……最高层各得的
    static object CALC_DUEL_TOWER_1()
    {
        LPCValue ret = LPCValueFactory.CreateArray();
        for (int i = 1; i <= 5; i++)
            ret.AsArray.Add(DuelTowerReward(Logic.DuelM.MAX_STEP * i / 5));
        return ret;
    }

    // 决战之塔结束、奖励待领：先是到达的第 bonusStep 层待领的，再是各档
    static object CALC_DUEL_TOWER()
    {
        LPCValue ret = LPCValueFactory.CreateArray();
        ret.AsArray.Add(DuelTowerReward(Logic.DuelM.bonusStep));
        // Gives six entries: the claimable floor first, then the five tiers.
        ret.AsArray.Append(((LPCValue)CALC_DUEL_TOWER_1()).AsArray);
        return ret;
    }

    // 决战之塔第 step 层宝箱里的东西：每层 duel_box_money 金钱
    static object CALC_DUEL_BONUS(int step)
    {
        LPCValue bonus = LPCValueFactory.CreateMapping();
        bonus.AsMapping.Add("money", LPCValueFactory.Create(COST.GetConfigValue("duel_box_money", 1000) * step));
        return Logic.ActivityM.GetBonusDescByLPCValue(bonus);
    }

    // 排位赛段位 rank 一届得的奖励（名字、说明）：每段 qualify_money 金钱、qualify_rep 声望
    static LPCValue QualifyReward(int rank, string desc)
    {
        LPCValue bonus = LPCValueFactory.CreateMapping();
        // rank starts at 0, so the lowest rank gets one unit of each: with the shown arguments,
        // 10000 money and 50 reputation.
        bonus.AsMapping.Add("money", LPCValueFactory.Create(COST.GetConfigValue("qualify_money", 10000) * (rank + 1)));
        bonus.AsMapping.Add("rep", LPCValueFactory.Create(COST.GetConfigValue("qualify_rep", 50) * (rank + 1)));
        LPCValue ret = LPCValueFactory.CreateMapping();
        ret.AsMapping.Add("name", LPCValueFactory.Create(Logic.QualifyingM.GetQualityNameByLevel(rank)));
        ret.AsMapping.Add("desc", LPCValueFactory.Create(desc + Logic.ActivityM.GetBonusDescByLPCValue(bonus)));
        return ret;
    }

    // 排位赛的奖励宠物（ios_pet 的 id）：名字按品质上色，说明是 desc
    static LPCValue QualifyPet(int petId, int color, string desc)
    {
        // The pet's display name comes from the ios_pet row with that id.
        IRow row = GameConfig_ios_pet.instance.FindByKey("id", petId);
        LPCValue ret = LPCValueFactory.CreateMapping();
        ret.AsMapping.Add("name", LPCValueFactory.Create(row.Query<string>("name")));
        ret.AsMapping.Add("color", LPCValueFactory.Create(ColorLPC.GetNGUIColor(color)));
        ret.AsMapping.Add("desc", LPCValueFactory.Create(desc));
        return ret;
    }

    // 排位赛的奖励：玩家所在段位的奖励，和这一段的宠物（段位不到 needLevel 时说要到哪一段）
    static object CALC_QUALIFY_DESC(int qLevel, string qLevelStr, int needLevel, string needLevelStr, int petId)
    {
        LPCValue ret = LPCValueFactory.CreateArray();
        ret.AsArray.Add(QualifyReward(qLevel, string.Empty));
        IRow row = GameConfig_ios_pet.instance.FindByKey("id", petId);
        if (row != null)
        {
            // A rank below needLevel gets one pair of localized lines and any other rank gets the
            // other pair. A missing pet row leaves only the rank reward.
            string desc = qLevel < needLevel ? string.Format(L.QualifyingFightUI_19, qLevelStr) + "\n" + string.Format(L.QualifyingFightUI_18, needLevelStr)
                : string.Format(L.QualifyingFightUI_20, qLevelStr) + "\n" + L.QualifyingFightUI_6;
            ret.AsArray.Add(QualifyPet(petId, row.Query<int>("color"), desc));
        }
        return ret;
    }

    // 上一届排位赛待领的奖励：到达段位 rank、组里第 order 名的奖励，和还没有的奖励宠物（level 级）
    static object CALC_QUALIFY_REWARD_DESC(int rank, int order, int count, int petId, bool hasPet, int color, int level)
    {
        LPCValue ret = LPCValueFactory.CreateArray();
        ret.AsArray.Add(QualifyReward(rank, string.Format(L.QualifyingFightUI_14, order) + "\n"));
        // The pet entry is skipped when petId is 0 or less or when the player already owns it.
        if (petId > 0 && !hasPet)
            ret.AsArray.Add(QualifyPet(petId, color, string.Format(L.DuelTop_3, level)));
        return ret;
    }

    // 副本抽奖自动翻 times 次的花费：第一次免费，之后每次 instance_gamble_money 金钱；翻四次起按魔石翻，每次 instance_gamble_gem 魔石
    static object CALC_INSTANCE_GAMBEL_COST(int times)
    {
        // One to three flips are priced in money and four or more in gems.
        bool money = times <= 3;
        LPCValue ret = LPCValueFactory.CreateMapping();
        // The total is the per-flip price times (times - 1): 3 flips cost 2 × 10000 money and 4
        // flips cost 3 × 10 gems with the shown arguments.
        ret.AsMapping.Add("cost", LPCValueFactory.Create((times - 1) * (money ? COST.GetConfigValue("instance_gamble_money", 10000) : COST.GetConfigValue("instance_gamble_gem", 10))));
        ret.AsMapping.Add("tag", LPCValueFactory.Create(money ? L.InstanceRaffleUI_4 : L.InstanceRaffleUI_9));
        return ret;
    }

    // 活动副本每天最多扫荡的次数：COST 的活动扫荡价格分到第 30 次
    static object CALC_ACTIVITY_INSTANCE_MOP_UP_MAX_TIMES()
    {
        // A fixed count that ignores the player and the day.
        return 30;
    }
}
