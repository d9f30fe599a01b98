/*
 * Sends CMD_GANG_GAMBLE through Communicate.Send2GS; PackArgs is called with no arguments.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdGangGamble
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_GANG_GAMBLE", PackArgs());
            }
        }
    }
}
