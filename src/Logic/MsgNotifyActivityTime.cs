/*
 * Routes activity-time messages by task name, copying start and end times into static fields of
 * the matching manager, sometimes with the extra_info value or the whole payload. Festival tasks
 * also record the current festival type and call NotifyFestivalMessage. That method shows the
 * festival notice only once the player is in game and in a city that fits the festival. Otherwise
 * it subscribes to the login or scene-loaded event and retries from there. It removes each handler
 * before adding it, so repeated calls leave only one subscription of each.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgNotifyActivityTime : MsgHandler
	{
		public string GetName()
		{
			return "msg_notify_activity_time";
		}

		public void Go(LPCValue para)
		{

			// Returns quietly on a null, non-mapping or task-less payload, so the lookups below
			// only run when a task_name key exists.
			if (para == null || para.IsMapping == false || (!para.AsMapping.ContainsKey("task_name"))) {
				return;
			}

			string taskName = para.AsMapping ["task_name"].AsString;
			if (string.IsNullOrEmpty (taskName)) {
				return;
			}
			// Missing times default to 0. For example, a payload holding only end_time 1000 gives
			// startTime 0 and endTime 1000.
			int startTime = para.AsMapping.ContainsKey ("start_time") ? para.AsMapping ["start_time"].AsInt : 0;
			int endTime = para.AsMapping.ContainsKey ("end_time") ? para.AsMapping ["end_time"].AsInt : 0;

			// Matching is by exact string, and a task name that matches no branch is ignored.
			if ("wanted" == taskName) {
				ActivityM.wantedFinishTime = endTime;
			} else if ("valentine" == taskName) {
				// The payload must be stored before the check, because the Valentine end time and
				// status are read back from it.
				ActivityM.valentineData = para;
				if (ActivityM.GetValentineEndTime() > Communicate.ServerTime
					&& ActivityM.GetValentineStatus() >= 0) {
					// NotifyFestivalMessage reads this flag to choose the Valentine notice and
					// clears it once shown.
					ActivityM.IsValentine = true;
					//  如果是情人节活动档案 
					NotifyFestivalMessage(); 
				}
			} else if ("national_day@common_instance" == taskName) {
				// Each festival-instance task sets the festival type and shared end time before
				// notifying. NotifyFestivalMessage picks its notice text from curFestivalType.
				ActivityM.curFestivalType = ActivityM.FestivalType.NationalDay;
				ActivityM.festivalActivityEndTime = endTime;
				if (InstanceM.isFestivalActivity()) {
					NotifyFestivalMessage();
				}
			} else if ("christmas@common_instance" == taskName) {
				ActivityM.curFestivalType = ActivityM.FestivalType.ChristmasDay;
				ActivityM.festivalActivityEndTime = endTime;
				if (InstanceM.isFestivalActivity()) {
					NotifyFestivalMessage();
				}
			} else if ("spring@common_instance" == taskName) {
				ActivityM.curFestivalType = ActivityM.FestivalType.SpringDay;
				ActivityM.festivalActivityEndTime = endTime;
				if (InstanceM.isFestivalActivity()) {
					NotifyFestivalMessage();
				}
			} else if ("labour_day@common_instance" == taskName) {
				ActivityM.curFestivalType = ActivityM.FestivalType.LabourDay;
				ActivityM.festivalActivityEndTime = endTime;
				if (InstanceM.isFestivalActivity()) {
					NotifyFestivalMessage();
				}
			} else if ("anniversary@common_instance" == taskName) {
				ActivityM.curFestivalType = ActivityM.FestivalType.Anniversary;
				ActivityM.festivalActivityEndTime = endTime;
				if (InstanceM.isFestivalActivity()) {
					NotifyFestivalMessage();
				}
			} else if ("charge_profit" == taskName) {
				// The extra_info value is stored as received, together with the recharge window.
				ActivityM.rechargeReward = para.AsMapping ["extra_info"];
				ActivityM.rechargeRewardStartTime = startTime;
				ActivityM.rechargeRewardEndTime = endTime;
			} else if ("crystal_gift" == taskName) {
				ActivityM.CrystalGiftStartTime = startTime;
				ActivityM.CrystalGiftFinishTime = endTime;
			} else if ("cost_rebate" == taskName) {
				ActivityM.rebateData = para.AsMapping ["extra_info"];
				ActivityM.RebateActivityStartTime = startTime;
				ActivityM.RebateActivityEndTime = endTime;
			} else if ("human_invade" == taskName) {
				ActivityM.humanInvadeData = para.AsMapping ["extra_info"];
				ActivityM.humanInvadeStartTime = startTime;
				ActivityM.humanInvadeEndTime = endTime;
			} else if ("vip_feedback" == taskName) {
				ActivityM.vipFeedbackFinishTime = endTime;
			} else if ("tournament" == taskName) {
				TournamentM.tournamentData = para.AsMapping ["extra_info"];
				TournamentM.tournamentStartTime = startTime;
				TournamentM.tournamentEndTime = endTime;
			} else if ("weekend" == taskName) {
				// Weekend keeps the whole payload instead of the parsed times and switches the
				// activity scene type.
				ActivitySceneM.weekendData = para;
				ActivitySceneM.curASType = ActivitySceneM.ASType.Weekend;
			} else if ("world_boss" == taskName) {
				WorldBossManager.startTime = startTime;
				WorldBossManager.endTime = endTime;
			} else if ("world_cup" == taskName) {
				WorldCupM.startTime = startTime;
				WorldCupM.endTime = endTime;
			} else if ("escort" == taskName) {
				EscortManager.startTime = startTime;
				EscortManager.endTime = endTime;
			} else if ("invitation" == taskName) {
				InviteFriend.startTime = startTime;
				InviteFriend.endTime = endTime;
			}
		}

		/// <summary>
		/// There are three outcomes. If the player is not in game, it waits for login. If the
		/// player is in game but not in a fitting city, it waits for the next scene load. Otherwise
		/// it shows the notice and drops both subscriptions.
		/// </summary>
		public static void NotifyFestivalMessage()
		{
			if (!ME.isInGame) {
				ME.eventLoginOK -= LoginOk;
				ME.eventLoginOK += LoginOk;
			} else if (!RoomM.IsInCity() || !InstanceM.isFitFestivalActivity()) {
				SceneM.eventLoaded -= SeceneOk;
				SceneM.eventLoaded += SeceneOk;
			} else {
				// Test order decides the notice. National Day, Christmas and Labour Day come
				// before the Valentine flag, then Spring, Anniversary and Mid-Autumn. If none
				// matches, an empty notice is passed on.
				string notice = string.Empty;
				if (ActivityM.curFestivalType == ActivityM.FestivalType.NationalDay) {
					notice = L.MsgNotifyActivityTime_1;
				} else if (ActivityM.curFestivalType == ActivityM.FestivalType.ChristmasDay) {
					notice = L.MsgNotifyActivityTime_2;
				} else if (ActivityM.curFestivalType == ActivityM.FestivalType.LabourDay) {
					notice = L.MsgNotifyActivityTime_9;
				} else if (ActivityM.IsValentine) {
					// The flag is cleared so that a later notice is not chosen as Valentine's
					// again.
					ActivityM.IsValentine = false;
					notice = L.MsgNotifyActivityTime_4;
				} else if (ActivityM.curFestivalType == ActivityM.FestivalType.SpringDay) {
					notice = L.MsgNotifyActivityTime_3;
				} else if (ActivityM.curFestivalType == ActivityM.FestivalType.Anniversary) {
					notice = L.MsgNotifyActivityTime_8;
				} else if(ActivityM.curFestivalType == ActivityM.FestivalType.MidAutumnDay) {
					notice = L.MsgNotifyActivityTime_5;
				}
				MessageM.ShowMessage(notice);

				// Unsubscribing both events ends the wait, so later scene loads do not repeat the
				// notice.
				ME.eventLoginOK -= LoginOk;
				SceneM.eventLoaded -= SeceneOk;
			}
		}

		/// <summary>
		/// After login it defers to the next scene load, where SeceneOk re-runs
		/// NotifyFestivalMessage. This subscription is not removed first.
		/// </summary>
		private static void LoginOk()
		{
			SceneM.eventLoaded += SeceneOk;
		}

		/// <summary>
		/// The scene name is ignored, and every load simply retries the full check.
		/// </summary>
		private static void SeceneOk(string secene)
		{
			NotifyFestivalMessage();
		}
	}
}
