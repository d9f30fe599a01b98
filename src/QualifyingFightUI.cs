/*
 * Builds and runs the qualifying fight screen. ShowInFullScreen loads the screen prefab under the
 * full-screen hard point. Awake, deferred through Scheduler.Call, registers the instance, sets the
 * user's "Qualify" value to 1, attaches a background and an info panel, and starts two coroutines:
 * one fills the pet panel, the other refreshes the countdown and food labels every 500 ms. The
 * menus switch between parallel panels, and selectedIndex decides which panel is visible and which
 * buttons SetButton puts on the info panel. The chat event and the combat bonus hook are added in
 * Awake and removed in OnDestroy, both through the scheduler.
 */
using System.Collections;
using System.Collections.Generic;
using Logic;
using UnityEngine;
using Logic.LPC;
using static Logic.Operation;

public class QualifyingFightUI : MonoBehaviour
{
    /// <summary>
    /// Static, so the pet UI created in _InitPetPanel and every button callback share the panel
    /// that Awake creates.
    /// </summary>
    public static ScrollInfoPanel infoPanel;
    public Texture returnIcon;
    public Texture addIcon;
    public Texture fightIcon;
    public Texture chatIcon;
    public Texture gemIcon;
    public UILabel qLevelLabel;
    public UILabel foodLabel;
    public UILabel timeLabel;
    /// <summary>
    /// Assigned only inside Awake's scheduled block, so ShowInFullScreen sees it only after a
    /// screen's setup has actually run.
    /// </summary>
    public static QualifyingFightUI instance;
    public List<GameObject> menus;
    public List<GameObject> panels;
    /// <summary>
    /// Holds just the reward pet id; it is handed to the gift pet UI once that prefab has
    /// downloaded.
    /// </summary>
    public static List<int> petsID;
    /// <summary>
    /// Starts at 1 so that ShowPanel(menus[0]) in Awake sees a different index, hides panels[1],
    /// shows panels[0] and builds the button set; index 0 is the chat view.
    /// </summary>
    private int selectedIndex = 1;

    static public void ShowInFullScreen()
    {
        // Returns early when a screen already exists, so at most one copy is created through this
        // path once setup has run.
        if (instance != null) return;
        // The download is asynchronous; the prefab is instantiated in the callback and is skipped
        // when the hard point has no game object.
        ResourceCtr.DownLoad("prefabs/Qualifying/ui_QualifyingFightUI", delegate(Object prefab)
        {
            GameObject hardPoint = FullScreenHardPoint.instance.gameObject;
            if (hardPoint == null) return;
            GameObjectLoader.InstantiateLayer(prefab as GameObject, hardPoint.transform);
        }, ResourceCtr.PRIORITY.HIGHT, 300);
    }

    private void Awake()
    {
        Scheduler.Call(delegate()
        {
            instance = this;
            ME.user.Set("Qualify", LPCValueFactory.Create(1));
            GameObject background = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/Background");
            GameObjectLoader.InstantiateLayer(background, transform.FindChild("Panel"));
            GameObject pInfopanel = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
            GameObject infopanel = GameObjectLoader.InstantiateLayer(pInfopanel, transform);
            infoPanel = infopanel.GetComponent<ScrollInfoPanel>();
            infoPanel.AddAttribInfo("gem", gemIcon);
            // Must be filled before the pet panel coroutine's download callback reads it.
            petsID = new List<int> { QualifyingM.rewardPetId };
            Coroutine.DispatchService(_InitPetPanel(), gameObject, null, string.Empty);
            InitMenu();
            // With selectedIndex still 1, this switches to the chat view, builds the full button
            // row and fills the info panel with the current chat messages.
            ShowPanel(menus[0]);
            ChatRoomM.eventNewChat += OnNewChat;
            ChangeQLevel();
            SetJoinBonusLabel();
            // Any running copy is stopped by name first, so only one updater loop drives the
            // labels.
            Coroutine.Stop("_UpdateTimeAndFoodDesc");
            Coroutine.DispatchService(_UpdateTimeAndFoodDesc(), gameObject, null, "_UpdateTimeAndFoodDesc");
            // The hook is keyed by this object's instance id so OnDestroy can remove exactly this
            // registration; each combat bonus message refreshes the remaining-bonus label.
            MsgM.RegisterDoneHook("MSG_QUALIFY_COMBAT_BONUS", gameObject.GetInstanceID().ToString(), (cmd, para) =>
            {
                SetJoinBonusLabel();
            });
        });
    }

