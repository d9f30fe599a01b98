/*
 * Runs a totem panel inside the baggage UI. Each child object is named by a key of
 * EquipM.type2pos, and that key maps to a totem position whose level is read from the user's
 * "totem" mapping. Clicking a child stores its position in pos and then assigns selected. That
 * moves focus, adds the upgrade button and rebuilds the info text through SetBonusBtn. Triggers on
 * "totem" and "totem_bonus" are registered in Awake and removed in OnDestroy under matching names;
 * when the data changes they redraw levels and refresh the text and the reward button. Upgrade and
 * reward clicks check locally before sending a command for pos.
 */
using System.Collections.Generic;
using Logic;
using UnityEngine;

public class BaggageTotemContainer : MonoBehaviour
{
    #region member property

    /// <summary>
    /// Totem position of the clicked child, set by the click handler in Awake. It must be assigned
    /// before selected, because the setter reads curLevel, which depends on it.
    /// </summary>
    private string pos = string.Empty;
    /// <summary>
    /// Tick of the last accepted upgrade click, used by BtnUpgradeClick for a 5000-tick cooldown.
    /// OnTotemChanged resets it to 0, so a click right after a level change is not blocked.
    /// </summary>
    private int ti = 0;
    private TotemItemUI _selected;

    /// <summary>
    /// Queried again on every read, so it always reflects the latest "totem" data for pos. It
    /// yields 0 when the mapping is absent or has no entry for pos.
    /// </summary>
    private int curLevel
    {
        get
        {
            Logic.LPC.LPCValue value = ME.user.Query("totem");
            int ret = 0;
            if (value != null && value.IsMapping && value.AsMapping.ContainsKey(pos))
            {
                ret = value.AsMapping[pos].AsInt;
            }
            return ret;
        }
    }

    public TotemItemUI selected
    {
        get { return _selected; }
        // The order matters here. Other containers lose focus and the button icons are hidden
        // first, then the new item is marked and its buttons and text are built. Finally every
        // other child is deselected. Assigning null clears all the marks without building any
        // buttons.
        set
        {
            _selected = value;

            BaggageUI.instance.bc.ItemLostFocus();
            BaggageUI.instance.bec.ItemLostFocus();
            BaggageUI.instance.HideBtnIcons();
            
            if (_selected != null)
            {
                _selected.selected = true;
                this.SetBtnAndDesc();
            }

            foreach (string containerPos in EquipM.type2pos.Keys)
            {
                TotemItemUI child = U3DUtil.FindChild(gameObject, containerPos).GetComponent<TotemItemUI>();
                if (child != _selected)
                {
                    child.selected = false;
                }
            }
        }
    }

    #endregion

    #region override monobehaviour method

    private void Awake()
    {
        // Registration is deferred through Scheduler.Call. The trigger names must match those
        // removed in OnDestroy.
        Scheduler.Call(delegate
        {
            ME.user.dbase.RegisterTriggerField("BaggageTotemContainer",
            new string[] { "totem" }, new Task(OnTotemChanged));
            ME.user.dbase.RegisterTriggerField("BaggageTotemContainertotem_bonus",
            new string[] { "totem_bonus" }, new Task(this.SetBonusBtn));

            foreach (string containerPos in EquipM.type2pos.Keys)
            {
                CButton child = U3DUtil.FindChild(gameObject, containerPos).GetComponent<CButton>();
                child.ClickHandler += (sender) =>
                {
                    // sender.name is a type2pos key, so this converts the child's name into the
                    // totem position before the selection is made.
                    this.pos = EquipM.type2pos[sender.name] as string;
                    this.selected = sender.GetComponent<TotemItemUI>();
                };
            }
        });
    }

