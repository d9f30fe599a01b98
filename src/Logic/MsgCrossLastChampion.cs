/*
 * Handles msg_cross_last_champion by passing the whole payload to CrossWarM.SetChampion.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgCrossLastChampion : MsgHandler
	{
		public string GetName()
		{
			return "msg_cross_last_champion";
		}

		public void Go(LPCValue para)
		{
			CrossWarM.SetChampion(para);
		}
	}
}
