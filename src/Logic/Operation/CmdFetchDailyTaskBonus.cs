/*
 * Sends CMD_FETCH_DAILY_TASK_BONUS through Communicate.Send2GS, packing the string type and the
 * int id under their own names.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdFetchDailyTaskBonus
        {
            public static void Go(string type, int id)
            {
                Communicate.Send2GS("CMD_FETCH_DAILY_TASK_BONUS", PackArgs("type", type, "id", id));
            }
        }
    }
}
