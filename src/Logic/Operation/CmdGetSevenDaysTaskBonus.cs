/*
 * Sends CMD_GET_SEVEN_DAYS_TASK_BONUS through Communicate.Send2GS, with the int day packed under
 * the key "day".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdGetSevenDaysTaskBonus
        {
            public static void Go(int day)
            {
                Communicate.Send2GS("CMD_GET_SEVEN_DAYS_TASK_BONUS", PackArgs("day", day));
            }
        }
    }
}
