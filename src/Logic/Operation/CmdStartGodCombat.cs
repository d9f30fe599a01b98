/*
 * Sends CMD_START_GOD_COMBAT through Communicate.Send2GS, passing PackArgs() with no key-value
 * pairs.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdStartGodCombat
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_START_GOD_COMBAT", PackArgs());
            }
        }
    }
}
