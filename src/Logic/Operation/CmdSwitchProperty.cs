/*
 * Sends CMD_SWITCH_PROPERTY through Communicate.Send2GS, packing pos under "pos" and posClick
 * under "pos_click".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdSwitchProperty
        {
            public static void Go(string pos, string posClick)
            {
                Communicate.Send2GS("CMD_SWITCH_PROPERTY", PackArgs("pos", pos, "pos_click", posClick));
            }
        }
    }
}
