/*
 * Passes the whole chop result payload to ArenaM for handling.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgNotifyChopResult : MsgHandler
	{
		public string GetName()
		{
			return "msg_notify_chop_result";
		}

		public void Go(LPCValue para)
		{
			ArenaM.SetchopResult(para);
		}
	}
}
