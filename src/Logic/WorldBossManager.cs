/*
 * Answers world boss questions from two sources. The activity window sits in startTime and
 * endTime, which are set from outside. The player's world_boss data is read fresh on every
 * property access. Times are compared against Communicate.ServerTime, so nothing here caches state
 * beyond the window fields.
 */
using Logic.LPC;

namespace Logic
{
    /// <summary>
    /// 世界首领：活动时间由 msg_notify_activity_time 给出；首领和排行的数据在玩家的 world_boss 下，
    /// 上次参战时间在 world_boss_fight_time
    /// </summary>
    public static class WorldBossManager
    {
        public static int startTime;
        public static int endTime;
        public static bool canSupplement;

        public static int bossId { get { return ME.user.Query<int>("world_boss/boss_id"); } }

        public static int bossTotalHp { get { return ME.user.Query<int>("world_boss/total_hp"); } }

        public static LPCValue killerInfo { get { return ME.user.Query("world_boss/killer"); } }

        /// <summary>
        /// Falls back to an empty array when no ranking has arrived, so callers can iterate without
        /// a null check.
        /// </summary>
        public static LPCValue topInfo { get { return ME.user.Query("world_boss/top") ?? LPCValueFactory.CreateArray(); } }

        public static bool IsOpen()
        {
            // Half-open window: open at startTime, closed from endTime on.
            return startTime <= Communicate.ServerTime && Communicate.ServerTime < endTime;
        }

        // 有活动时间就显示入口：开始前倒数，结束后还能领奖
        public static bool IsShow()
        {
            return endTime > 0 && endTime > startTime;
        }

        public static int LastJoinTime()
        {
            return ME.user.QueryAttrib("world_boss_fight_time");
        }

        public static bool CanGetReward()
        {
            return ME.user.Query<int>("world_boss/reward") == 1;
        }

        public static bool CanGetStepReward()
        {
            return ME.user.Query<int>("world_boss/step_reward") == 1;
        }
    }
}
