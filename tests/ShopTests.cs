using System;
using System.Linq;
using Logic;
using Logic.LPC;
using UnityEngine;
using Xunit;

// The mystical shop (an NPC menu's "ios_shop" item: UIManager.InitMysticalShop), the bank, the VIP screen and the
// charge screens of a logged-in user
public class ShopTests : IDisposable
{
    readonly BagTests bag = new BagTests();

    public void Dispose()
    {
        // The dialog a test leaves open is destroyed before the bag's own teardown runs.
        if (MenuFactory.dialog != null) UnityEngine.Object.Destroy(MenuFactory.dialog);
        bag.Dispose();
    }

    /// <summary>
    /// Parses LPC text: "([ ... ])" is a mapping and "({ ... })" an array, and every entry ends
    /// with a comma.
    /// </summary>
    static LPCValue Lpc(string s) { return LPCRestoreString.RestoreFromString(s); }

    /// <summary>
    /// Updates the player's own object. dbase is a run of comma-ended "key":value pairs, such as
    /// "\"gem\":5,".
    /// </summary>
    void Set(string dbase)
    {
        bag.server.Push("msg_object_updated", Lpc("([\"rid\":\"" + ME.GetRid() + "\",\"dbase\":([" + dbase + "]),])"));
        // The condition never holds, so the program runs its full 3 steps and the update lands.
        Program.RunUntil(() => false, 3);
    }

    // the shop keeper's menu item
    MysticalShop OpenShop()
    {
        // A menu with a single item, the ios_shop one the shop opens from.
        ME.dbase.Set("current_menu/parsed", Lpc("([\"content\":\"\",\"tip\":\"\",\"items\":({([\"name\":\"shop\",\"type\":\"menu\",\"type_ex\":\"ios_shop\",]),}),])"));
        Assert.True(MenuFactory.ShowMenu());
        Assert.True(Program.RunUntil(() => Dialog.items.Count > 0, 20));
        Dialog.items[0].SendMessage("OnClick");
        // Waits for the shop and for its first list request. The extra steps after it let the
        // second request go out before the tests count them.
        Assert.True(Program.RunUntil(() => MysticalShop.singleton != null && bag.server.Last("CMD_FETCH_SHOP_LIST") != null, 100));
        Program.RunUntil(() => false, 3);
        return MysticalShop.singleton;
    }

    /// <summary>
    /// The i-th slot of the page shown. A slot stays in the grid when there is nothing to show,
    /// with its itemOb off.
    /// </summary>
    static MysticalItem Item(MysticalShop shop, int i)
    {
        return shop.grid.transform.GetChild(i).GetComponent<MysticalItem>();
    }

    /// <summary>
    /// Waits for the dialog, presses its confirmButton, and lets the click take effect.
    /// </summary>
    static void Confirm()
    {
        Program.RunUntil(() => false, 2);
        U3DUtil.FindChildDeep(MenuFactory.dialog, "confirmButton").SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
    }

    /// <summary>
    /// Two items: index 0 is priced in gem, index 1 in money. A purchase sends back refresh_time
    /// 1234, and tests Replace it to make a newer list.
    /// </summary>
    const string AttribList = "([\"type\":\"attrib\",\"refresh_time\":1234,\"new_flag\":1,\"item_info\":({"
        + "([\"attrib\":\"money\",\"amount\":10000,\"buy_price\":([\"gem\":5,]),]),"
        + "([\"attrib\":\"sp\",\"amount\":10,\"buy_price\":([\"money\":1000,]),]),}),])";

