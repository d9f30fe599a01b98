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
        if (MenuFactory.dialog != null) UnityEngine.Object.Destroy(MenuFactory.dialog);
        bag.Dispose();
    }

    static LPCValue Lpc(string s) { return LPCRestoreString.RestoreFromString(s); }

    void Set(string dbase)
    {
        bag.server.Push("msg_object_updated", Lpc("([\"rid\":\"" + ME.GetRid() + "\",\"dbase\":([" + dbase + "]),])"));
        Program.RunUntil(() => false, 3);
    }

    MysticalShop OpenShop()
    {
        UIManager.InitMysticalShop();
        Assert.True(Program.RunUntil(() => MysticalShop.singleton != null && bag.server.Last("CMD_FETCH_SHOP_LIST") != null, 100));
        Program.RunUntil(() => false, 3);
        return MysticalShop.singleton;
    }

    static MysticalItem Item(MysticalShop shop, int i)
    {
        return shop.grid.transform.GetChild(i).GetComponent<MysticalItem>();
    }

    static void Confirm()
    {
        Program.RunUntil(() => false, 2);
        U3DUtil.FindChildDeep(MenuFactory.dialog, "confirmButton").SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
    }

    const string AttribList = "([\"type\":\"attrib\",\"refresh_time\":1234,\"new_flag\":1,\"item_info\":({"
        + "([\"attrib\":\"money\",\"amount\":10000,\"buy_price\":([\"gem\":5,]),]),"
        + "([\"attrib\":\"sp\",\"amount\":10,\"buy_price\":([\"money\":1000,]),]),}),])";

    [Fact]
    public void TheMysticalShopFetchesItsListsAndBuysAnItem()
    {
        Set("\"money\":5000,\"gem\":0,");
        MysticalShop shop = OpenShop();
        Assert.Equal(new[] { "goods", "attrib" }, bag.server.Received.Where(c => c.Key == "CMD_FETCH_SHOP_LIST").Select(c => c.Value.AsMapping["shop_type"].AsString).ToArray());

        bag.server.Push("msg_notify_shop_list", Lpc(AttribList));
        Assert.True(Program.RunUntil(() => Item(shop, 1).money.text == "[d9d9d9]1000", 100));
        Assert.Equal("10", Item(shop, 1).amountLabel.text);
        Assert.True(Item(shop, 0).newTex.gameObject.activeSelf);
        Assert.False(Item(shop, 2).itemOb.activeSelf);
        Assert.Equal("1/1", shop.pageLabel.text);

        Item(shop, 1).buyBtn.SendMessage("OnClick");
        Confirm();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_BUY_ITEM") != null, 100));
        LPCMapping buy = bag.server.Last("CMD_BUY_ITEM").AsMapping;
        Assert.Equal(1234, buy["refresh_time"].AsInt);
        Assert.Equal("attrib", buy["type"].AsString);
        Assert.Equal(1, buy["index"].AsInt);
    }
}
