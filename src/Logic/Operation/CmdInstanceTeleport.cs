/*
 * Sends CMD_INSTANCE_TELEPORT through Communicate.Send2GS, passing PackArgs() with no key-value
 * pairs.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdInstanceTeleport
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_INSTANCE_TELEPORT", PackArgs());
            }
        }
    }
}
