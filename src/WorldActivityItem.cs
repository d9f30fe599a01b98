/*
 * A world-map entry for timed activities whose behavior is chosen by its index: 1 weekend, 2
 * festival, 3 duel, 4 world boss, 5 world cup, 6 escort, 7 qualifying. SetVisible decides whether
 * the entry shows and starts a once-per-second countdown method for its activity; a server time
 * notification re-runs SetVisible. A click routes to the activity's panel or to a message, based
 * on its current state, and SetIcon picks a texture path by the same index. Each countdown turns a
 * target server time into a TimeSpan and picks a format by its largest nonzero unit.
 */
using System;
using UnityEngine;

using Logic;
using Logic.LPC;

public class WorldActivityItem : WorldMapItem
{
	/// <summary>
	/// Label found by child name in SetVisible; all countdown methods write to it.
	/// </summary>
	private UILabel leftTime;
	
	protected override void initOnAwake()
	{
		base.initOnAwake();

		// The hook key is this GameObject's instance ID, so each item registers separately and
		// OnDestroy removes exactly its own hook.
		MsgM.RegisterDoneHook("msg_notify_activity_time", gameObject.GetInstanceID().ToString(), delegate(string cmd, LPCValue para)
		{
			SetVisible();
		});
	}

	private void OnDestroy()
	{
		MsgM.RemoveDoneHook("msg_notify_activity_time", gameObject.GetInstanceID().ToString());
	}
	
	protected override void OnClickEventHandler(GameObject sender)
	{
		SoundPlay.Play("ef_btn_011", false, false);

		// Clicks are dropped while a room is being entered or a scene is loading, though the click
		// sound has already played.
		if (WorldMapControl.singleton.isEnterRoom)
			return;

		if (SceneM.IsLoading)
		{
			return;
		}

		App.log.Trace("WorldActivityItem", "{0}被点击了。", name);

		switch (index)
		{
			case 1:
			{
				if (ActivitySceneM.curASType != ActivitySceneM.ASType.Weekend || !ActivitySceneM.weekendEnable)
				{
					MessageM.ShowMessage(L.WorldActivityItem_1);
				}
				else
				{
					string Instancename = "Weekendday4";
					// Picks the first stage whose threshold exceeds weekend progress. cp 7 fails 5
					// and passes 10, opening Weekendday2, while cp 20 or more keeps Weekendday4.
					// These 5-step thresholds match the offsets in InstanceWeekendDay.EnterEnable.
					for (int i = 1; i <= 4; i++)
					{
						if (ActivitySceneM.GetWeekendCp() < i * 5)
						{
							Instancename = string.Format("Weekendday{0}", i);
							break;
						}
					}
					InstancePanel2.Show(Instancename, InstanceM.InstanceType.WEEKEND);
					WorldMapControl.lastInstance = Instancename;
				}
				break;
			}
			case 2:
			{
				// NationalDay is the fallback for any other festival type. Spring and anniversary
				// events open their second stage once the matching progress reaches 5.
				string Instancename = "NationalDay";
				if (ActivityM.curFestivalType == ActivityM.FestivalType.NationalDay)
				{
					Instancename = "NationalDay";
				}
				else if (ActivityM.curFestivalType == ActivityM.FestivalType.ChristmasDay)
				{
					Instancename = "ChristmasDay";
				}
				else if (ActivityM.curFestivalType == ActivityM.FestivalType.LabourDay)
				{
					Instancename = "LabourDay";
				}
				else if (ActivityM.curFestivalType == ActivityM.FestivalType.SpringDay)
				{
					if (InstanceM.GetAcInstanceCp() < 5)
						Instancename = "SpringFestival1";
					else
						Instancename = "SpringFestival2";
				}
				else if (ActivityM.curFestivalType == ActivityM.FestivalType.Anniversary)
				{
					if (InstanceM.GetAnnualCp() < 5)
						Instancename = "Anniversary1";
					else
						Instancename = "Anniversary2";
				}

				InstancePanel2.Show(Instancename, InstanceM.InstanceType.FestivalActivity);
				WorldMapControl.lastInstance = Instancename;
				break;
			}
			
			case 3:
			{
				Operation.CmdDuelQueryBonus.Go();
				// Requests duel bonus data, then loads the duel UI prefab under the scene object
				// found by that path.
				ResourceCtr.DownLoad("prefabs/Duel/ui_DuelTowerUI", GameObject.Find("/新界面"), ResourceCtr.PRIORITY.HIGHT);
				break;
			}
			
			case 4:
			{
				if (!WorldBossManager.IsOpen())
				{
					// A last join time above 1 with supplement allowed offers a paid completion
					// dialog; confirming it sends CmdFinishWorldBoss through OnConfirmSupplement.
					int joinTime = WorldBossManager.LastJoinTime();
					if (joinTime > 1 && WorldBossManager.canSupplement)
					{
						MenuFactory.ShowBoolDialog(string.Format(L.WorldBoss_1,COST.WORLDBOSS_6), string.Empty, OnConfirmSupplement);
					}
					else if (WorldBossManager.CanGetReward() || WorldBossManager.CanGetStepReward())
					{
						WorldBossUI.Show();
					}
					else
					{
						MessageM.ShowMessage(L.WorldBoss_3);
					}
				}
				else
				{
					WorldBossUI.Show();
				}
				
				break;
			}
			case 5:
			{
				// The world cup opens only while open and at level 30 or more. Before its start a
				// message is shown; otherwise the click does nothing.
				if (WorldCupM.IsOpen() && ME.user.QueryAttrib("level") >= 30)
				{
					WorldCupUI.Show();
				}
				else if (Logic.WorldCupM.startTime > Logic.Communicate.ServerTime)
				{
					MessageM.ShowMessage(L.WorldActivityItem_2);
				}
				
				break;
			}
			case 6:
			{
				EscortUI.Show();
				break;
			}
			case 7:
			{
				QualifyingUI.Show();
				break;
			}
			default:
			{
				// Indexes outside 1 to 7 just hide the world map.
				WorldMapControl.Hide(false);
				break;    
			}
		}
	}
	
