/*
 * Handles msg_cross_stage_type by feeding one payload to two CrossWarM setters.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgCrossStageType : MsgHandler
	{
		public string GetName()
		{
			return "msg_cross_stage_type";
		}

		public void Go(LPCValue para)
		{
			// 全服的跨服战阶段与各阶段时间，及本服所在的赛区
			CrossWarM.SetStageType(para);
			CrossWarM.SetGroupDesc(para);
			// Notification comes last so it runs after both the stage and group data are set.
			CrossWarM.NotifyFestivalMessage();
		}
	}
}
