/*
 * Sends CMD_SET_FRIEND_ID through Communicate.Send2GS; the int parse goes out under "friend_id".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdSetFriendId
        {
            public static void Go(int parse)
            {
                Communicate.Send2GS("CMD_SET_FRIEND_ID", PackArgs("friend_id", parse));
            }
        }
    }
}
