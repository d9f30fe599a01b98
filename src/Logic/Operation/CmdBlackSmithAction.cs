/*
 * Sends CMD_BLACK_SMITH_ACTION through Communicate.Send2GS, with arg0 under the key action and the
 * LPCValue para under para.
 */
using Logic.LPC;

namespace Logic
{
    public static partial class Operation
    {
        public class CmdBlackSmithAction
        {
            public static void Go(string arg0, LPCValue para)
            {
                Communicate.Send2GS("CMD_BLACK_SMITH_ACTION", PackArgs("action", arg0, "para", para));
            }
        }
    }
}
