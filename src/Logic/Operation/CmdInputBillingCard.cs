/*
 * Sends CMD_INPUT_BILLING_CARD through Communicate.Send2GS, packing card under "card" and type
 * under "type".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdInputBillingCard
        {
            public static void Go(string card, int type)
            {
                Communicate.Send2GS("CMD_INPUT_BILLING_CARD", PackArgs("card", card, "type", type));
            }
        }
    }
}
