/*
 * Drives the skill screen: it builds an info panel and a background under the child "Panel",
 * reacts to player or pet selection, skill-type tab changes and skill icon clicks, and shows the
 * chosen skill's description with a row of action buttons. PlayerChanged shows either the player's
 * physical, magic or basic panel through SkillTypeChanged, or the pet panel. SkillIconSelect
 * stores selectSkillId and calls ShowSkillInfo and SetSkillLearnEnabled, which rebuild the buttons
 * for the player (learn, degrade) or for a pet (upgrade, refine, forget). Changes to the player's
 * watched fields and completed MSG_DELETE_SKILL messages re-run UpdateSkills. State is shared
 * through selectedRid, selectSkillId, selectPanel, upBtnOb and the static selectedIcon fields of
 * the icon classes.
 */
using System;
using System.Collections.Generic;
using Logic;
using Player = Logic;
using Logic.LPC;

using UnityEngine;

public class SkillPanelController : MonoBehaviour
{
    /// <summary>
    /// Rid of the character whose skills are shown. It stays empty until PlayerChanged runs, and
    /// UpdateSkills does nothing while it is empty.
    /// </summary>
    public string selectedRid = "";
    public SkillTypeSelector skillTypeSelector;
    public PlayerSkillPanel phyicalPanel;
    public PlayerSkillPanel magicPanel;
    public PetSkillPanel petSkillPanel;
    public BaseSkillPanel baseSkillPanel;
    public SkillConfig skillConfig;    

    public Texture returnBtn;
    public Texture upBtn;
    public Texture degradeBtn;
    public Texture upBtn1;
    public Texture refineBtn;
    public Texture forgetBtn;
    public Texture skillPoint;
    public Texture gemIcon;
    public Texture learnBtn;
    public Texture skillBookBtn;
    public Texture evaluateBtn;
    public Texture talentBtn;

    public UITexture basePanelBg;
    
    /// <summary>
    /// The learn button that InitUserSkillBtn adds, which is where the hint effect is attached. It
    /// is passed to EffectHintTool.Destroy whenever the selection changes or the skill cannot be
    /// learned.
    /// </summary>
    private GameObject upBtnOb;
    public ScrollInfoPanel infoPanel;

    /// <summary>
    /// Paired with selectPanel: SkillTypeChanged skips its work only when this type is already
    /// active and a panel is already set.
    /// </summary>
    private SkillPanelType selectType = SkillPanelType.phyical;
    GameObject selectPanel;
    /// <summary>
    /// The value 0 means no skill is selected. UpdateSkills and the pet button handlers return
    /// early on 0.
    /// </summary>
    public int selectSkillId = 0;

    public static SkillPanelController singleton = null;

    private void Awake()
    {
        // All setup runs inside Scheduler.Call. OnDestroy undoes each subscription made here
        // through the same call.
        Scheduler.Call(() =>
        {

            singleton = this;

            GameObject objInfoPanel = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
            GameObject objPanel = GameObjectLoader.InstantiateLayer(objInfoPanel, transform.FindChild("Panel"));
            infoPanel = objPanel.GetComponent<ScrollInfoPanel>();
            GameObject objBg = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/Background");
            GameObjectLoader.InstantiateLayer(objBg, transform.FindChild("Panel"));
            LoadBg();

            skillTypeSelector.skillTypeChange += SkillTypeChanged;

            SkillIcon.skillIconSelect += SkillIconSelect;
            PetSkillIcon.skillIconSelect += SkillIconSelect;
            SkillConfigIcon.skillIconSelect += SkillIconSelect;

            PlayerSelector.singleton.playerSelected += PlayerChanged;


            // The trigger is keyed by this GameObject's instance ID, which is the same key
            // RemoveTriggerField uses in OnDestroy. UpdateSkills runs when any of the three listed
            // fields changes.
            Player.ME.user.dbase.RegisterTriggerField(this.gameObject.GetInstanceID().ToString(), new string[] { "skills", "skill_point", "stac" }, UpdateSkills);

            // After a skill deletion completes, the panel refreshes the same way as for a field
            // change; UpdateSkills ignores its arguments.
            Logic.MsgM.RegisterDoneHook("MSG_DELETE_SKILL", this.gameObject.GetInstanceID().ToString(), (string cmd, LPCValue para) =>
            {
                UpdateSkills(null, null);
            });
        });
    }

    

