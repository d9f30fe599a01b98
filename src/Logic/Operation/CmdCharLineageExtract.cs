/*
 * Sends CMD_CHAR_LINEAGE_EXTRACT through Communicate.Send2GS, packing selectRid as select_rid and
 * lineageId as lineage_id.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdCharLineageExtract
        {
            public static void Go(string selectRid, int lineageId)
            {
                Communicate.Send2GS("CMD_CHAR_LINEAGE_EXTRACT", PackArgs("select_rid", selectRid, "lineage_id", lineageId));
            }
        }
    }
}
