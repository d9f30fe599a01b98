/*
 * Stores the player's rank and the ranking info on ActivityM each time this message arrives.
 */
using Logic.LPC;

namespace Logic
{
	/// <summary>
	/// 等级排名：自己的名次、排名信息、奖励配置（和天梯排名一样）
	/// </summary>
	public class MsgNotifyLevelRankingInfo : MsgHandler
	{
		public string GetName()
		{
			return "MSG_NOTIFY_LEVEL_RANKING_INFO";
		}

		public void Go(LPCValue para)
		{
			ActivityM.levelRankRank = para.AsMapping ["rank"].AsInt;
			ActivityM.levelRankInfo = para.AsMapping ["level_ranking_info"];
			// bonus_config is replaced only when it is present and non-empty, so a missing or
			// empty one keeps the last bonus stored.
			if (para.AsMapping.ContainsKey ("bonus_config") && para.AsMapping ["bonus_config"].AsArray.Count > 0) {
				ActivityM.levelRankBonus = para.AsMapping ["bonus_config"];
			}
		}
	}
}
