/*
 * Sends CMD_FETCH_CHOP_BONUS through Communicate.Send2GS; PackArgs is called with no arguments.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdFetchChopBonus
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_FETCH_CHOP_BONUS", PackArgs());
            }
        }
    }
}
