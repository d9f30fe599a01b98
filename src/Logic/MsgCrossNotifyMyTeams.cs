/*
 * Handles msg_cross_notify_my_teams by passing the teams entry, or null if absent, to
 * CrossWarM.SetMyServerTeamInfo.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgCrossNotifyMyTeams : MsgHandler
	{
		public string GetName()
		{
			return "msg_cross_notify_my_teams";
		}

		public void Go(LPCValue para)
		{
			CrossWarM.SetMyServerTeamInfo(para.AsMapping["teams"]);
		}
	}
}
