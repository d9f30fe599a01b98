/*
 * Sends CMD_SELL_PROPERTY through Communicate.Send2GS, packing rid under "rid" and amount under
 * "amount".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdSellProperty
        {
            public static void Go(string rid, int amount)
            {
                Communicate.Send2GS("CMD_SELL_PROPERTY", PackArgs("rid", rid, "amount", amount));
            }
        }
    }
}
