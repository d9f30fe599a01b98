/*
 * Runs the pet evaluation screen on top of the shared PetStore pet list: the player picks a pet,
 * sees how its stats and skill levels measure against the next evaluation rank's requirements, and
 * spends oracle friendliness to raise that rank. While the favourable event runs, a friendliness
 * shortfall can be covered with gems. Two side buttons buy friendliness: a visit, allowed only
 * while visit_time is zero, and a capped number of gifts, whose costs and limits switch between
 * normal and favourable rules. InitOnAwake builds the info panel before anything reads infoPanel,
 * and redraws come from dbase trigger fields, a server condition hook and a per-frame poll of the
 * favourable state.
 */
using Logic;
using Logic.LPC;
using System.Collections.Generic;
using UnityEngine;

public class PetEvaluation : PetStore
{
    public Texture evaluationIcon;
    public Texture friendlyIcon;
    public Texture gemIcon;
    public Texture moneyIcon;
    public GameObject favourableHint;
    /// <summary>
    /// Last favourable state seen by Update; it starts false, so an event already running at open
    /// is picked up on the first frame.
    /// </summary>
    bool lastFavState = false;
    public GameObject seeBtn;
    public GameObject giftBtn;
    /// <summary>
    /// Pet half-body portrait.
    /// </summary>
    public UITexture halfIcon;//宠物半身图
    /// <summary>
    /// Suffix of the portrait texture path that LoadHalfIcon downloads.
    /// </summary>
    public string halftId;//half icon id
    public PetSacrificeItem geter;
    public UILabel petName;
    public UILabel requestDesc;
    /// <summary>
    /// True from InitOnAwake until ClearOnDestroy, so other code can tell whether this screen is
    /// open.
    /// </summary>
    public static bool isPetEvaluation;

    /// <summary>
    /// Resolves the selected pet from selectedRid on every read, so it follows selection changes
    /// and is null while nothing is selected.
    /// </summary>
    Logic.Monster pet
    {
        get
        {
            if (!string.IsNullOrEmpty(selectedRid))
            {
                return Rid.FindObjectByRid(selectedRid) as Logic.Monster;
            }
            return null;
        }
    }

    /// <summary>
    /// Current evaluation rank of the selected pet, or 0 when no pet is selected or the field is
    /// absent.
    /// </summary>
    int evaluateLv
    {
        get
        {
            if (pet != null && pet.Query("evaluate_level") != null)
            {
                return pet.QueryAttrib("evaluate_level");
            }
            return 0;
        }
    }

    LPCValue petInfo
    {
        get
        {
            if (pet != null && pet.Query("evaluate_prop") != null)
            {
                return pet.Query("evaluate_prop");
            }
            return null;
        }
    }

    /// <summary>
    /// Gifts already made, read from the user's gift_oracle_info mapping; a missing or non-mapping
    /// value counts as 0.
    /// </summary>
    int giftTimes
    {
        get
        {
            LPCValue evaluate = Logic.ME.user.Query("gift_oracle_info");
            if (evaluate != null && evaluate.IsMapping && evaluate.AsMapping["times"] != null)
            {
                return evaluate.AsMapping["times"].AsInt;
            }
            return 0;
        }
    }

    protected override void InitOnAwake()
    {
        // The background mask and info panel must exist before InitAttrib, SetBtnEvent, UpdateCost
        // and InitPetInfo below, since they all write into infoPanel.
        singleton = this;
        GameObject bgMask = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/Background");
        GameObjectLoader.InstantiateLayer(bgMask, transform.FindChild("Panel"));

        isPetEvaluation = true;
        LoadHalfIcon();

        GameObject p = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
        GameObject b = GameObjectLoader.InstantiateLayer(p, transform);
        infoPanel = b.GetComponent<ScrollInfoPanel>();
        infoPanel.ClearButton();
        infoPanel.AddButton(returnBtn, delegate(int index)
        {
            // The return button goes back to the skill panel when this screen was opened from
            // there, otherwise to the world map.
            if (PetSkillPanel.fromSkillPanelGoTo == true)
            {
                PetSkillPanel.ShowSkillPanel();
            }
            else
            {
                WorldMapControl.Show();
            }
        });
        InitAttrib();

        SetBtnEvent();
        UpdateCost(null, null);

        InitMaxPage();
        InitPets();
        InitPetInfo();

        ShowFavourableHint();

        // Redraws both side buttons whenever the visit flag or gift counter changes; UpdateCost
        // takes (object, object[]) to fit the Task signature. The key includes the instance ID so
        // ClearOnDestroy removes only this window's trigger.
        Logic.ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString() + "cost", new string[] { "visit_time", "gift_oracle_info" }, new Task(UpdateCost));

