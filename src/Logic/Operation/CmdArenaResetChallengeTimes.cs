/*
 * Sends CMD_ARENA_RESET_CHALLENGE_TIMES through Communicate.Send2GS; PackArgs is called with no
 * arguments.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdArenaResetChallengeTimes
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_ARENA_RESET_CHALLENGE_TIMES", PackArgs());
            }
        }
    }
}
