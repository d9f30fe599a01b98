/*
 * Sends CMD_UPGRADE_TOTEM through Communicate.Send2GS, packing rid and pos under keys "rid" and
 * "pos".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdUpgradeTotem
        {
            public static void Go(string rid, string pos)
            {
                Communicate.Send2GS("CMD_UPGRADE_TOTEM", PackArgs("rid", rid, "pos", pos));
            }
        }
    }
}
