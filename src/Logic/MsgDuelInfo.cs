using Logic.LPC;

namespace Logic
{
	public class MsgDuelInfo : MsgHandler
	{
		public string GetName()
		{
			return "msg_duel_info";
		}

		/// <summary>
		/// Kept whole, replacing earlier info; readers pick the fields they need.
		/// </summary>
		public void Go(LPCValue para)
		{
			// 决战之塔的挑战信息：累计层数 step、已领奖励 bonused、胜负 win/lose、对手 targets
			DuelM.duelInfo = para;
		}
	}
}
