/*
 * Drives the ladder tab of the arena. It fills the row of opponent icons with the player's own
 * entry slotted in by rank, shows today's and last session's rank rewards in the shared info
 * panel, and offers return, challenge and reward buttons there. ShowArenaLadderPanel is the entry
 * point, and it must build the buttons before the reward button is set, because SetRewardBtnEnable
 * uses the object AddButton returned. Awake hooks the target-list message and the
 * ladder_bonus_time field so the icons and the reward button redraw when either changes, and
 * OnDestroy removes both hooks. Update redraws the settlement countdown and the defeat cooldown
 * every frame.
 */
using Logic;
using System.Collections.Generic;
using UnityEngine;

public class ArenaLadderPanel : MonoBehaviour {

    public List<LadderPlayerIcon> players;
    public UILabel remainTimes;
    public UILabel time;
    public UILabel cooldown;
    public Texture returnBtn;
    public Texture fightBtn;
    public Texture rewardBtn;

    private GameObject rewardBtnOb;

    /// <summary>
    /// Guards LadderFight against repeat sends; it is set on entry and cleared by a three-unit
    /// Timer.
    /// </summary>
    private bool coolDown = false;
    /// <summary>
    /// Tick value of the last accepted challenge click; ArenaLadderChallenge ignores clicks within
    /// 5000 ticks of it, and setting it to 0 lifts that wait.
    /// </summary>
    private int ti = 0;

