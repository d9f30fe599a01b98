/*
 * Sends CMD_ENCHANT_GAMBLE through Communicate.Send2GS, packing arg0 under the key arg0.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdEnchantGamble
        {
            public static void Go(string arg0)
            {
                Communicate.Send2GS("CMD_ENCHANT_GAMBLE", PackArgs("arg0", arg0));
            }
        }
    }
}
