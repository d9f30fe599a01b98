/*
 * Turns off auto combat when this message arrives. The payload is unused.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgNotifyDeadAfterCombat : MsgHandler
	{
		public string GetName()
		{
			return "msg_notify_dead_after_combat";
		}

		public void Go(LPCValue para)
		{
			CombatM.EnableAutoCombat = false;
		}
	}
}
