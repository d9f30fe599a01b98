/*
 * Sends CMD_DISMISS_GANG through Communicate.Send2GS; PackArgs is called with no arguments.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdDismissGang
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_DISMISS_GANG", PackArgs());
            }
        }
    }
}
