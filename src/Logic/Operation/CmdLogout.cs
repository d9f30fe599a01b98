/*
 * Sends CMD_LOGOUT through Communicate.Send2GS, passing PackArgs() with no key-value pairs.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdLogout
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_LOGOUT", PackArgs());
            }
        }
    }
}
