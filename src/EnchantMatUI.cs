/*
 * Runs the enchant-material bag screen, which lists the player's enchant or enchase materials in a
 * grid and offers purchase, gamble, compose and decompose actions. DataInit reads the mapping for
 * the current bagType into the ordered dataSort. Init then grows or hides grid rows to fit it, and
 * Redraw gives each slot its id through EnchantMatItem.SetData. These three run in that order
 * whenever the bag type or the underlying user fields change. The static singleton and
 * enchantItemPropId are shared with EnchantMatItem, which calls back into ShowInfo and
 * InitButtons. Update turns the stored free-purchase timestamps into countdown labels and sets the
 * moneyFree and gemFree flags that the pricing reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Logic;
using Logic.LPC;

public class EnchantMatUI : MonoBehaviour
{
    [HideInInspector]
    public ScrollInfoPanel infoPanel;
    public UIGrid grid;
    public UIDraggablePanel draggablePanel;
    public UIScrollBar scrollBar;
    public GameObject Item;
    public Texture returnTex;
    public Texture composeTex;
    public Texture decomposeTex;
    public Texture moneyTex;
    public Texture gemTex;
    public CButton btnMoney;
    public CButton btnGem;
    public CButton btnVip;
    public UILabel moneyLab;
    public UILabel moneyTimeLab;
    public UILabel gemLab;
    public UILabel gemTimeLab;
    public UILabel vipLab;
    public UILabel vipTimeLab;
    public GameObject bg1;
    public GameObject bg2;
    public CButton enchantBtn;
    public CButton enchaseBtn;
    public CButton returnBtn;
    /// <summary>
    /// Set during Awake's setup; EnchantMatItem reaches this screen only through this field.
    /// </summary>
    public static EnchantMatUI singleton;
    /// <summary>
    /// Id last chosen in the grid. It is static so that a slot can take the highlight back after
    /// Redraw has reordered the items.
    /// </summary>
    public static int enchantItemPropId = 0;
    /// <summary>
    /// bagNum is the minimum number of rows shown even when few materials exist. rowNum is the
    /// number of slots per row and matches the four Item children of each row prefab.
    /// </summary>
    const int bagNum = 6;
    const int rowNum = 4;
    public string bagType = "enchant";
    public static int MONEY_BUY_1 = COST.BUY_1_NORMAL;
    public static int MONEY_BUY_10 = COST.BUY_10_NORMAL;
    public static int GEM_BUY_1 = COST.BUY_1_ADVANCE;
    public static int GEM_BUY_10 = COST.BUY_10_ADVANCE;
    int GEM_GAMBLE = COST.DAILY_DIAMOND_LOTTERY;
    /// <summary>
    /// Mapping from material id to held count for the current bag type; EnchantMatItem reads its
    /// counts from here.
    /// </summary>
    public LPCValue data;
    /// <summary>
    /// Ids with a positive count, in the display order built by DataInit.
    /// </summary>
    List<int> dataSort = new List<int>();
    /// <summary>
    /// Flat list of slot objects, four per row, so row r starts at index r * rowNum.
    /// </summary>
    List<GameObject> items = new List<GameObject>();
    int gemTime;
    int freeTime;
    int moneyFreeTime;
    int gemFreeTime;
    bool moneyFree;
    bool gemFree;

    void Awake()
    {
        // The trigger fields below are all registered under this object's instance ID, which
        // OnDestroy uses to remove them.
        Scheduler.Call(new Scheduler.SafeCallFunc(() => {
            singleton = this;
            GameObject p = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
            GameObject go = GameObjectLoader.InstantiateLayer(p, GetComponentInChildren<UIPanel>().transform);
            infoPanel = go.GetComponent<ScrollInfoPanel>();
            infoPanel.AddAttribInfo("money", moneyTex);
            infoPanel.AddAttribInfo("gem", gemTex);
            GameObject bg = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/Background");
            GameObjectLoader.InstantiateLayer(bg, GetComponentInChildren<UIPanel>().transform);
            bagType = "enchant";
            // ClearButtons uses infoPanel, so it must come after the panel is created above.
            // DataInit fills dataSort here so that Init and Redraw in Start have data to lay out.
            ClearButtons();
            DataInit();
            UpdateGambleTime();
            btnMoney.ClickHandler += (GameObject sender) =>
            {
                LPCValue para = LPCValueFactory.CreateMapping();
                para.AsMapping.Add("title", LPCValueFactory.Create(L.EnchantMatUI_5));
                string desc = L.EnchantMatUI_6;
                desc += L.EnchantMatUI_7;
                para.AsMapping.Add("desc", LPCValueFactory.Create(desc));
                para.AsMapping.Add("enableBtn1", LPCValueFactory.Create(1));
                para.AsMapping.Add("lblBtn1", LPCValueFactory.Create(L.EnchantMatUI_25));
                // While the free single purchase is available, the price label is left out; Update
                // refreshes moneyFree every frame.
                if (!moneyFree)
                {
                    para.AsMapping.Add("lblMoney1", LPCValueFactory.Create(EnchantMatUI.MONEY_BUY_1));
                }
                para.AsMapping.Add("enableBtn2", LPCValueFactory.Create(1));
                para.AsMapping.Add("lblBtn2", LPCValueFactory.Create(L.EnchantMatUI_26));
                para.AsMapping.Add("lblMoney2", LPCValueFactory.Create(EnchantMatUI.MONEY_BUY_10));
                para.AsMapping.Add("iconMoney1", LPCValueFactory.Create("money"));
                para.AsMapping.Add("iconMoney2", LPCValueFactory.Create("money"));
                para.AsMapping.Add("iconBox", LPCValueFactory.Create("OpenBox0"));
                para.AsMapping.Add("iconLight", LPCValueFactory.Create("光效1"));
                OptionDialog.ShowDialog(para, () =>
                {
                    DoBuyEnchant(1);
                }, () =>
                {
                    DoBuyEnchant(2);
                }, null);
            };

            // Same dialog layout as the money button, but priced in gems and mapped to purchase
            // types 3 and 4.
            btnGem.ClickHandler += (GameObject sender) =>
            {
                LPCValue para = LPCValueFactory.CreateMapping();
                para.AsMapping.Add("title", LPCValueFactory.Create(L.EnchantMatUI_8));
                string desc = L.EnchantMatUI_9;
                desc += L.EnchantMatUI_10;
                para.AsMapping.Add("desc", LPCValueFactory.Create(desc));
                para.AsMapping.Add("enableBtn1", LPCValueFactory.Create(1));
                para.AsMapping.Add("lblBtn1", LPCValueFactory.Create(L.EnchantMatUI_25));
                if (!gemFree)
                {
                    para.AsMapping.Add("lblMoney1", LPCValueFactory.Create(EnchantMatUI.GEM_BUY_1));
                }
                para.AsMapping.Add("enableBtn2", LPCValueFactory.Create(1));
                para.AsMapping.Add("lblBtn2", LPCValueFactory.Create(L.EnchantMatUI_26));
                para.AsMapping.Add("lblMoney2", LPCValueFactory.Create(EnchantMatUI.GEM_BUY_10));
                para.AsMapping.Add("iconMoney1", LPCValueFactory.Create("gem"));
                para.AsMapping.Add("iconMoney2", LPCValueFactory.Create("gem"));
                para.AsMapping.Add("iconBox", LPCValueFactory.Create("钻石宝箱"));
                para.AsMapping.Add("iconLight", LPCValueFactory.Create("光效1"));
                OptionDialog.ShowDialog(para, () =>
                {
                    DoBuyEnchant(3);
                }, () =>
                {
                    DoBuyEnchant(4);
                }, null);
            };

            btnVip.ClickHandler += (GameObject sender) =>
            {
                LPCValue para = LPCValueFactory.CreateMapping();
                para.AsMapping.Add("title", LPCValueFactory.Create(L.EnchantMatUI_11));
                string desc = L.EnchantMatUI_12;
                desc += L.EnchantMatUI_13;
                para.AsMapping.Add("desc", LPCValueFactory.Create(desc));
                // The free option is enabled only while freeTime is positive, and the gem option
                // only while gemTime is positive; UpdateGambleTime sets both.
                para.AsMapping.Add("enableBtn1", LPCValueFactory.Create(freeTime > 0 ? 1 : 0));
                para.AsMapping.Add("lblBtn1", LPCValueFactory.Create(L.EnchantMatUI_27));
                para.AsMapping.Add("lblTimes1", LPCValueFactory.Create(string.Format(L.EnchantMatUI_14, freeTime)));
                para.AsMapping.Add("enableBtn2", LPCValueFactory.Create(gemTime > 0 ? 1 : 0));
                para.AsMapping.Add("lblBtn2", LPCValueFactory.Create(L.EnchantMatUI_28));
                para.AsMapping.Add("lblMoney2", LPCValueFactory.Create(GEM_GAMBLE));
                // Players whose VIP rank level is above zero see the remaining gem-gamble count;
                // everyone else sees a fixed text instead.
                if (Logic.VipM.GetUserVipRankLevel() > 0)
                {
                    para.AsMapping.Add("lblTimes2", LPCValueFactory.Create(string.Format(L.EnchantMatUI_14, gemTime)));
                }
                else
                {
                    para.AsMapping.Add("lblTimes2", LPCValueFactory.Create(L.EnchantMatUI_21));
                }
                para.AsMapping.Add("iconMoney1", LPCValueFactory.Create("money"));
                para.AsMapping.Add("iconMoney2", LPCValueFactory.Create("gem"));
                para.AsMapping.Add("iconBox", LPCValueFactory.Create("OpenBox0"));
                para.AsMapping.Add("iconLight", LPCValueFactory.Create("光效1"));
                para.AsMapping.Add("iconVIP", LPCValueFactory.Create("VIP"));
                OptionDialog.ShowDialog(para, () =>
                {
                    SoundPlay.Play("ef_btn_029");
                    Logic.Operation.CmdEnchantGamble.Go("free");
                }, () =>
                {
                    // The gem balance is checked locally first, and a shortfall opens the recharge
                    // dialog instead of sending the gamble command.
                    if (ME.user.QueryGem() < GEM_GAMBLE)
                    {
                        SoundPlay.Play("ef_btn_010");
                        MenuFactory.ShowRechargeDialog();
                    }
                    else
                    {
                        SoundPlay.Play("ef_btn_029");
                        Logic.Operation.CmdEnchantGamble.Go("gem");
                    }
                }, null);
            };

            // Read once here, then kept current by the trigger below so that Update's countdowns
            // follow changes on the user record.
            moneyFreeTime = Logic.ME.user.Query<int>("money_buy_enchant_free_time");
            gemFreeTime = Logic.ME.user.Query<int>("gem_buy_enchant_free_time");
            Logic.ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(),
                new string[]{
                "money_buy_enchant_free_time",
                "gem_buy_enchant_free_time"
            },
            new Task((object para, object[] list) =>
                {
                    moneyFreeTime = Logic.ME.user.Query<int>("money_buy_enchant_free_time");
                    gemFreeTime = Logic.ME.user.Query<int>("gem_buy_enchant_free_time");
                }));

            Logic.ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(),
                new string[]{
                "enchant_gamble_time",
                "charge_vip"
            },
            new Task((object para, object[] list) =>
                {
                    UpdateGambleTime();
                }));

            // When the held materials change on the user record, the list is rebuilt in the
            // required order: DataInit sorts, Init sizes the rows from the new count, and Redraw
            // assigns the slots.
            Logic.ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(),
                new string[]{
                "blacksmith_enchant",
                "blacksmith_enchase"
            },
            new Task((object para, object[] list) =>
                {
                    DataInit();
                    Init();
                    Redraw();
                }));

            returnBtn.ClickHandler += (sender) =>
            {
                Coroutine.DispatchService(_Destroy(), gameObject, null, string.Empty);
            };


            enchantBtn.ClickHandler += (sender) =>
            {
                EnchantBtnClick();
            };

            enchaseBtn.ClickHandler += (sender) =>
            {
                EnchaseBtnClick();
            };

        }));
    }

    public void EnchantBtnClick()
    {
        if (bagType == "enchant")
        {
            return;
        }

        // The mask child is shown on the now-active tab button and hidden on the other one.
        U3DUtil.FindChild(enchantBtn.gameObject, "遮罩").SetActive(true);
        U3DUtil.FindChild(enchaseBtn.gameObject, "遮罩").SetActive(false);

        bagType = "enchant";
        // The scroll position resets and any selection is dropped before the rebuild, because the
        // old id belongs to the other bag.
        scrollBar.scrollValue = 0;
        if (EnchantMatItem.selectedItem != null)
        {
            EnchantMatItem.selectedItem.SetSelected(false);
        }
        ClearButtons();
        DataInit();
        Init();
        Redraw();
    }

    /// <summary>
    /// Mirror of EnchantBtnClick for the enchase bag, with the two masks swapped.
    /// </summary>
    public void EnchaseBtnClick()
    {
        if (bagType == "enchase")
        {
            return;
        }

        U3DUtil.FindChild(enchantBtn.gameObject, "遮罩").SetActive(false);
        U3DUtil.FindChild(enchaseBtn.gameObject, "遮罩").SetActive(true);

        bagType = "enchase";
        scrollBar.scrollValue = 0;
        if (EnchantMatItem.selectedItem != null)
        {
            EnchantMatItem.selectedItem.SetSelected(false);
        }
        ClearButtons();
        DataInit();
        Init();
        Redraw();
    }

    /// <summary>
    /// true shows the second background and the return button and moves both tab buttons left to
    /// make room. false hides the return button and places the tabs symmetrically at -50 and 50.
    /// </summary>
    public void SetTitle(bool enable)
    {
        if (enable)
        {
            bg1.SetActive(false);
            bg2.SetActive(true);
            returnBtn.gameObject.SetActive(true);
            returnBtn.transform.localPosition = new Vector3(99f, -52f, 0f);
            enchantBtn.transform.localPosition = new Vector3(-103f, -52f, 0f);
            enchaseBtn.transform.localPosition = new Vector3(-3f, -52f, 0f);
        }
        else
        {
            bg1.SetActive(true);
            bg2.SetActive(false);
            returnBtn.gameObject.SetActive(false);
            enchantBtn.transform.localPosition = new Vector3(-50f, -52f, 0f);
            enchaseBtn.transform.localPosition = new Vector3(50f, -52f, 0f);
        }
    }

    /// <summary>
    /// Types 1 and 2 are priced in money at MONEY_BUY_1 and MONEY_BUY_10; types 3 and 4 are priced
    /// in gems at GEM_BUY_1 and GEM_BUY_10. When the matching free flag is set, the single-price
    /// threshold drops to 0. On a shortfall the method returns before sending the command and
    /// before the confirm sound. For gems it also destroys the dialog if one was passed.
    /// </summary>
    public void DoBuyEnchant(int type, GameObject dialog)
    {
        switch (type)
        {
            case 1:
                if (Logic.ME.user.QueryAttrib("money") < (moneyFree ? 0 : MONEY_BUY_1))
                {
                    MenuFactory.ShowMoneyExcDialog(L.EnchantMatUI_18, null, null);
                    return;
                }
                Logic.Operation.CmdBuyEnchantMaterial.Go(1);
                break;
            case 2:
                if (Logic.ME.user.QueryAttrib("money") < MONEY_BUY_10)
                {
                    MenuFactory.ShowMoneyExcDialog(L.EnchantMatUI_18, null, null);
                    return;
                }
                Logic.Operation.CmdBuyEnchantMaterial.Go(2);
                break;
            case 3:
                if (Logic.ME.user.QueryGem() < (gemFree ? 0 : GEM_BUY_1))
                {
                    MenuFactory.ShowRechargeDialog();
                    if (dialog != null)
                        GameObject.DestroyImmediate(dialog);
                    return;
                }
                Logic.Operation.CmdBuyEnchantMaterial.Go(3);
                break;
            case 4:
                if (Logic.ME.user.QueryGem() < GEM_BUY_10)
                {
                    MenuFactory.ShowRechargeDialog();
                    if (dialog != null)
                        GameObject.DestroyImmediate(dialog);
                    return;
                }
                Logic.Operation.CmdBuyEnchantMaterial.Go(4);
                break;
        }
        SoundPlay.Play("ef_btn_001");
    }

    /// <summary>
    /// Overload used by the purchase dialogs; it passes no dialog, so nothing is closed on a gem
    /// shortfall.
    /// </summary>
    public void DoBuyEnchant(int type)
    {
        DoBuyEnchant(type, null);
    }

    /// <summary>
    /// Init and Redraw expect dataSort to be filled already by DataInit in Awake's setup.
    /// </summary>
    void Start()
    {
        Scheduler.Call(new Scheduler.SafeCallFunc(() => {
            Init();
            Redraw();
            Coroutine.DispatchService(_Start(), gameObject, null, string.Empty);

            Coroutine.DispatchService(HelpDialogUI._Show(this.GetType().ToString(), gameObject));
        }));
    }

    /// <summary>
    /// Waits until this screen is active in the hierarchy, then after a short delay hides the
    /// blacksmith screen.
    /// </summary>
    IEnumerator _Start()
    {
        while (!gameObject.activeInHierarchy)
        {
            yield return null;
        }
        yield return new WaitForMSeconds(100);

        if (BlackSmithUI.singleton != null)
        {
            BlackSmithUI.singleton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Removes every trigger registered under this instance ID in Awake, so their callbacks stop
    /// once this object is gone.
    /// </summary>
    void OnDestroy()
    {
        Logic.ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
    }

    /// <summary>
    /// The remaining seconds are split into hours, minutes and seconds. For example, 3725 left
    /// gives 3725 / 3600 = 1, 3725 % 3600 / 60 = 2 and 3725 % 60 = 5, shown as 01, 02 and 05. Once
    /// the stored time is no longer ahead of server time, the free text is shown and the flag that
    /// waives the single price is set.
    /// </summary>
    void Update()
    {
        if (moneyFreeTime > Logic.Communicate.ServerTime)
        {
            moneyTimeLab.text = string.Format(
                L.EnchantMatUI_20,
                ((moneyFreeTime - Logic.Communicate.ServerTime) / 3600).ToString("D2"),
                ((moneyFreeTime - Logic.Communicate.ServerTime) % 3600 / 60).ToString("D2"),
                ((moneyFreeTime - Logic.Communicate.ServerTime) % 60).ToString("D2")
            );
            moneyLab.text = L.EnchantMatUI_19;
            moneyFree = false;
        }
        else
        {
            moneyTimeLab.text = L.EnchantMatUI_23;
            moneyLab.text = string.Format(L.EnchantMatUI_24, 1);
            moneyFree = true;
        }

        if (gemFreeTime > Logic.Communicate.ServerTime)
        {
            gemTimeLab.text = string.Format(
                L.EnchantMatUI_20,
                ((gemFreeTime - Logic.Communicate.ServerTime) / 3600).ToString("D2"),
                ((gemFreeTime - Logic.Communicate.ServerTime) % 3600 / 60).ToString("D2"),
                ((gemFreeTime - Logic.Communicate.ServerTime) % 60).ToString("D2")
            );
            gemLab.text = L.EnchantMatUI_19;
            gemFree = false;
        }
        else
        {
            gemTimeLab.text = L.EnchantMatUI_23;
            gemLab.text = string.Format(L.EnchantMatUI_24, 1);
            gemFree = true;
        }
    }

    /// <summary>
    /// Resets the info panel to just the return button; InitButtons starts from this before adding
    /// any action buttons.
    /// </summary>
    public void ClearButtons()
    {
        infoPanel.ClearButton();
        infoPanel.AddButton(returnTex, (index) =>
        {
            Coroutine.DispatchService(_Destroy(), gameObject, null, string.Empty);
        });
    }

    /// <summary>
    /// Reactivates the blacksmith screen and waits until it is really active. It then opens that
    /// screen's first menu for the enchant bag or its second for enchase, and destroys this screen
    /// after a short delay.
    /// </summary>
    IEnumerator _Destroy()
    {
        if (BlackSmithUI.singleton != null)
        {
            BlackSmithUI.singleton.gameObject.SetActive(true);

            while (!BlackSmithUI.singleton.gameObject.activeInHierarchy)
            {
                yield return null;
            }

            if (bagType == "enchant")
            {
                BlackSmithUI.singleton.MenuClicked(BlackSmithUI.singleton.menuBtns[0]);
            }
            else if (bagType == "enchase")
            {
                BlackSmithUI.singleton.MenuClicked(BlackSmithUI.singleton.menuBtns[1]);
            }
        }

        yield return new WaitForMSeconds(100);
        Destroy(gameObject);
    }

    /// <summary>
    /// The row count is ceil(ids / rowNum), never below bagNum. With 30 ids that gives ceil(30 / 4)
    /// = 8 rows and a scroll wheel factor of 8 - 3 + 1 = 6; with 10 ids, ceil(2.5) = 3 is raised to
    /// 6. Existing rows beyond the count are hidden, not destroyed, and missing rows are created
    /// with their four children appended to items.
    /// </summary>
    void Init()
    {
        int total = Mathf.CeilToInt(dataSort.Count * 1f / rowNum);
        total = Mathf.Max(total, bagNum);
        draggablePanel.scrollWheelFactor = total - 3 + 1;
        // Looping to the larger of the needed and existing row counts lets one pass both hide
        // surplus rows and create missing ones.
        for (int index = 0; index < Mathf.Max(total, items.Count / rowNum); index++)
        {
            if (index < items.Count / rowNum)
            {
                if (index < total)
                {
                    items[index * rowNum].transform.parent.gameObject.SetActive(true);
                }
                else
                {
                    items[index * rowNum].transform.parent.gameObject.SetActive(false);
                }
            }
            else
            {
                GameObject go = GameObjectLoader.InstantiateLayer(Item, grid.transform);
                go.SetActive(true);
                items.Add(U3DUtil.FindChild(go, "Item0"));
                items.Add(U3DUtil.FindChild(go, "Item1"));
                items.Add(U3DUtil.FindChild(go, "Item2"));
                items.Add(U3DUtil.FindChild(go, "Item3"));
            }
        }
        grid.Reposition();
    }

    public void InitButtons()
    {
        ClearButtons();

        // Action buttons are added only while a non-empty slot is selected.
        if (EnchantMatItem.selectedItem != null && EnchantMatItem.selectedItem.propId > 0)
        {
            int propId = EnchantMatItem.selectedItem.propId;

            if (bagType == "enchant")
            {
                // Materials with this color tag get no compose button.
                if (BlackSmithUIM.GetPropertyColor(propId) != "[e4751b]")
                {
                    infoPanel.AddButton(composeTex, (index) =>
                    {
                        // At least 10 must be held. The dialog is also passed the held count
                        // rounded down to a multiple of 10, so 37 gives 30.
                        if (10 > (EnchantMatItem.selectedItem.count))
                        {
                            App.alart.Show(string.Format(L.BlackSmith_9, 10));
                            return;
                        }
                        BuyInputDialog.ShowDialog(
                            L.BlackSmith_24,
                            string.Format(L.BlackSmith_25, BlackSmithUIM.GetPropertyName(propId), BlackSmithUIM.GetColorNextLevel(propId)),
                            L.BlackSmith_26 + BlackSmithUIM.GetColorNextLevel(propId) + L.BlackSmith_29,
                            L.BlackSmith_28,
                            L.BlackSmith_27,
                            100,
                            10,
                            EnchantMatItem.selectedItem.count - EnchantMatItem.selectedItem.count % 10,
                            0.1,
                            (count) =>
                            {
                                Logic.Operation.CmdBlackSmithAction.Go("smelt_material", Logic.Operation.PackArgs(
                                    "enchant_id", propId,
                                    "cost_num", count
                                ));
                            },
                            null
                        );
                    });
                }
            }
            else if (bagType == "enchase")
            {
                // Enchase materials get a decompose button; its confirmation text looks up
                // decomposeColor2Char by the material's color tag.
                infoPanel.AddButton(decomposeTex, (index) =>
                {
                    MenuFactory.ShowBoolDialogAltSound(
                        string.Format(L.BlackSmith_11, 20, BlackSmithUIM.decomposeColor2Char[BlackSmithUIM.GetEnchaseColor(propId)]),
                        string.Empty,
                        (dialog) =>
                        {
                            Logic.Operation.CmdBlackSmithAction.Go("resolve_hierogram", Logic.Operation.PackArgs(
                                "enchase_id", propId
                            ));
                        },
                        "ef_btn_029"
                    );
                });
            }
        }
    }

    /// <summary>
    /// Ids with a count above zero are grouped by color tag. Each group is sorted in ascending
    /// order and appended in the order [d9d9d9], [46bfb8], [ffc75a], [e4751b], and unrecognised
    /// tags join the first group. A null or non-mapping value leaves dataSort empty, so Init falls
    /// back to bagNum empty rows.
    /// </summary>
    void DataInit()
    {
        if (bagType == "enchant")
        {
            data = ME.user.Query("blacksmith_enchant");
        }
        else if (bagType == "enchase")
        {
            data = ME.user.Query("blacksmith_enchase");
        }
        dataSort.Clear();

        if (data == null || !data.IsMapping)
        {
            return;
        }

        List<int> cList = new List<int>();
        List<int> bList = new List<int>();
        List<int> yList = new List<int>();
        List<int> tList = new List<int>();
        string color = string.Empty;

        foreach (int key in data.AsMapping.Keys)
        {
            if (data.AsMapping[key].AsInt <= 0)
            {
                continue;
            }

            if (bagType == "enchant")
            {
                color = BlackSmithUIM.GetPropertyColor(key);
            }
            else if (bagType == "enchase")
            {
                color = BlackSmithUIM.GetEnchaseColor(key);
            }

            if (color == "[d9d9d9]")
            {
                cList.Add(key);
            }
            else if (color == "[46bfb8]")
            {
                bList.Add(key);
            }
            else if (color == "[ffc75a]")
            {
                yList.Add(key);
            }
            else if (color == "[e4751b]")
            {
                tList.Add(key);
            }
            else
            {
                cList.Add(key);
            }            
        }

        cList.Sort();
        bList.Sort();
        yList.Sort();
        tList.Sort();

        dataSort.AddRange(cList);
        dataSort.AddRange(bList);
        dataSort.AddRange(yList);
        dataSort.AddRange(tList);

        // For enchase, the grouped order is then re-sorted as a whole by GetEnchaseSort, higher
        // values first, with ties broken by ascending id.
        if (bagType == "enchase")
        {
            dataSort.Sort((x, y) =>
            {
                if (BlackSmithUIM.GetEnchaseSort(x) < BlackSmithUIM.GetEnchaseSort(y))
                {
                    return 1;
                }
                else if (BlackSmithUIM.GetEnchaseSort(x) > BlackSmithUIM.GetEnchaseSort(y))
                {
                    return -1;
                }
                else
                {
                    if (x > y)
                    {
                        return 1;
                    }
                    else if (x < y)
                    {
                        return -1;
                    }
                    else
                    {
                        return 0;
                    }
                }
            });
        }
    }

    /// <summary>
    /// Returns early while the object is inactive, so the slots keep their old contents until a
    /// later call.
    /// </summary>
    void Redraw()
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        grid.Reposition();
        for (int i = 0; i < items.Count; i++)
        {
            // Row prefab children may lack the component, so it is added the first time it is
            // needed.
            EnchantMatItem item = items[i].GetComponent<EnchantMatItem>();
            if (item == null)
            {
                item = items[i].AddComponent<EnchantMatItem>();
            }

            if (i < dataSort.Count)
            {
                // Slots are filled from the end of dataSort. With ids [5, 9, 12], slot 0 gets 12,
                // slot 1 gets 9 and slot 2 gets 5, and every later slot gets 0, which blanks it.
                item.SetData(dataSort[dataSort.Count - 1 - i]);
            }
            else
            {
                item.SetData(0);
            }
        }

        // Applies the highlight again and refreshes the info text and buttons for the remembered
        // slot, since its data may have changed.
        if (EnchantMatItem.selectedItem != null)
        {
            EnchantMatItem.selectedItem.SetSelected(true);
        }
    }

    public void ShowInfo(int propId)
    {
        infoPanel.UpdateText(BlackSmithUIM.GetBlacksmithDesc(propId, bagType));
    }

    /// <summary>
    /// Reads both remaining gamble counts, which the VIP dialog uses to enable its two buttons.
    /// </summary>
    void UpdateGambleTime()
    {
        gemTime = BlackSmithUIM.GetGemGambleTime();
        freeTime = BlackSmithUIM.GetFreeGambleTime();
        vipLab.text = string.Format(L.EnchantMatUI_24, freeTime);
        vipTimeLab.text = L.EnchantMatUI_23;
    }
}
