/*
 * Handles msg_cross_bet_on by passing team_rid as text to CrossWarM.SetCrossBtnOn.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgCrossBetOn : MsgHandler
	{
		public string GetName()
		{
			return "msg_cross_bet_on";
		}

		public void Go(LPCValue para)
		{
			CrossWarM.SetCrossBtnOn(para.AsMapping["team_rid"].AsString);
		}
	}
}
