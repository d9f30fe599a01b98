/*
 * Runs the arena screen. In its scheduled Awake it stores itself in the static singleton, loads
 * the shared info panel and background, and wires each tab button so a click selects a sub-panel
 * by the button's position in buttons. Tabs 0 to 3 show the ladder, challenge, chop and record
 * panels, and selectPanel keeps only one of them active. The reputation label follows "ladder_rep"
 * through a dbase trigger that is registered in Awake and removed in OnDestroy under the same key.
 * The class also builds the stat text for a fighter or for the local user, and CheckFightTime lets
 * a fight run only while challenges remain or after a paid reset.
 */
using UnityEngine;
using System.Collections.Generic;

public class Arena : MonoBehaviour
{
    /// <summary>
    /// Callback that CheckFightTime runs once a fight is allowed, either at once or after the
    /// player confirms a gem reset.
    /// </summary>
    public delegate void FightOperation();
    /// <summary>
    /// Passed as the second format argument after the current ladder_rep whenever the reputation
    /// label is written.
    /// </summary>
    private const int MAX_LADDER_REP = 150;
    public ScrollInfoPanel infoPanel;
    public List<GameObject> buttons;
    /// <summary>
    /// The sub-panel currently shown, or null before the first selection; each Show*Panel method
    /// compares against it to decide whether to switch.
    /// </summary>
    private GameObject selectPanel;

    public ArenaLadderPanel ladderPanel;
    public ChallengePanel challengePanel;
    public ArenaChopPanel chopPanel;
    public ArenaRecordPanel recordPanel;

    public Texture reputationIcon;
    public Texture gemIcon;
    
    public UILabel rep;
    /// <summary>
    /// Assigned inside Awake's scheduled callback, and other panels such as ArenaChopPanel reach
    /// infoPanel through it, so they depend on that callback having run.
    /// </summary>
    public static Arena singleton;

    /// <summary>
    /// Being static, it outlives this component, so a recreated Arena reopens the last chosen tab
    /// in Start.
    /// </summary>
    public static int selectedIndex = 0;

    void Awake()
    {
        Scheduler.Call(delegate
        {
            singleton = this;

            // 加载信息面板
            GameObject prefab = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
            GameObject infoPanelObj = GameObjectLoader.InstantiateLayer(prefab, transform);
            infoPanel = infoPanelObj.GetComponent<ScrollInfoPanel>();

            // 加载公用背景
            GameObject bg = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/Background");
            GameObjectLoader.InstantiateLayer(bg, transform);

            foreach (GameObject button in buttons)
            {
                CButton cb = button.GetComponent<CButton>();
                // The index is looked up at click time with IndexOf, so the order of buttons in
                // the list is the tab order used by SelectedBtn.
                cb.ClickHandler += delegate(GameObject sender)
                {
                    SelectedBtn(buttons.IndexOf(sender));
                };
            }

            // The key "ArenaUI" must match the RemoveTriggerField call in OnDestroy; every change
            // to ladder_rep rewrites the label with the Arena_1 format.
            Logic.ME.user.dbase.RegisterTriggerField("ArenaUI", new string[] { "ladder_rep" }, new Task(delegate(object para, object[] list)
            {
                rep.text = string.Format(L.Arena_1, Logic.ME.user.QueryAttrib("ladder_rep"), MAX_LADDER_REP);
            }));

            // The first fill uses the Arena_2 format with the same two arguments.
            rep.text = string.Format(L.Arena_2, Logic.ME.user.QueryAttrib("ladder_rep"), MAX_LADDER_REP);
        });
    }

    void OnDestroy()
    {
        Scheduler.Call(delegate
        {
            // The trigger is removed only while Logic.ME.isInGame is true.
            if (Logic.ME.isInGame)
            {
                Logic.ME.user.dbase.RemoveTriggerField("ArenaUI");
            }
        });
    }

    void Start()
    {
        Scheduler.Call(delegate
        {
            // Resets the attribute list before registering the rep and gem icons.
            singleton.infoPanel.ClearAttrib();
            singleton.infoPanel.AddAttribInfo("rep", reputationIcon);
            singleton.infoPanel.AddAttribInfo("gem", gemIcon);
            // selectPanel is still null here, so the saved tab is always shown; on a first load
            // the index is 0, the ladder panel.
            SelectedBtn(selectedIndex);
            Coroutine.DispatchService(HelpDialogUI._Show(GetType().ToString(), gameObject));
        });
    }

