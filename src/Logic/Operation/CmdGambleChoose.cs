/*
 * Sends CMD_GAMBLE_CHOOSE through Communicate.Send2GS, packing gambleMode as gamble_mode; its
 * entry point is Do, not Go.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdGambleChoose
        {
            public static void Do(int gambleMode)
            {
                Communicate.Send2GS("CMD_GAMBLE_CHOOSE", PackArgs("gamble_mode", gambleMode));
            }
        }
    }
}
