/*
 * Enables gapp mode in OptionM only when enable equals 1.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgNotifyGapp : MsgHandler
	{
		public string GetName()
		{
			return "msg_notify_gapp";
		}

		public void Go(LPCValue para)
		{
			OptionM.gappMode = para.AsMapping["enable"].AsInt == 1;
		}
	}
}
