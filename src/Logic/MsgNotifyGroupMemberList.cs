/*
 * Passes each group member list payload straight to GroupM.SetGroupMemberData.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgNotifyGroupMemberList : MsgHandler
	{
		public string GetName()
		{
			return "msg_notify_group_member_list";
		}

		public void Go(LPCValue para)
		{
			GroupM.SetGroupMemberData(para);
		}
	}
}
