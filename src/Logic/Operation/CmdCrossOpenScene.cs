/*
 * Sends CMD_CROSS_OPEN_SCENE through Communicate.Send2GS; PackArgs is called with no arguments.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdCrossOpenScene
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_CROSS_OPEN_SCENE", PackArgs());
            }
        }
    }
}
