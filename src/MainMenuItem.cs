/*
 * Drives one main-menu entry whose behaviour is chosen by the string itemName. Awake defers its
 * setup through Scheduler.Call. That setup registers dbase trigger fields and MsgM done hooks and
 * starts once-per-second InvokeRepeating countdowns. OnDestroy removes these in the same deferred
 * way. UpdateData is the shared refresh: fixed top-row buttons are moved using the pos table,
 * while activity entries go through UpdateActivityHint. UpdateActivityHint sets visibility from
 * the activity managers and then shows the tip sprite when CanGetReward finds something to claim.
 * Each countdown works out the remaining seconds against Communicate.ServerTime and cancels its
 * own timer once that reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Logic;
using Logic.LPC;

public class MainMenuItem : MonoBehaviour
{
    public string itemName;
    public UISprite tip;
    public CButton menuBtn;
    private UILabel onlineRewardLabel;
    private UILabel WorldBossLabel;
    private UILabel LotteryBoxLabel;
    /// <summary>
    /// Static and shared by every item: _Show sets it true and holds it there until MoveLine
    /// reports isEnd.
    /// </summary>
    public static bool IsMoving = false;
    /// <summary>
    /// Local slots for the top-row buttons, filled in Awake. UpdateData returns early while this is
    /// empty, so a trigger that fires before setup has run does nothing.
    /// </summary>
    private Dictionary<string, Vector3> pos = new Dictionary<string, Vector3>();

    void Awake()
    {
        // All setup is deferred through Scheduler.Call, so fields such as menuBtn and pos are not
        // yet filled when Awake returns.
        Scheduler.Call(delegate()
        {
            menuBtn = GetComponent<CButton>();
            // The slots sit about 103 units apart on x. When "日常" is hidden, VIP takes its slot at
            // 504 and 系统 takes VIP's slot at 607, so the row shifts left by one slot.
            pos.Add("日常", new Vector3(504, -47, 0));
            pos.Add("VIP", new Vector3(607, -47, 0));
            pos.Add("系统", new Vector3(710, -47, 0));
            pos.Add("好友", new Vector3(815, -47, 0));
            // The key is prefixed with the GameObject's instance ID so that several items can
            // watch the same fields without key clashes. A change to any of the four fields reruns
            // UpdateData.
            ME.user.dbase.RegisterTriggerField(this.gameObject.GetInstanceID().ToString() + "level", new string[] { "level", "seven_days_bonus_data", "seven_days_task_data", "gem_investment" }, new Task(UpdateData));
            // Only ChargeReward and InvestGem react to a VIP change; VipChange ignores all other
            // items.
            ME.user.dbase.RegisterTriggerField(this.gameObject.GetInstanceID().ToString() + "charge_vip", new string[] { "charge_vip" }, new Task((para, list) => { VipChange(); }));

            if (itemName == "Register")
            {
                // Unlike the other triggers, this one uses a fixed key, and OnDestroy removes it
                // by that same key.
                ME.user.dbase.RegisterTriggerField("OnlineRewardManager", new string[] { "online_bonus" }, new Task((para, list) => { OnOnlineRewardChange(); }));
                OnOnlineRewardChange();
                onlineRewardLabel = U3DUtil.FindChild(this.gameObject, "Label").GetComponent<UILabel>();
            }
            else if (itemName == "MiracleActive")
            {
                ME.user.dbase.RegisterTriggerField("miracle_time", new string[] { "miracle_time" }, new Task((para, list) => { OnMiracleActiveChange(); }));
                OnMiracleActiveChange();

                // The hook key is the component's own instance ID, not the GameObject's; the
                // removal in OnDestroy uses the same key.
                Logic.MsgM.RegisterDoneHook("MSG_MIRACLE_OPERATE_DONE", GetInstanceID().ToString(), delegate(string cmd, Logic.LPC.LPCValue para)
                {
                    // The hook can fire after this item is destroyed. Unity's overloaded == makes
                    // a destroyed component compare equal to null, so the callback then does
                    // nothing.
                    if (this != null && this.gameObject != null && itemName == "MiracleActive")
                    {
                        // Uses the same visibility rule as the MiracleActive branch of
                        // UpdateActivityHint. On show, the grid is repositioned so the row closes
                        // around the newly active entry.
                        if (NewBie.Step >= 1311 && MiracleM.MiracleActivityEnable())
                        {
                            this.gameObject.SetActive(true);

                            if (MainMenu.instance != null)
                                MainMenu.instance.grid.Reposition();
                        }
                        else
                        this.gameObject.SetActive(false);
                    }
                });
            }
            else if (itemName == "WorldBoss")
            {
                // Keyed by the fixed string "WorldBoss"; OnDestroy removes the hook by that same
                // pair.
                Logic.MsgM.RegisterDoneHook("MSG_NOTIFY_ACTIVITY_TIME", "WorldBoss", delegate(string cmd, Logic.LPC.LPCValue para)
                {
                    OnActivityTimeChange();
                });
                OnActivityTimeChange();
                WorldBossLabel = U3DUtil.FindChild(this.gameObject, "Label").GetComponent<UILabel>();

                // Each change of the fight time restarts the per-second countdown, which cancels
                // itself when time runs out.
                ME.user.dbase.RegisterTriggerField(this.gameObject.GetInstanceID().ToString() + "world_boss_fight_time", new string[] { "world_boss_fight_time" }, new Task(delegate(object para, object[] list)
                {
                    InvokeRepeating("UpdateWorldBossFightTime", 0f, 1f);
                }));

                InvokeRepeating("UpdateWorldBossFightTime", 0f, 1f);
            }
            else if (itemName == "RechargeReward")
            {
                // Starts hidden. Only OnActivityTimeChange can show it, because UpdateActivityHint
                // has no branch for this name.
                this.gameObject.SetActive(false);
            }
            else if(itemName == "LotteryBox")
            {
                // A server condition notice re-evaluates LotteryBoxM.IsOpen through
                // OnActivityTimeChange.
                Logic.MsgM.RegisterDoneHook("MSG_NOTIFY_SERVER_CONDITION", "LotteryBox", delegate(string cmd, Logic.LPC.LPCValue para)
                {
                    OnActivityTimeChange();
                });

                LotteryBoxLabel = U3DUtil.FindChild(this.gameObject, "Label").GetComponent<UILabel>();
                // This countdown stops itself inside LotteryBoxChange once the remaining time is
                // no longer positive.
                InvokeRepeating("LotteryBoxChange", 0f, 1f);
            }
            // Initial refresh, run after pos has been filled so UpdateData does not return early.
            UpdateData(null, null);
        });
    }

    void OnDestroy()
    {
        Scheduler.Call(delegate()
        {
            // Trigger fields are removed only while ME.isInGame is true; the MsgM hooks below are
            // removed in every case.
            if (Logic.ME.isInGame)
            {
                ME.user.dbase.RemoveTriggerField(this.gameObject.GetInstanceID().ToString() + "level");
                ME.user.dbase.RemoveTriggerField(this.gameObject.GetInstanceID().ToString() + "charge_vip");

                if (itemName == "Register")
                {
                    ME.user.dbase.RemoveTriggerField("OnlineRewardManager");
                    CancelInvoke("UpdateOnlineRewardTime");
                }
                else if (itemName == "MiracleActive")
                {
                    ME.user.dbase.RemoveTriggerField("miracle_time");
                }
                else if (itemName == "WorldBoss")
                {
                    ME.user.dbase.RemoveTriggerField(this.gameObject.GetInstanceID().ToString() + "world_boss_fight_time");
                    CancelInvoke("UpdateWorldBossFightTime");
                }
            }
            if (itemName == "MiracleActive")
            {
                Logic.MsgM.RemoveDoneHook("MSG_MIRACLE_OPERATE_DONE", GetInstanceID().ToString());
            }
            if (itemName == "WorldBoss")
            {
                Logic.MsgM.RemoveDoneHook("MSG_NOTIFY_ACTIVITY_TIME", "WorldBoss");
            }
            if (itemName == "RechargeReward")
            {
                Logic.MsgM.RemoveDoneHook("MSG_NOTIFY_ACTIVITY_TIME", "RechargeReward");
            }
            if (itemName == "LotteryBox")
            {
                Logic.MsgM.RemoveDoneHook("MSG_NOTIFY_SERVER_CONDITION", "LotteryBox");
            }
        });
    }

    public void StartShow(bool downMenu = false)
    {
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Fades the item in and slides it to its current local position, starting from an offset of
    /// (-100,-300), or (-100,300) when downMenu is true. It holds IsMoving until the MoveLine
    /// finishes.
    /// </summary>
    IEnumerator _Show(bool downMenu)
    {
        IsMoving = true;
        GetComponent<NGUI_Fade>().Play();
        MoveLine ml = GetComponent<MoveLine>();
        ml.endPos = ml.stopPos = this.transform.localPosition;
        if (!downMenu)
            ml.startPos = ml.endPos + new Vector3(-100, -300);
        else
            ml.startPos = ml.endPos + new Vector3(-100, 300);

        ml.Play();
        while (!ml.isEnd)
            yield return null;
        IsMoving = false;
    }

    void OnClick()
    {
        // For these activity entries a click reruns UpdateActivityHint, so visibility and the tip
        // reflect current manager state; other items ignore clicks here.
        if (itemName == "ChargeReward" || itemName == "InvestGem" || itemName == "MorrowLogin" || itemName == "SevenDaysTask" || itemName == "RechargeReward")
            UpdateActivityHint();
    }

    public void UpdateData(object para, object[] list)
    {
        if (pos.Count == 0)
            return;
        switch (itemName)
        {
            // QQVip is always hidden, whatever the data.
            case "QQVip":
                this.gameObject.SetActive(false);
                break;
            case "日常":
                this.gameObject.SetActive(MainMenu.CheckActive("daily"));
                break;
            case "VIP":
                // VIP keeps its own slot only while the "日常" button is active; otherwise it moves
                // into that button's slot.
                if (MainMenu.CheckActive("daily"))
                    this.gameObject.transform.localPosition = pos["VIP"];
                else
                    this.gameObject.transform.localPosition = pos["日常"];
                break;
            case "系统":
                if (MainMenu.CheckActive("daily"))
                    this.gameObject.transform.localPosition = pos["系统"];
                else
                    this.gameObject.transform.localPosition = pos["VIP"];
                break;
            case "好友":
                // Visibility depends on "friend", but the slot depends on "daily", so the button
                // shifts left when the daily button is absent.
                this.gameObject.SetActive(MainMenu.CheckActive("friend"));
                if (MainMenu.CheckActive("daily"))
                    this.gameObject.transform.localPosition = pos["好友"];
                else
                    this.gameObject.transform.localPosition = pos["系统"];
                break;
            // These names share one case through fallthrough: each only refreshes visibility and
            // tip.
            case "ChargeReward":
            case "InvestGem":
            case "MorrowLogin":
            case "SevenDaysTask":
            case "Register":
            case "MiracleActive":
                UpdateActivityHint();
                break;
            case "WorldBoss":
                // The label is updated before the hint, and UpdateWorldBossFightTime also calls
                // UpdateActivityHint itself.
                UpdateWorldBossFightTime();
                UpdateActivityHint();
                break;
            case "LotteryBox":
                UpdateActivityHint();
                LotteryBoxChange();
                break;
            default:
                break;
        }
    }

    private void VipChange()
    {
        if (itemName == "ChargeReward" || itemName == "InvestGem")
        {
            UpdateActivityHint();
            MainMenu.instance.grid.Reposition();
        }
    }

    void LotteryBoxChange()
    {
        // Returns without touching the label while LotteryBoxM has no positive start time.
        if (Logic.LotteryBoxM.startTime <= 0 || Logic.LotteryBoxM.startTime <= 0)
            return;
        int remainTime = Logic.LotteryBoxM.endTime - (int)Logic.Communicate.ServerTime;
        // Integer division picks the unit and rounds up. For example, 90000 s gives 90000/3600/24
        // = 1, so days are shown as 2. 3700 s gives 0 days and 1 hour, shown as 2 hours. 125 s
        // falls to the last branch and shows "02" and "05".
        if (remainTime / 3600 / 24 >= 1)
            LotteryBoxLabel.text = string.Format(L.MainMenu_5, (remainTime / 3600 / 24 + 1));
        else if (remainTime / 3600 >= 1)
            LotteryBoxLabel.text = string.Format(L.MainMenu_6, (remainTime / 3600 + 1));
        else if (remainTime > 0)
            LotteryBoxLabel.text = string.Format(L.MainMenu_4, (remainTime / 60).ToString("D2"), (remainTime % 60).ToString("D2"));
        else
        {
            UpdateActivityHint();
            LotteryBoxLabel.text = string.Empty;
            CancelInvoke("LotteryBoxChange");
        }

        // The value is published even after reaching zero or less, so listeners of
        // SendTimeChangeEvent also see the expiry.
        Logic.LotteryBoxM.remainTime = remainTime;
        Logic.LotteryBoxM.SendTimeChangeEvent();
    }

    void OnOnlineRewardChange()
    {
        LPCValue val = ME.user.Query("online_bonus");
        if (val == null)
            return;
        // Looks up the row after the one already reached (id + 1). If no row exists, the entry is
        // marked as not shown.
        IRow row = GameConfig_online_bonus.instance.FindByKey("id", val.AsMapping["id"].AsInt + 1);
        if (row != null)
        {
            OnlineRewardManager.isShow = true;
            // The ready time is start_time plus the row's time. For example, start_time 1000 plus
            // time 600 gives 1600; at ServerTime 1300, remainTime is 300.
            OnlineRewardManager.onlineRewardTime = val.AsMapping["start_time"].AsInt + row.Query<int>("time");
            OnlineRewardManager.remainTime = OnlineRewardManager.onlineRewardTime - Logic.Communicate.ServerTime;
            OnlineRewardManager.onlineRewardInfo = LPCRestoreString.RestoreFromString((string)row.Query<string>("bonus_arg"));
            InvokeRepeating("UpdateOnlineRewardTime", 0f, 1f);
        }
        else
            OnlineRewardManager.isShow = false;

        OnlineRewardManager.SendStateChangeEvent();
    }

    void UpdateOnlineRewardTime()
    {
        // Returns when no reward time is pending and the label has already been cleared.
        if (OnlineRewardManager.onlineRewardTime <= 0 && onlineRewardLabel.text == string.Empty)
            return;
        int remainTime = OnlineRewardManager.onlineRewardTime - (int)Logic.Communicate.ServerTime;
        if (remainTime > 0)
            onlineRewardLabel.text = string.Format(L.MainMenu_4, ((remainTime % 3600) / 60).ToString("D2"), (remainTime % 60).ToString("D2"));
        else
        {
            // Setting this to 0 makes the first condition of CanGetReward's Register branch true
            // while isShow holds, so the tip appears.
            OnlineRewardManager.onlineRewardTime = 0;
            UpdateActivityHint();

            onlineRewardLabel.text = string.Empty;
            CancelInvoke("UpdateOnlineRewardTime");
        }

        OnlineRewardManager.remainTime = remainTime;
        OnlineRewardManager.SendTimeChangeEvent();
    }

    void UpdateWorldBossFightTime()
    {
        // Runs by name through InvokeRepeating and trigger callbacks, so it checks that the
        // component still exists and belongs to the WorldBoss item.
        if (this == null || this.gameObject == null || itemName != "WorldBoss")
            return;
        UpdateActivityHint();

        int fightTime = ME.user.QueryAttrib("world_boss_fight_time");
        int remainTime = fightTime - (int)Logic.Communicate.ServerTime;

        if (remainTime > 0)
            WorldBossLabel.text = string.Format("{0}：{1}", ((remainTime % 3600) / 60).ToString("D2"), (remainTime % 60).ToString("D2"));
        else
        {
            WorldBossLabel.text = string.Empty;
            CancelInvoke("UpdateWorldBossFightTime");
        }
    }

    private void OnMiracleActiveChange()
    {
        Logic.LPC.LPCValue val = ME.user.Query("miracle_time");
        if (val != null && val.IsMapping && val.AsMapping.Count!=0)
        {
            // Every entry is written to the same static fields, so only the last key enumerated
            // remains in MiracleActiveManager.
            foreach (int id in val.AsMapping.Keys)
            {
                Logic.LPC.LPCMapping miracle = val.AsMapping[id].AsMapping;
                MiracleActiveManager.miracleId = id;
                MiracleActiveManager.startTime = miracle["start_time"].AsInt;
            }
            // The polling timer starts only while time remains; with nothing left, the entry shows
            // at once and the tip is left to UpdateActivityHint.
            if (MiracleActiveManager.GetRemainTime() > 0)
                InvokeRepeating("UpdateMiracleTime", 0f, 1f);

            // Shown whenever the mapping is non-empty; a later UpdateActivityHint may still hide
            // it depending on NewBie.Step and MiracleM.
            this.gameObject.SetActive(true);
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    void UpdateMiracleTime()
    {
        // Polls each second until the remaining time reaches zero. It then refreshes the hint, so
        // CanGetReward's MiracleActive branch turns the tip on, and stops.
        if (MiracleActiveManager.GetRemainTime() > 0)
        {
            return;
        }

        UpdateActivityHint();
        CancelInvoke("UpdateMiracleTime");
    }

    void OnActivityTimeChange()
    {
        // Only these three items change visibility here; the grid is repositioned for every item
        // when MainMenu.instance exists.
        switch (itemName)
        {
            case "WorldBoss":
                this.gameObject.SetActive(Logic.WorldBossManager.IsOpen());
                break;
            case "RechargeReward":
                this.gameObject.SetActive(RechargeReward.isInTime);
                break;
            case "LotteryBox":
                this.gameObject.SetActive(Logic.LotteryBoxM.IsOpen());
                break;
            default:
                break;
        }        

        if(MainMenu.instance != null)
            MainMenu.instance.grid.Reposition();
    }

    void GoToWorldBoss()
    {

    }

    public void UpdateActivityHint()
    {
        if (itemName == "InvestGem")
        {
            // InvestGem stays visible unless step 3 is reached and the investment is finished. It
            // is also hidden whenever the charge reward status is true, while ChargeReward below
            // is shown exactly when that same status is true.
            bool isActive = Logic.ActivityM.GetGemInvestStep() != 3 || !Logic.ActivityM.IsInvestFinished();
            isActive = isActive && !Logic.ActivityM.GetChargeRewardStatus();
            gameObject.SetActive(isActive);
        }
        else if (itemName == "MorrowLogin")
        {
            gameObject.SetActive(false);
        }
        else if (itemName == "ChargeReward")
        {
            bool isActive = Logic.ActivityM.GetChargeRewardStatus();
            gameObject.SetActive(isActive);
        }
        else if (itemName == "SevenDaysTask")
        {
            gameObject.SetActive(!Logic.ActivityM.IsSevenDaysTaskFinish());
        }
        else if (itemName == "MiracleActive")
        {
            gameObject.SetActive(NewBie.Step >= 1311 && MiracleM.MiracleActivityEnable());
        }
        else if (itemName == "WorldBoss")
        {
            gameObject.SetActive(Logic.WorldBossManager.IsOpen());
        }
        else if (itemName == "LotteryBox")
        {
            gameObject.SetActive(Logic.LotteryBoxM.IsOpen());
        }

        // The tip is updated only while the item is active in the hierarchy; a hidden item keeps
        // its previous tip state.
        if (gameObject.activeInHierarchy)
            tip.gameObject.SetActive(CanGetReward(itemName));
    }

    private bool CanGetReward(string activityName)
    {
        if (activityName == "InvestGem")
        {
            // At step 0, nothing has been invested yet and the tip is shown.
            if (Logic.ActivityM.GetGemInvestStep() == 0)
            {
                return true;
            }

            // Checks each step below the current one. The first unfinished index that meets any of
            // the four conditions returns true.
            for (int index = 0; index < Logic.ActivityM.GetGemInvestStep(); ++index)
            {
                if (!Logic.ActivityM.IsInvestFinished(index) && !Logic.ActivityM.IsGetInvestRebate(1, index) && Logic.ActivityM.GetGemFromStart(index) < 29)
                {
                    return true;
                }

                if (!Logic.ActivityM.IsInvestFinished(index) && !Logic.ActivityM.IsGetInvestRebate(2, index) && Logic.ActivityM.GetRepFromStart(index) < 29)
                {
                    return true;
                }

                if (!Logic.ActivityM.IsInvestFinished(index) && !Logic.ActivityM.IsGetRabate(index))
                {
                    return true;
                }

                if (!Logic.ActivityM.IsInvestFinished(index) && !Logic.ActivityM.IsGetFinalRebat(index) && Logic.ActivityM.GetGemInvestDays(0, index) >= 29)
                {
                    return true;
                }
            }
        }
        else if (activityName == "MorrowLogin")
        {
            return Logic.ActivityM.HaveMorrowReward();
        }
        else if (activityName == "ChargeReward")
        {
            return Logic.ActivityM.CanGetChargeReward();
        }
        else if (activityName == "SevenDaysTask")
        {
            int maxDays = Logic.ActivityM.GetSevenDaysStatus();
            bool ret = false;

            // Days 0 through maxDays are all checked, inclusive. The result is true if any
            // finished day's bonus is still unclaimed.
            for (int day = 0; day <= maxDays; ++day)
            {
                bool hasGetBounus = Logic.ActivityM.HasGetSevenDaysBounus(day);
                bool isFinish = Logic.ActivityM.IsTheDayTaskFinish(day);

                if (isFinish && !hasGetBounus)
                {
                    ret = true;
                }
            }

            return ret;
        }
        else if (activityName == "Register")
        {
            // && binds tighter than ||, so there are three alternatives: the online reward is
            // ready, bit 1 of can_sign_in is clear with sign_in below 30, or bit 2 is clear. For
            // example, can_sign_in = 1 has bit 2 clear, so the result is true.
            return OnlineRewardManager.onlineRewardTime <= 0 && OnlineRewardManager.isShow
            || (ME.user.QueryAttrib("can_sign_in") & 1) == 0 && ME.user.QueryAttrib("sign_in") < 30
            || (ME.user.QueryAttrib("can_sign_in") & 2) == 0;
        }
        else if (activityName == "MiracleActive")
        {
            return MiracleActiveManager.GetRemainTime() <= 0;
        }
        else if (activityName == "WorldBoss")
        {
            int worldBossTime = ME.user.QueryAttrib("world_boss_fight_time");
            // True once the stored fight time is at or before the server time, including when it
            // is 0.
            return worldBossTime <= Communicate.ServerTime;
        }
        else if (activityName == "RechargeReward")
        {
            return ActivityM.GetRechargeRewardCanBonus();
        }
        else if (activityName == "LotteryBox")
        {
            return Logic.LotteryBoxM.IsOpen();
        }

        // Every name not handled above, such as the top-row buttons, never shows a tip.
        return false;
    }
}
