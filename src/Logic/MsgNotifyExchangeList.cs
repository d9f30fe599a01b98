/*
 * Hands the exchange shop list payload to ShopM unchanged.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgNotifyExchangeList : MsgHandler
	{
		public string GetName()
		{
			return "MSG_NOTIFY_EXCHANGE_LIST";
		}

		public void Go(LPCValue para)
		{
			ShopM.SetInsShopList(para);
		}
	}
}
