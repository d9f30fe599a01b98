/*
 * Sends CMD_GET_ACTIVITY_BOX_BONUS through Communicate.Send2GS, packing arg0 under the key
 * "activity" and id under "id".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdGetActivityBoxBonus
        {
            public static void Go(string arg0, int id)
            {
                Communicate.Send2GS("CMD_GET_ACTIVITY_BOX_BONUS", PackArgs("activity", arg0, "id", id));
            }
        }
    }
}
