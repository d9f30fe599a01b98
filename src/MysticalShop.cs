/*
 * Runs a paged shop screen with five tabs (item, prop, back, VIP and activity). All tabs share one
 * set of pageSize slot objects, which Awake builds once. Each Show method sets shopType, blanks
 * every slot through PureItems, gathers its list, computes maxPage and fills the slots for
 * curPage. The arrow buttons, server message hooks and user data-field triggers re-run whichever
 * Show method matches shopType. Awake registers the hooks and the baggage listener under the
 * GameObject's instance ID, and OnDestroy removes them with the same key. The static singleton
 * lets MysticalTitle read shopType every frame.
 */
using UnityEngine;
using Logic;
using static Logic.Operation;
using System.Collections.Generic;
using Logic.LPC;

public class MysticalShop : MonoBehaviour
{
    /// <summary>
    /// Assigned inside Awake's Scheduler.Call delegate, not when the component is created.
    /// </summary>
    public static MysticalShop singleton;

    public ScrollInfoPanel infoPanel;
    public CButton itemBtn;
    public CButton propBtn;
    public CButton backBtn;
    public CButton vipBtn;
    public CButton activityBtn;

    public CButton leftArrow;
    public CButton rightArrow;
    public UILabel pageLabel;

    /// <summary>
    /// Appended to the half-icon texture path that Awake requests.
    /// </summary>
    public int imageID = -1;

    public Texture returnIcon;
    public Texture chargeIcon;
    public Texture infoIcon;
    public Texture moneyIcon;
    public Texture gemIcon;
    public Texture shopGemIcon;

    public UITexture image;
    public UIGrid grid;
    public GameObject shopItem;

    /// <summary>
    /// Slot objects created in Awake; every Show method indexes them from 0 to pageSize-1.
    /// </summary>
    private List<GameObject> items = new List<GameObject>();
    /// <summary>
    /// Decides which Show method the arrows and hooks re-run; the values used are "attrib", "back",
    /// "Special", "vipShop" and "activity".
    /// </summary>
    public string shopType = "attrib";
    public int pageSize = 6;
    /// <summary>
    /// curPage is 1-based; each Show method recomputes maxPage, so 5 is only its starting value.
    /// </summary>
    public int curPage = 1;
    public int maxPage = 5;

    /// <summary>
    /// Highlight child of the selected tab button; it is static, so every instance shares it.
    /// </summary>
    private static GameObject lastSelectOb;
    /// <summary>
    /// Passed to PetActivityGiftUI.Show by the third info-panel button.
    /// </summary>
    public static int lastClassID;

