/*
 * Tracks the World Cup window against server time; before startTime neither IsOpen nor IsClose is
 * true.
 */
namespace Logic
{
    /// <summary>
    /// 世界杯活动：活动时间由 msg_notify_activity_time 给出
    /// </summary>
    public static class WorldCupM
    {
        public static int startTime;
        public static int endTime;

        public static bool IsOpen()
        {
            return startTime <= Communicate.ServerTime && Communicate.ServerTime < endTime;
        }

        public static bool IsClose()
        {
            // endTime itself already counts as closed, matching the half-open IsOpen check.
            return Communicate.ServerTime >= endTime;
        }
    }
}
