/*
 * Stores the whole on-sell activity shop payload in MysticalShopM.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgNotifyOnsellActivityShopItems : MsgHandler
	{
		public string GetName()
		{
			return "msg_notify_onsell_activity_shop_items";
		}

		public void Go(LPCValue para)
		{
			MysticalShopM.activityShopData = para;
		}
	}
}
