/*
 * Sends CMD_DUEL_TOP through Communicate.Send2GS; PackArgs is called with no arguments.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdDuelTop
        {
            public static void Go()
            {
                Communicate.Send2GS("CMD_DUEL_TOP", PackArgs());
            }
        }
    }
}
