/*
 * Passes each group request payload straight to GroupM.SetGroupRequestList.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgNotifyGroupRequest : MsgHandler
	{
		public string GetName()
		{
			return "msg_notify_group_request";
		}

		public void Go(LPCValue para)
		{
			GroupM.SetGroupRequestList(para);
		}
	}
}