    void OnDestroy()
    {
        Scheduler.Call(delegate()
        {
            MsgM.RemoveDoneHook("MSG_QUALIFY_COMBAT_BONUS", gameObject.GetInstanceID().ToString());
            ChatRoomM.eventNewChat -= OnNewChat;
        });
    }

    /// <summary>
    /// Shows how many bonus fights remain out of 5, e.g. FightTimes 2 gives 3; from 5 fights on,
    /// the label object is hidden instead.
    /// </summary>
    public void SetJoinBonusLabel()
    {
        if (QualifyingM.FightTimes < 5)
        {
            U3DUtil.FindChildDeep(gameObject, "JoinBonusLabel").GetComponent<UILabel>().text = string.Format("[b6ff83]" + L.QualifyingFightUI_25, 5 - QualifyingM.FightTimes);
        }
        else
        {
            U3DUtil.FindChildDeep(gameObject, "JoinBonusLabel").SetActive(false);
        }
    }

    public void ChangeQLevel()
    {
        qLevelLabel.text = "[b6ff83]" + QualifyingM.GetUserQLevelStr();
    }


    /// <summary>
    /// The gift pet prefab downloads into panels[1] in the background while the description labels
    /// are set at once from the user's level band: below needLevel, below 11, below 13, below 15,
    /// or higher. For example, level 12 with a lower needLevel uses QualifyingFightUI_21. The bands
    /// are checked in order, so a needLevel above 11 makes the first branch cover the lower bands.
    /// </summary>
    private IEnumerator _InitPetPanel()
    {
        ResourceCtr.DownLoad("prefabs/PetActivityGift/ui_GiftPet", delegate(Object prefab)
        {
            GameObject petUI = GameObjectLoader.InstantiateLayer(prefab as GameObject, panels[1].transform);
            petUI.GetComponent<PetActivityPet>().SetInfopanelAndPets(infoPanel, petsID);
        }, ResourceCtr.PRIORITY.HIGHT, 300);
        int qLevel = QualifyingM.GetUserQLevel();
        if (qLevel < QualifyingM.needLevel)
        {
            U3DUtil.FindChildDeep(panels[1], "petDesc1").GetComponent<UILabel>().text = string.Format(L.QualifyingFightUI_19,QualifyingM.GetUserQLevelStr());
            U3DUtil.FindChildDeep(panels[1], "petDesc2").GetComponent<UILabel>().text = "[b6ff83]" + string.Format(L.QualifyingFightUI_18,QualifyingM.GetQualityNameByLevel(QualifyingM.needLevel));
        }
        else if (qLevel < 11)
        {
            U3DUtil.FindChildDeep(panels[1], "petDesc1").GetComponent<UILabel>().text = string.Format(L.QualifyingFightUI_20, QualifyingM.GetUserQLevelStr());
            U3DUtil.FindChildDeep(panels[1], "petDesc2").GetComponent<UILabel>().text = "[b6ff83]" + L.QualifyingFightUI_6;
        }
        else if (qLevel < 13)
        {
            U3DUtil.FindChildDeep(panels[1], "petDesc1").GetComponent<UILabel>().text = string.Format(L.QualifyingFightUI_21, QualifyingM.GetUserQLevelStr());
            U3DUtil.FindChildDeep(panels[1], "petDesc2").GetComponent<UILabel>().text = "[b6ff83]" + L.QualifyingFightUI_6;
        }
        else if (qLevel < 15)
        {
            U3DUtil.FindChildDeep(panels[1], "petDesc1").GetComponent<UILabel>().text = string.Format(L.QualifyingFightUI_22, QualifyingM.GetUserQLevelStr());
            U3DUtil.FindChildDeep(panels[1], "petDesc2").GetComponent<UILabel>().text = "[b6ff83]" + L.QualifyingFightUI_6;
        }
        else
        {
            U3DUtil.FindChildDeep(panels[1], "petDesc1").GetComponent<UILabel>().text = string.Format(L.QualifyingFightUI_23, QualifyingM.GetUserQLevelStr());
            U3DUtil.FindChildDeep(panels[1], "petDesc2").GetComponent<UILabel>().text = "[b6ff83]" + L.QualifyingFightUI_6;
        }
        // A single yield, so the coroutine finishes one frame after setting the labels.
        yield return null;   
    }

