/*
 * Sends CMD_GET_LADDER_RANKING_BONUS through Communicate.Send2GS; the getWarFameBonusID parameter
 * goes out under the key "id".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdGetLadderRankingBonus
        {
            public static void Go(int getWarFameBonusID)
            {
                Communicate.Send2GS("CMD_GET_LADDER_RANKING_BONUS", PackArgs("id", getWarFameBonusID));
            }
        }
    }
}
