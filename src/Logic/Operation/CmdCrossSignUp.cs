/*
 * Sends CMD_CROSS_SIGN_UP through Communicate.Send2GS; PackArgs is called with no arguments.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdCrossSignUp
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_CROSS_SIGN_UP", PackArgs());
            }
        }
    }
}
