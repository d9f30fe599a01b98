/*
 * Handles the activity-status message for the midautumn task by storing the whole payload. If that
 * event has not ended, no activity UI is open and its status is non-negative, it marks Mid-Autumn
 * as the festival and asks for the festival notice.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgNotifyActivityStatus : MsgHandler
	{
		public string GetName()
		{
			return "msg_notify_activity_status";
		}

		public void Go(LPCValue para)
		{
			string taskName = para.AsMapping ["task_name"].AsString;
			if (taskName == "midautumn") {
				ActivityM.midAutumnData = para;
				if (ActivityM.GetMidAutumnEndTime() > Communicate.ServerTime
					&& ActivityUI.singleton == null && ActivityM.GetMidAutumnStatus() >= 0) {
					//  如果是中秋活动档案   
					ActivityM.curFestivalType = ActivityM.FestivalType.MidAutumnDay;
					MsgNotifyActivityTime.NotifyFestivalMessage();
				}
			}
		}
	}
}