    private void Start()
    {
        Scheduler.Call(() =>
        {
            // PlayerChanged returns early when the rid equals selectedRid. Because selectedRid
            // starts empty, the first call with a non-empty rid always builds the panel.
            PlayerChanged(PlayerSelector.singleton.selectedRid);
        });
    }

    private void OnDestroy()
    {
        Scheduler.Call(() =>
        {
            skillTypeSelector.skillTypeChange -= SkillTypeChanged;

            SkillIcon.skillIconSelect -= SkillIconSelect;
            PetSkillIcon.skillIconSelect -= SkillIconSelect;
            SkillConfigIcon.skillIconSelect -= SkillIconSelect;

            if (PlayerSelector.singleton != null)
            {
                PlayerSelector.singleton.playerSelected -= PlayerChanged;
            }

            // The trigger is removed only while the game is running, because removing it goes
            // through Player.ME.user.
            if (Logic.ME.isInGame)
            {
                Player.ME.user.dbase.RemoveTriggerField(this.gameObject.GetInstanceID().ToString());
            }

            Logic.MsgM.RemoveDoneHook("MSG_DELETE_SKILL", this.gameObject.GetInstanceID().ToString());
        });
    }

    /// <summary>
    /// Refreshes the description, the buttons and the skill config for the current rid and skill.
    /// When the player has no skill points left, the learn hint is removed.
    /// </summary>
    private void UpdateSkills(object para, params object[] args)
    {
        if (selectedRid == String.Empty || selectSkillId == 0) return;

        ShowSkillInfo(selectedRid, selectSkillId);

        SetSkillLearnEnabled(selectSkillId);

        skillConfig.InitSkillConfig(selectedRid);
        if (Player.ME.user.QueryAttrib("skill_point") == 0 && upBtnOb != null)
        {
            EffectHintTool.Destroy(upBtnOb);
        }

    }

