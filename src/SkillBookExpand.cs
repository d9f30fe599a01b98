/*
 * Drives the library-expansion screen: a column of six floor slots (SkillBookFloorItem), four
 * skill-book slots (SkillBookExpandItem) and a shared info panel whose buttons spend gems or skill
 * learn points to expand the selected floor. Awake builds the panel, creates the slots through
 * Init, and picks a default floor from the user's "library_floor" attribute. Selecting a floor
 * calls back into SelectFloorEvent, which refreshes the expand buttons, the floor reward item, the
 * book slots and the description text. Selecting a book calls SelectBookEvent instead. Both item
 * classes reach this screen through the static singleton, and the selected floor is read from
 * SkillBookFloorItem.selectedItem. Changes to "library_floor" and "extend_library_bonus" in the
 * user dbase re-run the same refresh.
 */
using System;
using UnityEngine;
using Logic;
using System.Collections.Generic;


public class SkillBookExpand : MonoBehaviour
{
    public UIGrid bookGrid;
    public GameObject bookItem;

    public UIGrid floorGrid;
    public GameObject floorItem;

    public GameObject rewardItem;

    public Texture returnBtn;
    public Texture learnPointIcon;
    public Texture gemIcon;
    public Texture expandIcon;

    public List<int> imageIds;
    public List<UITexture> bigIcons;
    private List<SkillBookExpandItem> skillItems = new List<SkillBookExpandItem>();
    private List<SkillBookFloorItem> floorItems = new List<SkillBookFloorItem>();

    public static SkillBookExpand singleton;
    [HideInInspector]
    public ScrollInfoPanel infoPanel;

    public int ti;

    /// <summary>
    /// Zero-based index of the selected floor slot, or -1 when none is selected; most methods here
    /// index by it.
    /// </summary>
    private int floorIndex
    {
        get
        {
            if (null == SkillBookFloorItem.selectedItem)
                return -1;

            return SkillBookFloorItem.selectedItem.index;
        }
    }
    /// <summary>
    /// Layer number passed to the cost and description formulas; floor index 0 gives layer 2, index
    /// 3 gives layer 5.
    /// </summary>
    private int actualLayer
    {
        get
        {
            return floorIndex + 2; // include first shop
        }
    }

