/*
 * Sends CMD_DUEL_QUERY_BONUS through Communicate.Send2GS; PackArgs is called with no arguments.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdDuelQueryBonus
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_DUEL_QUERY_BONUS", PackArgs());
            }
        }
    }
}
