/*
 * Sends CMD_GET_COST_TOP_INFO through Communicate.Send2GS, passing PackArgs() with no key-value
 * pairs.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdGetCostTopInfo
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_GET_COST_TOP_INFO", PackArgs());
            }
        }
    }
}
