/*
 * Sends CMD_ROB_LINEAGE through Communicate.Send2GS; the data parameter goes out under the key
 * "rid".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdRobLineage
        {
            public static void Go(string data)
            {
                Communicate.Send2GS("CMD_ROB_LINEAGE", PackArgs("rid", data));
            }
        }
    }
}