    /// <summary>
    /// Every 500 ms, Round1 and Round2 show the time left until that round's end. End or Rest
    /// clears the label, sends the quit command and ends the loop. Any other step leaves the time
    /// label as it was, but the food label is still updated.
    /// </summary>
    private IEnumerator _UpdateTimeAndFoodDesc()
    {
        while (true)
        {
            if (QualifyingM.GetTimeStep() == QualifyingTimeStep.Round1)
            {
                timeLabel.text = "[ffc75a]" + L.QualifyingFightUI_3 + GameUtil.GetTimeDesc(QualifyingM.round1EndTime - Communicate.ServerTime);
            }
            else if (QualifyingM.GetTimeStep() == QualifyingTimeStep.Round2)
            {
                timeLabel.text = "[ffc75a]" + L.QualifyingFightUI_3 + GameUtil.GetTimeDesc(QualifyingM.round2EndTime - Communicate.ServerTime);
            }
            else if (QualifyingM.GetTimeStep() == QualifyingTimeStep.End || QualifyingM.GetTimeStep() == QualifyingTimeStep.Rest)
            {
                timeLabel.text = string.Empty;
                CmdQualifyQuit.Go();
                yield break;
            }
            foodLabel.text = string.Format("[ffc75a]"+ L.QualifyingFightUI_16, ME.user.Query<int>("qualify/food").ToString());
            yield return new WaitForMSeconds(500);
        }
    }

	/// <summary>
	/// Refreshes the info panel only while the chat view is selected; the panel text comes from
	/// ChatUIM.chatMsg, not from the argument.
	/// </summary>
	private void OnNewChat(LPCValue msg)
	{
        if (selectedIndex == 0)
        {
            ShowInfo(ChatUIM.chatMsg);
        }
	}

    /// <summary>
    /// The text is replaced on every call, but it is scrolled to the newest line only in the chat
    /// view.
    /// </summary>
    public void ShowInfo(List<string>  msg)
    {
        infoPanel.UpdateText(msg);
        if (selectedIndex == 0)
        {
            infoPanel.scrollText.ShowLastText();
        }
    }

