/*
 * Sends CMD_LEAVE_ARENA through Communicate.Send2GS, passing PackArgs() with no key-value pairs.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdLeaveArena
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_LEAVE_ARENA", PackArgs());
            }
        }
    }
}
