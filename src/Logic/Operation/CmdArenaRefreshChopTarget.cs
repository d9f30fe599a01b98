/*
 * Sends CMD_ARENA_REFRESH_CHOP_TARGET through Communicate.Send2GS; PackArgs is called with no
 * arguments.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdArenaRefreshChopTarget
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_ARENA_REFRESH_CHOP_TARGET", PackArgs());
            }
        }
    }
}
