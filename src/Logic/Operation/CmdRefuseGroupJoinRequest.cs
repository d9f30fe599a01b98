/*
 * Sends CMD_REFUSE_GROUP_JOIN_REQUEST through Communicate.Send2GS, with the rid string packed
 * under the key "rid".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdRefuseGroupJoinRequest
        {
            public static void Go(string rid)
            {
                Communicate.Send2GS("CMD_REFUSE_GROUP_JOIN_REQUEST", PackArgs("rid", rid));
            }
        }
    }
}
