/*
 * Overwrites MysticalShopM.activityShopInfo with the whole payload each time this message arrives.
 */
using Logic.LPC;

namespace Logic
{
	// 运营活动商店：活动名 -> start_time, end_time
	public class MsgNotifyActivityShop : MsgHandler
	{
		public string GetName()
		{
			return "msg_notify_activity_shop";
		}

		public void Go(LPCValue para)
		{
			MysticalShopM.activityShopInfo = para;
		}
	}
}
