/*
 * Sends CMD_WORSHIP to the game server with an empty argument mapping.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdWorship
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_WORSHIP", PackArgs());
            }
        }
    }
}
