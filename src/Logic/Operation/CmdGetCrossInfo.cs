/*
 * Sends CMD_GET_CROSS_INFO through Communicate.Send2GS, passing PackArgs() with no key-value
 * pairs.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdGetCrossInfo
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_GET_CROSS_INFO", PackArgs());
            }
        }
    }
}
