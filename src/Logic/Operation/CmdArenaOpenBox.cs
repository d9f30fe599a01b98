/*
 * Sends CMD_ARENA_OPEN_BOX through Communicate.Send2GS, packing level under the key level.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdArenaOpenBox
        {
            public static void Go(int level)
            {
                Communicate.Send2GS("CMD_ARENA_OPEN_BOX", PackArgs("level", level));
            }
        }
    }
}
