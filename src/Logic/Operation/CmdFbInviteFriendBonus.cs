/*
 * Sends CMD_FB_INVITE_FRIEND_BONUS through Communicate.Send2GS; PackArgs is called with no
 * arguments.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdFbInviteFriendBonus
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_FB_INVITE_FRIEND_BONUS", PackArgs());
            }
        }
    }
}