        // Pages wrap around, e.g. with MAX_PAGE 3, pageNum 2 goes to 0. The detail text is reset
        // because the new page shows no selection.
        pageUp.ClickHandler += delegate(GameObject sender)
        {
            pageNum++;
            if (pageNum >= MAX_PAGE)
                pageNum = 0;
            ShowPets(pageNum);
            InitPetInfo();
        };

        // Wraps backwards: with MAX_PAGE 3, pageNum 0 goes to 2.
        pageDown.ClickHandler += delegate(GameObject sender)
        {
            pageNum--;
            if (pageNum < 0)
                pageNum = MAX_PAGE - 1;
            ShowPets(pageNum);
            InitPetInfo();
        };

        // A server condition notice can start or end the favourable event, so the hint, costs and
        // attribute list are rebuilt.
        Logic.MsgM.RegisterDoneHook("MSG_NOTIFY_SERVER_CONDITION", gameObject.GetInstanceID().ToString(),
            delegate(string cmd, LPCValue para)
            {
                ShowFavourableHint();
                UpdateCost(null, null);
                InitAttrib();
            });

        Coroutine.DispatchService(HelpDialogUI._Show(GetType().ToString(), gameObject), null, null, string.Empty);
    }

    public void Update()
    {
        // Polls the favourable state each frame and refreshes only on a change, which catches the
        // event starting or ending without a server message.
        if (lastFavState != PetEvaluationM.FavourableEnable())
        {
            lastFavState = PetEvaluationM.FavourableEnable();
            ShowFavourableHint();
            UpdateCost(null, null);
            InitAttrib();
            UpdateCost(null, null);
        }
    }

    /// <summary>
    /// 	加载半身形象大图
    /// </summary>
    void LoadHalfIcon()
    {
        if (halfIcon != null)
        {
            // Keeps the portrait hidden until the download finishes, then shows it at 0.4 alpha.
            halfIcon.alpha = 0;
            ResourceCtr.DownLoad("Textures/monsterHalfIcon/monsterhalficon_" + halftId, ob =>
            {
                halfIcon.mainTexture = ob as Texture;
                halfIcon.alpha = 0.4f;
            });
        }
    }

    void SetBtnEvent()
    {
        if (seeBtn != null)
        {
            CButton btn = GetBtn(seeBtn);
            if (btn != null)
            {
                btn.ClickHandler += HandleMoneyBtnClickHandler;
            }
        }

        if (giftBtn != null)
        {
            CButton btn = GetBtn(giftBtn);
            if (btn != null)
            {
                btn.ClickHandler += HandleGemBtnClickHandler;
            }
        }
    }

    /// <summary>
    /// Returns the CButton on the child named bg, or null if that child or component is missing.
    /// </summary>
    CButton GetBtn(GameObject o)
    {
        GameObject bg = U3DUtil.FindChild(o, "bg");
        if (bg != null && bg.GetComponent<CButton>() != null)
            return bg.GetComponent<CButton>();
        return null;
    }

    /// <summary>
    /// Redraws the visit and gift buttons from the user's state. Each one is greyed when used up,
    /// and its tips show the friendliness gained, the remaining uses and a color tag that depends
    /// on whether any are left.
    /// </summary>
    void UpdateCost(object para, object[] list)
    {
        if (seeBtn != null)
        {
            int visit_time = Logic.ME.user.QueryAttrib("visit_time");
            // A nonzero visit_time means the visit is used: the button is greyed and the tip shows
            // 0 remaining; otherwise 1.
            if (visit_time > 0)
            {
                GrayCtr.StartGray(seeBtn);
            }
            else
            {
                GrayCtr.StopGray(seeBtn);
            }
            GameObject tipsObj = U3DUtil.FindChild(seeBtn, "Tips");
            if (tipsObj != null)
            {
                UILabel tips = tipsObj.GetComponent<UILabel>();
                if (tips != null)
                {
                    tips.text = string.Format(L.PetEvaluation_1,
                        ScriptM.Formula<int>("CALC_PET_FRIENDLY_VALUE", 0),
                        visit_time > 0 ? 0 : 1,
                        visit_time > 0 ? "[8e8e8e]" : "[ffc75a]"
                        );
                }
            }
        }
        if (giftBtn != null)
        {
            // The daily gift cap comes from the favourable rules while the event runs, else from
            // the normal pet rules.
            int maxTimes = 0;
            if (PetEvaluationM.FavourableEnable())
            {// 优惠
                maxTimes = PetEvaluationM.maxDailyGiftTimes;
            }
            else
            {
                maxTimes = Logic.PetM.maxDailyGiftTimes;
            }
            // Greyed once the count reaches the cap; e.g. cap 5 and giftTimes 5 gives 0 left.
            if (maxTimes - giftTimes <= 0)
            {
                GrayCtr.StartGray(giftBtn);
            }
            else
            {
                GrayCtr.StopGray(giftBtn);
            }
            GameObject costTipsObj = U3DUtil.FindChild(giftBtn, "cost");
            if (costTipsObj != null)
            {
                UILabel costTips = costTipsObj.GetComponent<UILabel>();
                if (costTips != null)
                {
                    if (!PetEvaluationM.FavourableEnable())
                    {
                        // Normal rule: the cost of the next gift is always gems, from the formula
                        // at giftTimes + 1; e.g. after 2 gifts it is priced at 3.
                        costTips.text = ScriptM.Formula<int>("CALC_PET_GIFTS_COST", giftTimes + 1).ToString();
                        U3DUtil.FindChild(giftBtn, "GemIcon").SetActive(true);
                        U3DUtil.FindChild(giftBtn, "MoneyIcon").SetActive(false);
                    }
                    else
                    {
                        // Favourable rule: the cost mapping holds num and type; money or gem picks
                        // the visible icon, and any other type leaves the icons unchanged.
                        LPCValue cost = PetEvaluationM.GetGiftsCost(giftTimes);
                        costTips.text = cost.AsMapping["num"].AsString;
                        switch (cost.AsMapping["type"].AsString)
                        {
                            case "money":
                                U3DUtil.FindChild(giftBtn, "GemIcon").SetActive(false);
                                U3DUtil.FindChild(giftBtn, "MoneyIcon").SetActive(true);
                                break;
                            case "gem":
                                U3DUtil.FindChild(giftBtn, "GemIcon").SetActive(true);
                                U3DUtil.FindChild(giftBtn, "MoneyIcon").SetActive(false);
                                break;
                        }
                    }
                }
            }
            GameObject tipsObj = U3DUtil.FindChild(giftBtn, "Tips");
            if (tipsObj != null)
            {
                UILabel tips = tipsObj.GetComponent<UILabel>();
                if (tips != null)
                {
                    if (!PetEvaluationM.FavourableEnable())
                    {
                        // The remaining count is clamped at 0, e.g. cap 5 with 7 gifts shows 0,
                        // and it also picks the color tag.
                        tips.text = string.Format(L.PetEvaluation_2,
                            ScriptM.Formula<int>("CALC_PET_FRIENDLY_VALUE", giftTimes + 1),
                            PetM.maxDailyGiftTimes - giftTimes > 0 ? PetM.maxDailyGiftTimes - giftTimes : 0,
                            PetM.maxDailyGiftTimes - giftTimes <= 0 ? "[8e8e8e]" : "[ffc75a]"
                            );
                    }
                    else
                    {
                        tips.text = string.Format(L.PetEvaluation_1,
                            PetEvaluationM.GetPetFriendyValue(giftTimes + 1),
                            PetEvaluationM.maxDailyGiftTimes - giftTimes > 0 ? PetEvaluationM.maxDailyGiftTimes - giftTimes : 0,
                            PetEvaluationM.maxDailyGiftTimes - giftTimes <= 0 ? "[8e8e8e]" : "[ffc75a]"
                            );
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs when the selected pet's evaluate_level changes, so the cost, requirements and level
    /// text follow a finished evaluation.
    /// </summary>
    void UpdateEvaluateCost(object para, object[] list)
    {
        ControlEvaluateBtn();
        ShowRequestDesc(selectedRid);
        ShowInfoDesc(selectedRid);
    }

    /// <summary>
    /// Checks the daily cap before the currency, so an exhausted player sees the limit message, not
    /// a recharge prompt. The normal rule compares gems with the formula cost; the favourable rule
    /// compares money with the mapping's num.
    /// </summary>
    void HandleGemBtnClickHandler(GameObject sender)
    {
        if (giftTimes >= (PetEvaluationM.FavourableEnable() ? PetEvaluationM.maxDailyGiftTimes : Logic.PetM.maxDailyGiftTimes))
        {
            MessageM.ShowMessage(L.PetEvaluation_3);
            return;
        }
        if (!PetEvaluationM.FavourableEnable())
        {
            if (ME.user.QueryAttrib("gem") < ScriptM.Formula<int>("CALC_PET_GIFTS_COST", giftTimes + 1))
            {
                MenuFactory.ShowRechargeDialog();
                return;
            }
        }
        else if (ME.user.QueryAttrib("money") < PetEvaluationM.GetGiftsCost(giftTimes).AsMapping["num"].AsInt)
        {
            MenuFactory.ShowMoneyExcDialog(L.PetEvaluationM_9, null, null);
            return;
        }
        // Only sends the command; the redraw comes later through the gift_oracle_info trigger.
        Logic.Operation.CmdGiftOracle.Go();
        SoundPlay.Play("ef_btn_029", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
    }

    void HandleMoneyBtnClickHandler(GameObject sender)
    {
        int visit_time = Logic.ME.user.QueryAttrib("visit_time");
        // The visit is refused while visit_time is nonzero; otherwise the command is sent and the
        // visit_time trigger redraws the button.
        if (visit_time > 0)
        {
            MessageM.ShowMessage(L.PetEvaluation_4);
            return;
        }
        Logic.Operation.CmdVisitOracle.Go();
        SoundPlay.Play("ef_btn_029", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
    }

    /// <summary>
    /// Evaluates the pet if friendliness covers the next rank's cost. Otherwise, during the
    /// favourable event, it offers to cover the shortfall at 4 gems each. E.g. friendliness 30 and
    /// cost 50 give balance -20, so the dialog quotes 20 and 80. Confirming with fewer than 80 gems
    /// opens recharge; with enough, it sends the evaluate command.
    /// </summary>
    void EvaluatPet(string petRid)
    {
        if (string.IsNullOrEmpty(petRid))
            return;
        int balance = ME.user.Query("oracle_friendly").AsInt - ScriptM.Formula<int>("CALC_PET_EVALUATION_COST", evaluateLv + 1);
        if (balance < 0)
        {
            if (PetEvaluationM.FavourableEnable())
            {
                string content = string.Format(L.PetEvaluationM_6, pet.GetName());
                content += string.Format(L.PetEvaluationM_7, ScriptM.Formula<int>("CALC_PET_EVALUATION_COST", evaluateLv + 1));
                string title = string.Format(L.PetEvaluationM_8, -balance, -balance * 4);
                MenuFactory.ShowBoolDialog(title, content, delegate(GameObject dialog)
                    {
                        if (ME.user.QueryGem() < -balance * 4)
                        {
                            MenuFactory.ShowRechargeDialog();
                        }
                        else
                        {
                            Logic.Operation.CmdPetEvaluate.Go(petRid);
                        }
                    });
            }
            else
            {
                // Outside the favourable event, a shortfall only shows a message.
                MessageM.ShowMessage(L.PetEvaluationM_10);
            }
            return;
        }
        Logic.Operation.CmdPetEvaluate.Go(petRid);
        SoundPlay.Play("ef_big_prize", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
    }

    /// <summary>
    /// Slot 1 is the evaluate button that SelectedRole adds. It is disabled at the maximum rank;
    /// below that it shows the next rank's friendliness cost, but only if the cost is positive.
    /// </summary>
    void ControlEvaluateBtn()
    {
        if (infoPanel.isExsitButton(1))
        {
            if (evaluateLv >= Logic.PetM.maxPetEvaluateLv)
            {
                infoPanel.EnableButton(1, false, false);
            }
            else
            {
                int cost = ScriptM.Formula<int>("CALC_PET_EVALUATION_COST", evaluateLv + 1);
                if (cost > 0)
                {
                    infoPanel.SetButtonCost(1, cost, friendlyIcon);
                }
            }
        }
    }

    protected override void InitOnStart()
    {
        // Refreshes the currency display and fills the current page of pets.
        UpdateSp(null, null);

        ShowPets(pageNum);
    }

    /// <summary>
    /// Rebuilds the attribute row; money is listed only during the favourable event, when gift
    /// costs can be paid in money.
    /// </summary>
    void InitAttrib()
    {
        infoPanel.ClearAttrib();
        infoPanel.AddAttribInfo("oracle_friendly", friendlyIcon);
        infoPanel.AddAttribInfo("gem", gemIcon);
        if (PetEvaluationM.FavourableEnable())
        {// 优惠
            infoPanel.AddAttribInfo("money", moneyIcon);
        }
    }

    void ShowFavourableHint()
    {
        // The hint object follows the event state, while the popup is shown once, after which
        // needHint is cleared.
        favourableHint.SetActive(PetEvaluationM.FavourableEnable());
        if (PetEvaluationM.FavourableEnable() && PetEvaluationM.needHint)
        {
            PetEvaluationM.needHint = false;
            MessageM.ShowMessage(PetEvaluationM.GetHintContent());
        }
    }

    protected override void ClearOnDestroy()
    {
        // Undoes each registration made in InitOnAwake and SelectedRole, using the same
        // instance-ID keys.
        isPetEvaluation = false;
        Logic.ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString() + "cost");
        Logic.MsgM.RemoveDoneHook("MSG_NOTIFY_SERVER_CONDITION", gameObject.GetInstanceID().ToString());
        if (pet != null)
        {
            pet.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString() + "evaluateCost");
        }
    }

    /// <summary>
    /// Called on pet selection. It drops the evaluateCost trigger from the pet that pet resolves to
    /// now, replaces the slot-1 evaluate button, redraws cost and text, and registers a new trigger
    /// on the selected pet's evaluate_level.
    /// </summary>
    protected override void SelectedRole(string rid)
    {
        if (pet != null)
        {
            pet.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString() + "evaluateCost");
        }

        if (infoPanel.isExsitButton(1))
        {
            infoPanel.ClearButton(1);
        }

        infoPanel.AddButton(evaluationIcon, delegate(int index)
        {
            // BtnSound is attached on the first click and then reused.
            if ((infoPanel.GetButton(index).GetComponent<BtnSound>()) == null)
            {
                infoPanel.GetButton(index).AddComponent<BtnSound>();
            }
            EvaluatPet(selectedRid);
        });
        ControlEvaluateBtn();
        ShowInfoDesc(rid);
        ShowRequestDesc(rid);

        pet.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString() + "evaluateCost", new string[] { "evaluate_level" }, new Task(UpdateEvaluateCost));
    }

    /// <summary>
    /// The description is a script formula of the current rank.
    /// </summary>
    void ShowInfoDesc(string rid)
    {
        string desc = ScriptM.Formula<string>("CALC_PET_EVALUATION_DESC", evaluateLv);
        infoPanel.UpdateText(desc);
    }

    void ShowRequestDesc(string rid)
    {
        if (requestDesc != null)
        {
            // At the maximum rank, the name is drawn with its own color tag and a fixed text
            // replaces the requirement list.
            if (evaluateLv >= Logic.PetM.maxPetEvaluateLv)
            {
                if (petName != null)
                {
                    petName.text = string.Format("{2}{0}（{1}）", pet.GetName(), starNum(), "[e4751b]");
                }
                requestDesc.text = L.PetEvaluation_5;
            }
            else
            {
                // Requirements come from the pet_evaluate config row whose rank is the next one,
                // evaluateLv + 1; with no such row the description is left unchanged.
                IRow checkLvInfo = GameConfig_pet_evaluate.instance.FindByKey("rank", evaluateLv + 1);
                if (checkLvInfo != null)
                {
                    int high = checkLvInfo.Query<int>("high_property");
                    int low = checkLvInfo.Query<int>("low_property");
                    int skillTotal = checkLvInfo.Query<int>("skill_score");

                    // Each of the four dimensions is the sum of three formula parts. The largest
                    // total is compared with high_property and the smallest with low_property.
                    List<string> dimensions = new List<string>() { "str", "int", "dex", "vit" };
                    int maxDimensionsInAll = 0;
                    int minDimensionsInAll = 200;
                    foreach (string dimension in dimensions)
                    {
                        int dimensionValue = ScriptM.Formula<int>("CALC_PET_DIMENSIONS", pet, dimension);
                        dimensionValue += ScriptM.Formula<int>("CALC_PET_OTHER_DIMENSIONS", pet, dimension);
                        dimensionValue += ScriptM.Formula<int>("CALC_PET_OTHER_ATTRIB", pet, dimension);
                        if (dimensionValue > maxDimensionsInAll)
                            maxDimensionsInAll = dimensionValue;
                        if (dimensionValue < minDimensionsInAll)
                            minDimensionsInAll = dimensionValue;
                    }
                    int skills = 0;
                    LPCValue skillsLPC = pet.Query("skills");
                    if (skillsLPC != null && skillsLPC.IsMapping)
                    {
                        // Skill entries are either a positive level number or a mapping with a
                        // level field, and all the levels are added together.
                        foreach (LPCValue skill in skillsLPC.AsMapping.Values)
                        {
                            if (skill.AsInt > 0)
                            {
                                skills += skill.AsInt;
                            }
                            else if (skill.IsMapping && skill.AsMapping["level"] != null)
                            {
                                skills += skill.AsMapping["level"].AsInt;
                            }
                        }
                    }

                    if (petName != null)
                    {
                        string color = string.Empty;
                        // The name color steps up with rank: above 9, above 6, above 3; at 3 or
                        // below no tag is added.
                        if (evaluateLv > 9)
                        {
                            color = "[df624d]";
                        }
                        else if (evaluateLv > 6)
                        {
                            color = "[ffc75a]";
                        }
                        else if (evaluateLv > 3)
                        {
                            color = "[46bfb8]";
                        }
                        petName.text = string.Format("{2}{0}（{1}）", pet.GetName(), starNum(), color);
                    }
                    string content = string.Empty;
                    // Each requirement line is colored by whether the requirement still exceeds
                    // the pet's current value.
                    content += string.Format(L.PetEvaluation_6, high, maxDimensionsInAll, high > maxDimensionsInAll ? "[df624d]" : "[ffc75a]");
                    content += string.Format(L.PetEvaluation_7, low, minDimensionsInAll, low > minDimensionsInAll ? "[df624d]" : "[ffc75a]");
                    content += string.Format(L.PetEvaluation_8, skillTotal, skills, skillTotal > skills ? "[df624d]" : "[ffc75a]");
                    requestDesc.text = content;
                }
            }
        }
    }

    /// <summary>
    /// One filled star per reached rank and a hollow star for each remaining config row; e.g. 12
    /// rows and rank 4 give 4 filled and 8 hollow.
    /// </summary>
    string starNum()
    {
        string result = string.Empty;
        for (int i = 0; i < GameConfig_pet_evaluate.instance.Count; i++)
        {
            if (i < evaluateLv)
            {
                result += '★';
            }
            else
            {
                result += '☆';
            }
        }
        return result;
    }

    /// <summary>
    /// Resets to the nothing-selected state: placeholder texts, a cleared panel and no evaluate
    /// button.
    /// </summary>
    void InitPetInfo()
    {
        if (petName != null)
        {
            petName.text = L.PetEvaluation_9;
        }
        if (requestDesc != null)
        {
            requestDesc.text = L.PetEvaluation_10;
        }
        infoPanel.Clear();
        if (infoPanel.isExsitButton(1))
        {
            infoPanel.ClearButton(1);
        }
    }
}
