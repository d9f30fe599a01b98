/*
 * Sends CMD_RETURN_CHARGE_PROFIT through Communicate.Send2GS, passing PackArgs() with no key-value
 * pairs.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdReturnChargeProfit
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_RETURN_CHARGE_PROFIT", PackArgs());
            }
        }
    }
}