    [Fact]
    public void TheMysticalShopFetchesItsListsAndBuysAnItem()
    {
        Set("\"money\":5000,\"gem\":0,");
        MysticalShop shop = OpenShop();
        // Both lists are asked for as the shop opens, goods first.
        Assert.Equal(new[] { "goods", "attrib" }, bag.server.Received.Where(c => c.Key == "CMD_FETCH_SHOP_LIST").Select(c => c.Value.AsMapping["shop_type"].AsString).ToArray());

        bag.server.Push("msg_notify_shop_list", Lpc(AttribList));
        // The money price of item 1 in [d9d9d9] marks the list's arrival.
        Assert.True(Program.RunUntil(() => Item(shop, 1).money.text == "[d9d9d9]1000", 100));
        Assert.Equal("10", Item(shop, 1).amountLabel.text);
        Assert.True(Item(shop, 0).newTex.gameObject.activeSelf);
        // Slot 2 is empty: the list holds two items.
        Assert.False(Item(shop, 2).itemOb.activeSelf);
        Assert.Equal("1/1", shop.pageLabel.text);

        Item(shop, 1).buyBtn.SendMessage("OnClick");
        Confirm();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_BUY_ITEM") != null, 100));
        LPCMapping buy = bag.server.Last("CMD_BUY_ITEM").AsMapping;
        // refresh_time, type and index name the item on the list it was chosen from.
        Assert.Equal(1234, buy["refresh_time"].AsInt);
        Assert.Equal("attrib", buy["type"].AsString);
        Assert.Equal(1, buy["index"].AsInt);

        // the list refreshed while the purchase is asked: refused
        Item(shop, 1).buyBtn.SendMessage("OnClick");
        // A newer list arrives between the click and the confirmation.
        bag.server.Push("msg_notify_shop_list", Lpc(AttribList.Replace("1234", "1235")));
        Assert.True(Program.RunUntil(() => MysticalShopM.GetRefreshTime() == 1235, 100));
        Confirm();
        Assert.Equal(L.MysticalItem_9, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);
        // The only purchase sent is still the first one.
        Assert.Single(bag.server.Received, c => c.Key == "CMD_BUY_ITEM");

        // the server's shops refreshed: both lists are asked for again
        bag.Push("msg_notify_shop_refreshed", "([])");
        // 4 counts the two asks made on opening plus the two new ones.
        Assert.True(Program.RunUntil(() => bag.server.Received.Count(c => c.Key == "CMD_FETCH_SHOP_LIST") == 4, 100));
        Assert.Equal(new[] { "goods", "attrib" }, bag.server.Received.Where(c => c.Key == "CMD_FETCH_SHOP_LIST").Skip(2).Select(c => c.Value.AsMapping["shop_type"].AsString).ToArray());
    }

    // the special goods the server lets the player buy (can_buy_special_item, a bit an ios_special_shop id) come first,
    // priced by CALA_SPECIAL_ITEM_PTICE, and are bought by their id
    [Fact]
    public void TheSpecialGoodsThePlayerMayBuyComeFirstInTheList()
    {
        Set("\"gem\":100,");
        MysticalShop shop = OpenShop();
        // 1 | 1 << 2 = 5: bits 0 and 2 are set, so special ids 1 and 3 can be bought.
        bag.Push("MSG_NOTIFY_BUYABLE_ITEMS", "([\"type\":\"special_item\",\"can_buy_special_item\":" + (1 | 1 << 2) + ",])");
        bag.server.Push("msg_notify_shop_list", Lpc(AttribList));
        // The two special goods push the attrib list down, so its money item moves from slot 1 to
        // slot 3.
        Assert.True(Program.RunUntil(() => Item(shop, 3).money.text == "[d9d9d9]1000", 100));
        try
        {
            Assert.Equal(new[] { 1, 3 }, new[] { Item(shop, 0).index, Item(shop, 1).index });
            Assert.Equal("[ffc75a]28", Item(shop, 0).money.text);
            Item(shop, 1).buyBtn.SendMessage("OnClick");
            Confirm();
            Assert.True(Program.RunUntil(() => bag.server.Last("CMD_BUY_ITEM") != null, 100));
            Assert.Equal("special_item", bag.server.Last("CMD_BUY_ITEM").AsMapping["type"].AsString);
            // A special good is bought by its id, not by its slot.
            Assert.Equal(3, bag.server.Last("CMD_BUY_ITEM").AsMapping["index"].AsInt);
        }
        finally
        {
            // shopBuyableItems is static and outlives the test. It is reset here so other tests
            // see no special goods.
            MysticalShopM.shopBuyableItems = 0;
            MysticalShopM.SetSpecialShopItemsData();
        }
    }

    // the title counts down to the next refresh, an hour after the list's refresh_time
    [Fact]
    public void TheShopsTitleShowsTheTimeToItsNextRefresh()
    {
        MysticalShop shop = OpenShop();
        // Refreshed 600 seconds ago. The next refresh comes 3600 after, so 3000 seconds (50
        // minutes) are left.
        int refreshed = Communicate.ServerTime - 600;
        bag.server.Push("msg_notify_shop_list", Lpc(AttribList.Replace("1234", refreshed.ToString())));
        Assert.True(Program.RunUntil(() => MysticalShopM.GetRefreshTime() == refreshed, 100));
        Program.RunUntil(() => false, 2);
        // Shows 50 00, or 49 5x if a second has passed before the label is read.
        Assert.Matches(" 00 (50 00|49 5[0-9])$", shop.GetComponentInChildren<MysticalTitle>().freshTime.text);
    }

