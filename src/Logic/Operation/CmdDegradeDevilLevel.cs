/*
 * Sends CMD_DEGRADE_DEVIL_LEVEL through Communicate.Send2GS, packing rid under the key rid.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdDegradeDevilLevel
        {
            public static void Go(string rid)
            {
                Communicate.Send2GS("CMD_DEGRADE_DEVIL_LEVEL", PackArgs("rid", rid));
            }
        }
    }
}
