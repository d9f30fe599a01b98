/*
 * Static holder for the lucky box prices and event window, plus an event that listeners use to
 * refresh the countdown.
 */
namespace Logic
{
    /// <summary>
    /// 幸运宝箱活动：价格和活动时间由服务器状况消息（lottery）给出；倒计时变化通知 timeChange
    /// </summary>
    public static class LotteryBoxM
    {
        public delegate void TimeChangeHook();

        public static int onePrice;
        public static int tenPrice;
        public static int startTime;
        public static int endTime;
        public static int remainTime;
        public static event TimeChangeHook timeChange;

        public static bool IsOpen()
        {
            // Half-open window: with startTime 100 and endTime 200, ServerTime 100 is open and 200
            // is closed.
            return startTime <= Communicate.ServerTime && Communicate.ServerTime < endTime;
        }

        public static void SendTimeChangeEvent()
        {
            if (timeChange != null)
                timeChange();
        }
    }
}
