/*
 * Sends CMD_ACCEPT_GROUP_JOIN_REQUEST through Communicate.Send2GS, with rid packed under the key
 * rid.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdAcceptGroupJoinRequest
        {
            public static void Go(string rid)
            {
                Communicate.Send2GS("CMD_ACCEPT_GROUP_JOIN_REQUEST", PackArgs("rid", rid));
            }
        }
    }
}
