/*
 * Shows an alert with the player's queue position formatted into the localized text.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgNotifyQueuePosition : MsgHandler
	{
		public string GetName()
		{
			return "msg_notify_queue_position";
		}

		public void Go(LPCValue para)
		{
			App.alart.Show(string.Format(L.MsgNotifyQueuePosition_1, para.AsMapping["position"].AsInt));
		}
	}
}