    /// <summary>
    /// The upgrade button's callback adds a BtnSound component to that button on the first press
    /// only, then runs the upgrade flow. SetBonusBtn then decides on the reward button and writes
    /// the text.
    /// </summary>
    private void SetBtnAndDesc()
    {
        BaggageUI.instance.info.AddButton(BaggageUI.instance.btUpgrade,
            (index) =>
            {
                if (BaggageUI.instance.info.GetButton(index).GetComponent<BtnSound>() == null)
                {
                    BaggageUI.instance.info.GetButton(index).AddComponent<BtnSound>();
                }
                this.BtnUpgradeClick(null);
            });
        this.SetBonusBtn(null, null);
        
    }
    
    
    /// <summary>
    /// Returns an empty string when the blacksmith is closed or the level is above 90. From level
    /// 10 upward, the text says either that the bonus is reached or which level unlocks it. Below
    /// 10, it previews the level-10 bonus.
    /// </summary>
    private string GetBonusDesc()
    {
        if (!BlackSmithUIM.isOpen ||
            curLevel > 90) 
        {
            return string.Empty;
        }

        Logic.LPC.LPCValue expression = null;

        if (curLevel >= 10)
        {
            expression = ScriptM.Formula<Logic.LPC.LPCValue>("CALC_TOTEM_BONUS_ENABLE", curLevel, ME.user.Query("totem_bonus"), this.pos);
            if (expression != null &&
                expression.IsMapping &&
                expression.AsMapping["level"] != null)
            {
                // If the formula's level is at or below the current level, the bonus is already
                // earned. For example, at level 25 a returned level of 30 instead shows the format
                // text with 30.
                if (expression.AsMapping["level"].AsInt <= curLevel)
                {
                    return L.BaggageTotemContainer_7 + expression.AsMapping["desc"].AsString;
                }
                return string.Format(L.BaggageTotemContainer_8, expression.AsMapping["level"].AsInt) + expression.AsMapping["desc"].AsString;
            }
        }
        else
        {
            expression = ScriptM.Formula<Logic.LPC.LPCValue>("CALC_TOTEM_BONUS_INFO", 10);
            if (expression != null &&
                expression.IsMapping)
            {
                return L.BaggageTotemContainer_9 + expression.AsMapping["desc"].AsString;
            }
        }
        
        return string.Empty;
    }

