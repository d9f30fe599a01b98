/*
 * Opens the god-rank selection dialog without reading the payload.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgNotifyChoiceGodRank : MsgHandler
	{
		public string GetName()
		{
			return "msg_notify_choice_god_rank";
		}

		public void Go(LPCValue para)
		{
			GodKingdomUI.OpenSelectRankDialog();
		}
	}
}