	private void OnConfirmSupplement(GameObject dialog)
	{
		Operation.CmdFinishWorldBoss.Go();
	}
	
	public override void SetVisible()
	{
		// Looks up the label on every call and clears it, so the entry shows no stale countdown
		// before the first tick.
		leftTime = U3DUtil.FindChildDeep(gameObject, "时间").GetComponent<UILabel>();
		leftTime.text = string.Empty;
		
		// Each visible case starts InvokeRepeating with no delay and a one-second period. Weekend
		// and escort entries always show. The festival case only activates and never hides. The
		// other cases hide when their activity is not shown.
		switch (index)
		{
			case 1:
			{
				instanceName = "Weekendday1";
				this.gameObject.SetActive(true);
				InvokeRepeating("UpdateActivityTime", 0f, 1f);
				break;
			}
			case 2:
			{
				// The festival type sets instanceName. Spring and anniversary start at their first
				// stage here, while a click may open the second.
				if (InstanceM.isFestivalActivity() || InstanceM.isJigsawTime())
				{
					if (ActivityM.curFestivalType == ActivityM.FestivalType.NationalDay)
						instanceName = "NationalDay";
					if (ActivityM.curFestivalType == ActivityM.FestivalType.LabourDay)
						instanceName = "LabourDay";
					if (ActivityM.curFestivalType == ActivityM.FestivalType.ChristmasDay)
						instanceName = "ChristmasDay";
					if (ActivityM.curFestivalType == ActivityM.FestivalType.SpringDay)
						instanceName = "SpringFestival1";
					if (ActivityM.curFestivalType == ActivityM.FestivalType.Anniversary)
						instanceName = "Anniversary1";

					this.gameObject.SetActive(true);
					InvokeRepeating("UpdateFestivalTime", 0f, 1f);
				}
				break;
			}
			case 3:
			{
				// Duel shows only when its end time is set and later than its start.
				if (DuelM.endTime > 0 && DuelM.endTime > DuelM.startTime)
				{
					this.gameObject.SetActive(true);
					InvokeRepeating("UpdateDuelTime", 0f, 1f);
				}
				break;
			}
			case 4:
			{
				if (WorldBossManager.IsShow())
				{
					this.gameObject.SetActive(true);
					InvokeRepeating("UpdateWorldBossTime", 0f, 1f);
				}
				else
				{
					this.gameObject.SetActive(false);
				}
				
				break;
			}
			case 5:
			{
				if (!WorldCupM.IsClose() && ME.user.QueryAttrib("level") >= 30)
				{
					this.gameObject.SetActive(true);
					InvokeRepeating("UpdateWorldCupTime", 0f, 1f);
				}
				else
				{
					this.gameObject.SetActive(false);
				}
				
				break;
			}
			case 6:
			{
				this.gameObject.SetActive(true);
				InvokeRepeating("UpdateEscortTime", 0f, 1f);
				break;
			}
			case 7:
			{
				if (QualifyingM.isShowDoor)
				{
					this.gameObject.SetActive(true);
					InvokeRepeating("UpdateQualifyingTime", 0f, 1f);
				}
				else
				{
					this.gameObject.SetActive(false);
				}

				break;
			}
		}
	}
	
