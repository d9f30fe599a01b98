/*
 * Sends CMD_GET_TOTEM_BONUS through Communicate.Send2GS, packing rid and pos under keys "rid" and
 * "pos".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdGetTotemBonus
        {
            public static void Go(string rid, string pos)
            {
                Communicate.Send2GS("CMD_GET_TOTEM_BONUS", PackArgs("rid", rid, "pos", pos));
            }
        }
    }
}
