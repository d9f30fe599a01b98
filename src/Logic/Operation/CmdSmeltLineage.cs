/*
 * Sends CMD_SMELT_LINEAGE through Communicate.Send2GS, with lineageId packed under the key
 * "lineage_id".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdSmeltLineage
        {
            public static void Go(int lineageId)
            {
                Communicate.Send2GS("CMD_SMELT_LINEAGE", PackArgs("lineage_id", lineageId));
            }
        }
    }
}
