/*
 * Sends CMD_BUY_ENCHANT_MATERIAL through Communicate.Send2GS, packing arg0 under the key arg0.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdBuyEnchantMaterial
        {
            public static void Go(int arg0)
            {
                Communicate.Send2GS("CMD_BUY_ENCHANT_MATERIAL", PackArgs("arg0", arg0));
            }
        }
    }
}
