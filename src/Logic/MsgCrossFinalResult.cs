/*
 * Handles msg_cross_final_result by splitting its mapping across three CrossWarM setters.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgCrossFinalResult : MsgHandler
	{
		public string GetName()
		{
			return "msg_cross_final_result";
		}

		public void Go(LPCValue para)
		{
			// 决赛的赛程（各战区的队伍）、每轮结果与当前轮的状态
			LPCMapping m = para.AsMapping;
			// A missing key arrives as null, since the mapping indexer returns null.
			CrossWarM.SetFinalSchedule(m["schedule"]);
			CrossWarM.SetFinalResult(m["result"]);
			CrossWarM.SetFinalRoundStage(m["round_stage"]);
		}
	}
}
