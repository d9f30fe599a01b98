/*
 * The interval is half-open on server time: active at the start time and inactive at the end time
 * exactly.
 */
using Logic;

/// <summary>
/// 充值返利活动：在 ActivityM 记下的开始和结束时间之间
/// </summary>
public static class RechargeReward
{
    public static bool isInTime
    {
        get { return ActivityM.rechargeRewardStartTime <= Communicate.ServerTime && Communicate.ServerTime < ActivityM.rechargeRewardEndTime; }
    }
}
