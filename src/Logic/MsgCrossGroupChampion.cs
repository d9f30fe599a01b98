/*
 * Handles msg_cross_group_champion by passing the whole payload to CrossWarM.SetGroupChampion.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgCrossGroupChampion : MsgHandler
	{
		public string GetName()
		{
			return "msg_cross_group_champion";
		}

		public void Go(LPCValue para)
		{
			CrossWarM.SetGroupChampion(para);
		}
	}
}