	public override void SetIcon(string instanceName)
	{
		// Indexes 3 to 7 use fixed texture paths; all others build the path from
		// InstanceM.GetEnNameByEn(instanceName).
		if (string.IsNullOrEmpty(instanceName)) return;

		string downLoadPath = string.Empty;
		switch (index)
		{
			case 3:
			{
				downLoadPath = "Textures/WorldMapIcon/HellPath/WMI_Duel";
				break;
			}
			case 4:
			{
				downLoadPath = "Textures/WorldMapIcon/HellPath/WMI_WorldBoss";
				break;
			}
			case 5:
			{
				downLoadPath = "Textures/WorldMapIcon/HellPath/WMI_WorldCup";
				break;
			}
			case 6:
			{
				downLoadPath = "Textures/WorldMapIcon/HellPath/WMI_Thousands";
				break;
			}
			case 7:
			{
				downLoadPath = "Textures/WorldMapIcon/HellPath/WMI_Qualifying";
				break;
			}
			default:
			{
				string enName = InstanceM.GetEnNameByEn(instanceName);
				downLoadPath = string.Format("Textures/WorldMapIcon/HellPath/WMI_{0}", enName);
				break;
			}
		}
        
		ResourceCtr.DownLoad(downLoadPath, delegate(UnityEngine.Object ob)
		{
			// The icon may be gone when the download completes, so it is checked first. The
			// texture is sized pixel-perfect, then enlarged 1.4 times.
			if (icon != null)
			{
				icon.mainTexture = ob as Texture;
				icon.MakePixelPerfect();
				icon.transform.localScale *= 1.4f;
			}
		}, ResourceCtr.PRIORITY.HIGHT, 300);
	}

	private void UpdateActivityTime()
	{
		if (leftTime != null)
		{
			// Counts down to the weekend end. A span of 1 day 3 hours shows days and hours; 2
			// hours 10 minutes shows hours and minutes; under an hour shows minutes and seconds.
			// Once every component is zero or below, the remaining-time description replaces the
			// countdown.
			TimeSpan ts = GameUtil.GetTimeSpan(ActivitySceneM.GetWeekendEndTime());
			if (ts.Seconds > 0 || ts.Minutes > 0 || ts.Hours > 0 || ts.Days > 0)
			{
				if (ts.Days >= 1)
				{
					leftTime.text = string.Format(L.WorldMapHellItem_1, ts.Days, ts.Hours, "[d9d9d9]");
				}
				else if (ts.Hours >= 1)
				{
					leftTime.text = string.Format(L.WorldMapHellItem_2, ts.Hours, ts.Minutes, "[d9d9d9]");
				}
				else if (ts.Seconds >= 0)
				{
					leftTime.text = string.Format(L.WorldMapHellItem_3, ts.Minutes, ts.Seconds, "[d9d9d9]");
				}
				else
				{
					leftTime.text = string.Empty;
				}
			}
			else
			{
				leftTime.text = ActivitySceneM.remaindTimeDesc();
			}
		}
	}

	private void UpdateFestivalTime()
	{
		if (leftTime != null)
		{
			// The target time is the festival end minus jigsawRemainTime. Unlike the weekend
			// countdown, there is no fallback text after the span runs out.
			TimeSpan ts = GameUtil.GetTimeSpan(ActivityM.festivalActivityEndTime - ActivityM.jigsawRemainTime);
			if (ts.Days >= 1)
			{
				leftTime.text = string.Format(L.WorldMapHellItem_1, ts.Days, ts.Hours, "[d9d9d9]");
			}
			else if (ts.Hours >= 1)
			{
				leftTime.text = string.Format(L.WorldMapHellItem_2, ts.Hours, ts.Minutes, "[d9d9d9]");
			}
			else if (ts.Seconds >= 0)
			{
				leftTime.text = string.Format(L.WorldMapHellItem_3, ts.Minutes, ts.Seconds, "[d9d9d9]");
			}
			else
			{
				leftTime.text = string.Empty;
			}
		}
	}
	
