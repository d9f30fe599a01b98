/*
 * Sends CMD_OP_ACTIVITY_FETCH_BONUS through Communicate.Send2GS, packing activityID under
 * "activity_id" and index under "index".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdOpActivityFetchBonus
        {
            public static void Go(int activityID, int index)
            {
                Communicate.Send2GS("CMD_OP_ACTIVITY_FETCH_BONUS", PackArgs("activity_id", activityID, "index", index));
            }
        }
    }
}
