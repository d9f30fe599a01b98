/*
 * Sends CMD_GET_TOP_TARGET_INFO through Communicate.Send2GS, packing rid under "rid" and
 * recordType under the key "type".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdGetTopTargetInfo
        {
            public static void Go(string rid, string recordType)
            {
                Communicate.Send2GS("CMD_GET_TOP_TARGET_INFO", PackArgs("rid", rid, "type", recordType));
            }
        }
    }
}
