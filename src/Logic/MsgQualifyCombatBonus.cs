/*
 * Copies the times field of msg_qualify_combat_bonus into QualifyingM.FightTimes as an integer.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgQualifyCombatBonus : MsgHandler
	{
		public string GetName()
		{
			return "msg_qualify_combat_bonus";
		}

		public void Go(LPCValue para)
		{
			// 本届已参加的战斗次数（前5次有参与奖励）
			QualifyingM.FightTimes = para.AsMapping["times"].AsInt;
		}
	}
}
