/*
 * Sends CMD_GET_ONLINE_BONUS through Communicate.Send2GS, with the int arg0 packed under the key
 * "arg0".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdGetOnlineBonus
        {
            public static void Go(int arg0)
            {
                Communicate.Send2GS("CMD_GET_ONLINE_BONUS", PackArgs("arg0", arg0));
            }
        }
    }
}
