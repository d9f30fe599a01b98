/*
 * Builds reward description strings and LPC arrays of mappings for reward lists. Most amounts
 * multiply a gem_cost_config value by a level or a day, or read a per-index key. Entries are
 * tinted with color tags, gray for fetched and gold otherwise. Each array-returning method creates
 * a fresh LPC array on every call and appends one mapping per reward. The number of entries comes
 * from a fixed string table, a count read from config, or the rows of vip_feedback.
 */
using Logic;
using Logic.LPC;

// 日常、签到、膜拜、银行、联盟、排行和活动奖励的公式：数目取 COST 的常量和 gem_cost_config 的行
public partial class ScriptM
{
    // 一项奖励的说明：名字（rewards_type）和数目，已领的置灰
    static string RewardText(string type, int amount, bool fetched)
    {
        // Gray tag when fetched, gold otherwise; the amount follows " x", so 300 reads "x300".
        return (fetched ? "[8e8e8e]" : "[ffc75a]") + RewardM.GetTargetName(type) + " x" + amount;
    }

    // 每日任务 id 的奖励说明：每级给 gem_cost_config 的 daily_task<id> 金钱
    static object CALC_DAILY_TASK_BONUS(int id, int level, bool done, bool fetched)
    {
        // Example: task 2 at level 10 with daily_task2 = 50 shows 500 money.
        return RewardText("money", COST.GetConfigValue("daily_task" + id, 0) * level, fetched);
    }

    // 活跃度宝箱 id 的奖励说明：gem_cost_config 的 daily_activity<id> 魔石
    static object CALC_DAILY_TASK_ACTIVITY(int id, int level, bool enough, bool fetched)
    {
        return RewardText("gem", COST.GetConfigValue("daily_activity" + id, 0), fetched);
    }

    // 签到第 day 天的奖励（state 0 新服签到，1 每月签到）：每天多给一份 gem_cost_config 的 sign_in_newbie 或 sign_in_month 金钱
    static object CALC_REGISTER_REWARD_INFO(int state, int day)
    {
        // Any state other than 0 reads sign_in_month. Day 3 with sign_in_month = 100 gives 300.
        int amount = COST.GetConfigValue(state == 0 ? "sign_in_newbie" : "sign_in_month", 0) * day;
        LPCValue bonus = LPCValueFactory.CreateMapping();
        bonus.AsMapping.Add("type", LPCValueFactory.Create("money"));
        bonus.AsMapping.Add("icon", LPCValueFactory.Create(RewardM.GetIconName("money")));
        bonus.AsMapping.Add("name", LPCValueFactory.Create(RewardM.GetTargetName("money") + " x" + amount));
        bonus.AsMapping.Add("desc", LPCValueFactory.Create(RewardText("money", amount, false)));
        // The result is a one-element array holding just the money entry.
        LPCValue ret = LPCValueFactory.CreateArray();
        ret.AsArray.Add(bonus);
        return ret;
    }

    // 膜拜神要比神低的等级数（gem_cost_config 的 worship_level）
    static object CALC_WORSHIP_LEVEL_DEFFERENCE()
    {
        return COST.GetConfigValue("worship_level", 0);
    }

    // 当天第 num 次银行兑换换得的金钱：每级 gem_cost_config 的 bank_exchange_money
    static object CALC_BANK_EXCHANGE_GET(int num, int level)
    {
        // Example: level 20 with bank_exchange_money = 100 gives 2000.
        return COST.GetConfigValue("bank_exchange_money", 0) * level;
    }

    // level 级联盟的人数上限：gem_cost_config 的 gang_member，每升一级多 gang_member_level 人
    static object GET_GANG_MAX_AMOUNT(int level)
    {
        // Levels of 1 and below add nothing. With gang_member 20 and gang_member_level 2, level 5
        // gives 20 + 2 * 4 = 28.
        return COST.GetConfigValue("gang_member", 0) + COST.GetConfigValue("gang_member_level", 0) * System.Math.Max(0, level - 1);
    }

    // 联盟赌博转盘上的八样奖励：各样的数目是 gem_cost_config 的 gang_gamble_<类型>
    static object CALC_DONATE_INFO(int type)
    {
        // The order of this table is the order of the returned entries, and each amount key is
        // gang_gamble_ followed by the type name.
        string[] types = { "money", "sp", "rep", "faith", "gem", "lineage_point", "totem_chip", "talent" };
        LPCValue ret = LPCValueFactory.CreateArray();
        foreach (string t in types)
        {
            LPCValue v = LPCValueFactory.CreateMapping();
            v.AsMapping.Add("type", LPCValueFactory.Create(t));
            v.AsMapping.Add("amount", LPCValueFactory.Create(COST.GetConfigValue("gang_gamble_" + t, 0)));
            ret.AsArray.Add(v);
        }
        return ret;
    }