    // Use this for initialization
    void Awake()
    {
        // All setup, including the singleton assignment, runs in the delegate given to
        // Scheduler.Call.
        Scheduler.Call(delegate() {
            singleton = this;

            ResourceCtr.DownLoad("Textures/monsterHalfIcon/monsterhalficon_" + imageID.ToString(), delegate(UnityEngine.Object ob) {
                // The texture callback does nothing if image is null when the asset is delivered.
                if (image == null) {
                    return;
                }

                image.mainTexture = ob as Texture;
            }, ResourceCtr.PRIORITY.NORMAL);

            // prepare the special ui
            GameObject InfoPanelPrefab = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
            // The info panel is instantiated under this object and then filled with the attribute
            // rows and buttons below.
            GameObject InfoPanelOb = GameObjectLoader.InstantiateLayer(InfoPanelPrefab, transform);
            this.infoPanel = InfoPanelOb.GetComponent<ScrollInfoPanel>();

            GameObject BackgroundPrefab = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/Background");
            GameObjectLoader.InstantiateLayer(BackgroundPrefab, transform.FindChild("Panel"));

            // init infoPanel
            infoPanel.AddAttribInfo("money", moneyIcon);
            infoPanel.AddAttribInfo("gem", gemIcon);
            infoPanel.AddAttribInfo("shop_gem", shopGemIcon);

            infoPanel.AddButton(returnIcon, delegate(int index) {
                FullScreenUICtr.Close();
            });
            infoPanel.AddButton(chargeIcon, delegate(int index) {
                VipUI.Charge();
            });
            infoPanel.AddButton(infoIcon, delegate(int index) {
				PetActivityGiftUI.Show(lastClassID);
            });

			infoPanel.EnableButton(2, false);

            //event
            itemBtn.ClickHandler += delegate(GameObject sender) {
                // Every tab resets to page 1 first, because curPage is shared across tabs and
                // could be past the new tab's last page.
                curPage = 1;
                SetSelectedOb(sender);
                ShowItemShop();
            };
            propBtn.ClickHandler += delegate(GameObject sender) {
                curPage = 1;
                SetSelectedOb(sender);
                ShowPropShop();
            };
            backBtn.ClickHandler += delegate(GameObject sender) {
                curPage = 1;
                SetSelectedOb(sender);
                ShowBackShop();
            };
            vipBtn.ClickHandler += delegate(GameObject sender) {
                // A VIP rank level of 2 or below gets a recharge prompt; the selection, page and
                // shopType stay as they were.
                if (VipM.GetUserVipRankLevel() <= 2) {
                    MenuFactory.ShowRechargeDialog(L.MenuFactory_2);
                    return;
                }
                
                curPage = 1;
                SetSelectedOb(sender);
                ShowVipShop();
            };
            activityBtn.ClickHandler += delegate(GameObject sender) {
                curPage = 1;
                SetSelectedOb(sender);
                ShowActivityShop();
            };

            // Each hook is keyed by the instance ID string so OnDestroy can remove exactly these
            // registrations. The shop-list reply redraws only while the prop tab is active.
            MsgM.RegisterDoneHook("msg_notify_shop_list", gameObject.GetInstanceID().ToString(), delegate(string cmd, LPCValue para) {
                if (this.shopType.Equals("attrib")) {
                    ShowShopList(para);
                }
            });

            MsgM.RegisterDoneHook("msg_notify_shop_refreshed", gameObject.GetInstanceID().ToString(), delegate(string cmd, LPCValue para) {
                UpdateData();
            });

            // On the VIP tab, a change to the VIP purchase counter refreshes the stored hint level
            // before the redraw, and that level decides which slots ShowVipShop marks as new.
            ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new string[] { "vip_shop_num" }, new Task(delegate(object para, object[] list) {
                if (shopType == "vipShop") {
                    MysticalShopHint.oldVipLevel = VipM.GetUserVipLevel();
                    ShowVipShop();
                }
            }));
            ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new string[] { "charge_vip" }, new Task(delegate(object para, object[] list) {
                // The VIP item ID list is rebuilt first, so either the redraw or the button hint
                // uses the new charge level.
                MysticalShopM.SetVipShopItemID();
                if (shopType == "vipShop") {
                    ShowVipShop();
                } else {
                    UpdateVipShopBtn();
                }
            }));

            MsgM.RegisterDoneHook("msg_notify_activity_shop", gameObject.GetInstanceID().ToString(), delegate(string cmd, LPCValue para) {
                // The activity name is cached for MysticalTitle's countdown before the button is
                // updated.
                MysticalTitle.curActivityName = MysticalShopM.GetCurActivityName();
                UpdateActivityBtn();
                if (shopType == "activity") {
                    ShowActivityShop();
                }
            });
            MsgM.RegisterDoneHook("msg_notify_onsell_activity_shop_items", gameObject.GetInstanceID().ToString(), delegate(string cmd, LPCValue para) {
                if (shopType == "activity") {
                    ShowActivityShop();
                }
            });
            // Either purchase-limit field changes what the activity slots show, so a change to one
            // redraws that tab.
            ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new string[] { "shop_limit_forever", "shop_limit_activity" }, new Task(delegate(object para, object[] list) {
                if (shopType == "activity") {
                    ShowActivityShop();
                }
            }));