    /// <summary>
    /// Rebuilds the buttons from scratch, and the return button always comes first. The pet view
    /// (index 1) stops there; other views also get the food, fight and chat buttons, in that order.
    /// </summary>
    public void SetButton()
    {
        infoPanel.ClearButton();
        infoPanel.AddButton(returnIcon, (int index) =>
        {
            CmdQualifyQuit.Go();
        });

        if (selectedIndex == 1) return;

        infoPanel.AddButton(addIcon, (int index) =>
        {
            // The price depends on the user's qualify/ftimes count and is fixed when the dialog
            // opens.
            int cost = COST.GetQualifyingFoodCost(ME.user.Query<int>("qualify/ftimes")); //加食物
            MenuFactory.ShowBoolDialog(string.Empty, string.Format(L.QualifyingFightUI_9, cost), (GameObject dialog) =>
            {
                // Gems are checked only on confirmation, against the price shown in the dialog.
                if (ME.user.QueryGem() < cost)
                {
                    MenuFactory.ShowRechargeDialog();
                }
                else
                {
                    CmdQualifyBuyFood.Go();
                }
            });
        });

        infoPanel.AddButton(fightIcon, (int index) =>
        {
            // Checks run in this order: the round is closed, the fight cooldown is active, then
            // food below 100 offers a purchase instead of fighting. Only when all pass is the
            // fight command sent.
            if (QualifyingM.GetTimeStep() == QualifyingTimeStep.Rest || QualifyingM.GetTimeStep() == QualifyingTimeStep.End)
            {
                MessageM.ShowMessage(L.QualifyingFightUI_13);
                return;
            }
            
            if (IsCooling())
            {
                MessageM.ShowMessage(L.QualifyingFightUI_10);
                return;
            }

            if (ME.user.Query<int>("qualify/food") < 100)
            {
                int cost = COST.GetQualifyingFoodCost(ME.user.Query<int>("qualify/ftimes"));
                MenuFactory.ShowBoolDialog(L.QualifyingFightUI_12, string.Format(L.QualifyingFightUI_9, cost), (GameObject dialog) =>
                {
                    if (ME.user.QueryGem() < cost)
                    {
                        MenuFactory.ShowRechargeDialog();
                    }
                    else
                    {
                        CmdQualifyBuyFood.Go();
                    }
                });
            }
            else
            {
                CmdQualifyFight.Go();  //开始战斗  
            }
        });

        infoPanel.AddButton(chatIcon, (int index) =>
        {
            TypeChatDialog.ShowChatDialog(L.CHATDIALOG_1, (text, sendType) =>
            {
                OnSend(text, sendType);
            });
        });
    }

    /// <summary>
    /// True while the stored qualify_fight_time is later than the server time.
    /// </summary>
    private bool IsCooling()
    {
        return ME.user.Query<int>("qualify_fight_time") > Communicate.ServerTime;
    }

    /// <summary>
    /// Trims the text, strips the literal two-character sequence backslash-n, and drops text that
    /// is left empty. When ChatUIM.canSay holds text and sendType is not 1, that text is shown
    /// locally and nothing is sent.
    /// </summary>
    private void OnSend(string text, int sendType)
    {
        text = text.Trim();
        text = text.Replace("\\n", string.Empty);
        if (string.IsNullOrEmpty(text))
            return;
        string s = ChatUIM.canSay;
        if (!string.IsNullOrEmpty(s) && sendType != 1)
        {
            infoPanel.AddString(s);
            return;
        }
        ChatUIM.Send(text, sendType);
    }

    /// <summary>
    /// Labels the first two menus, so at least two are expected; every menu's click goes to
    /// ShowPanel with the clicked menu as sender.
    /// </summary>
    private void InitMenu()
    {
        U3DUtil.FindChild(menus[0], "Label").GetComponent<UILabel>().text = L.QualifyingFightUI_1;
        U3DUtil.FindChild(menus[1], "Label").GetComponent<UILabel>().text = L.QualifyingFightUI_2;
        for (int i = 0; i < menus.Count; i++)
        {
            menus[i].GetComponent<CButton>().ClickHandler += ShowPanel;
        }
    }

    /// <summary>
    /// The highlight is updated even when the current menu is clicked again; menus and panels are
    /// treated as parallel lists, matched by IndexOf.
    /// </summary>
    private void ShowPanel(GameObject sender)
    {
        SetMenuSelected(sender);
        if (selectedIndex == menus.IndexOf(sender)) return;
        panels[selectedIndex].SetActive(false);
        selectedIndex = menus.IndexOf(sender);
        panels[selectedIndex].SetActive(true);
        SetButton();
        if (selectedIndex == 0)
        {
            ShowInfo(ChatUIM.chatMsg);
        }
    }

    /// <summary>
    /// Turns on the "选中" child of the given menu and turns it off on every other menu.
    /// </summary>
    private void SetMenuSelected(GameObject menu)
    {
        foreach (GameObject item in menus)
        {
            U3DUtil.FindChild(item, "选中").SetActive(item == menu);
        }
    }
}
