/*
 * Stores the whole gem compensation payload in ActivityM, replacing any earlier one.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgNotifyGemCompensateInfo : MsgHandler
	{
		public string GetName()
		{
			return "msg_notify_gem_compensate_info";
		}

		public void Go(LPCValue para)
		{
			ActivityM.compensationReward = para;
		}
	}
}
