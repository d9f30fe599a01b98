/*
 * Runs the raffle screen shown after an instance, where the player draws items from a spinning
 * circle, sells drawn equipment, mops up the instance again or leaves. Server messages hooked in
 * Awake drive each draw: a gamble result starts the circle loop, and the loop-finish callback puts
 * the item into the temp slots, applies the auto-sell settings and raises preDone. A
 * vanished-property message marks a pending sale done. The flags isLoopFinish, preDone,
 * shouldWaitSell and sellDone keep draws strictly one at a time. isAutoRuning switches cost
 * display and affordability checks to the per-setting formula, and the auto-draw coroutine is
 * keyed by the object's instance ID so mop-up can stop it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Logic;
using Logic.LPC;
using static Logic.Operation;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Used draws are counted from the server gamble list, where each bonus_info entry whose selected
/// flag is 1 is one draw used; the allowance for the round is raffleTotalTime.
/// </summary>
public class InstanceRaffleUI : MonoBehaviour
{
    /// <summary>
    /// Assigned inside the scheduled Awake callback, so it stays null until the scheduler runs that
    /// delegate.
    /// </summary>
    public static InstanceRaffleUI instance;

    public GameObject mopReward;
    public LoopCirle loopCirle;
    public InstanceTempSlots tempSlots;
    public InstanceMopBonus bonus;

    public GameObject raffle;
    public CButton settingBtn;
    public CButton raffleBtn;
    public UILabel raffleBtnLabel;
    public UILabel raffleTimes;
    public UILabel raffleVipInfo;
    public UILabel raffleCost;
    public UISprite raffleCostType;
    public UILabel freeIcon;

    public GameObject waiting;

    public Texture moneyIcon;
    public Texture gemIcon;
    public Texture vigorIcon;
    public Texture returnIcon;
    public Texture sellIcon;
    public Texture mopIcon;

    /// <summary>
    /// True when no spin is in progress. OnRaffleClick clears it and OnLoopFinish sets it again;
    /// return, sell, settings, mop and raffle clicks all do nothing while it is false.
    /// </summary>
    bool isLoopFinish = true;

    /// <summary>
    /// Server result index plus one; OnResultComing uses it to size the circle's loop.
    /// </summary>
    int selectedIndex = -1;
    /// <summary>
    /// Cleared before each draw; OnLoopFinish hands it to the temp slots, and the auto-sell checks
    /// look the drawn item up by it.
    /// </summary>
    public string curRid = string.Empty;

    ScrollInfoPanel infoPanel = null;

    GameObject sellBtn = null;

    GameObject mopBtn = null;

    /// <summary>
    /// Set when a mop-up is confirmed and cleared by UpdataShow; read from outside through
    /// IsWaitUpdata.
    /// </summary>
    bool isWaitUpdata = false;

    /// <summary>
    /// Resting local position of the cost-type sprite, captured in Start. The gem display shifts x
    /// by -15 from it, and the money display restores it.
    /// </summary>
    Vector3 raffleCostTypePos;

    /// <summary>
    /// Draws allowed this round: 2 plus the user's instance_gamble attribute, or exactly 1 while
    /// the newbie step is below 390.
    /// </summary>
    int raffleTotalTime = 0;

    /// <summary>
    /// True while a setting-driven run is active. It makes SetCost, GetCost and canContinue use the
    /// formula for the current setting instead of the per-draw cost_info entry.
    /// </summary>
    bool isAutoRuning = false;

    private const int GemMode = 1;

    private const int MoneyMode = 0;

    /// <summary>
    /// Sent with each CmdGambleChoose. DoGameble resets it to MoneyMode and picks GemMode only for
    /// settings above 3.
    /// </summary>
    int GambleMode = MoneyMode;

    /// <summary>
    /// Cached by canContinue and SetCost from InstanceM.GetGambleCost. GetCost's manual path reads
    /// it without refetching, so one of those two must have run first.
    /// </summary>
    LPCValue gambleCost;

    int ti = 0;

    /// <summary>
    /// Sale handshake: OnDoSell sets this flag together with lastSellRid and clears sellDone.
    /// OnSellDone sets sellDone when the vanished rid matches, and WaitForSell then raises preDone.
    /// </summary>
    public bool shouldWaitSell = false;

    public string lastSellRid = string.Empty;

    public bool sellDone = false;

    /// <summary>
    /// Cleared by each accepted raffle click and raised once the spin and any pending sale are both
    /// done; the auto-draw coroutine and mop-up both wait on it.
    /// </summary>
    public bool preDone = false;

    void Awake()
    {
        // The setup is deferred through Scheduler.Call. Hooks are keyed by this file name so
        // OnDestroy can remove them with the same key.
        Scheduler.Call(delegate ()
        {
            instance = this;

            MsgM.RegisterDoneHook("MSG_GAMBLE_OPERATE_RESULT", "InstanceRaffleUI.cs", OnResultComing);
            MsgM.RegisterDoneHook("MSG_PROPERTY_VANISHED", "InstanceRaffleUI.cs", OnSellDone);
            MsgM.RegisterDoneHook("MSG_GAMBLE_LIST", "InstanceRaffleUI.cs", OnListUpdate);

            var prefab = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
            var obj = GameObjectLoader.InstantiateLayer(prefab, transform);
            infoPanel = obj.GetComponent<ScrollInfoPanel>();
            infoPanel.AddAttribInfo("money", moneyIcon);
            infoPanel.AddAttribInfo("gem", gemIcon);
            infoPanel.AddAttribInfo("vigor", vigorIcon);
            infoPanel.AddButton(returnIcon, OnReturnClick);
            // Buttons are added in the order return, optional mop, sell. The mop button therefore
            // sits at index 1 only when isMop, which is the index UpdateMopupCost drives; that
            // method returns early when mopBtn is null.
            if (InstanceM.isMop)
            {
                mopBtn = infoPanel.AddButton(mopIcon, OnMopClick);
            }
            sellBtn = infoPanel.AddButton(sellIcon, OnSellClick);
            // Hidden until OnLoopFinish finds that the drawn class_id is equipment.
            sellBtn.SetActive(false);

            settingBtn.ClickHandler += OnSettingClick;

            raffleBtn.ClickHandler += OnRaffleClick;

            loopCirle.textDesc = infoPanel.scrollText;
            loopCirle.OnLoopFinishEventHandler += OnLoopFinish;
        });
    }

    /// <summary>
    /// An empty list mapping, as before the server list arrives, yields 0. Example: bonus_info
    /// entries with selected 1, 0, 1 give 2.
    /// </summary>
    int GetHasSelectedTimes()
    {
        if (InstanceM.GetGambleList().AsMapping.Count == 0)
            return 0;
        var selectedListArr = InstanceM.GetGambleList().AsMapping["bonus_info"].AsArray;
        int selectedTimes = 0;
        for (int i = 0; i < selectedListArr.Count; i++)
        {
            // Entries without a selected key are skipped rather than counted.
            if (selectedListArr[i].AsMapping["selected"] != null && selectedListArr[i].AsMapping["selected"].AsInt == 1)
                selectedTimes++;
        }
        return selectedTimes;
    }

    void Start()
    {
        Scheduler.Call(delegate ()
        {
            ti = GameUtil.Tick;

            // An empty gamble list shows the waiting overlay, which polls the server until the
            // list arrives.
            SetWaiting(InstanceM.GetGambleList().AsMapping.Count == 0);
            raffleBtnLabel.text = L.InstanceRaffleUI_12;
            // Captured before any SetCost call moves the sprite.
            raffleCostTypePos = raffleCostType.transform.localPosition;

            UpdateRaffleTip();
            // Total must be computed before UpdateRaffleTime, since the remaining count shown is
            // total minus used.
            UpdateRaffleTotalTime();
            UpdateRaffleTime();
            UpdateMopupCost();

            mopReward.SetActive(InstanceM.isMop);
            SetCost();
            // May start an automatic run immediately if a saved setting exists and no draw has
            // been used yet.
            DoGameble();
        });
    }

    void OnDestroy()
    {
        // Hooks are removed and the gamble list is reset to an empty mapping only while in game.
        // The empty mapping makes the next screen's GetHasSelectedTimes return 0 and show the
        // waiting overlay.
        Scheduler.Call(delegate ()
        {
            if (ME.isInGame)
            {
                MsgM.RemoveDoneHook("MSG_GAMBLE_OPERATE_RESULT", "InstanceRaffleUI.cs");
                MsgM.RemoveDoneHook("MSG_PROPERTY_VANISHED", "InstanceRaffleUI.cs");
                MsgM.RemoveDoneHook("MSG_GAMBLE_LIST", "InstanceRaffleUI.cs");
                InstanceM.SetGambleList(LPCValueFactory.CreateMapping());
            }

            // At newbie step 2000 or later, the current sound is stopped before the looping track
            // starts.
            if (NewBie.Step >= 2000)
            {
                SoundPlay.Stop();
            }
            SoundPlay.Play(SoundPlay.GetSoundFile("pathing"), true, true);
        });
    }

    /// <summary>
    /// Resets the screen for a new round: clears the wait flag, redraws circle and bonus, empties
    /// the temp slots, recomputes counts and cost, then may start an auto run.
    /// </summary>
    public void UpdataShow()
    {
        isWaitUpdata = false;
        loopCirle.Show();
        bonus.Show();
        tempSlots.Clear();

        UpdateRaffleTip();
        UpdateRaffleTotalTime();
        UpdateRaffleTime();
        UpdateMopupCost();

        raffleBtnLabel.text = L.InstanceRaffleUI_12;

        SetCost();

        DoGameble();
    }

    void UpdateRaffleTotalTime()
    {
        // Example: instance_gamble 1 gives 3 draws.
        raffleTotalTime = 2 + ME.user.QueryAttrib("instance_gamble");

        if (NewBie.Step < 390)
        {
            raffleTotalTime = 1;
        }

        // The temp slots are locked according to the allowance computed above.
        tempSlots.LockChildSlot(raffleTotalTime);
    }

    void UpdateRaffleTime()
    {
        int selectTime = GetHasSelectedTimes();
        // Example: total 3 with 1 used shows 2.
        raffleTimes.text = string.Format(L.InstanceRaffleUI_10, raffleTotalTime - selectTime);
    }

    void UpdateRaffleTip()
    {
        // Shows the next VIP threshold above the current level from 1, 3, 5, 7 and 8. Example:
        // level 4 shows 5. At level 8 or higher the tip is blank.
        int vipRankLevel = VipM.GetUserVipRankLevel();

        if (vipRankLevel < 1)       //V1
        {
            raffleVipInfo.text = string.Format(L.InstanceRaffleUI_18, 1);
        }
        else if (vipRankLevel < 3)  //V3
        {
            raffleVipInfo.text = string.Format(L.InstanceRaffleUI_18, 3);
        }
        else if (vipRankLevel < 5)  //V5
        {
            raffleVipInfo.text = string.Format(L.InstanceRaffleUI_18, 5);
        }
        else if (vipRankLevel < 7)  //V7
        {
            raffleVipInfo.text = string.Format(L.InstanceRaffleUI_18, 7);
        }
        else if (vipRankLevel < 8)  //V8
        {
            raffleVipInfo.text = string.Format(L.InstanceRaffleUI_18, 8);
        }
        else
        {
            raffleVipInfo.text = string.Empty;
        }
    }

    void UpdateMopupCost()
    {
        if (mopBtn == null)
            return;

        // Mop-up is available when mop data is enabled with remaining uses, or for festival and
        // weekend instances while today's activity mop-up count is above 0.
        bool isActiveInstance = false;
        if (InstanceM.mopData.MopupEnable &&
            InstanceM.mopData.MopupRemain > 0)
            isActiveInstance = true;
        else
        {
            if ((InstancePanel2.instance.instanceType == InstanceM.InstanceType.FestivalActivity || InstancePanel2.instance.instanceType == InstanceM.InstanceType.WEEKEND) && InstanceM.TodayAcMopUpTimes() > 0)
            {
                isActiveInstance = true;
            }
            else
            {
                isActiveInstance = false;
            }
        }

        if (isActiveInstance)
        {
            infoPanel.EnableButton(1, true);
            // The cost array is read as [attrib, amount]; any attrib other than "money" is shown
            // with the gem icon.
            LPCArray cost = InstanceM.mopData.MopupCost;
            if (cost[0].AsString == "money")
            {
                infoPanel.SetButtonCost(1, cost[1].AsInt, moneyIcon);
            }
            else
            {
                infoPanel.SetButtonCost(1, cost[1].AsInt, gemIcon);
            }
        }
        else
        {
            infoPanel.EnableButton(1, false);
        }
    }

    void DoGameble()
    {
        // The mode is reset on every call so a stale GemMode never leaks into a manual draw.
        GambleMode = MoneyMode;
        // Auto runs start only at the beginning of a round, when no draw has been used; a negative
        // setting means none is chosen.
        if (GetHasSelectedTimes() != 0)
            return;

        int curGambleSetting = InstanceRaffleSetting.GetCurGambleSetting();
        if (curGambleSetting < 0)
            return;
        // Set before canContinue so the affordability check uses the formula cost for the setting.
        isAutoRuning = true;

        if (!canContinue())
        {
            isAutoRuning = false;
            return;
        }

        // The remaining draws must cover the setting. Example: total 5, setting 4, none used gives
        // GemMode and OnGambleCount(4); setting 3 gives MoneyMode.
        if (raffleTotalTime - GetHasSelectedTimes() >= curGambleSetting)
        {
            if (curGambleSetting <= 3)
            {
                GambleMode = MoneyMode;
            }
            else
            {
                GambleMode = GemMode;
            }
            DoGamebleBySetting(curGambleSetting);
        }
        else
        {
            isAutoRuning = false;
        }
    }

    /// <summary>
    /// Settings 0 and 1 are auto-sell rules keyed on item colour, and values above 1 are draw
    /// counts. OnLoopFinish uses the same dispatcher for the sell settings.
    /// </summary>
    void DoGamebleBySetting(int i)
    {
        if (i == 0)
        {
            OnAutoSellWEquip();
        }
        if (i == 1)
        {
            OnAutoSellBEquip();
        }
        if (i > 1)
        {

            OnGambleCount(i);
        }
    }

    void OnAutoSellWEquip()
    {
        // Acts only when curRid resolves to an equipment item whose colour maps to this code, yet
        // OnDoSell then sells whatever InstanceRaffleSlot.lastSlot holds.
        Property item = Rid.FindObjectByRid(curRid);
        if (PropertyM.IsItem(item) && PropertyM.IsEquipment(item))
        {
            int color = item.Query<int>("color");
            string nguiColor = ColorLPC.GetNGUIColor(color);
            if (nguiColor.Equals("[d9d9d9]"))
            {
                OnDoSell();
            }
        }
    }

    void OnAutoSellBEquip()
    {
        // Same rule as OnAutoSellWEquip, with the other colour code.
        Property item = Rid.FindObjectByRid(curRid);
        if (PropertyM.IsItem(item) && PropertyM.IsEquipment(item))
        {
            int color = item.Query<int>("color");
            string nguiColor = ColorLPC.GetNGUIColor(color);
            if (nguiColor.Equals("[46bfb8]"))
            {
                OnDoSell();
            }
        }
    }

    void OnDoSell()
    {
        // Refuses while the circle is spinning or when no last slot with a rid exists.
        if (!isLoopFinish)
            return;
        if (InstanceRaffleSlot.lastSlot == null || string.IsNullOrEmpty(InstanceRaffleSlot.lastSlot.rid))
            return;
        int protype = Rid.FindObjectByRid(InstanceRaffleSlot.lastSlot.rid).GetClassID();
        Dbase dbase = PropertyM.QueryItemBase(protype);
        // The sale value comes from the item base's sell_price/money, defaulting to 0; the mapping
        // built below replaces the sold item's icon with a money icon of that amount.
        int pay_amt = dbase.Query("sell_price/money", 0);

        LPCValue v = LPCValueFactory.CreateMapping();
        v.AsMapping.Add("attrib", LPCValueFactory.Create("money"));
        v.AsMapping.Add("amount", LPCValueFactory.Create(pay_amt));
        if (InstanceRaffleSlot.lastSlot != null &&
            !string.IsNullOrEmpty(InstanceRaffleSlot.lastSlot.rid))
        {
            string rid = InstanceRaffleSlot.lastSlot.rid;
            // Recorded so OnSellDone can match the server's vanished-property message to this
            // sale.
            lastSellRid = rid;
            CmdSellProperty.Go(rid, 1);
            shouldWaitSell = true;
            sellDone = false;

            if (InstanceRaffleSlot.lastSlot != loopCirle.seletedItem)
            {
                // The circle's highlighted slot is updated only when it is a different object that
                // holds the very same value reference.
                if (ReferenceEquals(loopCirle.seletedItem.v, InstanceRaffleSlot.lastSlot.v))
                {
                    loopCirle.seletedItem.SetIcon(v);
                    loopCirle.seletedItem.rid = string.Empty;
                }
            }
            foreach (var item in tempSlots.tempSlots)
            {
                // Temp slots holding an equal value get the money icon and lose their rid, so the
                // sold item cannot be sold again from them.
                if (item.v != null && item.v.Equals(InstanceRaffleSlot.lastSlot.v))
                {
                    item.SetIcon(v);
                    item.rid = string.Empty;
                    InstanceRaffleSlot.lastSlot.SetIcon(v);
                    InstanceRaffleSlot.lastSlot.rid = string.Empty;
                }
            }
            InstanceRaffleSlot.lastSlot.SetIcon(v);
            InstanceRaffleSlot.lastSlot.count.text = pay_amt.ToString();
        }

        // The description is refreshed from the slot's new money display.
        loopCirle.textDesc.UpdateText(InstanceRaffleSlot.lastSlot.GetDesc());
        sellBtn.SetActive(false);
    }

    public void SetSellBtnEnable(bool enable)
    {
        sellBtn.SetActive(enable);
    }

    public void SetInfoPanelText(List<string> info)
    {
        infoPanel.UpdateText(info);
    }

    void OnSellDone(string cmd, LPCValue para)
    {
        var map = para.AsMapping;
        // Vanishing of any other property is ignored.
        if (lastSellRid == map["rid"].AsString)
        {
            sellDone = true;
        }
    }

    void OnGambleCount(int i)
    {
        isAutoRuning = true;
        // The raffle button is detached so the player cannot start draws while the coroutine
        // clicks on its own; every exit of _OnGambleCount attaches it again.
        raffleBtn.ClickHandler -= OnRaffleClick; ;
        SetCost();
        // Keyed by the instance ID so OnMopClick can stop this run with Coroutine.Stop.
        Coroutine.DispatchService(_OnGambleCount(i), gameObject, null, gameObject.GetInstanceID().ToString());
    }

    IEnumerator _OnGambleCount(int i)
    {
        // Pauses 1000 ms before the first draw.
        yield return new WaitForMSeconds(1000);

        int c = 0;

        // Remaining draws are computed once, so the loop runs min(i, remaining) times. Example: i
        // 4 with 3 remaining draws 3 times.
        int times = raffleTotalTime - GetHasSelectedTimes();
        while (c < Mathf.Min(i, times) && times != 0)
        {
            while (isLoopFinish == false)
            {
                yield return null;
            }

            // Each draw waits for the previous spin to finish, then for preDone, which covers both
            // the spin and any auto-sale.
            OnRaffleClick(null);

            int waitTime = GameUtil.Tick;
            while (preDone == false)
            {
                // If preDone does not arrive within 10 * 1000 Tick units, the run ends early and
                // the button is restored.
                if (GameUtil.Tick - waitTime > (10 * 1000))
                {
                    isAutoRuning = false;
                    SetCost();
                    raffleBtn.ClickHandler += OnRaffleClick;
                    yield break;
                }
                yield return null;
            }

            c++;
        }

        // The last spin must finish before the auto flag drops, because SetCost reads it.
        while (isLoopFinish == false)
        {
            yield return null;
        }

        isAutoRuning = false;
        SetCost();
        raffleBtn.ClickHandler += OnRaffleClick;
    }
    bool canContinue()
    {
        // Checked in order: draws remain and cost data exists, otherwise the raffle controls are
        // hidden. Then a free bag position must exist, then the next draw must be affordable.
        gambleCost = InstanceM.GetGambleCost();

        int times = raffleTotalTime - GetHasSelectedTimes();

        if (times == 0 || gambleCost == null)
        {
            App.alart.Show(L.InstanceRaffleUI_2);
            raffleCost.text = string.Empty;
            raffleCostType.gameObject.SetActive(false);
            raffle.gameObject.SetActive(false);
            return false;
        }

        string pos = ContainerM.GetFreePos(ME.user, 1);
        if (string.IsNullOrEmpty(pos))
        {
            App.alart.Show(L.InstanceRaffleUI_3);
            return false;
        }
        int userMoney = ME.user.QueryAttrib("money");
        int userGem = ME.user.QueryGem();
        // In auto mode the formula cost is compared with money when its tag equals
        // InstanceRaffleUI_4 and with gems otherwise; a shortfall returns false without a dialog.
        if (isAutoRuning)
        {
            LPCValue v = GetCost();
            if (v.AsMapping["tag"].AsString == L.InstanceRaffleUI_4)
            {
                int cost = v.AsMapping["cost"].AsInt;
                if (cost > userMoney)
                    return false;
            }
            else
            {
                int cost = v.AsMapping["cost"].AsInt;
                if (cost > userGem)
                    return false;
            }
        }
        else
        {
            // Manual mode: the first draw is free; draws at index 1 to 2, or any later index in
            // gapp mode, cost money; from index 3 they cost gems. A shortfall opens the money or
            // recharge dialog.
            int selectTime = GetHasSelectedTimes();
            if (selectTime == 0)
            {
                if (!isAutoRuning)
                {
                    raffleCost.text = string.Empty;
                    raffleCostType.gameObject.SetActive(false);
                    freeIcon.gameObject.SetActive(true);
                }
            }
            else if ((OptionM.gappMode && selectTime >= 1)
                || selectTime == 1
                || selectTime == 2)
            {
                raffleCostType.gameObject.SetActive(true);
                freeIcon.gameObject.SetActive(false);
                // cost_info is indexed by the number of draws already used. Example: 2 used reads
                // the third entry's money.
                int money = gambleCost.AsMapping["cost_info"].AsArray[selectTime].AsMapping["money"].AsInt;
                if (money > ME.user.Query<int>("money"))
                {
                    MenuFactory.ShowMoneyExcDialog(L.InstanceRaffleUI_5);
                    return false;
                }
            }
            else if (selectTime >= 3)
            {
                raffleCostType.gameObject.SetActive(true);
                freeIcon.gameObject.SetActive(false);
                int gem = gambleCost.AsMapping["cost_info"].AsArray[selectTime].AsMapping["gem"].AsInt;
                if (gem > ME.user.QueryGem())
                {
                    MenuFactory.ShowRechargeDialog();
                    return false;
                }
            }
        }

        return true;
    }


    private void OnCircleSlectedEventHandler(InstanceRaffleSlot slot)
    {
        // Stores the slot's value and rid in the temp slots.
        tempSlots.PutItemInSlots(slot.v, slot.rid);
    }

    void SetCost()
    {
        int selectTime = GetHasSelectedTimes();
        if (isAutoRuning)
        {
            int curGambleSetting = InstanceRaffleSetting.GetCurGambleSetting();
            // Auto mode shows the formula cost for the current setting while the draws used do not
            // exceed that setting.
            if (selectTime <= curGambleSetting)
            {
                var cost = ScriptM.Formula<LPCValue>("CALC_INSTANCE_GAMBEL_COST", curGambleSetting);

                if (cost != null)
                {
                    var costnum = cost.AsMapping["cost"].AsInt;
                    var costtag = cost.AsMapping["tag"].AsString;

                    freeIcon.gameObject.SetActive(false);
                    raffleCostType.gameObject.SetActive(true);
                    // The gem sprite and its shifted position are used only when the tag equals
                    // InstanceRaffleUI_9 outside gapp mode; every other case shows money.
                    if (!OptionM.gappMode && costtag == L.InstanceRaffleUI_9)
                    {
                        raffleCostType.spriteName = "蓝钻";

                        raffleCostType.transform.localPosition = new Vector3(raffleCostTypePos.x - 15,
                                                                            raffleCostTypePos.y,
                                                                            raffleCostTypePos.z);
                    }
                    else
                    {
                        raffleCostType.spriteName = "smallGoldenMoney";
                        raffleCostType.transform.localPosition = raffleCostTypePos;
                    }
                    raffleCost.text = costnum.ToString();
                }
            }
        }
        else
        {
            int cost = 0;
            gambleCost = InstanceM.GetGambleCost();
            LPCValue v = null;
            if (gambleCost != null && gambleCost.AsMapping["cost_info"] != null)
                v = gambleCost.AsMapping["cost_info"];

            // Manual mode shows the cost_info entry for the next draw; once the draws used reach
            // the array length, the raffle control is hidden.
            if (v != null && v.IsArray && selectTime < v.AsArray.Count)
            {
                raffle.gameObject.SetActive(true);
                if (selectTime == 0)
                {
                    if (freeIcon && raffleCostType && raffleCost)
                    {
                        freeIcon.gameObject.SetActive(true);
                        raffleCostType.gameObject.SetActive(false);
                        raffleCost.text = string.Empty;
                    }
                }
                else if ((selectTime > 0 && OptionM.gappMode) || selectTime < 3)
                {
                    cost = gambleCost.AsMapping["cost_info"].AsArray[selectTime].AsMapping["money"].AsInt;

                    freeIcon.gameObject.SetActive(false);
                    raffleCostType.gameObject.SetActive(true);
                    raffleCostType.spriteName = "smallGoldenMoney";
                    raffleCostType.transform.localPosition = raffleCostTypePos;
                    raffleCost.text = cost.ToString();
                }
                else if (selectTime >= 3)
                {
                    cost = gambleCost.AsMapping["cost_info"].AsArray[selectTime].AsMapping["gem"].AsInt;
                    raffleCostType.spriteName = "蓝钻";
                    raffleCostType.transform.localPosition = new Vector3(raffleCostTypePos.x - 15,
                                                                        raffleCostTypePos.y,
                                                                        raffleCostTypePos.z);
                    // Only the gem sprite is resized to its native pixel size.
                    raffleCostType.MakePixelPerfect();
                    raffleCost.text = cost.ToString();
                }
            }
            else
            {
                if (freeIcon && raffleCostType && raffleCost)
                {
                    if (selectTime == 0)
                    {
                        freeIcon.gameObject.SetActive(true);
                    }
                    else
                    {
                        freeIcon.gameObject.SetActive(false);
                    }

                    raffleCostType.gameObject.SetActive(false);
                    raffle.gameObject.SetActive(false);
                    raffleCost.text = string.Empty;
                }
            }
        }
    }

    LPCValue GetCost()
    {
        int selectTime = GetHasSelectedTimes();
        // Auto mode returns the formula result while within the setting and null beyond it; manual
        // mode returns the cost_info entry for the next draw from the cached gambleCost.
        if (isAutoRuning)
        {
            int curGambleSetting = InstanceRaffleSetting.GetCurGambleSetting();
            if (GetHasSelectedTimes() <= curGambleSetting)
            {
                return ScriptM.Formula<LPCValue>("CALC_INSTANCE_GAMBEL_COST", curGambleSetting);
            }
        }
        else
        {
            return gambleCost.AsMapping["cost_info"].AsArray[selectTime];
        }
        return null;
    }




    public void SetWaiting(bool wait)
    {
        // Acts only on a change, so repeated calls with true never start a second polling
        // coroutine.
        if (waiting.activeSelf != wait)
        {
            waiting.SetActive(wait);

            if (wait)
            {
                Coroutine.DispatchService(_Waiting(), gameObject);
            }
        }
    }
    IEnumerator _Waiting()
    {
        int count = 0;
        // Every 300 ms the label gets a growing prefix of InstanceRaffleUI_16, and every tenth
        // pass queries gamble info again. Example: a 3-character suffix cycles through prefix
        // lengths 0, 1, 2, 3 and back to 0. The loop ends when the overlay is hidden or destroyed.
        while (waiting != null && waiting.activeSelf)
        {
            if (count % 10 == 0)
                CmdQueryGambleInfo.Go();

            var lb = waiting.GetComponentInChildren<UILabel>();
            lb.text = L.InstanceRaffleUI_15 + L.InstanceRaffleUI_16.Substring(0, count++ % (L.InstanceRaffleUI_16.Length + 1));
            yield return new WaitForMSeconds(300);
        }
    }

    private void OnListUpdate(string cmd, LPCValue para)
    {
        // A new list only changes the remaining-draw count shown.
        UpdateRaffleTime();
    }

    private void OnResultComing(string cmd, LPCValue para)
    {
        // A finish result whose oper_info is 0 is ignored.
        if (para.AsMapping["oper"].AsString == "finish"
            && para.AsMapping["oper_info"].AsInt == 0)
        {
            return;
        }

        UpdateRaffleTime();
        raffleBtnLabel.text = L.InstanceRaffleUI_7;
        if (para != null && para.IsMapping)
        {
            // The circle runs ten steps past the result. Example: oper_info 4 gives selectedIndex
            // 5 and totalCount 15.
            selectedIndex = para.AsMapping["oper_info"].AsInt + 1;
            loopCirle.totalCount = selectedIndex + 10;

            loopCirle.Loop();
        }
    }

    private void OnLoopFinish()
    {
        raffleCostType.gameObject.SetActive(true);
        freeIcon.gameObject.SetActive(false);
        // Called when the spin ends; from here the draw is recorded and the sell settings apply.
        int sel = GetHasSelectedTimes();

        // 刷新次数
        raffleTimes.text = string.Format(L.InstanceRaffleUI_10, raffleTotalTime - sel);

        // 抽完了
        if (sel >= raffleTotalTime)
        {
            raffleCost.text = string.Empty;
            raffleCostType.gameObject.SetActive(false);
            raffle.gameObject.SetActive(false);
        }
        else
        {
            SetCost();
        }

        // The sell button is shown only when the selected slot's class_id is equipment.
        LPCValue item = (loopCirle.seletedItem != null ? loopCirle.seletedItem.v.AsMapping["class_id"] : null);
        if (item != null)
        {
            if (PropertyM.IsEquipment(item.AsInt))
            {
                sellBtn.SetActive(true);
            }
            else
            {
                sellBtn.SetActive(false);
            }
        }
        else
        {
            sellBtn.SetActive(false);
        }

        // The drawn item is filed into the temp slots with curRid, and the selected slot is masked
        // as taken.
        tempSlots.PutItemInSlots(loopCirle.seletedItem.v, curRid);

        loopCirle.seletedItem.mask.gameObject.SetActive(true);

        // Must be set before the sell settings run, because OnDoSell does nothing while it is
        // false.
        isLoopFinish = true;

        List<int> list = InstanceRaffleSetting.GetCurSellSetting();
        foreach (var i in list)
        {
            DoGamebleBySetting(i);
        }

        // With a sale pending, preDone waits for the server's confirmation; otherwise the draw is
        // complete at once.
        if (shouldWaitSell)
        {
            Coroutine.DispatchService(WaitForSell(), gameObject);
        }
        else
        {
            preDone = true;
        }
    }

    IEnumerator WaitForSell()
    {
        // The flag is cleared first so the next draw starts without a stale pending sale.
        shouldWaitSell = false;
        int waitTime = GameUtil.Tick;
        while (sellDone == false)
        {
            // On timeout an alert is shown and preDone stays false, so a running auto draw also
            // reaches its own timeout.
            if (GameUtil.Tick - waitTime > (10 * 1000))
            {
                App.alart.Show(L.InstanceRaffleUI_17);
                yield break;
            }
            yield return null;
        }
        preDone = true;
    }

    #region 按钮点击事件处理
    /// <summary>
    /// 离开副本开物品界面
    /// </summary>
    /// <param name="index"></param>
    void OnReturnClick(int index)
    {
        // With no draws used, leaving asks for confirmation first; otherwise it leaves directly.
        if (!isLoopFinish)
            return;

        if (GetHasSelectedTimes() == 0)
        {
            MenuFactory.ShowBoolDialog(L.InstanceRaffleUI_8, string.Empty, delegate (GameObject dialog)
            {
                ConfirmReturn();
            });
        }
        else
        {
            ConfirmReturn();
        }
    }

    void ConfirmReturn()
    {
        // Finishes the gamble on the server. Up to newbie step 1900 the screen is destroyed and
        // the player returns to the main city; later, the world map opens unless in the Newbie
        // scene or the standalone opener handles it.
        CmdGambleFinish.Do();
        if (NewBie.Step <= 1900)
        {
            Destroy(gameObject);
            WorldMapControl.Back2MainCity();
        }
        else if (SceneM.currScene != "Newbie" && !WorldMapOpenStandalon.AutoOpen())
        {
            WorldMapControl.Show();
        }
    }

    /// <summary>
    /// 出售物品
    /// </summary>
    /// <param name="index"></param>
    void OnSellClick(int index)
    {
        // Does nothing unless the last slot's rid resolves to a property whose class id matches
        // the slot value's class_id, so a stale slot cannot sell.
        var prop = Rid.FindObjectByRid(InstanceRaffleSlot.lastSlot.rid);
        if (prop == null || InstanceRaffleSlot.lastSlot.v == null || InstanceRaffleSlot.lastSlot.v.AsMapping["class_id"] == null || InstanceRaffleSlot.lastSlot.v.AsMapping["class_id"].AsInt != prop.GetClassID())
        {
            return;
        }

        if (!PropertyM.IsItem(prop))
            return;
        var item = prop as Item;

        int color = item.Query<int>("color");
        string nguiColor = ColorLPC.GetNGUIColor(color);
        NewBie.RecordNewbieOp("Gamble", "DoSell");
        // Items with either of the two listed colour codes sell at once; any other colour asks for
        // confirmation, using the item's colour and name.
        if (nguiColor.Equals("[46bfb8]") || nguiColor.Equals("[d9d9d9]"))
        {
            OnDoSell();
        }
        else
        {

            MenuFactory.ShowBoolDialog(string.Format(L.InstanceRaffleUI_1, nguiColor, prop.GetName(), "[d9d9d9]"), string.Empty, delegate (GameObject dialog)
            {
                OnDoSell();
            });
        }
    }

    void OnSettingClick(GameObject go)
    {
        // The hint effect is detached even when the click is then refused.
        if (InstanceRaffleSlot.lastSlot != null)
        {
            EffectHintTool.Get(InstanceRaffleSlot.lastSlot.gameObject).DetachEffect();
        }

        // Opening settings is blocked during an auto run or a spin.
        if (isAutoRuning || !isLoopFinish)
            return;

        if (transform == null)
            return;
        // An existing sibling named InstanceRaffleSettingUI is reused; otherwise the prefab is
        // downloaded.
        var go2 = transform.parent.FindChild("InstanceRaffleSettingUI");
        if (go2 != null)
        {
            gameObject.SetActive(false);
            go2.gameObject.SetActive(true);
        }
        else
        {
            ResourceCtr.DownLoad("prefabs/instance/InstanceRaffleSetting", (prefab) =>
            {
                if (prefab == null)
                    return;

                // The callback guards against this object being destroyed and against a settings
                // instance that already exists.
                if (this == null || transform == null || transform.parent == null)
                    return;
                if (InstanceRaffleSetting.setting != null)
                    return;
                var go1 = GameObjectLoader.Instantiate(prefab as GameObject, transform.parent);
                gameObject.SetActive(false);
                go1.SetActive(true);
                go1.name = "InstanceRaffleSettingUI";
                go1.GetComponent<InstanceRaffleSetting>().CreateSettingContents();
                go1.AddComponent<StaticPanelCtr>();
            }, ResourceCtr.PRIORITY.HIGHT);
        }
        NewBie.RecordNewbieOp("Gamble", "OpenSetting");
    }

    void OnRaffleClick(GameObject go)
    {
        if (!isLoopFinish)
            return;

        // A refused check also ends any auto run.
        if (!canContinue())
        {
            isAutoRuning = false;
            return;
        }

        // The selected slot and curRid are cleared before the request, so OnLoopFinish fills them
        // only from the new result.
        loopCirle.seletedItem.mask.gameObject.SetActive(false);
        loopCirle.seletedItem.v = null;
        loopCirle.seletedItem.rid = string.Empty;
        curRid = string.Empty;

        CmdGambleChoose.Do(GambleMode);

        // Stays false until OnLoopFinish, and preDone stays false until the spin and any sale
        // finish.
        isLoopFinish = false;
        preDone = false;
        NewBie.RecordNewbieOp("Gamble", "GamebleMode=" + GambleMode.ToString());
    }

    /// <summary>
    /// 扫荡副本
    /// </summary>
    /// <param name="index"></param>
    void OnMopClick(int index)
    {
        if (!isLoopFinish)
            return;

        // Blocked while a round with draws used still waits for preDone, and during an auto run
        // that has not used its counted draws.
        if (GetHasSelectedTimes() > 0)
        {
            if (!preDone)
                return;
        }

        if (isAutoRuning)
        {
            int curGambleSetting = InstanceRaffleSetting.GetCurGambleSetting();
            if (curGambleSetting > 1 && GetHasSelectedTimes() < curGambleSetting)
                return;
        }

        // Stops any auto-draw coroutine before the mop-up goes ahead.
        Coroutine.Stop(gameObject.GetInstanceID().ToString());

        LPCArray cost = InstanceM.mopData.MopupCost;
        int costVigor = InstanceM.mopData.Vigor;
        int myVigor = ME.user.QueryAttrib("vigor");
        if (costVigor > myVigor)
        {
            App.alart.Show("[d9d9d9]" + L.InstancePanel_Item_34 + "[b6ff83]" + L.InstancePanel_Item_35);
            return;
        }

        // The mop cost array is [attrib, amount], checked against money or gems.
        if (cost[0].AsString == "money")
        {
            if (cost[1].AsInt > ME.user.QueryAttrib("money"))
            {
                MenuFactory.ShowMoneyExcDialog(L.InstancePanel_Item_36);
                return;
            }
        }
        else if (cost[0].AsString == "gem")
        {
            if (cost[1].AsInt > ME.user.QueryGem())
            {
                MenuFactory.ShowRechargeDialog();
                return;
            }
        }

        // Elite and normal instances also need a free bag.
        if (InstancePanel2.instance.instanceType == InstanceM.InstanceType.Elite
            || InstancePanel2.instance.instanceType == InstanceM.InstanceType.NORMAL)
        {
            if (ME.IsBaggageFull)
            {
                MessageM.ShowMessage(L.InstancePanel_Item_68);
                return;
            }
        }

        if (InstancePanel2.instance.instanceType == InstanceM.InstanceType.Elite)
        {
            int vipLevel = VipM.GetUserVipRankLevel();
            int hasTimes = ME.user.QueryAttrib("elite_fight_times");

            // For elite instances, the formula's first element is a gem amount and its second
            // element, when 0, blocks further entries.
            LPCValue remindTimes = ScriptM.Formula<LPCValue>("CALC_ENTER_INSTANCE_COST", vipLevel, hasTimes);

            // Below VIP 3 the block applies at exactly 3 used; from VIP 3 it applies at 3 or more,
            // and extra entries are offered for gems.
            if (vipLevel < 3)
            {
                if (3 - hasTimes == 0)
                {
                    MessageM.ShowMessage(L.InstancePanel_Item_54);
                    return;
                }
            }
            else
            {
                if (3 - hasTimes <= 0)
                {
                    if (remindTimes.AsArray[1].AsInt == 0)
                    {
                        MessageM.ShowMessage(L.InstancePanel_Item_55);
                        return;
                    }
                    MenuFactory.ShowBoolDialog(string.Empty,
                                                string.Format(L.InstancePanel_Item_56, remindTimes.AsArray[0].AsInt, (remindTimes.AsArray[1].AsInt))
                                                , delegate (GameObject Dialog)
                                                {
                                                    //gem not enought
                                                    if (ME.user.QueryGem() < remindTimes.AsArray[0].AsInt + (cost[0].AsString == "gem" ? cost[1].AsInt : 0))
                                                    {
                                                        MenuFactory.ShowRechargeDialog();
                                                        return;
                                                    }
                                                    else
                                                    {
                                                        OnShowMopConfirm(null);
                                                    }
                                                });
                    return;
                }

            }

        }
        OnShowMopConfirm(null);

    }

    void OnShowMopConfirm(GameObject dialog)
    {
        // Confirmation is asked only when no draw has been used in this round.
        if (GetHasSelectedTimes() == 0)
        {
            MenuFactory.ShowBoolDialog(L.InstanceRaffleUI_19, string.Empty, OnConfirmMop);
        }
        else
        {
            OnConfirmMop(null);
        }
    }

    void OnConfirmMop(GameObject dialog)
    {
        // Marks the screen as waiting for an update, finishes the gamble, then sends the activity
        // or regular mop-up command with the mop data's count.
        isWaitUpdata = true;
        CmdGambleFinish.Do();

        if (InstancePanel2.instance.instanceType == InstanceM.InstanceType.FestivalActivity || InstancePanel2.instance.instanceType == InstanceM.InstanceType.WEEKEND)
        {
            CmdActivityInstanceMopUp.Go(InstanceM.mopData.Cn());
        }
        else
        {
            CmdInstanceMopUp.Go(InstanceM.mopData.Cn());
        }

        SoundPlay.Stop();
        SoundPlay.Play("ef_btn_033", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
    }
    #endregion
    public bool IsWaitUpdata
    {
        get { return isWaitUpdata; }
    }
}
