/*
 * Sends CMD_LOAD_EXISTED_CHAR through Communicate.Send2GS, packing rid under "rid" and the
 * LPCValue loginArgs under "login_args".
 */
using Logic.LPC;

namespace Logic
{
    public static partial class Operation
    {
        public class CmdLoadExistedChar
        {
            public static void Go(string rid, LPCValue loginArgs)
            {
                Communicate.Send2GS("CMD_LOAD_EXISTED_CHAR", PackArgs("rid", rid, "login_args", loginArgs));
            }
        }
    }
}
