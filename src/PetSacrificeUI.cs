/*
 * Runs a pet upgrade screen in which the pet in the top slot (giver) is sacrificed so the pet in
 * the bottom slot (geter) gains from it, reusing the pet list, paging and info panel of PetStore.
 * Two modes are held in bagType: "sacrifice" fills the giver with an owned pet by rid and sends
 * CmdUpgradePet, while "recruited" fills it with a recruitable pet picked from a color tab and
 * sends CmdRecruitAndUpgradePet. InitOnAwake builds the panel, wires drag, message and trigger
 * hooks and calls InitRecruite, which InitOnStart relies on, since SetColorSwith uses the
 * selection markers found there. Server replies arrive through hooks keyed by this object's
 * instance ID: upgrade results reset the slots, recruit-pet info fills per-color caches that
 * paging reads, and a one-second poll keeps the daily discount hint and price current.
 */
using System.Collections.Generic;
using UnityEngine;
using Logic;
using Logic.LPC;

public class PetSacrificeUI : PetStore
{
    public Texture refreshIcon;
    public Texture sacrificeIcon;
    public Texture moneyIcon;
    public Texture gemIcon;

    /// <summary>
    /// Top slot; its pet is the one consumed. Holds either an owned pet rid or, in recruited mode,
    /// a RecruitedPet in giver.pet.
    /// </summary>
    public PetSacrificeItem giver;          //上邊被献祭的寵物
    /// <summary>
    /// Bottom slot; it must hold an owned pet before any upgrade, cost display or switch to
    /// recruited mode is allowed.
    /// </summary>
    public PetSacrificeItem geter;          //下邊获得属性的寵物
    public PetSacrificeCost cost;
    public UILabel desc;
    public GameObject favourableHint;       //每日優惠入口標記
    /// <summary>
    /// Chooses where the return button goes: 1 opens the evocation screen, 2 the attribute screen,
    /// any other value shows the world map.
    /// </summary>
    public int startFrom;

    /// <summary>
    /// Set by the refresh button and read in OnMsgEventHandler, where the refreshed data is pushed
    /// back into the giver slot once and the flag cleared.
    /// </summary>
    private bool isRefreshPet = false;      //执行refresh是否是实体寵物，而非招募后的临时虚拟寵物
    /// <summary>
    /// Starts false, so if the discount is already on, the first UpdateFavourable tick counts it as
    /// a change and refreshes the hint and cost.
    /// </summary>
    private bool lastFavState;              //前一个优惠启用状态

    public UILabel tip;
    public UILabel colorTip;
    public GameObject colorSwith;

    public CButton recruitedBtn;
    GameObject recruitedSelect;
    public CButton whiteBtn;
    public CButton blueBtn;
    public CButton goldBtn;
    GameObject whiteSelect;
    GameObject blueSelect;
    GameObject goldSelect;

    /// <summary>
    /// Points at one of the three color lists rather than holding its own items, so sorting it in
    /// ShowRecruitedPets reorders that color list.
    /// </summary>
    private List<int> curPets = new List<int>();
    private List<int> whitePets = new List<int>();
    private List<int> bluePets = new List<int>();
    private List<int> grodPets = new List<int>();
    /// <summary>
    /// Recruit data keyed by recruit ID; every ID in the three color lists has an entry here, added
    /// together in OnMsgEventHandler.
    /// </summary>
    private Dictionary<int, RecruitedPet> petsData = new Dictionary<int, RecruitedPet>();
    /// <summary>
    /// Only "sacrifice" and "recruited" are handled; ClickRecruited toggles between them.
    /// </summary>
    public string bagType = "sacrifice";
    /// <summary>
    /// Recruit ID picked in recruited mode; 0 means nothing picked, and DoRecruitAndUpgrade refuses
    /// to run while it is 0 or less.
    /// </summary>
    public int selectedPetID=0;

    int colorType = (int)Logic.PetRecruitM.PetType.pet;

