/*
 * Sends CMD_GIFT_ORACLE through Communicate.Send2GS, passing PackArgs() with no key-value pairs.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdGiftOracle
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_GIFT_ORACLE", PackArgs());
            }
        }
    }
}
