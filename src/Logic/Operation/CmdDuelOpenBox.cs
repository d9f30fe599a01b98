/*
 * Sends CMD_DUEL_OPEN_BOX through Communicate.Send2GS; PackArgs is called with no arguments.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdDuelOpenBox
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_DUEL_OPEN_BOX", PackArgs());
            }
        }
    }
}
