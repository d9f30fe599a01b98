/*
 * Runs the god kingdom screen and its rank and skill pickers. Awake, deferred through
 * Scheduler.Call, starts the music and builds the background and the info panel. It also registers
 * user dbase triggers that redraw the god info, the fire state and the worship cost when those
 * fields change; OnDestroy removes the same triggers and may restore the scene music. ShowDesc
 * rebuilds the info panel's second button and its text for the selected item, and SetButtonStatus
 * grays items according to the god_fire attribute. GodRankDialog, GodRankDialogItem and
 * GodSetSkillItem track their selection in static fields; skill items fall into three tiers by
 * index, and picking a lower tier clears the tiers above it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GodKingdomUI : MonoBehaviour
{
    /// <summary>
    /// These two buttons act as tabs that ShowPanel switches between kingdomPanel and
    /// noteRecordPanel; each may have a child named "Select" that marks the active tab.
    /// </summary>
    public CButton godBtn;
    public CButton noteBtn;
    /// <summary>
    /// WorshipTimeChange compares worshipIcon's name with the texture of button slot 1 to tell
    /// whether that slot currently holds the worship button.
    /// </summary>
    public Texture returnIcon;
    public Texture godFireIcon;
    public Texture challengeIcon;
    public Texture worshipIcon;
    public Texture moneyIcon;
    public Texture gemIcon;

    public UISprite icon;  //神象
    public UITexture iconTx;
    public UISprite frameTx;
    public UILabel godName;
    /// <summary>
    /// ShowIcon also uses godStyle, as text, for the sprite name of the fallback icon when no
    /// portrait resource is found.
    /// </summary>
    public int godStyle;  //神魔样式 0 天族神 1 地族神 2 魔族神
    public string godRank;  //魔神等级
    public UILabel time;
    public UILabel crystal; //能量

    /// <summary>
    /// SetButtonStatus reads items by position (1, 2 and 3), and InitItemLabel pairs each entry
    /// with itemName, so items needs at least four entries and no more than itemName has.
    /// </summary>
    public List<GameObject> items;
    public UISprite iconGodFire;
    public UILabel lbGodFire;

    /// <summary>
    /// LoadImages fills these only when their count matches imageIDs; with any other count every
    /// image is left as it is.
    /// </summary>
    public List<UITexture> loadImages;

    public UIPanel kingdomPanel;
    public UIPanel noteRecordPanel;

    [HideInInspector]
    public ScrollInfoPanel infoPanel;

    List<int> imageIDs = new List<int>() { 31023, 31023, 31024, 31024 };    //从上而下十八魔神王、十八魔神王、十八魔神帝、十八魔神帝
    List<string> itemName = new List<string>() { L.GodKingdomUI_13,L.GodKingdomUI_14,L.GodKingdomUI_15,L.GodKingdomUI_16};

    private GameObject godSelected;
    private GameObject noteSelected;

    /// <summary>
    /// Static, so it outlives one screen instance; GodInfoChange compares it with the new god's rid
    /// to decide whether to announce a change of god.
    /// </summary>
    private static string godRid;
    static public GodKingdomUI singleton;
    /// <summary>
    /// OnDestroy restores the scene music only while this is true; ChallengeGod sets it to false
    /// before Fight, so after a fight starts the music stays stopped.
    /// </summary>
    private bool IsPlayCurrSceneSound = true;

    void Awake()
    {
        // Order inside this callback matters: infoPanel must exist before ShowDesc, and the
        // triggers are registered before the first ShowGodInfo.
        Scheduler.Call(delegate ()
        {
            SoundPlay.Stop();
            // 播放背景音乐
            SoundPlay.Play(SoundPlay.GetSoundFile("god"), true, true, SoundPlay.SoundPlayMode.QUEUE);
            GameObject prefab = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/Background");
            GameObjectLoader.InstantiateLayer(prefab, transform);

            singleton = this;
            LoadImages();
            InitItemLabel();
            // Seeds godRid with the current god, so the first GodInfoChange compares against the
            // god already shown and gives no change hint for it.
            if (godInfo != null && godInfo.AsMapping["rid"] != null)
            {
                godRid = godInfo.AsMapping["rid"].AsString;
            }

            GameObject obj = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
            GameObject panel = GameObjectLoader.InstantiateLayer(obj, this.transform);
            infoPanel = panel.GetComponent<ScrollInfoPanel>();
            infoPanel.AddAttribInfo("money", moneyIcon);
            infoPanel.AddAttribInfo("gem", gemIcon);
            infoPanel.AddButton(returnIcon, delegate (int index)
            {
                // Leaving by the return button asks OnDestroy to restore the current scene's
                // music.
                IsPlayCurrSceneSound = true;
                Destroy(this.gameObject);
            });
            godBtn.ClickHandler += HandleGodBtnClickHandler;
            noteBtn.ClickHandler += HandleNoteBtnClickHandler;

            godSelected = U3DUtil.FindChild(godBtn.gameObject, "Select");
            noteSelected = U3DUtil.FindChild(noteBtn.gameObject, "Select");
            if (godSelected != null)
            {
                godSelected.SetActive(true);
            }

            // Each trigger key is prefixed with this object's instance id; OnDestroy removes
            // exactly these three keys, so a new registration here needs a matching removal there.
            Logic.ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString() + "god_kingdom", new string[] { "user_god_info", "user_god_skill_info", "user_god_power" }, new Task(delegate (object para, object[] list)
            {
                GodInfoChange();
            }));

            Logic.ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString() + "god_fire", new string[] { "god_fire" }, new Task(delegate (object para, object[] list)
            {
                GodFireChange();
            }));

            Logic.ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString() + "worship_times", new string[] { "worship_times" }, new Task(delegate (object para, object[] list)
            {
                WorshipTimeChange();
            }));
            
            ShowGodInfo();

            //奥魔神界引导显示
            if (GodKingdomBtnHint.isShowEffect)
            {
                //挑战魔神
                ShowDesc(0);
            }
            else
            {
                //魔神信息
                ShowDesc(3);
            }
        });
    }

    private void InitItemLabel() 
    {
        // Labels each item with the itemName at the same position.
        for (int i = 0; i < items.Count; i++)
        {
            U3DUtil.GetComponentInChildren<UILabel>(items[i]).text = itemName[i];
        }
    }

    void LoadImages()
    {
        // Each texture is hidden with alpha 0 until its download arrives. The closure captures the
        // per-iteration local image, so each callback fills its own slot. The null check skips
        // images destroyed before the download finishes.
        if (loadImages.Count == imageIDs.Count)
        {
            for (int i = 0; i < imageIDs.Count; i++)
            {
                int imageid = imageIDs[i];
                UITexture image = loadImages[i];
                image.alpha = 0;
                ResourceCtr.DownLoad("Textures/monsterHalfIcon/monsterhalficon_" + imageid.ToString(), delegate (Object ob)
                {
                    if (null == image) return;
                    image.mainTexture = ob as Texture;
                    image.alpha = 1;
                }, ResourceCtr.PRIORITY.NORMAL);
            }
        }
    }

    private void HandleNoteBtnClickHandler(GameObject sender)
    {
        // The record tab hides the kingdom panel, resets the description, clears the selected item
        // and requests the log through CmdGetGodKingdomLog.
        ShowPanel(false);
        ShowDesc(3);
        InitButton();
        Logic.Operation.CmdGetGodKingdomLog.Go();
    }

    private void HandleGodBtnClickHandler(GameObject sender)
    {
        ShowPanel(true);
    }

    void ShowPanel(bool isKingdom)
    {
        // Exactly one of the two panels and one of the two "Select" markers is active at a time.
        kingdomPanel.gameObject.SetActive(isKingdom);
        noteRecordPanel.gameObject.SetActive(!isKingdom);

        if (godSelected != null)
        {
            godSelected.SetActive(isKingdom);
        }

        if (noteSelected != null)
        {
            noteSelected.SetActive(!isKingdom);
        }
    }

    void Start()
    {
        Scheduler.Call(delegate ()
        {
            // Shows the help dialog keyed by this class's type name.
            Coroutine.DispatchService(HelpDialogUI._Show(GetType().ToString(), gameObject));
        });
    }

    void OnDestroy()
    {
        Scheduler.Call(delegate ()
        {
            // Removes the three triggers registered in Awake, using the same instance-id prefix.
            Logic.ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString() + "god_fire");
            Logic.ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString() + "god_kingdom");
            Logic.ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString() + "worship_times");
            SoundPlay.Stop();
            if (IsPlayCurrSceneSound)
            {
                SoundPlay.Play(SoundPlay.GetSoundFile(SceneM.currScene), false, false, SoundPlay.SoundPlayMode.QUEUE);
            }
        });
    }

    /// <summary>
    /// Rebuilds the action button and text for an item index; GodFireChange passes
    /// GodKingdomItem.selectedItem.index. Slot 1 is cleared first, so each call leaves at most one
    /// action button. Case 3 adds no button, which leaves only the return button.
    /// </summary>
    public void ShowDesc(int index)
    {
        if (infoPanel.isExsitButton(1))
        {
            infoPanel.ClearButton(1);
        }
        string descTic = string.Empty;
        switch (index)
        {
            case 0:
                // With god_fire at 0, the fire can be lit for a gem cost. When it is lit and
                // worship is closed, the same button is shown grayed. When worship is open, the
                // worship button takes its place and WorshipTimeChange sets its cost and enabled
                // state.
                if (Logic.ME.user.QueryAttrib("god_fire") == 0)
                {
                    infoPanel.AddButton(godFireIcon, LightGodFire);
                    infoPanel.SetButtonCost(1, ScriptM.Formula<Logic.LPC.LPCValue>("CALC_COST_FOR_LIGHT_GOD_FIRE").AsMapping["cost"].AsInt, gemIcon);
                    descTic = Logic.GodKingdomM.GetGodFireDesc(false);
                }
                else
                {
                    if (!Logic.GodKingdomM.isWorshipOpen) //不开放膜拜
                    {
                        infoPanel.AddButton(godFireIcon, LightGodFire);
                        infoPanel.SetButtonCost(1, ScriptM.Formula<Logic.LPC.LPCValue>("CALC_COST_FOR_LIGHT_GOD_FIRE").AsMapping["cost"].AsInt, gemIcon);
                        GrayCtr.StartGray(infoPanel.GetButton(1));
                        descTic = Logic.GodKingdomM.GetGodFireDesc(true);
                    }
                    else
                    {
                        infoPanel.AddButton(worshipIcon, OnWorshipClick);
                        WorshipTimeChange();
                        descTic = Logic.GodKingdomM.GetWorshipDesc(isMeGod, godInfo);
                    }
                }
                break;
            case 1:
                infoPanel.AddButton(challengeIcon, ChallengeGod);
                // challTimes is read once here, so the free check, the cost and the description
                // all use the same count.
                int times = challTimes;
                if (infoPanel.isExsitButton(1) && times == 0)
                {
                    infoPanel.SetButtonShowFree(1);
                }
                else if (infoPanel.isExsitButton(1) && times > 0 && ScriptM.Formula<Logic.LPC.LPCValue>("CALC_COST_FOR_START_GOD_COMBAT", times + 1) != null)
                {
                    infoPanel.SetButtonCost(1, ScriptM.Formula<Logic.LPC.LPCValue>("CALC_COST_FOR_START_GOD_COMBAT", times + 1).AsMapping["cost"].AsInt, gemIcon);
                }
                // The current god cannot usefully challenge, so the button is grayed for that user
                // and ungrayed otherwise.
                if (isMeGod)
                {
                    GrayCtr.StartGray(infoPanel.GetButton(1));
                }
                else
                {
                    GrayCtr.StopGray(infoPanel.GetButton(1));
                }
                descTic = Logic.GodKingdomM.GetChallengeGodDesc(Logic.ME.GetRid(), times, godInfo);
                break;
            case 2:
                descTic = Logic.GodKingdomM.GetGodDesc(true, godInfo);
                ShowGodKingdomSetSkill();
                break;
            case 3:
                descTic = Logic.GodKingdomM.GetGodDesc(true, godInfo);
                break;
        }
        infoPanel.UpdateText(descTic);
    }

    void LightGodFire(int index)
    {
        // Gems are checked before any confirmation. For example, a cost of 50 with 30 gems opens
        // the recharge dialog and sends nothing.
        int cost = ScriptM.Formula<Logic.LPC.LPCValue>("CALC_COST_FOR_LIGHT_GOD_FIRE").AsMapping["cost"].AsInt;
        if (cost > Logic.ME.user.QueryGem())
        {
            MenuFactory.ShowRechargeDialog();
            return;
        }
        MenuFactory.ShowBoolDialogAltSound("", string.Format(L.GodKingdomUI_2, cost), delegate (GameObject dialog)
        {
            Logic.Operation.CmdLightUserGodFire.Go();
        },"ef_btn_029");
    }

    void OnWorshipClick(int index)
    {
        // The god's level minus the user's level must reach the formula value. For example, god 60
        // and user 50 give 10, which passes a threshold of 5 but fails one of 12.
        if ((godInfo.AsMapping["level"].AsInt - Logic.ME.user.QueryAttrib("level")) < ScriptM.Formula<int>("CALC_WORSHIP_LEVEL_DEFFERENCE"))
        {
            MessageM.ShowMessage(L.GodKingdomUI_12);
            return;
        }
        // The worship cost depends on how many worships are already recorded in worship_times.
        if (ScriptM.Formula<int>("CALC_WORSHIP_COST", Logic.ME.user.QueryAttrib("worship_times")) > Logic.ME.user.QueryGem())
        {
            MenuFactory.ShowRechargeDialog();
            return;
        }
        Logic.Operation.CmdWorship.Go();
    }

    void ChallengeGod(int index)
    {
        // With a count of 0 the challenge starts at once with no cost; otherwise it asks for
        // confirmation of the attempt-times+1 cost, after a gem check.
        int times = challTimes;
        if (times > 0)
        {
            int cost = ScriptM.Formula<Logic.LPC.LPCValue>("CALC_COST_FOR_START_GOD_COMBAT", times + 1).AsMapping["cost"].AsInt;
            if (cost > Logic.ME.user.QueryGem())
            {
                MenuFactory.ShowRechargeDialog();
                return;
            }
            MenuFactory.ShowBoolDialog("", string.Format(L.GodKingdomUI_4, cost), delegate (GameObject dialog)
            {
                IsPlayCurrSceneSound = false;
                Fight();
            });

        }
        else
        {
            IsPlayCurrSceneSound = false;
            Fight();
        }
    }

    void WorshipTimeChange()
    {
        // The worship_times trigger fires whatever is selected, so this guard returns unless slot
        // 1 currently holds the worship button.
        if (infoPanel.GetButtonTextureName(1) != worshipIcon.name) return;
        infoPanel.UpdateText(Logic.GodKingdomM.GetWorshipDesc(isMeGod, godInfo));
        // The button is disabled when worship_times equals 4 or the user is the god; otherwise a
        // formula cost of 0 shows as free.
        if (Logic.ME.user.QueryAttrib("worship_times") == 4 || isMeGod)
        {
            infoPanel.EnableButton(1, false);
        }
        else
        {
            infoPanel.EnableButton(1, true);
            int cost = ScriptM.Formula<int>("CALC_WORSHIP_COST", Logic.ME.user.QueryAttrib("worship_times"));
            if (cost == 0)
            {
                infoPanel.SetButtonShowFree(1);
            }
            else
            {
                infoPanel.SetButtonCost(1, cost, gemIcon);
            }
        }
    }

    void GodInfoChange()
    {
        // rid stays empty when there is no god. The hint appears only when a previous rid is
        // known, the new rid differs, and the new god is not the user, who sees no hint for taking
        // the title.
        string rid = string.Empty;
        if (godInfo != null)
        {
            if (godInfo.AsMapping["rid"] != null)
            {
                rid = godInfo.AsMapping["rid"].AsString;
            }
            if (!string.IsNullOrEmpty(godRid) && godRid != rid && rid != Logic.ME.user.GetRid())  // 开战消失不提示
            {
                if (GodKingdomSetSkill.singleton != null)
                {
                    // A change of god closes the open skill setting UI before the hint is shown.
                    GodKingdomSetSkill.singleton.KillSelf();
                }
                if (singleton != null)
                {
                    GodChangeHint();
                }
            }
        }

        // godRid is updated only after the comparison, so the next change compares against this
        // god.
        godRid = rid;
        ShowGodInfo();
        ShowDesc(3);
        if (GodKingdomSetSkill.singleton != null)
        {
            GodKingdomSetSkill.singleton.UpDateDesc();
        }
    }

    void GodFireChange()
    {
        // Redraws the selected item's text, or the god info (3) when nothing is selected. Then it
        // re-gates the items, because god_fire controls items 1 and 2.
        ShowDesc(GodKingdomItem.selectedItem != null ? GodKingdomItem.selectedItem.index : 3);
        SetButtonStatus();
    }

    void Fight()
    {
        // Marks the user as in a god fight with "GodKingdom_Fight" = 1 before sending the combat
        // command.
        Logic.ME.user.Set("GodKingdom_Fight", Logic.LPC.LPCValueFactory.Create(1));  //记录魔神战斗状态
        Logic.Operation.CmdStartGodCombat.Go();
    }

    void InitButton()
    {
        // Deselects the current GodKingdomItem and clears the static selection, so GodFireChange
        // falls back to index 3.
        if (GodKingdomItem.selectedItem != null)
        {
            GodKingdomItem.selectedItem.Seleted(false);
            GodKingdomItem.selectedItem = null;
        }
    }

    void ShowGodKingdomSetSkill()
    {
        // Opens the skill UI under the object named "Model". A stored skill_id restores that
        // setup; otherwise ShowDesc(0, 0, 0) matches the state of GodSetSkillItem with no tier
        // selected.
        ResourceCtr.DownLoad("prefabs/GodKingdom/GodKingdomSetSkillUI", delegate (Object prefab)
        {
            GameObject model = GameObject.Find("Model");
            GameObject obj = GameObjectLoader.Instantiate(prefab as GameObject, model.transform);
            if (obj != null && obj.GetComponent<GodKingdomSetSkill>() != null)
            {
                Logic.LPC.LPCValue skill_info = Logic.ME.user.Query("user_god_skill_info");
                if (skill_info != null && skill_info.AsMapping["skill_id"] != null && skill_info.AsMapping["skill_id"] != null)
                {
                    int skillId = skill_info.AsMapping["skill_id"].AsInt;
                    obj.GetComponent<GodKingdomSetSkill>().ShowGodSkillSet(skillId);
                }
                else
                {
                    obj.GetComponent<GodKingdomSetSkill>().ShowDesc(0, 0, 0);
                }
            }
        }, ResourceCtr.PRIORITY.HIGHT);
    }

    void ShowIcon(Logic.LPC.LPCValue godInfo)
    {
        // Chooses the portrait in this order: the user's own portrait when the user is the god,
        // then portrait_id as an int above 0 or a string other than "0", and otherwise the sprite
        // named after godStyle.
        string resName = string.Empty;
        if (godInfo != null && godInfo.AsMapping["rid"] != null)
        {
            if (godInfo.AsMapping["rid"].AsString == Logic.ME.GetRid())  // 与个人信息centent一致
            {
                resName = TextureLoader.GetMyPortraitIcon();
            }
            else if (godInfo.AsMapping["portrait_id"] != null)
            {
                if (godInfo.AsMapping["portrait_id"].IsInt && godInfo.AsMapping["portrait_id"].AsInt > 0)
                {
                    resName = TextureLoader.GetPlayerPortraitIcon(godInfo.AsMapping["portrait_id"].AsInt);
                }
                else if (godInfo.AsMapping["portrait_id"].IsString && godInfo.AsMapping["portrait_id"].AsString != "0")
                {
                    resName = TextureLoader.GetPlayerPortraitIcon(godInfo.AsMapping["portrait_id"].AsString);
                }
            }
        }

        if (string.IsNullOrEmpty(resName))
        {
            if (icon != null)
            {
                icon.spriteName = godStyle.ToString();
                icon.gameObject.SetActive(true);
                iconTx.gameObject.SetActive(false);
                frameTx.gameObject.SetActive(false);
            }
        }
        else
        {
            // Once downloaded, the texture and its frame are shown and the fallback sprite is
            // hidden, the reverse of the branch above.
            ResourceCtr.DownLoad(resName, delegate (Object texture)
            {
                if (iconTx != null)
                {
                    iconTx.mainTexture = texture as Texture;
                }
                iconTx.gameObject.SetActive(true);
                frameTx.gameObject.SetActive(true);
                icon.gameObject.SetActive(false);
            }, ResourceCtr.PRIORITY.NORMAL, 300);
        }
    }

    void ShowGodInfo()
    {
        // With no god mapping the labels keep whatever they last showed.
        if (null == godInfo)
        {
            return;
        }
        // A missing rank keeps the previous godRank, and godStyle is set before ShowIcon because
        // the fallback sprite needs it.
        if (godInfo.AsMapping["rank"] != null)
        {
            godRank = godInfo.AsMapping["rank"].AsString;
        }
        if (godInfo.AsMapping["name"] != null)
        {
            godName.text = string.Format(L.GodKingdomUI_5, "[d9d9d9]", godRank, godInfo.AsMapping["name"].AsString);
        }
        if (godInfo.AsMapping["style"] != null)
        {
            godStyle = godInfo.AsMapping["style"].AsInt;
        }
        ShowIcon(godInfo);
        if (godInfo.AsMapping["time"] != null)
        {
            time.text = L.GodKingdomUI_6 + Logic.GodKingdomM.GetBeGodTime(godInfo.AsMapping["time"].AsInt);
        }
        else
        {
            time.text = string.Empty;
        }
        // The RightTop area and the crystal count are shown only to the user who is the god.
        GameObject rightTop = U3DUtil.FindChild(this.gameObject, "RightTop");
        if (rightTop != null)
        {
            rightTop.SetActive(isMeGod);
        }
        if (isMeGod)
        {
            crystal.text = Logic.ME.user.QueryAttrib("user_god_power").ToString();
        }
        SetButtonStatus();
    }

    public static void Show()
    {
        // Instantiates the screen under an object found by name; if that object is absent, nothing
        // is shown.
        ResourceCtr.DownLoad("prefabs/GodKingdom/GodKingdomUI", delegate (Object prefab)
        {
            {
                GameObject o = GameObject.Find("新界面");
                if (o == null)
                {
                    return;
                }
                GameObjectLoader.InstantiateLayer(prefab as GameObject, o.transform);
            }
        }, ResourceCtr.PRIORITY.HIGHT, 300);
    }

    public void SetGodRank(string rank)
    {
        // Sends the rank choice, then writes it into the local godInfo mapping and label directly,
        // but only when the mapping already has a rank field.
        Logic.Operation.CmdChoiceGodRank.Go(rank);
        if (godInfo != null && godInfo.AsMapping["rank"] != null)
        {
            if (godInfo.AsMapping["rank"] != null)
            {
                godInfo.AsMapping["rank"].AsString = rank;
            }
            godRank = rank;
            if (godName != null && godInfo.AsMapping["name"] != null)
            {
                godName.text = string.Format(L.GodKingdomUI_7, "[d9d9d9]", rank, godInfo.AsMapping["name"].AsString);
            }
            ShowDesc(3);
        }
    }

    void SetButtonStatus()
    {
        if (items == null)
        {
            return;
        }
        // Item 3 is grayed on every call. Item 2 (skill setting) is enabled only for the god with
        // god_fire at 1. Item 1 is enabled with god_fire at 1, and is relabeled for worship when
        // worship is open.
        ButtonStatus(false, 3);
        //技能设置
        if (isMeGod && Logic.ME.user.QueryAttrib("god_fire") == 1)
        {
            ButtonStatus(true, 2);
        }
        else
        {
            ButtonStatus(false, 2);
        }
        //魔神火焰
        if (Logic.ME.user.QueryAttrib("god_fire") == 1)
        {
            ButtonStatus(true, 1);
            if (Logic.GodKingdomM.isWorshipOpen)
            {
                iconGodFire.spriteName = "膜拜魔神";
                lbGodFire.text = L.GodKingdomUI_17;
            }
        }
        else
        {
            ButtonStatus(false, 1);
        }
    }

    void ButtonStatus(bool enable, int index)
    {
        // Disabling grays the item and removes its BoxCollider so it can't be clicked; enabling
        // ungrays it and adds a fixed-size collider if none is present.
        if (items[index] == null)
        {
            return;
        }
        if (enable)
        {
            GrayCtr.StopGray(items[index]);
            if (items[index].gameObject.GetComponent<BoxCollider>() == null)
            {
                items[index].gameObject.AddComponent<BoxCollider>().size = new Vector3(106, 106, 1);
            }
        }
        else
        {
            GrayCtr.StartGray(items[index]);
            if (items[index].gameObject.GetComponent<BoxCollider>() != null)
            {
                Destroy(items[index].gameObject.GetComponent<BoxCollider>());
            }
        }
    }

    //点击修改魔神等级
    public static void OpenSelectRankDialog()
    {
        // The rank names come from the user's "style" attribute; GodRankDialog.ShowNames fills
        // labels only for a list of exactly four.
        ResourceCtr.DownLoad("prefabs/GodKingdom/GodRankDialog", delegate (Object prefab)
        {
            GameObject model = GameObject.Find("Model");
            if (model != null)
            {
                GameObject obj = GameObjectLoader.InstantiateLayer(prefab as GameObject, model.transform);
                GodRankDialog task = obj.GetComponent<GodRankDialog>();
                if (task != null)
                {
                    task.ShowNames(Logic.GodKingdomM.GetRanks(Logic.ME.user.QueryAttrib("style")));
                }
            }
        }, ResourceCtr.PRIORITY.HIGHT);
    }

    void GodChangeHint()
    {
        // Without a god name no message is shown; a missing rank is formatted as an empty string.
        if (godInfo == null || godInfo.AsMapping["name"] == null)
        {
            return;
        }
        string rank = string.Empty;
        if (godInfo.AsMapping["rank"] != null)
        {
            rank = godInfo.AsMapping["rank"].AsString;
        }
        MessageM.ShowMessage(string.Format(L.GodKingdomUI_8, rank, godInfo.AsMapping["name"].AsString));
    }

    /// <summary>
    /// 是否为魔神
    /// </summary>
    public static bool isMeGod
    {
        get
        {
            // True only when a god mapping exists and its rid equals the user's rid.
            return godInfo != null
                && godInfo.AsMapping["rid"] != null
                && Logic.ME.user.GetRid() == godInfo.AsMapping["rid"].AsString;
        }
    }

    public static Logic.LPC.LPCValue godInfo
    {
        get
        {
            // Reads user_god_info on each access and returns null unless it is a mapping, so
            // callers must check for null.
            if (Logic.ME.user.Query("user_god_info") != null && Logic.ME.user.Query("user_god_info").IsMapping)
            {
                return Logic.ME.user.Query("user_god_info");
            }
            return null;
        }
    }

    public int challTimes
    {
        get
        {
            // When GameUtil.IsGetReward(lastTime, 5) is false, the stored count is ignored and 0
            // is returned, which makes the next challenge free. Missing data also gives 0.
            Logic.LPC.LPCValue info = Logic.ME.user.Query("god_combat_info");
            if (info != null && info.IsMapping)
            {
                if (info.AsMapping["time"] != null)
                {
                    int lastTime = info.AsMapping["time"].AsInt;
                    if (!Logic.GameUtil.IsGetReward(lastTime, 5))
                    {
                        return 0;
                    }
                }
                if (info.AsMapping["times"] != null)
                {
                    return info.AsMapping["times"].AsInt;
                }
            }
            return 0;
        }
    }

}

/// <summary>
/// Shows a 60-second countdown and the four rank names. Confirming passes the rank at the selected
/// item's index to GodKingdomUI.SetGodRank; the dialog then closes, and it closes by itself when
/// the countdown ends.
/// </summary>
public class GodRankDialog : MonoBehaviour
{
    public UILabel tipOb;
    public CButton confirmButton;
    public List<UILabel> names;
    private List<string> godRanks;
    public GameObject firstSelect;

    void Awake()
    {
        Scheduler.Call(delegate ()
        {
        });
    }

    void Start()
    {
        Scheduler.Call(delegate ()
        {
            // Preselects firstSelect, so a confirm with no click still picks its index.
            confirmButton.ClickHandler += ConfirmClickHandler;
            Coroutine.DispatchService(ShowTip(), gameObject);
            if (firstSelect != null)
            {
                GodRankDialogItem item = firstSelect.GetComponent<GodRankDialogItem>();
                if (item != null)
                {
                    GodRankDialogItem.selectedItem = item;
                    GodRankDialogItem.selectedItem.Seleted(true);
                }
            }
        });
    }

    public void ShowNames(List<string> ranks)
    {
        // The list is stored even when its count isn't 4, but the labels are then left untouched;
        // each name is appended to the label's existing text.
        godRanks = ranks;
        if (ranks == null || ranks.Count != 4)
        {
            return;
        }
        for (int i = 0; i < 4; i++)
        {
            if (names[i] != null)
            {
                names[i].text += ranks[i];
            }
        }
    }

    void ConfirmClickHandler(GameObject button)
    {
        // The rank is applied only if the singleton, the ranks and a selection all exist; the
        // dialog is destroyed either way.
        if (GodKingdomUI.singleton != null && godRanks != null && GodRankDialogItem.selectedItem != null && godRanks[GodRankDialogItem.selectedItem.index] != null)
        {
            GodKingdomUI.singleton.SetGodRank(godRanks[GodRankDialogItem.selectedItem.index]);
        }
        Destroy(gameObject);
    }

    IEnumerator ShowTip()
    {
        // Counts from 60 down to 0, giving 61 label updates with one-second waits, then closes the
        // dialog.
        int time = 60;
        while (time >= 0)
        {
            tipOb.text = string.Format(L.GodRankDialog_1, time);
            time--;
            yield return new WaitForMSeconds(1000);
        }
        Destroy(gameObject);
    }
}

public class GodRankDialogItem : MonoBehaviour
{
    public int index;
    public GameObject selectedOb;
    /// <summary>
    /// Shared by all rank items; selecting one deselects the previous one, while deselecting does
    /// not clear this field.
    /// </summary>
    public static GodRankDialogItem selectedItem;

    void OnClick()
    {
        Seleted(true);
    }

    public void Seleted(bool isSelect)
    {
        if (isSelect)
        {
            if (selectedItem != null && selectedItem != this)
            {
                selectedItem.Seleted(false);
            }
            SoundPlay.Play("ef_btn_001", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
            selectedItem = this;
        }
        selectedOb.SetActive(isSelect);
    }
}

public class GodSetSkillItem : MonoBehaviour
{
    /// <summary>
    /// Tiers by index: below 20 is tier 1, below 30 is tier 2, below 40 is tier 3. Each tier keeps
    /// its own static selection.
    /// </summary>
    public int index;   //天族技能10、19,20、29,30、39

    public GameObject selectedOb;
    public static GodSetSkillItem selecteType1;
    public static GodSetSkillItem selecteType2;
    public static GodSetSkillItem selecteType3;

    void OnClick()
    {
        if (!CanClick())
        {
            return;
        }
        Seleted(true);
    }

    bool CanClick()
    {
        List<GameObject> items = GodKingdomSetSkill.singleton.items;
        if (items != null && items.Count > 0)
        {
            // Tier 3 is blocked while items[2] is gray, and tiers 2 and 3 are blocked while
            // items[1] is gray. For example, index 25 with items[1] gray returns false; Seleted
            // ungrays each gate when the tier below is chosen.
            if ((GrayCtr.IsGray(items[2]) && index >= 30) || (GrayCtr.IsGray(items[1]) && index >= 20))
            {
                return false;
            }
        }
        return true;
    }

    public void Seleted(bool isSelect)
    {
        if (isSelect)
        {
            if (index < 20)
            {
                // Switching tier 1 to a different item clears tiers 2 and 3, and choosing tier 2
                // clears tier 3, so deeper choices always sit on the current lower ones.
                if (selecteType1 != null && selecteType1 != this)
                {
                    selecteType1.Seleted(false);
                    if (selecteType2 != null)
                    {
                        selecteType2.Seleted(false);
                        selecteType2 = null;
                    }
                    if (selecteType3 != null)
                    {
                        selecteType3.Seleted(false);
                        selecteType3 = null;
                    }
                }
                GodKingdomSetSkill.singleton.SwitchIcon(index);
                selecteType1 = this;
                GrayCtr.StopGray(GodKingdomSetSkill.singleton.items[1]);
            }
            else if (index < 30)
            {
                if (selecteType2 != null)
                {
                    selecteType2.Seleted(false);
                    if (selecteType3 != null)
                    {
                        selecteType3.Seleted(false);
                        selecteType3 = null;
                    }
                }
                selecteType2 = this;
                GrayCtr.StopGray(GodKingdomSetSkill.singleton.items[2]);
            }
            else if (index < 40)
            {
                if (selecteType3 != null && selecteType3 != this)
                {
                    selecteType3.Seleted(false);
                }
                selecteType3 = this;
            }
            // Empty tiers are passed as 0; for example, tier 1 at 12 with nothing else gives
            // ShowDesc(12, 0, 0).
            int i1 = (selecteType1 == null) ? 0 : selecteType1.index;
            int i2 = (selecteType2 == null) ? 0 : selecteType2.index;
            int i3 = (selecteType3 == null) ? 0 : selecteType3.index;

            GodKingdomSetSkill.singleton.ShowDesc(i1, i2, i3);
        }
        selectedOb.SetActive(isSelect);
    }
}
