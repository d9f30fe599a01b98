/*
 * Sends CMD_GET_LEVEL_RANKING_BONUS through Communicate.Send2GS, with id packed under the key
 * "id".
 */
namespace Logic
{
    public static partial class Operation
    {
        public class CmdGetLevelRankingBonus
        {
            public static void Go(int id)
            {
                Communicate.Send2GS("CMD_GET_LEVEL_RANKING_BONUS", PackArgs("id", id));
            }
        }
    }
}
