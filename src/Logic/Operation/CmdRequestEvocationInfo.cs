/*
 * Sends CMD_REQUEST_EVOCATION_INFO through Communicate.Send2GS, passing PackArgs() with no
 * key-value pairs.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdRequestEvocationInfo
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_REQUEST_EVOCATION_INFO", PackArgs());
            }
        }
    }
}