    void LearnBtnClicked(GameObject sender)
    {
        // Learning needs at least one skill point. With zero points a message is shown and no
        // command is sent.
        if (Player.ME.user.QueryAttrib("skill_point") == 0)
        {
            MessageM.ShowMessage(L.SkillPanelController_1);
            return;
        }

        NewBie.RecordNewbieOp("SkillLearn", "skillID:" + selectSkillId);

        Logic.Operation.CmdSkillLearn.Go(selectSkillId, 1);

        SoundPlay.Play("ef_big_prize", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
    }

    /// <summary>
    /// Switches between the player and a pet. Selecting the same rid again does nothing; otherwise
    /// it clears the attributes, hides the current panel and removes the learn hint before
    /// rebuilding.
    /// </summary>
    public void PlayerChanged(string rid)
    {
        if (selectedRid == rid)
        {
            return;
        }
        infoPanel.ClearAttrib();

        selectedRid = rid;

        if (selectPanel != null)
        {
            selectPanel.SetActive(false);
        }

        if (upBtnOb != null)
            EffectHintTool.Destroy(upBtnOb);

        // The player's own rid shows the tab selector. Any other rid is treated as a pet, and the
        // selection left on the other icon kind is cleared.
        if (rid == Player.ME.GetRid())
        {
            if (PetSkillIcon.selectedIcon != null)
            {
                PetSkillIcon.selectedIcon.SetSelected(false);
                PetSkillIcon.selectedIcon = null;
            }

            skillTypeSelector.gameObject.SetActive(true);
            // The basic tab is forced while the newbie step is below 1400 or the level is below
            // 15. For example, a level 14 player who last chose the physical tab lands on basis.
            if (NewBie.Step < 1400 || Player.ME.user.QueryAttrib("level") < 15)
            {
                SkillTypeSelector.selectedType = SkillPanelType.basis;
            }
            SkillTypeChanged(SkillTypeSelector.selectedType);

            infoPanel.AddAttribInfo("skill_point", skillPoint);
        }
        else
        {
            if (SkillIcon.selectedIcon != null)
            {
                SkillIcon.selectedIcon.SetSelected(false);
                SkillIcon.selectedIcon = null;
            }

            // Setting pet here makes selectType differ from any tab type the selector sends, so
            // the next tab choice rebuilds its panel.
            selectType = SkillPanelType.pet;

            skillTypeSelector.gameObject.SetActive(false);
            petSkillPanel.gameObject.SetActive(true);
            petSkillPanel.ShowSkill(rid);

            selectPanel = petSkillPanel.gameObject;

        }
        // The skill config is refreshed for players and pets alike, and any clicked config icon is
        // reset.
        skillConfig.InitSkillConfig(rid);
        if (SkillConfigIcon.selectedIcon != null)
        {
            SkillConfigIcon.selectedIcon.SetClicked(false);
        }

    }

    /// <summary>
    /// Shared handler for SkillIcon, PetSkillIcon and SkillConfigIcon selections. It records the id
    /// even when infoPanel is missing.
    /// </summary>
    public void SkillIconSelect(int id)
    {
        PetSkillPanel.selectRecommend = false;
        selectSkillId = id;

        if (infoPanel == null) return;

        // Resets the static selection of all three icon kinds before showing the new skill.
        ClearSelectStatus();

        ShowSkillInfo(selectedRid, id);

        SetSkillLearnEnabled(id);

        // A positive id also deselects the base skill icon, so only one kind of icon looks
        // selected.
        if (id > 0 && BaseSkillIcon.selectedIcon != null)
        {
            BaseSkillIcon.selectedIcon.SetSelected(false);
        }
    }

    /// <summary>
    /// The selectedIcon fields are static, so clearing them here affects every panel that uses
    /// these icon classes.
    /// </summary>
    private void ClearSelectStatus()
    {
        if (SkillIcon.selectedIcon != null)
        {
            SkillIcon.selectedIcon.SetSelected(false);
            SkillIcon.selectedIcon = null;
        }
        if (PetSkillIcon.selectedIcon != null)
        {
            PetSkillIcon.selectedIcon.SetSelected(false);
            PetSkillIcon.selectedIcon = null;
        }
        if (SkillConfigIcon.selectedIcon != null)
        {
            SkillConfigIcon.selectedIcon.SetClicked(false);
            SkillConfigIcon.selectedIcon = null;
        }
    }

    public void SkillTypeChanged(SkillPanelType type)
    {
        if (selectType == type && selectPanel != null)
        {
            return;
        }
        // When a skill icon was selected, its text is cleared and buttons 1 and 2 are disabled,
        // because that skill belongs to the tab being left.
        if (SkillIcon.selectedIcon != null)
        {
            SkillIcon.selectedIcon.SetSelected(false);
            SkillIcon.selectedIcon = null;
            infoPanel.UpdateText("");
            infoPanel.EnableButton(1, false);
            infoPanel.EnableButton(2, false);
            if (upBtnOb != null)
                EffectHintTool.Destroy(upBtnOb);
        }

        selectType = type;
        // The previous panel is hidden here, so each case only has to activate its own panel. The
        // basis case does not touch the physical or magic panels for this reason.
        if (selectPanel != null)
        {
            selectPanel.SetActive(false);
        }

        // Only the three tab types are handled. Pet panels are shown directly by PlayerChanged.
        switch (selectType)
        {
            case SkillPanelType.phyical:
                selectPanel = phyicalPanel.gameObject;
                phyicalPanel.gameObject.SetActive(true);
                baseSkillPanel.gameObject.SetActive(false);
                phyicalPanel.ShowDefaultSkill();
                break;
            case SkillPanelType.magic:
                selectPanel = magicPanel.gameObject;
                magicPanel.gameObject.SetActive(true);
                baseSkillPanel.gameObject.SetActive(false);
                magicPanel.ShowDefaultSkill();
                break;
            case SkillPanelType.basis:
                selectPanel = baseSkillPanel.gameObject;
                baseSkillPanel.gameObject.SetActive(true);
                baseSkillPanel.ShowDefaultSkill();
                break;
        }
    }

    /// <summary>
    /// Appends each property description after the effect text, separated by commas. For example,
    /// "A" with ["x","y"] gives "A,x,y".
    /// </summary>
    private string GetSkillDesc(Logic.Char ob, int skillId, int level)
    {
        string desc = SkillM.GetSkillEffectDesc(ob, skillId, level);
        string[] propDesc = SkillM.GetPropDescList(ob, skillId);
        foreach (string prop in propDesc)
        {
            desc += "," + prop;
        }
        return desc;
    }

    /// <summary>
    /// Clears the text when the rid does not resolve to a Logic.Char or when skillId is 0 or less.
    /// </summary>
    private void ShowSkillInfo(string rid, int skillId)
    {
        if (infoPanel == null)
        {
            return;
        }

        Logic.Char ob = Rid.FindObjectByRid(rid) as Logic.Char;
        if (ob == null || skillId <= 0)
        {
            infoPanel.UpdateText("");
            return;
        }
        
        infoPanel.UpdateText(SkillM.GetSkillDesc(ob, skillId));
    }

    /// <summary>
    /// An id of 0 or less disables every action button. Otherwise the buttons follow whose skill it
    /// is: the player's or a pet's.
    /// </summary>
    private void SetSkillLearnEnabled(int skillId)
    {
        if (skillId <= 0)
        {
            DisabledButton();
            return;
        }

        if (selectedRid == Player.ME.GetRid())
        {
            ShowUserLearnBtn(skillId);
        }
        else
        {
            ShowPetLearnBtn(skillId);
        }
    }

    /// <summary>
    /// Each button is checked with isExsitButton first, because the player layout has indices 0–2
    /// and the pet layout has 0–3. Index 0, the return button, is left enabled.
    /// </summary>
    public void DisabledButton()
    {
        if (infoPanel.isExsitButton(1)) infoPanel.EnableButton(1, false);
        if (infoPanel.isExsitButton(2)) infoPanel.EnableButton(2, false);
        if (infoPanel.isExsitButton(3)) infoPanel.EnableButton(3, false);
        if (upBtnOb != null) EffectHintTool.Destroy(upBtnOb);
    }

    /// <summary>
    /// Rebuilds the pet buttons. Upgrade (1) is enabled when the level is below the pet maximum and
    /// GetUpgradeSkillItem(level) is positive. Refine (2) depends only on GetRefineSkillItem.
    /// Forget (3) keeps its default state.
    /// </summary>
    private void ShowPetLearnBtn(int skillId)
    {
        if (infoPanel == null)
        {
            return;
        }

        InitPetBtn();
        Logic.Property pet = Rid.FindObjectByRid(selectedRid);
        if (pet == null)
        {
            return;
        }

        int level = pet.GetSkill(skillId);

        if (level < SkillM.GetPetSkillMaxLevel() && SkillM.GetUpgradeSkillItem(level) > 0)
        {
            infoPanel.EnableButton(1, true);
        }
        else
        {
            infoPanel.EnableButton(1, false);
        }

        if (SkillM.GetRefineSkillItem() > 0)
        {
            infoPanel.EnableButton(2, true);
        }
        else
        {
            infoPanel.EnableButton(2, false);
        }
    }

    /// <summary>
    /// Buttons are indexed in the order they are added: 0 return, 1 upgrade, 2 refine (handled by
    /// DegradeBtnClicked), 3 forget, which shows a gem cost.
    /// </summary>
    private void InitPetBtn()
    {
        if (infoPanel == null)
        {
            return;
        }
        infoPanel.ClearButton();
        infoPanel.AddButton(returnBtn, (int index) =>
        {
            FunctionSelect.singleton.ClosePanel(null);
            PlayerSelector.singleton.Hide();
        });
        infoPanel.AddButton(upBtn1, (int index) =>
        {
            // BtnSound is attached on the first click only, and later clicks find it already
            // present.
            if (infoPanel.GetButton(index).GetComponent<BtnSound>() == null)
            {
                infoPanel.GetButton(index).AddComponent<BtnSound>();
            }
            UpBtnClicked();
        });
        infoPanel.AddButton(refineBtn, (int index) => DegradeBtnClicked());
        infoPanel.AddButton(forgetBtn, (int index) => ForgetBtnClicked());
        infoPanel.SetButtonCost(3, COST.PET_FORGET_SKILL_COST, gemIcon);

    }

    void DownBtnClicked(GameObject sender)
    {
        Logic.Operation.CmdSkillDegrade.Go(selectSkillId, 1);
    }

    /// <summary>
    /// Asks for confirmation showing the item name and growth points needed for the current level,
    /// then sends the pet "upgrade" operation.
    /// </summary>
    void UpBtnClicked()
    {
        if (String.IsNullOrEmpty(selectedRid) || selectSkillId == 0)
        {
            return;
        }

        Logic.Char ob = Rid.FindObjectByRid(selectedRid) as Logic.Char;
        int level = ob.GetSkill(selectSkillId);

        string desc = string.Format(L.SkillPanelController_2, "[FFFFFF]", 
            SkillM.GetSkillColor(level), SkillM.GetSkillName(selectSkillId),
            SkillM.GetUpdateSkillItemName(level), PropertyDescM.GetExpendGrowthPoint(level, ob));

        MenuFactory.ShowBoolDialogAltSound("", desc, (GameObject dialog) =>
        {
            Logic.Operation.CmdOperPetSkill.Go("upgrade", selectedRid, selectSkillId);

        }, "ef_btn_016");
    }

    /// <summary>
    /// Forgetting costs gems. If the skill is a key in the pet's "learn_skill_book" mapping, the
    /// dialog adds extra text and a free bag slot is also required.
    /// </summary>
    void ForgetBtnClicked()
    {
        if (String.IsNullOrEmpty(selectedRid) || selectSkillId == 0)
        {
            return;
        }

        Logic.Char ob = Rid.FindObjectByRid(selectedRid) as Logic.Char;

        int level = ob.GetSkill(selectSkillId);

        string forgetMessage = String.Empty;

        LPCValue learnBook = ob.Query("learn_skill_book");
        if (learnBook!= null && learnBook.IsMapping && learnBook.AsMapping.ContainsKey(selectSkillId))
        {
            forgetMessage = L.SkillPanelController_3;
        }

        // The gem check comes first, so a player short of gems sees the recharge dialog even if
        // the bag is full.
        if (Player.ME.user.QueryAttrib("gem") < COST.PET_FORGET_SKILL_COST)
        {
            MenuFactory.ShowRechargeDialog();
            return;
        }

        if (!String.IsNullOrEmpty(forgetMessage) && Player.ME.user.baggage.GetFreePos(1) == String.Empty)
        {
            MessageM.ShowMessage(L.SkillPanelController_4);
            return;
        }

        // The current level is used as an index into SkillM.skillLevelDesc.
        string desc = string.Format(L.SkillPanelController_5, "[df624d]", SkillM.skillLevelDesc[level], SkillM.GetSkillName(selectSkillId), forgetMessage, COST.PET_FORGET_SKILL_COST);
       
        MenuFactory.ShowBoolDialogAltSound(desc, "", (GameObject dialog) =>
        {
            Logic.Operation.CmdOperPetSkill.Go("forget", selectedRid, selectSkillId);
            // The extra sound plays only for book-learned skills, the case where forgetMessage was
            // set.
            if (!String.IsNullOrEmpty(forgetMessage))
            {
                SoundPlay.Play("ef_btn_029", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
            }

        }, "");
    }

    /// <summary>
    /// The refine button sends the "extract" operation. It needs one free container slot on the
    /// player, and the confirmation shows COST.PET_DEGRADE_SKILL_COST.
    /// </summary>
    void DegradeBtnClicked()
    {
        if (String.IsNullOrEmpty(selectedRid) || selectSkillId == 0)
        {
            return;
        }

        string freePos = ContainerM.GetFreePos(Player.ME.user, 1);
        if (String.IsNullOrEmpty(freePos))
        {
            MessageM.ShowMessage(L.SkillPanelController_6);
            return;
        }

        Logic.Char ob = (Rid.FindObjectByRid(selectedRid) as Logic.Char);

        int level = ob.GetSkill(selectSkillId);

        string desc = string.Format(L.SkillPanelController_7, "[FFFFFF]", SkillM.GetSkillColor(level), SkillM.GetSkillName(selectSkillId), COST.PET_DEGRADE_SKILL_COST);

        MenuFactory.ShowBoolDialog("[df624d]" + L.SkillPanelController_8, desc, (GameObject dialog) =>
        {
            Logic.Operation.CmdOperPetSkill.Go("extract", selectedRid, selectSkillId);
        });
    }

    /// <summary>
    /// Learn (1) is enabled when the skill is enabled and below its maximum level, and the hint
    /// effect is attached only if skill points remain. Degrade (2) is off at level 0 and on at
    /// level 2 or above. At level 1 it is off if any learned skill's basic table contains this
    /// skill; for example, skill 100 at level 1 is locked when learned skill 200 lists 100.
    /// </summary>
    public void ShowUserLearnBtn(int skillId)
    {
        InitUserSkillBtn();

        int level = Player.ME.user.GetSkill(skillId);

        int max_level = SkillM.GetSkillMaxLevel(skillId);

        if (SkillM.IsSkillEnable(skillId))
        {
            if (level >= max_level)
            {
                infoPanel.EnableButton(1, false);
                EffectHintTool.Destroy(upBtnOb);
            }
            else
            {
                infoPanel.EnableButton(1, true);
                if (Player.ME.user.QueryAttrib("skill_point") != 0)
                {
                    EffectHintTool.Get(upBtnOb).AttachEffect("EffectPrefabs/ef_ui_008_1", upBtnOb.transform, new Vector3(-162.5f, 49.5f, 0));
                }
            }
        }
        else
        {
            infoPanel.EnableButton(1, false);
            EffectHintTool.Destroy(upBtnOb);
        }

        if (level == 0)
        {
            infoPanel.EnableButton(2, false);
        }
        else if (level == 1)
        {
            infoPanel.EnableButton(2, true);
            LPCMapping skillList = Player.ME.user.skill.GetAllSkills();
            foreach (int skillID in skillList.Keys)
            {
                Dictionary<int, int> list = SkillM.GetBasicSkillTable(skillID);
                if (list.ContainsKey(skillId))
                {
                    infoPanel.EnableButton(2, false);
                    break;
                }
            }
        }
        else
        {
            infoPanel.EnableButton(2, true);
        }
    }

    /// <summary>
    /// Player layout: 0 return, 1 learn (also stored in upBtnOb), 2 degrade.
    /// </summary>
    public void InitUserSkillBtn()
    {
        if (infoPanel == null)
        {
            return;
        }
        infoPanel.ClearButton();
        infoPanel.AddButton(returnBtn, (int index) =>
        {
            FunctionSelect.singleton.ClosePanel(null);
            PlayerSelector.singleton.Hide();
        });
        upBtnOb = infoPanel.AddButton(upBtn, (int index) =>
        {
            if (infoPanel.GetButton(index).GetComponent<BtnSound>() == null)
            {
                infoPanel.GetButton(index).AddComponent<BtnSound>();
            }
            LearnBtnClicked(null);
        });
        infoPanel.AddButton(degradeBtn, (int index) => DownBtnClicked(null));
    }

    void LoadBg()
    {
        if (basePanelBg == null)
        {
            return;
        }
        // The download finishes later, so the callback checks basePanelBg again before assigning
        // the texture.
        ResourceCtr.DownLoad("Textures/Background/skill_bg", (UnityEngine.Object ob) =>
        {
            if (basePanelBg == null)
            {
                return;
            }
            basePanelBg.mainTexture = ob as Texture;
        }, ResourceCtr.PRIORITY.NORMAL);
    }

    /// <summary>
    /// Leaves only the return button at index 0.
    /// </summary>
    public void ClearButton()
    {
        infoPanel.ClearButton();
        infoPanel.AddButton(returnBtn, (int index) =>
        {
            FunctionSelect.singleton.ClosePanel(null);
            PlayerSelector.singleton.Hide(); 
        });
    }

}
