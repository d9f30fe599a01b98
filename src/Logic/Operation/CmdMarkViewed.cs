/*
 * Sends CMD_MARK_VIEWED through Communicate.Send2GS, with the LPCValue rids packed under the key
 * "rids".
 */
using Logic.LPC;

namespace Logic
{
    public static partial class Operation
    {
        public class CmdMarkViewed
        {
            public static void Go(LPCValue rids)
            {
                Communicate.Send2GS("CMD_MARK_VIEWED", PackArgs("rids", rids));
            }
        }
    }
}
