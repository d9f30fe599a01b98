/*
 * Drives the cross-server war screen: it picks one of three tabbed panels, refreshes a stage
 * countdown label every frame, and hosts a scrolling info panel that also serves as a chat view.
 * Awake defers its setup through Scheduler.Call. It then restores the tab held in static fields,
 * so the tab survives the screen being closed and reopened. GetTimeDesc reads the current stage
 * from CrossWarM and turns it into a prefix text plus an HH：MM：SS countdown. The message, chat and
 * level hooks are keyed by this object's instance id, and OnDestroy removes them again.
 */
using System.Collections.Generic;
using UnityEngine;
using Logic;
using static Logic.Operation;
using Logic.LPC;

public class CrossWar : MonoBehaviour
{
    /// <summary>
    /// Tab captions, matched to menuBtns by position; tab 0 is grayed when not in a team and tab 2
    /// during the final match.
    /// </summary>
    private readonly string[] menuBtnName = new string[] { L.CrossWar_16, L.CrossWar_17, L.CrossWar_18 };

    public List<GameObject> menuBtns;
    /// <summary>
    /// Must line up with menuBtns, because MenuClicked shows panels[i] for the button at position
    /// i.
    /// </summary>
    public List<GameObject> panels;
    public GameObject crossFightingPanel;
    private ScrollInfoPanel infoPanel;

    /// <summary>
    /// Static, so the last tab survives a new instance; -1 means no tab is shown yet.
    /// </summary>
    public static int selectIndex = 0;
    public static bool isFighting = false;
    public static bool inTeam = false;

    public static CrossWar singleton;

    public UILabel timeLabel;

    public Texture returnTex;
    public Texture chatTex;

    public bool isChat = true;

    /// <summary>
    /// Cached player level, refreshed by the "level" trigger registered in Awake and used to pick
    /// the safe final stage.
    /// </summary>
    static int level = 0;

    /// <summary>
    /// The final-round stage the countdown follows; it is filled lazily from the player's safe
    /// level stage and reset in OnDestroy.
    /// </summary>
    public static string curSelectedFinalLvlStage = string.Empty;
    
