/*
 * Sends CMD_START_ARENA through Communicate.Send2GS, passing PackArgs() with no key-value pairs.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdStartArena
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_START_ARENA", PackArgs());
            }
        }
    }
}
