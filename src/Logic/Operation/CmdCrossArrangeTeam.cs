/*
 * Sends CMD_CROSS_ARRANGE_TEAM through Communicate.Send2GS, packing the LPCValue playerRid under
 * the key player_rid.
 */
using Logic.LPC;

namespace Logic
{
    public static partial class Operation
    {
        public class CmdCrossArrangeTeam
        {
            public static void Go(LPCValue playerRid)
            {
                Communicate.Send2GS("CMD_CROSS_ARRANGE_TEAM", PackArgs("player_rid", playerRid));
            }
        }
    }
}
