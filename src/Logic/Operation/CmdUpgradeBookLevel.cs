/*
 * Sends CMD_UPGRADE_BOOK_LEVEL through Communicate.Send2GS, packing rid under "rid" and costType
 * under "cost_type".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdUpgradeBookLevel
        {
            public static void Go(string rid, string costType)
            {
                Communicate.Send2GS("CMD_UPGRADE_BOOK_LEVEL", PackArgs("rid", rid, "cost_type", costType));
            }
        }
    }
}
