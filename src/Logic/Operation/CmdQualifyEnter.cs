/*
 * Sends CMD_QUALIFY_ENTER through Communicate.Send2GS, passing PackArgs() with no key-value pairs.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdQualifyEnter
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_QUALIFY_ENTER", PackArgs());
            }
        }
    }
}
