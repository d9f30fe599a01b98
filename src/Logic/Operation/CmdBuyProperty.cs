/*
 * Sends CMD_BUY_PROPERTY through Communicate.Send2GS, packing rid and the LPCValue posToAmount
 * under the key pos_to_amount.
 */
using Logic.LPC;

namespace Logic
{
    public static partial class Operation
    {
        public class CmdBuyProperty
        {
            public static void Go(string rid, LPCValue posToAmount)
            {
                Communicate.Send2GS("CMD_BUY_PROPERTY", PackArgs("rid", rid, "pos_to_amount", posToAmount));
            }
        }
    }
}
