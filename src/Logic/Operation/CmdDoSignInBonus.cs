/*
 * Sends CMD_DO_SIGN_IN_BONUS through Communicate.Send2GS, packing arg0 under the key arg0.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdDoSignInBonus
        {
            public static void Go(string arg0)
            {
                Communicate.Send2GS("CMD_DO_SIGN_IN_BONUS", PackArgs("arg0", arg0));
            }
        }
    }
}
