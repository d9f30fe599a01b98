/*
 * Hands each mystical shop list payload to MysticalShopM.SetShopList without reading it here.
 */
using Logic.LPC;

namespace Logic
{
	// 神秘商店的道具/属性列表：type, refresh_time, item_info, new_flag
	public class MsgNotifyShopList : MsgHandler
	{
		public string GetName()
		{
			return "msg_notify_shop_list";
		}

		public void Go(LPCValue para)
		{
			MysticalShopM.SetShopList(para);
		}
	}
}
