/*
 * Accepts the resist-human-invade message by name and does nothing with it.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgNotifyResistHumanInvadeInfo : MsgHandler
	{
		public string GetName()
		{
			return "msg_notify_resist_human_invade_info";
		}

		public void Go(LPCValue para)
		{

		}
	}
}