    private void SelectedBtn(int index)
    {
        // Out-of-range indices, such as -1 from IndexOf for an unknown sender, change neither the
        // highlight nor the panel.
        if (index < 0 || index >= buttons.Count)
        {
            return;
        }
        
        // Each button has a "SelectedOb" child, and only the chosen button's child is left active.
        for (int i = 0; i < buttons.Count; ++i)
        {
            if (i == index)
            {
                U3DUtil.FindChild(buttons[i], "SelectedOb").SetActive(true);
            }
            else
            {
                U3DUtil.FindChild(buttons[i], "SelectedOb").SetActive(false);
            }
        }

        selectedIndex = index;
        // With more than four buttons, an index of 4 or more moves the highlight but switches no
        // panel.
        if (selectedIndex == 0)
        {
            ShowBillboardPanel();
        }
        else if (selectedIndex == 1)
        {
            ShowChallengePanel();
        }
        else if (selectedIndex == 2)
        {
            ShowArenaChopPanel();
        }
        else if (selectedIndex == 3)
        {
            ShowRecordPanel();
        }
    }

    private void ShowBillboardPanel()
    {
        // Reselecting the visible panel returns early, so ShowArenaLadderPanel is not called
        // again; the other three Show methods follow the same pattern.
        if (selectPanel == ladderPanel.gameObject)
        {
            return;
        }

        // The previous panel is hidden before the new one is activated, so only one sub-panel is
        // ever visible.
        if (selectPanel != null)
        {
            selectPanel.SetActive(false);
        }

        selectPanel = ladderPanel.gameObject;
        selectPanel.SetActive(true);
        ladderPanel.ShowArenaLadderPanel();
    }

    public void ShowChallengePanel()
    {
        if (selectPanel == challengePanel.gameObject)
        {
            return;
        }

        if (selectPanel != null)
        {
            selectPanel.SetActive(false);
        }

        selectPanel = challengePanel.gameObject;
        selectPanel.SetActive(true);
        challengePanel.ShowChallengePanel();
    }

    public void ShowArenaChopPanel()
    {
        if (selectPanel == chopPanel.gameObject)
        {
            return;
        }

        if (selectPanel != null)
        {
            selectPanel.SetActive(false);
        }

        selectPanel = chopPanel.gameObject;
        selectPanel.SetActive(true);
        chopPanel.ShowArenaChopPanel();
    }

    private void ShowRecordPanel()
    {
        if (selectPanel == recordPanel.gameObject)
        {
            return;
        }

        if (selectPanel != null)
        {
            selectPanel.SetActive(false);
        }

        selectPanel = recordPanel.gameObject;
        selectPanel.SetActive(true);
        recordPanel.ShowRecordPanel();
    }

    public void ShowInfo(List<string> info)
    {
        infoPanel.UpdateText(info);
    }

    public void ShowFighterInfo(string rid)
    {
        if (infoPanel == null)
        {
            return;
        }

        // An empty rid clears the panel text instead of looking up a target.
        if (rid == string.Empty)
        {
            infoPanel.UpdateText(string.Empty);
            return;
        }

        // The target comes from ArenaM.GetTarget; a null result is ignored by the overload.
        ShowFighterInfo(Logic.ArenaM.GetTarget(rid));
    }

    public void ShowFighterInfo(Logic.LPC.LPCValue player)
    {
        if (player == null)
        {
            return;
        }

        List<string> list = new List<string>();

        // The bracketed hex prefixes are NGUI colour tags for the label text.
        list.Add("[ffc75a]" + player.AsMapping["name"].AsString);

        list.Add(string.Format(L.Arena_3, "[d9d9d9]", player.AsMapping["level"].AsInt));

        // The rank line appears only when the mapping holds a "rank" key.
        if (player.AsMapping.ContainsKey("rank"))
        {
            list.Add(string.Format(L.Arena_4, "[d9d9d9]", player.AsMapping["rank"].AsInt));
        }

        int challenge_times = player.AsMapping["arena"].AsMapping["challenge_times"].AsInt;
        int winPercent = 0;
        // Integer division truncates the percentage, so 7 wins out of 9 challenges gives 700 / 9 =
        // 77, and zero challenges leave it at 0 with no division.
        if (challenge_times != 0)
        {
            int win_times = player.AsMapping["arena"].AsMapping["win_times"].AsInt;
            winPercent = win_times * 100 / challenge_times;
        }
        list.Add(string.Format(L.Arena_5, "[d9d9d9]", winPercent));

        list.Add(string.Format(L.Arena_6, "[d9d9d9]", player.AsMapping["arena_score"].AsInt));

        // The daily reward line is added only while the ladder tab is visible and the target has a
        // rank; money and reputation come from script formulas of that rank.
        if (ladderPanel != null && ladderPanel.gameObject.activeSelf && player.AsMapping.ContainsKey("rank"))
        {
            int rank = player.AsMapping["rank"].AsInt;
            int money = ScriptM.Formula<int>("CALC_LADDER_DAILY_MONEY_BOUNS", rank);
            int reputation = ScriptM.Formula<int>("CALC_LADDER_DAILY_REP_BOUNS", rank);
            list.Add(string.Empty);
            list.Add(string.Format(L.Arena_7, "[ffc75a]", rank, money, reputation));
        }

        if (infoPanel != null)
        {
            infoPanel.UpdateText(list);
        }
    }

