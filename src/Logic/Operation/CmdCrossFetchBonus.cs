/*
 * Sends CMD_CROSS_FETCH_BONUS through Communicate.Send2GS; PackArgs is called with no arguments.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdCrossFetchBonus
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_CROSS_FETCH_BONUS", PackArgs());
            }
        }
    }
}
