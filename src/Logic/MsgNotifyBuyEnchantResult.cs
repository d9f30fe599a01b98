/*
 * Shows an enchant purchase result in the animated reward dialog. The num field picks the money or
 * gem style and the cost, and a buy-again action repeats the same purchase.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgNotifyBuyEnchantResult : MsgHandler
	{
		/// <summary>
		/// Holds the last num value so that Again repeats that exact purchase kind.
		/// </summary>
		int type;

		public string GetName()
		{
			return "msg_notify_buy_enchant_result";
		}

		public void Go(LPCValue para)
		{
			// Nothing is shown when result_info is missing or empty.
			if (para.AsMapping.ContainsKey ("result_info") && para.AsMapping ["result_info"].AsArray.Count > 0) {
				type = para.AsMapping ["num"].AsInt;
				// Values 1 and 2 are the single and ten normal buys with money, and 3 and 4 are
				// the advanced gem buys. Any other value shows nothing.
				switch (type) {
				case 1:
					AnimationRewardDialog.ShowFrame (AnimationRewardDialog.ENCHANTMENT_MONEY, para.AsMapping ["result_info"], COST.BUY_1_NORMAL, Again);
					break;
				case 2:
					AnimationRewardDialog.ShowFrame (AnimationRewardDialog.ENCHANTMENT_MONEY, para.AsMapping ["result_info"], COST.BUY_10_NORMAL, Again);
					break;
				case 3:
					AnimationRewardDialog.ShowFrame (AnimationRewardDialog.ENCHANTMENT_GEM, para.AsMapping ["result_info"], COST.BUY_1_ADVANCE, Again);
					break;
				case 4:
					AnimationRewardDialog.ShowFrame (AnimationRewardDialog.ENCHANTMENT_GEM, para.AsMapping ["result_info"], COST.BUY_10_ADVANCE, Again);
					break;
				}
			}
		}

		void Again()
		{
			EnchantMatUI.singleton.DoBuyEnchant(type, AnimationRewardDialog.instance.gameObject);
		}
	}
}