    public void ShowMyInfo()
    {
        List<string> list = new List<string>();
        
        list.Add("[ffc75a]" + Logic.ME.user.GetName());

        list.Add(string.Format(L.Arena_8, "[d9d9d9]", Logic.ME.user.QueryAttrib("level")));

        list.Add(string.Format(L.Arena_9, "[d9d9d9]", Logic.ME.user.QueryAttrib("ladder_rank")));

        // The win rate comes from ArenaM.GetMyData, while the level, rank and score come from user
        // attributes.
        Logic.LPC.LPCValue data = Logic.ArenaM.GetMyData();
        int winPercent = 0;
        Logic.LPC.LPCValue challenge_times_v = data.AsMapping["challenge_times"];
        // A missing or zero challenge count leaves the rate at 0, and a missing win_times counts
        // as 0; for example, 3 wins in 4 challenges give 75.
        if (challenge_times_v != null && challenge_times_v.AsInt != 0)
        {
            int win_times = 0;
            if (data.AsMapping.ContainsKey("win_times"))
            {
                win_times = data.AsMapping["win_times"].AsInt;
            }
            winPercent = win_times * 100 / challenge_times_v.AsInt;
        }
        list.Add(string.Format(L.Arena_10, "[d9d9d9]", winPercent));
        list.Add(string.Format(L.Arena_11, "[d9d9d9]", Logic.ME.user.QueryAttrib("arena_score")));

        // Unlike the fighter version, the rank comes from the user's ladder_rank attribute with no
        // presence check.
        if (ladderPanel.gameObject.activeSelf)
        {
            int rank = Logic.ME.user.QueryAttrib("ladder_rank");
            int money = ScriptM.Formula<int>("CALC_LADDER_DAILY_MONEY_BOUNS", rank);
            int reputation = ScriptM.Formula<int>("CALC_LADDER_DAILY_REP_BOUNS", rank);
            list.Add(string.Empty);
            list.Add(string.Format(L.Arena_12, "[ffc75a]", rank, money, reputation));
        }

        infoPanel.UpdateText(list);
    }

    public void CheckFightTime(FightOperation f)
    {
        // While challenges remain, f runs at once; otherwise the code checks whether a reset may
        // be offered.
        if (Logic.ArenaM.GetRemainTimes() > 0)
        {
            f();
        }
        else
        {
            // With no resets allowed and VIP level 0, only the Arena_13 message is shown.
            if (Logic.ArenaM.GetMaxRestTimes() == 0 && Logic.VipM.GetUserVipRankLevel() == 0)
            {
                MessageM.ShowMessage(L.Arena_13);
                return;
            }

            // Once the resets used reach the maximum, only the Arena_14 message is shown.
            if (Logic.ArenaM.GetResetTimes() >= Logic.ArenaM.GetMaxRestTimes())
            {
                MessageM.ShowMessage(L.Arena_14);
                return;
            }

            int cost = ScriptM.Formula<int>("CALC_RESET_CHALLENGE_TIMS_GEM_COST", Logic.ME.user);

            // The dialog shows the gem cost and the resets left, for example a maximum of 3 with 1
            // used gives 2.
            string str = string.Format(L.Arena_15, cost, Logic.ArenaM.GetMaxRestTimes() - Logic.ArenaM.GetResetTimes());
            MenuFactory.ShowBoolDialog(str, L.Arena_16, delegate(GameObject dialog)
            {
                // Gems are checked only when the player confirms; with enough gems the reset
                // command is sent and f runs right after Go returns.
                if (Logic.ME.user.QueryGem() < cost)
                {
                    MessageM.ShowMessage(L.Arena_17);
                }
                else
                {
                    Logic.Operation.CmdArenaResetChallengeTimes.Go();
                    f();
                }
            });
        }
    }
}
