/*
 * Sends CMD_GAMBLE_FINISH with no packed arguments; its entry point is Do, not Go.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdGambleFinish
        {
            public static void Do()
            {
                Communicate.Send2GS("CMD_GAMBLE_FINISH", PackArgs());
            }
        }
    }
}
