/*
 * Handles msg_cross_group_info by storing the whole payload through CrossWarM.SetCrossGroup.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgCrossGroupInfo : MsgHandler
	{
		public string GetName()
		{
			return "msg_cross_group_info";
		}

		public void Go(LPCValue para)
		{
			CrossWarM.SetCrossGroup(para);
		}
	}
}
