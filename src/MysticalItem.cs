/*
 * Drives one slot in the shop grid. It fills the slot from one of four sources: an LPC mapping for
 * the regular shops, an activity-shop mapping, a VIP shop item id, or a baggage position for
 * buy-back. It then shows the icon, rarity frame, stock and price. On the buy button it opens a
 * confirmation or quantity dialog, and that dialog's callback sends the purchase command. The
 * branch is picked from MysticalShop.singleton.shopType at click time, so the matching setter must
 * already have filled data, pos or vipShopItemId. A static selectdItem marks the one highlighted
 * slot, and each setter re-runs OnClick for that slot so the shared info panel stays current.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Logic;
using Logic.LPC;
public class MysticalItem : MonoBehaviour
{
    public UITexture icon;
    public CButton buyBtn;
    public UISprite moneyIcon;
    public UISprite newTex;
    public UILabel money;
    public GameObject saledIcon;
    public UISprite image;
    public GameObject itemOb;
    /// <summary>
    /// Slot position sent with CmdBuyItem for the regular shop; the setters never change it.
    /// </summary>
    public int index;
    public UISprite emptyIcon;
    public UILabel amountLabel;
    public UISprite saledTex;
    /// <summary>
    /// Placeholder texture taken from the icon in Awake; it is put back before each icon download
    /// so an old icon is not shown while the new one loads.
    /// </summary>
    public Texture emptyTex;
    public GameObject selecetOb;
    public UILabel activityLabel1;
    public UILabel activityLabel2;
    public UILabel activityLabel3;
    public UISprite activityMoneyIcon;
    public UISprite tagSprite;
    public GameObject priceOb1;
    public GameObject priceOb2;
    /// <summary>
    /// Only assigned by _SetVipShopData after the row lookup succeeds; OnClick treats 0 or less as
    /// no VIP item.
    /// </summary>
    int vipShopItemId;
    /// <summary>
    /// Row for the regular and activity shops; SetEmpty(true) sets it to null, which the activity
    /// icon callback and the buy handlers check.
    /// </summary>
    LPCValue data;
    public UISprite colorTex;
    /// <summary>
    /// Baggage position for the buy-back and Special shops; SetEmpty(true) resets it to an empty
    /// string.
    /// </summary>
    string pos;
    /// <summary>
    /// Static and shared by every slot, mapping a color code to a frame sprite name; it is filled
    /// once because Dictionary.Add would throw on the duplicate keys a second slot would add.
    /// </summary>
    static Dictionary<int, string> color2Tex = new Dictionary<int, string>();
    /// <summary>
    /// The one highlighted slot across all instances; OnClick deselects the previous one before
    /// taking its place.
    /// </summary>
    public static MysticalItem selectdItem;
    /// <summary>
    /// Refresh-time snapshot taken when the regular-shop dialog opens, compared again in BuyNormal
    /// when the player confirms.
    /// </summary>
    int coikey;
    /// <summary>
    /// Remaining purchasable amount, where -1 means unlimited; BuyItem uses it to pick between a
    /// yes/no dialog and a quantity dialog and to cap the quantity.
    /// </summary>
    int count = -1;
    void Awake()
    {
        Scheduler.Call(delegate
        {
            // Captured from whatever texture the icon holds when this callback runs, before any
            // setter replaces it.
            emptyTex = icon.mainTexture;
            selecetOb.SetActive(false);
            // Every click on the buy button goes through BuyItem, which picks the purchase path.
            buyBtn.ClickHandler += new CButton.Click(BuyItem);
            if (color2Tex.Count == 0)
            {
                color2Tex.Add(196, "图标（绿）");
                color2Tex.Add(194, "图标（蓝）");
                color2Tex.Add(195, "图标（黄）");
                color2Tex.Add(197, "图标（暗金）");
                color2Tex.Add(201, "图标（紫）");
            }
        });
    }

    public void SetSelectd(bool selected)
    {
        selecetOb.SetActive(selected);
    }

    void BuyItem(GameObject sender)   //商店物品出售
    {
        // A grayed button does nothing; _SetVipShopData grays it when the user's VIP rank is below
        // the item's requirement.
        if (GrayCtr.IsGray(sender))
        {
            return;
        }
        // Selecting the slot first makes the info panel show this item while the dialog is open.
        OnClick();
        string name = string.Empty;
        string color = string.Empty;
        int price = 0;
        switch (MysticalShop.singleton.shopType)
        {
            case "back":
            case "Special":
                // Buy-back reads the item live from the baggage at pos, and the confirmation leads
                // to BuyBack.
                Property it = ME.user.baggage.GetCarryByPos(pos);
                color = ColorLPC.GetNGUIColor(ColorLPC.GetColorString(it.Query<int>("color")));
                MenuFactory.ShowBoolDialog(string.Empty, string.Format(L.MysticalItem_5, color, it.GetName(), "[d9d9d9]"), BuyBack);
                break;
            case "vipShop":
                name = MysticalShopM.GetVipShopItemName(vipShopItemId);
                color = ColorLPC.GetNGUIColor(MysticalShopM.GetVipShopItemColor(vipShopItemId));
                price = MysticalShopM.GetVipShopItemCost(vipShopItemId);
                // A single yes/no confirmation is used when exactly one is left or
                // GetVipShopRequire is false; that path buys one unit through BuyVip(GameObject).
                if (count == 1 || !MysticalShopM.GetVipShopRequire(vipShopItemId))
                {
                    MenuFactory.ShowBoolDialogAltSound(string.Empty, string.Format(L.MysticalItem_8, color, name, "[d9d9d9]"), BuyVip, string.Empty);
                }
                else
                {
                    // Quantity dialog capped at the remaining count, or at 99 when count is -1;
                    // for example, count 5 allows up to 5.
                    BuyInputDialog.ShowDialogDelOKSound(L.MysticalItem_20, string.Format(L.MysticalItem_21, color + name), L.MysticalItem_23, L.MysticalItem_24, L.MysticalItem_25, 1, 1, count == -1 ? 99 : count, price, BuyVip, null);
                }
                break;
            case "activity":
                name = ItemM.GetItemName(data.AsMapping["buy_script_arg"].AsMapping["class_id"].AsInt);
                color = ColorLPC.GetNGUIColor(data.AsMapping.ContainsKey("color") ? data.AsMapping["color"].AsInt : 193);
                // The unit price comes from money when the price mapping has it, otherwise from
                // gem.
                price = data.AsMapping["price"].AsMapping.ContainsKey("money") ? data.AsMapping["price"].AsMapping["money"].AsInt : data.AsMapping["price"].AsMapping["gem"].AsInt;
                if (count == 1)
                {
                    MenuFactory.ShowBoolDialog(string.Empty, string.Format(L.MysticalItem_8, color, name, "[d9d9d9]"), BuyActivity);
                }
                else
                {
                    // The currency label passed to the dialog is MysticalItem_22 for money prices
                    // and MysticalItem_23 for gem prices.
                    BuyInputDialog.ShowDialogDelOKSound(L.MysticalItem_20, string.Format(L.MysticalItem_21, color + name), data.AsMapping["price"].AsMapping.ContainsKey("money") ? L.MysticalItem_22 : L.MysticalItem_23, L.MysticalItem_24, L.MysticalItem_25, 1, 1, count == -1 ? 99 : count, price, BuyActivity, null);
                }
                break;
            default:
                // Snapshots the shop refresh time so BuyNormal can tell whether the shop refreshed
                // while the dialog was open.
                coikey = MysticalShopM.GetRefreshTime();
                string name_ = RewardM.GetTargetName(data.AsMapping["attrib"].AsString);
                // The attrib target name wins; the class_id item name is used only when that name
                // is null or empty.
                name = string.IsNullOrEmpty(name_) ? ItemM.GetItemName(data.AsMapping["class_id"].AsInt) : name_;
                // Without item_rank the color falls back to 193, the same value GetColorByRank
                // returns for "white" or an unknown rank.
                color = ColorLPC.GetNGUIColor(data.AsMapping.ContainsKey("item_rank") ? GetColorByRank(data.AsMapping["item_rank"].AsString) : 193);
                MenuFactory.ShowBoolDialogAltSound(string.Empty, string.Format(L.MysticalItem_8, color, name, "[d9d9d9]"), BuyNormal, string.Empty);
                break;
        }
    }

    void BuyNormal(GameObject dialog)
    {
        // The refresh time changed since the dialog opened, so the purchase is refused with an
        // alert instead of being sent.
        if (coikey != MysticalShopM.GetRefreshTime())
        {
            App.alart.Show(L.MysticalItem_9);
            return;
        }
        // Fails when the row was cleared or the player cannot afford buy_price; it plays the
        // failure sound and sends nothing.
        if (data == null || !GameUtil.CheckCost(data.AsMapping["buy_price"].AsMapping))
        {
            SoundPlay.Play("ef_btn_026", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
            return;
        }
        // The type starts as "goods", becomes "attrib" if an attrib key exists, and itemTpye
        // overrides both; a row with attrib and itemTpye "equipment" sends "equipment".
        string type = "goods";
        if (data.AsMapping.ContainsKey("attrib"))
        {
            type = "attrib";
        }
        if (data.AsMapping.ContainsKey("itemTpye"))
        {
            type = data.AsMapping["itemTpye"].AsString;
        }
        // The server receives the current refresh time, the type and this slot's index.
        Operation.CmdBuyItem.Go(MysticalShopM.GetRefreshTime(), type, index);
        SoundPlay.Play("ef_btn_027", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
    }

    void BuyVip(GameObject dialog)
    {
        BuyVip(1);
    }

    void BuyVip(int count)
    {
        // Items flagged by GetVipShopRequire first need a free baggage slot.
        if (MysticalShopM.GetVipShopRequire(vipShopItemId) && !GameUtil.CheckBaggageFree()) return;
        // The total gem cost is unit cost times count; for example, 30 gems times 3 requires 90.
        if (!GameUtil.CheckCost(MysticalShopM.GetVipShopItemCost(vipShopItemId) * count, "gem"))
        {
            SoundPlay.Play("ef_btn_026", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
            return;
        }
        Operation.CmdVipShopBuy.Go(vipShopItemId, count);
        SoundPlay.Play("ef_btn_029", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
    }

    void BuyActivity(GameObject dialog)
    {
        BuyActivity(1);
    }

    void BuyActivity(int count)
    {
        // Every activity purchase needs a free baggage slot, checked before the row.
        if (!GameUtil.CheckBaggageFree()) return;
        if (data == null) return;
        if (data.AsMapping["price"].AsMapping.ContainsKey("money") && !GameUtil.CheckCost(data.AsMapping["price"].AsMapping["money"].AsInt * count, "money"))
        {
            SoundPlay.Play("ef_btn_026", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
            return;
        }
        // Gem prices are checked against the sum of the user's gems and shop_gem. For example,
        // price 50 times count 2 needs 100, but 60 plus 30 is only 90, so the recharge dialog
        // opens.
        if (data.AsMapping["price"].AsMapping.ContainsKey("gem") && data.AsMapping["price"].AsMapping["gem"].AsInt * count > ME.user.QueryGem() + ME.user.Query<int>("shop_gem"))
        {
            SoundPlay.Play("ef_btn_026", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
            MenuFactory.ShowRechargeDialog();
            return;
        }
        SoundPlay.Play("ef_btn_029", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
        int id = data.AsMapping["id"].AsInt;
        // The currency sent is "money" when the price mapping has money, otherwise "gem", matching
        // the checks above.
        Operation.CmdBuyActivityShopItem.Go(id, data.AsMapping["price"].AsMapping.ContainsKey("money") ? "money" : "gem", count);
    }

    void BuyBack(GameObject dialog)
    {
        if (!GameUtil.CheckBaggageFree()) return;
        // Parses the price from the label text, which SetData(string) writes as a bare number with
        // no color prefix; a null label counts as 0.
        if (!GameUtil.CheckCost(money == null ? 0 : Convert.ToInt32(money.text), "money")) return;
        Property p = ME.user.baggage.GetCarryByPos(pos);
        if (p == null)
        {
            return;
        }
        // Special items are not sold back. They move to a free baggage position, then the slot is
        // emptied and the item shop is redrawn. Other items are bought back by rid and amount, and
        // the slot is marked sold.
        if (PropertyM.IsSpecialItem(p))
        {
            string posClick = ME.user.baggage.GetFreePos(1);
            Operation.CmdSwitchProperty.Go(pos, posClick);
            SetEmpty(true);
            MysticalShop.singleton.infoPanel.Clear();
            MysticalShop.singleton.ShowItemShop();
        }
        else
        {
            ShopM.BuyItem(p.GetRid(), p.GetAmount());
            SetSaled(true);
        }
    }

    public void SetActivityData(LPCValue v)
    {
        // Runs as a coroutine because filling the slot has to wait for the label font.
        StartCoroutine(_SetActivityData(v));
    }

    IEnumerator _SetActivityData(LPCValue v)
    {
        // Resets the slot to a visible, unsold state and the shop-type price layout before the
        // wait.
        SetEmpty(false);
        SetNew(false);
        SetPriceOb();
        // Waits until the font exists, because the strike-through width below is measured with
        // activityLabel1.font.
        while (activityLabel1.font == null)
        {
            yield return null;
        }
        // The field is set only after the wait, so until then a buy click uses the previous row.
        data = v;
        if (!data.IsMapping)
        {
            SetEmpty(true);
            yield break;
        }
        string activityName = data.AsMapping["activity"].AsString;
        if (!MysticalShopM.GetActivityEnable(activityName))
        {
            SetEmpty(true);
            yield break;
        }
        int id = data.AsMapping["id"].AsInt;
        string color = ColorLPC.GetNGUIColor(data.AsMapping["color"].AsInt);
        // A non-empty string limit_type makes the item limited; count starts at limit and then
        // subtracts the user's recorded purchases.
        if (data.AsMapping.ContainsKey("limit_type") && data.AsMapping["limit_type"].IsString && !string.IsNullOrEmpty(data.AsMapping["limit_type"].AsString))
        {
            count = data.AsMapping["limit"].AsInt;
            if (data.AsMapping["limit_type"].AsString == "activity")
            {
                LPCValue vData = ME.user.Query<LPCValue>("shop_limit_activity");
                // Purchases count only if their recorded version equals the activity shop's start
                // time. With limit 5 and 2 bought under the same version, count is 3; under
                // another version, count stays 5.
                if (vData != null && vData.IsMapping && vData.AsMapping.ContainsKey(activityName) && MysticalShopM.GetStartTimeActivityShop(activityName) == vData.AsMapping[activityName].AsMapping["version"].AsInt)
                {
                    if (vData.AsMapping[activityName].IsMapping && vData.AsMapping[activityName].AsMapping.ContainsKey(id))
                    {
                        count -= vData.AsMapping[activityName].AsMapping[id].AsInt;
                    }
                }
            }
            else if (data.AsMapping["limit_type"].AsString == "forever")
            {
                LPCValue vData = ME.user.Query<LPCValue>("shop_limit_forever");
                if (vData != null && vData.IsMapping && vData.AsMapping.ContainsKey(id))
                {
                    count -= vData.AsMapping[id].AsInt;
                }
            }
            // Nothing left to buy, so the slot shows as sold and the price layout is skipped.
            if (count <= 0)
            {
                SetSaled(true);
                yield break;
            }
            amountLabel.text = string.Format("{0}{1}", color, count);
        }
        else
        {
            // An unlimited item gets count -1 and an infinity sign.
            count = -1;
            amountLabel.text = string.Format("{0}∞", color);
        }
        SetSaled(false);
        icon.mainTexture = emptyTex;
        int classId = data.AsMapping["buy_script_arg"].AsMapping["class_id"].AsInt;
        ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(classId), delegate(UnityEngine.Object texture)
        {
            // A slot emptied before the download finishes has null data, so it keeps the
            // placeholder.
            if (icon != null && data != null)
            {
                icon.mainTexture = texture as Texture;
            }
        }, ResourceCtr.PRIORITY.NORMAL, 0);
        SetColorTextrue(data.AsMapping["color"].AsInt);
        LPCValue originalValue = data.AsMapping["original"];
        LPCMapping priceMapping = data.AsMapping["price"].AsMapping;
        // The single-price layout is used when original is missing, is zero or less, or is not
        // above the current price in the same currency. Original gem 100 with price 80 gets the
        // strike-through layout; 80 against 80 stays single.
        if (!originalValue.IsMapping || (originalValue.AsMapping.ContainsKey("money") && originalValue.AsMapping["money"].AsInt <= 0)
            || (originalValue.AsMapping.ContainsKey("gem") && originalValue.AsMapping["gem"].AsInt <= 0)
            || (originalValue.AsMapping.ContainsKey("money") && priceMapping.ContainsKey("money") && originalValue.AsMapping["money"].AsInt <= priceMapping["money"].AsInt)
            || (originalValue.AsMapping.ContainsKey("gem") && priceMapping.ContainsKey("gem") && originalValue.AsMapping["gem"].AsInt <= priceMapping["gem"].AsInt))
        {
            priceOb2.SetActive(true);
            priceOb1.SetActive(false);
            if (priceMapping.ContainsKey("money"))
            {
                moneyIcon.spriteName = "money";
                money.text = "[d9d9d9]" + priceMapping["money"].AsInt.ToString();
            }
            else if (priceMapping.ContainsKey("gem"))
            {
                if (OptionM.gappMode)
                {
                    moneyIcon.spriteName = "money";
                    // In gappMode, gem prices are shown multiplied by 10000 next to the money
                    // sprite instead of the gem sprite.
                    money.text = "[ffc75a]" + priceMapping["gem"].AsInt * 10000;
                }
                else
                {
                    moneyIcon.spriteName = "蓝钻";
                    money.text = "[ffc75a]" + priceMapping["gem"].AsInt.ToString();
                }
            }
        }
        else
        {
            priceOb2.SetActive(false);
            priceOb1.SetActive(true);
            activityLabel1.gameObject.SetActive(true);
            activityLabel2.gameObject.SetActive(true);
            if (originalValue.AsMapping.ContainsKey("money"))
            {
                activityLabel1.text = string.Format(L.MysticalItem_19, originalValue.AsMapping["money"].AsInt, "[d9d9d9]");

            }
            else if (originalValue.AsMapping.ContainsKey("gem"))
            {
                if (OptionM.gappMode)
                {
                    activityLabel1.text = string.Format(L.MysticalItem_19, originalValue.AsMapping["gem"].AsInt * 10000, "[d9d9d9]");
                }
                else
                {
                    activityLabel1.text = string.Format(L.MysticalItem_19, originalValue.AsMapping["gem"].AsInt, "[d9d9d9]");
                }
            }
            // Measures the printed width of the original price and appends width+1 dashes on one
            // line as a strike-through; a width of 40.4 rounds to 40 and gives 41 dashes.
            int leng = Mathf.RoundToInt(activityLabel1.font.CalculatePrintedSize(activityLabel1.text, true, UIFont.SymbolStyle.None).x);
            activityLabel2.text = string.Empty;
            activityLabel2.maxLineCount = 1;
            for (int i = 0; i <= leng; i++)
            {
                activityLabel2.text += '—';
            }
            if (priceMapping.ContainsKey("money"))
            {
                activityMoneyIcon.spriteName = "money";
                activityLabel3.text = string.Format(L.MysticalItem_18, priceMapping["money"].AsInt, "[d9d9d9]");
            }
            else if (priceMapping.ContainsKey("gem"))
            {
                if (OptionM.gappMode)
                {
                    activityMoneyIcon.spriteName = "money";
                    activityLabel3.text = string.Format(L.MysticalItem_18, priceMapping["gem"].AsInt * 10000, "[b6ff83]");
                }
                else
                {
                    activityMoneyIcon.spriteName = "蓝钻";
                    activityLabel3.text = string.Format(L.MysticalItem_18, priceMapping["gem"].AsInt, "[b6ff83]");
                }
            }
        }
        // Only the tips onsell, limit and hot show a tag; any other string, or no string, hides
        // it.
        if (data.AsMapping.ContainsKey("tip") && data.AsMapping["tip"].IsString && !string.IsNullOrEmpty(data.AsMapping["tip"].AsString))
        {
            tagSprite.gameObject.SetActive(true);
            string tagTex = data.AsMapping["tip"].AsString;
            if (tagTex == "onsell")
            {
                tagSprite.spriteName = "促销";
            }
            else if (tagTex == "limit")
            {
                tagSprite.spriteName = "限量";
            }
            else if (tagTex == "hot")
            {
                tagSprite.spriteName = "热卖";
            }
            else
            {
                tagSprite.gameObject.SetActive(false);
            }
        }
        else
        {
            tagSprite.gameObject.SetActive(false);
        }
        // Refreshes the info panel when this slot is already the selected one.
        if (selectdItem == this)
            OnClick();

    }

    void OnClick()
    {
        // Button 2 starts disabled on every click and is enabled again only for lord's gift items
        // further down.
        MysticalShop.singleton.infoPanel.EnableButton(2, false, true);
        MysticalShop.singleton.infoPanel.Clear();
        List<string> list = new List<string>();
        if (MysticalShop.singleton.shopType == "back" || MysticalShop.singleton.shopType == "Special")
        {
            // Buy-back descriptions come from the baggage item at pos; an empty pos leaves the
            // list empty.
            if (pos != null && pos != string.Empty)
            {
                Property p = ME.user.baggage.GetCarryByPos(pos);
                list = PropertyDescM.GetDesc(p, ME.GetRid());
            }
        }
        else if (MysticalShop.singleton.shopType == "vipShop" && vipShopItemId > 0)
        {
            int limit = 0;
            if (MysticalShopM.GetVipShopBuyLimit(vipShopItemId) <= 0)
            {
                // Passes -1 for items without a buy limit; otherwise it passes the remaining
                // amount, for example limit 10 with 3 bought gives 7, into the description script.
                limit = -1;
            }
            else
            {
                limit = MysticalShopM.GetVipShopBuyLimit(vipShopItemId) - MysticalShopM.GetVipShopBuyNum(vipShopItemId);
            }
            list.Add(ScriptM.Formula<string>(MysticalShopM.GetVipShopDescScript(vipShopItemId), vipShopItemId, limit));
        }
        else if (MysticalShop.singleton.shopType == "activity" && data != null && data.IsMapping)
        {
            if (PropertyM.IsLordsGift(data.AsMapping["buy_script_arg"].AsMapping["class_id"].AsInt))
            {
                list = PropertyDescM.GetLordGiftDesc(data.AsMapping["buy_script_arg"].AsMapping["class_id"].AsInt);
            }
            else if (itemOb.activeInHierarchy)
            {
                list = PropertyDescM.GetSpecialDesc(data.AsMapping["buy_script_arg"].AsMapping["class_id"].AsInt, true);
            }
        }
        else if (MysticalShop.singleton.shopType == "attrib" && data != null && data.IsMapping)
        {
            // Description sources are tried in order: itemTpye with id, then attrib, then
            // class_id.
            if (data.AsMapping.ContainsKey("itemTpye") && data.AsMapping.ContainsKey("id"))
            {
                List<string> descList = MysticalShopM.GetPropDesc(data.AsMapping["itemTpye"].AsString, data.AsMapping["id"].AsInt);
                int color = data.AsMapping.ContainsKey("item_rank") ? GetColorByRank(data.AsMapping["item_rank"].AsString) : 193;
                foreach (string desc in descList)
                {
                    list.Add(ColorLPC.GetNGUIColor(color) + desc);
                }
            }
            else if (data.AsMapping.ContainsKey("attrib"))
            {
                if (!string.IsNullOrEmpty(RewardM.GetTargetName(data.AsMapping["attrib"].AsString)))
                {
                    // fixedTpye, when present, replaces attrib as the key for the description
                    // lookup.
                    List<string> descList = MysticalShopM.GetPropDesc(data.AsMapping.ContainsKey("fixedTpye") ? data.AsMapping["fixedTpye"].AsString : data.AsMapping["attrib"].AsString);
                    int color = data.AsMapping.ContainsKey("item_rank") ? GetColorByRank(data.AsMapping["item_rank"].AsString) : 193;
                    foreach (string desc in descList)
                    {
                        list.Add(ColorLPC.GetNGUIColor(color) + desc);
                    }
                }
            }
            else if (data.AsMapping.ContainsKey("class_id"))
            {
                list = PropertyDescM.GetItemDesc(data.AsMapping["class_id"].AsInt);
            }
        }
        // Keeps a single highlight by clearing the previously selected slot first.
        if (selectdItem != null)
            selectdItem.SetSelectd(false);
        selectdItem = this;
        SetSelectd(true);
        // For a lord's gift, enables button 2 and stores the class id in MysticalShop.lastClassID.
        if (data != null && data.IsMapping && data.AsMapping.ContainsKey("buy_script_arg") && data.AsMapping["buy_script_arg"].AsMapping.ContainsKey("class_id") && PropertyM.IsLordsGift(data.AsMapping["buy_script_arg"].AsMapping["class_id"].AsInt))
        {
            MysticalShop.singleton.infoPanel.EnableButton(2, true, false);
            MysticalShop.lastClassID = data.AsMapping["buy_script_arg"].AsMapping["class_id"].AsInt;
        }
        MysticalShop.singleton.infoPanel.UpdateText(list);
    }

    public void SetVipShopData(int itemID)
    {
        StartCoroutine(_SetVipShopData(itemID));
    }

    IEnumerator _SetVipShopData(int itemID)
    {
        // Unlike the activity setter, this begins from the unsold state, which also clears
        // SetSaled2's sold-out visuals from an earlier item.
        SetSaled(false);
        SetNew(false);
        SetPriceOb();
        while (activityLabel1.font == null)
        {
            yield return null;
        }
        // An unknown item id empties the slot and leaves vipShopItemId at its previous value.
        if (MysticalShopM.GetVipShopItemRow(itemID) == null)
        {
            SetEmpty(true);
            yield break;
        }
        vipShopItemId = itemID;
        // Compares the user's VIP rank against the rank derived from the item's required VIP
        // level; a gray button is then ignored by BuyItem.
        if (VipM.GetUserVipRankLevel() < VipM.GetRankByLevel(MysticalShopM.GetVipShopItemNeedVip(itemID)))
        {
            GrayCtr.StartGray(buyBtn.gameObject);
        }
        else
        {
            GrayCtr.StopGray(buyBtn.gameObject);
        }
        string iconName = MysticalShopM.GetVipShopItemIconID(itemID);
        ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(iconName), delegate(UnityEngine.Object texture)
        {
            if (icon != null && iconName == MysticalShopM.GetVipShopItemIconID(itemID))
            {
                icon.mainTexture = texture as Texture;
            }
        }, ResourceCtr.PRIORITY.NORMAL, 0);
        SetColorTextrue(MysticalShopM.GetVipShopItemColor(itemID));
        if (selectdItem == this)
            OnClick();
        string color = ColorLPC.GetNGUIColor(MysticalShopM.GetVipShopItemColor(itemID));
        int limit = MysticalShopM.GetVipShopBuyLimit(itemID);
        // Positive limits show the remaining count. Items that are not cleared daily also get the
        // limited tag. Limit 5 with 5 bought gives 0, so the slot shows sold out and the price
        // setup is skipped.
        if (limit > 0)
        {
            if (limit - MysticalShopM.GetVipShopBuyNum(itemID) > 0)
            {
                count = limit - MysticalShopM.GetVipShopBuyNum(itemID);
                amountLabel.text = color + count.ToString();
                if (!MysticalShopM.GetVipShopItemDailyClear(itemID))
                {
                    tagSprite.gameObject.SetActive(true);
                    tagSprite.spriteName = "限量";
                }
                else
                {
                    tagSprite.gameObject.SetActive(false);
                }
            }
            else
            {
                tagSprite.gameObject.SetActive(false);
                SetSaled2(true);
                yield break;
            }
        }
        else
        {
            tagSprite.gameObject.SetActive(false);
            // No limit gives count -1, which BuyItem caps at 99 in the quantity dialog.
            count = -1;
            amountLabel.text = color + "∞";
        }
        activityMoneyIcon.spriteName = "蓝钻";
        int primePrice = MysticalShopM.GetVipShopItemPrimePrice(itemID);
        // A prime price of zero or less shows the cost alone; otherwise it uses the same
        // strike-through layout as the activity slot.
        if (primePrice <= 0)
        {
            priceOb2.SetActive(true);
            priceOb1.SetActive(false);
            money.text = "[ffc75a]" + MysticalShopM.GetVipShopItemCost(itemID).ToString();
        }
        else
        {
            priceOb2.SetActive(false);
            priceOb1.SetActive(true);
            activityLabel1.gameObject.SetActive(true);
            activityLabel2.gameObject.SetActive(true);
            activityLabel1.text = string.Format(L.MysticalItem_19, primePrice, "[d9d9d9]");
            int leng = Mathf.RoundToInt(activityLabel1.font.CalculatePrintedSize(activityLabel1.text, true, UIFont.SymbolStyle.None).x);
            activityLabel2.text = string.Empty;
            activityLabel2.maxLineCount = 1;
            for (int i = 0; i <= leng; i++)
            {
                activityLabel2.text += '—';
            }
            activityLabel3.text = string.Format(L.MysticalItem_18, MysticalShopM.GetVipShopItemCost(itemID), "[b6ff83]");
        }
    }

    public void SetData(LPCValue data)
    {
        // Fills a slot of the regular shops from a server row; anything that is not a mapping
        // shows as sold.
        SetEmpty(false);
        SetPriceOb();
        this.data = data;
        if (!data.IsMapping)
        {
            SetSaled(true);
            if (selectdItem == this)
                OnClick();
            return;
        }
        else
        {
            SetSaled(false);
        }

        string color = string.Empty;
        icon.mainTexture = emptyTex;
        // The icon source is chosen in order: the icon name when itemTpye and icon both exist,
        // then attrib, then class_id.
        if (data.AsMapping.ContainsKey("itemTpye") && data.AsMapping.ContainsKey("icon"))   //itemTpye为商店类型，包括equipment attrib goods标识物品类型 icon为物品图标
        {
            string iconName = data.AsMapping["icon"].AsString.Trim();
            ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(iconName), delegate(UnityEngine.Object texture)
            {
                if (icon != null && data != null && data.IsMapping && data.AsMapping.ContainsKey("icon")
                     && iconName == data.AsMapping["icon"].AsString.Trim())
                {
                    icon.mainTexture = texture as Texture;
                }
            }, ResourceCtr.PRIORITY.NORMAL, 0);

            if (data.AsMapping.ContainsKey("item_rank"))
            {
                color = ColorLPC.GetNGUIColor(GetColorByRank(data.AsMapping["item_rank"].AsString));
            }
        }
        else if (data.AsMapping.ContainsKey("attrib"))
        {
            string attrib = data.AsMapping["attrib"].AsString.Trim();
            ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(attrib), delegate(UnityEngine.Object texture)
            {
                if (icon != null && data != null && data.IsMapping && data.AsMapping.ContainsKey("attrib")
                    && attrib == data.AsMapping["attrib"].AsString.Trim())
                {
                    icon.mainTexture = texture as Texture;
                }
            }, ResourceCtr.PRIORITY.NORMAL, 0);

            if (data.AsMapping.ContainsKey("item_rank"))
            {
                color = ColorLPC.GetNGUIColor(GetColorByRank(data.AsMapping["item_rank"].AsString));
            }
        }
        else if (data.AsMapping.ContainsKey("class_id"))
        {
            int classId = data.AsMapping["class_id"].AsInt;
            ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(classId), delegate(UnityEngine.Object texture)
            {
                if (icon != null && data != null && data.IsMapping && data.AsMapping.ContainsKey("class_id")
                    && classId == data.AsMapping["class_id"].AsInt)
                {
                    icon.mainTexture = texture as Texture;
                }
            }, ResourceCtr.PRIORITY.NORMAL, 0);

            // For class_id rows the amount color comes from the item's description table, not from
            // item_rank.
            color = ColorLPC.GetNGUIColor(ItemM.GetDescTable(data.AsMapping["class_id"].AsInt)["color"]);
        }
        // The frame uses item_rank, or 193 otherwise, which has no entry in color2Tex and so hides
        // the frame.
        if (data.AsMapping.ContainsKey("item_rank"))
        {
            SetColorTextrue(GetColorByRank(data.AsMapping["item_rank"].AsString));
        }
        else
        {
            SetColorTextrue(193);
        }
        // An integer amount becomes count. A string amount is shown as-is and sets count to -1.
        // The default color prefix is omitted.
        if (data.AsMapping["amount"].IsInt)
        {
            count = data.AsMapping["amount"].AsInt;
            amountLabel.text = (color == "[d9d9d9]" ? string.Empty : color) + count.ToString();
        }
        else if (data.AsMapping["amount"].IsString)
        {
            count = -1;
            amountLabel.text = (color == "[d9d9d9]" ? string.Empty : color) + data.AsMapping["amount"].AsString;
        }
        // Shows the money price if present, otherwise the gem price, with the same gappMode
        // scaling as the activity slot.
        LPCMapping mapping = data.AsMapping["buy_price"].AsMapping;
        if (mapping.ContainsKey("money"))
        {
            moneyIcon.spriteName = "money";
            money.text = "[d9d9d9]" + mapping["money"].AsInt.ToString();
        }
        else if (mapping.ContainsKey("gem"))
        {
            if (OptionM.gappMode)
            {
                moneyIcon.spriteName = "money";
                money.text = "[ffc75a]" + mapping["gem"].AsInt * 10000;
            }
            else
            {
                moneyIcon.spriteName = "蓝钻";
                money.text = "[ffc75a]" + mapping["gem"].AsInt.ToString();
            }
        }
        if (selectdItem == this)
            OnClick();
    }

    public void SetData(string pos)
    {
        // Fills a buy-back slot from the baggage item at pos; no item there means the slot shows
        // as sold.
        SetEmpty(false);
        SetPriceOb();
        this.pos = pos;
        Property p = ME.user.baggage.GetCarryByPos(pos);
        if (p == null)
        {
            if (selectdItem == this)
                OnClick();
            SetSaled(true);
            return;
        }
        else
        {
            SetSaled(false);
        }
        int godEquipId = p.GetGodEquipId();
        // Items with a god equipment id use that equipment's icon path instead of their class
        // icon.
        if (godEquipId > 0)
        {
            int iconId = MiracleM.GetGodEquipIcon(godEquipId);
            string path = "Textures/itemIcon/itemicon_" + iconId.ToString();
            ResourceCtr.DownLoad(path, delegate(UnityEngine.Object texture)
            {
                if (icon != null)
                {
                    icon.mainTexture = texture as Texture;
                }
            }, ResourceCtr.PRIORITY.NORMAL, 0);
        }
        else
        {
            ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(p.GetClassID()), delegate(UnityEngine.Object texture)
            {
                if (icon != null)
                {
                    icon.mainTexture = texture as Texture;
                }
            }, ResourceCtr.PRIORITY.NORMAL, 0);
        }
        // Stacks above one show their amount, colored unless the color is 193; single items leave
        // count at 1 and the label blank.
        if (p.Query<int>("amount") > 1)
        {
            count = p.Query<int>("amount");
            amountLabel.text = (p.Query<int>("color") == 193 ? string.Empty : ColorLPC.GetNGUIColor(p.Query<int>("color"))) + count.ToString();
        }
        else
        {
            count = 1;
            amountLabel.text = string.Empty;
        }
        // Non-special items show the money entry of buy_price, restored from its stored string;
        // special items show 0, which BuyBack then checks as a zero cost.
        if (!PropertyM.IsSpecialItem(p))
        {
            LPCValue lpc = LPCRestoreString.RestoreFromString(p.Query<string>("buy_price"));
            money.text = lpc.AsMapping["money"].AsInt.ToString();
        }
        else
        {
            money.text = "0";
        }
        SetColorTextrue(p.Query<int>("color"));
        moneyIcon.spriteName = "money";
        moneyIcon.MakePixelPerfect();
        if (selectdItem == this)
            OnClick();
    }

    public void SetNew(bool isNew)
    {
        if (isNew)
        {
            newTex.gameObject.SetActive(true);
        }
        else
        {
            newTex.gameObject.SetActive(false);
        }
    }

    public void SetEmpty(bool empty)
    {
        // Hides the item and shows the empty icon when empty; it always hides the sold icon, so
        // calling it with false also clears a sold look.
        itemOb.SetActive(!empty);
        image.color = empty ? Color.gray : Color.white;
        emptyIcon.gameObject.SetActive(empty);
        saledIcon.gameObject.SetActive(false);
        gameObject.GetComponent<BtnSound>().soundName = "ef_btn_001";
        if (empty)
        {
            // An empty slot loses its click sound, pos and data, and re-selects itself if
            // highlighted so the panel clears.
            gameObject.GetComponent<BtnSound>().soundName = string.Empty;
            pos = string.Empty;
            data = null;
            SetNew(!empty);
            if (selectdItem == this)
                OnClick();
        }
    }

    void SetSaled(bool saled)
    {
        // SetSaled2(false) runs first. It also calls SetEmpty(false) and turns priceOb2 on and
        // priceOb1 off, so the layout code after SetSaled sets both price objects again.
        SetSaled2(false);
        if (saled)
        {
            gameObject.GetComponent<BtnSound>().soundName = string.Empty;
            image.color = Color.gray;
            saledIcon.SetActive(true);
            // The sold icon sits at x 0 here and at x 20 in the VIP sold-out state.
            saledIcon.transform.localPosition = new Vector3(0, 0.5f, 0);
            itemOb.SetActive(false);
            emptyIcon.gameObject.SetActive(false);
            SetNew(!saled);
        }
        else
        {
            gameObject.GetComponent<BtnSound>().soundName = "ef_btn_001";
            // Calls SetEmpty(false) again to restore the normal background and hide the empty
            // icon.
            SetEmpty(false);
            itemOb.SetActive(true);
        }
    }

    void SetSaled2(bool saled)
    {
        // Always starts from a non-empty slot, so both branches show the item object and hide the
        // empty icon.
        SetEmpty(false);
        if (saled)
        {
            gameObject.GetComponent<BtnSound>().soundName = string.Empty;
            SetNew(false);
            saledIcon.SetActive(true);
            saledIcon.transform.localPosition = new Vector3(20, 0.5f, 0);
            amountLabel.text = string.Empty;
            // The VIP sold-out state also hides the buy button and both prices and grays the whole
            // slot; the false branch undoes each of these.
            buyBtn.gameObject.SetActive(false);
            priceOb1.SetActive(false);
            priceOb2.SetActive(false);
            GrayCtr.StartGray(gameObject);
        }
        else
        {
            gameObject.GetComponent<BtnSound>().soundName = "ef_btn_001";
            saledIcon.SetActive(false);
            buyBtn.gameObject.SetActive(true);
            priceOb1.SetActive(false);
            priceOb2.SetActive(true);
            GrayCtr.StopGray(gameObject);
        }
    }

    public void SetPriceOb()
    {
        // Activity and VIP slots start with the strike-through layout and the others with the
        // single price; the tag always starts hidden.
        tagSprite.gameObject.SetActive(false);
        if (MysticalShop.singleton.shopType == "activity" || MysticalShop.singleton.shopType == "vipShop")
        {
            priceOb1.SetActive(true);
            priceOb2.SetActive(false);
        }
        else
        {
            priceOb2.SetActive(true);
            priceOb1.SetActive(false);
        }
    }

    void SetColorTextrue(int color)
    {
        // Codes without an entry hide the frame, so a color of 193 never shows one.
        if (!color2Tex.ContainsKey(color))
        {
            colorTex.gameObject.SetActive(false);
            return;
        }
        // Sets the sprite from the one entry whose key equals color; the ContainsKey check above
        // guarantees there is one.
        foreach (KeyValuePair<int, string> cy in color2Tex)
        {
            if (cy.Key.Equals(color))
            {
                colorTex.gameObject.SetActive(true);
                colorTex.spriteName = cy.Value;
            }
        }
    }

    int GetColorByRank(string rank)
    {
        // Maps white to 193, blue to 194, gold to 195 and orange to 197; null or any other rank
        // returns 193. Code 201 in color2Tex is reachable only through colors passed in directly.
        if (rank == "white")
        {
            return 193;
        }
        if (rank == "blue")
        {
            return 194;
        }
        if (rank == "gold")
        {
            return 195;
        }
        if (rank == "orange")
        {
            return 197;
        }
        return 193;
    }
}
