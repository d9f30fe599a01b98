/*
 * Passes the targets list from the message to ArenaM as ladder targets.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgNotifyLadderTargets : MsgHandler
	{
		public string GetName()
		{
			return "msg_notify_ladder_targets";
		}

		public void Go(LPCValue para)
		{
			LPCMapping mapping = para.AsMapping;
			ArenaM.SetLadderTargets(mapping["targets"]);
		}
	}
}