    // 消费榜的六个礼包（名次段从高到低）：可领的个数是 cost_top_bonus 里礼包号的数，说明写名次段和自己的名次
    static object CALC_RANK_REWARD()
    {
        // ranks and steps are parallel arrays: index 0 pairs rank "1" with step VI, and index 5
        // pairs "101-200" with I.
        string[] ranks = { "1", "2-10", "11-20", "21-50", "51-100", "101-200" };
        string[] steps = { "VI", "V", "IV", "III", "II", "I" };
        LPCValue bonus = ActivityM.getCostBonus();
        // A rank of 0 or less shows the not-ranked text instead of a number.
        string rank = ActivityM.GetRankNumber() > 0 ? string.Format(L.CALC_LEVLE_RANK_REWARD_7, ActivityM.GetRankNumber()) : L.CALC_LEVEL_RANK_REWARD_9;
        LPCValue ret = LPCValueFactory.CreateArray();
        for (int i = 0; i < ranks.Length; i++)
        {
            int id = i + 1;
            string name = string.Format(L.CALC_LEVEL_RANK_REWARD_1, steps[i]);
            LPCValue packet = LPCValueFactory.CreateMapping();
            packet.AsMapping.Add("id", LPCValueFactory.Create(id.ToString()));
            // cnt is looked up by packet id 1 to 6 in the cost bonus mapping; a null or
            // non-mapping bonus, or a missing id, gives 0.
            packet.AsMapping.Add("cnt", LPCValueFactory.Create(bonus != null && bonus.IsMapping && bonus.AsMapping.ContainsKey(id) ? bonus.AsMapping[id].AsInt : 0));
            packet.AsMapping.Add("icon", LPCValueFactory.Create(40720));
            packet.AsMapping.Add("name", LPCValueFactory.Create(name));
            packet.AsMapping.Add("desc", LPCValueFactory.Create(name + "\n" + string.Format(L.CALC_LEVEL_RANK_REWARD_2, ranks[i], rank)));
            ret.AsArray.Add(packet);
        }
        return ret;
    }

    // 一样奖励的图标、名字和说明（不写数目：数目由服务器定）
    static LPCValue RewardKind(string type)
    {
        LPCValue v = LPCValueFactory.CreateMapping();
        v.AsMapping.Add("icon", LPCValueFactory.Create(RewardM.GetIconName(type)));
        v.AsMapping.Add("name", LPCValueFactory.Create(RewardM.GetTargetName(type)));
        v.AsMapping.Add("desc", LPCValueFactory.Create("[ffc75a]" + RewardM.GetTargetName(type)));
        return v;
    }

    // 媒体点卡换得的奖励：魔石
    static object CALC_MEDIA_CARD_REWARD()
    {
        LPCValue ret = LPCValueFactory.CreateArray();
        ret.AsArray.Add(RewardKind("gem"));
        return ret;
    }

    // 充值前提示里充值带来的奖励：魔石
    static object CALC_ACTIVITY_REWARD()
    {
        LPCValue ret = LPCValueFactory.CreateArray();
        ret.AsArray.Add(RewardKind("gem"));
        return ret;
    }

    // VIP 商店第 id 件商品的说明（vip_shop 的 desc_script）：名字，限购的再写还能买几件（limit 为 -1 不限购）
    static object CALC_VIP_SHOP_GOODS_DESC(int id, int limit)
    {
        string desc = ColorLPC.GetNGUIColor(MysticalShopM.GetVipShopItemColor(id)) + MysticalShopM.GetVipShopItemName(id);
        // A limit of 0 still shows the line with zero left; only negative limits omit it.
        if (limit >= 0)
            desc += "\n" + string.Format(L.CALC_VIP_SHOP_GOODS_DESC_1, "[d9d9d9]", limit);
        return desc;
    }

    // 水晶控的礼包：gem_cost_config 的 crystal_gift_num 个，第 id 个充值满 crystal_gift_<id> 魔石可领
    static object CALC_CRYSTAL_GIFT_ACTIVITY_REWARD()
    {
        LPCValue ret = LPCValueFactory.CreateArray();
        // Ids start at 1. The count is read from config on every pass of the loop, and a
        // crystal_gift_num of 0 yields an empty array.
        for (int id = 1; id <= COST.GetConfigValue("crystal_gift_num", 0); id++)
        {
            LPCValue v = LPCValueFactory.CreateMapping();
            v.AsMapping.Add("gemNum", LPCValueFactory.Create(COST.GetConfigValue("crystal_gift_" + id, 0)));
            ret.AsArray.Add(v);
        }
        return ret;
    }

    // 悬赏的头目：gem_cost_config 的 wanted_num 个，第 id 个是怪物 wanted_<id>，击杀后领 wanted_bonus_<id> 魔石
    static object CALC_WANTED_ACTIVITY_REWARD()
    {
        LPCValue ret = LPCValueFactory.CreateArray();
        for (int id = 1; id <= COST.GetConfigValue("wanted_num", 0); id++)
        {
            // The config value under wanted_<id> is a monster id, and it is passed to
            // GetMonsterName for the display name.
            string name = AttribM.GetMonsterName(COST.GetConfigValue("wanted_" + id, 0));
            LPCValue v = LPCValueFactory.CreateMapping();
            v.AsMapping.Add("id", LPCValueFactory.Create(id));
            v.AsMapping.Add("icon", LPCValueFactory.Create(RewardM.GetIconName("gem")));
            v.AsMapping.Add("name", LPCValueFactory.Create(name));
            // The gem line is grayed when ActivityM reports the bonus for this id.
            v.AsMapping.Add("desc", LPCValueFactory.Create("[ffc75a]" + name + "\n" + RewardText("gem", COST.GetConfigValue("wanted_bonus_" + id, 0), ActivityM.GetWantedBonus(id))));
            ret.AsArray.Add(v);
        }
        return ret;
    }

    // 终极回馈的各档：vip_feedback 的行，VIP 等级过了 vip_require 的可领
    static object CALC_FEEDBACK_ACTIVITY_REWARD()
    {
        LPCValue ret = LPCValueFactory.CreateArray();
        // Adds one entry per table row in Values order. Only id and vip_require are copied, so
        // comparing them with the VIP level is left to the caller.
        foreach (IRow row in GameConfig_vip_feedback.instance.Values)
        {
            LPCValue v = LPCValueFactory.CreateMapping();
            v.AsMapping.Add("id", LPCValueFactory.Create(row.Query<int>("id")));
            v.AsMapping.Add("vip_require", LPCValueFactory.Create(row.Query<int>("vip_require")));
            ret.AsArray.Add(v);
        }
        return ret;
    }
}