    /// <summary>
    /// Signature matches the trigger callback, so it can be called from the "totem_bonus" trigger
    /// or directly with nulls. It does nothing until an item is selected.
    /// </summary>
    private void SetBonusBtn(object para, object[] list)
    {
        if (_selected == null)
        {
            return;
        }

        Logic.LPC.LPCValue totemBonus = ME.user.Query("totem_bonus");

        bool isvalid = false;
        Logic.LPC.LPCValue totemExpression = ScriptM.Formula<Logic.LPC.LPCValue>("CALC_TOTEM_BONUS_ENABLE", curLevel, totemBonus, this.pos);
        if (totemExpression != null &&
            totemExpression.IsMapping &&
            totemExpression.AsMapping["level"] != null &&
            totemExpression.AsMapping["level"].AsInt <= curLevel)
        {
            isvalid = true;
        }


        string totemColor = ScriptM.Formula<string>("CALC_BAG_TOTEM_COLOR", curLevel);
        
        // The reward button uses slot 2. The existence check stops a second button and effect
        // being added on repeated refreshes. When the bonus is not claimable, an existing slot-2
        // button is removed.
        if (isvalid)
        {
            // 当前神徽已获得
            if (!BaggageUI.instance.info.isExsitButton(2))    //   2 -- 领取奖励
            {
                GameObject btReward = BaggageUI.instance.info.AddButton(BaggageUI.instance.btReward,
                            (index) => { this.BtnRewardClick(null); });

                if (btReward != null)
                {
                    EffectHintTool effect = EffectHintTool.Get(btReward);

                    effect.AttachEffect("EffectPrefabs/ep_ef_ui_008_1",
                                btReward.transform,
                                new Vector3(-162.5f, 49f, -10f),
                                new Vector3(1f, 1f, 1f));
                }
            }
        }
        else
        {
            if (BaggageUI.instance.info.isExsitButton(2))
            {
                BaggageUI.instance.info.ClearButton(2);
            }
        }

        List<string> strs = PropertyDescM.GetTotemDesc(EquipM.type2pos[_selected.name] as string);
        string bonusDesc = GetBonusDesc();
        string equipName = EquipM.GetEquipNameByPos(EquipM.type2pos[_selected.name] as string);

        // The rank effect is shown as a percentage above 100. For example, if the formula returns
        // 112.5, the text shows "12.5" with one decimal.
        float mul = ScriptM.Formula<float>("CALC_EQUIP_RANK_EFFECT", curLevel) - 100;

        // Level 95 is the cap, since CheckUpgrade refuses upgrades from 95 up. So only the current
        // effect is shown, and the bonus only when it is non-empty.
        if (curLevel == 95)
        {
            if (isvalid && bonusDesc != string.Empty)
            {
                strs.Add(bonusDesc);
        }
        
            strs.Add(string.Format(L.PropertyDescM_4, totemColor, equipName, mul.ToString("f1")));
        }
        else
        {
         
            strs.Add(string.Format(L.PropertyDescM_5, totemColor, equipName, mul.ToString("f1")));
            if (isvalid)
            {
                strs.Add(bonusDesc);
            }

            float nextmul = ScriptM.Formula<float>("CALC_EQUIP_RANK_EFFECT", curLevel + 1) - 100;
            string nextlevel = string.Format(L.PropertyDescM_6, "[8e8e8e]", equipName, nextmul.ToString("f1"), (curLevel + 1).ToString());
        
            // Rounds up to the next multiple of 10 strictly above the current level. For example,
            // 20 gives (2+1)*10 = 30, 23 gives ceil(2.3)*10 = 30, and 0 gives 10.
            int levStage = 0;   // 10级获奖励点
            if (curLevel % 10 == 0)
            {
                levStage = (curLevel / 10 + 1) * 10;
            }
            else
            {
                levStage = (Mathf.CeilToInt(curLevel / 10.0f)) * 10;
            }
            Logic.LPC.LPCValue nextbonus = ScriptM.Formula<Logic.LPC.LPCValue>("CALC_TOTEM_NEXT_BONUS", levStage);
            string nextbonusdesc = "[8e8e8e]" + string.Format(L.BaggageTotemContainer_8, nextbonus.AsMapping["level"].AsInt) + L.CALC_TOTEM_BONUS_INFO_10 + nextbonus.AsMapping["desc"].AsString;

            strs.Add(nextlevel);
            // Near the cap the stage can pass 95. For example, level 91 gives stage 100, so the
            // next-bonus line is built but not added.
            if (levStage <= 95)
            {
                strs.Add(nextbonusdesc);
            }

        }

        // Shown only while the level is below the last threshold in totem2pos. The loop picks the
        // first threshold, in list order, that is greater than curLevel. For example, thresholds
        // {20, 40} with level 25 pick 40. The first threshold also appends the extra _15 text.
        if (BlackSmithUIM.isOpen &&
            curLevel < BlackSmithUIM.totem2pos[BlackSmithUIM.totem2pos.Count - 1])
        {
            string strupgrade = string.Format(L.BaggageTotemContainer_19, EquipM.GetEquipNameByPos((string)EquipM.type2pos[_selected.name]));
            

            for (int i = 0; i < BlackSmithUIM.totem2pos.Count; ++i)
            {
                if (curLevel < BlackSmithUIM.totem2pos[i])
                {
                    if (i == 0)
                        strupgrade += L.BaggageTotemContainer_14 + L.BaggageTotemContainer_15;
                    else
                        strupgrade += L.BaggageTotemContainer_14;

                    strupgrade = "[8e8e8e]" + string.Format(L.BaggageTotemContainer_16, BlackSmithUIM.totem2pos[i])
                                 + strupgrade;
                              
                    strs.Add(strupgrade);
                    break;
                }
            }

        }

        BaggageUI.instance.info.UpdateText(strs);

    }
    