	private void UpdateDuelTime()
	{
		if (leftTime == null) return;
		
		// Before the start the label counts down to the start, and during the duel to the end.
		// After the end the text is left as it was.
		if (DuelM.startTime > Communicate.ServerTime)
		{
			TimeSpan span = GameUtil.GetTimeSpan(DuelM.startTime);
			if (span.Days >= 1)
			{
				leftTime.text = string.Format(L.WorldMapHellItem_4, span.Days, span.Hours);
			}
			else if (span.Hours >= 1)
			{
				leftTime.text = string.Format(L.WorldMapHellItem_5, span.Hours, span.Minutes);
			}
			else if (span.Seconds >= 0)
			{
				leftTime.text = string.Format(L.WorldMapHellItem_6, span.Minutes, span.Seconds);
			}
			else
			{
				leftTime.text = string.Empty;
			}
		}
		else if (DuelM.endTime > Communicate.ServerTime)
		{
			TimeSpan span = GameUtil.GetTimeSpan(DuelM.endTime);
			// Hours is the hour component only, so 1 h 30 min fails Hours > 1 and uses the
			// minutes-and-seconds format.
			if (span.Hours > 1)
			{
				leftTime.text = string.Format(L.WorldMapHellItem_7, span.Hours, span.Minutes);
			}
			else
			{
				leftTime.text = string.Format(L.WorldMapHellItem_8, span.Minutes, span.Seconds);
			}
		}
	}
	
	private void UpdateWorldBossTime()
	{
		if (WorldBossManager.startTime > Communicate.ServerTime)
		{
			TimeSpan span = GameUtil.GetTimeSpan(WorldBossManager.startTime);
			if (span.Days >= 1)
			{
				leftTime.text = string.Format(L.WorldMapHellItem_4, span.Days, span.Hours);
			}
			else if (span.Hours >= 1)
			{
				leftTime.text = string.Format(L.WorldMapHellItem_5, span.Hours, span.Minutes);
			}
			else if (span.Seconds >= 0)
			{
				leftTime.text = string.Format(L.WorldMapHellItem_6, span.Minutes, span.Seconds);
			}
			else
			{
				leftTime.text = string.Empty;
			}
		}
		else if (WorldBossManager.endTime > Communicate.ServerTime)
		{
			TimeSpan span = GameUtil.GetTimeSpan(WorldBossManager.endTime);
			leftTime.text = string.Format(L.WorldMapHellItem_7, span.Hours, span.Minutes);
		}
		else
		{
			// After the boss window closes, a fixed localized text replaces the countdown.
			leftTime.text = L.TrainingCampUI_7;
		}
	}
	
	private void UpdateEscortTime()
	{
		if (EscortManager.startTime > Communicate.ServerTime)
		{
			TimeSpan span = GameUtil.GetTimeSpan(EscortManager.startTime);
			if (span.Days >= 1)
			{
				leftTime.text = string.Format(L.WorldMapHellItem_4, span.Days, span.Hours);
			}
			else if (span.Hours >= 1)
			{
				leftTime.text = string.Format(L.WorldMapHellItem_5, span.Hours, span.Minutes);
			}
			else if (span.Seconds >= 0)
			{
				leftTime.text = string.Format(L.WorldMapHellItem_6, span.Minutes, span.Seconds);
			}
			else
			{
				leftTime.text = string.Empty;
			}
		}
		else if (EscortManager.endTime > Communicate.ServerTime)
		{
			TimeSpan span = GameUtil.GetTimeSpan(EscortManager.endTime);
			// Same split as the duel: only a span whose hour component exceeds 1 uses the
			// hours-and-minutes format.
			if (span.Hours > 1)
			{
				leftTime.text = string.Format(L.WorldMapHellItem_7, span.Hours, span.Minutes);
			}
			else
			{
				leftTime.text = string.Format(L.WorldMapHellItem_8, span.Minutes, span.Seconds);
			}
		}
	}
	