    private void Awake()
    {
        Scheduler.Call(new Scheduler.SafeCallFunc(() =>
        {
            // Item scripts call back through this static field, so it is set before any slot is
            // created below.
            singleton = this;


            GameObject pre = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
            GameObject go = GameObjectLoader.InstantiateLayer(pre, transform.FindChild("Panel"));
            infoPanel = go.GetComponent<ScrollInfoPanel>();

            // The reward item starts grayed; CtrlRewardItem ungrays it only when the selected
            // floor's bonus can be claimed, and GetLayerReward ignores clicks while it is gray.
            if (null != rewardItem && null != rewardItem.GetComponent<CButton>())
            {
                rewardItem.GetComponent<CButton>().ClickHandler += GetLayerReward;
                GrayCtr.StartGray(rewardItem);
            }

            infoPanel.AddButton(returnBtn, delegate(int index)
            {
                WorldMapControl.Show();
            });

            // The two expand buttons share one icon; the first is treated as the gem button (index
            // 1) and the second as the learn-point button (index 2) by CtrlExpandBtn and
            // UpdateButtonCost.
            infoPanel.AddButton(expandIcon, delegate(int index)
            {
                if (null == infoPanel.GetButton(index).GetComponent<BtnSound>())
                {
                    infoPanel.GetButton(index).AddComponent<BtnSound>();
                }
                ExpandFloor(true);
            });
            infoPanel.AddButton(expandIcon, delegate(int index)
            {
                if (null == infoPanel.GetButton(index).GetComponent<BtnSound>())
                {
                    infoPanel.GetButton(index).AddComponent<BtnSound>();
                }
                ExpandFloor(false);
            });
            // Both expand buttons stay hidden until a floor is selected and CtrlExpandBtn shows
            // them.
            if (infoPanel.isExsitButton(1))
            {
                infoPanel.GetButton(1).SetActive(false);
            }
            if (infoPanel.isExsitButton(2))
            {
                infoPanel.GetButton(2).SetActive(false);
            }

            infoPanel.AddAttribInfo("skill_learn_point", learnPointIcon);
            infoPanel.AddAttribInfo("gem", gemIcon);

            LoadHalf();

            Init();

            // Triggers are keyed by this object's instance ID so OnDestroy can remove both with
            // one call on the same key.
            Logic.ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new[] { "library_floor" }, new Task((object para, object[] list) =>
            {
                // Triggers that fire before any floor is selected are ignored, because the refresh
                // needs a valid floor index.
                if (null != SkillBookFloorItem.selectedItem)
                {
                    UpdateButtonCost(actualLayer);
                    SelectFloorEvent();
                    SkillBookFloorItem.selectedItem.SetData(floorIndex);
                }
            }));

            Logic.ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new[] { "extend_library_bonus" }, new Task((object para, object[] list) =>
            {
                if (null != SkillBookFloorItem.selectedItem)
                {
                    SkillBookFloorItem.selectedItem.SetData(floorIndex);
                }
                // Runs even with no floor selected; CtrlRewardItem then grays the reward.
                CtrlRewardItem();

            }));

            if (null != SkillBookUI.instance)
            {
                Coroutine.DispatchService(HelpDialogUI._Show(this.GetType().ToString(), SkillBookUI.instance.gameObject));
            }
            else
            {
                Coroutine.DispatchService(HelpDialogUI._Show(this.GetType().ToString(), null));
            }
        }));
    }

    private void OnDestroy()
    {
        Scheduler.Call(new Scheduler.SafeCallFunc(() =>
        {
            Logic.ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
        }));
    }

    /// <summary>
    /// Creates four book slots and six floor slots, fills the floor slots, then selects a default
    /// floor. Needs infoPanel to exist already, because selecting a floor updates its buttons and
    /// text.
    /// </summary>
    private void Init()
    {
        for (int i = 0; i < 4; i++)
        {
            GameObject go = GameObjectLoader.InstantiateLayer(bookItem, bookGrid.transform);
            go.SetActive(true);
            go.name = i.ToString();
            skillItems.Add(go.AddComponent<SkillBookExpandItem>());
        }
        bookGrid.Reposition();

        for (int i = 0; i < 6; i++)
        {
            GameObject go = GameObjectLoader.InstantiateLayer(floorItem, floorGrid.transform);
            go.SetActive(true);
            go.name = i.ToString();
            floorItems.Add(go.AddComponent<SkillBookFloorItem>());
        }
        floorGrid.Reposition();

        // At this point usually no floor is selected, so UpdateSkillBooks returns at once and only
        // the floor slots get data.
        UpdateItems();


        var maxLayerIndex = Logic.ME.user.QueryAttrib("library_floor");
        // selectedItem is static, so when it is already set no default is picked here.
        if (null == SkillBookFloorItem.selectedItem)
        {
            if (null != floorItems && floorItems.Count >= maxLayerIndex)
            {
                // The attribute is clamped to the last slot; e.g. "library_floor" 2 selects
                // floorItems[2], and 9 selects floorItems[5]. SetSelected(true) then runs
                // SelectFloorEvent.
                if (maxLayerIndex > 5)
                {
                    maxLayerIndex = 5;
                }
                SkillBookFloorItem.selectedItem = floorItems[maxLayerIndex];
                SkillBookFloorItem.selectedItem.SetSelected(true);
            }
        }
    }

    /// <summary>
    /// Fills each big icon from imageIds at the same position; bigIcons must have at least as many
    /// entries as imageIds. Each texture stays invisible (alpha 0) until its download arrives.
    /// </summary>
    private void LoadHalf()
    {
        if (null != imageIds && imageIds.Count > 0 && null != bigIcons && bigIcons.Count > 0)
        {
            for (int i = 0; i < imageIds.Count; i++)
            {
                int id = imageIds[i];
                UITexture uiTexture = bigIcons[i];
                uiTexture.alpha = 0;

                ResourceCtr.DownLoad("Textures/monsterHalfIcon/monsterhalficon_" + id, delegate(UnityEngine.Object ob)
                {
                    // The callback can arrive after the texture has been destroyed, so it checks
                    // for that first.
                    if (null == uiTexture)
                        return;

                    uiTexture.mainTexture = ob as Texture;
                    uiTexture.alpha = 1;
                }
                , ResourceCtr.PRIORITY.NORMAL, 0);
            }
        }
    }

    /// <summary>
    /// Shows or hides the gem (1) and learn-point (2) expand buttons. They are shown only for a
    /// floor that is not yet expanded. They are enabled only when the previous floor is expanded
    /// (or this is floor 0), the user holds enough of that currency, and the user's level is at
    /// least SkillShopM.needLevel for the floor.
    /// </summary>
    private void CtrlExpandBtn(bool isFloor, bool hasExpand)
    {
        var needLevel = SkillShopM.needLevel[floorIndex];
        if (infoPanel.isExsitButton(1))
        {
            if (isFloor && !hasExpand)
            {
                infoPanel.GetButton(1).SetActive(true);

                var gem = ME.user.QueryGem();
                var needGem = ScriptM.Formula<int>("CALC_GEM_FOR_EXTEND_LIBRARY", new object[] { actualLayer });

                if ((floorIndex - 1 >= 0 && !SkillShopM.HasExpand(floorIndex - 1))
                    || gem < needGem || needLevel > ME.user.QueryAttrib("level"))

                {
                    infoPanel.EnableButton(1, false);
                }
                else
                {
                    infoPanel.EnableButton(1, true);
                }
            }
            else
            {
                infoPanel.GetButton(1).SetActive(false);
            }
        }

        if (infoPanel.isExsitButton(2))
        {
            if (isFloor && !hasExpand)
            {
                infoPanel.GetButton(2).SetActive(true);

                var learnPoint = ME.user.QueryAttrib("skill_learn_point");
                var needLearnPoint = ScriptM.Formula<int>("CALC_LEARNPOINT_FOR_EXTEND_LIBRARY", new object[] { actualLayer });

                if ((floorIndex - 1 >= 0 && !SkillShopM.HasExpand(floorIndex - 1))
                    || learnPoint < needLearnPoint || needLevel > ME.user.QueryAttrib("level"))

                {
                    infoPanel.EnableButton(2, false);
                }
                else
                {
                    infoPanel.EnableButton(2, true);
                }
            }
            else
            {
                infoPanel.GetButton(2).SetActive(false);
            }
        }
    }

    /// <summary>
    /// Ungrays the reward item and attaches its hint effect only when the selected floor is
    /// expanded and its bonus has not been claimed; in every other case it is grayed and the effect
    /// removed.
    /// </summary>
    private void CtrlRewardItem()
    {
        if (null != rewardItem)
        {
            if (null != SkillBookFloorItem.selectedItem)
            {
                if (SkillShopM.HasExpand(floorIndex) && !SkillShopM.HasGetLayerBonus(floorIndex))
                {
                    GrayCtr.StopGray(rewardItem);
                    ShowGetRewardEffect(true);
                }
                else
                {
                    GrayCtr.StartGray(rewardItem);
                    ShowGetRewardEffect(false);
                }
            }
            else
            {
                GrayCtr.StartGray(rewardItem);
                ShowGetRewardEffect(false);
            }
        }
    }

    private void ShowGetRewardEffect(bool isShow)
    {
        if (null != rewardItem)
        {
            if (isShow)
            {
                EffectHintTool.Get(rewardItem).AttachEffect("EffectPrefabs/ep_ef_ui_008_2",
                    rewardItem.transform, new Vector3(10, 1, 1), new Vector3(0.9f, 0.9f, 1));
            }
            else
            {
                EffectHintTool.Get(rewardItem).DetachEffect();
            }
        }
    }

    /// <summary>
    /// Full refresh for the selected floor. UpdateSkillBooks must run before the name loop because
    /// it rebuilds the static skillIds list for the current layer.
    /// </summary>
    public void SelectFloorEvent()
    {
        CtrlExpandBtn(true, SkillShopM.HasExpand(floorIndex));
        CtrlRewardItem();

        UpdateButtonCost(actualLayer);
        UpdateSkillBooks();

        var index = floorIndex;
        var needLearnPoint = ScriptM.Formula<int>("CALC_LEARNPOINT_FOR_EXTEND_LIBRARY", new object[] { actualLayer });
        var needGem = ScriptM.Formula<int>("CALC_GEM_FOR_EXTEND_LIBRARY", new object[] { actualLayer });
        var skillNames = string.Empty;
        if (null != skillIds)
        {
            foreach (var skillid in skillIds)
            {
                var skill = SkillM.GetSkillInfo(skillid);
                if (skill != null) 
                {
                    if (string.IsNullOrEmpty(skillNames))
                    {
                        skillNames = skill.Query("name", string.Empty);
                    }
                    else
                    {
                        // Names are joined with the "、" separator, e.g. two books give "A、B",
                        // skipping ids that SkillM cannot resolve.
                        skillNames += "、" + skill.Query("name", string.Empty);
                    }
                }
            }
        }

        // Expansion is offered only when SkillShopM.CanExpand allows the floor and the floor
        // before it is expanded; floor 0 has no predecessor to check.
        var canExpand = false;
        if (SkillShopM.CanExpand(index))
        {
            if (index - 1 < 0 || SkillShopM.HasExpand(index - 1))
            {
                canExpand = true;
            }
        }
        // The formula receives a one-based floor number (index + 1) along with both costs and the
        // joined skill names.
        var desc = ScriptM.Formula<string>("CALC_LIBRARY_LAYER_DESC", new object[] { canExpand, SkillShopM.HasExpand(index), index + 1, needGem, needLearnPoint, skillNames });
        infoPanel.UpdateText(desc);
    }

    /// <summary>
    /// Skill ids of the books on the selected floor, rebuilt by each UpdateSkillBooks call that
    /// gets past its floorIndex check.
    /// </summary>
    private static List<int> skillIds = null;
    /// <summary>
    /// Called by a book slot when it is selected or deselected. An id of 0 marks an empty slot and
    /// is ignored. Otherwise both expand buttons are hidden and the text describes the book with a
    /// fixed level of 3.
    /// </summary>
    public void SelectBookEvent(int skillId)
    {
        if (skillId == 0)
            return;

        CtrlExpandBtn(false, false);
        var SkillBookColor = 54507;
        var attrs = new Logic.Dbase();
        attrs.Set("skill_id", skillId);
        attrs.Set("skill_level", 3);
        infoPanel.UpdateText(PropertyDescM.GetSkillBookDesc(SkillBookColor, attrs, false, false));

    }

    /// <summary>
    /// Takes a layer number (as actualLayer gives), not a floor index, and writes the formula costs
    /// onto whichever expand buttons exist.
    /// </summary>
    public void UpdateButtonCost(int index)
    {
        var needLearnPoint = ScriptM.Formula<int>("CALC_LEARNPOINT_FOR_EXTEND_LIBRARY", new object[] { index });
        var needGem = ScriptM.Formula<int>("CALC_GEM_FOR_EXTEND_LIBRARY", new object[] { index });

        if (infoPanel.isExsitButton(2))
        {
            infoPanel.SetButtonCost(2, needLearnPoint, learnPointIcon);
        }
        if (infoPanel.isExsitButton(1))
        {
            infoPanel.SetButtonCost(1, needGem, gemIcon);
        }
    }

    private void UpdateItems()
    {
        UpdateSkillBooks();

        for (int i = 0; i < 6; i++)
        {
            floorItems[i].SetData(i);
        }
    }

    /// <summary>
    /// Finds the config rows whose "floor" + 1 equals the current layer and loads their skill ids
    /// into the book slots. For floor index 1, the layer is 3 and rows with floor 2 match.
    /// </summary>
    private void UpdateSkillBooks()
    {
        if (floorIndex < 0)
            return;

        var row = GameConfig_ios_skill_books.instance.Values;
        List<IRow> unlockRows = new List<IRow>();
        skillIds = new List<int>();
        if (null != row)
        {
            var layer = actualLayer;
            foreach (var v in row)
            {
                if (v.Query<int>("floor") + 1 == layer)
                {
                    unlockRows.Add(v);
                    skillIds.Add(v.Query<int>("skill_id"));
                }
            }
        }

        if (null == unlockRows)
            return;

        // Only four book slots exist, so a layer with more than four rows leaves the slots
        // unchanged.
        if (unlockRows.Count > 4)
            return;

        for (int i = 0; i < unlockRows.Count; i++)
        {
            IRow rowValues = unlockRows[i];
            skillItems[i].SetData(rowValues.Query<int>("skill_id"));
        }
    }


    /// <summary>
    /// Six localized floor labels indexed by zero-based floor index, also used by
    /// SkillBookFloorItem and SkillBookShopItem.
    /// </summary>
    [HideInInspector]
    public static string[] SkillM_LAYER_NUM = new[]{
        L.SkillBookExpand_14,
        L.SkillBookExpand_15,
        L.SkillBookExpand_16,
        L.SkillBookExpand_17,
        L.SkillBookExpand_18,
        L.SkillBookExpand_19
    };

    /// <summary>
    /// Checks in order: a floor is selected, it is not already expanded, and the previous floor is
    /// expanded. Then the chosen currency must cover the formula cost. Only then is a confirm
    /// dialog shown. Its callback sends the expansion with a one-based floor number and the
    /// currency attribute name.
    /// </summary>
    private void ExpandFloor(bool isGem)
    {
        if (this.floorIndex < 0)
        {
            MessageM.ShowMessage(L.SkillBookExpand_2);
            return;
        }

        if (SkillShopM.HasExpand(floorIndex))
        {
            MessageM.ShowMessage(L.SkillBookExpand_3);
            return;
        }

        if (floorIndex - 1 >= 0 && !SkillShopM.HasExpand(floorIndex - 1))
        {
            MessageM.ShowMessage(string.Format(L.SkillBookExpand_4, SkillM_LAYER_NUM[floorIndex - 1]));
            return;
        }

        if (isGem)
        {
            var gem = ME.user.QueryGem();
            var needGem = ScriptM.Formula<int>("CALC_GEM_FOR_EXTEND_LIBRARY", new object[] { actualLayer });
            if (gem < needGem)
            {
                MessageM.ShowMessage(L.SkillBookExpand_5);
            }
            else
            {
                MenuFactory.ShowBoolDialogAltSound(string.Empty, string.Format(L.SkillBookExpand_6, needGem, SkillM_LAYER_NUM[floorIndex]), (GameObject dialog) =>
                {
                    Logic.Operation.CmdExtendLibrary.Go(floorIndex + 1, "gem");
                }, "ef_btn_029");
                // The sound plays when the dialog opens, not when the expansion is confirmed.
                SoundPlay.Play("ef_btn_026", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
            }
        }
        else
        {
            var tnl = ME.user.QueryAttrib("skill_learn_point");
            var needTnl = ScriptM.Formula<int>("CALC_LEARNPOINT_FOR_EXTEND_LIBRARY", new object[] { actualLayer });
            if (tnl < needTnl)
            {
                MessageM.ShowMessage(L.SkillBookExpand_7);
            }
            else
            {
                MenuFactory.ShowBoolDialogAltSound(string.Empty, string.Format(L.SkillBookExpand_8, needTnl, SkillM_LAYER_NUM[floorIndex]), (GameObject dialog) =>
                {
                    Logic.Operation.CmdExtendLibrary.Go(floorIndex + 1, "skill_learn_point");
                }, "ef_btn_029");
                SoundPlay.Play("ef_btn_026", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
            }
        }

    }

    /// <summary>
    /// Click handler for the reward item. It sends the bonus request for the one-based floor only
    /// when the floor is selected, expanded and its bonus is unclaimed. The screen refreshes later
    /// through the "extend_library_bonus" trigger.
    /// </summary>
    private void GetLayerReward(GameObject sender)
    {
        if (GrayCtr.IsGray(sender))
            return;

        if (null == SkillBookFloorItem.selectedItem)
        {
            MessageM.ShowMessage(L.SkillBookExpand_9);
            return;
        }

        if (SkillShopM.HasGetLayerBonus(floorIndex))
        {
            MessageM.ShowMessage(string.Format(L.SkillBookExpand_10, SkillM_LAYER_NUM[floorIndex]));
            return;
        }

        if (!SkillShopM.HasExpand(floorIndex))
        {
            MessageM.ShowMessage(string.Format(L.SkillBookExpand_11, SkillM_LAYER_NUM[floorIndex]));
            return;
        }

        Logic.Operation.CmdGetExtendLibraryBonus.Go(floorIndex + 1);
        SoundPlay.Play("ef_btn_012", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
    }
}
