/*
 * Sends CMD_QUALIFY_BUY_FOOD through Communicate.Send2GS, passing PackArgs() with no key-value
 * pairs.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdQualifyBuyFood
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_QUALIFY_BUY_FOOD", PackArgs());
            }
        }
    }
}
