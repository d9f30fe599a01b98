/*
 * Handles msg_duel_time by copying start_time and end_time into DuelM; both keys must be present.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgDuelTime : MsgHandler
	{
		public string GetName()
		{
			return "msg_duel_time";
		}

		public void Go(LPCValue para)
		{
			// 决战之塔的开始与结束时间
			DuelM.startTime = para.AsMapping["start_time"].AsInt;
			DuelM.endTime = para.AsMapping["end_time"].AsInt;
		}
	}
}
