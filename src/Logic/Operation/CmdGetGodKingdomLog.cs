/*
 * Sends CMD_GET_GOD_KINGDOM_LOG through Communicate.Send2GS, passing PackArgs() with no key-value
 * pairs.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdGetGodKingdomLog
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_GET_GOD_KINGDOM_LOG", PackArgs());
            }
        }
    }
}