            MsgM.RegisterDoneHook("msg_notify_buyable_items", gameObject.GetInstanceID().ToString(), delegate(string cmd, LPCValue para) {
                if (this.shopType.Equals("attrib")) {
                    ShowPropShop();
                }
            });

            ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new string[] { "special_shop_items" }, new Task(delegate(object para, object[] list) {
                if (this.shopType.Equals("attrib")) {
                    // The special items are re-read first, because ShowShopList puts
                    // GetSpecialShopItemsData in front of the server list.
                    MysticalShopM.SetSpecialShopItemsData();
                    ShowPropShop();
                }
            }));

            // Removed in OnDestroy only when ME.isInGame is true.
            ME.user.baggage.eventCarryChange += BaggageChanged;

            UpdateActivityBtn();
            UpdateVipShopBtn();

            //init something
            for (int i = 0; i < pageSize; i++) {
                // Slots are instantiated once here and reused by every tab; a null instantiation
                // is skipped.
                GameObject ob = GameObjectLoader.InstantiateLayer(shopItem, grid.transform);
                if (ob == null) {
                    continue;
                }

                ob.SetActive(true);
                MysticalItem item = ob.GetComponent<MysticalItem>();
                item.index = i;

                items.Add(ob);
            }
            // Every slot stays blank until a tab's data is drawn.
            PureItems();

            // The highlight starts as the overlay child under the first menu button path, so the
            // first SetSelectedOb call hides it.
            lastSelectOb = U3DUtil.FindChildDeep(gameObject, "按钮/MenuBtn1");
            lastSelectOb = U3DUtil.FindChild(lastSelectOb, "遮罩");

        });
    }

    /// <summary>
    /// Hides the previous tab's highlight and shows the overlay child of the clicked button,
    /// remembering it for the next switch.
    /// </summary>
    private void SetSelectedOb(GameObject sender)
    {
        if (null != lastSelectOb) {
            lastSelectOb.SetActive(false);
        }
        lastSelectOb = U3DUtil.FindChild(sender, "遮罩");
        lastSelectOb.SetActive(true);
    }

    /// <summary>
    /// Requests fresh shop lists and wires the page arrows, which are wired only when pageSize is
    /// nonzero.
    /// </summary>
    void Start()
    {
        Scheduler.Call(delegate() {
            UpdateData();
            pageLabel.text = curPage + "/" + maxPage;

            if (pageSize != 0) {
                rightArrow.ClickHandler += delegate(GameObject sender) {
                    // Wraps forward. At maxPage, curPage becomes 0 so the pre-increment lands on
                    // 1; with maxPage 3 the page goes 3 → 0 → 1.
                    if (curPage >= maxPage) {
                        curPage = 0;
                    }
                    pageLabel.text = (++curPage) + "/" + maxPage;

                    // Any other shopType value changes only the label.
                    if (shopType.Equals("attrib")) {
                        ShowPropShop();
                    }
                    else if (shopType.Equals("back")) {
                        ShowBackShop();
                    }
                    else if (shopType == "Special") {
                        ShowItemShop();
                    }
                    else if (shopType == "vipShop") {
                        ShowVipShop();
                    }
                    else if (shopType == "activity") {
                        ShowActivityShop();
                    }
                };
                leftArrow.ClickHandler += delegate(GameObject sender) {
                    // Wraps backward. At page 1, curPage becomes maxPage + 1 so the pre-decrement
                    // lands on maxPage; with maxPage 3 the page goes 1 → 4 → 3.
                    if (curPage <= 1) {
                        curPage = maxPage + 1;
                    }
                    pageLabel.text = (--curPage) + "/" + maxPage;

                    if (shopType.Equals("attrib")) {
                        ShowPropShop();
                    }
                    else if (shopType.Equals("back")) {
                        ShowBackShop();
                    }
                    else if (shopType == "Special") {
                        ShowItemShop();
                    }
                    else if (shopType == "vipShop") {
                        ShowVipShop();
                    }
                    else if (shopType == "activity") {
                        ShowActivityShop();
                    }
                };
            }

            // The help dialog is keyed by this class's type name.
            Coroutine.DispatchService(HelpDialogUI._Show(this.GetType().ToString(), this.gameObject));
        });
    }

    /// <summary>
    /// While the activity is enabled, requests the on-sell items and shows the button. It adds the
    /// hint effect only if the tab has not been shown and no effect is attached yet. Otherwise it
    /// detaches any effect and hides the button.
    /// </summary>
    private void UpdateActivityBtn()
    {
        if (MysticalShopM.GetActivityEnable()) {
            CmdGetOnsellActivityShopItems.Go();
            activityBtn.gameObject.SetActive(true);
            if (!MysticalShopHint.activityIsShow) {
                if (null == activityBtn.gameObject.GetComponent<EffectHintTool>()) {
                    EffectHintTool.Get(activityBtn.gameObject).AttachEffect("EffectPrefabs/ef_ui_008_1", activityBtn.transform);
                }
            }
        } else {
            if (null != activityBtn.gameObject.GetComponent<EffectHintTool>()) {
                activityBtn.gameObject.GetComponent<EffectHintTool>().DetachEffect();
            }
            activityBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Attaches the hint when the VIP rank is at least 3 and either the new-item flag is set or the
    /// user's VIP level is above the stored hint level, but only while this instance's oldVipLevel
    /// is negative. It starts at -1 until ShowVipShop copies it. Otherwise any attached effect is
    /// detached.
    /// </summary>
    private void UpdateVipShopBtn()
    {
        if (VipM.GetUserVipRankLevel() >= 3 && (MysticalShopM.newVipShopItem || MysticalShopHint.oldVipLevel < VipM.GetUserVipLevel())) {
            if (oldVipLevel < 0) {
                if (null == vipBtn.gameObject.GetComponent<EffectHintTool>()) {
                    EffectHintTool.Get(vipBtn.gameObject).AttachEffect("EffectPrefabs/ef_ui_008_1", vipBtn.transform);
                }
            }
        } else {
            if (null != vipBtn.gameObject.GetComponent<EffectHintTool>()) {
                vipBtn.gameObject.GetComponent<EffectHintTool>().DetachEffect();
            }
        }
    }

    /// <summary>
    /// Requests both the goods and the attrib lists; the replies come back through the message
    /// hooks registered in Awake.
    /// </summary>
    private void UpdateData()
    {
        CmdFetchShopList.Go("goods");
        CmdFetchShopList.Go("attrib");


    }

    /// <summary>
    /// Removes the five message hooks under the same instance-ID key and clears the new-item state
    /// in MysticalShopM. If ShowVipShop set oldVipLevel to a non-negative value, it records the
    /// current VIP level as already seen.
    /// </summary>
    void OnDestroy()
    {
        Scheduler.Call(delegate() {
            MsgM.RemoveDoneHook("msg_notify_shop_refreshed", gameObject.GetInstanceID().ToString());
            MsgM.RemoveDoneHook("msg_notify_shop_list", gameObject.GetInstanceID().ToString());

            MsgM.RemoveDoneHook("msg_notify_activity_shop", gameObject.GetInstanceID().ToString());
            MsgM.RemoveDoneHook("msg_notify_onsell_activity_shop_items", gameObject.GetInstanceID().ToString());

            MsgM.RemoveDoneHook("msg_notify_buyable_items", gameObject.GetInstanceID().ToString());

            MysticalShopM.RemoveNewFlag();
            MysticalShopM.RemoveVipShopItemID();
            if (oldVipLevel >= 0) {
                MysticalShopHint.oldVipLevel = VipM.GetUserVipLevel();
                MysticalShopM.newVipShopItem = false;
            }
            // The baggage and dbase unhooking is skipped when ME.isInGame is false.
            if (ME.isInGame) {
                ME.user.baggage.eventCarryChange -= BaggageChanged;
                ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
            }
        });
    }

    /// <summary>
    /// The back tab lists baggage contents, so carry changes redraw only that tab.
    /// </summary>
    private void BaggageChanged(string[] pos)
    {
        if (this.shopType == "back") {
            ShowBackShop();
        }
    }

    public void ShowActivityShop()
    {
        shopType = "activity";
        PureItems();

        // Marks the tab as seen, so UpdateActivityBtn no longer re-adds the hint effect.
        MysticalShopHint.activityIsShow = true;
        if (null != activityBtn.gameObject.GetComponent<EffectHintTool>()) {
            activityBtn.gameObject.GetComponent<EffectHintTool>().DetachEffect();
        }

        List<LPCValue> list = MysticalShopM.GetActivityItems();

        // maxPage is at least 1: 7 items with pageSize 6 give ceil(7/6) = 2, and 0 items give 1.
        maxPage = Mathf.Max(Mathf.CeilToInt(list.Count * 1.0f / pageSize), 1);

        MysticalItem item = null;
        for (int i = 0; i < pageSize; i++) {
            item = items[i].GetComponent<MysticalItem>();
            // Slot i shows list entry (curPage-1)*pageSize+i; on page 2, slot 0 shows entry 6.
            // Slots past the end of the list are blanked.
            int index = ((curPage - 1) * pageSize + i);
            if (index >= list.Count) {
                item.SetEmpty(true);
                continue;
            }
            item.SetActivityData(list[index]);
        }
        pageLabel.text = curPage + "/" + maxPage;
        grid.Reposition();
    }

    public void ShowItemShop()
    {
        // 格式化装备列表
        shopType = "Special";
        PureItems();

        // The keys of this baggage page are matched against the sorted order from GetItems to
        // build uIDList.
        Dictionary<string, Logic.Property> itemList = ME.user.baggage.GetPageCarry(143);
        List<string> uIDList = new List<string>();

        // GetItems sorts the same page's properties, and each one is matched back to its key with
        // ==, which gives the item IDs in sorted order.
        List<Logic.Property> items = GetItems();
        foreach (var item in items) {
            foreach (var uID in itemList.Keys) {
                if (itemList[uID] == item) {
                    uIDList.Add(uID);
                    break;
                }
            }
        }

        MysticalItem mItem = null;
        int j = 0;

        // j runs over the slots while i runs over the absolute indices of curPage. Past the
        // carried count a slot is blanked, and its new marker is cleared when it has one.
        for (int i = (curPage - 1) * pageSize; i < curPage * pageSize; i++) {
            if (i >= itemList.Count) {
                mItem = this.items[j].GetComponent<MysticalItem>();
                mItem.SetEmpty(true);
                if(mItem.newTex != null)
                    mItem.SetNew(false);
                j++;
                continue;
            }
            this.items[j].GetComponent<MysticalItem>().SetData(uIDList[i]);
            mItem = this.items[j].GetComponent<MysticalItem>();
            if(mItem != null&&mItem.newTex != null)
                mItem.SetNew(false);
            j++;
        }

        if (uIDList != null && uIDList.Count > 0) {
            // Ceiling of the ID count over pageSize: 13 IDs with pageSize 6 give 3 pages.
            maxPage = Mathf.CeilToInt(uIDList.Count / (pageSize * 1.0f));
        }
		else {
            maxPage = 1;
        }

        // If curPage is past the new maxPage, for example after items left the page, curPage is
        // clamped and the method calls itself once to draw that page.
        if (curPage > maxPage) {
            curPage = maxPage;
            ShowItemShop();
        }

        pageLabel.text = curPage + "/" + maxPage;
        grid.Reposition();
    }

    /// <summary>
    /// Uses the cached attrib list when there is one. Otherwise it requests the list, and the
    /// shop-list hook draws it when the reply arrives.
    /// </summary>
    public void ShowPropShop()
    {
        shopType = "attrib";
        if (MysticalShopM.GetAttribList() == null) {
            CmdFetchShopList.Go(shopType);
        }
        else {
            ShowShopList(MysticalShopM.GetAttribList());
        }
    }

    /// <summary>
    /// Builds one paged list with the special items first, then the server's item_info entries.
    /// </summary>
    void ShowShopList(LPCValue info)
    {
        PureItems();
        LPCArray list = LPCValueFactory.CreateArray().AsArray;
        list.Append(MysticalShopM.GetSpecialShopItemsData().AsArray);

        list.Append(info.AsMapping["item_info"].AsArray);

        // new_flag counts the leading item_info entries that are new; special items are not part
        // of that count.
        int newFlag = info.AsMapping["new_flag"].AsInt;

        maxPage = Mathf.Max(Mathf.CeilToInt(list.Count * 1.0f / pageSize), 1);
        pageLabel.text = curPage + "/" + maxPage;

        MysticalItem mItem = null;
        int j = 0;

        for (int i = (curPage - 1) * pageSize; i < curPage * pageSize; i++) {
            if (i >= list.Count) {
                mItem = this.items[j].GetComponent<MysticalItem>();
                mItem.SetEmpty(true);
                j++;
                continue;
            }

            LPCValue data = list[i];

            mItem = this.items[j].GetComponent<MysticalItem>();
            mItem.SetData(data);
            // An entry with both itemTpye and id keys uses its id as the slot index. Any other
            // entry gets its position within item_info, so with 2 special items, i = 5 gives index
            // 3.
            if (data.IsMapping && data.AsMapping.ContainsKey("itemTpye") && data.AsMapping.ContainsKey("id")) {
                mItem.index = data.AsMapping["id"].AsInt;
            }
            else {
                mItem.index = i - MysticalShopM.GetSpecialShopItemsData().AsArray.Count;
            }
            j++;
            // The new marker is shown for item_info positions in [0, newFlag). With 2 special
            // items and newFlag 3, i = 2 to 4 are new.
            if ((i - MysticalShopM.GetSpecialShopItemsData().AsArray.Count < newFlag) && (i - MysticalShopM.GetSpecialShopItemsData().AsArray.Count >= 0))
                mItem.SetNew(true);
            else
                mItem.SetNew(false);
        }
        grid.Reposition();
    }

    /// <summary>
    /// Sorts by ksort descending, then by class ID descending, so ksort 5 comes before ksort 2;
    /// equal pairs compare as 0.
    /// </summary>
    List<Property> GetItems()
    {
        List<Property> itemlist = new List<Property>(ME.user.baggage.GetPageCarry(143).Values);
        itemlist.Sort(delegate(Property x, Property y) {
            int ksortX = x.Query<int>("ksort");
            int ksortY = y.Query<int>("ksort");

            if (ksortX < ksortY) {
                return 1;
            }
            else if (ksortX > ksortY) {
                return -1;
            }

            int classX = x.GetClassID();
            int classY = y.GetClassID();

            if (classX < classY) {
                return 1;
            }
            else if (classX > classY) {
                return -1;
            }

            return 0;
        });

        return itemlist;
    }

    /// <summary>
    /// Destroys every slot at once and empties both the slot list and the info panel.
    /// </summary>
    void ClearItems()
    {

        foreach (GameObject ob in items) {
            DestroyImmediate(ob);
        }

        items.Clear();
        infoPanel.Clear();
    }

    /// <summary>
    /// Sets every slot to empty and calls SetPriceOb on it; each Show path calls this before
    /// filling the slots.
    /// </summary>
    void PureItems()
    {
        foreach (GameObject ob in items) {
            MysticalItem item = ob.GetComponent<MysticalItem>();
            item.SetEmpty(true);
            item.SetPriceOb();
        }
    }

    public void ShowBackShop()
    {
        shopType = "back";
        PureItems();

        // Items with a sell_time come first, largest value first; items without one follow in
        // dictionary order.
        Dictionary<string, Logic.Property> itemDic = ME.user.baggage.GetPageCarry(9);
        List<string> items = new List<string>();
        List<string> noSell = new List<string>();
        // Maps each sell_time value back to its item key, so the sorted times can be turned into
        // keys.
        Dictionary<LPCValue, string> logMap = new Dictionary<LPCValue, string>();

        LPCValue sellTimeArray = LPCValueFactory.CreateArray();
        foreach (var item in itemDic.Keys) {
            LPCValue sellTime = itemDic[item].dbase.Query("sell_time");
            if (sellTime != null) {
                logMap.Add(sellTime, item);
                sellTimeArray.AsArray.Add(sellTime);
            }
            else {
                noSell.Add(item);
            }
        }

        if (sellTimeArray != null && sellTimeArray.AsArray.Count > 0) {
            List<LPCValue> sortList = new List<LPCValue>();
            // Returns -1 when x is larger, which gives descending order: times 5, 9, 7 become 9,
            // 7, 5.
            sortList = GameUtil.SortLPCArray(sellTimeArray.AsArray, delegate(LPCValue x, LPCValue y) { 
                if (x.AsInt > y.AsInt) {
                    return -1;
                }

                if (x.AsInt < y.AsInt) {
                    return 1;
                }

                return 0;
            });

            foreach(LPCValue time in sortList){
                items.Add(logMap[time]);
            }
        }

        if (noSell != null && noSell.Count > 0) {
            items.AddRange(noSell);
        }

        MysticalItem mItem = null;
        int j = 0;
        for (int i = (curPage - 1) * pageSize; i < curPage * pageSize; i++) {
            if (i >= itemDic.Count) {
                mItem = this.items[j].GetComponent<MysticalItem>();
                mItem.SetEmpty(true);
                if(mItem.newTex != null)
                    mItem.SetNew(false);
                j++;
                continue;
            }
            this.items[j].GetComponent<MysticalItem>().SetData(items[i]);
            mItem = this.items[j].GetComponent<MysticalItem>();
            if(mItem != null&&mItem.newTex != null)
                mItem.SetNew(false);
            j++;
        }

        // maxPage is the ceiling of count over pageSize, capped at 5. With pageSize 6, 13 items
        // give 3 pages, and 40 items give 7, which is capped to 5.
        if (items != null && items.Count > 0) {
            int n = items.Count;
            if ((n % this.pageSize) > 0) {
                maxPage = n / this.pageSize + 1;
            }
            else {
                maxPage = n / this.pageSize;
            }

            if (maxPage > 5) {
                maxPage = 5;
            }
        }
        else {
            maxPage = 1;
        }

        // Clamps curPage and redraws once, the same way ShowItemShop does.
        if (curPage > maxPage) {
            curPage = maxPage;
            ShowBackShop();
        }

        pageLabel.text = curPage + "/" + maxPage;
        grid.Reposition();
    }

	/// <summary>
	/// Copied from MysticalShopHint.oldVipLevel in ShowVipShop; UpdateVipShopBtn and OnDestroy
	/// treat a negative value as not yet copied.
	/// </summary>
	private int oldVipLevel = -1;
	/// <summary>
	/// Runs through Scheduler.Call. It detaches the VIP hint, pages the VIP item ID list into the
	/// slots and marks the new ones.
	/// </summary>
	private void ShowVipShop(){
        Scheduler.Call(delegate() {
            if (this.vipBtn.gameObject.GetComponent<EffectHintTool>() != null) {
                this.vipBtn.gameObject.GetComponent<EffectHintTool>().DetachEffect();
            }
			shopType = "vipShop";
			PureItems();

			List<int> vipItemID = MysticalShopM.GetVipShopItemID();

			maxPage = Mathf.Max(Mathf.CeilToInt(vipItemID.Count*1.0f / pageSize), 1);

			oldVipLevel = MysticalShopHint.oldVipLevel;
			MysticalItem item = null;
			for (int i = 0; i < pageSize; i++) {
				item = items[i].GetComponent<MysticalItem>();
				int index = ((curPage - 1) * pageSize + i);
				if (index >= vipItemID.Count) {
					item.SetEmpty(true);
					item.SetNew(false);
					continue;
				}
				// An ID with no row blanks its slot but still goes through the new-marker check
				// below.
				if (MysticalShopM.GetVipShopItemRow(vipItemID[index]) == null) {
					item.SetEmpty(true);
				}
				else {
					item.SetVipShopData(vipItemID[index]);
				}

                // An item is new if it needs a higher VIP level than the stored one. It is also
                // new if the new-item flag is set and it is a daily-clear item with zero
                // purchases; && binds tighter than ||, so those three checks form one group.
                if (oldVipLevel < MysticalShopM.GetVipShopItemNeedVip(vipItemID[index]) || MysticalShopM.newVipShopItem && MysticalShopM.GetVipShopItemDailyClear(vipItemID[index]) && MysticalShopM.GetVipShopBuyNum(vipItemID[index]) == 0) {
					item.SetNew(true);
				}
				else {
					item.SetNew(false);
				}
			}

			// On this tab the page label shows the rank needed by the page's first item instead of
			// page numbers. If the page is past the end of the list, the label is left as it was.
			if ((curPage - 1) * pageSize < vipItemID.Count) {
				pageLabel.text = string.Format(L.MysticalItem_4, VipM.GetRankByLevel(MysticalShopM.GetVipShopItemNeedVip(vipItemID[(curPage-1)*pageSize])));
			}
			grid.Reposition();
		});
	}
}
