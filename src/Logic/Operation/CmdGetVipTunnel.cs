/*
 * Sends CMD_GET_VIP_TUNNEL through Communicate.Send2GS, passing PackArgs() with no key-value
 * pairs.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdGetVipTunnel
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_GET_VIP_TUNNEL", PackArgs());
            }
        }
    }
}
