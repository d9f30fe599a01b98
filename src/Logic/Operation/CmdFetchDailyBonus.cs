/*
 * Sends CMD_FETCH_DAILY_BONUS through Communicate.Send2GS; PackArgs is called with no arguments.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdFetchDailyBonus
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_FETCH_DAILY_BONUS", PackArgs());
            }
        }
    }
}
