/*
 * Sends CMD_QUERY_GAMBLE_INFO through Communicate.Send2GS, passing PackArgs() with no key-value
 * pairs.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdQueryGambleInfo
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_QUERY_GAMBLE_INFO", PackArgs());
            }
        }
    }
}
