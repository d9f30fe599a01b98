/*
 * Sends CMD_SELECT_MENU_ITEM through Communicate.Send2GS, with the LPCValue currMenu packed under
 * the key "curr_menu".
 */
using Logic.LPC;

namespace Logic
{
    public static partial class Operation
    {
        public class CmdSelectMenuItem
        {
            public static void Go(LPCValue currMenu)
            {
                Communicate.Send2GS("CMD_SELECT_MENU_ITEM", PackArgs("curr_menu", currMenu));
            }
        }
    }
}
