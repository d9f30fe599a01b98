/*
 * Sends CMD_SKILL_BOOK_GAMBLE through Communicate.Send2GS, with the int gem packed under "gem".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdSkillBookGamble
        {
            public static void Go(int gem)
            {
                Communicate.Send2GS("CMD_SKILL_BOOK_GAMBLE", PackArgs("gem", gem));
            }
        }
    }
}
