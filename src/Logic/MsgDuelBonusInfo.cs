/*
 * Handles msg_duel_bonus_info by storing step in DuelM.bonusStep; step must be present, and a
 * float value is truncated.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgDuelBonusInfo : MsgHandler
	{
		public string GetName()
		{
			return "msg_duel_bonus_info";
		}

		public void Go(LPCValue para)
		{
			// 上一届决战之塔结束后待领奖励的层数（0：没有）
			DuelM.bonusStep = para.AsMapping["step"].AsInt;
		}
	}
}
