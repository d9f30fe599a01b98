/*
 * Writes the new score into every fightersTarget entry whose rid matches the payload's rid, then
 * calls QualifyingM.SortFightersTarget to re-sort the list.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgQualifyNotifyScoreChanged : MsgHandler
	{
		public string GetName()
		{
			return "msg_qualify_notify_score_changed";
		}

		public void Go(LPCValue para)
		{
			// 一名对手（rid）的积分变了：重新排名
			foreach (LPCValue target in QualifyingM.fightersTarget.AsArray)
				if (target.AsMapping["rid"].AsString == para.AsMapping["rid"].AsString)
					target.AsMapping.Add("score", para.AsMapping["score"]);
			QualifyingM.SortFightersTarget();
		}
	}
}
