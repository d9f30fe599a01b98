/*
 * Shows lottery rewards in the animated reward dialog, using the one-draw or ten-draw price. A
 * buy-again action repeats the same draw type.
 */
using System.Collections.Generic;
using UnityEngine;
using Logic.LPC;

namespace Logic
{
	public class MsgNotifyLotteryBonus : MsgHandler
	{
		/// <summary>
		/// Holds the last draw type so that Again buys the same kind.
		/// </summary>
		string type;
		private static Dictionary<string,int> lotteryCostMap;

		public string GetName()
		{
			return "msg_notify_lottery_bonus";
		}

		public void Go(LPCValue para)
		{
			// No dialog appears when all_bonus is missing or empty, or when type is neither one
			// nor ten.
			if (para.AsMapping.ContainsKey ("all_bonus") && para.AsMapping ["all_bonus"].AsArray.Count > 0) {
				type = para.AsMapping["type"].AsString;
				switch (type) {
				case "one":
					// Prices come from LotteryBoxM, which the server-condition lottery case fills.
					AnimationRewardDialog.ShowFrame (AnimationRewardDialog.LOTTERY, para.AsMapping ["all_bonus"], LotteryBoxM.onePrice, Again);
					break;
				case "ten":
					AnimationRewardDialog.ShowFrame (AnimationRewardDialog.LOTTERY, para.AsMapping ["all_bonus"], LotteryBoxM.tenPrice, Again);
					break;
				}
			}
		}

		void Again()
		{
			LotteryBox.singleton.BuyLottery(type, AnimationRewardDialog.instance.gameObject);
		}
	}
}
