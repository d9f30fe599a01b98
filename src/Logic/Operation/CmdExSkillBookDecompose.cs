/*
 * Sends CMD_EX_SKILL_BOOK_DECOMPOSE through Communicate.Send2GS, packing rid under the key rid.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdExSkillBookDecompose
        {
            public static void Go(string rid)
            {
                Communicate.Send2GS("CMD_EX_SKILL_BOOK_DECOMPOSE", PackArgs("rid", rid));
            }
        }
    }
}
