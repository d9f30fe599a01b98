/*
 * For special_item messages, stores the count of buyable special items in MysticalShopM and
 * rebuilds its shop data. Other types are ignored.
 */
using System;
using Logic.LPC;

namespace Logic
{
	public class MsgNotifyBuyableItems : MsgHandler
	{
		public string GetName()
		{
			return "MSG_NOTIFY_BUYABLE_ITEMS";
		}

		public void Go(LPCValue para)
		{
			// The IsString test keeps a non-string type value from being read as text.
			if (para.AsMapping.ContainsKey("type")
			    && para.AsMapping["type"].IsString
			    && para.AsMapping["type"].AsString.Equals("special_item")) {
				MysticalShopM.shopBuyableItems = para.AsMapping["can_buy_special_item"].AsInt;
				MysticalShopM.SetSpecialShopItemsData();
			}
		}
	}
}
