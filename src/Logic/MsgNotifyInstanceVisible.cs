/*
 * Passes the visible_data field of the message to InstanceM.SetVisibleData.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgNotifyInstanceVisible : MsgHandler
	{
		public string GetName()
		{
			return "msg_notify_instance_visible";
		}

		public void Go(LPCValue para)
		{
			InstanceM.SetVisibleData (para.AsMapping ["visible_data"]);
		}
	}
}
