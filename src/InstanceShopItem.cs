/*
 * Shows one exchange entry in the festival shop grid. SetData looks up the entry's config row by
 * ID, works out the remaining purchase limit, loads the icon and price, and checks the row's
 * conditions to decide whether the exchange button is usable. Clicking the button runs BuyItem,
 * which checks the limit, bag space and pet space, then asks for a confirmation or a quantity
 * before ExchangeGoods sends the exchange command, offering gems to cover missing chips. The
 * static selectdItem tracks the highlighted cell, and OnClick writes its description into the
 * shared InstanceShop info panel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Logic;
using ItemLib;
using DataTable;
using Logic.LPC;


public class InstanceShopItem : MonoBehaviour
{
    public UITexture icon;
    public CButton exchangeBtn;
    public UILabel exchangeLab;
    public UISprite moneyIcon;
    public UILabel money;
    public GameObject saledIcon;
    public UISprite image;
    public GameObject itemOb;
    /// <summary>
    /// Position of this entry in the server's exchange_list; set by InstanceShop.ShowShopList.
    /// </summary>
    public int index;
    public UISprite emptyIcon;
    public UILabel amountLabel;
    public Texture emptyTex;
    public GameObject newFlag;
    public GameObject selecetOb;
    public GameObject priceOb2;
    /// <summary>
    /// Set true by SetExchangeBtn when every condition passes; passed to the description lookup in
    /// OnClick.
    /// </summary>
    private bool exchangeEnable = false;

    /// <summary>
    /// Static and filled once, by the first Awake. It maps a quality color to a frame sprite name
    /// and is shared by every cell.
    /// </summary>
    private static Dictionary<int, string> color2Tex = new Dictionary<int, string>();

    /// <summary>
    /// Config row from GameConfig_ios_exchange. It is null after SetEmpty(true) or when the ID has
    /// no row.
    /// </summary>
    private IRow data;

    private LPCValue conditionInfo
    {
        get
        {
            if (data == null)
                return null;

            return LPCRestoreString.RestoreFromString(data.Query<string>("condition"));
        }
    }

    /// <summary>
    /// Returns -1 when limit_num is 0, meaning unlimited. Otherwise it returns the limit minus the
    /// count already exchanged, which is read from the user's exchange_limit map under the current
    /// festival name and this row's id; for example, a limit of 5 with 2 recorded gives 3. The data
    /// row must be set.
    /// </summary>
    public int remaindNum
    {
        get
        {
            int limitNum = data.Query<int>("limit_num");
            if (limitNum == 0)
                return -1;

            LPCValue instanceLimitMap = ME.user.Query("exchange_limit");

            string name = ActivityM.GetFestName(false);
            if (instanceLimitMap != null && instanceLimitMap.IsMapping && instanceLimitMap.AsMapping[name] != null
                && instanceLimitMap.AsMapping[name].AsMapping.ContainsKey(data.Query<int>("id")))
                return limitNum - instanceLimitMap.AsMapping[name].AsMapping[data.Query<int>("id")].AsInt;
            return limitNum;
        }
    }

    private int _count;
    /// <summary>
    /// Clamped down to remaindNum on every read. For an unlimited entry, SetData stores -1, so
    /// reads return -1.
    /// </summary>
    private int count
    {
        get
        {
            if (_count > remaindNum)
                _count = remaindNum;
            return _count;
        }
        set { _count = value; }
    }
    public int id;
    public bool containPet = false;

    /// <summary>
    /// Upper bound for the quantity dialog, taken from max_exchange_num.
    /// </summary>
    private int maxExchangeNum;
    private int coikey;

    private void Awake()
    {
        Scheduler.Call(delegate()
        {
            // Keeps the prefab's default texture as the placeholder shown while an item icon
            // downloads.
            emptyTex = icon.mainTexture;
            selecetOb.SetActive(false);
            exchangeBtn.ClickHandler += new CButton.Click(BuyItem);
            if (exchangeLab != null)
                exchangeLab.text = L.InstanceShopItem_9;
            if(color2Tex.Count == 0)
            {
                color2Tex.Add(ColorLPC.GREEN, "图标（绿）");
                color2Tex.Add(ColorLPC.BLUE, "图标（蓝）");
                color2Tex.Add(ColorLPC.GOLD, "图标（黄）");
                color2Tex.Add(ColorLPC.ORANGE, "图标（暗金）");
            }

            // Registered under this object's instance ID. When exchange_limit changes, only the
            // currently selected cell's count label is redrawn, whichever cell's trigger fires.
            ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new string[] { "exchange_limit" }, new Task(delegate(object para, object[] param)
            {
                if (selectdItem != null)
                {
                    int color = selectdItem.data.Query<int>("color");
                    // The default grey code [d9d9d9] is dropped, so grey items show the number
                    // with no color prefix.
                    selectdItem.amountLabel.text = (ColorLPC.GetNGUIColor(color) == "[d9d9d9]" ? string.Empty : ColorLPC.GetNGUIColor(color)) + selectdItem.remaindNum.ToString();
                }
            }));
        });
    }

    /// <summary>
    /// Shared by every cell. OnClick moves the highlight from the old cell to the clicked one, and
    /// the shop's info button reads this cell's id.
    /// </summary>
    public static InstanceShopItem selectdItem = null;

    public void SetSelectd(bool selected)
    {
        selecetOb.SetActive(selected);
    }

    void BuyItem(GameObject sender)
    {
        // A greyed button, which SetExchangeBtn produces when a condition fails, ignores clicks.
        if (GrayCtr.IsGray(sender))
            return;
        // The cell is selected first, so the info panel shows this item even when the checks below
        // stop the purchase.
        OnClick();

        string name = data.Query<string>("name");
        string color = ColorLPC.GetNGUIColor(data.Query<int>("color"));

        coikey = ArenaM.GetRefreshTime();
        // A count of 0 means the limit is used up; unlimited entries read -1 here and continue.
        if(count == 0)
        {
            MessageM.ShowMessage(L.InstanceShopItem_3);
            return;
        }

        // The shared GameUtil checks decide whether item rewards fit in the bag and pet rewards
        // fit the pet list; the purchase stops here with no message of its own.
        if(data.Query<string>("type") == "item" && !GameUtil.CheckBaggageFree())
        {
            return;
        }

        if(data.Query<string>("type") == "pet" && GameUtil.CheckPetFull())
        {
            return;
        }

        // With exactly one left, a yes/no dialog is shown, and its confirm path exchanges a single
        // unit.
        if(count == 1)
        {
            MenuFactory.ShowBoolDialogAltSound(string.Empty, string.Format(L.InstanceShopItem_4, color, name, "[d9d9d9]"), ExchangeGoods, string.Empty);
        }
        else
        {
            // The cap passed to the dialog is the remaining count. It is maxExchangeNum instead
            // when the entry is unlimited (count -1) or the remaining count is larger; for
            // example, 8 remaining with a max of 5 passes 5.
            BuyInputDialog.ShowDialog(L.InstanceShopItem_5,
                string.Format(L.InstanceShopItem_6, color + name), L.InstanceShopItem_1 + ActivityM.GetFestChipName(), L.InstanceShopItem_7, L.InstanceShopItem_8, 
                1, 1, count > maxExchangeNum || count < 0 ? maxExchangeNum : count, data.Query<int>("cost_num"), ExchangeGoods, null);
        }
    }

    /// <summary>
    /// Confirm callback of the single-unit dialog; it always exchanges one.
    /// </summary>
    void ExchangeGoods(GameObject dialog)
    {
        ExchangeGoods(1);
    }

    void ExchangeGoods(int count)
    {
        // Total chip cost. For example, cost_num 20 for 3 units is 60; a user holding 45 is
        // offered the 15 missing chips for 15 times rate gems.
        int needChip = data.Query<int>("cost_num") * count;
        int hasChip = ME.user.QueryAttrib("ac_ins_chip");

        if (hasChip < needChip)
        {
            int needGem = (needChip - hasChip) * data.Query<int>("rate");
            MenuFactory.ShowBoolDialog(string.Empty, string.Format(L.InstanceShopItem_2, (needChip - hasChip), needGem, ActivityM.GetFestChipName()),
                delegate(GameObject dialog2)
                {
                    // The gem balance is checked only when the player confirms. Too few gems opens
                    // the recharge dialog instead of sending the command.
                    if (needGem > ME.user.QueryGem())
                    {
                        MenuFactory.ShowRechargeDialog();  
                    }
                    else
                    {
                        // The third argument is true on this gem-covered path and false on the
                        // chips-only path below.
                        Operation.CmdExecuteExchange.Go(data.Query<int>("id"), count, true);
                        SoundPlay.Play("ef_btn_027", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
                    }
                });
            // Plays when the gem prompt appears; the confirm sound plays only once a command is
            // sent.
            SoundPlay.Play("ef_btn_026", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
        }                                              
        else                                           
        {
            Operation.CmdExecuteExchange.Go(data.Query<int>("id"), count, false);
            SoundPlay.Play("ef_btn_027", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
        }
    }

    void OnClick()
    {
        InstanceShop.singleton.infoPanel.Clear();
        string content = string.Empty;

        // Cells with no row, or a row whose id is not positive, leave the panel text empty.
        if (data != null && data.Query<int>("id") > 0)
        {
            content = ShopM.GetInsGoodsDesc(data.Query<int>("id"), ColorLPC.GetNGUIColor(data.Query<int>("color")), exchangeEnable);
        }

        if (selectdItem != null)
        {
            selectdItem.SetSelectd(false);
        }

        selectdItem = this;
        SetSelectd(true);

        InstanceShop.singleton.infoPanel.UpdateText(content);

        // Index 2 is the info button. It is enabled only when this entry's extra_data contains a
        // pet.
        if (InstanceShop.singleton.infoPanel.isExsitButton(2))
        {
            InstanceShop.singleton.infoPanel.EnableButton(2, containPet, false);
        }
    }

    public void SetData(LPCValue info)
    {
        // Resets the empty state and the price first, so a reused cell starts from its normal
        // look.
        SetEmpty(false);
        SetPriceOb();
        // A missing or non-positive ID marks the slot sold out. A cell that is already selected
        // re-runs OnClick to refresh the panel.
        if (info == null || info.AsInt <= 0)
        {
            SetSaled(true);
            if(selectdItem == this)
            {
                OnClick();
            }
            return;
        }
        id = info.AsInt;
        data = GameConfig_ios_exchange.instance.FindByKey("id", id);
        // An ID with no config row leaves the cell in its reset state, with nothing filled in.
        if (data == null)
            return;
        bool containPet = false;
        LPCValue infoEX = LPCRestoreString.RestoreFromString(data.Query<string>("extra_data"));

        // Any extra_data entry that carries a pet key sets containPet, which OnClick later uses to
        // enable the info button.
        if(infoEX != null && infoEX.IsArray)
        {
            foreach (var item in infoEX.AsArray.Values)
            {
                if(item.AsMapping.ContainsKey("pet"))
                {
                    containPet = true;
                }
            }
        }
        this.containPet = containPet;
        count = remaindNum;
        maxExchangeNum = data.Query<int>("max_exchange_num");
        SetSaled(false);

        // The placeholder shows until the download callback swaps in the item icon. The null check
        // covers a cell that is destroyed in the meantime.
        icon.mainTexture = emptyTex;
        string iconname = data.Query<string>("icon");
        ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(iconname), delegate(UnityEngine.Object texture)
        {
            if (icon != null)
                icon.mainTexture = texture as Texture;
        });
        int color = data.Query<int>("color");
        SetColorTextrue(color);
        // Unlimited entries (remaindNum -1) show no amount. Otherwise the count is shown, prefixed
        // with the quality color code unless that code is the default grey.
        amountLabel.text = remaindNum < 0 ? string.Empty : (ColorLPC.GetNGUIColor(color) == "[d9d9d9]" ? string.Empty : ColorLPC.GetNGUIColor(color)) + remaindNum.ToString();
        moneyIcon.spriteName = ActivityM.GetFestChipIcon();
        money.text = "[d9d9d9]" + data.Query<int>("cost_num").ToString();

        SetExchangeBtn();

        if (ShopM.newItems != null && ShopM.newItems.Contains(id))
            newFlag.SetActive(true);

        // A cell that is already selected pushes its new data to the shared info panel.
        if(selectdItem == this)
        {
            OnClick();
        }
    }

    /// <summary>
    /// Walks the condition array in order and stops at the first failure, greying the button and
    /// turning off its collider. A pass_instance entry fails when InstanceM.GetSortByCn of the
    /// request exceeds the user's ac_ins_cp. A judge entry fails when its script, invoked with
    /// judge_data, returns false. Having no condition array, or passing every entry, sets
    /// exchangeEnable.
    /// </summary>
    void SetExchangeBtn()
    {
        if (data == null)
            return;

        LPCValue condition = LPCRestoreString.RestoreFromString(data.Query<string>("condition"));
        if (condition == null || !condition.IsArray)
        {
            exchangeEnable = true;
            return;
        }
        for (int i = 0; i < condition.AsArray.Count; i++)
        {
            LPCValue info = condition.AsArray[i];
            string request = string.Empty;
            if (info.AsMapping.ContainsKey("type") && info.AsMapping["type"].AsString == "pass_instance")
                request = info.AsMapping["request"].AsString;

            if (!string.IsNullOrEmpty(request) && InstanceM.GetSortByCn(request) > ME.user.QueryAttrib("ac_ins_cp"))
            {
                GrayCtr.StartGray(exchangeBtn.gameObject);
                exchangeBtn.GetComponent<BoxCollider>().enabled = false;
                return;
            } 

            int judgeScriptId = 0;
            LPCValue judgeData = null;
            if (info.AsMapping.ContainsKey("judge_script") && info.AsMapping.ContainsKey("judge_data"))
            {
                judgeScriptId = info.AsMapping["judge_script"].AsInt;
                judgeData = info.AsMapping["judge_data"];
            }

            if(judgeScriptId > 0 && judgeData != null)
            {
                // The cast requires the script to return a bool.
                bool judgeResult = (bool)ScriptM.Invoke(judgeScriptId, new object[] { judgeData });
                if (judgeResult == false)
                {
                    GrayCtr.StartGray(exchangeBtn.gameObject);
                    exchangeBtn.GetComponent<BoxCollider>().enabled = false;
                    return;
                }
            }
        }
        exchangeEnable = true;
    }

    /// <summary>
    /// True hides the item, shows the empty icon, clears data and mutes the click sound; a selected
    /// empty cell then refreshes the panel with no description. Both true and false hide the sold
    /// marker.
    /// </summary>
    public void SetEmpty(bool empty)
    {
        itemOb.SetActive(!empty);
        image.color = empty ? Color.gray : Color.white;
        emptyIcon.gameObject.SetActive(empty);
        saledIcon.gameObject.SetActive(false);
        this.gameObject.GetComponent<BtnSound>().soundName = "ef_btn_001";
        if (empty)
        {
            gameObject.GetComponent<BtnSound>().soundName = string.Empty;
            data = null;
            if (selectdItem == this)
            {
                OnClick();
            }
        }
    }

    /// <summary>
    /// SetSaled2(false) runs first, clearing the grey and showing the exchange button and price.
    /// Then true shows the sold marker at x 0 and hides the item, while false restores the item and
    /// the click sound.
    /// </summary>
    void SetSaled(bool saled)
    {
        SetSaled2(false);
        if(saled)
        {
            gameObject.GetComponent<BtnSound>().soundName = string.Empty;
            image.color = Color.gray;
            saledIcon.SetActive(true);
            saledIcon.transform.localPosition = new Vector3(0f, 0.5f, 0f);
            itemOb.SetActive(false);
            emptyIcon.gameObject.SetActive(false);
        }
        else
        {
            gameObject.GetComponent<BtnSound>().soundName = "ef_btn_001";
            SetEmpty(false);
            itemOb.SetActive(true);
        }
    }

    /// <summary>
    /// True shows the sold marker at x 20, clears the amount, hides the button and price and greys
    /// the whole cell. False reverses these and stops the grey.
    /// </summary>
    void SetSaled2(bool saled)
    {
        SetEmpty(false);
        if(saled)
        {

            gameObject.GetComponent<BtnSound>().soundName = string.Empty;
            saledIcon.SetActive(true);
            saledIcon.transform.localPosition = new Vector3(20f, 0.5f, 0f);
            amountLabel.text = string.Empty;
            exchangeBtn.gameObject.SetActive(false);
            priceOb2.SetActive(false);
            GrayCtr.StartGray(gameObject);
        }
        else
        {
            gameObject.GetComponent<BtnSound>().soundName = "ef_btn_001";
            saledIcon.SetActive(false);
            exchangeBtn.gameObject.SetActive(true);
            priceOb2.SetActive(true);
            GrayCtr.StopGray(gameObject);
        }
    }

    public void SetPriceOb()
    {
        priceOb2.SetActive(true);
    }

    /// <summary>
    /// A color without an entry in color2Tex hides the frame sprite; otherwise the mapped sprite is
    /// shown.
    /// </summary>
    private void SetColorTextrue(int color)
    {
        if (!color2Tex.ContainsKey(color))
        {
            colorTex.gameObject.SetActive(false);
            return;
        }
        foreach (KeyValuePair<int, string> kv in color2Tex)
        {
            if (kv.Key.Equals(color))
            {
                colorTex.gameObject.SetActive(true);
                colorTex.spriteName = kv.Value;
            }
        }
    }

    /// <summary>
    /// Maps a rank name to a ColorLPC value; unknown names fall back to white.
    /// </summary>
    private int GetColorByRank(string rank)
    {
        if (rank == "white")
            return ColorLPC.WHITE;
        if (rank == "blue")
            return ColorLPC.BLUE;
        if (rank == "gold")
            return ColorLPC.GOLD;
        if (rank == "orange")
            return ColorLPC.ORANGE;
        return ColorLPC.WHITE;
    }

    public UISprite colorTex;
}
