/*
 * Sends CMD_SKILL_BOOK_DECOMPOSE through Communicate.Send2GS, with the object rid packed under
 * "rid".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdSkillBookDecompose
        {
            public static void Go(object rid)
            {
                Communicate.Send2GS("CMD_SKILL_BOOK_DECOMPOSE", PackArgs("rid", rid));
            }
        }
    }
}