    void Awake()
    {
        Scheduler.Call(delegate()
        {
            singleton = this;
            level = ME.user.QueryAttrib("level");
            InitMenuBtn();
            CmdCrossGetBonusInfo.Go();
            var go = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
            var obj = GameObjectLoader.InstantiateLayer(go, transform);
            infoPanel = obj.GetComponent<ScrollInfoPanel>();
            infoPanel.scrollText.maxWidth = 600;

            ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new string[] { "level" }, new Task(delegate(object para, object[] list)
            {
                level = ME.user.QueryAttrib("level");
            }));
            // Tab 0 is grayed outside a team, so falling back to tab 1 avoids opening on a tab
            // that MenuClicked would refuse.
            if (!inTeam && selectIndex == 0)
            {
                selectIndex = 1;
            }

            int index = selectIndex;
            // Set to -1 first so MenuClicked neither returns early on the same index nor hides a
            // panel that was never shown.
            selectIndex = -1;
            MenuClicked(menuBtns[index]);

            if (isFighting)
            {
                crossFightingPanel.SetActive(true);
            }
            ClearButtons();

            // A fight-detail message switches the screen to the fighting panel via ShowCrossFight.
            MsgM.RegisterDoneHook("MSG_CROSS_FIGHTING_DETAIL", gameObject.GetInstanceID().ToString(), ShowCrossFight);
            ChatRoomM.eventNewChat += OnNewChat;
        });
    }

    void OnNewChat(LPCValue msg)
    {
        // Chat refreshes are skipped while the fighting panel is visible or chat mode is off.
        if (isChat && !crossFightingPanel.activeInHierarchy)
            ShowInfo(ChatUIM.chatMsg);
    }

    void Update ()
    {
        if (timeLabel != null)
        {
            timeLabel.text = "[ffc75a]" + GetTimeDesc();
        }
    }

    public static string GetTimeDesc()
    {
        
        var stage = CrossWarM.GetCrossStage();
        if (stage == "group_prepare")
        {
            return L.CrossWar_1 + GetTimeDesc(CrossWarM.GetCrossStageTime(CrossWarM.GetMyTeamGroup()) - Communicate.ServerTime);
        }
        if (CrossWarM.IsGroupStage(stage))
        {
            LPCMapping team = CrossWarM.GetMyTeamData();
            if (team == null)
                return string.Empty;
            string type = team["type"].AsString;
            string group = team["group"].AsString;
            // A countdown is only reported while the player's own group is current or still ahead
            // (by its position in GroupStep) and its play isn't finished. Otherwise the text shows
            // the weekday and HH：mm of final_prepare.
            if (!CrossWarM.IsCrossGroupFinished(type, group) && CrossWarM.GroupStep.IndexOf(CrossWarM.GetMyTeamGroup()) >= CrossWarM.GroupStep.IndexOf(stage))
            {
                // When the player's own group is playing now, "rest" counts down to the round's
                // timeout and "gaming" shows a plain text. Any other round stage falls through to
                // the empty result.
                if (stage == CrossWarM.GetMyTeamGroup())
                {
                    if (CrossWarM.GetRoundStage(type) == "rest")
                    {
                        LPCValue info = CrossWarM.GetFinalRoundStage(type);
                        if (info == null)
                        {
                            return string.Empty;
                        }
                        int timeout = info.AsMapping["timeout"].AsInt;
                        return L.CrossWar_2 + GetTimeDesc(timeout - Communicate.ServerTime);
                    }
                    if (CrossWarM.GetRoundStage(type) == "gaming")
                    {
                        return L.CrossWar_3;
                    }
                    
                }
                else
                    return L.CrossWar_1 + GetTimeDesc(CrossWarM.GetCrossStageTime(CrossWarM.GetMyTeamGroup()) - Communicate.ServerTime);
            }
            else
            {
                System.DateTime time = GameUtil.GetServerTime(CrossWarM.GetCrossStageTime("final_prepare"));
                return string.Format(L.CrossWar_11, GameUtil.GetWeekStr(CrossWarM.GetCrossStageTime("final_prepare")), time.ToString("HH：mm"));
            }
            
        }
        else
        {
            // Outside group stages only final_prepare and final produce text; any other stage
            // returns an empty string.
            if (stage == "final_prepare")
            {
              return L.CrossWar_12 + GetTimeDesc(CrossWarM.GetCrossStageTime("final") - Communicate.ServerTime);
            }
            if (stage == "final")
            {
                var curSafeStage = CrossWarM.GetSafeLevelStage(level);
                if (string.IsNullOrEmpty(curSelectedFinalLvlStage))
                    curSelectedFinalLvlStage = curSafeStage;
                
                //正在休息

                if (CrossWarM.GetRoundStage(curSelectedFinalLvlStage) == "rest")
                {

                    // During a rest with no team at position 1 of the selected stage, the text
                    // counts down to the round's timeout. Once teams are set, it shows the waiting
                    // text instead.
                    if (CrossWarM.GetFinalTeam(curSelectedFinalLvlStage, 1).Count == 0)
                    {
                        LPCValue info = CrossWarM.GetFinalRoundStage(curSelectedFinalLvlStage);
                        if (info == null)
                        {
                            return string.Empty;
                        }
                            
                        int timeout = info.AsMapping["timeout"].AsInt;
                        return L.CrossWar_13 + GetTimeDesc(timeout - Communicate.ServerTime);
                    }
                    
                    return L.CrossWar_14;//等待对战的开始
                    
                }
                //战斗
                if (CrossWarM.GetRoundStage(curSelectedFinalLvlStage) == "gaming")
                {
                    return L.CrossWar_15;
                }
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Formats seconds as HH：MM：SS with full-width colons; for example, 3725 gives 01：02：05. Hours
    /// are not wrapped at 24, so 90000 gives 25：00：00, and zero or a negative value gives all
    /// zeros.
    /// </summary>
    private static string GetTimeDesc(int t)
    {
        if (t <= 0)
            return "00：00：00";
        return string.Format("{0}：{1}：{2}", (t / 3600).ToString("D2"), (t % 3600 / 60).ToString("D2"), (t % 3600 % 60).ToString("D2"));
    }

    void ShowCrossFight(string cmd, LPCValue para)
    {
        // InitMenuBtn runs again so the tab gray states match the latest team and final-match
        // state.
        isFighting = true;
        crossFightingPanel.SetActive(true);
        InitMenuBtn();
    }

    void OnDestroy()
    {
        // Clears the static final stage so the next screen starts again from the player's safe
        // stage.
        curSelectedFinalLvlStage = string.Empty;

        MsgM.RemoveDoneHook("MSG_CROSS_FIGHTING_DETAIL", gameObject.GetInstanceID().ToString());
        ChatRoomM.eventNewChat -= OnNewChat;
        if (ME.isInGame)
        {
            ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
        }
    }

    public ScrollInfoPanel InfoPanel
    {
        get { return infoPanel; }
    }

    void InitMenuBtn()
    {
        foreach (GameObject item in menuBtns)
        {
            item.GetComponent<CButton>().ClickHandler += MenuClicked;
            item.GetComponentInChildren<UILabel>().text = menuBtnName[menuBtns.IndexOf(item)];
        }

        if (!inTeam)
        {
            GrayCtr.StartGray(menuBtns[0]);
        }
        else
        {
            GrayCtr.StopGray(menuBtns[0]);
        }
        if (CrossWarM.IsFinalMatch())
        {
            GrayCtr.StartGray(menuBtns[2]);
        }
        else
        {
            GrayCtr.StopGray(menuBtns[2]);
        }
    }

    void MenuClicked(GameObject sender)
    {
        // Clicks on the current tab or on a grayed one are ignored.
        if (selectIndex == menuBtns.IndexOf(sender) || GrayCtr.IsGray(sender))
            return;
        if (selectIndex >= 0)
        {
            panels[selectIndex].SetActive(false);
            // Each tab button has a "Selected" child that marks the active tab.
            U3DUtil.FindChild(menuBtns[selectIndex], "Selected").SetActive(false);
        }
        selectIndex = menuBtns.IndexOf(sender);
        U3DUtil.FindChild(menuBtns[selectIndex], "Selected").SetActive(true);
        panels[selectIndex].SetActive(true);
    }
    
    public void ClearButtons()
    {
        infoPanel.ClearButton();
        infoPanel.AddButton(returnTex, delegate(int index)
            {
                // The return button sets cross_war_panel to 1 on the user, then asks the server to
                // close the cross-war scene.
                ME.user.Set("cross_war_panel", LPCValueFactory.Create(1));
                CmdCrossCloseScene.Go();
            });
        
        // Reads the live level rather than the cached one, so the chat button appears only if the
        // level is 20 or more when ClearButtons runs.
        if (ME.user.QueryAttrib("level") >= 20)
        {
            infoPanel.AddButton(chatTex, delegate(int index)
                {
                    isChat = true;
                    ShowInfo(ChatUIM.chatMsg);
                    infoPanel.scrollText.ShowLastText();
                    // The dialog's send callback goes through OnSend.
                    TypeChatDialog.ShowChatDialog(L.CHATDIALOG_1,
                         (text, sandType) => { OnSend(text, sandType); });
                    isChat = true;
                    ShowInfo(ChatUIM.chatMsg);
                    infoPanel.scrollText.ShowLastText();

                });
        }
    }

    void OnSend(string text, int sandType)
    {
        text = text.Trim();
        // Removes the literal two-character sequence backslash-n, not real line breaks, then drops
        // messages that end up empty.
        text = text.Replace("\\n", string.Empty);
        if (string.IsNullOrEmpty(text))
        {
            return;
        }
        string reason = ChatUIM.canSay;
        // When ChatUIM.canSay holds a reason, the message is refused and the reason is shown
        // locally. The HideSand send type is the exception and goes through regardless.
        if (!string.IsNullOrEmpty(reason) && sandType != (int)ChatUIM.SandType.HideSand)
        {
            infoPanel.AddString(reason);
            return;
        }
        ChatUIM.Send(text, sandType);
    }
    /// <summary>
    /// Both overloads replace the panel text and scroll to the newest line only while in chat mode.
    /// </summary>
    public void ShowInfo(string msg)
    {
        infoPanel.UpdateText(msg);
        if (isChat)
        {
            infoPanel.scrollText.ShowLastText();
        }
    }

    public void ShowInfo(List<string> msg)
    {
        infoPanel.UpdateText(msg);
        if (isChat)
        {
            infoPanel.scrollText.ShowLastText();
        }
    }
}