    private void OnDestroy()
    {
        Scheduler.Call(delegate
        {
            ME.user.dbase.RemoveTriggerField("BaggageTotemContainer");
            ME.user.dbase.RemoveTriggerField("BaggageTotemContainertotem_bonus");
        });
    }

    #endregion

    /// <summary>
    /// Clears the highlight on every child but leaves _selected as it is. SwitchToReShow can then
    /// restore the selection.
    /// </summary>
    public void ItemLostFocus()
    {
        foreach (string containerPos in EquipM.type2pos.Keys)
        {
            TotemItemUI child = U3DUtil.FindChild(gameObject, containerPos).GetComponent<TotemItemUI>();
            if (child != null)
            {
                child.selected = false;
            }
        }
    }

    /// <summary>
    /// Assigning _selected to itself reruns the setter's side effects, which rebuild the buttons
    /// and text for the same item.
    /// </summary>
    public void SwitchToReShow()
    {
        BaggageUI.instance.HideBtnIcons();
        if (_selected != null)
        {
            selected = _selected;
        }
    }

    /// <summary>
    /// Skipped while the panel is inactive. A child whose position is missing from the "totem"
    /// mapping is hidden; every other child shows its stored level.
    /// </summary>
    public void Redraw()
    {
        if (gameObject == null ||
            !gameObject.activeInHierarchy)
        {
            return;
        }

        Logic.LPC.LPCValue value = ME.user.Query("totem");
        foreach (string containerPos in EquipM.type2pos.Keys)
        {
            TotemItemUI child = U3DUtil.FindChild(gameObject, containerPos).GetComponent<TotemItemUI>();
            if (value == null ||
                !value.IsMapping ||
                !value.AsMapping.ContainsKey(EquipM.type2pos[containerPos] as string))
            {
                child.gameObject.SetActive(false);
                continue;
            }
            child.SetLevel(value.AsMapping[EquipM.type2pos[containerPos] as string].AsInt);
        }
    }

    #region private method

    /// <summary>
    /// After the redraw, the text is first updated with the description and bonus. SetBonusBtn then
    /// rebuilds the full text and calls UpdateText again, so its text is the one left showing.
    /// </summary>
    private void OnTotemChanged(object para, object[] list)
    {
        ti = 0;
        Redraw();

        if (_selected == null)
        {
            return;
        }

        if (BaggageUI.instance != null)
        {
            List<string> strs = PropertyDescM.GetTotemDesc(EquipM.type2pos[_selected.name] as string);
            string bonusDesc = this.GetBonusDesc();
            if (!string.IsNullOrEmpty(bonusDesc))
            {
                strs.Add(bonusDesc);
            }
            BaggageUI.instance.info.UpdateText(strs);
        }
        this.SetBonusBtn(null, null);

        // When the new level exactly equals a threshold in totem2pos, a dialog and a sound mark
        // the unlock. The first threshold's dialog shows two icons and later thresholds show one.
        if(BlackSmithUIM.isOpen &&
            curLevel <= BlackSmithUIM.totem2pos[BlackSmithUIM.totem2pos.Count - 1])
        {
            string strupgrade = EquipM.GetEquipNameByPos((string)EquipM.type2pos[_selected.name]);
            for (int i = 0; i < BlackSmithUIM.totem2pos.Count; ++i)
            {
                if (curLevel == BlackSmithUIM.totem2pos[i])
                {
                    if (i == 0)
                        App.alart.ShowIconDialog(L.BaggageTotemContainer_17, string.Format(L.BaggageTotemContainer_18, strupgrade), new string[] { "Textures/BlackSmith/FM", "Textures/BlackSmith/SF" });
                    else
                        App.alart.ShowIconDialog(L.BaggageTotemContainer_17, string.Format(L.BaggageTotemContainer_18, strupgrade), new string[] { "Textures/BlackSmith/FM" });

                    SoundPlay.Play("ef_big_prize", false, false);
                    break;
                }

            }
        }
    }

