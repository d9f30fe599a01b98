/*
 * Exposes the activatable miracle and its start time as shared statics.
 */
using Logic;

// 神迹激活活动：玩家的 miracle_time 中记着可激活的神迹和它的开始时间（MainMenuItem 填入）
public class MiracleActiveManager
{
    public static int miracleId = 0;
    public static int startTime = 0;

    // 距可以激活还剩的秒数，到了（<=0）激活按钮可点
    public static int GetRemainTime()
    {
        // Example: startTime 1000 at server time 940 gives 60.
        return startTime - Communicate.ServerTime;
    }
}
