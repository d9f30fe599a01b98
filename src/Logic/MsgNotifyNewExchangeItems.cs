/*
 * Hands the new exchange items payload to ShopM.SetNewItems.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgNotifyNewExchangeItems : MsgHandler
	{
		public string GetName()
		{
			return "MSG_NOTIFY_NEW_EXCHANGE_ITEMS";
		}

		public void Go(LPCValue para)
		{
			ShopM.SetNewItems(para);
		}
	}
}
