/*
 * Sends CMD_COMPOSE_FRUIT through Communicate.Send2GS, packing rid under the key rid.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdComposeFruit
        {
            public static void Go(string rid)
            {
                Communicate.Send2GS("CMD_COMPOSE_FRUIT", PackArgs("rid", rid));
            }
        }
    }
}
