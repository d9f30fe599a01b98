/*
 * Sends CMD_SKILL_BOOK_PICKUP through Communicate.Send2GS, with index packed under the key
 * "index".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdSkillBookPickup
        {
            public static void Go(int index)
            {
                Communicate.Send2GS("CMD_SKILL_BOOK_PICKUP", PackArgs("index", index));
            }
        }
    }
}