    /// <summary>
    /// Both the pos parameter and the local curLevel shadow the members, so this works for any
    /// position. The checks run in order: level cap, money, chips, then the master level. Each
    /// failure shows its own dialog and returns false. A cost key missing from the formula's result
    /// counts as 0.
    /// </summary>
    public bool CheckUpgrade(string pos)
    {
        string equipName = EquipM.GetEquipNameByPos(pos);
        Logic.LPC.LPCValue value = ME.user.Query("totem");
        int curLevel = 0;
        if (value != null && 
            value.IsMapping &&
            value.AsMapping.ContainsKey(pos))
        {
            curLevel = value.AsMapping[pos].AsInt;
        }

        if (curLevel >= 95)
        {
            App.alart.Show(string.Format(L.BaggageTotemContainer_1, equipName));
            return false;
        }

        int money = 0;
        int chip = 0;

        Logic.LPC.LPCValue newLvUp = ScriptM.Formula<Logic.LPC.LPCValue>("CALC_TOTEM_UPGRADE_COST", Rid.FindObjectByRid(ME.user.GetRid()), pos, curLevel + 1);
        if (newLvUp != null && newLvUp.IsMapping)
        {
            if (newLvUp.AsMapping.ContainsKey("money"))
            {
                money = newLvUp.AsMapping["money"].AsInt;
            }
            if (newLvUp.AsMapping.ContainsKey("chip"))
            {
                chip = newLvUp.AsMapping["chip"].AsInt;
            }
        }

        if (ME.user.Query<int>("money") < money)
        {
            MenuFactory.ShowMoneyExcDialog(L.BaggageTotemContainer_2);
            return false;
        }

        if (ME.user.Query<int>("totem_chip") < chip)
        {
            MenuFactory.ShowBoolDialog(L.BaggageTotemContainer_4, L.BaggageTotemContainer_5, (dialog) =>
            {
            });
            return false;    
        }

        int masterlev = Rid.FindObjectByRid(ME.user.GetRid()).Query<int>("level");
        // A totem cannot go above the master's level. For example, a totem at 40 with a master at
        // level 40 is refused.
        if (curLevel == masterlev)
        {
            App.alart.Show(string.Format(L.BaggageTotemContainer_6, equipName));
            return false;
        }
        return true;
    }

    private void BtnUpgradeClick(GameObject sender)
    {
        // ti is set before CheckUpgrade runs, so a refused attempt also starts the cooldown.
        if (GameUtil.Tick - ti < 5000)
        {
            return;
        }
        ti = GameUtil.Tick;

        if (CheckUpgrade(this.pos))
        {
            Logic.Operation.CmdUpgradeTotem.Go(ME.GetRid(), this.pos);
            SoundPlay.Play("ef_btn_025", false, false);
        }
        else
        {
            SoundPlay.Play("ef_btn_026", false, false);
        }
    }

    private void BtnRewardClick(GameObject sender)
    {
        if (CheckBonus(this.pos))
        {
            Logic.Operation.CmdGetTotemBonus.Go(ME.GetRid(), this.pos);
        }
    }

    private bool CheckBonus(string pos)
    {
        // 检查是否满足领取奖励条件
        return true;
    }

    #endregion

    #region static method

    /// <summary>
    /// Uses the same lookup as curLevel, but for any given position, and returns 0 when no level is
    /// stored.
    /// </summary>
    public static int GetLevByEquipPos(string pos)
    {
        Logic.LPC.LPCValue value = ME.user.Query("totem");
        int ret = 0;
        if (value != null &&
            value.IsMapping &&
            value.AsMapping.ContainsKey(pos))
        {
            ret = value.AsMapping[pos].AsInt;
        }
        return ret;
    }

    #endregion
}
