/*
 * Sends CMD_COMPOSE_SOUL_STONE through Communicate.Send2GS, packing strSelRID under the key rid.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdComposeSoulStone
        {
            public static void Go(string strSelRID)
            {
                Communicate.Send2GS("CMD_COMPOSE_SOUL_STONE", PackArgs("rid", strSelRID));
            }
        }
    }
}
