/*
 * Logs the VIP charge payload and passes it whole to ChargeAfterUI.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgNotifyChargeVip : MsgHandler
	{
		public string GetName()
		{
			return "MSG_NOTIFY_CHARGE_VIP";
		}

		public void Go(LPCValue para)
		{
			App.log.Print("{0}", para);
			ChargeAfterUI.Show(para);
		}
	}
}