    // a list longer than a page: the right arrow turns to the second page, whose item is bought by its index on the whole list
    [Fact]
    public void AnItemOnTheSecondPageIsBoughtByItsIndexOnTheList()
    {
        Set("\"money\":5000,");
        MysticalShop shop = OpenShop();
        // Eight items; item i has amount i and costs 100 * i money.
        bag.server.Push("msg_notify_shop_list", Lpc("([\"type\":\"attrib\",\"refresh_time\":1234,\"new_flag\":0,\"item_info\":({"
            + string.Concat(Enumerable.Range(1, 8).Select(i => "([\"attrib\":\"sp\",\"amount\":" + i + ",\"buy_price\":([\"money\":" + (100 * i) + ",]),]),")) + "}),])"));
        // Eight items fill two pages.
        Assert.True(Program.RunUntil(() => shop.pageLabel.text == "1/2", 100));
        shop.rightArrow.SendMessage("OnClick");
        Assert.Equal("2/2", shop.pageLabel.text);
        // 800 is item 8. It sits in slot 1 of page 2, so a page holds 6.
        Assert.Equal("[d9d9d9]800", Item(shop, 1).money.text);
        Assert.False(Item(shop, 2).itemOb.activeSelf);

        Item(shop, 1).buyBtn.SendMessage("OnClick");
        Confirm();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_BUY_ITEM") != null, 100));
        // 7 = 6 items on the first page + slot 1.
        Assert.Equal(7, bag.server.Last("CMD_BUY_ITEM").AsMapping["index"].AsInt);
    }

