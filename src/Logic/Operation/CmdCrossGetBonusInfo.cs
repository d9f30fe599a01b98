/*
 * Sends CMD_CROSS_GET_BONUS_INFO through Communicate.Send2GS; PackArgs is called with no
 * arguments.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdCrossGetBonusInfo
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_CROSS_GET_BONUS_INFO", PackArgs());
            }
        }
    }
}
