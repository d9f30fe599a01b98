/*
 * Reads the player's arena, ladder and chop state from the user object's database under arena/,
 * ladder/ and chop/, plus the top-level ladder_bonus_time. Two server-sent values are kept in
 * static fields: the ladder opponent list and the latest chop result. They are filled through the
 * setters, and Init clears both so a new session does not show old values.
 */
using Logic.LPC;

namespace Logic
{
    /// <summary>
    /// 竞技场：玩家的竞技场数据在 arena 下（剩余次数、重置次数、对手、战绩），
    /// 天梯在 ladder 下，夺宝（chop）的结果由 msg_notify_chop_result 送来
    /// </summary>
    public static class ArenaM
    {
        static LPCValue ladderTargets;
        static LPCValue chopResult;

        public static void Init()
        {
            ladderTargets = null;
            chopResult = null;
        }

        static LPCValue ArenaData(string path)
        {
            return ME.user.Query("arena/" + path);
        }

        public static LPCValue GetMyData() { return ME.user.Query("arena"); }

        public static int GetRemainTimes() { return ME.user.Query<int>("arena/remain_times"); }

        public static int GetResetTimes() { return ME.user.Query<int>("arena/reset_times"); }

        public static int GetMaxRestTimes() { return ME.user.Query<int>("arena/max_reset_times"); }

        public static int GetRefreshTime() { return ME.user.Query<int>("arena/refresh_time"); }

        public static LPCValue GetRecord() { return ArenaData("record"); }

        /// <summary>
        /// A missing bonus list becomes an empty array, so IsGetAllBonus and other callers can
        /// iterate without a null check.
        /// </summary>
        public static LPCValue GetBonus() { return ArenaData("bonus") ?? LPCValueFactory.CreateArray(); }

        // 对手的资料（arena/targets 是对手的 rid 列表）
        public static LPCValue GetTarget(string rid) { return ArenaData("target_info/" + rid); }

        // 对手的战果：1 打败了
        public static int CheckResult(string rid) { return ME.user.Query<int>("arena/result/" + rid); }

        // 所有宝箱都领过了
        public static bool IsGetAllBonus()
        {
            // Any entry equal to 0 counts as unclaimed. An empty list therefore counts as all
            // claimed.
            foreach (LPCValue v in GetBonus().AsArray.Values)
                if (v.AsInt == 0)
                    return false;
            return true;
        }

        public static int GetLadderFailTime() { return ME.user.Query<int>("ladder/fail_time"); }

        /// <summary>
        /// This key sits at the top level of the user data, not under ladder/.
        /// </summary>
        public static int GetLadderRewardTime() { return ME.user.Query<int>("ladder_bonus_time"); }

        // 每天20点结算的天梯奖励领过了
        public static bool IsGetArenaLadderReward() { return GameUtil.IsGetReward(GetLadderRewardTime(), 20); }

        // 斩将五点结算（ArenaChopPanel 的倒计时）
        public static bool IsGetArenaChopReward() { return GameUtil.IsGetReward(ME.user.Query<int>("chop/reward_time"), 5); }

        public static void SetLadderTargets(LPCValue targets) { ladderTargets = targets; }

        /// <summary>
        /// Returns a new empty array when nothing, or a non-array, was stored, so callers never get
        /// null.
        /// </summary>
        public static LPCArray GetLadderTarget() { return ladderTargets != null && ladderTargets.IsArray ? ladderTargets.AsArray : new LPCArray(); }

        public static void SetchopResult(LPCValue para) { chopResult = para; }

        /// <summary>
        /// Null until SetchopResult is called, and again after Init.
        /// </summary>
        public static LPCValue GetChop() { return chopResult; }
    }
}
