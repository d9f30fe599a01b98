/*
 * Handles msg_cross_fighting_detail by handing the whole payload to
 * CrossWarM.SetCrossFightingDetail.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgCrossFightingDetail : MsgHandler
	{
		public string GetName()
		{
			return "msg_cross_fighting_detail";
		}

		public void Go(LPCValue para)
		{
			CrossWarM.SetCrossFightingDetail(para);
		}
	}
}
