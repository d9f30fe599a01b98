/*
 * Sends CMD_FINISH_WORLD_BOSS through Communicate.Send2GS; PackArgs is called with no arguments.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdFinishWorldBoss
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_FINISH_WORLD_BOSS", PackArgs());
            }
        }
    }
}
