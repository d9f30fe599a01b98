/*
 * Sends CMD_CROSS_CANCLE_LOOK_ON through Communicate.Send2GS; PackArgs is called with no
 * arguments.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdCrossCancleLookOn
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_CROSS_CANCLE_LOOK_ON", PackArgs());
            }
        }
    }
}
