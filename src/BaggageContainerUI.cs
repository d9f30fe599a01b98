/*
 * Drives one page of the player's baggage grid. It builds twelve item slots from a template and
 * fills them with the items carried on container page 1, sorted so equipment comes before other
 * items, and it locks slots beyond the baggage capacity. Assigning the selected property rebuilds
 * the action buttons, cost icons and description on BaggageUI's info panel, so many handlers
 * re-assign it just to refresh the panel. Button callbacks read the selection again when clicked
 * and send Operation commands, often after a confirm dialog. Start registers carry, message,
 * field-trigger and player-selection hooks that re-run Redraw or the setter, and OnDestroy removes
 * them under the same keys.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic;
using Logic.LPC;

public class BaggageContainerUI : MonoBehaviour
{
    /// <summary>
    /// Set inside the deferred Start callback, so it stays null until that callback has run; the
    /// double-click handler checks it before use.
    /// </summary>
    public static BaggageContainerUI instance;

    public GameObject itemPrefab;

    /// <summary>
    /// Slot components in grid order; index j shows the j-th item of the current page. InitItems
    /// writes indices 1 to PAGE_SIZE-1 by index, so the list must already hold at least PAGE_SIZE
    /// entries, with the template in slot 0.
    /// </summary>
    public List<BaggageItem> items = new List<BaggageItem>();

    public BaggagePageSwitch pageSwitch;

    public UIGrid grid;

    const int MIN_COUNT = 36;

    /// <summary>
    /// Slots per page: GetItems skips PAGE_SIZE * page sorted items, and Redraw unlocks at most
    /// this many slots.
    /// </summary>
    const int PAGE_SIZE = 12;

    /// <summary>
    /// Gem price of the compose button for class 52294; it is shown as the button cost and checked
    /// again in BtnComposeFruit.
    /// </summary>
    const int COMPOSE_FRUIT_COST = 98;

    /// <summary>
    /// Each of these four lists holds the three part class ids of one composable pet. In the
    /// selected setter, an equipment piece in a list counts as plain equipment only once the
    /// matching pet is owned; until then it gets a Use button, and BtnUseClick composes the pet
    /// when all three parts are carried.
    /// </summary>
    public static List<int> diabloParts = new List<int>() { 48030, 48031, 48032 };

    public static List<int> mephistoParts = new List<int>() { 48052, 48053, 48054 };

    public static List<int> tairieParts = new List<int>() { 48071, 48072, 48073 };

    public static List<int> mechassaultParts = new List<int>() { 48074, 48075, 48076 };


    /// <summary>
    /// Backing field. Assigning it directly skips the button rebuild, so code that needs the panel
    /// refreshed assigns selected instead.
    /// </summary>
    BaggageItem _selected;

    public BaggageItem selected
    {
        get{
            return _selected;
        }

        // Every assignment, including re-assigning the current value, clears the btc and bec focus
        // and rebuilds all buttons from scratch. This is why refresh paths write selected =
        // _selected.
        set{
            _selected = value;
            BaggageUI.instance.btc.ItemLostFocus ();
            BaggageUI.instance.bec.ItemLostFocus();
            BaggageUI.instance.HideBtnIcons();
            // Empty slots carry an empty rid, so they fall to the else branch and only clear the
            // description text.
            if (_selected != null && !string.IsNullOrEmpty(_selected.rid)) {
                _selected.selected = true;
                Property proSel = Rid.FindObjectByRid (_selected.rid);
                // An item that no longer resolves leaves the panel without buttons or text, and it
                // also skips the loop that unhighlights other slots.
                if (proSel == null)
                    return;
                // Counts the buttons added so far. Each AddButton is followed by an increment, so
                // SetButtonCost and EnableButton called with position address the button just
                // added. For example, a sellable stone adds Sell (1), then Synthetic (2), and
                // EnableButton(2, ...) greys out Synthetic.
                int position = 0;
                if (PropertyM.IsGodEquip(proSel))
                {
                    BaggageUI.instance.info.AddButton(BaggageUI.instance.btGodEquip, delegate(int index) {
                        UseGodEquip(proSel);
                    });
                    position++;
                }
                if (PropertyM.IsCanSell (proSel)) {
                    BaggageUI.instance.info.AddButton(BaggageUI.instance.btSell, delegate(int index) {
                        BtnSellClick(null);
                    });
                    position++;
                }

                if (PropertyM.IsEquipment(proSel) ||
                    PropertyM.IsDevilEquip(proSel)) {
                    BaggageUI.instance.info.AddButton(BaggageUI.instance.btEquip, delegate(int index) {
                        BtnEquipClick(null);
                    });
                    position++;
                }

                int classId = proSel.GetClassID();
                bool isPlainEquip = false;
                if (PropertyM.IsEquipment(proSel))
                {
                    // A part piece is plain equipment only if its pet is already owned. For
                    // example, class 48031 with L.PetM_14 not owned leaves isPlainEquip false, so
                    // the piece gets a Use button below.
                    if ((!diabloParts.Contains(classId) || PetM.IsOwnPet(L.PetM_14)) &&
                        (!mephistoParts.Contains(classId) || PetM.IsOwnPet(L.PetM_15)) &&
                        (!tairieParts.Contains(classId) || PetM.IsOwnPet(L.PetM_17)) &&
                        (!mechassaultParts.Contains(classId) || PetM.IsOwnPet(L.PetM_18)))
                        isPlainEquip = true;
                }

                // Items that are not plain equipment, god equipment, skill items or devil
                // equipment get a use-type button: stones and chips get Synthetic, and everything
                // else gets Use.
                if (!isPlainEquip && !PropertyM.IsGodEquip(proSel) && !PropertyM.IsSkillItem(proSel) && !PropertyM.IsDevilEquip(proSel))
                {
                    if (!PropertyM.IsStone(proSel) && !PropertyM.IsChip(proSel))
                    {
                        BaggageUI.instance.info.AddButton(BaggageUI.instance.btUse, delegate(int index) {
                            BtnUseClick(null);
                        });
                        position++;
                    }
                        
                    if (PropertyM.IsStone(proSel))
                    {
                        BaggageUI.instance.info.AddButton(BaggageUI.instance.btSynthetic, delegate(int index) {
                            BtnUseClick(null);
                        });
                        position++;

                        // The required stack size comes from the item config's serialized dbase.
                        // With compose_need 10 and 9 carried, the Synthetic button is added but
                        // disabled.
                        IRow gc = GameConfig_item.FindByClassId(classId);
                        LPCValue cfg = LPCRestoreString.RestoreFromString(gc.Query<string>("dbase"));
                        if (proSel.GetAmount() < cfg.AsMapping["compose_need"].AsInt)
                        {
                            BaggageUI.instance.info.EnableButton(position, false, false);
                        }
                    }

                    if (PropertyM.IsChip(proSel))
                    {
                        BaggageUI.instance.info.AddButton(BaggageUI.instance.btSynthetic, delegate(int index) {
                            BtnUseClick(null);
                        });
                        position++;

                        // Chips read their required amount from the equip_chip config row's arg
                        // mapping instead of the item config.
                        IRow equip_chip_conf = GameConfig_equip_chip.instance.FindByKey("id", proSel.Query<int>("equip_chip_id"));
                        LPCValue equipCfg = LPCRestoreString.RestoreFromString(equip_chip_conf.Query<string>("arg"));

                        int chip_amount_needed = equipCfg.AsMapping["compose_need_amount"].AsInt;
                        if (proSel.GetAmount() < chip_amount_needed)
                        {
                            BaggageUI.instance.info.EnableButton(position, false, false);
                        }
                    }
                }

                // ShowBulkathUserBtn is counted only when it returns true, which keeps position
                // aligned with the buttons it places.
                if(BaggageUI.instance.ShowBulkathUserBtn(classId, proSel.GetRid()))
					position++;

                if (PropertyM.IsSkillBook(proSel) || PropertyM.IsStone(proSel) || PropertyM.IsChip(proSel))
                {
                    BaggageUI.instance.info.AddButton(BaggageUI.instance.btRefine, delegate(int index) {
                        BtnRefineClick();
                    });
                    position++;
                }

                // Book equipment gets upgrade and downgrade buttons only at user level 20 or
                // above, and the currency strip then shows gems.
                if (PropertyM.IsBookEquip(proSel) && ME.user.QueryAttrib("level") >= 20)
                {
                    int curLevel = proSel.Query<int>("book_level");
                    int bookMaxLevel = proSel.Query<int>("max_level", false);


                    if ( curLevel < bookMaxLevel )
                    {
                        int lineage_point = 0;
                        int gem = 0;
						// Fills both upgrade prices for the current level. The lineage-point
						// button always appears below max level; the gem button appears only when
						// the gem price is positive.
						PropertyDescM.GetBookEquipUpgradeCost(curLevel, ref lineage_point, ref gem);


                        BaggageUI.instance.info.AddButton(BaggageUI.instance.btBookup0, delegate(int index) {
                            BtnBookUp0Click(null);
                        });
                        position ++;

                        BaggageUI.instance.info.SetButtonCost(position, lineage_point, BaggageUI.instance.iconLineage);

                        if( gem > 0 )
                        {
                            BaggageUI.instance.info.AddButton(BaggageUI.instance.btBookup1, delegate(int index) {
                                // The gem balance is checked at click time, not when the button is
                                // built, so a change in gems between the two is caught here.
                                if (ME.user.QueryAttrib("gem") < gem)
                                {
                                    MenuFactory.ShowRechargeDialog();
                                    return;
                                }
                                BtnBookUp1Click(null);
                            });
                            position ++;
                            BaggageUI.instance.info.SetButtonCost(position, gem, BaggageUI.instance.iconGem);
                        }
                    }

                    // Level 1 cannot be lowered, so the downgrade button needs curLevel above 1;
                    // its gem price comes from GetBookEquipDownCost.
                    if( curLevel > 1 )
                    {
                        int gem = 0;
                        
                        BaggageUI.instance.info.AddButton(BaggageUI.instance.btBookdown, delegate(int index) {
                            BtnBookDownClick(null);
                        });
                        position ++;
 
                        PropertyDescM.GetBookEquipDownCost(curLevel, ref gem);
                        BaggageUI.instance.info.SetButtonCost(position, gem, BaggageUI.instance.iconGem);
                    }

                    BaggageUI.instance.ShowGem();
                }
                else if (PropertyM.IsDevilEquip(proSel))
                {
                    BaggageUI.instance.ShowDevilMetal();
                }
                else
                {
                    // Book equipment below user level 20 also lands here and shows money.
                    BaggageUI.instance.ShowMoney();
                }

                // Remould is offered only while the blacksmith screen is open, for ordinary
                // equipment whose equip position has a totem level of 10 or more.
                if (BlackSmithUIM.isOpen && PropertyM.IsEquipment(proSel) && !PropertyM.IsBookEquip(proSel) && !PropertyM.IsGemEquip(proSel))
                {
                    string equip_pos = EquipM.SelectEquipPos(proSel.Query<int>("equip_type"), BaggageUI.player);
                    if (BaggageTotemContainer.GetLevByEquipPos(equip_pos) >= 10)
                    {
                        BaggageUI.instance.info.AddButton(BaggageUI.instance.btRemould, delegate(int index) {
                            BtnRemouldClick(null);
                        });
                        position ++;
                    }
                }

                // Class 52294 gets a compose button priced at COMPOSE_FRUIT_COST gems, which stays
                // disabled below a stack of 3. The handler receives the button's GameObject via
                // GetButton(index).
                if (classId == 52294)
                {
                    BaggageUI.instance.info.AddButton(BaggageUI.instance.btSynthetic, delegate(int index) {
                        BtnComposeFruit(BaggageUI.instance.info.GetButton(index));
                    });
                    position ++;
                    BaggageUI.instance.info.SetButtonCost(position, COMPOSE_FRUIT_COST, BaggageUI.instance.iconGem);
                    if (proSel.GetAmount() < 3)
                    {
                        BaggageUI.instance.info.EnableButton(position, false, false);
                    }
                    
                }

                // Devil equipment needs user level 58 for its upgrade and downgrade buttons.
                if(PropertyM.IsDevilEquip(proSel) && ME.user.QueryAttrib("level") >= 58)
                {
                    LPCValue sub = proSel.Query<LPCValue>("devil_sub");
                    int max_Level = proSel.Query<int>("max_level", false);
                    int sub_num = proSel.Query<int>("sub_num");
                    // 目前背包钻石装备的最低等级
                    int lowest_level = 10000;
                    if (sub == null)
                        lowest_level = 1;
                    else{
                        // The lowest sub level drives the upgrade: with no devil_sub it is 1,
                        // otherwise it is the minimum of the first sub_num entries. For example,
                        // entries 4, 2, 6 with sub_num 3 give 2, and with max_level 10 the upgrade
                        // button appears. A sub_num of 0 leaves 10000, which keeps the button
                        // hidden unless max_level exceeds 10000.
                        for (int i = 0; i < sub_num; i++)
                        {
                            if (sub.AsArray[i].AsInt < lowest_level)
                                lowest_level = sub.AsArray[i].AsInt;
                        }
                    }
                    if(lowest_level < max_Level)
                    {
                        int lineage_point = 0;
                        int metal_cost = 0;
                        PropertyDescM.GetDevilEquipUpgradeCost(lowest_level, ref lineage_point, ref metal_cost);

                        BaggageUI.instance.info.AddButton(BaggageUI.instance.btUpgrade, delegate(int index) {
                            BtnDevilEquipUp(null);
                        });
                        position++;
                    }
                    // Downgrade needs both sub levels and a positive metal_cost on the item, and
                    // its label shows the fixed COST.DEGRADE_DEVIL_COST gem price.
                    int metal = proSel.Query<int>("metal_cost");
                    if (sub != null && metal > 0)
                    {
                        int gemCost = COST.DEGRADE_DEVIL_COST;

                        BaggageUI.instance.info.AddButton(BaggageUI.instance.btBookdown, delegate(int index) {
                            BtnDevilEquipDown(null);
                        });
                        position++;

                        BaggageUI.instance.info.SetButtonCost(position, gemCost, BaggageUI.instance.iconGem);
                    }
                }

                // Text is refreshed last, after all buttons exist; _ReShowDesc only rewrites the
                // description and does not re-enter this setter.
                _ReShowDesc(proSel.GetRid());
            }else{
                BaggageUI.instance.info.UpdateText (string.Empty);
            }

            // Unhighlights every other slot, and with null it clears them all. The early return
            // for an unresolved item skips this step.
            foreach (BaggageItem item in items)
                if (item != _selected && item != null)
                    item.selected = false;
        }
    }


    // Use this for initialization
    void Start()
    {
        // Setup is deferred through Scheduler.Call, so instance, the slots and the hooks exist
        // only after this callback runs. The order matters: InitItems fills the slots before the
        // first selection, and the auto-select at the end needs slot 0 to exist.
        Scheduler.Call(delegate() {
            instance = this;


            InitItems();


            //to listen carry
            ME.user.baggage.eventCarryChange += OnCarryChange;

            // These hook names are the keys OnDestroy uses to remove the handlers, so both places
            // must use the same strings.
            MsgM.RegisterDoneHook("MSG_OBJECT_UPDATED", "bc_ItemUpdate", OnItemUpdate);

            MsgM.RegisterDoneHook("MSG_NOTIFY_COMPOSE_PET", "cost_gem_hint", CostGemHint);

            //to listen task_pet
            ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new string[] { "task_pet" }, new Task(delegate(object para, object[] list) {
                // A change to task_pet re-runs the setter for the current slot, so buttons that
                // depend on owned pets, such as the part checks, update. The trigger is keyed by
                // this GameObject's instance id, which OnDestroy removes.
                if (_selected != null)
                    this.selected = _selected;
                }));

            // listen player selected
            PlayerSelector.singleton.playerSelected += PlayerSelect;

            // Selects slot 0 only when it shows an item, giving the panel an initial description.
            if (this.selected == null && items[0].rid != string.Empty)
                this.selected = items[0];
        });
    }

    /// <summary>
    /// When another character becomes the target, the panel is rebuilt for the current selection,
    /// because equip positions and use checks depend on BaggageUI.player.
    /// </summary>
    void PlayerSelect(string rid)
    {
        if (this.selected != null && this.selected.rid != null)
            ReShowDesc(this.selected.rid);
    }


    void OnDestroy()
    {
        // Teardown is also deferred. The baggage event and field trigger are removed only while
        // ME.isInGame; the message hooks and the player selection handler are always removed.
        Scheduler.Call(delegate() {

            if (ME.isInGame)
            {
                ME.user.baggage.eventCarryChange -= OnCarryChange;
                ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
            }

            MsgM.RemoveDoneHook("MSG_OBJECT_UPDATED", "bc_ItemUpdate");
            MsgM.RemoveDoneHook("MSG_NOTIFY_COMPOSE_PET", "cost_gem_hint");
            PlayerSelector.singleton.playerSelected -= PlayerSelect;
        });
    }


    /// <summary>
    /// Clears only the slot highlights; _selected and the info panel stay as they are.
    /// </summary>
    public void ItemLostFocus()
    {
        foreach (BaggageItem item in items)
            if (item != null)
                item.selected = false;
    }


    /// <summary>
    /// Selects the slot holding the item at a carry position, but only when nothing is selected, so
    /// it never replaces an existing choice. An empty position returns at once.
    /// </summary>
    public void SetSelEquipItem(string pos)
    {
        Property pro = ME.user.baggage.GetCarryByPos(pos);
        if (pro == null)
            return;
        
        foreach (BaggageItem item in items)
        {
            if (item != null && item.rid == pro.GetRid() && selected == null)
                this.selected = item;
        }
    }


    void InitItems()
    {
        // Slot 0 is the template; its clones go under the grid and are written into indices 1 to
        // PAGE_SIZE-1.
        GameObject exptOb = items[0].gameObject;

        for (int i = 1; i < PAGE_SIZE; i += 1)
        {
            GameObject item = GameObjectLoader.InstantiateLayer(exptOb, grid.transform);
            items[i] = item.GetComponent<BaggageItem>();
        }
        

        // Every slot, the template included, gets two handlers. A click routes through the
        // selected setter; a double click equips equipment or devil equipment, and other item
        // kinds ignore it.
        foreach (BaggageItem item in items)
        {
            item.GetComponent<CButton>().ClickHandler += delegate(GameObject sender) {
                selected = sender.GetComponent<BaggageItem>();
            };

            item.GetComponent<CButton>().DoubleClickHandler += delegate(GameObject sender) {
                BaggageItem bi = sender.GetComponent<BaggageItem>();
                if (bi == null || string.IsNullOrEmpty(bi.rid))
                    return;
                Property pro = Rid.FindObjectByRid(bi.rid);
                if (pro == null)
                    return;
                if (PropertyM.IsEquipment(pro) || PropertyM.IsDevilEquip(pro))
                {
                    if (instance != null)
                        instance.BtnEquipClick(null);
                }
            };
        }

        // Reposition lays out the clones before Redraw fills them.
        grid.Reposition();

        Redraw();
    }

    public void Redraw()
    {
        // The current page's sorted items, at most PAGE_SIZE of them.
        List<Property> items = GetItems();

        int page = pageSwitch.page;
        // Unlocked slots on this page are the baggage page size minus the slots of earlier pages,
        // capped at PAGE_SIZE. For a size of 30, page 0 gives 12 and page 2 gives min(30 - 24, 12)
        // = 6, so slots 6 to 11 are locked.
        int count = Mathf.Min((ME.user.baggage.GetPageSize(1) - page * PAGE_SIZE),PAGE_SIZE);
        
        
        // Unlocked slots get their collider back and hide the lock overlay. Locked slots below are
        // emptied, lose their collider so clicks do nothing, and show the lock sprite.
        for (int j = 0; j < count; j++) {
            if (this.items [j] != null) {
                BoxCollider box = this.items [j].gameObject.GetComponent<BoxCollider>();
                box.enabled = true;
                this.items [j].colorOb.gameObject.SetActive(false);
            }
        }
        
        for (int k = count; k < PAGE_SIZE; k++) {
            if (this.items [k] != null) {
                this.items [k].rid = string.Empty;
                this.items [k].Redraw ();
                BoxCollider box = this.items [k].gameObject.GetComponent<BoxCollider>();
                box.enabled = false;
                this.items [k].colorOb.spriteName = "方形锁80";
                this.items [k].colorOb.gameObject.SetActive(true);
            }
        }
        
        // Fills slots from the page list; a null entry renders as an empty slot.
        for (int i = 0; i < items.Count; i++) {
            if (this.items [i] == null)
                continue;
            Property pro = items [i];

            if (pro == null) {
                this.items [i].rid = string.Empty;
            } else {
                this.items [i].rid = pro.GetRid ();

            }

            this.items [i].Redraw ();
        }

        // Clears unlocked slots past the last item, so items from a previous page or a removed
        // item do not linger.
        for (int j = items.Count; j < count; j++) {
            if (this.items [j] == null) {
                continue;
            }
            this.items [j].rid = string.Empty;
            this.items [j].Redraw ();
        }
        
        // Re-validates the selection. If its rid no longer resolves, for instance after a sale or
        // after the last unit was used, the selection is cleared; otherwise it is re-assigned so
        // the buttons reflect new amounts.
        if (_selected != null) {
            if (_selected.rid == null) {
                this.selected = null;
            } else {
                Property pro = Rid.FindObjectByRid (_selected.rid);
                
                if (pro == null) {
                    this.selected = null;
                } else {
                    this.selected = _selected;
                }
            }
        }

        // Items shown on this page are reported as viewed.
        SetItemViewed(items);
    }

    void SetItemViewed(List<Property> list)
    {
        // Collects the rids of items flagged is_new == 1 and sends a single CmdMarkViewed for all
        // of them; nothing is sent when none are new.
        LPCValue v = LPCValueFactory.CreateArray();

        foreach(Property pro in list)
        {
            if(pro.Query<int>("is_new")==1)
            {
                v.AsArray.Add(LPCValueFactory.Create(pro.GetRid()));
            }
        }

        if(v.AsArray.Count > 0)
            Operation.CmdMarkViewed.Go(v);
    }

    void OnCarryChange(string[] poses)
    {
        // Only non-equipment positions count. pos ends as the last such position in the array and
        // is used to reselect, and Redraw runs once however many positions changed.
        string pos = string.Empty;

        bool number = false;

        // have to redraw when there are any changes happened on container.
        foreach (string p in poses) {
            if (ContainerConfig.IS_EQUIP_POS(p))
                continue;

            pos = p;

            number = true;
        }

        if (number == true) {
            Redraw();
        }
        // select item after change
        if (pos.Length > 0)
            this.SetSelEquipItem(pos);
    }


    List<Property> GetItems()
    {
        List<Property> items = new List<Property>();

        // Every entry is cast to Item and asked IsEquipment, so page 1 must hold Item objects.
        List<Property> PropertyItem = new List<Property>(ME.user.baggage.GetPageCarry(1).Values);
        // sort
        List<Property> equips = new List<Property>();
        List<Property> others = new List<Property>();
        foreach(Property pro in PropertyItem)
        {
            Item item = (pro as Item);
            if(item.IsEquipment())
            {
                equips.Add(pro);
            }
            else
            {
                others.Add(pro);
            }
        }

        // Equip types in this list sort in list order, so type 50 comes first and 23 second. The
        // rule applies only when both types are listed; otherwise the comparison falls to the next
        // keys.
        List<int> typeSort = new List<int>(){
            50, 23, 8, 5, 6, 1,
            37, 13, 38, 14, 21,
            11, 9, 41, 16,
            49, 48
        };
        // Ranks colors. The equipment comparer puts the higher index first, giving 196, 197, 195,
        // 194, 193, with unlisted colors (index -1) last.
        List<int> colorSort = new List<int>(){
            193, 194, 195, 197, 196
        };

        // Equipment order is listed type order, then higher level_request first, then color rank,
        // then higher ksort first, then lower class_id first. For example, two type-5 items
        // needing levels 40 and 30 put the level-40 item first.
        equips.Sort(delegate(Property x, Property y) {
            int xType = x.Query<int>("equip_type");
            int yType = y.Query<int>("equip_type");
            if (typeSort.Contains(xType) && typeSort.Contains(yType)) {
                int xTypeIndex = typeSort.IndexOf(xType);
                int yTypeIndex = typeSort.IndexOf(yType);
                if (xTypeIndex < yTypeIndex) {
                    return -1;
                } else if (xTypeIndex > yTypeIndex) {
                    return 1;
                }
            }
            int xLevel = x.Query<int>("level_request");
            int yLevel = y.Query<int>("level_request");
            if (xLevel < yLevel) {
                return 1;
            } else if (xLevel > yLevel) {
                return -1;
            }
            int xColor = x.Query<int>("color");
            int yColor = y.Query<int>("color");
            int xColorIndex = colorSort.IndexOf(xColor);
            int yColorIndex = colorSort.IndexOf(yColor);
            if (xColorIndex < yColorIndex) {
                return 1;
            } else if (xColorIndex > yColorIndex) {
                return -1;
            }
            int xksort = x.Query<int>("ksort");
            int yksort = y.Query<int>("ksort");
            if (xksort < yksort) {
                return 1;
            } else if (xksort > yksort) {
                return -1;
            }
            int xClassId = x.Query<int>("class_id");
            int yClassId = y.Query<int>("class_id");
            if (xClassId < yClassId) {
                return -1;
            } else if (xClassId > yClassId) {
                return 1;
            }
            
            return 0;
        });
        // Other items sort by ascending ksort, then descending class_id; the later keys only
        // separate items of the same class.
        others.Sort(delegate(Property x, Property y) {
            int xksort = x.Query<int>("ksort");
            int yksort = y.Query<int>("ksort");
            if (xksort < yksort) {
                return -1;
            } else if (xksort > yksort) {
                return 1;
            }
            int xClassId = x.Query<int>("class_id");
            int yClassId = y.Query<int>("class_id");
            if (xClassId < yClassId) {
                return 1;
            } else if (xClassId > yClassId) {
                return -1;
            }
            // Lineage rarity is compared only when both items carry a lineage_id, and the higher
            // rarity comes first.
            if((x.Query<int>("lineage_id")!=0)&&(y.Query<int>("lineage_id") != 0)){
                int lineage_rarity_x = LineageM.GetLineageRarity(x.Query<int>("lineage_id"));
                int lineage_rarity_y = LineageM.GetLineageRarity(y.Query<int>("lineage_id"));
                if (lineage_rarity_x < lineage_rarity_y)
                    return 1;
                else if (lineage_rarity_x > lineage_rarity_y)
                    return -1;
            }

            int xlineageId = x.Query<int>("lineage_id");
            int ylineageId = y.Query<int>("lineage_id");
            if (xlineageId < ylineageId) {
                return -1;
            } else if (xlineageId > ylineageId) {
                return 1;
            }
            // For two skill items, the values SkillM.findIdByType stores for their skill types are
            // compared, higher first; an unknown or empty type counts as 0.
            if((x.Query<int>("skill_id")!=0)&&(y.Query<int>("skill_id") != 0)){
                string xSkillType = SkillM.GetSkillType(x.Query<int>("skill_id"));
                string ySkilltype = SkillM.GetSkillType(y.Query<int>("skill_id"));
                int xSkillLevel = 0;
                int ySkillLevel = 0;
                if (!string.IsNullOrEmpty(xSkillType) && SkillM.findIdByType.ContainsKey(xSkillType))
                    xSkillLevel = (int)SkillM.findIdByType[xSkillType];
                if (!string.IsNullOrEmpty(ySkilltype) && SkillM.findIdByType.ContainsKey(ySkilltype))
                    ySkillLevel = (int)SkillM.findIdByType[ySkilltype];

                if (xSkillLevel < ySkillLevel)
                    return 1;
                else if (xSkillLevel > ySkillLevel)
                    return -1;
            }

            // Next come higher skill_level first, lower ex_skill_id and skill_id first, then
            // higher jigsaw_id and miracle_id first.
            int xSkillLevelRequest = x.Query<int>("skill_level");
            int ySkillLevelRequest = y.Query<int>("skill_level");

            if (xSkillLevelRequest < ySkillLevelRequest)
                return 1;
            else if (xSkillLevelRequest > ySkillLevelRequest)
                return -1;


            int xExSkillId = x.Query<int>("ex_skill_id");
            int yExSkillId = y.Query<int>("ex_skill_id");
            if (xExSkillId < yExSkillId) {
                return -1;
            } else if (xExSkillId > yExSkillId) {
                return 1;
            }
            int xSkillId = x.Query<int>("skill_id");
            int ySkillId = y.Query<int>("skill_id");
            if (xSkillId < ySkillId) {
                return -1;
            } else if (xSkillId > ySkillId) {
                return 1;
            }

            int xJigsawId = x.Query<int>("jigsaw_id");
            int yJigsawId = y.Query<int>("jigsaw_id");
            if (xJigsawId < yJigsawId) {
                return 1;
            } else if (xJigsawId > yJigsawId) {
                return -1;
            }

            int xMiracleId = x.Query<int>("miracle_id");
            int yMiracleId = y.Query<int>("miracle_id");
            if (xMiracleId < yMiracleId) {
                return 1;
            } else if (xMiracleId > yMiracleId) {
                return -1;
            }
            return 0;
        });

        // Equipment always precedes other items in the final order.
        PropertyItem.Clear();
        PropertyItem.AddRange(equips);
        PropertyItem.AddRange(others);

        //get 12 items in total
        int page = pageSwitch.page;

        // Page p starts at sorted index PAGE_SIZE * p and stops after PAGE_SIZE items. With 30
        // items, page 1 yields indices 12 to 23 and page 2 yields 24 to 29; a page past the end
        // yields an empty list.
        for (int i = PAGE_SIZE * page; i < PropertyItem.Count; i++) {

            Property o = PropertyItem[i] as Property;
            items.Add(o);
            if (items.Count == PAGE_SIZE)
                break;
        }
        return items;
    }

    public List<Property> getAllProperty()
    {
        // Combines the carried items of pages 141, 1 and 142, in that order and without sorting.
        List<Property> list = new List<Property>();

        list = new List<Property>(ME.user.baggage.GetPageCarry(141).Values);

        list.AddRange(new List<Property>(ME.user.baggage.GetPageCarry(1).Values));
        list.AddRange(new List<Property>(ME.user.baggage.GetPageCarry(142).Values));

        return list;
    }


    /// <summary>
    /// Sells amount units of the selected item. Items that PropertyM.IsSpecialItem reports are
    /// moved with DoDropItem instead of being sold, and the selection is cleared either way.
    /// </summary>
    private void DoSellItem(int amount)
    {
        if (_selected != null && _selected.rid != null)
        {
            string rid = _selected.rid;

            Property pro = Rid.FindObjectByRid(rid);

            if (PropertyM.IsSpecialItem(pro))
            {
                DoDropItem();
            }
            else
            {
                Operation.CmdSellProperty.Go(rid, amount);
            }
            
            this.selected = null;
        }
    }
    /// <summary>
    /// Moves the selected item from its page-1 position to a free position of page 143 through
    /// CmdSwitchProperty, then clears the selection.
    /// </summary>
    void DoDropItem()
    {
        if (_selected != null && _selected.rid != null)
        {
            string rid = _selected.rid;
            
            string posTo = ME.user.baggage.GetFreePos(143);
            string posFrom = ME.user.baggage.GetCurPos(1, rid);
            
            Operation.CmdSwitchProperty.Go(posFrom, posTo);
            this.selected = null;
        }
    }
    /// <summary>
    /// Same as the amount overload with a fixed amount of 1. The confirm dialogs of BtnSellClick
    /// call this one, so each confirmation sells a single unit.
    /// </summary>
    private void DoSellItem()
    {
        if (_selected != null && _selected.rid != null)
        {
            int defaultCount = 1;
            string rid = _selected.rid;
            
            Property pro = Rid.FindObjectByRid(rid);
            
            if (PropertyM.IsSpecialItem(pro))
            {
                DoDropItem();
            }
            else
            {
                Operation.CmdSellProperty.Go(rid, defaultCount);
            }
            
            this.selected = null;
        }
    }

    private void BtnSellClick(GameObject sender)
    {
        Debug.Log("BtnSellClick");
        // Items whose color resolves to either of the two listed NGUI codes sell without a prompt,
        // unless they are god equipment.
        string strSelRID = string.Empty;
        if (_selected != null && _selected.rid != null)
        {
            strSelRID = _selected.rid;
        }
        else
        {
            return;
        }
        Property item = Logic.Rid.FindObjectByRid(strSelRID);
        if (item == null)
            return;
        string name = item.Query<string>("name");
        string colorName = ColorLPC.GetNGUIColor(ColorLPC.GetColorString(item.Query<int>("color")));
        bool isTipNeeded = true;
        if (colorName == "[d9d9d9]" || colorName == "[46bfb8]")
        {
            if(!PropertyM.IsGodEquip(item))
                isTipNeeded = false;
        }

        // A single unit of ordinary equipment with any valid enchant or enchase stones always gets
        // the titled warning dialog, even for those colors. Stacks of more than one skip the stone
        // check.
        if (item.GetAmount() == 1)
        {
            bool isNeededShow = false;
            int propertyCount = 0;
            if (PropertyM.IsEquipment(item) && !PropertyM.IsBookEquip(item) && !PropertyM.IsGemEquip(item))
            {
                int stoneCount = 0;
                if (item.Query("enchant_cost") != null && item.Query("enchant_cost").IsArray)
                {
                    stoneCount += BlackSmithUIM.GetValidEnchantCount(item.Query("enchant_cost").AsArray);
                }
                if (item.Query("enchase_cost") != null && item.Query("enchase_cost").IsArray)
                {
                    stoneCount += item.Query("enchase_cost").AsArray.Count;
                }
                propertyCount = propertyCount + stoneCount;

                if (propertyCount > 0)
                    isNeededShow = true;
            }
            
            if (isNeededShow)
            {
                string strDes = string.Format(L.BaggageContainerUI_2, colorName, name, "[d9d9d9]");
                MenuFactory.ShowBoolDialog(L.BaggageContainerUI_31, strDes, delegate(GameObject dialog) {
                    DoSellItem();
                });
            }
            else
            {
                if (isTipNeeded)
                {
                    MenuFactory.ShowBoolDialog(string.Format(L.BaggageContainerUI_2, colorName, name, "[d9d9d9]"), string.Empty, delegate(GameObject dialog) {
                        DoSellItem();
                    });
                }
                else
                {
                    DoSellItem();
                }
            }
        }
        else
        {
            if (isTipNeeded)
            {
                MenuFactory.ShowBoolDialog(string.Format(L.BaggageContainerUI_2, colorName, name, "[d9d9d9]"), string.Empty, delegate(GameObject dialog) {
                    DoSellItem();
                });
            }
            else
            {
                DoSellItem();
            }
        }
        // Recorded as soon as the click is handled, whether or not a dialog is later confirmed.
        NewBie.RecordNewbieOp("BaggageEquip", "Sell");
    }
    public void BtnEquipClick(GameObject sender)
    {
        string strSelRID = string.Empty;

        if (_selected != null && !string.IsNullOrEmpty(_selected.rid))
        { 
            strSelRID = _selected.rid;
        }
        else
        { 
            return;
        }

        Property itemOb = Logic.Rid.FindObjectByRid(strSelRID);

        if(itemOb == null)
            return;

        // The target position depends on who is shown. The user gets a slot from SelectEquipPos; a
        // pet gets the first bind position for BOOK, GEM and DEVIL_ITEM types, and its pet equip
        // position otherwise.
        int nEquipType = itemOb.Query<int>("equip_type");
        string strPos = string.Empty;

        if (BaggageUI.player == ME.GetRid())
        {
            strPos = EquipM.SelectEquipPos(nEquipType, BaggageUI.player);
        }
        else
        {
            string type = EquipM.GetStringEquipTypeName(nEquipType);
            if (type == "BOOK" || type == "GEM" || type == "DEVIL_ITEM")
            {
                string[] arr = EquipM.GetBindInfo(nEquipType);
                if (arr.Length > 0)
                {
                    strPos = arr[0];
                }
            }
            else
            {
                strPos = EquipM.GetPetEquipPos(nEquipType, BaggageUI.player);
            }
        }

        // No command is sent when no position was found; UnloadProperty and the newbie record run
        // either way.
        if (strPos.Length > 0)
        { 
            Operation.CmdEquip.Go(strSelRID, BaggageUI.player, strPos);
        }
        ME.user.UnloadProperty(itemOb);
        NewBie.RecordNewbieOp("BaggageEquip", "Equip");
    }

    private void BtnRefineClick()
    { 
        string strTip = string.Empty;
        string strSelRID = string.Empty;
        
        if (_selected != null && _selected.rid != null)
        {
            strSelRID = _selected.rid;
        }
        else
        {
            return;
        }
        
        Property itemOb = Rid.FindObjectByRid(strSelRID);

        if (itemOb == null)
            return;
        
        // The decomposition route depends on class id 54507, class id 54508, stone or chip; any
        // other item does nothing.
        int classId = itemOb.GetClassID();

        // 技能书分解
        if(classId == 54507)
        {
            // The tip is formatted only when the description has at least two entries; otherwise
            // the dialog opens with an empty message.
            List<string> des = PropertyDescM.GetSkillBookDesc(classId, itemOb.dbase,true,false);
            if (des != null && des.Count >1)
            {
                strTip = string.Format(L.BaggageContainerUI_1, des[0], des[1], "[d9d9d9]");
            }
            MenuFactory.ShowBoolDialogAltSound(strTip, string.Empty, delegate(GameObject dialog) {
                Operation.CmdSkillBookDecompose.Go(strSelRID);
            }, "ef_btn_013");
        }
        else if (classId == 54508) // 超凡技能书分解
        {
            // A missing ex_skill_id is treated as 0.
            int skillId = itemOb.dbase.Query("ex_skill_id") == null ? 0 : itemOb.dbase.Query("ex_skill_id").AsInt;

            MenuFactory.ShowBoolDialogAltSound(string.Format(L.BaggageContainerUI_1, SkillM.GetExSkillColor(skillId) + SkillM.GetExSkillName(skillId), SkillM.GetExSkillLearnPoint(skillId), "[d9d9d9]"), string.Empty, delegate(GameObject dialog) {
                Operation.CmdExSkillBookDecompose.Go(strSelRID);
            }, "ef_btn_013");
        }
        else if (PropertyM.IsStone(itemOb))
        {
            IRow row = GameConfig_item.FindByClassId(classId);
            LPCValue cfg = LPCRestoreString.RestoreFromString(row.Query<string>("dbase"));
            
            // The per-unit decompose value comes from the item config. The input dialog also gets
            // the stack amount and returns the chosen count for the command.
            int nDecomposeGsp = cfg.AsMapping["decompose_gsp"].AsInt;

            BuyInputDialog.ShowDialog(L.StoneDialog_1, string.Format(L.StoneDialog_2, Logic.ItemM.GetItemName(classId)), L.StoneDialog_3, L.BlackSmith_28, L.StoneDialog_4, 1, 1, itemOb.GetAmount(), nDecomposeGsp, delegate(int count) {
                Operation.CmdDecomposeSoulStone.Go(strSelRID, count);
            }, null);
        }
        else if (PropertyM.IsChip(itemOb))
        {
            IRow equip_chip_conf = GameConfig_equip_chip.instance.FindByKey("id", itemOb.Query<int>("equip_chip_id"));
            // All three chip types read decompose_amount from the arg mapping. An unlisted type
            // leaves gsp at 0, and the dialog still opens.
            int gsp = 0;
            if (equip_chip_conf.Query<string>("type") == "equip")
            {
                LPCValue cfg = LPCRestoreString.RestoreFromString(equip_chip_conf.Query<string>("arg"));
                gsp = cfg.AsMapping["decompose_amount"].AsInt;
            }
            else if (equip_chip_conf.Query<string>("type") == "suit")
            {
                LPCValue cfg = LPCRestoreString.RestoreFromString(equip_chip_conf.Query<string>("arg"));
                gsp = cfg.AsMapping["decompose_amount"].AsInt;
            }
            else if (equip_chip_conf.Query<string>("type") == "book")
            {
                gsp = LPCRestoreString.RestoreFromString(equip_chip_conf.Query<string>("arg")).AsMapping["decompose_amount"].AsInt;
            }
            BuyInputDialog.ShowDialog(L.EquipChipDialog_1, string.Format(L.EquipChipDialog_2, equip_chip_conf.Query<string>("name")), L.EquipChipDialog_3, L.BlackSmith_28, L.StoneDialog_4, 1, 1, itemOb.GetAmount(), gsp, delegate(int count) {
                Operation.CmdDecomposeEquipment.Go(strSelRID, count);
            }, null);
        }
    }

    /// <summary>
    /// Checks run in a fixed order. Branches that return end the use. Others fall through to the
    /// later checks and finally to the plain CmdApply at the end: class 52600 without a lineage
    /// conflict, user_only items used on the user, and skill books without skill_level.
    /// </summary>
    private void BtnUseClick(GameObject sender)
    {
        string strSelRID = string.Empty;
        if (_selected != null && _selected.rid != null)
        {
            strSelRID = _selected.rid;
        }
        else
        {
            return;
        }
        Property itemOb = Rid.FindObjectByRid(strSelRID);

        if (itemOb == null)
            return;

        string itemName = itemOb.Query<string>("name");
        string colorName = ColorLPC.GetNGUIColor(ColorLPC.GetColorString(itemOb.Query<int>("color")));
        
        // Use acts on the character shown by BaggageUI.player, the user or a pet; nothing happens
        // when it cannot be resolved.
        Char ob = Rid.FindObjectByRid(BaggageUI.player) as Char;
        if (ob == null)
            return;
        
        int classId = itemOb.GetClassID();
        int growth = ob.QueryAttrib("growth_point");
        string petName = ob.Query("name").AsString;


        // 传承传授
        if (classId == 52600)
        {
            // The confirm appears only when the target already learns a lineage different from the
            // item's. With no learned lineage, or the same one, the item continues through the
            // later checks.
            int lineage_id = LineageM.GetLearnLineageId(BaggageUI.player);
            int curId = itemOb.Query<int>("lineage_id");
            if(lineage_id > 0 && curId > 0 && lineage_id != curId)
            {
                MenuFactory.ShowBoolDialog(string.Empty, string.Format(L.BaggageContainerUI_5, LineageM.GetLineageName(curId), LineageM.GetLineageName(lineage_id)), delegate(GameObject dialog) {
                    Operation.CmdApply.Go(itemOb.Query<string>("rid"), ob.Query<string>("domain_address"));
                });
                return;
            }
        }
        else if (PropertyM.IsFriendshipItem(classId))
        {
            MenuFactory.ShowBoolDialog(string.Empty, L.BaggageContainerUI_56, delegate(GameObject dialog) {
                Operation.CmdApply.Go(itemOb.Query<string>("rid"), ob.Query<string>("domain_address"));
            });
            return;
        }
        else if (itemOb.Query("user_only") != null)
        {
            // user_only items cannot be used on a pet.
            if (ob.GetRid() != ME.GetRid())
            {
                App.alart.Show(L.BaggageContainerUI_6);
                return;
            }
        }
        //API继承书
        if (itemOb.Query("ios_skill_book") != null && itemOb.Query("ios_skill_book").AsInt == 1)
        {
            // Inheritance books work on pets only.
            if (ob.GetRid() == ME.GetRid())
            {
                MessageM.ShowMessage(L.BaggageContainerUI_7);
                return;
            }
           
            // 检查同类型的技能，如果宠物已学的技能等级较高，则不允许继承学习技能
            if (itemOb.Query("skill_level") != null)
            {
                // Rejects the book when the pet already knows the same skill at this level or
                // higher.
                int level = itemOb.Query("skill_level").AsInt; 
                int id = itemOb.Query("skill_id").AsInt; 
                int learned_level = 0;

                LPCMapping skillMap = ob.skill.GetAllSkills();
                foreach (int petSkillId in skillMap.Keys) 
                {
                    if (skillMap[petSkillId].IsInt)
                    {
                        learned_level = skillMap[petSkillId].AsInt;
                    }
                    else if (skillMap[petSkillId].IsMapping && skillMap[petSkillId].AsMapping["level"] != null) 
                    {
                        learned_level = skillMap[petSkillId].AsMapping["level"].AsInt;
                    }
                    if (petSkillId == id && learned_level >= level)
                    {
                        App.alart.Show(string.Format(L.BaggageContainerUI_48, petName, SkillM.skillLevelDesc[learned_level], SkillM.GetSkillName(id)));
                        return;
                    }
                }

                // The growth point price depends on the book's skill level and on the target, and
                // too few points stop here.
                int cost = PropertyDescM.GetExpendGrowthPoint(level, ob);
                
                if (growth < cost)
                {
                    App.alart.Show(string.Format(L.BaggageContainerUI_8, petName, growth, cost));
                    return;
                }
                
                // get skill created by special attribute
                int style = Logic.PropertyM.QueryMonsterBase(ob.Query(("class_id")).AsInt).Query(("style")).AsInt;
                // A pet whose color is not 197 may learn only skills whose attribute text equals
                // L.BaggageContainerUI_9 or contains the pet's style name.
                string attribDesc = SkillM.GetAttribDesc(id);
                int petColorIndex = ob.Query<int>("color");
                
                // not special and not uncommon
                if (petColorIndex != 197
                    &&
                    !attribDesc.Equals(L.BaggageContainerUI_9)
                    &&
                    !attribDesc.Contains(MonsterStyle.GetStyleCN(style)
                    ))
                {
                    App.alart.Show(string.Format(L.BaggageContainerUI_11, petName, attribDesc));
                    return;
                }
                
                
                // if is uncommon, create check
                if (petColorIndex == 197)
                {
                    // For color-197 pets, the skill's attribute is checked against the learned
                    // ones. Entries with L.BaggageItem_1 text, or with the same text as the
                    // previous counted entry, are skipped; a match with the new attribute stops
                    // the loop; the second distinct attribute rejects. Example: learned A, A, B
                    // with a new C counts A, skips A, counts B and rejects, while a new B stops at
                    // B and is allowed.
                    if(!attribDesc.Equals(L.BaggageItem_1))
                    {
                    Logic.LPC.LPCMapping equipSkill = skillMap;
                    if (equipSkill == null)
                        return;

                    // 记录精通技能是否超过2个
                    int skill_attribute_counter = 0;
                    string last_desc = string.Empty;
                    foreach (int petSkillId in equipSkill.Keys)
                    {
                        string tempAttribDesc = SkillM.GetAttribDesc(petSkillId);
                        if (tempAttribDesc.Equals(L.BaggageItem_1) || last_desc.Equals(tempAttribDesc))
                        {
                            continue;
                        }

                        if (tempAttribDesc.Equals(attribDesc) || last_desc.Equals(attribDesc))
                        {
                            break;

                        }

                        last_desc = tempAttribDesc;
                        skill_attribute_counter++;

                        if (skill_attribute_counter == 2)
                        {
                            App.alart.Show(string.Format(L.BaggageContainerUI_11, petName, attribDesc));
                            return;
                        }
                    }
                    }
                }

                // On confirm, the book is applied to the pet's domain address.
                string strDes = string.Format(L.BaggageContainerUI_12, new object[]{cost, petName, SkillM.skillLevelDesc[level], SkillM.GetSkillName(id)});
                
                MenuFactory.ShowBoolDialogAltSound(string.Empty, strDes, delegate(GameObject dialog) {
                    Operation.CmdApply.Go(itemOb.Query<string>("rid"), ob.Query<string>("domain_address"));
                }, "ef_big_prize");
                return;
            }

        }
        if (itemOb.Query("ios_ex_skill_book") != null && itemOb.Query("ios_ex_skill_book").AsInt == 1)// API高级技能书
        {
            // Ex-skill books need a pet whose color maps to one of the two listed NGUI codes.
            string petColor = ColorLPC.GetNGUIColor(ob.Query<int>("color"));
            if (ob.GetRid() == ME.GetRid() || (petColor != "[e4751b]" && petColor != "[ffc75a]"))
            {
                MessageM.ShowMessage(L.BaggageContainerUI_35);
                return;
            }
            int skillId = itemOb.Query("ex_skill_id").AsInt;
            int cost = SkillM.GetExSkillUpgradeCost(skillId);
            if (growth < cost)
            {
                App.alart.Show(string.Format(L.BaggageContainerUI_8, petName, growth, cost));
                return;
            }
            // Rejects a skill the pet already has, and any skill listed as conflicting with it.
            if (SkillM.GetPetExSkillID(ob).IndexOf(skillId) >= 0)
            {
                App.alart.Show(string.Format(L.BaggageContainerUI_33, new object[] { "[d9d9d9]", petColor, SkillM.GetExSkillColor(skillId), petName, SkillM.GetExSkillName(skillId) }));
                return;
            }
            var conflicts = SkillM.GetExSkillConflictID(skillId);
            foreach (int conflictId in conflicts)
            {
                if (SkillM.GetPetExSkillID(ob).IndexOf(conflictId) >= 0)
                {
                    App.alart.Show(string.Format(L.BaggageContainerUI_37, new object[] { "[d9d9d9]", petColor, SkillM.GetExSkillColor(conflictId), petName, SkillM.GetExSkillName(conflictId), SkillM.GetExSkillColor(skillId), SkillM.GetExSkillName(skillId) }));
                    return;
                }
            }
            // With three ex skills already, PetExSkillUI opens instead, and the selection is
            // cleared without a command here.
            if (SkillM.GetPetExSkillID(ob).Count >= 3)
            {
                PetExSkillUI.Show(ob, itemOb);
                this.selected = null;
                return;
            }
            MenuFactory.ShowBoolDialog(string.Empty, string.Format(L.BaggageContainerUI_34, new object[] { "[d9d9d9]", petColor, SkillM.GetExSkillColor(skillId), petName, SkillM.GetExSkillName(skillId), SkillM.GetExSkillUpgradeCost(skillId) }), delegate(GameObject dialog) {
                Operation.CmdAddPetExSkill.Go(ob.GetRid(), itemOb.Query<string>("rid"), 0);
                this.selected = null;
            });
            return;
        }
        else if (classId == 52294 || classId == 52329) //附灵卷轴
        {
            // cur_color is 1 for pet color 194, 2 for 195 and 0 otherwise. Class 52294 needs 0 and
            // class 52329 needs 1, and each refuses the user and one specific pet class.
            int cur_color = 0;
            switch(ob.Query<int>("color"))
            {
                case 194: cur_color = 1; break;
                case 195: cur_color = 2; break;
            }

            if (classId == 52294)
            {
                if (ob.GetClassID() == 9316)
                {
                    MessageM.ShowMessage(L.BaggageContainerUI_45);
                    return;
                }
                if (ob.GetRid() == ME.GetRid() || cur_color > 0)
                {
                    MessageM.ShowMessage(L.BaggageContainerUI_20);
                }
                else
                {
                    MenuFactory.ShowBoolDialogAltSound(string.Empty, string.Format(L.BaggageContainerUI_19, ob.GetName(), "[d9d9d9]", "[d9d9d9]", "[e4751b]"), delegate(GameObject dialog) {
                        // On confirm, the effect coroutine runs on this GameObject; the flag
                        // passed differs between the two classes.
                        Coroutine.DispatchService(BaggageUI.instance._ShowEffect(itemOb, base.gameObject, ob, true), base.gameObject);
                        this.selected = null;
                    }, string.Empty);
                }
            }
            else
            {
                if (ob.GetClassID() == 9317)
                {
                    MessageM.ShowMessage(L.BaggageContainerUI_45);
                    return;
                }
                if (ob.GetRid() == ME.GetRid() || cur_color !=1)
                {
                    MessageM.ShowMessage(L.BaggageContainerUI_38);
                }
                else
                {
                    MenuFactory.ShowBoolDialogAltSound(string.Empty, string.Format(L.BaggageContainerUI_19_1, ob.GetName(), "[46bfb8]", "[d9d9d9]", "[e4751b]"), delegate(GameObject dialog) {
                        Coroutine.DispatchService(BaggageUI.instance._ShowEffect(itemOb, base.gameObject, ob, false), base.gameObject);
                        this.selected = null;
                    }, string.Empty);
                }
            }
            return;
        }
        else if (classId == 52295) //玄武洗练卷轴
        {
            if (ob.GetRid() == ME.GetRid())
            {
                MessageM.ShowMessage(L.BaggageContainerUI_26);
            }
            else
            {
                // Sums base and growth_addon values for each stat and lists every stat at or above
                // max in a warning before applying. Example with max 120: str 125 and dex 130 give
                // L.BaggageContainerUI_24 followed by L.BaggageContainerUI_22, formatted with the
                // separator because the list is no longer empty.
                int str = GetAttribValue(ob, "str");
                int intValue = GetAttribValue(ob, "int");
                int dex = GetAttribValue(ob, "dex");
                int vit = GetAttribValue(ob, "vit");
                string attribDescs = string.Empty;
                int max = 120;
                if (str >= max)
                {
                    attribDescs = L.BaggageContainerUI_24;
                }
                if (intValue >= max)
                {
                    attribDescs += string.Format(L.BaggageContainerUI_21, string.IsNullOrEmpty(attribDescs) ? string.Empty : "、");
                }
                if (dex >= max)
                {
                    attribDescs += string.Format(L.BaggageContainerUI_22, string.IsNullOrEmpty(attribDescs) ? string.Empty : "、");
                }
                if (vit >= max)
                {
                    attribDescs += string.Format(L.BaggageContainerUI_23, string.IsNullOrEmpty(attribDescs) ? string.Empty : "、");
                }
                string petColor = ColorLPC.GetNGUIColor(ColorLPC.GetColorString(ob.Query<int>("color")));
                if (!string.IsNullOrEmpty(attribDescs))
                {
                    MenuFactory.ShowBoolDialog(string.Empty, string.Format(L.BaggageContainerUI_25, new object[]{petColor, "[d9d9d9]", ob.GetName(), attribDescs, max}), delegate(GameObject dialog) {
                        Operation.CmdApply.Go(itemOb.Query<string>("rid"), ob.Query<string>("domain_address"));
                        this.selected = null;
                    });
                }
                else
                {
                    // With no stat at the limit, the item is applied without a prompt.
                    Operation.CmdApply.Go(itemOb.Query<string>("rid"), ob.Query<string>("domain_address"));
                    this.selected = null;
                }
            }
            return;
        }
        else if (classId == 52375) //朱雀洗练卷轴
        {
            // Class 52375 uses the same stat check with a limit of 130, but only on pets of color
            // 195 or 197.
            if (ob.GetRid() == ME.GetRid())
            {
                MessageM.ShowMessage(L.BaggageContainerUI_46);
            }
            else if (ob.Query<int>("color") != 195 &&
                    ob.Query<int>("color") != 197)
            {
                MessageM.ShowMessage(L.BaggageContainerUI_46);
            }
            else
            {
                int str = GetAttribValue(ob, "str");
                int intValue = GetAttribValue(ob, "int");
                int dex = GetAttribValue(ob, "dex");
                int vit = GetAttribValue(ob, "vit");
                string attribDescs = string.Empty;
                int max = 130;
                if (str >= max)
                {
                    attribDescs = L.BaggageContainerUI_24;
                }
                if (intValue >= max)
                {
                    attribDescs += string.Format(L.BaggageContainerUI_21, string.IsNullOrEmpty(attribDescs) ? string.Empty : "、");
                }
                if (dex >= max)
                {
                    attribDescs += string.Format(L.BaggageContainerUI_22, string.IsNullOrEmpty(attribDescs) ? string.Empty : "、");
                }
                if (vit >= max)
                {
                    attribDescs += string.Format(L.BaggageContainerUI_23, string.IsNullOrEmpty(attribDescs) ? string.Empty : "、");
                }
                string petColor = ColorLPC.GetNGUIColor(ColorLPC.GetColorString(ob.Query<int>("color")));
                if (!string.IsNullOrEmpty(attribDescs))
                {
                    MenuFactory.ShowBoolDialog(string.Empty, string.Format(L.BaggageContainerUI_25, new object[]{petColor, "[d9d9d9]", ob.GetName(), attribDescs, max}), delegate(GameObject dialog) {
                        Operation.CmdApply.Go(itemOb.Query<string>("rid"), ob.Query<string>("domain_address"));
                        this.selected = null;
                    });
                }
                else
                {
                    Operation.CmdApply.Go(itemOb.Query<string>("rid"), ob.Query<string>("domain_address"));
                    this.selected = null;
                }
            }
            return;
        }
        else if (classId == 52376) //白虎洗练卷轴
        {
            // Class 52376 uses a limit of 150 and accepts only pets of color 197.
            if (ob.GetRid() == ME.GetRid())
            {
                MessageM.ShowMessage(L.BaggageContainerUI_47);
            }
            else if (ob.Query<int>("color") != 197)
            {
                MessageM.ShowMessage(L.BaggageContainerUI_47);
            }
            else
            {
                int str = GetAttribValue(ob, "str");
                int intValue = GetAttribValue(ob, "int");
                int dex = GetAttribValue(ob, "dex");
                int vit = GetAttribValue(ob, "vit");
                string attribDescs = string.Empty;
                int max = 150;
                if (str >= max)
                {
                    attribDescs = L.BaggageContainerUI_24;
                }
                if (intValue >= max)
                {
                    attribDescs += string.Format(L.BaggageContainerUI_21, string.IsNullOrEmpty(attribDescs) ? string.Empty : "、");
                }
                if (dex >= max)
                {
                    attribDescs += string.Format(L.BaggageContainerUI_22, string.IsNullOrEmpty(attribDescs) ? string.Empty : "、");
                }
                if (vit >= max)
                {
                    attribDescs += string.Format(L.BaggageContainerUI_23, string.IsNullOrEmpty(attribDescs) ? string.Empty : "、");
                }
                string petColor = ColorLPC.GetNGUIColor(ColorLPC.GetColorString(ob.Query<int>("color")));
                if (!string.IsNullOrEmpty(attribDescs))
                {
                    MenuFactory.ShowBoolDialog(string.Empty, string.Format(L.BaggageContainerUI_25, new object[]{petColor, "[d9d9d9]", ob.GetName(), attribDescs, max}), delegate(GameObject dialog) {
                        Operation.CmdApply.Go(itemOb.Query<string>("rid"), ob.Query<string>("domain_address"));
                        this.selected = null;
                    });
                }
                else
                {
                    Operation.CmdApply.Go(itemOb.Query<string>("rid"), ob.Query<string>("domain_address"));
                    this.selected = null;
                }
            }
            return;
        }
        else if (diabloParts.Contains(classId))
        {
            // Each part branch follows one pattern: refuse if the pet is owned, and refuse unless
            // all three parts are carried on page 1. It then confirms a gem price from
            // CALC_GEM_COST_FOR_COMPOSE_PET and sends CmdComposePet with the pet id 255, 254, 251
            // or 250 that CostGemHint and ShowGemHint also use.
            if (PetM.IsOwnPet(L.PetM_14))
            {
                MessageM.ShowMessage(string.Format(L.BaggageContainerUI_27,"[e4751b]"));
                return;
            }
            if (!IsAllDiabloPart())
            {
                MessageM.ShowMessage(L.BaggageContainerUI_30);
                return;
            }
            int gemCost = ScriptM.Formula<int>("CALC_GEM_COST_FOR_COMPOSE_PET");

            MenuFactory.ShowBoolDialogAltSound(string.Empty, string.Format(L.BaggageContainerUI_28, "[e4751b]", "[d9d9d9]", gemCost), delegate(GameObject amount) {
                // The gem balance is rechecked at confirm time; too few gems open the recharge
                // dialog instead.
                if (ME.user.QueryGem() < gemCost)
                {
                    MenuFactory.ShowRechargeDialog();
                }
                else
                {
                    Operation.CmdComposePet.Go(255);
                    this.selected = null;
                    SoundPlay.Play("se_grid_shake", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
                }
            }, string.Empty);
            return;
        }
        else if (mephistoParts.Contains(classId))
        {
            if (PetM.IsOwnPet(L.PetM_15))
            {
                MessageM.ShowMessage(string.Format(L.BaggageContainerUI_52, "[e4751b]"));
                return;
            }
            if (!IsAllMephistoPart())
            {
                MessageM.ShowMessage(L.BaggageContainerUI_53);
                return;
            }
            int gemCost = ScriptM.Formula<int>("CALC_GEM_COST_FOR_COMPOSE_PET");

            MenuFactory.ShowBoolDialogAltSound(string.Empty, string.Format(L.BaggageContainerUI_54, "[e4751b]", "[d9d9d9]", gemCost), delegate(GameObject dialog) {
                if (ME.user.QueryGem() < gemCost)
                {
                    MenuFactory.ShowRechargeDialog();
                }
                else
                {
                    Operation.CmdComposePet.Go(254);
                    this.selected = null;
                    SoundPlay.Play("se_grid_shake", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
                }
            }, string.Empty);
            return;
        }
        else if (tairieParts.Contains(classId))
        {
            if (PetM.IsOwnPet(L.PetM_17))
            {
                MessageM.ShowMessage(string.Format(L.BaggageContainerUI_57, "[e4751b]"));
                return;
            }
            if (!IsAllTairiePart())
            {
                MessageM.ShowMessage(L.BaggageContainerUI_58);
                return;
            }

            int gemCost = ScriptM.Formula<int>("CALC_GEM_COST_FOR_COMPOSE_PET");
            
            MenuFactory.ShowBoolDialogAltSound(string.Empty, string.Format(L.BaggageContainerUI_59, "[e4751b]", "[d9d9d9]", gemCost), delegate(GameObject dialog) {
                if (ME.user.QueryGem() < gemCost)
                {
                    MenuFactory.ShowRechargeDialog();
                }
                else
                {
                    Operation.CmdComposePet.Go(251);
                    this.selected = null;
                    SoundPlay.Play("se_grid_shake", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
                }
            }, string.Empty);
            return;
        }
        else if (mechassaultParts.Contains(classId))
        {
            if (PetM.IsOwnPet(L.PetM_18))
            {
                MessageM.ShowMessage(string.Format(L.BaggageContainerUI_61, "[e4751b]"));
                return;
            }
            if (!IsAllMechassaulPart())
            {
                MessageM.ShowMessage(L.BaggageContainerUI_62);
                return;
            }

            int gemCost = ScriptM.Formula<int>("CALC_GEM_COST_FOR_COMPOSE_PET");
            
            MenuFactory.ShowBoolDialogAltSound(string.Empty, string.Format(L.BaggageContainerUI_63, "[e4751b]", "[d9d9d9]", gemCost), delegate(GameObject dialog) {
                if (ME.user.QueryGem() < gemCost)
                {
                    MenuFactory.ShowRechargeDialog();
                }
                else
                {
                    Operation.CmdComposePet.Go(250);
                    this.selected = null;
                    SoundPlay.Play("se_grid_shake", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
                }
            }, string.Empty);
            return;
        }        
        else if (itemOb.Query("race_origin") != null)
        {
            // race_origin items need a pet of a different race with at least 100 growth points.
            // The effect coroutine is then dispatched with the item, the pet, the effect name, a
            // position and a scale.
            if (ob.GetRid() == ME.GetRid())
            {
                MessageM.ShowMessage(string.Format(L.BaggageContainerUI_49, colorName, itemName, "[d9d9d9]"));
                return;
            }
            string race_group = ob.Query("race").AsString;
            if (itemOb.Query("race_origin").AsString == race_group)
            {
                MessageM.ShowMessage(string.Format(L.BaggageContainerUI_50, new object[]{ colorName, itemName, "[d9d9d9]", TalentM.groupNames[race_group.ToLower()]}));
                return;
            }
            if (growth < 100)
            {
                string petColor = ColorLPC.GetNGUIColor(ColorLPC.GetColorString(ob.Query<int>("color")));
                App.alart.Show(string.Format(L.BaggageContainerUI_51, new object[] { petColor, petName, "[d9d9d9]", growth, 100 }));
                return;
            }
            Coroutine.DispatchService(BaggageUI.instance._ShowEffect(itemOb, base.gameObject, ob, "ep_ef_lineage_awaken", new Vector3(-870, -366, -2000), new Vector3(100, 100, 100)), base.gameObject);
            // The selection is kept while more than one unit remains, so repeated use stays
            // possible.
            if (itemOb.Query("amount") == null || itemOb.Query<int>("amount") <= 1)
                this.selected = null;
            return;
        }

        if (PropertyM.IsStone(itemOb))
        {
            IRow row = GameConfig_item.FindByClassId(itemOb.GetClassID());
            LPCValue cfg = LPCRestoreString.RestoreFromString((row.Query<string>("dbase")));
            // The pet a stone composes is read from devil_stone, then lords_stone, then
            // elite_stone, whichever is present first; none leaves id 0.
            int amountNeeded = cfg.AsMapping["compose_need"].AsInt;
            int nDevilPetId = 0;
            if (cfg.AsMapping["devil_stone"] != null)
            {
                nDevilPetId = cfg.AsMapping["devil_stone"].AsInt;
            }
            else if (cfg.AsMapping["lords_stone"] != null)
            {
                nDevilPetId = cfg.AsMapping["lords_stone"].AsInt;
            }
            else if (cfg.AsMapping["elite_stone"] != null)
            {
                nDevilPetId = cfg.AsMapping["elite_stone"].AsInt;
            }

            IRow devilPetRow = GameConfig_ios_pet.instance.FindByKey("id", nDevilPetId);
            
            string strTip = devilPetRow.Query<string>("name");
            
            int petClassId = devilPetRow.Query<int>("class_id");
            
            // Without that pet, composing first checks that page 2 has room. With it, the dialog
            // differs for the two names matching L.NewbieStart_10 or L.NewbieStart_20.
            if (!ME.user.baggage.isHasPet(petClassId))
            {
                MenuFactory.ShowBoolDialogAltSound(string.Format(L.StoneDialog_6, strTip), string.Format(L.StoneDialog_5, amountNeeded, strTip), delegate(GameObject amount) {

                    if (ME.user.baggage.GetPageCarry(2).Count >= ME.user.baggage.GetPageSize(2))
                    {
                        MessageM.ShowMessage(L.StoneDialog_8);
                    }
                    else
                    {
                        Operation.CmdComposeSoulStone.Go(strSelRID);
                        SoundPlay.Play("ef_big_prize", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
                    }
                }, string.Empty);
            }
            else
            {
                if (strTip.Equals(L.NewbieStart_10) || strTip.Equals(L.NewbieStart_20))
                {
                    MenuFactory.ShowBoolDialogAltSound(string.Format(L.StoneDialog_10, strTip), string.Format(L.StoneDialog_9, strTip), delegate(GameObject amount) {
                        Operation.CmdComposeSoulStone.Go(strSelRID);
                    }, "ef_big_prize");
                }
                else
                {
                    MenuFactory.ShowBoolDialogAltSound(string.Format(L.StoneDialog_7, strTip), string.Format(L.StoneDialog_5, amountNeeded, strTip), delegate(GameObject amount) {
                        Operation.CmdComposeSoulStone.Go(strSelRID);
                    }, "ef_big_prize");
                }
            }
            return;
        }
        if (PropertyM.IsChip(itemOb))
        {
            IRow equip_chip_conf = GameConfig_equip_chip.instance.FindByKey("id", itemOb.Query<int>("equip_chip_id"));
            string color = EquipChipM.GetColor(itemOb.Query<int>("equip_chip_id"));
            int need = 0;
            string equip_name = string.Empty;
            // The compose target's name comes from a different config per chip type; for equip
            // chips, the equipment row is looked up at the compose_equip id plus 40000.
            if (equip_chip_conf.Query<string>("type") == "equip")
            {
                LPCValue equipCfg = LPCRestoreString.RestoreFromString(equip_chip_conf.Query<string>("arg"));

                need = equipCfg.AsMapping["compose_need_amount"].AsInt;
                int class_id = equipCfg.AsMapping["compose_equip"].AsMapping["id"].AsInt;
                equip_name = GameConfig_equipment.instance.FindByKey("class_id", class_id + 40000).Query<string>("name");
            }
            else if (equip_chip_conf.Query<string>("type") == "suit")
            {
                LPCValue equipCfg = LPCRestoreString.RestoreFromString(equip_chip_conf.Query<string>("arg"));
                
                need = equipCfg.AsMapping["compose_need_amount"].AsInt;
                int class_id = equipCfg.AsMapping["compose_equip"].AsMapping["id"].AsInt;
                equip_name = GameConfig_suit_sub_parts.instance.FindByKey("class_id", class_id).Query<string>("name");
            }
            else if (equip_chip_conf.Query<string>("type") == "book")
            {
                int equip_id = LPCRestoreString.RestoreFromString(equip_chip_conf.Query<string>("arg")).AsMapping["id"].AsInt;
                equip_name = GameConfig_equipment.instance.FindByKey("class_id",equip_id).Query<string>("name");

                need = LPCRestoreString.RestoreFromString(equip_chip_conf.Query<string>("arg")).AsMapping["compose_need_amount"].AsInt;
            }

            MenuFactory.ShowBoolDialogAltSound(string.Format(L.EquipChipDialog_5, need, color + equip_name + "[d9d9d9]"), string.Empty, delegate(GameObject amount) {

                // Composing is refused when page 1 is full, checked at confirm time.
                if (ME.user.baggage.GetPageCarry(1).Count >= ME.user.baggage.GetPageSize(1))
                {
                    MessageM.ShowMessage(L.EquipChipDialog_6);
                    return;
                }else
                {
                    Operation.CmdComposeEquipment.Go(strSelRID, need, 1);
                }
            }, string.Empty);
            return;
        }

        // Plain path: the item is applied to the target, and the selection is cleared when this
        // was the last unit.
        Operation.CmdApply.Go(itemOb.Query<string>("rid"), ob.Query<string>("domain_address"));
        if (itemOb.Query("amount") == null || itemOb.Query<int>("amount") <= 1)
            this.selected = null;
        NewBie.RecordNewbieOp("BaggageEquip", "Use");
    }

    /// <summary>
    /// True only when every class id of diabloParts has at least one item on page 1; any missing
    /// part returns false at once.
    /// </summary>
    bool IsAllDiabloPart()
    {
        var container = ME.user.baggage.GetPageCarry(1);

        foreach (int classId in diabloParts)
        {
            bool flag = false;
            foreach (Property pro in container.Values)
            {
                if (pro.GetClassID() == classId)
                {
                    flag = true;
                }
            }
            if (!flag)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Same check as IsAllDiabloPart for mephistoParts.
    /// </summary>
    bool IsAllMephistoPart()
    {
        var container = ME.user.baggage.GetPageCarry(1);

        foreach (int classId in mephistoParts)
        {
            bool flag = false;
            foreach (Property pro in container.Values)
            {
                if (pro.GetClassID() == classId)
                {
                    flag = true;
                }
            }
            if (!flag)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Same check as IsAllDiabloPart for tairieParts.
    /// </summary>
    bool IsAllTairiePart()
    {
        var container = ME.user.baggage.GetPageCarry(1);

        foreach (int classId in tairieParts)
        {
            bool flag = false;
            foreach (Property pro in container.Values)
            {
                if (pro.GetClassID() == classId)
                {
                    flag = true;
                }
            }
            if (!flag)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Same check as IsAllDiabloPart for mechassaultParts.
    /// </summary>
    bool IsAllMechassaulPart()
    {
        var container = ME.user.baggage.GetPageCarry(1);

        foreach (int classId in mechassaultParts)
        {
            bool flag = false;
            foreach (Property pro in container.Values)
            {
                if (pro.GetClassID() == classId)
                {
                    flag = true;
                }
            }
            if (!flag)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Stat value including growth_addon: base 100 with an addon str of 25 gives 125. A missing or
    /// non-mapping addon adds nothing.
    /// </summary>
    int GetAttribValue(Logic.Char pet, string attribName)
    {
        int ret = 0;
        ret += pet.Query<int>(attribName);
        LPCValue addon = pet.Query("growth_addon");
        if (addon != null && addon.IsMapping && addon.AsMapping.ContainsKey(attribName))
        {
            ret += addon.AsMapping[attribName].AsInt;
        }
        return ret;
    }

    /// <summary>
    /// The god of the equipment's rank must be active and at faith level 5 or higher; then the
    /// equip and faith bonus commands are sent together.
    /// </summary>
    private void UseGodEquip(Logic.Property pro)
    {
        int godEquipId = pro.GetGodEquipId();
        int faithLevelBonus = 5;
        IRow godEquipRow = MiracleM.GetGodEquipFromId(godEquipId);
        int godRank = godEquipRow.Query<int>("god_rank");
        MiracleGod mg = new MiracleGod(godRank);
        if (!mg.IsActive)
        {
            App.alart.Show(string.Format(L.BaggageContainerUI_13, mg.name));
            return;
        }
        if (mg.FaithLevel < faithLevelBonus)
        {
            App.alart.Show(string.Format(L.BaggageContainerUI_14, faithLevelBonus));
            return;
        }
        string petRID = MiracleM.GetEquipRID(godEquipId);
        Operation.CmdGodEquip.Go(petRID);
        Operation.CmdMiracleFaithBonus.Go(godRank);
        this.selected = null;
    }


    /// <summary>
    /// Time of the last book upgrade click, shared by both upgrade buttons; OnItemUpdate resets it
    /// to 0.
    /// </summary>
    int ti;

    private void BtnBookUp0Click(GameObject sender)
    {
        // Ignores clicks within 5000 GameUtil.Tick units of the last one. With ti at 10000, a
        // click at 13000 is dropped and one at 15000 goes through.
        if(GameUtil.Tick - ti < 5000)
            return;
        ti = GameUtil.Tick;

        if (_selected != null && _selected.rid != null)
        {
            string rid = _selected.rid;
            Operation.CmdUpgradeBookLevel.Go(rid, "lineage_point");
        }
    }

    private void BtnBookUp1Click(GameObject sender)
    {
        if(GameUtil.Tick - ti < 5000)
            return;
        ti = GameUtil.Tick;

        if (_selected != null && _selected.rid != null)
        {
            string rid = _selected.rid;
            Operation.CmdUpgradeBookLevel.Go(rid, "gem");
        }
    }

    /// <summary>
    /// The stored book_cost amounts fill the dialog text, and the gem balance is checked against
    /// the downgrade price before any dialog opens.
    /// </summary>
    private void BtnBookDownClick(GameObject sender)
    {
        if (_selected != null && _selected.rid != null)
        {
            string rid = _selected.rid;

            int lineage_point = 0;
            int gem = 0;
            int level = 0;
            string name = string.Empty;

            Property book = Rid.FindObjectByRid(rid);
            if (book != null)
            {
                name = book.Query<string>("name");
                level = book.Query<int>("book_level");
                LPCValue cost = book.Query<LPCValue>("book_cost");
                if (cost != null && cost.IsMapping)
                {
                    if (cost.AsMapping.ContainsKey("lineage_point"))
                    {
                        lineage_point = cost.AsMapping["lineage_point"].AsInt;
                    }
                    if (cost.AsMapping.ContainsKey("gem"))
                    {
                        gem = cost.AsMapping["gem"].AsInt;
                    }
                }
            }
            if (level > 1)
            {
                string content = string.Empty;
                int down_gem = 0;
                PropertyDescM.GetBookEquipDownCost(level, ref down_gem); 

				int currentGem = ME.user.QueryGem();
				if( currentGem < down_gem )
				{
		            MenuFactory.ShowRechargeDialog();
					return;
				}

                // The text depends on which stored costs are positive. When both are zero, content
                // stays empty and the dialog still opens.
                if (lineage_point > 0 && gem > 0)
                {
                    content = string.Format(L.BaggageContainerUI_16, "[d9d9d9]", name, "[b6ff83]", lineage_point, gem, down_gem);
                }
                else if (lineage_point > 0 && gem <= 0)
                {
                    content = string.Format(L.BaggageContainerUI_17, "[d9d9d9]", name, "[b6ff83]", lineage_point, down_gem);
                }
                else if (lineage_point <= 0 && gem > 0)
                {
                    content = string.Format(L.BaggageContainerUI_18, "[d9d9d9]", name, "[b6ff83]", gem, down_gem);
                }

                MenuFactory.ShowBoolDialog(string.Empty, content, delegate(GameObject dialog) {
                    DoDegradeBookLevel();
                });
            }
        }
    }

    /// <summary>
    /// Reads the selection at confirm time, so a selection changed while the dialog was open is the
    /// one degraded.
    /// </summary>
    void DoDegradeBookLevel()
    {
        if (_selected != null && _selected.rid != null)
        {
            string rid = _selected.rid;
            Operation.CmdDegradeBookLevel.Go(rid);
        }
    }

    void OnItemUpdate(string cmd, LPCValue para)
    {
        // Any object update ends the upgrade click cooldown. An update for the selected item
        // rebuilds its buttons and slot; when a lords gift is selected, an update carrying
        // dbase.lord_gift_used refreshes only its text. para must be a mapping with a rid.
        ti = 0;
        string rid = para.AsMapping["rid"].AsString;
        
        if (rid != string.Empty)
        {
            if (_selected != null && _selected.rid == rid)
            {
                ReShowDesc(rid);
                
                _selected.Redraw();
            }
            else if(_selected != null && Logic.Rid.FindObjectByRid(_selected.rid) != null && PropertyM.IsLordsGift(Rid.FindObjectByRid(_selected.rid))
                    && para.AsMapping.ContainsKey("dbase") && para.AsMapping["dbase"].AsMapping.ContainsKey("lord_gift_used"))
            {
                _ReShowDesc(_selected.rid);
                return;
            }
        }
    }
    
    /// <summary>
    /// Sets a per-pet user flag for the compose pet id in the message; other ids change nothing.
    /// </summary>
    void CostGemHint(string cmd, LPCValue para)
    {
        if (para == null)
            return;
        int id = para.AsMapping["id"].AsInt;
        
        if (id == 255)
        {
            ME.user.Set("compose_pet_gem_hint_diablo", LPCValueFactory.Create(1));
        }
        else if (id == 254)
        {
            ME.user.Set("compose_pet_gem_hint_mephisto", LPCValueFactory.Create(1));
        }
        else if (id == 251)
        {
            ME.user.Set("compose_pet_gem_hint_taire", LPCValueFactory.Create(1));
        }
        else if (id == 250)
        {
            ME.user.Set("compose_pet_gem_hint_mechassault", LPCValueFactory.Create(1));
        }
    }

    /// <summary>
    /// Shows the claim dialog for a compose pet id; ids other than 255, 254, 251 and 250 return
    /// without a dialog.
    /// </summary>
    public static void ShowGemHint(int petID)
    {
        string tip = string.Empty;
        if (petID == 255)
        {
            tip = L.BaggageContainerUI_29;
        }
        else if (petID == 254)
        {
            tip = L.BaggageContainerUI_55;
        }
        else if (petID == 251)
        {
            tip = L.BaggageContainerUI_60;
        }
        else if (petID == 250)
        {
            tip = L.BaggageContainerUI_64;
        }
        else
        {
            return;
        }
        
        int gemCost = ScriptM.Formula<int>("CALC_GEM_COST_FOR_COMPOSE_PET");
        
        MenuFactory.ShowBoolDialogAltSound(string.Empty, string.Format(tip, "[e4751b]", "[d9d9d9]", gemCost), delegate(GameObject dialog) {
            Operation.CmdGetComposePet.Go(petID);
        }, "ef_big_prize");
    }


    /// <summary>
    /// Rebuilds the panel for the current selection by re-assigning it, provided the given rid
    /// resolves and BaggageUI exists; the rid is only checked, not selected.
    /// </summary>
    void ReShowDesc(string strSelRID)
    {
        if (strSelRID.Length > 0 && BaggageUI.instance != null)
        {
            Property itemOb = Logic.Rid.FindObjectByRid(strSelRID);
            if (itemOb != null)
                this.selected = _selected;
        }
    }

    /// <summary>
    /// Rewrites only the description text for the rid; the buttons stay.
    /// </summary>
    void _ReShowDesc(string strSelRID)
    {
        Property itemOb = Logic.Rid.FindObjectByRid(strSelRID);
        if (BaggageUI.instance.info != null)
            BaggageUI.instance.info.UpdateText(PropertyDescM.GetDesc(itemOb, ME.GetRid()));
    }

    void BtnRemouldClick(GameObject sender)
    {
        Property pro = null;
        // Expects a current selection; items of color 193 cannot be remoulded.
        if (string.IsNullOrEmpty(_selected.rid) || (pro = Rid.FindObjectByRid(_selected.rid)) == null)
            return;
        if (pro.Query<int>("color") == 193)
        {
            App.alart.Show(L.BaggageEquipContainer_6);
            return;
        }
        BlackSmithUI.ShowPanel(_selected.rid);
    }
    void BtnComposeFruit(GameObject sender)
    {
        Property pro = null;
        if (string.IsNullOrEmpty(_selected.rid) || (pro = Rid.FindObjectByRid(_selected.rid)) == null)
            return;
        // Checks the gem attribute against COMPOSE_FRUIT_COST at click time, then sends the
        // compose and adds a BtnSound to the button if it lacks one.
        if (ME.user.QueryAttrib("gem") < COMPOSE_FRUIT_COST)
        {
            MenuFactory.ShowRechargeDialog();
            return;
        }
        else
        {
            Operation.CmdComposeFruit.Go(pro.rid);
            if (sender.GetComponent<BtnSound>() == null)
            {
                sender.AddComponent<BtnSound>();
            }
            SoundPlay.Play("ef_btn_029", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
        }
    }


    void BtnDevilEquipUp(GameObject sender)
    {
        if (_selected != null && _selected.rid != null)
        {
            // The prefab loads asynchronously. The callback reads _selected.rid when loading
            // completes and does nothing if the mount GameObject is missing.
            ResourceCtr.DownLoad("prefabs/DevilEquip/ui_DevilEquip", delegate(UnityEngine.Object prefab) {
                GameObject ui = GameObject.Find("/新界面/全屏界面挂载点");
                if (ui == null)
                    return;
                GameObject effectOb = GameObjectLoader.InstantiateLayer(prefab as GameObject, ui.transform);
                DevilEquip de = effectOb.GetComponent<DevilEquip>();
                de.SetDevilEquip(_selected.rid);
            });
        }
    }

    void BtnDevilEquipDown(GameObject sender)
    {
        if (_selected != null && _selected.rid != null)
        {
            string rid = _selected.rid;
            
            string name = string.Empty;
            Property devilequip = Rid.FindObjectByRid(rid);
            if (devilequip != null)
            {
                name = devilequip.Query<string>("name");
                int metal_cost = devilequip.Query<int>("metal_cost");
                if (metal_cost > 0 )
                {
                    string content = string.Empty;
                    // gemCost holds the user's current gems and is compared against the fixed
                    // downgrade price; the dialog shows metal_cost and that price.
                    int gemCost = ME.user.QueryGem();
                    if (gemCost < COST.DEGRADE_DEVIL_COST)
                    {
                        MenuFactory.ShowRechargeDialog();
                        return;
                    }
                    content = string.Format(L.BaggageContainerUI_32, "[d9d9d9]", name, "[b6ff83]", metal_cost, COST.DEGRADE_DEVIL_COST);
                    MenuFactory.ShowBoolDialog(string.Empty, content, delegate(GameObject dialog) {
                        DoDegradeDevilLevel();
                    });
                }
            }
        }
    }

    /// <summary>
    /// Like DoDegradeBookLevel, it reads the selection at confirm time.
    /// </summary>
    void DoDegradeDevilLevel()
    {
        if (_selected != null && _selected.rid != null)
        {
            string rid = _selected.rid;
            Operation.CmdDegradeDevilLevel.Go(rid);
        }
    }

}
