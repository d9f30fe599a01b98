/*
 * Sends CMD_FINISH_HUMAN_INVADE through Communicate.Send2GS; PackArgs is called with no arguments.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdFinishHumanInvade
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_FINISH_HUMAN_INVADE", PackArgs());
            }
        }
    }
}
