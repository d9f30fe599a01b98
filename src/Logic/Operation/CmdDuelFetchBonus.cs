/*
 * Sends CMD_DUEL_FETCH_BONUS through Communicate.Send2GS; PackArgs is called with no arguments.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdDuelFetchBonus
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_DUEL_FETCH_BONUS", PackArgs());
            }
        }
    }
}