    protected override void  InitOnAwake()
    {
        // Registered as the store singleton so SetGeterItem can route selection through
        // PetStore.singleton.PlayerSelected.
        PetStore.singleton = this;
        GameObject prefab = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
        GameObject go = GameObjectLoader.InstantiateLayer(prefab, transform);
        infoPanel = go.GetComponent<ScrollInfoPanel>();
        // Must follow infoPanel creation, because SetButtons clears and rebuilds that panel's
        // buttons.
        SetButtons();
        infoPanel.AddAttribInfo("money", moneyIcon);
        infoPanel.AddAttribInfo("gem", gemIcon);


        prefab = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/Background");
        GameObjectLoader.InstantiateLayer(prefab, transform.FindChild("Panel"));

        // The daily upgrade count picks the intro text: zero shows the plain text, otherwise the
        // count is formatted in.
        if (Logic.ME.user.dbase.Query("daily_upgrade_pet", 0) == 0)
        {
            desc.text = string.Format(L.PetSacrificeUI_1);
        }
        else
        {
            desc.text = string.Format(L.PetSacrificeUI_2, Logic.ME.user.dbase.Query("daily_upgrade_pet", 0));
        }

        InitMaxPage();
        InitPets();

        infoPanel.UpdateText(new List<string>() { L.PetSacrificeUI_30, L.PetSacrificeUI_3, L.PetSacrificeUI_4, L.PetSacrificeUI_5, L.PetSacrificeUI_6, "", L.PetSacrificeUI_7, L.PetSacrificeUI_8 });

        // Trigger names are prefixed with the instance ID so ClearOnDestroy can remove entries
        // with the same key.
        Logic.ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString() + "formation", new string[] { "formation" }, new Task(UpdateData));
        Logic.ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString() + "sp", new string[] { "sp", "bsp", "gsp" }, new Task(UpdateSp));
        Logic.ME.user.baggage.eventCarryChange += this.CarryChanged;

        //滑動結束，事件處理
        giver.OnDropEventHandler += delegate (string petRid)
        {
            if (geter.petRid == petRid)
            {
                SwapPet(geter, giver);
                return true;
            }
            else
            {
                return false;
            }
        };
        geter.OnDropEventHandler += delegate (string petRid)
        {
            if (giver.petRid == petRid)
            {
                SwapPet(giver,geter);
                return true;
            }
            else
            {
                return false;
            }
        };

        // After a drop on the giver, the sacrifice button is enabled once both slots are filled,
        // and the cost is shown only while the geter holds a pet.
        giver.OnDropFinshEventHandler += delegate(GameObject sender)
        {
            if (string.IsNullOrEmpty(geter.petRid) == false && string.IsNullOrEmpty(giver.petRid) == false)
            {
                ActiveUI();
            }

            if (string.IsNullOrEmpty(geter.petRid))
            {
                SetSacrificeCost(false);
            }
            else
            {
                SetSacrificeCost(true);
            }
        };

        // Unlike the giver handler, an empty geter leaves the cost display as it was.
        geter.OnDropFinshEventHandler += delegate(GameObject sender)
        {
            if (string.IsNullOrEmpty(geter.petRid) == false && string.IsNullOrEmpty(giver.petRid) == false)
            {
                ActiveUI();
            }
            if (string.IsNullOrEmpty(geter.petRid) == false)
            {
                SetSacrificeCost(true);
            }
        };

        // Reply to the upgrade command sent from DoSacrificePet.
        MsgM.RegisterDoneHook("msg_upgrade_pet", gameObject.GetInstanceID().ToString(), delegate(string cmd, LPCValue para)
        {
            OnSacrificeEventHandler(para);
        });

        Logic.ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString() + "daily_upgrade_pet", new string[] { "daily_upgrade_pet" }, new Task(UpdateDescData));

        // A server condition change can switch the discount, so the hint and the cost are
        // recomputed.
        MsgM.RegisterDoneHook("msg_notify_server_condition", gameObject.GetInstanceID().ToString(), delegate(string cmd, LPCValue para)
        {
            ShowFavourableHint();
            UpdateCost();
        });

        // Polls the discount state every second from now on; cancelled in ClearOnDestroy.
        InvokeRepeating("UpdateFavourable", 0f, 1f);

        InitRecruite();
        ShowFavourableHint();
    }

    /// <summary>
    /// Refreshes the hint and cost only when the enabled state flips, so repeated ticks with no
    /// change do nothing.
    /// </summary>
    void UpdateFavourable()
    {
        //计算每日优惠状态
        if (lastFavState != PetSacrificeM.FavourableEnable())
        {
            lastFavState = PetSacrificeM.FavourableEnable();

            ShowFavourableHint();
            UpdateCost();
        }
    }

    /// <summary>
    /// Puts an owned pet into the geter slot: markers are refreshed, the matching list entry
    /// becomes the selected store item, selection goes through the store singleton, then the slot
    /// and cost follow; an empty rid clears the slot and hides the cost.
    /// </summary>
    public void SetGeterItem(string petRid)
    {
        geter.petRid = petRid;
        UpdateAllPet();

        foreach (var v in pets)
        {
            if (petRid == v.rid)
            {
                PetStoreItem.selectedItem = v;
                break;
            }
        }
        if (PetStore.singleton != null)
        {
            PetStore.singleton.PlayerSelected(petRid);
        }

        if (string.IsNullOrEmpty(geter.petRid) == false)
        {
            geter.SetPet(petRid);
            SetSacrificeCost(true);
        }
        else
        {
            geter.ResetItem();
            SetSacrificeCost(false);
        }
    }

    /// <summary>
    /// Return button handler; for startFrom 1 this screen is destroyed at once before the evocation
    /// screen opens, while for 2 the attribute screen opens without destroying it here.
    /// </summary>
    void handleReturn()
    {
        if (startFrom == 1)
        {
            DestroyImmediate(gameObject);

            string tmpPath = "prefabs/Evocation/EvocationUI";
            FullScreenUICtr.Open(tmpPath, delegate(GameObject prefab)
            {
                var parent = FullScreenHardPoint.instance.gameObject;
                GameObjectLoader.InstantiateLayer(prefab, parent.transform);
            });
        }
        else if (startFrom == 2)
        {
            string path = "prefabs/Attribute/Attribute";

            FullScreenUICtr.Open(path, delegate(GameObject prefab)
            {
                var parent = FullScreenHardPoint.instance.gameObject;
                GameObjectLoader.InstantiateLayer(prefab, parent.transform);
            });
        }
        else
        {
            //无缝转换，设置世界地图可见
            WorldMapControl.Show();
        }
    }

    /// <summary>
    /// init Ok 
    /// </summary>
    protected override void InitOnStart()
    {
        // Runs after InitOnAwake, so recruitedSelect and the other markers are already found when
        // SetColorSwith uses them.
        UpdateSp(null, null);
        SetColorSwith();
        ShowMessageHint();
        // Shows this screen's help dialog, looked up by the class's type name.
        Coroutine.DispatchService(HelpDialogUI._Show(this.GetType().ToString(), this.gameObject), null, null, string.Empty);
    }

    protected override void ClearOnDestroy()
    {
        // Removes the hooks by the same instance-ID keys used when registering them.
        MsgM.RemoveDoneHook("msg_upgrade_pet", gameObject.GetInstanceID().ToString());
        MsgM.RemoveDoneHook("msg_notify_server_condition", gameObject.GetInstanceID().ToString());
        MsgM.RemoveDoneHook("MSG_RECRUIT_PET_INFO", gameObject.GetInstanceID().ToString() + "PetSacrificeUI");

        // dbase and base cleanup run only while still in game; the invoke cancel and cache clear
        // run either way.
        if (ME.isInGame)
        {
            Logic.ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString() + "daily_upgrade_pet");

            base.ClearOnDestroy();
            PetStore.singleton = null;
        }

        CancelInvoke("UpdateFavourable");

        DataClear();
    }

    /// <summary>
    /// Handles a finished upgrade: both the selected rid and recruit ID are cleared, the giver
    /// emptied, the geter upgraded and its info shown, then ResetUI disables the sacrifice button
    /// until a new giver is dropped.
    /// </summary>
    void OnSacrificeEventHandler(LPCValue v)
    {
        selectedRid = string.Empty;
        selectedPetID = 0;
        giver.ResetItem();
        if (string.IsNullOrEmpty(geter.petRid) == false)
        {
            geter.UpgradPet();
            geter.EnableDrag(true);
            ShowPetInfo(geter.petRid);
        }
        ResetUI();

        // In recruited mode the geter stays fixed, the refresh button exists but is disabled, and
        // the current page is redrawn.
        if (bagType == "recruited")
        {
            geter.EnableDrag(false);
            if (infoPanel.isExsitButton(2) == false)
            {
                infoPanel.AddButton(refreshIcon, delegate(int index) { });
            }
            infoPanel.EnableButton(2, false, false);
            ShowRecruitedPets(pageNum);
        }
    }

    /// <summary>
    /// Toggles the discount marker and may pop the one-off discount message.
    /// </summary>
    void ShowFavourableHint()
    {
        if (PetSacrificeM.FavourableEnable())
        {
            favourableHint.SetActive(true);
        }
        else
        {
            favourableHint.SetActive(false);
        }

        ShowMessageHint();
    }

    /// <summary>
    /// needHint is cleared before showing, so the message appears once until something sets the
    /// flag again.
    /// </summary>
    void ShowMessageHint()
    {
        if (PetSacrificeM.FavourableEnable() && PetSacrificeM.needHint == true)
        {
            PetSacrificeM.needHint = false;
            MessageM.ShowMessage(PetSacrificeM.GetHintContent());
        }
    }

    void UpdateDescData(object para, object[] list)
    {
        desc.text = string.Format(L.PetSacrificeUI_9, Logic.ME.user.dbase.Query("daily_upgrade_pet", 0));
    }

    protected override void CarryChanged(string[] pos)
    {
    }

    /// <summary>
    /// Validates the two owned pets, checks gems against the current price, then asks for
    /// confirmation; the upgrade command is only sent from the confirm callback.
    /// </summary>
    void DoSacrificePet()
    {
        isRefreshPet = false;
        if (string.IsNullOrEmpty(geter.petRid) || string.IsNullOrEmpty(giver.petRid))
        {
            App.alart.Show(L.PetSacrificeUI_10);
            return;
        }

        // Blocks using one pet as both giver and geter.
        if (!string.IsNullOrEmpty(geter.petRid) && geter.petRid == giver.petRid)
        {
            App.alart.Show(L.PetSacrificeUI_11);
            return;
        }

        if (!string.IsNullOrEmpty(geter.petRid) && string.IsNullOrEmpty(giver.petRid))
        {
            App.alart.Show(L.PetSacrificeUI_12);
            return;
        }

        // Too few gems opens the recharge dialog instead of the confirmation.
        if (Logic.ME.user.QueryAttrib("gem") < GetSacrificeCost())
        {
            MenuFactory.ShowRechargeDialog();
            return;
        }

        MenuFactory.ShowBoolDialogAltSound("", "\n" + string.Format(L.PetSacrificeUI_15, geter.PetName, "[d9d9d9]", 
            string.Format(L.PetSacrificeUI_14, giver.PetName, "[df624d]")), (_) => {
            Logic.Operation.CmdUpgradePet.Go(geter.petRid, giver.petRid);   
        }, "ef_big_prize");
    }

    /// <summary>
    /// Recruited-mode upgrade: needs an owned geter, a giver recruit with a nonzero ID and a picked
    /// recruit ID, and the upgrade price in gems.
    /// </summary>
    void DoRecruitAndUpgrade()
    {
        isRefreshPet = false;
        if (string.IsNullOrEmpty(geter.petRid) || giver.pet == null || selectedPetID <= 0)
        {
            App.alart.Show(L.PetSacrificeUI_10);
            return;
        }

        if(giver.pet != null && giver.pet.ID != 0)
        {
            if (Logic.ME.user.QueryAttrib("gem") < GetSacrificeCost())
            {
                MenuFactory.ShowRechargeDialog();
                return;
            }

            string message = string.Empty, messageType = string.Empty;
            int ownLineage = 0;
            // Resource amount the recruit needs, from its level and type; the type also picks
            // which stored amount (sp, bsp or gsp) is compared and its label.
            int curLineageCost = ScriptM.Formula<int>("CALC_RECRUIT_GEM", new object[] { giver.pet.level, giver.pet.petType });
            if (giver.pet.petType == (int)Logic.PetRecruitM.PetType.pet)        //白，绿钻
            {
                ownLineage = Logic.ME.user.Query<int>("sp");
                messageType = L.RecruitedPet_19;
            }
            else if (giver.pet.petType == (int)Logic.PetRecruitM.PetType.navy)  //蓝钻
            {
                ownLineage = Logic.ME.user.Query<int>("bsp");
                messageType = L.RecruitedPet_20;
            }
            else                                                                //金钻
            {
                ownLineage = Logic.ME.user.Query<int>("gsp");
                messageType = L.RecruitedPet_21;
            }

            // A nonzero upgrade price is appended to the confirmation text; a free upgrade leaves
            // it out.
            if (GetSacrificeCost() > 0)
            {
                message = string.Format(L.PetSacrificeUI_29, "[b6ff83]", string.Format("{0}{1}", curLineageCost, messageType), string.Format("{0}{1}{2}", L.BlackSmithUIM_18, GetSacrificeCost(), L.InstancePanel_Item_41));
            }
            else
            {
                message = string.Format(L.PetSacrificeUI_29, "[b6ff83]", curLineageCost, messageType);
            }

            // If the stored amount is short, the dialog offers to cover the gap with gems.
            // Example: white type needing 300 with 180 owned gives delta 120, which GetCostSpToGem
            // turns into 3 gems.
            if (ownLineage < curLineageCost)
            {
                int delta = curLineageCost - ownLineage;
                MenuFactory.ShowBoolDialogAltSound(string.Format(L.PetSacrificeUI_23, messageType, delta, GetCostSpToGem(delta, giver.pet.petType)),
                    string.Format(L.PetSacrificeUI_15, geter.PetName, "[d9d9d9]", message), (_) =>
                {
                    // Gems are checked again on confirm against the gap conversion plus the
                    // upgrade price, since both are paid together.
                    if (Logic.ME.user.QueryAttrib("gem") < GetCostSpToGem(delta, giver.pet.petType) + GetSacrificeCost())
                    {
                        MenuFactory.ShowRechargeDialog();
                        return;
                    }
                    Logic.Operation.CmdRecruitAndUpgradePet.Go(geter.petRid, giver.pet.ID);
                    SoundPlay.Play("ef_big_prize", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
                }, "");
            }
            else
            {
                MenuFactory.ShowBoolDialogAltSound("", "\n" + string.Format(L.PetSacrificeUI_15, geter.PetName, "[d9d9d9]", message), (_) =>
                {
                    Logic.Operation.CmdRecruitAndUpgradePet.Go(geter.petRid, giver.pet.ID);
                }, "ef_big_prize");
            }
        }
    }

    /// <summary>
    /// Converts a missing resource amount to gems, rounding up with a minimum of 1, and returns 0
    /// for zero or negative input. Examples: white 120 gives ceil(2.4)=3, navy 25 gives
    /// ceil(2.5)=3, any other type 7 gives 7.
    /// </summary>
    int GetCostSpToGem(int cost, int costType)
    {
        if (cost > 0)
        {
            if (costType == (int)Logic.PetRecruitM.PetType.pet)
            {
                cost = Mathf.Max(1, Mathf.CeilToInt(cost / 50f));
            }
            else if(costType == (int)Logic.PetRecruitM.PetType.navy)
            {
                cost = Mathf.Max(1, Mathf.CeilToInt(cost / 10f));
            }
            else
            {
                cost = Mathf.Max(1, Mathf.CeilToInt(cost / 1f));
            }
        }
        else
        {
            cost = 0;
        }
        return cost;
    }

    /// <summary>
    /// Rebuilds the info panel buttons in order, so index 0 is return, 1 is the sacrifice action
    /// and 2, when present, is refresh.
    /// </summary>
    void SetButtons()
    {
        infoPanel.ClearButton();
        infoPanel.AddButton(returnBtn, delegate(int index)
        {
            handleReturn();
        });

        if(bagType == "sacrifice")
        {
            infoPanel.AddButton(sacrificeIcon, delegate(int index)
            {
                DoSacrificePet();
            });
            
            // In sacrifice mode the action button is enabled only when both slots hold pets.
            if (string.IsNullOrEmpty(geter.petRid) == false)
            {
                SetSacrificeCost(true);
                infoPanel.EnableButton(1, !string.IsNullOrEmpty(giver.petRid), false);
            }
            else
            {
                SetSacrificeCost(false);
                infoPanel.EnableButton(1, false, false);
            }
        }
        else if(bagType == "recruited")
        {
            infoPanel.AddButton(sacrificeIcon, delegate(int index)
            {
                DoRecruitAndUpgrade();
            });
            // In recruited mode the action button needs an owned geter and a giver recruit with a
            // nonzero ID.
            if(string.IsNullOrEmpty(geter.petRid) == false && giver.pet != null && giver.pet.ID != 0)
            {
                infoPanel.EnableButton(1, true, false);
            }
            else
            {
                infoPanel.EnableButton(1, false, false);
            }

            // Refresh appears only while at least one of the four added stats is below 5;
            // OnMsgEventHandler removes it once all reach 5.
            if (giver.pet != null && giver.pet.ID != 0 && (giver.pet.dexAdded < 5 || giver.pet.intAdded < 5 || giver.pet.strAdded < 5 || giver.pet.vitAdded < 5))
            {
                infoPanel.AddButton(refreshIcon, delegate(int index)
                {
                    if (giver.pet != null && giver.pet.ID != 0)
                    {
                        // The refreshed recruit data returns through MSG_RECRUIT_PET_INFO; the
                        // lineage fetched flag is reset alongside the refresh request.
                        isRefreshPet = true;
                        giver.pet.RefreshThePet(1);
                        giver.pet.isLineageFecthed = false;
                    }
                });

                if (string.IsNullOrEmpty(geter.petRid))
                {
                    infoPanel.EnableButton(2, false, false);
                }
                else
                {
                    infoPanel.EnableButton(2, true, false);
                }
            }
            else if (giver.pet == null)
            {
                infoPanel.AddButton(refreshIcon, delegate(int index)
                {
                });
                infoPanel.EnableButton(2, false, false);
            }
        }
    }

    /// <summary>
    /// Moves fromPet into toPet, then puts toPet's old pet into fromPet, or empties fromPet if
    /// toPet had none.
    /// </summary>
    void SwapPet(PetSacrificeItem fromPet,PetSacrificeItem toPet)
    {
        var temp = toPet.petRid;
        toPet.SetPet(fromPet.petRid);
        if (!string.IsNullOrEmpty(temp))
        {
            fromPet.SetPet(temp);
        }
        else
        {
            fromPet.ResetItem();
        }
    }
    
    /// <summary>
    /// Walks the target and all its descendants depth first, graying every UILabel found; a null
    /// target does nothing.
    /// </summary>
    public static void  MakeItGray(Transform target)
    {
        if (target == null)
        {
            return;
        }
        UILabel label = target.GetComponent<UILabel>();
        if (label != null)
        {
            label.color = Color.gray;
        }
        int childCount = target.transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            Transform child = target.transform.GetChild(i);
            MakeItGray(child);
        }
    }
    /// <summary>
    /// Same depth-first walk as MakeItGray, setting each UILabel back to white.
    /// </summary>
    public static void MakeItNormal(Transform target)
    {
        if (target == null)
        {
            return;
        }
        UILabel label = target.GetComponent<UILabel>();
        if (label != null)
        {
            label.color = Color.white;
        }
        int childCount = target.transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            Transform child = target.transform.GetChild(i);
            MakeItNormal(child);
        }
    }

    /// <summary>
    /// Updates each list entry's markers: the giver's pet shows the sacrifice icon, the geter's the
    /// upgrade icon. The giver is checked first, so a rid matching both shows only the sacrifice
    /// icon.
    /// </summary>
    public void UpdateAllPet()
    {
        foreach (var onePet in pets)
        {
            PetSacrificeStoreItem aPetItem = onePet as PetSacrificeStoreItem;
            if(giver.petRid == aPetItem.rid)
            {
                aPetItem.SacrificeIcon.gameObject.SetActive(true);
                aPetItem.UpgradeIcon.gameObject.SetActive(false);
            }
            else if(geter.petRid == aPetItem.rid)
            {
                aPetItem.SacrificeIcon.gameObject.SetActive(false);
                aPetItem.UpgradeIcon.gameObject.SetActive(true);
            }
            else
            {
                aPetItem.SacrificeIcon.gameObject.SetActive(false);
                aPetItem.UpgradeIcon.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Recomputes the cost and disables the action button until a new valid pair exists.
    /// </summary>
    public void ResetUI()
    {
        UpdateCost();
        infoPanel.EnableButton(1, false, false);
    }

    void UpdateCost()
    {
        if (string.IsNullOrEmpty(geter.petRid))
        {
            SetSacrificeCost(false);
        }
        else
        {
            SetSacrificeCost(true);
        }
    }

    /// <summary>
    /// Previews the result on the geter, refreshes markers, adds the sacrifice button if index 1 is
    /// missing, then enables it.
    /// </summary>
    void ActiveUI()
    {
        geter.SetGrowValue(GetGrowValue());
        UpdateAllPet();
        if (infoPanel.GetButton(1) == null)
        {
            infoPanel.AddButton(sacrificeIcon, delegate(int index)
            {
                DoSacrificePet();
            });
        }
        
        infoPanel.EnableButton(1, true, false);
    }

    /// <summary>
    /// Uses the discount price only when today's upgrade count is above 0, the discount is on and
    /// its price is positive; otherwise the price comes from CALC_UPGRADE_GEM_COST for that count.
    /// </summary>
    int GetSacrificeCost()
    {
        if (Logic.ME.user.dbase.Query("daily_upgrade_pet", 0) > 0
            && PetSacrificeM.FavourableEnable()
            && PetSacrificeM.GetFavourableCost() > 0)
        {
            return PetSacrificeM.GetFavourableCost();
        }
        int cost = 0;
        LPCValue v = ScriptM.Formula<LPCValue>("CALC_UPGRADE_GEM_COST", new object[] { Logic.ME.user.dbase.Query("daily_upgrade_pet", 0) });
        if (v == null)
        {
            // With no formula result the price stays 0 and the cost display is hidden as a side
            // effect.
            SetSacrificeCost(false);
        }
        else
        {
            cost = v.AsMapping["cost"].AsInt;
        }
        return cost;
    }

    /// <summary>
    /// 献祭已有寵物时的
    /// </summary>
    public LPCValue GetGrowValue()
    {
        if (string.IsNullOrEmpty(giver.petRid) || string.IsNullOrEmpty(geter.petRid))
        {
            return null;
        }

        Property geterP = Rid.FindObjectByRid(geter.petRid);
        Property giverP = Rid.FindObjectByRid(giver.petRid);

        return ScriptM.Formula<LPCValue>("CALC_UPGRADE_PET_RESULT_INFO", new object[] { geterP, giverP });
    }

    /// <summary>
    /// 招募寵物时的
    /// </summary>
    public LPCValue GetGrowValue(RecruitedPet pet)
    {
        if (pet == null || string.IsNullOrEmpty(geter.petRid))
        {
            return null;
        }

        Property geterP = Rid.FindObjectByRid(geter.petRid);

        return ScriptM.Formula<LPCValue>("CALC_UPGRADE_PET_RECRUIT_INFO", new object[] { geterP, pet });
    }

    /// <summary>
    /// Shows or hides the cost widget and sets the cost on action button 1. A price of 0 shows the
    /// free text without the gem icon; recruited mode keeps the button itself without cost, and
    /// hiding clears it.
    /// </summary>
    void SetSacrificeCost(bool isShow)
    {
        if(isShow)
        {
            int cost = GetSacrificeCost();
            if (cost != 0)
            {
                {
                    this.cost.price.text = "[ffc75a]" + cost;
                    this.cost.icon.gameObject.SetActive(true);
                    this.cost.icon.mainTexture = this.gemIcon;
                    this.cost.gameObject.SetActive(true);
                }
                if (bagType == "sacrifice")
                {
                    infoPanel.SetButtonCost(1, cost, gemIcon);
                }
                else if (bagType == "recruited")
                {
                    infoPanel.ClearButtonCost(1);
                }
            }
            else
            {
                {
                    this.cost.price.text = "[ffc75a]" + L.ScrollInfoPanel_1;
                    this.cost.icon.gameObject.SetActive(false);
                    this.cost.gameObject.SetActive(true);
                }
                if (bagType == "sacrifice")
                {
                    infoPanel.SetButtonShowFree(1);
                }
                else if (bagType == "recruited")
                {
                    infoPanel.ClearButtonCost(1);
                }
            }
        }
        else
        {
            this.cost.gameObject.SetActive(false);
            infoPanel.ClearButtonCost(1);
        }
    }
    protected override void ShowButtons()
    {
    }

    /// <summary>
    /// Ignores reselecting the same rid, so the info panel is not rebuilt for it.
    /// </summary>
    public override void PlayerSelected(string rid)
    {
        if (rid == selectedRid)
        {
            return;
        }
        else
        {
            selectedRid = rid;
            ShowButtons();
            ShowPetInfo(rid);
        }
    }
    /// <summary>
    /// Picks a recruit in recruited mode; null or the already picked ID does nothing. The info text
    /// shows the recruit with the current price, and the recruit goes into the giver only while a
    /// geter exists.
    /// </summary>
    public void SetSelected(RecruitedPet pet)
    {
        if(pet == null || selectedPetID == pet.ID)
        {
            return;
        }
        selectedPetID = pet.ID;
        infoPanel.UpdateText(pet.GetPetRecruitDes(GetSacrificeCost(), "gem"));
        if (string.IsNullOrEmpty(geter.petRid) == false)
        {
            giver.SetPet(pet);
            geter.SetGrowValue(GetGrowValue(pet));
        }
        // Buttons are rebuilt because the refresh and action buttons depend on the new giver
        // recruit.
        SetButtons();
    }

    /// <summary>
    /// Empties the recruit caches so entries are fetched again next time.
    /// </summary>
    void DataClear()
    {
        curPets.Clear();
        whitePets.Clear();
        bluePets.Clear();
        grodPets.Clear();
        petsData.Clear();
    }
    /// <summary>
    /// Wires recruited mode: tab markers, color tab clicks, paging and the recruit info hook. White
    /// recruit data is requested now if not cached.
    /// </summary>
    void InitRecruite()
    {
        DataClear();

        recruitedBtn.ClickHandler += new CButton.Click(ClickRecruited);
        recruitedSelect = U3DUtil.FindChild(recruitedBtn.gameObject, "Selected");
        whiteSelect = U3DUtil.FindChild(whiteBtn.gameObject, "Selected");
        blueSelect = U3DUtil.FindChild(blueBtn.gameObject, "Selected");
        goldSelect = U3DUtil.FindChild(goldBtn.gameObject, "Selected");

        var label = U3DUtil.FindChild(recruitedBtn.gameObject, "Label").GetComponent<UILabel>();
        // Widens the label line for this button's text.
        label.lineWidth = 55;   //每行字数增加

        whiteBtn.ClickHandler += delegate(GameObject sender)
        {
            colorType = (int)Logic.PetRecruitM.PetType.pet;
            SetSelectOb();
        };
        blueBtn.ClickHandler += delegate(GameObject sender)
        {
            colorType = (int)Logic.PetRecruitM.PetType.navy;
            SetSelectOb();
        };
        goldBtn.ClickHandler += delegate(GameObject sender)
        {
            colorType = (int)Logic.PetRecruitM.PetType.king;
            SetSelectOb();
        };

        if (whitePets.Count <= 0)
        {
            List<IRow> whiteAll = Logic.PetRecruitM.FilterPet((int)Logic.PetRecruitM.PetType.pet);
            for (int id = 0; id < whiteAll.Count; id++)
            {
                Logic.Operation.CmdFetchPetData.Go(whiteAll[id].Query<int>("id"));
            }
        }

        // Paging wraps: moving past the last page returns to page 0, and moving before page 0 goes
        // to MAX_PAGE - 1.
        pageUp.ClickHandler += delegate(GameObject sender)
        {
            pageNum++;
            if (pageNum >= MAX_PAGE)
            {
                pageNum = 0;
            }
            ShowRecruitedPets(pageNum);
        };
        pageDown.ClickHandler += delegate(GameObject sender)
        {
            pageNum--;
            if (pageNum < 0)
            {
                pageNum = MAX_PAGE - 1;
            }
            ShowRecruitedPets(pageNum);
        };

        MsgM.RegisterDoneHook("MSG_RECRUIT_PET_INFO", gameObject.GetInstanceID().ToString() + "PetSacrificeUI", OnMsgEventHandler);
    }

    /// <summary>
    /// Applies colorType to the tip and tab markers, requests data for empty caches and redraws
    /// from page 0. The white branch requests all three colors, the others only their own.
    /// </summary>
    void SetSelectOb()
    {
        if (colorType == (int)Logic.PetRecruitM.PetType.pet)
        {
            colorTip.text = L.PetSacrificeUI_19;
            whiteSelect.SetActive(true);
            blueSelect.SetActive(false);
            goldSelect.SetActive(false);
            if (whitePets.Count <= 0)
            {
                List<IRow> whiteAll = Logic.PetRecruitM.FilterPet(colorType);
                for (int id = 0; id < whiteAll.Count; id++)
                {
                    Logic.Operation.CmdFetchPetData.Go(whiteAll[id].Query<int>("id"));
                }
            }
            if (bluePets.Count <= 0)
            {
                List<IRow> blueAll = Logic.PetRecruitM.FilterPet((int)Logic.PetRecruitM.PetType.navy);
                for (int id = 0; id < blueAll.Count; id++)
                {
                    Logic.Operation.CmdFetchPetData.Go(blueAll[id].Query<int>("id"));
                }
            }
            if (grodPets.Count <= 0)
            {
                List<IRow> grodAll = Logic.PetRecruitM.FilterPet((int)Logic.PetRecruitM.PetType.king);
                for (int id = 0; id < grodAll.Count; id++)
                {
                    Logic.Operation.CmdFetchPetData.Go(grodAll[id].Query<int>("id"));
                }
            }
        }
        else if (colorType == (int)Logic.PetRecruitM.PetType.navy)
        {
            colorTip.text = L.PetSacrificeUI_20;
            whiteSelect.SetActive(false);
            blueSelect.SetActive(true);
            goldSelect.SetActive(false);
            if (bluePets.Count <= 0)
            {
                List<IRow> blueAll = Logic.PetRecruitM.FilterPet(colorType);
                for (int id = 0; id < blueAll.Count; id++)
                {
                    Logic.Operation.CmdFetchPetData.Go(blueAll[id].Query<int>("id"));
                }
            }
        }
        else if (colorType == (int)Logic.PetRecruitM.PetType.king)
        {
            colorTip.text = L.PetSacrificeUI_21;
            whiteSelect.SetActive(false);
            blueSelect.SetActive(false);
            goldSelect.SetActive(true);
            if (grodPets.Count <= 0)
            {
                List<IRow> grodAll = Logic.PetRecruitM.FilterPet(colorType);
                for (int id = 0; id < grodAll.Count; id++)
                {
                    Logic.Operation.CmdFetchPetData.Go(grodAll[id].Query<int>("id"));
                }
            }
        }
        else
        {
            colorTip.text = "";
            whiteSelect.SetActive(false);
            blueSelect.SetActive(false);
            goldSelect.SetActive(false);
        }
        ShowRecruitedPets(pageNum = 0);
    }

    /// <summary>
    /// Applies bagType to the screen; sacrifice mode hides the color tabs, shows owned pets and
    /// clears the picked recruit, while recruited mode shows the tabs, clears the selected owned
    /// rid and locks the geter from dragging.
    /// </summary>
    void SetColorSwith()
    {
        if (bagType == "sacrifice")
        {
            recruitedSelect.SetActive(false);
            colorSwith.SetActive(false);
            tip.text = L.PetSacrificeUI_17;
            ShowRecruitedPets(pageNum=0);
            selectedPetID = 0;
            giver.ResetItem();
            if (string.IsNullOrEmpty(geter.petRid) == false)
            {
                geter.EnableDrag(true);
                geter.SetGrowValue(GetGrowValue());
            }
        }
        else
        {
            recruitedSelect.SetActive(true);
            colorSwith.SetActive(true);
            tip.text = L.PetSacrificeUI_18;
            SetSelectOb();
            selectedRid = string.Empty;
            if (string.IsNullOrEmpty(giver.petRid) == false)
            {
                giver.ResetItem();
            }
            if (string.IsNullOrEmpty(geter.petRid) == false)
            {
                geter.EnableDrag(false);
                geter.SetGrowValue(GetGrowValue());
            }
        }
    }
    /// <summary>
    /// Switching modes needs an owned geter. Entering recruited mode always starts on the white
    /// tab, and the selection is cleared before the screen and buttons are rebuilt.
    /// </summary>
    void ClickRecruited(GameObject sender)
    {
        if(string.IsNullOrEmpty(geter.petRid))
        {
            App.alart.Show(L.PetSacrificeUI_22);
            return;
        }
        if (bagType == "sacrifice")
        {
            bagType = "recruited";
            colorType = (int)Logic.PetRecruitM.PetType.pet;
        }
        else
        {
            bagType = "sacrifice";
        }
        PetStoreItem.selectedItem = null;
        ShowPetInfo(geter.petRid);
        SetColorSwith();
        SetButtons();
    }
    /// <summary>
    /// In sacrifice mode shows owned pets through the base paging. Otherwise pages the current
    /// color list sorted by cost ascending, then ID ascending, one list slot per entry and empty
    /// slots past the end.
    /// </summary>
    void ShowRecruitedPets(int page)
    {
        if(bagType == "sacrifice")
        {
            InitMaxPage();
            ShowPets(page);
            return;
        }

        if(PetStoreItem.selectedItem != null)
        {
            PetStoreItem.selectedItem.SetSelected(false);
        }
        if (colorType == (int)Logic.PetRecruitM.PetType.pet)
        {
            curPets = whitePets;
        }
        else if (colorType == (int)Logic.PetRecruitM.PetType.navy)
        {
            curPets = bluePets;
        }
        else if (colorType == (int)Logic.PetRecruitM.PetType.king)
        {
            curPets = grodPets;
        }
        // Page count is at least 1. Example: 17 recruits give ceil(17/8)=3 pages; page 2 starts at
        // index 16, so slot 0 shows the seventeenth recruit and later slots are cleared.
        MAX_PAGE = Mathf.Max(Mathf.CeilToInt(curPets.Count * 1f / 8), 1);
        int startIndex = page * 8;
        curPets.Sort(delegate(int x, int y) {
            if (petsData[x].GetCost() < petsData[y].GetCost())			
                return -1;			
            else if(petsData[x].GetCost() > petsData[y].GetCost())
                return 1;
            else if( x < y)
                return -1;
            else if(x > y)
                return 1;
            else
                return 0;
        });

        for (int i = 0; i < pets.Count; i++)
        {
            if (i + startIndex >= curPets.Count)
            {
                pets[i].SetPet(string.Empty);
            }
            else
            {
                int id = curPets[startIndex + i];
                pets[i].SetPet(petsData[id]);
            }
        }
        pageLabel.text = string.Format("{0}/{1}", page + 1, MAX_PAGE);
    }

    /// <summary>
    /// Handles one recruit's data: the ID's recruit type picks the color list, and a new, valid
    /// recruit is added to that list and petsData once; IDs already listed are skipped.
    /// </summary>
    void OnMsgEventHandler(string cmd, LPCValue para)
    {
        RecruitedPet newPet;
        int id = para.AsMapping["id"].AsInt;
        int type = Logic.PetRecruitM.GetPetRecruitType(id);
        if (type == (int)Logic.PetRecruitM.PetType.pet)
        {
            if (whitePets.IndexOf(id) < 0)
            {
                newPet = new RecruitedPet(id);
                newPet.UpdateThePet(para);
                if (!newPet.isInvalid)
                {
                    whitePets.Add(id);
                    petsData.Add(id, newPet);
                }
            }
        }
        else if (type == (int)Logic.PetRecruitM.PetType.navy)
        {
            if (bluePets.IndexOf(id) < 0)
            {
                newPet = new RecruitedPet(id);
                newPet.UpdateThePet(para);
                if (!newPet.isInvalid)
                {
                    bluePets.Add(id);
                    petsData.Add(id, newPet);
                }
            }
        }
        else if (type == (int)Logic.PetRecruitM.PetType.king)
        {
            if (grodPets.IndexOf(id) < 0)
            {
                newPet = new RecruitedPet(id);
                newPet.UpdateThePet(para);
                if (!newPet.isInvalid)
                {
                    grodPets.Add(id);
                    petsData.Add(id, newPet);
                }
            }
        }
        // If the message is about the current giver, its data, info text and geter preview are
        // refreshed, and a pending refresh is pushed into the giver slot once.
        if (giver.pet != null && giver.pet.ID != 0 && giver.pet.ID == id)
        {
            giver.pet.UpdateThePet(para);
            infoPanel.UpdateText(giver.pet.GetPetRecruitDes(GetSacrificeCost(), "gem"));
            if (string.IsNullOrEmpty(geter.petRid) == false)
            {
                if (isRefreshPet)
                {
                    isRefreshPet = false;
                    giver.SetPet(giver.pet);
                }
                geter.SetGrowValue(GetGrowValue(giver.pet));
            }
            if (infoPanel.isExsitButton(2))
            {
                // The refresh button goes away once all four added stats have reached 5.
                if(giver.pet.dexAdded >=5 && giver.pet.intAdded >= 5 && giver.pet.strAdded >= 5 && giver.pet.vitAdded >= 5)
                {
                    infoPanel.ClearButton(2);
                }
            }
        }

        // A list entry showing this recruit is redrawn with its own recruit data.
        PetSacrificeStoreItem selected = PetStoreItem.selectedItem as PetSacrificeStoreItem;
        if(selected != null && selected.rPet != null && selected.petID != 0 && selected.petID == id)
        {
            selected.SetPet(selected.rPet);
        }
    }
}
