/*
 * Sends CMD_REFRESH_ROB_LINEAGE_TARGETS through Communicate.Send2GS, passing PackArgs() with no
 * key-value pairs.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdRefreshRobLineageTargets
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_REFRESH_ROB_LINEAGE_TARGETS", PackArgs());
            }
        }
    }
}
