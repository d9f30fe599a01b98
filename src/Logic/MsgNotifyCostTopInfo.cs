/*
 * Copies spending-ranking data into ActivityM: reward info, ranking attribute name, and the
 * player's rank and spending.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgNotifyCostTopInfo : MsgHandler
	{
		public string GetName()
		{
			return "msg_notify_cost_top_info";
		}

		public void Go(LPCValue para)
		{
			ActivityM.rankRewardInfo = para.AsMapping["cost_top_info"];
			ActivityM.rankName = para.AsMapping["attrib"].AsString;
			ActivityM.myRank = para.AsMapping["num"].AsInt;
			ActivityM.myCost = para.AsMapping["cost_num"].AsInt;
		} 

	}
}
