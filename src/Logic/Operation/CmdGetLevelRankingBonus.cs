namespace Logic
{
    public static partial class Operation
    {
        public class CmdGetLevelRankingBonus
        {
            public static void Go(int getLevelRankBonusID)
            {
                Communicate.Send2GS("CMD_GET_LEVEL_RANKING_BONUS", PackArgs("get_level_rank_bonus_id", getLevelRankBonusID));
            }
        }
    }
}
