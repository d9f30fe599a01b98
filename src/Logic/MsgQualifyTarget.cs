/*
 * Replaces QualifyingM.fightersTarget with the payload's targets value, then has QualifyingM sort
 * it.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgQualifyTarget : MsgHandler
	{
		public string GetName()
		{
			return "msg_qualify_target";
		}

		public void Go(LPCValue para)
		{
			// 比武大会的对手，按积分排名
			QualifyingM.fightersTarget = para.AsMapping["targets"];
			QualifyingM.SortFightersTarget();
		}
	}
}
