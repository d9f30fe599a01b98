/*
 * Sends CMD_UPGRADE_DEVIL_EQUIP through Communicate.Send2GS, packing rid under "rid" and the
 * indexOf parameter under "index".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdUpgradeDevilEquip
        {
            public static void Go(string rid, int indexOf)
            {
                Communicate.Send2GS("CMD_UPGRADE_DEVIL_EQUIP", PackArgs("rid", rid, "index", indexOf));
            }
        }
    }
}