    private void Awake()
    {
        Scheduler.Call(delegate() {
            // The hook key "ArenaLadderPanel" is the same one OnDestroy removes; a fresh target
            // list redraws the icons.
            MsgM.RegisterDoneHook("msg_notify_ladder_targets", "ArenaLadderPanel", delegate(string cmd, LPC.LPCValue para) {
                InitPlayers();
            });
            // Keyed by this object's instance ID so OnDestroy removes exactly this registration; a
            // change to ladder_bonus_time rechecks the reward button.
            ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new string[] { "ladder_bonus_time" },
                    new Task(SetRewardBtnEnable));
        });
    }

    private void OnDestroy()
    {
        Scheduler.Call(delegate() {
            MsgM.RemoveDoneHook("msg_notify_ladder_targets", "ArenaLadderPanel");
            // The user's dbase is only touched while ME.isInGame.
            if (ME.isInGame)
            {
                ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
            }
        });
    }

    public void ShowArenaLadderPanel()
    {
        ShowArenaLadderBtns();
        InitPlayers();
        // Clears any icon left selected from an earlier visit, so ArenaLadderChallenge, which
        // needs a selection, won't act on a stale pick.
        if (LadderPlayerIcon.selectedIcon != null)
        {
            LadderPlayerIcon.selectedIcon.SetSelected(false);
            LadderPlayerIcon.selectedIcon = null;
        }
        ShowArenaLadderInfo();
        // 剩余挑战次数
        remainTimes.text = string.Format(Logic.L.ArenaLadderPanel_1, ArenaM.GetRemainTimes());
    }

    private void Update()
    {
        Scheduler.Call(delegate() {
            // 结算时间
            time.text = Logic.L.ArenaLadderPanel_2 + "  " + GameUtil.GetTimeSpanToHour(20).ToString().Replace(":", Logic.L.ArenaLadderPanel_3);

            var t = ArenaM.GetLadderFailTime() - Communicate.ServerTime;
            // t is split as seconds: for t = 3725 the parts are 3725 / 3600 = 1, (3725 % 3600) /
            // 60 = 2 and 3725 % 60 = 5, shown as 01, 02, 05. At zero or below the label is
            // cleared.
            if (t > 0)
            {
                // 战败冷却时间
                cooldown.text = string.Format(Logic.L.ArenaLadderPanel_4, (t / 3600).ToString("D2"), ((t % 3600) / 60).ToString("D2"), (t % 60).ToString("D2"));
            }
            else
            {
                cooldown.text = string.Empty;
            }
        });
    }

    private void ShowArenaLadderBtns()
    {
        // Buttons are addressed by the order they are added after ClearButton: return, fight, then
        // reward, so the reward button is the index 2 used by SetRewardBtnEnable.
        Arena.singleton.infoPanel.ClearButton();
        Arena.singleton.infoPanel.AddButton(returnBtn, (index) => { Logic.Operation.CmdLeaveArena.Go(); });
        Arena.singleton.infoPanel.AddButton(fightBtn, (index) => { ArenaLadderChallenge(); });
        rewardBtnOb=Arena.singleton.infoPanel.AddButton(rewardBtn, (index) => { GetArenaLadderReward(); });
        // Sets the reward button's state right away instead of waiting for a ladder_bonus_time
        // change.
        SetRewardBtnEnable(null, null);
    }

    /// <summary>
    /// Called both by the field trigger, whose arguments it ignores, and by ShowArenaLadderBtns
    /// with nulls.
    /// </summary>
    private void SetRewardBtnEnable(object para, object[] list)
    {
        // Resets the challenge throttle, so a reward update lets the next challenge click through
        // at once.
        ti = 0;
        
        // When GameUtil.IsGetReward returns true for the stored ladder reward time, the reward
        // button is disabled and its effect removed; otherwise it is enabled and an effect is
        // attached at a fixed offset.
        if(GameUtil.IsGetReward(ArenaM.GetLadderRewardTime(), 20))
        {
            Arena.singleton.infoPanel.EnableButton(2, false, false);
            EffectHintTool.Get(rewardBtnOb).DetachEffect();
        }
        else
        {
            Arena.singleton.infoPanel.EnableButton(2, true, false);
            EffectHintTool.Get(rewardBtnOb).AttachEffect("EffectPrefabs/ef_ui_008_1", rewardBtnOb.transform, new Vector3(-162.5f, 49.5f, 0f));
        }

        // The info text shows whether last session's reward is fetched, so it is redrawn along
        // with the button.
        ShowArenaLadderInfo();
    }

    /// <summary>
    /// Fills the icons in target order and inserts the player's own entry before the first target
    /// with a larger rank number, pushing each later target one slot right. Example with four
    /// icons, targets ranked 3, 5, 9 and own rank 7: slots 0 and 1 get ranks 3 and 5, slot 2 gets
    /// self, slot 3 gets rank 9, and at i = 3 nothing is written because there is no slot 4.
    /// </summary>
    private void InitPlayers()
    {
        LPC.LPCArray ladderTargets = ArenaM.GetLadderTarget();
        bool isAddSelf = true;
        LPC.LPCValue target = null;

        for (int i = 0; i < players.Count; i++)
        {
            // Past the end of the target list the target is null, which also forces self into this
            // slot if it has not been placed yet.
            if (i >= ladderTargets.Count)
            {
                target = null;
            }
            else
            {
                target = ladderTargets[i];
            }

            if (isAddSelf)
            {
                // Self goes here when targets run out or this target's rank is larger than the
                // player's ladder_rank; isAddSelf then turns false, so this happens at most once.
                if (target == null || (i < ladderTargets.Count && ladderTargets[i].AsMapping["rank"].AsInt > ME.user.Query<int>("ladder_rank")))
                {
                    isAddSelf = false;
                    players[i].Rid = ME.GetRid();
                }
            }

            if (isAddSelf)
            {
                players[i].setData(target);
            } 
            else
            {
                // Once self holds a slot, target i goes one slot right; the final target is
                // dropped when no slot is left for it.
                if (i < players.Count - 1)
                {
                    players[i + 1].setData(target);
                }
            }     
        }
    }

    /// <summary>
    /// Builds the info text in two blocks split by an empty line: today's rank with the money and
    /// bonus its formulas give, and the last session's rank with its rewards plus a grey note while
    /// that reward is unfetched.
    /// </summary>
    private void ShowArenaLadderInfo()
    {
        // 今日排名
        int rank = ME.user.QueryAttrib("ladder_rank");
        int money = ScriptM.Formula<int>("CALC_LADDER_DAILY_MONEY_BOUNS", rank);
        int exp = ScriptM.Formula<int>("CALC_LADDER_DAILY_REP_BOUNS", rank);
        List<string> info = new List<string>();
        info.Add(Logic.L.ArenaLadderPanel_5);
        info.Add(Logic.L.ArenaLadderPanel_6);
        info.Add(string.Format(Logic.L.ArenaLadderPanel_7, "[ffc75a]", rank));
        info.Add(string.Format(Logic.L.ArenaLadderPanel_8, "[ffc75a]", money, exp));

        info.Add(string.Empty);

        // 上届排名
        rank = ME.user.QueryAttrib("last_ladder_rank");
        // Same two formulas, now fed last session's rank.
        money = ScriptM.Formula<int>("CALC_LADDER_DAILY_MONEY_BOUNS", rank);
        exp = ScriptM.Formula<int>("CALC_LADDER_DAILY_REP_BOUNS", rank);

        string isGetReward = string.Empty;

        // isGetReward stays empty once the reward is fetched, so the last placeholder in
        // ArenaLadderPanel_12 prints nothing.
        if (!ArenaM.IsGetArenaLadderReward())
        {
            isGetReward = "[8e8e8e]" + Logic.L.ArenaLadderPanel_9;
        }

        info.Add("[d9d9d9]" + Logic.L.ArenaLadderPanel_10);
        info.Add(string.Format(Logic.L.ArenaLadderPanel_11, "[ffc75a]", rank));
        info.Add(string.Format(Logic.L.ArenaLadderPanel_12, "[ffc75a]", money, exp, isGetReward));
        Arena.singleton.infoPanel.UpdateText(info);
    }
    
    /// <summary>
    /// Runs the checks for a challenge in order: click throttle, a selected icon, last reward
    /// fetched, then the defeat cooldown, which asks for a paid confirmation before fighting.
    /// </summary>
    private void ArenaLadderChallenge()
    {
        // Drops clicks that come less than 5000 ticks after the last accepted one.
        if(GameUtil.Tick - ti < 5000)
        {
            return;
        }
        // Stamped before the remaining checks, so a click they reject still starts a new wait; the
        // dialog's recharge and cancel paths set ti to 0 to lift it.
        ti = GameUtil.Tick;

        if (LadderPlayerIcon.selectedIcon == null)
        {
            return;
        }

        // 是否领取上届奖励
        if (!ArenaM.IsGetArenaLadderReward())
        {
            // Last session's reward must be fetched before a new ladder fight.
            MessageM.ShowMessage(Logic.L.ArenaLadderPanel_13);
            return;
        }

        // 是否处于冷却期
        if (ArenaM.GetLadderFailTime() - Communicate.ServerTime > 0)
        {
            // A positive remaining defeat cooldown routes the fight through a confirmation dialog
            // that shows this COST value.
            int costGem = COST.CHANLLENGT_CLEAR_TIME_CD;
            MenuFactory.ShowBoolDialog(string.Format(Logic.L.ArenaLadderPanel_14, costGem.ToString()), Logic.L.ArenaLadderPanel_15,
                (GameObject dialog) => {
                // The confirm handler compares the gem attribute with 20 and opens the recharge
                // dialog instead of fighting when it is lower.
                if (ME.user.QueryAttrib("gem") < 20)
                {
                    //gem不够
                    MenuFactory.ShowRechargeDialog();
                    ti = 0;
                    return;
                }

                LadderFight();
            }, (GameObject dialog) => { ti = 0; });
        }
        else
        {
            LadderFight();
        }
    }

    private void LadderFight()
    {
        if (coolDown)
        {
            return;
        }

        coolDown = true;
        // The Timer callback checks this != null because Unity makes a destroyed component compare
        // equal to null, so a closed panel is left alone.
        new Timer("ArenaLadderCoolDown", 3, new Task((object para, object[] list) =>
        {
            if (this != null)
            {
                coolDown = false;
            }
        }));
        // The fight command goes out only through Arena.CheckFightTime's callback, with the Rid of
        // the icon selected when it runs.
        Arena.singleton.CheckFightTime(delegate() {
            Operation.CmdLadderFight.Go(LadderPlayerIcon.selectedIcon.Rid);
        });
    }

    private void GetArenaLadderReward()
    {
        Logic.Operation.CmdFetchLadderBonus.Go();
    }
}
