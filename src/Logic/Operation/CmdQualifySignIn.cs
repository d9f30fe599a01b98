/*
 * Sends CMD_QUALIFY_SIGN_IN through Communicate.Send2GS, passing PackArgs() with no key-value
 * pairs.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdQualifySignIn
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_QUALIFY_SIGN_IN", PackArgs());
            }
        }
    }
}
