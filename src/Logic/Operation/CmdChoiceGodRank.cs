/*
 * Sends CMD_CHOICE_GOD_RANK through Communicate.Send2GS, packing rank under the key god_rank.
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdChoiceGodRank
        {
            public static void Go(string rank)
            {
                Communicate.Send2GS("CMD_CHOICE_GOD_RANK", PackArgs("god_rank", rank));
            }
        }
    }
}