    // the items kept for the player (page 143), the one of higher ksort first; taking one out moves it to a free bag slot
    [Fact]
    public void AKeptItemIsTakenOutToAFreeBagSlot()
    {
        // Page 143 is where kept items lie.
        bag.Give("badge-a", 1004, "143-0-0", 1);
        // Pushed by hand to carry ksort 5 and amount 3. This badge is the one that should come
        // first.
        bag.server.Push("msg_object_updated", Lpc("([\"rid\":\"badge-b\",\"dbase\":([\"class_id\":1004,\"pos\":\"143-0-1\",\"amount\":3,\"ksort\":5,\"domain_address\":\"" + ME.GetRid() + "\",]),])"));
        // The potion takes bag slot 1-0, so the free slot a take-out picks is 1-1.
        bag.Give("potion-1", 1001, GameUtil.MakePos(1, 0), 1);
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(143).Count == 2 && ME.user.baggage.GetPageCarry(1).Count == 1, 100));
        MysticalShop shop = OpenShop();
        shop.itemBtn.SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        Assert.Equal("Special", shop.shopType);
        Assert.EndsWith("3", Item(shop, 0).amountLabel.text);
        Assert.True(Item(shop, 1).itemOb.activeSelf);
        Assert.False(Item(shop, 2).itemOb.activeSelf);
        Assert.Equal("1/1", shop.pageLabel.text);

        Item(shop, 0).buyBtn.SendMessage("OnClick");
        Confirm();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_SWITCH_PROPERTY") != null, 100));
        // pos is the kept item's slot; pos_click is the free bag slot it goes to.
        Assert.Equal("143-0-1", bag.server.Last("CMD_SWITCH_PROPERTY").AsMapping["pos"].AsString);
        Assert.Equal(GameUtil.MakePos(1, 1), bag.server.Last("CMD_SWITCH_PROPERTY").AsMapping["pos_click"].AsString);
    }

    // the server's gapp mode (msg_notify_gapp): the shop's gem prices are shown as money, 10000 a gem
    [Fact]
    public void InGappModeTheShopsGemPricesShowAsMoney()
    {
        // gapp mode would stay on for later tests unless the finally turns it off.
        try
        {
            bag.Push("msg_notify_gapp", "([\"enable\":1,])");
            Assert.True(Program.RunUntil(() => OptionM.gappMode, 100));
            MysticalShop shop = OpenShop();
            bag.server.Push("msg_notify_shop_list", Lpc(AttribList));
            Assert.True(Program.RunUntil(() => Item(shop, 1).money.text == "[d9d9d9]1000", 100));
            // 5 gem × 10000 = 50000.
            Assert.Equal("[ffc75a]50000", Item(shop, 0).money.text);
            Assert.Equal("money", Item(shop, 0).moneyIcon.spriteName);
        }
        finally
        {
            bag.Push("msg_notify_gapp", "([\"enable\":0,])");
            Program.RunUntil(() => !OptionM.gappMode, 100);
        }
    }

    /// <summary>
    /// The text of the MenuFactory dialog's tip, or empty when no dialog is open.
    /// </summary>
    static string Tip()
    {
        return MenuFactory.dialog == null ? string.Empty : U3DUtil.FindChildDeep(MenuFactory.dialog, "tip").GetComponent<UILabel>().text;
    }

    /// <summary>
    /// One activity shop entry. price is the inner text of a mapping such as "\"gem\":10,", and
    /// limit caps purchases over the whole "forever" limit_type.
    /// </summary>
    static string ActivityItem(int id, string price, int limit)
    {
        return "(" + "[\"id\":" + id + ",\"pos\":" + id + ",\"activity\":\"spring\",\"color\":194,\"price\":([" + price + "]),\"original\":([\"gem\":20,]),"
            + "\"buy_script_arg\":([\"class_id\":1001,]),\"limit_type\":\"forever\",\"limit\":" + limit + ",])";
    }

    void OpenActivityShop(MysticalShop shop, string items)
    {
        // end_time 2000000000 lies far ahead, so the spring activity counts as running and the
        // client asks for its items.
        bag.server.Push("msg_notify_activity_shop", Lpc("([\"spring\":([\"start_time\":1,\"end_time\":2000000000,]),])"));
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_GET_ONSELL_ACTIVITY_SHOP_ITEMS") != null, 100));
        Assert.True(shop.activityBtn.gameObject.activeSelf);
        bag.server.Push("msg_notify_onsell_activity_shop_items", Lpc("([\"items_info\":([" + items + "]),])"));
        Program.RunUntil(() => false, 3);
        shop.activityBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => Item(shop, 0).itemOb.activeSelf, 100));
    }

    [Fact]
    public void TheActivityShopSellsItsItemsUpToTheirLimit()
    {
        Set("\"gem\":15,\"shop_gem\":5,\"shop_limit_forever\":([1:2,]),"); // just two at 10, the shop's gems counted
        MysticalShop shop = OpenShop();
        OpenActivityShop(shop, "1:" + ActivityItem(1, "\"gem\":10,", 5) + ",");
        Assert.Equal("activity", shop.shopType);
        // A limit of 5 less the 2 already bought (shop_limit_forever) leaves 3.
        Assert.EndsWith("3", Item(shop, 0).amountLabel.text);
        Assert.Equal("MysticalItem_18 10 [b6ff83]", Item(shop, 0).activityLabel3.text);
        Assert.False(Item(shop, 1).itemOb.activeSelf);

        // how many: one more than the least
        Item(shop, 0).buyBtn.SendMessage("OnClick");
        BuyInputDialog input = null;
        Assert.True(Program.RunUntil(() => (input = UnityEngine.Object.FindObjectOfType<BuyInputDialog>()) != null, 50));
        Program.RunUntil(() => false, 2);
        // Raises the count from 1 to 2.
        input.rightBtn.SendMessage("OnClick");
        Assert.Equal("MysticalItem_23 20", input.lbContent2.text); // what the two cost: twice the 10 gems shown
        input.confirmBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_BUY_ACTIVITY_SHOP_ITEM") != null, 100));
        LPCMapping buy = bag.server.Last("CMD_BUY_ACTIVITY_SHOP_ITEM").AsMapping;
        Assert.Equal(1, buy["id"].AsInt);
        Assert.Equal("gem", buy["type"].AsString);
        // count 2: the 15 gem plus 5 shop_gem pay for 2 at 10.
        Assert.Equal(2, buy["count"].AsInt);
    }

    // a lord's gift on sale (item 1007: pet 11, the lord pet's reward items): the info button shows its pets, then its items
    [Fact]
    public void ALordsGiftOnSaleShowsItsPetsAndItsItems()
    {
        MysticalShop shop = OpenShop();
        OpenActivityShop(shop, "1:" + ActivityItem(1, "\"gem\":10,", 5).Replace("1001", "1007") + ",");
        Assert.True(GrayCtr.IsGray(shop.infoPanel.GetButton(2)));
        Item(shop, 0).SendMessage("OnClick");
        // Presses the info panel's button of that name.
        Assert.True(bag.Press(shop.infoPanel, shop.infoIcon.name));
        PetActivityPet pets = null;
        Assert.True(Program.RunUntil(() => (pets = UnityEngine.Object.FindObjectOfType<PetActivityPet>()) != null && pets.pets.Count == 1, 200));
        Program.RunUntil(() => false, 3);
        Assert.Equal(11, pets.pets[0].PetID);
        Assert.Equal(string.Join("\n", PropertyDescM.GetStonePetDesc(11)), PetActivityGiftUI.infoPanel.scrollText.GetComponentInChildren<UILabel>().text);

        PetActivityGiftUI.instance.menus[1].SendMessage("OnClick");
        PetActivityItem items = PetActivityGiftUI.instance.panels[1].GetComponent<PetActivityItem>();
        Assert.True(Program.RunUntil(() => items.items.Count > 0, 100));
        // One row per entry of the reward formula.
        Assert.Equal(ScriptM.Formula<LPCValue>("CALC_LORD_PET_REWARD").AsArray.Count, items.items.Count);
        Assert.Equal(new[] { items.items[0] }, items.items.Where(i => i.selectedOb.activeSelf)); // the first gift only is marked
        Assert.Equal("[df624d]狼主礼包", items.giftName.text);
        UnityEngine.Object.Destroy(PetActivityGiftUI.instance.gameObject);
    }

    [Fact]
    public void ASoldItemIsBoughtBackForItsPriceOnlyWithTheMoney()
    {
        // two potions sold, kept on the sold page with their price
        Set("\"money\":100,");
        // The sold item's buy_price is held as LPC text, so its quotes are escaped twice.
        bag.server.Push("msg_object_updated", Lpc("([\"rid\":\"sold-1\",\"dbase\":([\"class_id\":1001,\"pos\":\"" + GameUtil.MakePos(9, 0) +
            "\",\"amount\":2,\"sell_time\":5,\"buy_price\":\"([\\\"money\\\":300,])\",\"domain_address\":\"" + ME.GetRid() + "\",]),])"));
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(9).Count == 1, 100));
        MysticalShop shop = OpenShop();
        shop.backBtn.SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        // A buy-back price shows without a colour tag.
        Assert.Equal("300", Item(shop, 0).money.text);

        Item(shop, 0).buyBtn.SendMessage("OnClick");
        Confirm();
        // 300 with 100 money: refused, and nothing is sent.
        Assert.Null(bag.server.Last("CMD_BUY_PROPERTY"));
        Set("\"money\":1000,");
        Item(shop, 0).buyBtn.SendMessage("OnClick");
        Confirm();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_BUY_PROPERTY") != null, 100));
        Assert.Equal("sold-1", bag.server.Last("CMD_BUY_PROPERTY").AsMapping["rid"].AsString);
        LPCMapping into = bag.server.Last("CMD_BUY_PROPERTY").AsMapping["pos_to_amount"].AsMapping;
        // Both of the 2 sold are placed, however the slots split them.
        Assert.Equal(2, into.Keys.Cast<object>().Sum(k => into[k].AsInt));
        // the server moves it into the bag: it leaves the sold list
        Assert.True(Item(shop, 0).saledIcon.activeSelf);
        // The first destination slot stands in for the server's move.
        string to = into.Keys.Cast<object>().First().ToString();
        bag.server.Push("msg_notify_pos_updated", Lpc("([\"rid\":\"sold-1\",\"pos\":\"" + to + "\",])"));
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetCarryByPos(to) != null, 100));
        Assert.Empty(ME.user.baggage.GetPageCarry(9));
        // The emptied slot shows neither the sold mark nor an item.
        Assert.False(Item(shop, 0).saledIcon.activeSelf || Item(shop, 0).itemOb.activeSelf);
    }

    [Fact]
    public void TooLittleMoneyOrGemIsRefusedAndTheVipShopWantsVip3()
    {
        Set("\"money\":500,\"gem\":5,");
        MysticalShop shop = OpenShop();
        bag.server.Push("msg_notify_shop_list", Lpc(AttribList));
        Assert.True(Program.RunUntil(() => Item(shop, 1).money.text == "[d9d9d9]1000", 100));

        // 10 skill points for 1000 money with 500: the money exchange is offered; 10000 money for 5 gem with 4: the recharge
        Item(shop, 1).buyBtn.SendMessage("OnClick");
        Confirm();
        Assert.Equal("MenuFactory_4", Tip());
        Assert.Null(bag.server.Last("CMD_BUY_ITEM"));
        Set("\"gem\":4,");
        Item(shop, 0).buyBtn.SendMessage("OnClick");
        Confirm();
        Assert.Equal("MenuFactory_1", Tip());
        Assert.Null(bag.server.Last("CMD_BUY_ITEM"));

        // an activity item of 10 gem with 4 gem: the recharge
        UnityEngine.Object.Destroy(MenuFactory.dialog);
        OpenActivityShop(shop, "1:" + ActivityItem(1, "\"gem\":10,", 1) + ",");
        Item(shop, 0).buyBtn.SendMessage("OnClick");
        Confirm();
        Assert.Equal("MenuFactory_1", Tip());
        Assert.Null(bag.server.Last("CMD_BUY_ACTIVITY_SHOP_ITEM"));

        // with the gems but no room left in the bag: refused too
        Set("\"gem\":10,\"container_size\":([\"1\":1,]),");
        bag.Give("potion-1", 1001, GameUtil.MakePos(1, 0), 1);
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(1).Count == 1, 100));
        // The earlier dialog is destroyed, so the next one read is the refusal's.
        UnityEngine.Object.Destroy(MenuFactory.dialog);
        Item(shop, 0).buyBtn.SendMessage("OnClick");
        Confirm();
        Assert.True(Program.RunUntil(() => MessageM.dialog != null && MessageM.dialog.GetComponent<MessageDialog>().contentOb.text == L.BaggageItem_6, 100));
        Assert.Null(bag.server.Last("CMD_BUY_ACTIVITY_SHOP_ITEM"));

        // below VIP3 the VIP shop asks for a recharge and stays shut
        UnityEngine.Object.Destroy(MenuFactory.dialog);
        Program.RunUntil(() => false, 2);
        shop.vipBtn.SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        // The tab stays on the activity shop.
        Assert.Equal("MenuFactory_2", Tip());
        Assert.Equal("activity", shop.shopType);

        // the server raises the VIP score with the shop open: one below VIP3's 1000 the tab stays shut, at 1000 it glows and opens
        Set("\"charge_vip\":([\"sum_score\":999,]),");
        UnityEngine.Object.Destroy(MenuFactory.dialog);
        Program.RunUntil(() => false, 2);
        // No glow at 999.
        Assert.Null(shop.vipBtn.GetComponent<EffectHintTool>());
        shop.vipBtn.SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        Assert.Equal("MenuFactory_2", Tip());
        Set("\"charge_vip\":([\"sum_score\":1000,]),");
        // The glow appears as the score reaches 1000, with no tap.
        Assert.True(Program.RunUntil(() => shop.vipBtn.GetComponent<EffectHintTool>() != null, 100));
        shop.vipBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => shop.shopType == "vipShop", 100));
    }

    // a VIP3 player's VIP shop: a good chosen is described by its row's formula (its name, and the purchases left of a
    // limited one), and bought for its gems
    [Fact]
    public void AVipShopItemIsDescribedAndBought()
    {
        // Gems set to exactly vip_shop_1's price.
        Set("\"gem\":" + COST.GetConfigValue("vip_shop_1", 0) + ",\"charge_vip\":([\"sum_score\":1000,]),");
        MysticalShop shop = OpenShop();
        shop.vipBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => shop.shopType == "vipShop", 100));
        Program.RunUntil(() => false, 3);
        Item(shop, 0).SendMessage("OnClick");
        // The colour of 194, the good's name, then its purchases left (2) in [d9d9d9].
        Assert.Equal(ColorLPC.GetNGUIColor(194) + "VIP礼包1\n" + string.Format(L.CALC_VIP_SHOP_GOODS_DESC_1, "[d9d9d9]", 2),
            shop.infoPanel.scrollText.GetComponentInChildren<UILabel>().text);

        Item(shop, 0).buyBtn.SendMessage("OnClick");
        Confirm();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_VIP_SHOP_BUY") != null, 100));
        Assert.Equal(1, bag.server.Last("CMD_VIP_SHOP_BUY").AsMapping["vip_shop_item_id"].AsInt);
        Assert.Equal(1, bag.server.Last("CMD_VIP_SHOP_BUY").AsMapping["count"].AsInt);
    }

    // a VIP3 player who has looked at the activity and VIP shops logs out: both glow again for another account's VIP3 player
    [Fact]
    public void TheActivityAndVipShopsGlowForAnotherAccountLoggedInAfterALogout()
    {
        // A sum_score of 1000 is VIP3.
        Set("\"charge_vip\":([\"sum_score\":1000,]),");
        MysticalShop shop = OpenShop();
        OpenActivityShop(shop, "1:" + ActivityItem(1, "\"gem\":10,", 5) + ",");
        shop.vipBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => shop.shopType == "vipShop", 100));
        Assert.True(bag.Press(shop.infoPanel, "returnIcon"));
        // A destroyed Unity object compares equal to null.
        Assert.True(Program.RunUntil(() => shop == null, 100));

        bag.LoginAnother("other");
        Set("\"charge_vip\":([\"sum_score\":1000,]),");
        shop = OpenShop();
        bag.server.Push("msg_notify_activity_shop", Lpc("([\"spring\":([\"start_time\":1,\"end_time\":2000000000,]),])"));
        Assert.True(Program.RunUntil(() => shop.activityBtn.gameObject.activeSelf, 100));
        // The glow shown to the earlier account does not carry over to this one.
        Assert.NotNull(shop.activityBtn.GetComponent<EffectHintTool>());
        Assert.NotNull(shop.vipBtn.GetComponent<EffectHintTool>());
    }

    static VipUI OpenVip()
    {
        // the main menu's VIP button opens it
        Assert.True(Program.RunUntil(() => MainMenu.instance != null, 100));
        // Found by its path in the scene, as the player's tap reaches it.
        GameObject.Find("/新界面/主界面/Panel/DownButtons/VIP").SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => VipUI.singleton != null, 100));
        Program.RunUntil(() => false, 3);
        return VipUI.singleton;
    }

    static string Info(ScrollInfoPanel info)
    {
        return info.scrollText.GetComponentInChildren<UILabel>().text;
    }

    [Fact]
    public void TheVipScreenShowsLevelsPrivilegesAndGiftsAndSendsTheBonusTunnelAndProfit()
    {
        // A score of 600 is VIP2. One gift is taken, and 20 was returned before.
        Set("\"charge_vip\":([\"sum_score\":600,\"gift_num\":1,\"sum_return\":20,]),\"improvement\":([\"bind_gem_return\":100,]),");
        Assert.True(Program.RunUntil(() => VipM.GetUserVipRankLevel() == 2, 100));
        VipUI vip = OpenVip();
        ScrollInfoPanel info = vip.GetComponentInChildren<ScrollInfoPanel>();
        VipItem[] rows = vip.grid.GetComponentsInChildren<VipItem>();
        Assert.Equal(new[] { "VIP1", "VIP2", "VIP3", "VIP9" }, rows.Select(r => r.levelLabel.text).ToArray());
        // Only the levels up to the player's own are marked reached.
        Assert.Equal(new[] { true, true, false, false }, rows.Select(r => r.reachedOb.activeSelf).ToArray());
        Assert.Equal("VIP2特权", Info(info));

        rows[2].SendMessage("OnClick");
        Assert.Equal("VIP3特权", Info(info));
        Assert.Equal("宝石", vip.giftItems[0].nameLabel.text);
        Assert.False(vip.giftItems[1].gameObject.activeSelf);
        // a gift chosen is shown in the info (and marked), until a level is chosen again
        Assert.False(vip.giftItems[0].selectOb.activeSelf);
        vip.giftItems[0].SendMessage("OnClick");
        Assert.Equal("宝石", Info(info));
        Assert.True(vip.giftItems[0].selectOb.activeSelf);
        rows[2].SendMessage("OnClick");
        Assert.Equal("VIP3特权", Info(info));
        Assert.False(vip.giftItems[0].selectOb.activeSelf);

        // the second level's gift not yet taken; 10% of the 600 charged comes back, less the 20 returned before
        info.GetButton(2).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_GET_VIP_BONUS") != null, 100));
        info.GetButton(3).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_RETURN_CHARGE_PROFIT") != null, 100));
        RewardDialog profit = UnityEngine.Object.FindObjectOfType<RewardDialog>();
        Assert.Equal("VipUI_1", profit.title.text);
        // 10% of 600 = 60, less the 20 already returned, = 40.
        Assert.EndsWith(" +40", profit.detail.text.TrimEnd());

        // VIP9 with the VIP service open has the tunnel; its nine gifts taken, no bonus is asked for
        FullScreenUICtr.Close();
        Assert.True(Program.RunUntil(() => VipUI.singleton == null, 10));
        bag.server.Push("msg_notify_server_condition", Lpc("([\"type\":\"vip_custom_service\",\"extra_data\":([\"is_open\":1,]),])"));
        // A score of 9000 is VIP9; all nine gifts are taken.
        Set("\"charge_vip\":([\"sum_score\":9000,\"gift_num\":9,]),");
        Assert.True(Program.RunUntil(() => VipM.EnableVvip && VipM.GetUserVipRankLevel() == 9, 100));
        info = OpenVip().GetComponentInChildren<ScrollInfoPanel>();
        info.GetButton(2).SendMessage("OnClick");
        info.GetButton(3).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_GET_VIP_TUNNEL") != null, 100));
        // Still only the one bonus asked for at VIP2.
        Assert.Single(bag.server.Received.Where(c => c.Key == "CMD_GET_VIP_BONUS"));
    }

    [Fact]
    public void ChargeBeforeOpensTheStoreThePaymentStaysUnpaidAndAChargeShowsChargeAfter()
    {
        // as WorldMapControl.Show puts it up after the first three-star instance of a user who never charged
        ResourceCtr.DownLoad("prefabs/VipChargeDialog/ChargeBefore", delegate(UnityEngine.Object prefab)
        {
            // Put under Model, as the world map puts it.
            GameObjectLoader.InstantiateLayer(prefab as GameObject, GameObject.Find("Model").transform);
        }, ResourceCtr.PRIORITY.HIGHT);
        ChargeBefore before = null;
        Assert.True(Program.RunUntil(() => (before = UnityEngine.Object.FindObjectOfType<ChargeBefore>()) != null, 100));
        Program.RunUntil(() => false, 2);
        Assert.Equal("ChargeBefore_1", before.label1.text);

        before.chargeBtn.SendMessage("OnClick");
        AppstoreUI store = null;
        Assert.True(Program.RunUntil(() => (store = UnityEngine.Object.FindObjectOfType<AppstoreUI>()) != null, 100));
        // The charge button closes this dialog as it opens the store.
        Assert.True(before == null);
        Program.RunUntil(() => false, 2);
        store.grid.transform.Find("gem60").SendMessage("OnClick");
        Program.RunUntil(() => false, 20);
        // The purchase goes to the native side through the recorded AndroidJavaObject calls.
        Assert.Contains("\"purchaseID\":\"gem60\"", AndroidJavaObject.calls.Last(c => c.Contains(".eval(NativePurchase,")));
        // Gems do not change until the server reports the charge.
        Assert.Equal(0, ME.user.QueryGem());
        Assert.Null(ChargeAfterUI.instance);

        // a charge the server reports: what it brought, from and to
        Set("\"gem\":60,\"charge_vip\":([\"sum_score\":600,]),");
        bag.server.Push("msg_notify_charge_vip", Lpc("([\"gem\":60,\"vip_score\":600,])"));
        Assert.True(Program.RunUntil(() => ChargeAfterUI.instance != null && ChargeAfterUI.instance.gameObject.activeSelf, 100));
        // Gem 0 to 60, score 0 to 600, and VIP0 to VIP2 (600 being VIP2).
        Assert.Equal(new[] { "0>60", "0>600", "VIP0>VIP2" }, ChargeAfterUI.instance.contents.Select(c =>
            U3DUtil.FindChild(c, "LabelFrom").GetComponent<UILabel>().text + ">" + U3DUtil.FindChild(c, "LabelTo").GetComponent<UILabel>().text).ToArray());
        ChargeAfterUI.instance.confirmBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => ChargeAfterUI.instance == null, 10));
    }

    static string Message()
    {
        return MessageM.dialog == null ? string.Empty : MessageM.dialog.GetComponent<MessageDialog>().contentOb.text;
    }

    // the cost (CALC_BANK_EXCHANGE_COST over COST) decides the exchange
    [Fact]
    public void AnExchangeIsSentWhenTheGemsPayForItAndOtherwiseGoesToRecharge()
    {
        // bank_times 5 makes the next exchange the sixth; 9 gem is short of its 10.
        Set("\"bank_times\":5,\"exchange_money\":9,\"gem\":9,");
        UIManager.InitBankExchange();
        Assert.True(Program.RunUntil(() => Bank.instance != null && Bank.instance.GetComponentInChildren<ScrollInfoPanel>() != null, 100));
        Program.RunUntil(() => false, 3);

        // the sixth exchange of the day costs 10
        Bank.instance.GetComponentInChildren<ScrollInfoPanel>().GetButton(1).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => MenuFactory.dialog != null, 100));
        // Nothing is sent; a recharge dialog opens instead.
        Assert.Null(bag.server.Last("CMD_BANK_EXCHANGE"));

        // two chosen: the sixth and the seventh together, which 10 gems do not pay
        Set("\"gem\":10,");
        // Raises the count to 2.
        Bank.instance.btn_AddExcNum.SendMessage("OnClick");
        Bank.instance.GetComponentInChildren<ScrollInfoPanel>().GetButton(1).SendMessage("OnClick");
        Program.RunUntil(() => false, 3);
        Assert.Null(bag.server.Last("CMD_BANK_EXCHANGE"));

        // 20 gem pays 10 + 10.
        Set("\"gem\":20,");
        Bank.instance.GetComponentInChildren<ScrollInfoPanel>().GetButton(1).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_BANK_EXCHANGE") != null, 100));
        // i_exc_num_sel is the number of exchanges chosen.
        Assert.Equal(2, bag.server.Last("CMD_BANK_EXCHANGE").AsMapping["i_exc_num_sel"].AsInt);
    }

    // what the chosen exchanges bring: the level's bank_exchange_money each, with their cost
    [Fact]
    public void TheBankShowsWhatTheChosenExchangesBring()
    {
        Set("\"level\":10,\"bank_times\":5,\"exchange_money\":9,");
        UIManager.InitBankExchange();
        Assert.True(Program.RunUntil(() => Bank.instance != null && Bank.instance.lab_GetMoney.text != "", 100));
        Program.RunUntil(() => false, 3);
        Bank bank = Bank.instance;
        // One exchange brings 10000 at level 10 and costs BANK_EXCHANGE_6_TO_10, the sixth
        // exchange's price.
        Assert.Equal(new[] { "[ffc75a]10000", "[ffc75a]" + COST.BANK_EXCHANGE_6_TO_10, "[d9d9d9]1" }, new[] { bank.lab_GetMoney.text, bank.lab_CostGem.text, bank.lab_ExcNum.text });
        bank.btn_AddExcNum.SendMessage("OnClick");
        // Two exchanges bring 20000 for twice that cost.
        Assert.Equal(new[] { "[ffc75a]20000", "[ffc75a]" + 2 * COST.BANK_EXCHANGE_6_TO_10, "[d9d9d9]2" }, new[] { bank.lab_GetMoney.text, bank.lab_CostGem.text, bank.lab_ExcNum.text });
    }

    // only the bank with no exchange left, which counts none, is shown
    [Fact]
    public void TheBankWithNoExchangeLeftCountsNoneAndRefusesMore()
    {
        Set("\"bank_times\":1,");
        UIManager.InitBankExchange();
        Assert.True(Program.RunUntil(() => Bank.instance != null, 100));
        Program.RunUntil(() => false, 3);
        Bank bank = Bank.instance;
        // With bank_times 1, none remain.
        Assert.Equal("Bank_1 [d9d9d9] [ffc75a] 0", bank.lab_RemainNum.text);
        Assert.Equal("[d9d9d9]0", bank.lab_ExcNum.text);
        Assert.Equal("[ffc75a]0", bank.lab_CostGem.text);

        // the count's buttons take no tap (their colliders off)
        Assert.False(bank.btn_AddExcNum.GetComponent<BoxCollider>().enabled);
        Assert.False(bank.btn_ReduceExcNum.GetComponent<BoxCollider>().enabled);
    }
}
