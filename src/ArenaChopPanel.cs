/*
 * Runs the arena's consecutive-kill tab. It fills up to ten target icons and marks the beaten
 * ones, shows the best and backup records with their daily rewards, and adds leave, refresh and
 * fight buttons to the shared arena info panel. A dbase trigger on "chop", keyed by this object's
 * instance id, redraws the panel on every change and resets the fight throttle. The reward box's
 * state follows ArenaM.IsGetArenaChopReward and chop/best_backup, and a box that is still closed
 * blocks new challenges. Each redraw also queues a coroutine that starts a challenge automatically
 * once the Arena scene is ready and the user has CHOP status.
 */
using Logic;
using Logic.LPC;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class ArenaChopPanel : MonoBehaviour
{
    public Texture returnBtn;
    public Texture refreshBtn;
    public Texture fightBtn;

    public List<ChallengePlayerIcon> players;
    public UISprite box;
    public GameObject mask;
    /// <summary>
    /// The upper bound on icons filled; the loop is also limited by the number of targets returned.
    /// </summary>
    private static int CHOP_PLAYER_NUM = 10;

    public UILabel maxRecord;
    public UILabel time;

    /// <summary>
    /// 按照快速连续斩杀玩家的时间间隔。
    /// </summary>
    private int ti = 0;

    void Awake()
    {
        Scheduler.Call(delegate
        {
            // The instance id string is unique to this panel object and is rebuilt identically in
            // OnDestroy to remove the same trigger.
            ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new[] { "chop" },
                new Task(UpdateData));
        });
    }

    void OnDestroy()
    {
        Scheduler.Call(delegate
        {
            if (ME.isInGame)
            {
                ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
            }
        });
    }

    void Start()
    {
        Scheduler.Call(delegate
        {
            box.gameObject.GetComponent<CButton>().ClickHandler += GetReward;
        });
    }

    private void GetReward(GameObject sender)
    {
        // Uses the same condition under which SetRewardBoxEnable shows the closed, shining box: no
        // reward taken yet and a backup best above zero.
        if (!ArenaM.IsGetArenaChopReward() && ME.user.Query<int>("chop/best_backup") > 0)
        {
            Operation.CmdFetchChopBonus.Go();
        }
    }

    private void UpdateData(object para, object[] list)
    {
        // 初始化按照快速连续斩杀玩家的时间间隔。
        ti = 0;
        ShowArenaChopPanel();
    }

    private void SetRewardBoxEnable()
    {
        // A taken reward or a backup best of zero shows the open box without shine; otherwise
        // "Box0" shines, and ArenaChopChallenge checks that sprite name to refuse fighting.
        if (ArenaM.IsGetArenaChopReward() || ME.user.Query<int>("chop/best_backup") == 0)
        {
            box.spriteName = "OpenBox0";
            box.MakePixelPerfect();
            ShineCtr.StopShine(box.gameObject);
        }
        else
        {
            box.spriteName = "Box0";
            box.MakePixelPerfect();
            ShineCtr.StartShine(box.gameObject);
        }
    }

    public void ShowArenaChopPanel()
    {
        // CheckChop only queues its coroutine, so the buttons, icons, text and record label are
        // drawn before any automatic challenge fires.
        CheckChop();
        ShowArenaChopBtns();
        InitPlayers();
        ShowArenaChopInfo();
        maxRecord.text = string.Format(L.ArenaChopPanel_1, ME.user.Query<int>("chop/best_result"));
    }

    void Update()
    {
        Scheduler.Call(delegate
        {
            // Rebuilt every frame, with each colon of the time span replaced by the
            // ArenaChopPanel_3 text.
            time.text = L.ArenaChopPanel_2 + "  " + GameUtil.GetTimeSpanToHour(5).ToString().Replace(":", L.ArenaChopPanel_3);
        });
    }

    private void CheckChop()
    {
        if (this != null)
        {
            Coroutine.DispatchService(_Chop(), gameObject);
        }
    }

    IEnumerator _Chop()
    {
        // Waits for loading to end and for the Arena scene, then waits another 1000 ms, and starts
        // a challenge only if the CHOP status is set.
        while (SceneM.IsLoading)
        {
            yield return null;
        }
        while(SceneM.currScene != "Arena")
        {
            yield return null;
        }
        yield return new WaitForMSeconds(1000);
        if (ME.user.status.CheckStatus("CHOP"))
        {
            // The mask is shown before the challenge request is sent.
            mask.SetActive(true);
            ArenaChopChallenge();
        }
    }

    /// <summary>
    /// 初始化连续斩杀的玩家图标。
    /// </summary>
    private void InitPlayers()
    {
        LPCValue data = ArenaM.GetChop();
        if (data == null || data.AsMapping == null)
        {
            return;
        }

        int result = data.AsMapping["round_result"].AsInt;
        
        LPCArray rids = data.AsMapping["targets"].AsArray;
        // Icons below round_result are marked killed, so a result of 3 marks icons 0 to 2 and
        // clears the rest; with fewer targets than icons, the extra icons are left unchanged.
        for (int i = 0; i < CHOP_PLAYER_NUM && i < rids.Count; ++i)
        {
            players[i].Rid = rids[i].AsString;
            if (i < result)
            {
                players[i].IsKilled = true;
            }
            else
            {
                players[i].IsKilled = false;
            }
        }
    }

    private void ShowArenaChopBtns()
    {
        // Buttons are cleared first because every redraw adds them again.
        Arena.singleton.infoPanel.ClearButton();
        Arena.singleton.infoPanel.AddButton(returnBtn, delegate(int index) {
                Operation.CmdLeaveArena.Go();
            });

        int costRefresh = COST.CONTINUOUS_CUT_REFRESH;

        Arena.singleton.infoPanel.AddButton(refreshBtn, delegate(int index)
            {
                // The dialog shows the refresh cost from COST; on confirm, a gem attribute under
                // 20 opens the recharge dialog instead of sending the refresh command.
                MenuFactory.ShowBoolDialogAltSound(string.Empty, string.Format(L.ArenaChopPanel_4, costRefresh.ToString()),
                    delegate(GameObject dialog)
                    {
                        if (Logic.ME.user.QueryAttrib("gem") < 20)
                        {
                            MenuFactory.ShowRechargeDialog();
                        }
                        else
                        {
                            Operation.CmdArenaRefreshChopTarget.Go();
                        }
                    }, "ef_btn_005");
                
            });

        Arena.singleton.infoPanel.AddButton(fightBtn, delegate(int index) {
                ArenaChopChallenge();
            });

        SetRewardBoxEnable();
    }

    private void ShowArenaChopInfo()
    {
        List<string> info = new List<string>();

        info.Add(L.ArenaChopPanel_5);
        int bestResult = ME.user.Query<int>("chop/best_result");
        int rep = ScriptM.Formula<int>("CALC_CHOP_DAILY_REP_BOUNS", bestResult);
        int chip = ScriptM.Formula<int>("CALC_CHOP_DAILY_CHIP_BOUNS", bestResult);
        // The current best and the backup best each get a block only when they are above zero;
        // their reward formulas are computed either way.
        if (bestResult > 0)
        {
            info.Add("[d9d9d9]" + L.ArenaChopPanel_6);
            info.Add(string.Format(L.ArenaChopPanel_7, bestResult, "[ffc75a]"));
            info.Add(string.Format(L.ArenaChopPanel_8, rep, chip, "[ffc75a]"));
        }
        bestResult = ME.user.Query<int>("chop/best_backup");
        rep = ScriptM.Formula<int>("CALC_CHOP_DAILY_REP_BOUNS", bestResult);
        chip = ScriptM.Formula<int>("CALC_CHOP_DAILY_CHIP_BOUNS", bestResult);
        if (bestResult > 0)
        {
            info.Add("[d9d9d9]" + L.ArenaChopPanel_9);
            info.Add(string.Format(L.ArenaChopPanel_10, bestResult, "[ffc75a]"));
            info.Add(string.Format(L.ArenaChopPanel_11, rep, chip, "[ffc75a]"));
        }

        Arena.singleton.infoPanel.UpdateText(info);
    }

    private void ArenaChopChallenge()
    {
        // 两次挑战之间至少间隔5000个Tick
        if (GameUtil.Tick - ti < 5000)
        {
            return;
        }
        // ti is updated before the box check, so an attempt refused because of the box also
        // restarts the 5000-tick window.
        ti = GameUtil.Tick;

        // A closed box means an unclaimed reward, so the player gets a message and no chop is
        // sent.
        if (box.spriteName == "Box0")
        {
            MessageM.ShowMessage(L.ArenaChopPanel_12);
            return;
        }
        Operation.CmdArenaChop.Go();
    }
}
