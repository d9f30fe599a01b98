/*
 * Sends CMD_REMOVE_GROUP_MEMBER through Communicate.Send2GS, with the rid string packed under
 * "rid".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdRemoveGroupMember
        {
            public static void Go(string rid)
            {
                Communicate.Send2GS("CMD_REMOVE_GROUP_MEMBER", PackArgs("rid", rid));
            }
        }
    }
}
