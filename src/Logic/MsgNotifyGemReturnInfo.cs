/*
 * Passes the gem return payload to ActivityM as recharge reward data.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgNotifyGemReturnInfo : MsgHandler
	{
		public string GetName()
		{
			return "MSG_NOTIFY_GEM_RETURN_INFO";
		}

		public void Go(LPCValue para)
		{
			ActivityM.SetRechargeReward(para);
		}
	}
}
