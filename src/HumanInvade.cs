/*
 * True while server time is inside the invasion window, with the start included and the end
 * excluded.
 */
using Logic;

/// <summary>
/// 人类入侵活动：在 ActivityM 记下的开始和结束时间之间
/// </summary>
public static class HumanInvade
{
    public static bool isInTime
    {
        get { return ActivityM.humanInvadeStartTime <= Communicate.ServerTime && Communicate.ServerTime < ActivityM.humanInvadeEndTime; }
    }
}
