/*
 * Stores the player's ladder rank and ranking info in ActivityM.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgNotifyLadderRankingInfo : MsgHandler
	{
		public string GetName()
		{
			return "MSG_NOTIFY_LADDER_RANKING_INFO";
		}

		public void Go(LPCValue para)
		{
			ActivityM.warfameRank = para.AsMapping ["rank"].AsInt;
			ActivityM.warfameInfo = para.AsMapping ["ladder_ranking_info"];
			// The bonus table is replaced only by a present, non-empty bonus_config. Otherwise the
			// default tiers set by the server-condition handler stay.
			if (para.AsMapping.ContainsKey ("bonus_config") && para.AsMapping ["bonus_config"].AsArray.Count > 0) {
				ActivityM.warfameBonus = para.AsMapping ["bonus_config"];
			}
		}
	}
}
