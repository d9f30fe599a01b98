/*
 * Sends CMD_COMBINE_LINEAGE through Communicate.Send2GS, packing lineageId under the key
 * lineage_id.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdCombineLineage
        {
            public static void Go(int lineageId)
            {
                Communicate.Send2GS("CMD_COMBINE_LINEAGE", PackArgs("lineage_id", lineageId));
            }
        }
    }
}
