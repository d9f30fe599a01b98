using System;
using System.Linq;
using Logic;
using Logic.LPC;
using UnityEngine;
using Xunit;

// Screens that only a level or a menu of the first commit reaches, opened along that path
public class ReachTests : IDisposable
{
    readonly BagTests bag = new BagTests();

    public void Dispose()
    {
        // A dialog a test left open is destroyed before the bag session ends.
        if (MenuFactory.dialog != null) UnityEngine.Object.Destroy(MenuFactory.dialog);
        bag.Dispose();
    }

    static bool Shown(string text)
    {
        // This waits up to 100 frames for the message dialog to show exactly this text.
        return Program.RunUntil(() => MessageM.dialog != null && MessageM.dialog.GetComponent<MessageDialog>().contentOb.text == text, 100);
    }

    // the server puts the player in the demon map (room 1004, a world-map room): the WorldMap level's
    // WorldMapOpenStandalon opens the demon city at the highest floor reached (devil@rid's step)
    DemonCity EnterDemonMap(int step, int cd, string insBonus = "({})")
    {
        bag.SetUser("([\"level\":58,\"ins_bonus\":" + insBonus + ",])");
        // The devil task is keyed by the player's rid. Its step is the highest floor reached, and
        // a nonzero cd makes the floors from the second on wait.
        bag.Push("msg_task_log_update", "([\"devil@" + ME.GetRid() + "\":([\"step\":" + step + ",\"cur_step\":1,\"cd\":" + cd + ",]),])");
        // Both the user and the task must be in place before the room is entered, since the city
        // opens at the step the task holds.
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("level") == 58 && TaskM.GetTaskInfo("devil@" + ME.GetRid()) != null, 100));
        bag.Push("msg_enter_room", "([\"rno\":1004,])");
        // Loading the WorldMap scene can take many frames, so the wait here is longer.
        Assert.True(Program.RunUntil(() => SceneM.CurrScene == "WorldMap" && DemonCity.instance != null && DemonCity.instance.data != null, 300));
        // These extra frames let the city lay out its floor items.
        Program.RunUntil(() => false, 3);
        return DemonCity.instance;
    }

    static DemonCityItem Floor(DemonCity city, int i)
    {
        // allItems is zero-based, so index 0 is the first floor.
        return city.allItems[i].GetComponent<DemonCityItem>();
    }

    [Fact]
    public void TheDemonMapOpensTheDemonCityWhereTheLastFloorReachedIsEntered()
    {
        DemonCity city = EnterDemonMap(2, 0);
        Assert.Equal("Devil1", city.instanceName);
        Assert.Equal(new[] { "[ffc75a]魔城一层", "[ffc75a]魔城二层", "[ffc75a]魔城三层" },
            Enumerable.Range(0, 3).Select(i => Floor(city, i).instanceName.text).ToArray());
        // Step 2 selects index 1, the second floor.
        Assert.Equal(1, city.Selected);
        Assert.StartsWith("魔城二层说明", city.info.scrollText.GetComponentInChildren<UILabel>().text);

        city.info.GetButton(1).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_ENTER_TASK_INSTANCE") != null, 100));
        Assert.Equal("devil", bag.server.Last("CMD_ENTER_TASK_INSTANCE").AsMapping["type"].AsString);
        // The request carries the floor step reached (2), not the zero-based index.
        Assert.Equal(2, bag.server.Last("CMD_ENTER_TASK_INSTANCE").AsMapping["step"].AsInt);
    }

    // the first floors' extras button (devil_instance row 1's function, sublime) opens the growth screen
    [Fact]
    public void TheDemonCitysExtrasButtonOpensTheGrowthScreen()
    {
        DemonCity city = EnterDemonMap(2, 0);
        city.ExtrasBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => PetStore.singleton is PetGrowthUI, 100));
        UnityEngine.Object.Destroy(PetStore.singleton.gameObject);
    }

    [Fact]
    public void AFloorInItsCoolDownAndTheTreasureBeforeAllFloorsArePassedAreRefused()
    {
        // cd 2: the floors from the second on wait
        DemonCity city = EnterDemonMap(2, 2);
        // While the floors wait, the selection falls back to the first floor.
        Assert.Equal(0, city.Selected);
        Floor(city, 1).background.SendMessage("OnClick");
        Assert.True(Shown(L.DemonCityItem_5));
        // A refused floor leaves the selection where it was.
        Assert.Equal(0, city.Selected);

        // The old message is cleared so that the next Shown waits for a new dialog and does not
        // match the previous one.
        MessageM.Clear();
        MessageM.Update();
        city.curTreasure.background.SendMessage("OnClick");
        Assert.True(Shown(string.Format(L.DemonTreasureItem_2, "魔城")));
        // The treasure stays unselected until all floors are passed.
        Assert.False(city.curTreasure.Select);
    }

    [Fact]
    public void AFloorPassedGivesItsBonusAndWithAllThreePassedTheTreasureIsEntered()
    {
        // the floors' normal progress (instance_final_bonus 2-4): the first passed and its bonus not yet taken, the others taken
        DemonCity city = EnterDemonMap(2, 0, "({0,1,3,3,})");
        Assert.Equal(1, city.Selected);
        // The second floor's bonus is already taken, so it has no bonus button.
        Assert.False(city.info.isExsitButton(2));
        Floor(city, 0).background.SendMessage("OnClick");
        Assert.Equal(0, city.Selected);
        city.info.GetButton(2).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_FETCH_INSTANCE_BONUS") != null, 100));
        // The first floor's bonus is fetched by its instance_final_bonus id, 2.
        Assert.Equal(2, bag.server.Last("CMD_FETCH_INSTANCE_BONUS").AsMapping["id"].AsInt);

        Assert.Equal("3/3", city.curTreasure.progress.text);
        city.curTreasure.background.SendMessage("OnClick");
        Assert.True(city.curTreasure.Select);
        // Selecting the treasure clears the floor selection, which becomes -1.
        Assert.Equal(-1, city.Selected);
        city.info.GetButton(1).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_ENTER_TASK_INSTANCE") != null, 100));
        Assert.Equal("treasure", bag.server.Last("CMD_ENTER_TASK_INSTANCE").AsMapping["type"].AsString);
        // The treasure is entered as its own type, at step 1.
        Assert.Equal(1, bag.server.Last("CMD_ENTER_TASK_INSTANCE").AsMapping["step"].AsInt);
    }

    // the right arrow: no further before the next floor group is fought, nor before its mainline instance (森林1) is passed; then it shows that group
    [Fact]
    public void TheRightArrowShowsTheNextFloorsOnlyOnceFoughtAndTheirMainlineInstancePassed()
    {
        DemonCity city = EnterDemonMap(2, 0);
        city.rArraw.SendMessage("OnClick");
        // At step 2 the next group has not been fought, so the arrow is refused.
        Assert.True(Shown(L.DemonCity_2));

        // the fourth floor fought: the city opens on the first group, as the mainline instance is not passed
        MessageM.Clear();
        MessageM.Update();
        bag.Push("msg_task_log_update", "([\"devil@" + ME.GetRid() + "\":([\"step\":4,\"cur_step\":1,\"cd\":0,]),])");
        // The wait is on DemonCityM here because the city is already open and only the task
        // changes.
        Assert.True(Program.RunUntil(() => DemonCityM.MaxStep == 4, 100));
        Assert.Equal("Devil1", city.instanceName);
        city.rArraw.SendMessage("OnClick");
        Assert.True(Shown(string.Format(L.DemonCity_3, "森林1")));
        Assert.Equal("Devil1", city.instanceName);

        bag.SetUser("([\"mainline_cp\":\"森林1\",])");
        // The mainline instance counts as passed once the user's mainline_cp reaches 森林1.
        Assert.True(Program.RunUntil(() => InstanceM.IsInstanceFinished("森林1"), 100));
        city.rArraw.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => city.instanceName == "Devil2", 100));
        // The second group shows on page1, and the left arrow returns to the first group.
        Assert.True(city.page1.activeSelf);
        city.lArraw.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => city.instanceName == "Devil1", 100));
    }

    // the VIP shop of the mystical shop (an NPC menu's "ios_shop" item) of a VIP3 user
    [Fact]
    public void AVipShopItemCountsItsPurchasesDownToSoldOut()
    {
        bag.SetUser("([\"charge_vip\":([\"sum_score\":1000,]),])");
        // A sum_score of 1000 gives VIP rank 3.
        Assert.True(Program.RunUntil(() => VipM.GetUserVipRankLevel() == 3, 100));
        // A menu is put in the dbase as if it had been received, with a single ios_shop item.
        ME.dbase.Set("current_menu/parsed", LPCRestoreString.RestoreFromString("([\"content\":\"\",\"tip\":\"\",\"items\":({([\"name\":\"shop\",\"type\":\"menu\",\"type_ex\":\"ios_shop\",]),}),])"));
        Assert.True(MenuFactory.ShowMenu());
        Assert.True(Program.RunUntil(() => Dialog.items.Count > 0, 20));
        Dialog.items[0].SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => MysticalShop.singleton != null, 100));
        Program.RunUntil(() => false, 3);
        MysticalShop shop = MysticalShop.singleton;
        shop.vipBtn.SendMessage("OnClick");
        Func<int, MysticalItem> item = i => shop.grid.transform.GetChild(i).GetComponent<MysticalItem>();
        // The VIP page counts as loaded once the first item shows its price.
        Assert.True(Program.RunUntil(() => item(0).money.text == "[ffc75a]10", 100));
        Assert.Equal("vipShop", shop.shopType);
        // The first item has a limit of 2 purchases, and the second is unlimited.
        Assert.EndsWith("2", item(0).amountLabel.text);
        Assert.EndsWith("∞", item(1).amountLabel.text);

        // the server counts one bought, then the second: the page follows, and the limit of 2 is reached
        bag.SetUser("([\"vip_shop_num\":<01>,])");
        Assert.True(Program.RunUntil(() => item(0).amountLabel.text.EndsWith("1"), 100));
        bag.SetUser("([\"vip_shop_num\":<02>,])");
        Assert.True(Program.RunUntil(() => !item(0).buyBtn.gameObject.activeSelf, 100));
        // A sold-out item hides its buy button and clears its count, while the unlimited item
        // stays buyable.
        Assert.Equal(string.Empty, item(0).amountLabel.text);
        Assert.True(item(1).buyBtn.gameObject.activeSelf);
    }

    // the system menu's resolution button (as MenuTests opens the menu): a size chosen and confirmed is set; a phone is not offered it
    [Fact]
    public void TheResolutionChosenInTheSystemMenuIsSetButNotOnAPhone()
    {
        Func<SystemMenu> open = () =>
        {
            SystemMenu m = null;
            // Each call loads and instantiates a new system menu from its prefab.
            ResourceCtr.DownLoad("prefabs/system/SystemMenu", prefab => { m = GameObjectLoader.Instantiate(prefab as GameObject, null).GetComponent<SystemMenu>(); });
            Assert.True(Program.RunUntil(() => m != null, 100));
            Program.RunUntil(() => false, 2);
            return m;
        };
        // The test starts from 960x640 windowed so that DPI_960 is the size marked first.
        Screen.SetResolution(960, 640, false);
        open().DPISettingsBtn.SendMessage("OnClick");
        ResolutionSettings settings = null;
        Assert.True(Program.RunUntil(() => (settings = UnityEngine.Object.FindObjectOfType<ResolutionSettings>()) != null, 100));
        Program.RunUntil(() => false, 2);
        Func<CButton, bool> marked = b => b.transform.Find("SelectPoint").gameObject.activeSelf;
        Assert.True(marked(settings.DPI_960)); // the size now in use is marked, then the one chosen instead
        settings.DPI_1440.SendMessage("OnClick");
        Assert.True(marked(settings.DPI_1440) && !marked(settings.DPI_960));
        settings.confirmBtn.SendMessage("OnClick");
        Assert.Equal(new[] { 1440, 960 }, new[] { Screen.width, Screen.height });
        // Confirming a size keeps the window mode; it does not switch to full screen.
        Assert.False(Screen.fullScreen);
        Program.RunUntil(() => false, 2);

        // On Android the resolution screen is not opened, and a message is shown instead.
        Application.platform = RuntimePlatform.Android;
        try
        {
            SystemMenu menu = open();
            menu.DPISettingsBtn.SendMessage("OnClick");
            Assert.True(Shown(L.SystemMenu_1));
            Program.RunUntil(() => false, 3);
            Assert.Null(UnityEngine.Object.FindObjectOfType<ResolutionSettings>());
            UnityEngine.Object.Destroy(menu.gameObject);
        }
        finally
        {
            // The platform and size are restored even if an assert fails, because later tests rely
            // on them.
            Application.platform = RuntimePlatform.LinuxPlayer;
            Screen.SetResolution(960, 640, false);
        }
    }
}
