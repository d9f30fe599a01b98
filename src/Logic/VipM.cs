/*
 * Works out VIP level, rank, threshold score, privilege text and rewards from the charge_vip rows
 * for the current platform and from rows with no platform. The player's level is the highest level
 * whose sum_score the accumulated score reaches. Rank, privilege text and rewards come from that
 * level's row, and unknown levels give 0, an empty string or null.
 */
using System.Collections.Generic;
using Logic.LPC;

namespace Logic
{
    /// <summary>
    /// VIP：玩家的累计充值积分在 charge_vip/sum_score，等级表 charge_vip（按平台）
    /// </summary>
    public static class VipM
    {
        public static bool EnableVvip;
        public static bool EnablePlatinum;

        public static List<IRow> GetVipData()
        {
            List<IRow> ret = new List<IRow>();
            if (GameConfig_charge_vip.instance != null)
                foreach (IRow row in GameConfig_charge_vip.instance.Values)
                    if (row.Query<string>("platform") == WebUrlM.platform2 || string.IsNullOrEmpty(row.Query<string>("platform")))
                        ret.Add(row);
            return ret;
        }

        static IRow GetRow(int level)
        {
            foreach (IRow row in GetVipData())
                if (row.Query<int>("level") == level)
                    return row;
            return null;
        }

        public static int GetUserVipCost()
        {
            return ME.user.Query<int>("charge_vip/sum_score");
        }

        // 积分够到的最高等级
        public static int GetVipLevelByScore(int score)
        {
            int level = 0;
            foreach (IRow row in GetVipData())
                if (score >= row.Query<int>("sum_score") && row.Query<int>("level") > level)
                    level = row.Query<int>("level");
            return level;
        }

        public static int GetUserVipLevel()
        {
            return GetVipLevelByScore(GetUserVipCost());
        }

        public static int GetRankByLevel(int level)
        {
            IRow row = GetRow(level);
            return row == null ? 0 : row.Query<int>("rank");
        }

        public static int GetUserVipRankLevel()
        {
            return GetRankByLevel(GetUserVipLevel());
        }

        public static int GetUserVipRankLevel(int score)
        {
            return GetRankByLevel(GetVipLevelByScore(score));
        }

        public static int GetSumScoreByLevel(int level)
        {
            IRow row = GetRow(level);
            return row == null ? 0 : row.Query<int>("sum_score");
        }

        public static int GetUserGiftNum()
        {
            return ME.user.Query<int>("charge_vip/gift_num");
        }

        // 上次领白金礼包时的积分（0：没领过）；fc_bonus 是首充奖励领没领的标记（ActivityM）
        public static int GetUserPlatinumBonus()
        {
            return ME.user.Query<int>("charge_vip/platinum_bonus");
        }

        public static string GetVipPrivilegeInfo(int level)
        {
            IRow row = GetRow(level);
            return row == null ? string.Empty : row.Query<string>("privilege_desc");
        }

        public static LPCValue GetVipReward(int level)
        {
            IRow row = GetRow(level);
            // gift_desc holds a string that is restored to an LPC value.
            return row == null ? null : LPCRestoreString.RestoreFromString(row.Query<string>("gift_desc"));
        }
    }
}
