/*
 * Sends CMD_UNEQUIP through Communicate.Send2GS, packing rid, target and pos under keys of the
 * same names.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdUnequip
        {
            public static void Go(string rid, string target, string pos)
            {
                Communicate.Send2GS("CMD_UNEQUIP", PackArgs("rid", rid, "target", target, "pos", pos));
            }
        }
    }
}
