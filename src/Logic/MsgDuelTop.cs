/*
 * Handles msg_duel_top by keeping the top entry, null if missing, in DuelM.topInfo.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgDuelTop : MsgHandler
	{
		public string GetName()
		{
			return "msg_duel_top";
		}

		public void Go(LPCValue para)
		{
			// 决战之塔的排行：按名次的玩家（名字、等级、层数、胜负）
			DuelM.topInfo = para.AsMapping["top"];
		}
	}
}
