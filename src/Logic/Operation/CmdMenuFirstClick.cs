/*
 * Sends CMD_MENU_FIRST_CLICK through Communicate.Send2GS, with firstFlag packed under the key
 * "first_flag".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdMenuFirstClick
        {
            public static void Go(int firstFlag)
            {
                Communicate.Send2GS("CMD_MENU_FIRST_CLICK", PackArgs("first_flag", firstFlag));
            }
        }
    }
}
