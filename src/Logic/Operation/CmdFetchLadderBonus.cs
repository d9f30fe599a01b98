/*
 * Sends CMD_FETCH_LADDER_BONUS through Communicate.Send2GS; PackArgs is called with no arguments.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdFetchLadderBonus
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_FETCH_LADDER_BONUS", PackArgs());
            }
        }
    }
}
