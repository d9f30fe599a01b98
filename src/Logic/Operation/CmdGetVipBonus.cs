/*
 * Sends CMD_GET_VIP_BONUS through Communicate.Send2GS, passing PackArgs() with no key-value pairs.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdGetVipBonus
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_GET_VIP_BONUS", PackArgs());
            }
        }
    }
}