	private void UpdateWorldCupTime()
	{
		if (Logic.WorldCupM.startTime > Logic.Communicate.ServerTime)
		{
			TimeSpan span = GameUtil.GetTimeSpan(Logic.WorldCupM.startTime);
			if (span.Days >= 1)
			{
				leftTime.text = string.Format(L.WorldMapHellItem_4, span.Days, span.Hours);
			}
			else if (span.Hours >= 1)
			{
				leftTime.text = string.Format(L.WorldMapHellItem_5, span.Hours, span.Minutes);
			}
			else if (span.Seconds >= 0)
			{
				leftTime.text = string.Format(L.WorldMapHellItem_6, span.Minutes, span.Seconds);
			}
			else
			{
				leftTime.text = string.Empty;
			}
		}
		else if (Logic.WorldCupM.endTime > Logic.Communicate.ServerTime)
		{
			TimeSpan span = GameUtil.GetTimeSpan(Logic.WorldCupM.endTime);
			// While the cup runs, the formats get an empty string as their third argument instead
			// of a color tag.
			if (span.Days >= 1)
			{
				leftTime.text = string.Format(L.WorldMapHellItem_1, span.Days, span.Hours, string.Empty);
			}
			else if (span.Hours >= 1)
			{
				leftTime.text = string.Format(L.WorldMapHellItem_2, span.Hours, span.Minutes, string.Empty);
			}
			else if (span.Seconds >= 0)
			{
				leftTime.text = string.Format(L.WorldMapHellItem_3, span.Minutes, span.Seconds, string.Empty);
			}
			else
			{
				leftTime.text = string.Empty;
			}
		}
		else
		{
			leftTime.text = L.TrainingCampUI_7;
		}
	}
	
	private void UpdateQualifyingTime()
	{
		// End counts down to sign-up; SignUp and Rest count down to the next round's start; Round1
		// and Round2 count down to that round's end. Any other step leaves the label unchanged.
		QualifyingTimeStep step = QualifyingM.GetTimeStep();
		if (step == QualifyingTimeStep.End)
		{
			TimeSpan span = GameUtil.GetTimeSpan(QualifyingM.signUpTime);
			if (span.Days >= 1)
			{
				leftTime.text = string.Format(L.WorldMapHellItem_10, span.Days, span.Hours);
			}
			else if (span.Hours >= 1)
			{
				leftTime.text = string.Format(L.WorldMapHellItem_11, span.Hours, span.Minutes);
			}
			else if (span.Seconds >= 0)
			{
				leftTime.text = string.Format(L.WorldMapHellItem_12, span.Minutes, span.Seconds);
			}
			else
			{
				leftTime.text = string.Empty;
			}
		}
		else if (step == QualifyingTimeStep.SignUp || step == QualifyingTimeStep.Rest)
		{
			int time = step == QualifyingTimeStep.SignUp ? QualifyingM.round1StartTime : QualifyingM.round2StartTime;
			TimeSpan span = GameUtil.GetTimeSpan(time);
			if (span.Days >= 1)
			{
				leftTime.text = string.Format(L.WorldMapHellItem_4, span.Days, span.Hours);
			}
			else if (span.Hours >= 1)
			{
				leftTime.text = string.Format(L.WorldMapHellItem_5, span.Hours, span.Minutes);
			}
			else if (span.Seconds >= 0)
			{
				leftTime.text = string.Format(L.WorldMapHellItem_6, span.Minutes, span.Seconds);
			}
			else
			{
				leftTime.text = string.Empty;
			}
		}
		else if (step == QualifyingTimeStep.Round1 || step == QualifyingTimeStep.Round2)
		{
			int time = step == QualifyingTimeStep.Round1 ? QualifyingM.round1EndTime : QualifyingM.round2EndTime;
			TimeSpan span = GameUtil.GetTimeSpan(time);
			if (span.Days >= 1)
			{
				leftTime.text = string.Format(L.WorldMapHellItem_1, span.Days, span.Hours, string.Empty);
			}
			else if (span.Hours >= 1)
			{
				leftTime.text = string.Format(L.WorldMapHellItem_2, span.Hours, span.Minutes, string.Empty);
			}
			else if (span.Seconds >= 0)
			{
				leftTime.text = string.Format(L.WorldMapHellItem_3, span.Minutes, span.Seconds, string.Empty);
			}
			else
			{
				leftTime.text = string.Empty;
			}
		}
	}
}
