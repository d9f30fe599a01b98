/*
 * Sends CMD_UPGRADE_LINEAGE through Communicate.Send2GS, packing selectRid under "select_rid" and
 * lineageId under "lineage_id".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdUpgradeLineage
        {
            public static void Go(string selectRid, int lineageId)
            {
                Communicate.Send2GS("CMD_UPGRADE_LINEAGE", PackArgs("select_rid", selectRid, "lineage_id", lineageId));
            }
        }
    }
}
