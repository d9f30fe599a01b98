/*
 * Sends the player's answer and a flag to the game server as the CMD_USER_SURE_RESULT command.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdUserSureResult
        {
            public static void Go(int answer, int flag)
            {
                Communicate.Send2GS("CMD_USER_SURE_RESULT", PackArgs("answer", answer, "flag", flag));
            }
        }
    }
}
