/*
 * Sends CMD_FRIEND_SEND_REQUEST through Communicate.Send2GS, packing targetRid as target_rid; its
 * entry point is Do, not Go.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdFriendSendRequest
        {
            public static void Do(string targetRid)
            {
                Communicate.Send2GS("CMD_FRIEND_SEND_REQUEST", PackArgs("target_rid", targetRid));
            }
        }
    }
}
