/*
 * Stores the whole msg_qualify_bonus_info payload in QualifyingM.bonusInfo for later reads.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgQualifyBonusInfo : MsgHandler
	{
		public string GetName()
		{
			return "msg_qualify_bonus_info";
		}

		public void Go(LPCValue para)
		{
			// 上一届比武待领的奖励：ver（0：没有）、rank、group_order、count、pet_id
			QualifyingM.bonusInfo = para;
		}
	}
}
