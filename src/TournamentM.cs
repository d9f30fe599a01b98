/*
 * Static holders for the tournament activity data and start and end times, plus two reads of the
 * player's tournament fields.
 */
using Logic;
using Logic.LPC;

/// <summary>
/// 比武大会：活动时间和数据（extra_info）由 msg_notify_activity_time 给出；
/// 玩家报名后所在的轮次在 tournament/step，能领的奖励在 tournament/reward
/// </summary>
public static class TournamentM
{
    public static LPCValue tournamentData;
    public static int tournamentStartTime;
    public static int tournamentEndTime;

    public static bool CanGetReward()
    {
        return ME.user.Query<int>("tournament/reward") == 1;
    }

    // 没有参加为 -1
    public static int GetStep()
    {
        // Checking for a missing value first keeps an absent step distinct from any stored number.
        return ME.user.Query("tournament/step") == null ? -1 : ME.user.Query<int>("tournament/step");
    }
}
