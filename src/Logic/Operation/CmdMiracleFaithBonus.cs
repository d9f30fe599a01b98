/*
 * Sends CMD_MIRACLE_FAITH_BONUS through Communicate.Send2GS, with godRank packed under the key
 * "god_rank".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdMiracleFaithBonus
        {
            public static void Go(int godRank)
            {
                Communicate.Send2GS("CMD_MIRACLE_FAITH_BONUS", PackArgs("god_rank", godRank));
            }
        }
    }
}
