/*
 * Opens worship in GodKingdomM only when can_worship is 1. Every other value closes it.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgNotifyCanWorship : MsgHandler
	{
		public string GetName()
		{
			return "MSG_NOTIFY_CAN_WORSHIP";
		}

		public void Go(LPCValue para)
		{
			GodKingdomM.isWorshipOpen = para.AsMapping["can_worship"].AsInt == 1? true : false;
		}
	}
}
