/*
 * Sets whether vigor can be bought. Only the value 1 means yes.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgNotifyCanBuyVigor : MsgHandler
	{
		public string GetName()
		{
			return "msg_notify_can_buy_vigor";
		}

		public void Go(LPCValue para)
		{
			OptionM.buyVigor = para.AsMapping["can_buy_vigor"].AsInt == 1;
		}
	}
}
