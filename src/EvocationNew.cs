/*
 * Pet-store view for soul gathering and soul conversion, with a gather panel and a convert panel
 * that share one scroll info panel. The white gather costs money and has a daily free single, and
 * the blue gather costs gems, needs VIP and has a timed free single. On awake it subscribes to
 * user field triggers and server message hooks, on start it builds the info panel and shows the
 * gather panel, and on destroy it removes those subscriptions. A gather click opens an option
 * dialog, checkCanGo checks bag space and funds, and CmdDoEvocationNew is sent. The server result
 * message drives ShowResults, which offers a repeat. Update polls each frame for the special-offer
 * window and the blue free-gather countdown.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Logic;
using Logic.LPC;

public class EvocationNew : PetStore
{
    /// <summary>
    /// Slot 0 holds the SoulSphere effect placed on the gather anchors, and slot 1 holds the
    /// SP_ToSuper effect spawned for each conversion. Both are downloaded asynchronously, so they
    /// stay null until their callbacks run.
    /// </summary>
    private GameObject[] ballEffs = new GameObject[2];
    public GameObject panelGather;
    public UISprite WSPSprite;
    public UISprite BSPSprite;
    public CButton btnWSP;
    public CButton btnBSP;

    public UILabel lblWGDesc;
    public Texture iconWGMoney;
    public UILabel lblWGCost;
    public UISprite iconWGTip;

    public UILabel lblBGDesc;
    public Texture iconBGMoney;
    public UILabel lblBGCost;
    public UISprite iconBGTip;

    //Special offers panel
    public GameObject SpecialOffersPanel;
    /// <summary>
    /// Money prices for one and ten white gathers. Ten costs 900000, nine times the single price.
    /// The dialogs, checkCanGo and ShowResults all read these, so changing them changes labels,
    /// affordability checks and repeat costs together.
    /// </summary>
    static int MONEY_BUY_1 = 100000;
    static int MONEY_BUY_10 = 900000;
    /// <summary>
    /// Gem prices for one and ten blue gathers. checkCanGo waives the single price once the server
    /// time has passed bsp_free.
    /// </summary>
    static int GEM_BUY_1 = COST.NEW_VER_BLUE_SOUL_1;
    static int GEM_BUY_10 = COST.NEW_VER_BLUE_SOUL_10;

    //Soul swap panel
    public GameObject panelConvert;
    public UILabel lblWSP;
    public UILabel lblBSP;
    public UILabel lblGSP;

    public CButton btnW2B1;
    public CButton btnW2B10;
    public CButton btnB2G1;
    public CButton btnB2G10;
    public UILabel exchangeGoldSoul;
    public UILabel blueSoulExchange;
    public UILabel exchangeBlueSoul;
    public UILabel whiteSoulExchange;

    /// <summary>
    /// Anchors 0 and 1 host the gather-panel ball effects, and anchors 2 and 4 host the
    /// white-to-blue and blue-to-gold conversion effects. The array therefore needs at least five
    /// entries.
    /// </summary>
    public GameObject[] ballEffPos;

    //Bottom panel button icons
    public Texture sacrificeIcon;
    public Texture iconGem;
    public Texture iconMoney;
    public Texture iconReturn;
    public Texture iconChange;

    override protected void InitOnAwake()
    {
        Scheduler.Call
        (
            () =>
            {
                singleton = this;

                // Only slot 0 is checked, but it gates both downloads.
                if (ballEffs[0] == null)
                {
                    ResourceCtr.DownLoad
                    (
                        "EffectPrefabs/SoulSphere",
                        (o) =>
                        {
                            // A download may finish after this component is destroyed. Unity's
                            // overloaded == makes a destroyed component compare equal to null, so
                            // the store is skipped.
                            if (this == null)
                                return;
                            ballEffs[0] = o as GameObject;
                        }
                    );

                    ResourceCtr.DownLoad
                    (
                        "EffectPrefabs/white/SP_ToSuper",
                        (o) =>
                        {
                            if (this == null)
                                return;
                            ballEffs[1] = o as GameObject;
                        }
                    );
                }

                //page up and down click handler
                pageUp.ClickHandler += delegate(GameObject sender)
                {
                    // Paging wraps around. With MAX_PAGE 3, paging up from 2 gives 0 and paging
                    // down from 0 gives 2.
                    pageNum++;
                    if (pageNum >= MAX_PAGE)
                        pageNum = 0;
                    ShowPets(pageNum);
                };
                pageDown.ClickHandler += delegate(GameObject sender)
                {
                    pageNum--;
                    if (pageNum < 0)
                        pageNum = MAX_PAGE - 1;
                    ShowPets(pageNum);
                };

                btnWSP.ClickHandler += HandleWspGather;
                btnBSP.ClickHandler += HandleBspGather;

                btnW2B1.ClickHandler += HandleW2B1;
                btnW2B10.ClickHandler += HandleW2B10;
                btnB2G1.ClickHandler += HandleB2G1;
                btnB2G10.ClickHandler += HandleB2G10;

                // Applies the current special-offer state once, before any server condition notice
                // arrives.
                UpdateSpecialOffersInfo();

                // Both registrations use the instance ID as their key, the same key ClearOnDestroy
                // removes. Soul changes refresh the counters through UpdateSp, and VIP, daily or
                // bsp_free changes refresh the gather cards.
                ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new string[] { "sp", "bsp", "gsp" }, new Task(UpdateSp));
                ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new string[] {
                    "charge_vip",
                    "daily_sp",
                    "bsp_free",
                }, new Task(updateGatherInfo));

                // The gather result hook is keyed by the fixed name "EvocationNew", and
                // ClearOnDestroy removes it by that same name.
                MsgM.RegisterDoneHook("msg_evocation_info_new", "EvocationNew", delegate(string cmd, LPCValue para)
                {
                    ShowResults();
                });

                // A server condition notice can change the special-offer type or window, so the
                // panel and rate labels are re-evaluated.
                MsgM.RegisterDoneHook("MSG_NOTIFY_SERVER_CONDITION", gameObject.GetInstanceID().ToString(), delegate(string cmd, LPCValue para)
                {
                    UpdateSpecialOffersInfo();
                });
            }
        );
    }

    override protected void InitOnStart()
    {
        Scheduler.Call
        (
            () =>
            {
                // The info panel is instantiated beside panelGather before anything else, because
                // the attribute displays, buttons and ShowGatherInfo below all write into
                // infoPanel.
                GameObject objInfoPanel = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");

                GameObject objInfoLayer = GameObjectLoader.InstantiateLayer
                (
                    objInfoPanel,
                    panelGather.transform.parent
                );
                infoPanel = objInfoLayer.GetComponent<ScrollInfoPanel>();

                InitMaxPage();

                InitPets();

                UpdateSp(null, null);

                ShowPets(pageNum);

                //add customized buttons

                infoPanel.AddAttribInfo("gem", iconGem);
                infoPanel.AddAttribInfo("money", iconMoney);
                infoPanel.AddButton(iconReturn, new ScrollInfoPanel.ButtonClickCallBack(HandleReturn));
                infoPanel.AddButton(iconChange, new ScrollInfoPanel.ButtonClickCallBack(HandleConvert));

                // Starts in gather mode. The convert panel must be hidden before ShowGatherInfo
                // and UpdateSp, because both branch on panelConvert.activeInHierarchy.
                if (panelConvert != null)
                {
                    panelConvert.SetActive(false);
                }

                if (panelGather != null)
                {
                    panelGather.SetActive(true);
                }

                ShowGatherInfo();

                updateGatherInfo(null, null);

                // The help dialog is attached to EvocationCtrl.instance's object, so EvocationCtrl
                // must have run Start before this point.
                Coroutine.DispatchService(HelpDialogUI._Show(GetType().ToString(), EvocationCtrl.instance.gameObject),
                                          null, null, string.Empty);

                // A one-time notice: isNotTip is cleared after showing, so the message stays
                // hidden until something sets the flag again. It is also skipped during the newbie
                // guide.
                if (EvocationM.isNotTip && EvocationM.IsOpenSpecialOffers() && !NewBie.InNewbie)
                {
                    string strTemp = L.Evocation_28;

                    //Show time of type3 activity
                    if (EvocationM.type == 2)
                    {
                        // Type 2 is the time-limited offer, so its start and end server times are
                        // appended as year-month-day hour:minute.
                        DateTime starttime = GameUtil.GetServerTime(EvocationM.startTime);
                        DateTime endtime = GameUtil.GetServerTime(EvocationM.endTime);
                        strTemp += String.Format(L.Evocation_29, String.Format("{0:yyyy-MM-dd HH:mm}", starttime),
                                                String.Format("{0:yyyy-MM-dd HH:mm}", endtime));

                    }
                    MessageM.ShowMessage(strTemp);
                    EvocationM.isNotTip = false;
                }
            }
        );
    }

    protected override void ClearOnDestroy()
    {
        Scheduler.Call
        (
            delegate
            {
                // Undoes every subscription made in InitOnAwake, using the same keys it used.
                ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());

                MsgM.RemoveDoneHook("msg_evocation_info_new", "EvocationNew");
                MsgM.RemoveDoneHook("MSG_NOTIFY_SERVER_CONDITION", gameObject.GetInstanceID().ToString());

                ME.user.baggage.eventCarryChange -= CarryChanged;
            }
        );
    }

    override public void PlayerSelected(string rid)
    {
        // The selected rid is stored before the buttons are rebuilt and the pet info is shown.
        selectedRid = rid;
        ShowButtons();
        ShowPetInfo(rid);
    }

    override protected void ShowButtons()
    {
        // Clears and re-adds Return and Convert so they keep positions 0 and 1, then appends
        // refine and sacrifice.
        infoPanel.ClearButton();

        infoPanel.AddButton(iconReturn, new ScrollInfoPanel.ButtonClickCallBack(HandleReturn));
        infoPanel.AddButton(iconChange, new ScrollInfoPanel.ButtonClickCallBack(HandleConvert));
        infoPanel.AddButton(refineBtn, delegate(int index) { PetRefine(); });
        infoPanel.AddButton(sacrificeIcon, delegate(int index) { OpenPetSacrifice(); });
    }

    void OpenPetSacrifice()
    {
        // This view is destroyed immediately. The sacrifice UI is then opened full screen, and its
        // component gets startFrom = 1.
        DestroyImmediate(gameObject);
        string prefabName = "prefabs/PetStore/PetSacrificeUI";
        FullScreenUICtr.Open
        (
            prefabName,
            (GameObject prefab) =>
            {
                GameObject layer = FullScreenHardPoint.instance.gameObject;
                GameObject objLayer = GameObjectLoader.InstantiateLayer(prefab, layer.transform);
                PetSacrificeUI petStore = objLayer.GetComponent<PetSacrificeUI>();
                petStore.startFrom = 1;
            }
        );
    }

    void Update()
    {
        Scheduler.Call
        (
            delegate()
            {
                // bsp_free is the server time at which the free single blue gather becomes
                // available. While the server time has not passed it, the countdown text is
                // refreshed every frame.
                int time = ME.user.Query<int>("bsp_free");
                bool timeEnd = Communicate.ServerTime > time;

                // Runs every frame so a type-2 offer panel appears or disappears as soon as its
                // window opens or closes.
                UpdateSpecialOffersTime();

                if (!timeEnd)
                {
                    UpdateTime();
                }
            }
        );
    }

    private void UpdateSpecialOffersLabel()
    {
        //Update evocation activate rate
        if(!panelConvert.activeInHierarchy)
            return;

        List<string> strTips = new List<string>();

        // The template receives two colour tags and then four numbers. The first and third numbers
        // are multiplied by the special-offer rate for sp and bsp. For example, a base of 1 with a
        // rate of 2 shows 2.
        strTips.Add(string.Format(
                L.Evocation_27,
                new object[] { "[46bfb8]", "[ffc75a]", COST.WHITE_SOUL_EXCHANGE * EvocationM.GetSpecialOffersRate("sp"), COST.EXCHANGE_BLUE_SOUL, COST.BLUE_SOUL_EXCHANGE* EvocationM.GetSpecialOffersRate("bsp"), COST.EXCHANGE_GOLD_SOUL }
                ));

        if (infoPanel != null)
        {
            infoPanel.UpdateText(strTips);
        }

        // Each exchange label is "X" plus an amount, and the sp and bsp outputs include the same
        // offer rate as the text above.
        exchangeGoldSoul.text = "X" + COST.EXCHANGE_GOLD_SOUL.ToString();
        blueSoulExchange.text = "X" + (COST.BLUE_SOUL_EXCHANGE * EvocationM.GetSpecialOffersRate("bsp")).ToString();
        exchangeBlueSoul.text = "X" + COST.EXCHANGE_BLUE_SOUL.ToString();
        whiteSoulExchange.text = "X" + (COST.WHITE_SOUL_EXCHANGE * EvocationM.GetSpecialOffersRate("sp")).ToString();
    }

    private void UpdateSpecialOffersInfo()
    {
        //Update the whole special offers information
        if (EvocationM.type == 0)
        {
            SpecialOffersPanel.SetActive(false); //No special offers
        }
        else if (EvocationM.type == 1)
        {
            SpecialOffersPanel.SetActive(true); ; //Permanent special offers
        }
        else
        {
            UpdateSpecialOffersTime(); //Time limit special offers, need to update every second
        }

        //Update evocation activate rate
        UpdateSpecialOffersLabel();
    }

    private void UpdateSpecialOffersTime()
    {
        //Update time once every second
        if (EvocationM.type == 2)
        {
            // Visibility follows IsOpenSpecialOffers, so the panel hides on its own when the
            // window ends.
            SpecialOffersPanel.SetActive(EvocationM.IsOpenSpecialOffers());
            UpdateSpecialOffersLabel();
        }
    }

    void UpdateTime()
    {
        // Hours are totalled across days, so 1 day and 3 hours shows as 27.
        TimeSpan ts = GameUtil.get72HourTimeSpan(ME.user.Query<int>("bsp_free"));
        // Without a dynamic font a different template is used, and ASCII colons are replaced by
        // full-width colons.
        if (!App.dynamicFont)
            lblBGDesc.text = string.Format("[8e8e8e]" + L.Evocation_New_191, ts.Days * 24 + ts.Hours, ts.Minutes, ts.Seconds).Replace(':', '：');
        else
            lblBGDesc.text = string.Format("[8e8e8e]" + L.Evocation_New_19, ts.Days * 24 + ts.Hours, ts.Minutes, ts.Seconds);
    }

    void HandleReturn(int index)
    {
        // Return steps back one level: from convert it goes to gather, and from gather it closes
        // the full-screen UI.
        if (panelConvert.activeInHierarchy)
        {
            //Convert ->Gather
            if (panelConvert != null)
            {
                panelConvert.SetActive(false);
            }

            if (panelGather != null)
            {
                panelGather.SetActive(true);
            }

            ShowGatherInfo();
        }
        else
        {
            //Gather -> Main
            FullScreenUICtr.Close();
        }
    }

    /// <summary>
    /// Trigger callback for sp, bsp and gsp changes, also called directly at start. The gather
    /// counters are set at once, while the convert counters go through ShowConvertSp so they count
    /// up or down.
    /// </summary>
    override protected void UpdateSp(object para, object[] list)
    {
        if (panelGather.activeInHierarchy)
        {
            spLabel.text = "[d9d9d9]" + ME.user.QueryAttrib("sp").ToString();
            bspLabel.text = "[46bfb8]" + ME.user.QueryAttrib("bsp").ToString();
            gspLabel.text = "[ffc75a]" + ME.user.QueryAttrib("gsp").ToString();
        }

        if (panelConvert.activeInHierarchy)
        {
            //Soul swap panel
            ShowConvertSp();
        }
    }

    void HandleWspGather(GameObject sender)
    {
        // While daily_sp is below 1, the single white gather is free, so its price label is left
        // out of the dialog. The ten-gather price is always shown.
        int dailyNum = ME.user.Query<int>("daily_sp");
        bool bDaily = dailyNum < 1;

        LPCValue para = LPCValueFactory.CreateMapping();
        para.AsMapping.Add("title", LPCValueFactory.Create(L.Evocation_New_01));
        string strTemp = "[d9d9d9]" + L.Evocation_New_02;
        strTemp += "[e4751b]" + L.Evocation_New_03;
        para.AsMapping.Add("desc", LPCValueFactory.Create(strTemp));
        para.AsMapping.Add("enableBtn1", LPCValueFactory.Create(1));
        para.AsMapping.Add("lblBtn1", LPCValueFactory.Create(L.Evocation_New_04));
        if (!bDaily)
        {
            para.AsMapping.Add("lblMoney1", LPCValueFactory.Create(MONEY_BUY_1.ToString()));
        }
        para.AsMapping.Add("enableBtn2", LPCValueFactory.Create(1));
        para.AsMapping.Add("lblBtn2", LPCValueFactory.Create(L.Evocation_New_05));
        para.AsMapping.Add("lblMoney2", LPCValueFactory.Create(MONEY_BUY_10.ToString()));

        para.AsMapping.Add("iconMoney1", LPCValueFactory.Create("money"));
        para.AsMapping.Add("iconMoney2", LPCValueFactory.Create("money"));
        para.AsMapping.Add("iconBox", LPCValueFactory.Create("白魂球"));
        para.AsMapping.Add("iconLight", LPCValueFactory.Create("光效2"));

        // Each button re-validates with checkCanGo at click time, then sends batch 0 for a single
        // gather or 1 for ten.
        OptionDialog.ShowDialog(para,
            delegate() {
                if (checkCanGo(1, false))
                {
                    Operation.CmdDoEvocationNew.Go("sp", 0);
                    SoundPlay.Play("ef_btn_010", false);
                }

            },
            delegate(){
                if (checkCanGo(1, true))
                {
                    Operation.CmdDoEvocationNew.Go("sp", 1);
                    SoundPlay.Play("ef_btn_010", false);
                }

            }
        );
    }

    void HandleBspGather(GameObject sender)
    {
        // updateGatherInfo greys this button for non-VIP users, and clicks on a greyed button are
        // ignored.
        if (GrayCtr.IsGray(btnBSP.gameObject))
            return;
        int time = ME.user.Query<int>("bsp_free");
        // bTime is true once the server time has passed bsp_free. The free single blue gather is
        // then available, so the gem price label is left out.
        bool bTime = Communicate.ServerTime > time;

        LPCValue para = LPCValueFactory.CreateMapping();
        para.AsMapping.Add("title", LPCValueFactory.Create(L.Evocation_New_07));
        string strTemp = "[d9d9d9]" + L.Evocation_New_08;
        strTemp += "[e4751b]" + L.Evocation_New_09;
        para.AsMapping.Add("desc", LPCValueFactory.Create(strTemp));
        para.AsMapping.Add("enableBtn1", LPCValueFactory.Create(1));
        para.AsMapping.Add("lblBtn1", LPCValueFactory.Create(L.Evocation_New_10));
        if (!bTime)
        {
            para.AsMapping.Add("lblMoney1", LPCValueFactory.Create(GEM_BUY_1.ToString()));
        }
        para.AsMapping.Add("enableBtn2", LPCValueFactory.Create(1));
        para.AsMapping.Add("lblBtn2", LPCValueFactory.Create(L.Evocation_New_11));
        para.AsMapping.Add("lblMoney2", LPCValueFactory.Create(GEM_BUY_10.ToString()));

        para.AsMapping.Add("iconMoney1", LPCValueFactory.Create("gem"));
        para.AsMapping.Add("iconMoney2", LPCValueFactory.Create("gem"));
        para.AsMapping.Add("iconBox", LPCValueFactory.Create("蓝魂球"));
        para.AsMapping.Add("iconLight", LPCValueFactory.Create("光效2"));

        OptionDialog.ShowDialog(para,
            delegate()
            {
                if (checkCanGo(2, false))
                {
                    Operation.CmdDoEvocationNew.Go("bsp", 0);
                }

            },
            delegate()
            {
                if (checkCanGo(2, true))
                {
                    Operation.CmdDoEvocationNew.Go("bsp", 1);
                }

            }
        );

    }

    /// <summary>
    /// Shared by both dialogs and the repeat in ShowResults. Type 1 is the white gather paid in
    /// money, and type 2 is the blue gather paid in gems. Any other type skips the cost checks and
    /// only tests bag space.
    /// </summary>
    public static bool checkCanGo(int type, bool batch)
    {
        int iBagSize = ME.user.baggage.GetPageSize(2) - 1; // 必须空余一个格子！

        //检查背包空间
        if (ME.user.baggage.GetPageCarry(2).Count >= iBagSize)
        {
            MessageM.ShowMessage(L.Evocation_New_00);
            return false;
        }

        //Check sp visa
        int dailyNum = ME.user.Query<int>("daily_sp");
        bool isDaily = dailyNum < 1;
        int time = ME.user.Query<int>("bsp_free");
        bool bTime = Communicate.ServerTime > time;

        // The cost mirrors the dialogs: a free daily single costs 0 money, and a free timed single
        // costs 0 gems. A ten-gather always costs the full batch price.
        if (type == 1)
        {
            int iMoney = 0;
            if (!batch)
            {
                //1 time gather
                if (!isDaily)
                {
                    iMoney = MONEY_BUY_1;
                }
            }
            else
            {
                //10 time gather
                iMoney = MONEY_BUY_10;
            }
            if (ME.user.QueryAttrib("money") < iMoney)
            {
                // When the reward animation dialog is open, its object is passed to the
                // money-exchange dialog, which covers the repeat flow started from ShowResults.
                GameObject objTemp = null;

                if (AnimationRewardDialog.instance != null)
                {
                    objTemp = AnimationRewardDialog.instance.gameObject;
                }

                MenuFactory.ShowMoneyExcDialog
                (
                    L.Evocation_New_M,
                    objTemp,
                    null
                );

                return false;
            }
        }
        if (type == 2)
        {
            int iGem = 0;
            if (!batch)
            {
                ////1 time gather
                if (!bTime)
                {
                    iGem = GEM_BUY_1;
                }
            }
            else
            {
                ////10 time gather
                iGem = GEM_BUY_10;
            }
            if (ME.user.QueryGem() < iGem)
            {
                MenuFactory.ShowRechargeDialog();
                return false;
            }
        }

        return true;
    }

    void ShowResults()
    {
        // Result handler for msg_evocation_info_new. A missing, non-mapping or empty result is
        // ignored.
        if (EvocationM.evocationNew == null ||
            EvocationM.evocationNew.IsMapping == false ||
            EvocationM.evocationNew.AsMapping.Count == 0)
        {
            return;
        }

        string evoType = EvocationM.evocationNew.AsMapping["attrib"].AsString;
        int batch = EvocationM.evocationNew.AsMapping["fast_mode"].AsInt;
        LPCValue rewardList = EvocationM.evocationNew.AsMapping["evocation_info"] ;
        bool ten = (batch == 1);
        // Type defaults to 1, so any attrib other than "bsp" is treated as a white gather.
        int type = 1;
        if (evoType == "sp")
        {
            type = 1;
        }
        else if (evoType == "bsp")
        {
            type = 2;
        }

        // Picks the listed price from type and batch. For example, bsp with fast_mode 1 gives
        // GEM_BUY_10. The free state is not consulted here.
        int iMoney = 0;
        if (type == 1 && batch == 0)
        {
            iMoney = MONEY_BUY_1;
        }
        if (type == 1 && batch == 1)
        {
            iMoney = MONEY_BUY_10;
        }
        if (type == 2 && batch == 0)
        {
            iMoney = GEM_BUY_1;
        }
        if (type == 2 && batch == 1)
        {
            iMoney = GEM_BUY_10;
        }

        // The reward frame's repeat callback re-checks with the same type and batch size, then
        // resends the same attrib and fast_mode.
        AnimationRewardDialog.ShowFrame(type, rewardList, iMoney,
            delegate()
            {
                if (checkCanGo(type, ten))
                {
                    Operation.CmdDoEvocationNew.Go(evoType, batch);
                }
            }
        ); ;
    }

    /// <summary>
    /// Sets both gather cards. The white card shows MONEY_BUY_1 once daily_sp reaches 1 and free
    /// text before that. The blue card is greyed for non-VIP users. For VIP users it shows the
    /// countdown and gem price while the free timer runs, and free text once it has passed.
    /// </summary>
    public void updateGatherInfo(object para, object[] list)
    {
        int dailyNum = ME.user.Query<int>("daily_sp");
        bool bDaily = dailyNum < 1;
        int time = ME.user.Query<int>("bsp_free");
        bool bTime = Communicate.ServerTime > time;
        int VipRank = VipM.GetUserVipRankLevel();
        bool isVip = VipRank > 0;

        if (!bDaily)
        {
            lblWGDesc.text = "[8e8e8e]" + L.Evocation_New_20;
            lblWGCost.text = MONEY_BUY_1.ToString();
            iconWGTip.spriteName = L.Evocation_New_21;
        }
        else
        {
            lblWGDesc.text = L.Evocation_New_22;
            lblWGCost.text = L.Evocation_New_23;
            iconWGTip.spriteName = L.Evocation_New_21;
        }
        if (!isVip)
        {
            //bsp gather check vip
            GrayCtr.StartGray(btnBSP.gameObject);
            lblBGDesc.text = "[8e8e8e]" + L.Evocation_New_24;
            lblBGCost.text = L.Evocation_New_23;
            iconBGTip.spriteName = L.Evocation_New_25;
        }
        else
        {
            //vip  more than 1
            GrayCtr.StopGray(btnBSP.gameObject);
            if (!bTime)
            {
                // UpdateTime fills lblBGDesc here, and Update keeps it ticking each frame after
                // that.
                UpdateTime();
                lblBGCost.text = GEM_BUY_1.ToString();
                iconBGTip.spriteName = L.Evocation_New_26;
            }
            else
            {
                lblBGDesc.text = L.Evocation_New_27;
                lblBGCost.text = L.Evocation_New_23;
                iconBGTip.spriteName = L.Evocation_New_25;
            }
        }
    }

    void ShowBagMoney(GameObject objTemp)
    {
        int BagMoney = ME.user.QueryAttrib("money");
        int BagGem = ME.user.QueryGem();
		int BagBindGem = ME.user.QueryGem();
        string strColor = "[ffc75a]";

        // Fills the labels named Lab_BagMoney, Lab_BagGem and Lab_BagBindGem found anywhere under
        // objTemp.
        foreach (UILabel b in U3DUtil.GetComponentsInChildren<UILabel>(objTemp))
        {
            if (b.name == "Lab_BagMoney")
            {
                b.text = strColor + BagMoney.ToString();
            }
            else if (b.name == "Lab_BagGem")
            {
                b.text = strColor + BagGem.ToString();
            }
            else if (b.name == "Lab_BagBindGem")
            {
                b.text = strColor + BagBindGem.ToString();
            }
        }
    }

    void ShowGatherInfo()
    {
        if (infoPanel != null)
        {
            int dailyNum = ME.user.Query<int>("daily_sp");
            bool bDaily = dailyNum < 1;
            int time = ME.user.Query<int>("bsp_free");
            bool bTime = Communicate.ServerTime > time;
            int VipRank = VipM.GetUserVipRankLevel();
            bool isVip = VipRank > 0;

            // The tip lines come from the CALC_EVOCATION_NEW script formula, called with isVip,
            // bDaily and bTime in that order.
            List<string> strTips = ScriptM.Formula<List<string>>(
                "CALC_EVOCATION_NEW",
                new object[] { isVip, bDaily, bTime });

            if (infoPanel != null)
            {
                infoPanel.UpdateText(strTips);

                ShowBagMoney(infoPanel.gameObject);
            }

            ShowConvertSp();

            // For anchors 0 and 1, a SoulSphere copy is added only when no Animation exists under
            // the anchor, so showing the gather panel again does not stack effects.
            for (int index = 0; index < 2; index++)
            {
                if (panelConvert.activeInHierarchy)
                {
                    ballEffPos[index].SetActive(true);
                }

                Animation ani = ballEffPos[index].GetComponentInChildren<Animation>();
                //Add animation effect
                if (ani == null)
                {
                    GameObjectLoader.InstantiateLayer(ballEffs[0], ballEffPos[index].transform);
                }
            }

            // Info panel buttons 1 to 3 are shown in gather mode, and ShowConversionInfo hides
            // them in convert mode.
            if (infoPanel.isExsitButton(1))
            {
                infoPanel.ShowButton(1, true);
            }

            if (infoPanel.isExsitButton(2))
            {
                infoPanel.ShowButton(2, true);
            }

            if (infoPanel.isExsitButton(3))
            {
                infoPanel.ShowButton(3, true);
            }
        }
    }

    /// <summary>
    /// Switches to the convert panel, then refreshes the rate labels, the counters and the button
    /// visibility for it.
    /// </summary>
    void HandleConvert(int index)
    {
        if (panelGather != null)
        {
            panelGather.SetActive(false);
        }

        if (panelConvert != null)
        {
            panelConvert.SetActive(true);
        }

        ShowConversionInfo();
    }
	
	void HandleW2B1(UnityEngine.GameObject sender)
    {
        // Sends the exchange request with attrib and count, and starts the effect at once without
        // waiting for the server reply. Anchor 2 is used for sp exchanges and anchor 4 for bsp
        // exchanges.
        Operation.Cmd_sp_exchange.Go("sp", 1);
        Coroutine.DispatchService(ShowConvertEffect(2), gameObject);
    }

    void HandleW2B10(GameObject sender)
    {
        Operation.Cmd_sp_exchange.Go("sp", 10);
        Coroutine.DispatchService(ShowConvertEffect(2), gameObject);
    }
 
    void HandleB2G1(GameObject sender)
    {
        Operation.Cmd_sp_exchange.Go("bsp", 1);
        Coroutine.DispatchService(ShowConvertEffect(4), gameObject);
    }

    void HandleB2G10(GameObject sender)
    {
        Operation.Cmd_sp_exchange.Go("bsp", 10);
        Coroutine.DispatchService(ShowConvertEffect(4), gameObject);
    }

    public IEnumerator ShowConvertEffect(int pos)
    {
        // Spawns the slot 1 conversion effect under the anchor and destroys it after 2000 ms.
        GameObject objOld = GameObjectLoader.InstantiateLayer(ballEffs[1], ballEffPos[pos].transform);

        yield return new WaitForMSeconds(2000);

        Destroy(objOld);
    }

    void ShowConversionInfo()
    {
        if (infoPanel != null)
        {
            UpdateSpecialOffersLabel();

            ShowConvertSp();

            // Hides the gather ball anchors 0 and 1 while the convert panel is shown.
            for (int index = 0; index < 2; index++)
            {
                if (index < 2)
                {
                    ballEffPos[index].SetActive(false);
                }
                else
                {
                    Animation ani = ballEffPos[index].GetComponentInChildren<Animation>();
                    //Add animation effect
                    if (ani == null)
                    {
                        GameObjectLoader.InstantiateLayer(ballEffs[0], ballEffPos[index].transform);
                    }
                }
            }

            if (infoPanel.isExsitButton(1))
            {
                infoPanel.ShowButton(1, false);
            }

            if (infoPanel.isExsitButton(2))
            {
                infoPanel.ShowButton(2, false);
            }

            if (infoPanel.isExsitButton(3))
            {
                infoPanel.ShowButton(3, false);
            }
        }
    }

    void ShowConvertSp()
    {
        // Updates the white, blue and gold labels. A label whose number reads as 0, whether blank
        // or a zero balance, is set directly, and any other label is animated from its shown value
        // to the new one.
        int wSp = ME.user.QueryAttrib("sp");
        int bSp = ME.user.QueryAttrib("bsp");
        int gSp = ME.user.QueryAttrib("gsp");
        string strColor = "[ffc75a]";

        //Show white soul num
        if (lblWSP != null)
        {
            strColor = "[d9d9d9]";
            int iOldNum = GetTextNum(lblWSP.text);
            if (iOldNum == 0)
            {
                lblWSP.text = strColor + wSp.ToString();
            }
            else
            {
                Coroutine.DispatchService(ShowSp(lblWSP, iOldNum, wSp, strColor), gameObject);
            }
        }

        //Show blue soul num
        if (lblBSP != null)
        {
            strColor = "[46bfb8]";
            int iOldNum = GetTextNum(lblBSP.text);
            if (iOldNum == 0)
            {
                lblBSP.text = strColor + bSp.ToString();
            }
            else
            {
                Coroutine.DispatchService(ShowSp(lblBSP, iOldNum, bSp, strColor), gameObject);
            }
        }

        //Show gold soul num
        if (lblGSP != null)
        {
            strColor = "[ffc75a]";
            int iOldNum = GetTextNum(lblGSP.text);
            if (iOldNum == 0)
            {
                lblGSP.text = strColor + gSp.ToString();
            }
            else
            {
                Coroutine.DispatchService(ShowSp(lblGSP, iOldNum, gSp, strColor), gameObject);
            }
        }
    }

    public IEnumerator ShowSp(UILabel labNum, int iOldNum, int iNewNum, string strColor)
    {
        // The start point is read again from the label, while the step size is computed from
        // iOldNum.
        int iCurNum = GetTextNum(labNum.text);
        bool bAdd = false;
        if (iNewNum > iOldNum)
        {
            bAdd = true;
        }

        //Set total time 1s for all caculate
        float fDelta = 1.0f;
        // Spreads the change over about one second. At 60 fps, fProcess is about 60, so going from
        // 120 to 300 uses a step of ceil(180/60) = 3 over about 60 frames.
        float fProcess = fDelta / Time.deltaTime;

        int iAddValue = 0;
        if (iOldNum < iNewNum)
        {
            iAddValue = Mathf.CeilToInt((iNewNum - iOldNum) / fProcess);
        }
        else
        {
            iAddValue = Mathf.CeilToInt((iOldNum - iNewNum) / fProcess);
        }

        if (iAddValue > 0 && iAddValue < 1)
        {
            iAddValue = 1;
        }

        //Animation
        if (bAdd)
        {
            while (iCurNum < iNewNum)
            {
                iCurNum += iAddValue;
                labNum.text = string.Format("{0}{1}", strColor, iCurNum);
                yield return null;
            }
        }
        else
        {
            while (iCurNum > iNewNum)
            {
                iCurNum -= iAddValue;
                labNum.text = string.Format("{0}{1}", strColor, iCurNum);
                yield return null;
            }
        }
        // The last step can overshoot, for example reaching 302 for a target of 300, so the exact
        // value is written at the end.
        labNum.text = string.Format("{0}{1}", strColor, iNewNum);
    }

    /// <summary>
    /// Drops everything up to the first "]" (the colour tag) and parses the rest, so "[46bfb8]250"
    /// gives 250. Text without "]" is parsed whole, and an empty string gives 0.
    /// </summary>
    int GetTextNum(string strTextNum)
    {
        int iRet = 0;
        if (strTextNum.Length > 0)
        {
            string strNum = strTextNum.Substring(strTextNum.IndexOf("]") + 1);
            iRet = GameUtil.atoi(strNum);
        }
        return iRet;
    }
}
