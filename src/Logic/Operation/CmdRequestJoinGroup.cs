/*
 * Sends CMD_REQUEST_JOIN_GROUP through Communicate.Send2GS, with groupName packed under the key
 * "group_name".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdRequestJoinGroup
        {
            public static void Go(string groupName)
            {
                Communicate.Send2GS("CMD_REQUEST_JOIN_GROUP", PackArgs("group_name", groupName));
            }
        }
    }
}
