/*
 * Sends CMD_CREATE_NEW_CHAR through Communicate.Send2GS, packing charName as char_name, gender as
 * gender and the LPCValue newChannels as new_channels.
 */
using Logic.LPC;

namespace Logic
{
    public static partial class Operation
    {
        public class CmdCreateNewChar
        {
            public static void Go(string charName, int gender, LPCValue newChannels)
            {
                Communicate.Send2GS("CMD_CREATE_NEW_CHAR", PackArgs("char_name", charName, "gender", gender, "new_channels", newChannels));
            }
        }
    }
}
