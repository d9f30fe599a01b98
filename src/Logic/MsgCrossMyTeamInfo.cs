/*
 * Handles msg_cross_my_team_info by passing the team_info entry, or null if absent, to
 * CrossWarM.SetMyTeamInfo.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgCrossMyTeamInfo : MsgHandler
	{
		public string GetName()
		{
			return "msg_cross_my_team_info";
		}

		public void Go(LPCValue para)
		{
			CrossWarM.SetMyTeamInfo(para.AsMapping["team_info"]);
		}
	}
}
