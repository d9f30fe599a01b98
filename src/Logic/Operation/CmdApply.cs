/*
 * Sends CMD_APPLY through Communicate.Send2GS, packing rid and target under keys of the same
 * names.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdApply
        {
            public static void Go(string rid, string target)
            {
                Communicate.Send2GS("CMD_APPLY", PackArgs("rid", rid, "target", target));
            }
        }
    }
}
