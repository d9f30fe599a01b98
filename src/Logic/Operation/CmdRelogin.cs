/*
 * Sends CMD_RELOGIN through Communicate.Send2GS, passing PackArgs() with no key-value pairs.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdRelogin
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_RELOGIN", PackArgs());
            }
        }
    }
}
