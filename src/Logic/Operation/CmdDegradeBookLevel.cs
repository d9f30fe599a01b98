/*
 * Sends CMD_DEGRADE_BOOK_LEVEL through Communicate.Send2GS, packing rid under the key rid.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdDegradeBookLevel
        {
            public static void Go(string rid)
            {
                Communicate.Send2GS("CMD_DEGRADE_BOOK_LEVEL", PackArgs("rid", rid));
            }
        }
    }
}
