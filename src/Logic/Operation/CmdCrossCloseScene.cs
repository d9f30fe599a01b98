/*
 * Sends CMD_CROSS_CLOSE_SCENE through Communicate.Send2GS; PackArgs is called with no arguments.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdCrossCloseScene
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_CROSS_CLOSE_SCENE", PackArgs());
            }
        }
    }
}
