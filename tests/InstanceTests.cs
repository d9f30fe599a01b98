using System;
using System.Linq;
using Logic;
using Logic.LPC;
using UnityEngine;
using Xunit;

// A chapter's instances (the Forest chapter of instance.txt), opened as the world map opens them
public class InstanceTests : IDisposable
{
    /// <summary>
    /// Each test gets its own bag fixture, disposed with the test.
    /// </summary>
    readonly BagTests bag = new BagTests();

    public void Dispose() { bag.Dispose(); }

    InstancePanel_Item Item(int i)
    {
        // The panel names each item's object by its index.
        return InstancePanel2.instance.itemParent.transform.FindChild(i.ToString()).GetComponent<InstancePanel_Item>();
    }

    // the chapter chosen on the world map's main line (the map opened if it is not up yet)
    internal static void ChooseOnTheWorldMap(string chapter)
    {
        if (WorldMapControl.singleton == null)
            WorldMapControl.Show();
        // Waits for the map whether it was just shown or already up.
        Assert.True(Program.RunUntil(() => WorldMapControl.singleton != null, 100));
        Program.RunUntil(() => false, 2);
        // The main line's page is shown first, so its entries become active.
        WorldMapControl.singleton.btnMain.SendMessage("OnClick");
        // Inactive children are included, since the chapter's entry can still be inactive when it
        // is looked up.
        WorldMapItem entry = WorldMapControl.singleton.NodeMainLineParent.GetComponentsInChildren<WorldMapItem>(true).Single(i => i.instanceName == chapter);
        Assert.True(Program.RunUntil(() => entry.gameObject.activeSelf, 100));
        entry.SendMessage("OnClick");
    }

    [Fact]
    public void AnOpenInstanceIsEnteredWithVigorAndALockedOneIsNot()
    {
        // the first instance done, so the second is open and the third still locked
        bag.SetUser("([\"mainline_cp\":\"森林1\",\"vigor\":3,])");
        // Three vigor is too little to enter: the first press below sends nothing.
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("vigor") == 3, 100));
        ChooseOnTheWorldMap("Forest");
        Assert.True(Program.RunUntil(() => InstancePanel2.instance != null && InstancePanel2.instance.Selected >= 0, 100));
        Program.RunUntil(() => false, 2);
        // The panel selects the last open room: room 1, since the second is open and the third
        // locked.
        Assert.Equal(1, InstancePanel2.instance.Selected);
        Assert.False(Item(2).data.EnterEnable);
        Assert.Equal("monstericon_2", Item(1).icon.mainTexture.name); // the instance's icon, as its row gives it

        // the locked one is not selected: the last open one stays
        Item(2).background.SendMessage("OnClick");
        // Read at once: a locked room's click leaves the selection unchanged, with nothing to wait
        // for.
        Assert.Equal(1, InstancePanel2.instance.Selected);

        ScrollInfoPanel info = InstancePanel2.instance.info;
        info.GetButton(1).SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        Assert.Null(bag.server.Last("CMD_ENTER_INSTANCE"));

        bag.SetUser("([\"vigor\":10,])");
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("vigor") == 10, 100));
        // the vigor there, but the bag full: refused with its message
        bag.SetUser("([\"container_size\":([\"1\":1,\"2\":5,]),])");
        bag.Give("gem-1", 1003, GameUtil.MakePos(1, 0), 1);
        Assert.True(Program.RunUntil(() => ME.IsBaggageFull, 100));
        // Cleared and updated, so that the dialog read below is the one this press shows.
        MessageM.Clear();
        MessageM.Update();
        info.GetButton(1).SendMessage("OnClick");
        // Read with no wait: the refusal is shown during the click itself.
        Assert.Equal(L.InstancePanel_Item_63, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);
        Assert.Null(bag.server.Last("CMD_ENTER_INSTANCE"));

        // room in the bag: entered; the guide's step 390 (enter the main line) moves on to 400
        bag.SetUser("([\"container_size\":([\"1\":2,\"2\":5,]),])");
        Assert.True(Program.RunUntil(() => !ME.IsBaggageFull, 100));
        // The guide is put at step 390, so the entry can be seen to move it on.
        bag.SetStep(390);
        info.GetButton(1).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_ENTER_INSTANCE") != null, 100));
        Assert.Equal("森林2", bag.server.Last("CMD_ENTER_INSTANCE").AsMapping["name"].AsString);
        Assert.True(Program.RunUntil(() => bag.LastState() == 400, 100));
    }

    // the elite chapter (森林精英), from the world map's elite page: an instance opens once the one before is passed
    // (elite_chapter counts them); three fights a day, past them refused without VIP 3, else paid for with gems
    [Fact]
    public void AnEliteInstanceOpensAfterThePreviousAndIsFoughtThriceADayThenOnlyByAVip3ForGems()
    {
        // The day's three elite fights already used and no gems; only the first elite room is
        // passed (count 0).
        bag.SetUser("([\"elite_chapter\":([\"森林精英\":0,]),\"elite_fight_times\":3,\"vigor\":10,\"gem\":0,])");
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("elite_fight_times") == 3, 100));
        if (WorldMapControl.singleton == null)
            WorldMapControl.Show();
        Assert.True(Program.RunUntil(() => WorldMapControl.singleton != null, 100));
        Program.RunUntil(() => false, 2);
        // The elite button shows on the world map.
        Assert.True(WorldMapControl.singleton.btnEtile.gameObject.activeSelf);
        WorldMapControl.singleton.btnEtile.SendMessage("OnClick");
        WorldMapItem entry = WorldMapControl.singleton.NodeEliteParent.GetComponentsInChildren<WorldMapItem>(true).Single(i => i.instanceName == "ForestElite");
        // Checked in the hierarchy, since the elite page's parent is shown only after the button's
        // press.
        Assert.True(Program.RunUntil(() => entry.gameObject.activeInHierarchy, 100));
        entry.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => InstancePanel2.instance != null && InstancePanel2.instance.Selected >= 0, 100));
        Program.RunUntil(() => false, 2);
        Assert.Equal(InstanceM.InstanceType.Elite, InstancePanel2.instance.instanceType);
        Assert.Equal(0, InstancePanel2.instance.Selected);
        // neither the normal chapters' treasure option nor the festival chapters' shop button
        Assert.False(InstancePanel2.instance.treasureOpt.gameObject.activeSelf);
        Assert.False(InstancePanel2.instance.exchangeBtn.gameObject.activeSelf);
        // The second room stays locked until elite_chapter counts one passed.
        Assert.False(Item(1).data.EnterEnable);
        bag.SetUser("([\"elite_chapter\":([\"森林精英\":1,]),])");
        Assert.True(Program.RunUntil(() => Item(1).data.EnterEnable, 100));
        Item(1).background.SendMessage("OnClick");
        Assert.Equal(1, InstancePanel2.instance.Selected);

        ScrollInfoPanel info = InstancePanel2.instance.info;
        // Cleared, so that the assert reads the dialog this press shows.
        MessageM.dialog = null;
        info.GetButton(1).SendMessage("OnClick");
        // Without VIP 3, the fight past the day's three is refused with this message.
        Assert.Equal(L.InstancePanel_Item_46, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);

        // Press enter, then confirm the offer to fight for gems.
        Action ask = () =>
        {
            info.GetButton(1).SendMessage("OnClick");
            bag.Confirm();
        };
        bag.SetUser("([\"charge_vip\":([\"sum_score\":1000,]),])");
        // A charge score of 1000 gives VIP rank 3.
        Assert.True(Program.RunUntil(() => VipM.GetUserVipRankLevel() == 3, 100));
        ask();
        // With no gems, the recharge offer (MenuFactory_1) comes up and nothing is sent.
        Assert.True(Program.RunUntil(() => ME.dbase.Query("current_menu/parsed/tip").AsString == L.MenuFactory_1, 100));
        // Closed, so the next ask opens its own menu.
        MenuFactory.HideMenu();
        Assert.Null(bag.server.Last("CMD_ENTER_INSTANCE"));

        // Exactly the fourth challenge's cost in gems is enough.
        bag.SetUser("([\"gem\":" + COST.ELITE_CHALLENGE_4 + ",])");
        Assert.True(Program.RunUntil(() => ME.user.QueryGem() == COST.ELITE_CHALLENGE_4, 100));
        ask();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_ENTER_INSTANCE") != null, 100));
        // The second elite room is sent under its own name.
        Assert.Equal("精英2", bag.server.Last("CMD_ENTER_INSTANCE").AsMapping["name"].AsString);

        // the VIP 3's one fight more used too (four fought): refused, nothing offered
        bag.SetUser("([\"elite_fight_times\":4,])");
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("elite_fight_times") == 4, 100));
        MessageM.Clear();
        MessageM.Update();
        info.GetButton(1).SendMessage("OnClick");
        Assert.Equal(L.InstancePanel_Item_49, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);
        // Only the paid entry was ever sent.
        Assert.Single(bag.server.Received, c => c.Key == "CMD_ENTER_INSTANCE");
    }
}

// Mop-up and the raffle after it, the instance shop, weekend boxes, moving in an instance, an abyss task instance
public class InstanceJobTests : IDisposable
{
    readonly BagTests bag = new BagTests();

    // the shop's goods, kept from an earlier test's server, go as in a new process
    public void Dispose()
    {
        // The shop's goods list is static: cleared so that the next test's shop asks the server
        // again.
        ShopM.SetInsShopList(null);
        // Festival state is static as well, set by the festival notice in a test.
        ActivityM.festivalActivityEndTime = 0;
        ActivityM.curFestivalType = ActivityM.FestivalType.None;
        bag.Dispose();
    }

    ScrollInfoPanel OpenForest(int select)
    {
        // Opens the Forest chapter from the world map, then selects the given room.
        InstanceTests.ChooseOnTheWorldMap("Forest");
        Assert.True(Program.RunUntil(() => InstancePanel2.instance != null && InstancePanel2.instance.Selected >= 0, 100));
        Program.RunUntil(() => false, 2);
        // Selects the room by a click on its item; its object is named by its index.
        InstancePanel2.instance.itemParent.transform.FindChild(select.ToString()).GetComponent<InstancePanel_Item>().background.SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        return InstancePanel2.instance.info;
    }

    [Fact]
    public void APassedInstancesBonusIsFetchedByItsButtonWhichGoesOnceTaken()
    {
        // 森林1 passed, its bonus not yet taken (ins_bonus bit 1 without bit 2)
        bag.SetUser("([\"mainline_cp\":\"森林1\",\"ins_bonus\":({1,}),])");
        Assert.True(Program.RunUntil(() => ME.user.Query("ins_bonus") != null, 100));
        ScrollInfoPanel info = OpenForest(0);
        // Press returns whether the info panel has a button with that icon name; true means it was
        // found and pressed.
        Assert.True(bag.Press(info, "bonus1"));
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_FETCH_INSTANCE_BONUS") != null, 100));
        Assert.Equal(1, bag.server.Last("CMD_FETCH_INSTANCE_BONUS").AsMapping["id"].AsInt);

        // the server marks it taken (bit 2): the panel offers it no more, nor after the instance is chosen again
        bag.SetUser("([\"ins_bonus\":({3,}),])");
        // 3 has both bit 1 (passed) and bit 2 (taken).
        Assert.True(Program.RunUntil(() => ME.user.Query<LPCValue>("ins_bonus").AsArray[0].AsInt == 3, 100));
        Program.RunUntil(() => false, 2);
        Assert.False(bag.Press(info, "bonus1"));
        // The room is chosen again, so the panel rebuilds its buttons from the new bits.
        InstancePanel2.instance.itemParent.transform.FindChild("0").GetComponent<InstancePanel_Item>().background.SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        Assert.False(bag.Press(info, "bonus1"));
    }

    // the chapter's progress: with all three rounds of the forest passed, its pass offers the chapter's bonus until it is taken
    [Fact]
    public void AChapterWhoseRoundsAreAllPassedOffersItsBonus()
    {
        bag.SetUser("([\"mainline_cp\":\"森林2\",\"ins_bonus\":({1,0,0,0,1,}),])");
        Assert.True(Program.RunUntil(() => ME.user.Query("ins_bonus") != null, 100));
        ScrollInfoPanel info = OpenForest(0);
        InstancePass pass = InstancePanel2.instance.GetComponentInChildren<InstancePass>();
        // With the main line at 森林2, two of the chapter's three rounds count as passed.
        Assert.Equal("2/3", pass.progress.text);
        pass.SendMessage("OnClick");
        // With the chapter unfinished, the pass shows no bonus button.
        Assert.False(bag.Press(info, "btBonus"));

        bag.SetUser("([\"mainline_cp\":\"森林3\",\"ins_bonus\":({1,0,0,0,1,1,}),])");
        Assert.True(Program.RunUntil(() => pass.progress.text == "3/3", 100));
        pass.SendMessage("OnClick");
        // The pass's text names the step (InstancePanel2Opt_4) that the bonus is sent for.
        Assert.Contains("InstancePanel2Opt_4", info.scrollText.GetComponentInChildren<UILabel>().text);
        Assert.True(bag.Press(info, "btBonus"));
        Program.RunUntil(() => false, 3);
        // Sent once, for the single press.
        Assert.Single(bag.server.Received, c => c.Key == "CMD_FETCH_INSTANCE_GROUP_BONUS");
        Assert.Equal("Forest", bag.server.Last("CMD_FETCH_INSTANCE_GROUP_BONUS").AsMapping["group"].AsString);
        Assert.Equal("InstancePanel2Opt_4", bag.server.Last("CMD_FETCH_INSTANCE_GROUP_BONUS").AsMapping["step"].AsString);

        // the server marks it taken: the pass's refresh and a later press offer it no more
        bag.SetUser("([\"ins_group_bonus\":([\"Forest\":([\"InstancePanel2Opt_4\":1,]),]),])");
        Assert.True(Program.RunUntil(() => ME.user.Query("ins_group_bonus/Forest/InstancePanel2Opt_4") != null, 100));
        // Enough frames for the pass's own refresh to pick up the taken mark.
        Program.RunUntil(() => false, 80);
        Assert.False(bag.Press(info, "btBonus"));
        pass.SendMessage("OnClick");
        Assert.False(bag.Press(info, "btBonus"));
        // Still the one send: neither later press sent again.
        Assert.Single(bag.server.Received, c => c.Key == "CMD_FETCH_INSTANCE_GROUP_BONUS");
    }

    [Fact]
    public void APassedInstanceIsMoppedUpForItsCostWithRoomInTheBag()
    {
        // 森林1 passed (ins_bonus bit 1): mop-up costs 100 money, three a day
        bag.SetUser("([\"mainline_cp\":\"森林1\",\"ins_bonus\":({1,}),\"vigor\":10,\"money\":50,])");
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("money") == 50, 100));
        ScrollInfoPanel info = OpenForest(0);
        Assert.Equal(0, InstancePanel2.instance.Selected);
        // Button 2 is the mop-up button.
        Assert.True(info.isExsitButton(2));

        // the day's three mop-ups counted by the server: no more until the count is reset
        Assert.False(GrayCtr.IsGray(info.GetButton(2)));
        // The server keeps the day's mop-ups under the chapter and room index; 3 grays the button.
        bag.SetUser("([\"ins_mop_up\":([\"Forest_0\":3,]),])");
        Assert.True(Program.RunUntil(() => GrayCtr.IsGray(info.GetButton(2)), 100));
        bag.SetUser("([\"ins_mop_up\":([\"Forest_0\":0,]),])");
        Assert.True(Program.RunUntil(() => !GrayCtr.IsGray(info.GetButton(2)), 100));

        // too little money: the money exchange is offered, nothing sent
        info.GetButton(2).SendMessage("OnClick");
        // Fifty money against a cost of 100 brings the exchange, not the command.
        Program.RunUntil(() => false, 2);
        Assert.Null(bag.server.Last("CMD_INSTANCE_MOP_UP"));

        // just the money, but the bag full: refused with its message
        bag.SetUser("([\"money\":100,\"container_size\":([\"1\":1,]),])");
        bag.Give("gem-1", 1003, GameUtil.MakePos(1, 0), 1);
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("money") == 100 && ME.IsBaggageFull, 100));
        MessageM.Clear();
        MessageM.Update();
        info.GetButton(2).SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        // The full bag's refusal (InstancePanel_Item_68).
        Assert.Equal(L.InstancePanel_Item_68, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);
        Assert.Null(bag.server.Last("CMD_INSTANCE_MOP_UP"));

        bag.SetUser("([\"container_size\":([\"1\":2,]),])");
        Assert.True(Program.RunUntil(() => !ME.IsBaggageFull, 100));
        // the panel's mask that holds it while the mop-up runs comes up only with it
        Assert.False(InstancePanel2.instance.forbidden_panel.activeSelf);
        info.GetButton(2).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_INSTANCE_MOP_UP") != null, 100));
        // The mask comes up with the command, so the panel cannot be used while the mop-up runs.
        Assert.True(InstancePanel2.instance.forbidden_panel.activeSelf);
        Assert.Equal("森林1", bag.server.Last("CMD_INSTANCE_MOP_UP").AsMapping["name"].AsString);

        // the server's answer: the lottery status and the raffle list with the mop-up's bonus; the lottery check opens the raffle
        InstanceRaffleUI raffle = OpenRaffle();
        Assert.True(raffle.mopReward.activeSelf);
        // The mop-up bonus entries of GambleList, 1200 money and 300 exp, in their order.
        Assert.Equal(new[] { "[ffc75a]1200", "[ffc75a]300" }, raffle.bonus.grid.GetComponentsInChildren<InstanceMopBonusContent>().Select(c => c.label.text).ToArray());

        // mopped up again from the raffle's own button: too little vigor alerts, too little money offers the exchange, a full bag is refused
        GameObject again = raffle.GetComponentInChildren<ScrollInfoPanel>().GetButton(1);
        // All three shortfalls are set at once: each press below clears one, showing the order of
        // the checks (vigor, then money, then the bag).
        bag.SetUser("([\"vigor\":1,\"money\":50,\"container_size\":([\"1\":1,]),])");
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("vigor") == 1 && ME.IsBaggageFull, 100));
        again.SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        Assert.Equal("[d9d9d9]" + L.InstancePanel_Item_34 + "[b6ff83]" + L.InstancePanel_Item_35, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);
        bag.SetUser("([\"vigor\":10,])");
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("vigor") == 10, 100));
        again.SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        // The money exchange comes up as a menu tip.
        Assert.Equal(L.InstancePanel_Item_36, ME.dbase.Query("current_menu/parsed/tip").AsString);
        bag.SetUser("([\"money\":100,])");
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("money") == 100, 100));
        MessageM.Clear();
        MessageM.Update();
        again.SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        Assert.Equal(L.InstancePanel_Item_68, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);
        // None of the refused presses sent a mop-up.
        Assert.Single(bag.server.Received, c => c.Key == "CMD_INSTANCE_MOP_UP");

        // room in the bag: nothing drawn yet, so it asks first; confirmed, the raffle is finished and the instance mopped up
        bag.SetUser("([\"container_size\":([\"1\":2,]),])");
        Assert.True(Program.RunUntil(() => !ME.IsBaggageFull, 100));
        again.SendMessage("OnClick");
        // Asked first, since no prize of this raffle was drawn yet.
        Assert.Equal(L.InstanceRaffleUI_19, ME.dbase.Query("current_menu/parsed/content").AsString);
        bag.Confirm();
        // The second mop-up is sent after the raffle's finish.
        Assert.True(Program.RunUntil(() => bag.server.Received.Count(c => c.Key == "CMD_INSTANCE_MOP_UP") == 2, 100));
        Assert.NotNull(bag.server.Last("CMD_GAMBLE_FINISH"));
        Assert.Equal("森林1", bag.server.Last("CMD_INSTANCE_MOP_UP").AsMapping["name"].AsString);
    }

    [Fact]
    public void AFestivalInstancePassedIsMoppedUpAsAnActivityInstanceUntilItsFreeFightsAreUsed()
    {
        // the national day's instances run (past its last three days, the jigsaw's), the first one passed (ac_ins_cp 1)
        int now = Communicate.ServerTime;
        // Started a minute ago and ending four days on (4 * 24 * 3600 = 345600 seconds), so it is
        // not yet in its last three days.
        bag.Push("msg_notify_activity_time", "([\"task_name\":\"national_day@common_instance\",\"start_time\":" + (now - 60) + ",\"end_time\":" + (now + 4 * 24 * 3600) + ",])");
        bag.SetUser("([\"level\":45,\"ac_ins_cp\":1,\"vigor\":10,])");
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("ac_ins_cp") == 1 && InstanceM.isFestivalActivity(), 100));
        // Opened as a festival activity chapter, which decides the mop-up command.
        InstancePanel2.Show("Forest", InstanceM.InstanceType.FestivalActivity);
        Assert.True(Program.RunUntil(() => InstancePanel2.instance != null && InstancePanel2.instance.info != null, 100));
        Program.RunUntil(() => false, 2);
        InstancePanel2.instance.itemParent.transform.FindChild("0").GetComponent<InstancePanel_Item>().background.SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        InstancePanel2.instance.info.GetButton(2).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_ACTIVITY_INSTANCE_MOP_UP") != null, 100));
        Assert.Equal("森林1", bag.server.Last("CMD_ACTIVITY_INSTANCE_MOP_UP").AsMapping["name"].AsString);
        // An activity instance never sends the normal mop-up command.
        Assert.Null(bag.server.Last("CMD_INSTANCE_MOP_UP"));

        // mopped up again from the raffle after it (for the instance's own cost): an activity instance's mop-up too
        bag.SetUser("([\"money\":100,])");
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("money") == 100, 100));
        OpenRaffle().GetComponentInChildren<ScrollInfoPanel>().GetButton(1).SendMessage("OnClick");
        // Confirms the raffle's own question, since nothing was drawn.
        bag.Confirm();
        Assert.True(Program.RunUntil(() => bag.server.Received.Count(c => c.Key == "CMD_ACTIVITY_INSTANCE_MOP_UP") == 2, 100));
        Assert.Null(bag.server.Last("CMD_INSTANCE_MOP_UP"));

        // the instance's own mop-ups used up, the raffle's mop-up stands on the day's activity mop-ups: thirty at most
        foreach (int used in new[] { 30, 29 })
        {
            // The instance's own count set to 3 makes the raffle's mop-up rest on the day's
            // activity count.
            bag.SetUser("([\"ins_mop_up\":([\"森林1\":3,]),\"activity_ins_mop_up\":" + used + ",])");
            Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("activity_ins_mop_up") == used, 100));
            // The raffle is destroyed, so that OpenRaffle builds a new one, which reads the new
            // counts.
            UnityEngine.Object.Destroy(FullScreenHardPoint.instance.transform.Find("InstanceRaffle").gameObject);
            Assert.True(Program.RunUntil(() => InstanceRaffleUI.instance == null, 100));
            // Grayed only at 30; at 29 one is left.
            Assert.Equal(used == 30, GrayCtr.IsGray(OpenRaffle().GetComponentInChildren<ScrollInfoPanel>().GetButton(1)));
        }

        // the day's free festival fights used up (by its sort, 0): neither a mop-up nor an entry
        bag.SetUser("([\"ac_ins_fight_times\":([0:" + InstanceM.FEST_FIGHT_FREE_TIMES + ",]),])");
        Assert.True(Program.RunUntil(() => ME.user.Query("ac_ins_fight_times") != null, 100));
        Program.RunUntil(() => false, 2);
        // Button 2 (mop-up) and button 1 (enter), each refused with the same message.
        foreach (int button in new[] { 2, 1 })
        {
            MessageM.Clear();
            MessageM.Update();
            InstancePanel2.instance.info.GetButton(button).SendMessage("OnClick");
            Program.RunUntil(() => false, 2);
            Assert.Equal(L.InstancePanel_Item_46, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);
        }
        // Only the two earlier mop-ups were sent.
        Assert.Equal(2, bag.server.Received.Count(c => c.Key == "CMD_ACTIVITY_INSTANCE_MOP_UP"));
        Assert.Null(bag.server.Last("CMD_ENTER_INSTANCE"));
    }

    /// <summary>
    /// Ten prizes (index 2 is 30 money, index 5 is 60 exp), four draw costs (the first free, then
    /// 100 money, 200 money, then 10 gems), and the mop-up's two bonus entries.
    /// </summary>
    internal const string GambleList = "([\"bonus_info\":({([\"attrib\":\"money\",\"amount\":10,]),([\"attrib\":\"money\",\"amount\":20,]),([\"attrib\":\"money\",\"amount\":30,]),([\"attrib\":\"money\",\"amount\":40,]),([\"attrib\":\"money\",\"amount\":50,]),"
        + "([\"attrib\":\"exp\",\"amount\":60,]),([\"attrib\":\"exp\",\"amount\":70,]),([\"attrib\":\"exp\",\"amount\":80,]),([\"attrib\":\"exp\",\"amount\":90,]),([\"attrib\":\"exp\",\"amount\":100,]),}),"
        + "\"cost_info\":({([\"money\":0,]),([\"money\":100,]),([\"money\":200,]),([\"gem\":10,]),}),"
        + "\"mop_bonus\":({([\"bonus_type\":\"money\",\"amount\":1200,]),([\"bonus_type\":\"exp\",\"amount\":300,]),}),])";

    InstanceRaffleUI OpenRaffle()
    {
        // The lottery status brings up the raffle, and the pushed list fills it.
        bag.SetUser("([\"status\":([\"LOTTERY\":1,]),])");
        bag.server.Push("msg_gamble_list", LPCRestoreString.RestoreFromString(GambleList));
        // Up to 1500 frames, since the raffle screen waits on more than one message.
        Assert.True(Program.RunUntil(() => InstanceRaffleUI.instance != null, 1500));
        Program.RunUntil(() => false, 3);
        return InstanceRaffleUI.instance;
    }

    // the festival instances' shop, as the instance panel's exchange button opens it, with the goods the server lists
    InstanceShopItem[] OpenShop(string goods)
    {
        InstancePanel2.Show("Forest", InstanceM.InstanceType.FestivalActivity);
        Assert.True(Program.RunUntil(() => InstancePanel2.instance != null, 100));
        Program.RunUntil(() => false, 2);
        InstancePanel2.instance.exchangeBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => InstanceShop.singleton != null && InstanceShop.singleton.infoPanel != null, 100));
        // The shop asks the server for its goods; the list is pushed only after that.
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_GET_EXCHANGE_LIST") != null, 100));
        bag.server.Push("MSG_NOTIFY_EXCHANGE_LIST", LPCRestoreString.RestoreFromString("([\"exchange_list\":({" + goods + "}),])"));
        // Each id ends with a comma, so "1,2," splits into three pieces, the last one empty: 2
        // goods.
        int count = goods.Split(',').Length - 1;
        // Waits until one item shows for each of the goods.
        Assert.True(Program.RunUntil(() => InstanceShop.singleton.grid.GetComponentsInChildren<InstanceShopItem>().Length == count, 100));
        Program.RunUntil(() => false, 2);
        return InstanceShop.singleton.grid.GetComponentsInChildren<InstanceShopItem>();
    }

    [Fact]
    public void APetIsExchangedOnlyWithRoomOnThePetPage()
    {
        bag.SetUser("([\"ac_ins_chip\":30,])");
        for (int i = 0; i < 4; i++)
            bag.Give("shop-pet-" + i, 6001, GameUtil.MakePos(2, i), 1);
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("ac_ins_chip") == 30 && ME.user.baggage.GetPageCarry(2).Count == 4, 100));
        InstanceShopItem item = OpenShop("2,")[0];

        // a fifth place is free: the exchange is offered
        item.exchangeBtn.SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        BoolDialog offer = UnityEngine.Object.FindObjectOfType<BoolDialog>();
        Assert.NotNull(offer);
        // Cancelled, so that no exchange is sent and the page can be filled next.
        U3DUtil.FindChildDeep(offer.gameObject, "cancelButton").SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => UnityEngine.Object.FindObjectOfType<BoolDialog>() == null, 100));

        // the page full: nothing is offered
        bag.Give("shop-pet-4", 6001, GameUtil.MakePos(2, 4), 1);
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(2).Count == 5, 100));
        item.exchangeBtn.SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        // With the page full, the press shows no dialog at all.
        Assert.Null(UnityEngine.Object.FindObjectOfType<BoolDialog>());
    }

    [Fact]
    public void TheInstanceShopListsItsGoodsAndExchangesOneForChipsUntilNoneIsLeft()
    {
        bag.SetUser("([\"ac_ins_chip\":30,])");
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("ac_ins_chip") == 30, 100));
        InstanceShopItem item = OpenShop("1,")[0];
        // The exchange's cost, 10 chips, in the label's color markup.
        Assert.Equal("[d9d9d9]10", item.money.text);
        // The exchanges left today.
        Assert.Equal("1", item.amountLabel.text);

        // one left: confirmed, exchanged for ten chips
        item.exchangeBtn.SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        U3DUtil.FindChildDeep(UnityEngine.Object.FindObjectOfType<BoolDialog>().gameObject, "confirmButton").SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_EXECUTE_EXCHANGE") != null, 100));
        LPCMapping cmd = bag.server.Last("CMD_EXECUTE_EXCHANGE").AsMapping;
        Assert.Equal(1, cmd["id"].AsInt);
        Assert.Equal(1, cmd["count"].AsInt);
        // Thirty chips cover the cost: no gems used.
        Assert.Equal(0, cmd["use_gem"].AsInt);

        // four chips of the ten: the six short are bought at the row's rate (five gems each), too few gems offer the recharge
        bag.SetUser("([\"ac_ins_chip\":4,\"gem\":29,])");
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("ac_ins_chip") == 4 && ME.user.QueryGem() == 29, 100));
        // The first confirm is the exchange's own; the second is the tip naming the 6 chips and
        // their 30 gems.
        Action exchange = () =>
        {
            item.exchangeBtn.SendMessage("OnClick");
            bag.Confirm();
            Assert.Equal(string.Format(L.InstanceShopItem_2, 6, 30, ActivityM.GetFestChipName()), ME.dbase.Query("current_menu/parsed/tip").AsString);
            bag.Confirm();
        };
        exchange();
        // With too few gems, the recharge offer comes up instead of the command.
        Assert.True(Program.RunUntil(() => ME.dbase.Query("current_menu/parsed/tip").AsString == L.MenuFactory_1, 100));
        // Closed, so the next try opens its own menu.
        MenuFactory.HideMenu();
        bag.SetUser("([\"gem\":30,])");
        Assert.True(Program.RunUntil(() => ME.user.QueryGem() == 30, 100));
        exchange();
        Assert.True(Program.RunUntil(() => bag.server.Received.Count(c => c.Key == "CMD_EXECUTE_EXCHANGE") == 2, 100));
        // Sent with use_gem set, to buy the missing chips.
        Assert.Equal(1, bag.server.Last("CMD_EXECUTE_EXCHANGE").AsMapping["use_gem"].AsInt);

        // the day's one exchanged: none left, refused
        bag.SetUser("([\"exchange_limit\":([\"\":([1:1,]),]),])");
        Assert.True(Program.RunUntil(() => item.remaindNum == 0, 100));
        // The count of sent commands before the press; the refusal adds none.
        int sent = bag.server.Received.Count;
        item.exchangeBtn.SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        Assert.Equal(sent, bag.server.Received.Count);
    }


    // a pet among the goods (exchange 2 gives pet 11): the shop's info button shows the pet; the goods the server
    // tells new (MSG_NOTIFY_NEW_EXCHANGE_ITEMS) are marked until the shop is closed
    [Fact]
    public void ThePetOfAnInstanceShopsGoodsIsShownAndTheGoodsStayForTheShopOpenedAgain()
    {
        // Pushed before the shop opens, so the goods are marked new when it lists them.
        bag.Push("MSG_NOTIFY_NEW_EXCHANGE_ITEMS", "([\"items\":({2,}),])");
        InstanceShopItem[] items = OpenShop("1,2,");
        Assert.True(items.Single(i => i.id == 2).newFlag.activeSelf);
        Assert.False(items.Single(i => i.id == 1).newFlag.activeSelf);
        ScrollInfoPanel info = InstanceShop.singleton.infoPanel;
        items.Single(i => i.id == 1).SendMessage("OnClick");
        // Goods 1 gives no pet: the view button is gray.
        Assert.True(GrayCtr.IsGray(info.GetButton(2)));
        items.Single(i => i.id == 2).SendMessage("OnClick");
        Assert.False(GrayCtr.IsGray(info.GetButton(2)));

        info.GetButton(2).SendMessage("OnClick");
        PetActivityPet pets = null;
        // Up to 200 frames for the pet screen to load and list its one pet.
        Assert.True(Program.RunUntil(() => (pets = UnityEngine.Object.FindObjectOfType<PetActivityPet>()) != null && pets.pets.Count == 1, 200));
        Assert.Equal(11, pets.pets[0].PetID);
        // the first pet chosen as the screen opens: drawn, with no lineage slots for a pet without one
        Assert.False(pets.lineageSlot.gameObject.activeSelf);
        // The item view is destroyed first, so that button 0 closes the shop itself.
        UnityEngine.Object.Destroy(UnityEngine.Object.FindObjectOfType<InstanceShopItemView>().gameObject);
        info.GetButton(0).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => InstanceShop.singleton == null, 10));

        // opened again, the shop shows the goods the server gave without asking for them again
        InstancePanel2.instance.exchangeBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => InstanceShop.singleton != null && InstanceShop.singleton.grid.GetComponentsInChildren<InstanceShopItem>().Length == 2, 100));
        // Only the first opening asked for the list.
        Assert.Single(bag.server.Received, c => c.Key == "CMD_GET_EXCHANGE_LIST");
        // The new marks went with the closed shop.
        Assert.DoesNotContain(InstanceShop.singleton.grid.GetComponentsInChildren<InstanceShopItem>(), i => i.newFlag.activeSelf);
    }
    [Fact]
    public void TheRaffleAsksForItsListDrawsAPrizeAndSellsADrawnWhiteEquipmentAsSet()
    {
        // the lottery status before the list: the raffle waits and asks for the list
        bag.SetUser("([\"status\":([\"LOTTERY\":1,]),])");
        // The raffle comes up on the status alone, before any list.
        Assert.True(Program.RunUntil(() => InstanceRaffleUI.instance != null, 1500));
        InstanceRaffleUI raffle = InstanceRaffleUI.instance;
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_QUERY_GAMBLE_INFO") != null, 100));
        Assert.True(raffle.waiting.activeSelf);
        // an empty list: the raffle waits on
        bag.server.Push("msg_gamble_list", LPCRestoreString.RestoreFromString("([])"));
        Program.RunUntil(() => false, 3);
        Assert.True(raffle.waiting.activeSelf);
        bag.server.Push("msg_gamble_list", LPCRestoreString.RestoreFromString(GambleList));
        Assert.True(Program.RunUntil(() => !raffle.waiting.activeSelf, 100));
        // The third prize (index 2) shows its amount, 30.
        Assert.Equal("30", raffle.loopCirle.children[2].count.text);
        // its draw button shows now: opened before the list, the screen had hidden it (a hidden button takes no tap)
        Assert.True(raffle.raffleBtn.gameObject.activeInHierarchy);

        // the first draw is free; the server's result stops the lamp on the third prize, which goes to the first slot
        raffle.raffleBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_GAMBLE_CHOOSE") != null, 100));
        // Mode 0 is the free first draw.
        Assert.Equal(0, bag.server.Last("CMD_GAMBLE_CHOOSE").AsMapping["gamble_mode"].AsInt);
        // oper_info is the prize's index: 2, the 30 money.
        bag.server.Push("msg_gamble_operate_result", LPCRestoreString.RestoreFromString("([\"oper\":\"choose\",\"oper_info\":2,])"));
        // Up to 400 frames for the lamp's run to stop and fill the slot.
        Assert.True(Program.RunUntil(() => raffle.tempSlots.tempSlots[0].v != null, 400));
        Assert.Equal(30, raffle.tempSlots.tempSlots[0].v.AsMapping["amount"].AsInt);
        Assert.Equal("30", raffle.loopCirle.seletedItem.count.text);

        // the server's list marks the prize drawn: the next draw wants 100 money, which the user lacks
        bag.server.Push("msg_gamble_list", LPCRestoreString.RestoreFromString(GambleList.Replace("\"amount\":30,]", "\"amount\":30,\"selected\":1,]")));
        Program.RunUntil(() => false, 3);
        raffle.raffleBtn.SendMessage("OnClick");
        // The user has no money, so the draw is refused with its tip and nothing more is sent.
        Assert.Equal(L.InstanceRaffleUI_5, ME.dbase.Query("current_menu/parsed/tip").AsString);
        Assert.Single(bag.server.Received, c => c.Key == "CMD_GAMBLE_CHOOSE");

        // the settings: selling white equipment chosen and confirmed
        raffle.settingBtn.SendMessage("OnClick");
        // The settings screen has eight choices.
        Assert.True(Program.RunUntil(() => InstanceRaffleSetting.setting != null && InstanceRaffleSetting.setting.childObjects.Count == 8, 100));
        Program.RunUntil(() => false, 3);
        // The raffle is hidden while its settings are up, and shown again on confirm.
        Assert.False(raffle.gameObject.activeSelf);
        // The first choice is selling white equipment.
        InstanceRaffleSetting.setting.childObjects[0].box.box.SendMessage("OnClick");
        Assert.True(bag.Press(InstanceRaffleSetting.setting.GetComponentInChildren<ScrollInfoPanel>(), InstanceRaffleSetting.setting.confirmIcon.name));
        Assert.True(raffle.gameObject.activeSelf);
        Assert.Equal(new[] { 0 }, InstanceRaffleSetting.GetCurSellSetting().ToArray());

        // paid, the next draw lands on a white sword, which the server puts in the bag and names in its result: sold at once, as set
        bag.Give("won-sword", 2001, GameUtil.MakePos(1, 0), 1);
        bag.SetUser("([\"money\":100,])");
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("money") == 100 && Rid.FindObjectByRid("won-sword") != null, 100));
        bag.server.Push("msg_gamble_list", LPCRestoreString.RestoreFromString(GambleList.Replace("\"amount\":30,]", "\"amount\":30,\"selected\":1,]")
            .Replace("([\"attrib\":\"exp\",\"amount\":60,])", "([\"class_id\":2001,\"amount\":1,\"is_equipment\":1,])")));
        Program.RunUntil(() => false, 3);
        raffle.raffleBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Received.Count(c => c.Key == "CMD_GAMBLE_CHOOSE") == 2, 100));
        bag.server.Push("msg_gamble_operate_result", LPCRestoreString.RestoreFromString("([\"oper\":\"choose\",\"oper_info\":5,\"rid\":\"won-sword\",])"));
        // The sell follows the result with no tap, as the setting asks.
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_SELL_PROPERTY") != null, 400));
        Assert.Equal("won-sword", bag.server.Last("CMD_SELL_PROPERTY").AsMapping["rid"].AsString);
        Assert.Equal("5", InstanceRaffleSlot.lastSlot.count.text); // the slot now shows the money it sold for

        // the bag full: no draw; both draws of the raffle made (as the server's list marks them): none more
        bag.SetUser("([\"container_size\":([\"1\":1,\"2\":5,]),])");
        Assert.True(Program.RunUntil(() => ContainerM.GetFreePosCount(ME.user, 1) == 0, 100));
        MessageM.Clear();
        MessageM.Update();
        raffle.raffleBtn.SendMessage("OnClick");
        Assert.Equal(L.InstanceRaffleUI_3, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);
        bag.SetUser("([\"container_size\":([\"1\":2,\"2\":5,]),])");
        // Both drawn prizes marked, with a free place again.
        bag.server.Push("msg_gamble_list", LPCRestoreString.RestoreFromString(GambleList.Replace("\"amount\":30,]", "\"amount\":30,\"selected\":1,]")
            .Replace("\"amount\":40,]", "\"amount\":40,\"selected\":1,]")));
        Assert.True(Program.RunUntil(() => ContainerM.GetFreePosCount(ME.user, 1) == 1, 100));
        MessageM.Clear();
        MessageM.Update();
        raffle.raffleBtn.SendMessage("OnClick");
        // The raffle's draws are used up: refused with InstanceRaffleUI_2.
        Assert.Equal(L.InstanceRaffleUI_2, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);
        // Neither refusal sent a draw.
        Assert.Equal(2, bag.server.Received.Count(c => c.Key == "CMD_GAMBLE_CHOOSE"));
    }

    // the raffle's settings show each auto draw's cost, gem_cost_config's instance_gamble_money (10000) a paid draw (the first
    // is free), from four draws on instance_gamble_gem (10); an auto draw of two chosen, the next raffle shows its cost and draws
    [Fact]
    public void TheRafflesAutoDrawShowsItsCostAndDraws()
    {
        // The eight settings are kept in PlayerPrefs under the player's name and their index:
        // cleared before and after, so no other test sees them.
        Action clear = () => { for (int i = 0; i < 8; i++) PlayerPrefs.DeleteKey(ME.user.GetName() + "_" + i); };
        clear();
        try
        {
            bag.SetUser("([\"money\":10000,])");
            Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("money") == 10000, 100));
            OpenRaffle().settingBtn.SendMessage("OnClick");
            Assert.True(Program.RunUntil(() => InstanceRaffleSetting.setting != null && InstanceRaffleSetting.setting.childObjects.Count == 8, 100));
            Program.RunUntil(() => false, 3);
            InstanceRaffleSetting setting = InstanceRaffleSetting.setting;
            // Three draws, the first free: two paid at 10000 = 20000 money.
            Assert.Equal(string.Format(L.RaffleSettingItem_4, 3, 20000, L.InstanceRaffleUI_4), setting.childObjects[3].content.text);
            // Four draws: three paid at 10 gems = 30 gems.
            Assert.Equal(string.Format(L.RaffleSettingItem_4, 4, 30, L.InstanceRaffleUI_9), setting.childObjects[4].content.text);
            // The third choice (index 2) is the auto draw of two: one paid at 10000.
            setting.childObjects[2].box.box.SendMessage("OnClick");
            Assert.True(bag.Press(setting.GetComponentInChildren<ScrollInfoPanel>(), setting.confirmIcon.name));
            FullScreenUICtr.Close();
            Assert.True(Program.RunUntil(() => InstanceRaffleUI.instance == null, 100));

            InstanceRaffleUI raffle = OpenRaffle();
            // The auto draw sends its choice with no tap.
            Assert.True(Program.RunUntil(() => bag.server.Last("CMD_GAMBLE_CHOOSE") != null, 400));
            Assert.Equal("10000", raffle.raffleCost.text);
        }
        finally
        {
            clear();
        }
    }

    // a raffle setting confirmed (the second sell setting) is ticked when the next raffle's settings open
    [Fact]
    public void TheRaffleSettingsConfirmedAreTickedInTheNextRaffle()
    {
        Func<InstanceRaffleSetting> openSettings = () =>
        {
            OpenRaffle().settingBtn.SendMessage("OnClick");
            Assert.True(Program.RunUntil(() => InstanceRaffleSetting.setting != null && InstanceRaffleSetting.setting.childObjects.Count == 8, 100));
            Program.RunUntil(() => false, 3);
            return InstanceRaffleSetting.setting;
        };
        // none set yet (the raffle test above keeps its own)
        Action clear = () => { for (int i = 0; i < 8; i++) PlayerPrefs.DeleteKey(ME.user.GetName() + "_" + i); };
        clear();
        try
        {
            InstanceRaffleSetting setting = openSettings();
            // The second choice (index 1), as the sell setting to keep.
            setting.childObjects[1].box.box.SendMessage("OnClick");
            Assert.True(bag.Press(setting.GetComponentInChildren<ScrollInfoPanel>(), setting.confirmIcon.name));
            FullScreenUICtr.Close();
            Assert.True(Program.RunUntil(() => InstanceRaffleUI.instance == null, 100));
            setting = openSettings();
            // Only that choice is ticked in the reopened screen.
            Assert.Equal(new[] { false, true, false, false, false, false, false, false }, setting.childObjects.Select(i => i.box.IsSelected).ToArray());
        }
        finally
        {
            clear();
        }
    }

    [Fact]
    public void AWeekendBoxReachedIsOpenedWithChipsOnceAndWithGemsForTheChipsMissing()
    {
        // The first box is reached (weekend_cp 1) with four chips of ten, and five gems.
        bag.SetUser("([\"weekend_cp\":1,\"weekend_chip\":4,\"gem\":5,])");
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("weekend_chip") == 4, 100));
        // a later day's page seen before: the panel shown again counts its boxes from the first page
        InstancePanel2.Show("Weekendday2", InstanceM.InstanceType.WEEKEND);
        // Weekendday2 is the second page (curPage 1).
        Assert.True(Program.RunUntil(() => InstancePanel2.instance != null && InstancePanel2.curPage == 1, 100));
        InstancePanel2.Hide();
        Program.RunUntil(() => false, 2);
        InstancePanel2.Show("Forest", InstanceM.InstanceType.WEEKEND);
        Assert.True(Program.RunUntil(() => InstancePanel2.instance != null && InstancePanel2.instance.info != null, 100));
        Program.RunUntil(() => false, 3);
        ScrollInfoPanel info = InstancePanel2.instance.info;
        // The open button's icon; its name finds the button in the info panel.
        Texture open = InstancePanel2.instance.btOpen;

        // six chips missing cost twelve gems: too few, the recharge is offered and nothing sent
        InstancePanel2.instance.weekendOpt.btn1.SendMessage("OnClick");
        // 10 - 4 = 6 chips missing at 2 gems each is 12 gems; 5 is too few.
        Assert.True(bag.Press(info, open.name));
        Program.RunUntil(() => false, 2);
        // Confirms the recharge offer, which sends no box command.
        U3DUtil.FindChildDeep(UnityEngine.Object.FindObjectOfType<BoolDialog>().gameObject, "confirmButton").SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        Assert.Null(bag.server.Last("CMD_GET_ACTIVITY_BOX_BONUS"));
        // with the twelve: sent
        bag.SetUser("([\"gem\":12,])");
        Assert.True(Program.RunUntil(() => ME.user.QueryGem() == 12, 100));
        Assert.True(bag.Press(info, open.name));
        Program.RunUntil(() => false, 2);
        U3DUtil.FindChildDeep(UnityEngine.Object.FindObjectOfType<BoolDialog>().gameObject, "confirmButton").SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_GET_ACTIVITY_BOX_BONUS") != null, 100));

        // all ten chips there: sent at once
        bag.SetUser("([\"weekend_chip\":10,])");
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("weekend_chip") == 10, 100));
        Assert.True(bag.Press(info, open.name));
        Assert.True(Program.RunUntil(() => bag.server.Received.Count(c => c.Key == "CMD_GET_ACTIVITY_BOX_BONUS") == 2, 100));
        // Sent under the weekend activity, for box 1.
        Assert.Equal("weekend", bag.server.Last("CMD_GET_ACTIVITY_BOX_BONUS").AsMapping["activity"].AsString);
        Assert.Equal(1, bag.server.Last("CMD_GET_ACTIVITY_BOX_BONUS").AsMapping["id"].AsInt);

        // taken: not again
        bag.SetUser("([\"weekend_box\":([1:1,]),])");
        // Taken, once weekend_box marks box 1.
        Assert.True(Program.RunUntil(() => ActivitySceneM.HasGetWeekendBonus(1), 100));
        int sent = bag.server.Received.Count;
        // The button is still there; its press sends nothing.
        Assert.True(bag.Press(info, open.name));
        Program.RunUntil(() => false, 2);
        Assert.Equal(sent, bag.server.Received.Count);
    }

    // the server puts the player into the first room of 森林2, an elite, a newbie, the lord's, a weekend, a festival and a
    // moor instance: each loads the Instance level with its chapter's map, which holds that room
    [Fact]
    public void EachInstancesRoomLoadsTheInstanceLevelWithItsRooms()
    {
        foreach (int rno in new[] { 2101, 8001, 7101, 9001, 5001, 5201, 6001 })
        {
            // Each room loads the Instance level; the map must then hold the room.
            bag.Enter(rno, "Instance");
            Assert.True(Program.RunUntil(() => InstanceMap.bInit, 300));
            Assert.Equal(rno, InstanceMap.FindRoom(rno).rno);
            // Back to the city between rooms, so that each room loads the level anew.
            bag.Enter(1002, "Pathing");
        }
    }

    [Fact]
    public void InAnInstanceTheMapLoadsRoomsOpenAsExploredAndThePlayerWalksItsPathsByClickOrAutoAndIsTransported()
    {
        // the server puts the player in the first room of 森林1: the Instance level and its map (instance/forest)
        bag.server.Push("msg_enter_room", LPCRestoreString.RestoreFromString("([\"rno\":2001,])"));
        Assert.True(Program.RunUntil(() => SceneM.CurrScene == "Instance" && InstanceMap.bInit, 300));
        // The client tells the server that it entered.
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_NOTIFY_ENTER_INSTANCE") != null, 100));

        // the first room explored: its neighbour opens, the one after stays shut and out of reach
        bag.server.Push("msg_notify_room_opened", LPCRestoreString.RestoreFromString("([\"opened_rooms\":({2001,}),])"));
        // An explored room is reached (ARRIVE); the room next to it opens.
        Assert.True(Program.RunUntil(() => InstanceMap.FindRoom(2001).status == InstanceRoom.RoomStatus.ARRIVE, 100));
        Assert.Equal(InstanceRoom.RoomStatus.OPEN, InstanceMap.FindRoom(2002).status);
        Assert.Equal(InstanceRoom.RoomStatus.DISABLE, InstanceMap.FindRoom(2003).status);
        // No path leads into a shut room.
        Assert.Null(InstancePathing.FindPath(2001, 2003));
        bag.server.Push("msg_notify_room_opened", LPCRestoreString.RestoreFromString("([\"opened_rooms\":({2002,}),])"));
        Assert.True(Program.RunUntil(() => InstanceMap.FindRoom(2003).status == InstanceRoom.RoomStatus.OPEN, 100));
        // The path lists the rooms after the start, so 2001 is not in it.
        Assert.Equal(new[] { 2002, 2003 }, InstancePathing.FindPath(2001, 2003).ToArray());

        // the level puts up the user's model on its mover, in the first room. A click on the bridge to 2003, in 2002: the
        // player walks the map's path (InstancePathing), over 2001's anchor towards 2002, to the point clicked
        Transform player = InstanceUserMoveController.instance.transform.parent;
        Assert.True(Program.RunUntil(() => CharModel.FindModel(ME.GetRid()) != null, 10));
        Assert.Same(player, CharModel.FindModel(ME.GetRid()).transform.parent);
        GameObject bridge = InstanceMap.GetBridges().First(b => b.toRno == 2003).gameObject;
        // the map's rooms and bridges around the camera, which follows the player, are shown
        Assert.True(Program.RunUntil(() => bridge.activeInHierarchy, 100));
        // Set before the click, which reads the clicked point from it.
        UICamera.lastHit.point = new Vector3(2.5f, 0, 5);
        bridge.SendMessage("OnClick");
        // The walk first reaches this point on the way, then goes on to the end.
        Assert.True(Program.RunUntil(() => player.position == new Vector3(1, 1, 0), 300));
        Assert.True(Program.RunUntil(() => player.position == new Vector3(2.5f, 0, 0), 300));
        // Standing in 2002 after the walk.
        Assert.Equal(2002, ME.dbase.Query<int>("model_rno"));

        // auto exploring, switched on by the level's auto button (and kept for this player): the player walks to the
        // nearest room still to explore, 2003, where the server shows a monster
        bag.server.Push("msg_notify_instance_visible", LPCRestoreString.RestoreFromString("([\"visible_data\":({([\"rno\":2003,\"type\":5,]),}),])"));
        Assert.True(Program.RunUntil(() => InstanceM.GetVisibleData(2003) != null, 100));
        InstanceAutoCombat autoCombat = UnityEngine.Object.FindObjectOfType<InstanceAutoCombat>();
        try
        {
            // at the guide's step 400 (its arrow on the auto button) switching it on moves the guide to 405
            bag.SetStep(400);
            autoCombat.GetComponentInChildren<CButton>().SendMessage("OnClick");
            // The switch is kept per player in PlayerPrefs.
            Assert.Equal(1, PlayerPrefs.GetInt("auto_search_" + ME.GetRid(), 0));
            Assert.True(Program.RunUntil(() => bag.LastState() == 405, 10));
            Assert.True(Program.RunUntil(() => player.position == new Vector3(4, 0, 0), 600));
            Assert.Equal(2003, ME.dbase.Query<int>("model_rno"));
        }
        finally
        {
            // Cleared in finally, with the static flag, so that no later test explores on its own.
            PlayerPrefs.DeleteKey("auto_search_" + ME.GetRid());
            InstanceAutoCombat.auto = false;
        }

        // the server transports the player back to the first room: he stands on its arrest point
        bag.server.Push("msg_notify_instance_transport", LPCRestoreString.RestoreFromString("([\"rno\":2001,])"));
        // The first room's arrest point is the origin.
        Assert.True(Program.RunUntil(() => player.position == Vector3.zero, 100));

        // a player still in the newbie steps leaves the instance's raffle without a draw: teleported out, back in the city when the server moves him
        bag.server.Push("msg_task_log_update", LPCRestoreString.RestoreFromString("([\"newbie@" + ME.GetRid() + "\":([\"state\":1900,]),])"));
        // The newbie step 1900 makes leaving the raffle a teleport out.
        Assert.True(Program.RunUntil(() => NewBie.Step == 1900, 100));
        InstanceRaffleUI raffle = OpenRaffle();
        // Button 0 leaves the raffle; its question is confirmed next.
        raffle.GetComponentInChildren<ScrollInfoPanel>().GetButton(0).SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        U3DUtil.FindChildDeep(UnityEngine.Object.FindObjectOfType<BoolDialog>().gameObject, "confirmButton").SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_INSTANCE_TELEPORT") != null, 100));
        // The raffle is finished along with the teleport.
        Assert.NotNull(bag.server.Last("CMD_GAMBLE_FINISH"));
        bag.server.Push("msg_enter_room", LPCRestoreString.RestoreFromString("([\"rno\":1002,])"));
        Assert.True(Program.RunUntil(() => SceneM.CurrScene == "Pathing" && !SceneM.IsLoading, 300));
        // the instance left, its rooms are forgotten
        Assert.False(InstanceM.IsOpen(2002));
    }

    // the server's move into an instance and the rooms it opens, sent together (one frame, before the instance's level
    // and map are up, so the map's own opening of them is not called): the map comes up with them reached and the room
    // next to the last one open, as when they open with the map up
    [Fact]
    public void RoomsOpenedWithTheMoveIntoAnInstanceAreOpenOnceItsMapIsUp()
    {
        bag.Push("msg_enter_room", "([\"rno\":2001,])");
        // Pushed in the same frame as the move, before the map exists.
        bag.Push("msg_notify_room_opened", "([\"opened_rooms\":({2001,2002,}),])");
        Assert.True(Program.RunUntil(() => SceneM.CurrScene == "Instance" && InstanceMap.bInit, 300));
        // 2002, the last opened, is reached and 2003 beyond it opened.
        Assert.Equal(InstanceRoom.RoomStatus.ARRIVE, InstanceMap.FindRoom(2002).status);
        Assert.Equal(InstanceRoom.RoomStatus.OPEN, InstanceMap.FindRoom(2003).status);
    }

    // the server's exit menu in an instance shows nothing: its item goes back at once with the path from the current room to the exit
    [Fact]
    public void TheServersExitMenuInAnInstanceIsAnsweredWithThePathToTheExit()
    {
        bag.server.Push("msg_enter_room", LPCRestoreString.RestoreFromString("([\"rno\":2001,])"));
        Assert.True(Program.RunUntil(() => SceneM.CurrScene == "Instance" && InstanceMap.bInit, 300));
        // Empty content and tip: nothing to show, only the exit item.
        bag.server.Push("msg_menu_opened", LPCRestoreString.RestoreFromString("([\"content\":\"\",\"tip\":\"\",\"extend\":\"exit\",\"items\":({([\"name\":\"leave\",\"exit_rno\":2003,]),}),])"));
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_SELECT_MENU_ITEM") != null, 100));
        LPCMapping item = bag.server.Last("CMD_SELECT_MENU_ITEM").AsMapping["curr_menu"].AsMapping;
        Assert.Equal("leave", item["name"].AsString);
        // The path goes back as an LPC string, from the current room (2001) to the exit (2003).
        Assert.Equal(new[] { 2001, 2003 }, LPCRestoreString.RestoreFromString(item["path"].AsString).AsArray.Values.Select(v => v.AsInt).ToArray());
        // No menu dialog was shown.
        Assert.Null(MenuFactory.dialog);
    }

    [Fact]
    public void AnAbyssLayerIsEnteredAsATaskInstance()
    {
        bag.SetUser("([\"abyss_step\":1,])");
        Assert.True(Program.RunUntil(() => AbyssM.MaxStep == 1, 100));
        InstancePanel2.Show(AbyssM.CurrLayer, InstanceM.InstanceType.ABYSS);
        Assert.True(Program.RunUntil(() => InstancePanel2.instance != null && InstancePanel2.instance.Selected >= 0, 100));
        Program.RunUntil(() => false, 2);
        InstancePanel2.instance.info.GetButton(1).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_ENTER_TASK_INSTANCE") != null, 100));
        Assert.Equal("abyss", bag.server.Last("CMD_ENTER_TASK_INSTANCE").AsMapping["type"].AsString);
        // The step sent is the selected round's step.
        Assert.Equal(InstancePanel2.instance.data.rounds[InstancePanel2.instance.Selected].step, bag.server.Last("CMD_ENTER_TASK_INSTANCE").AsMapping["step"].AsInt);
        // from the city: no instance to leave first
        Assert.Null(bag.server.Last("CMD_INSTANCE_TELEPORT"));
        Assert.Null(bag.server.Last("CMD_LEAVE_INSTANCE"));
    }

    // in an instance, another one is entered (asked first) once the player has teleported out and the server has put
    // him in town; a mop-up while the instance entered last is kept by teleport asks first too
    [Fact]
    public void AnotherInstanceIsEnteredOrMoppedUpOnlyAfterLeavingTheOneThePlayerIsIn()
    {
        bag.SetUser("([\"mainline_cp\":\"森林1\",\"ins_bonus\":({1,}),\"vigor\":10,\"money\":100,])");
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("money") == 100, 100));
        // The player is in 森林1's first room.
        bag.Enter(2001, "Instance");
        // Room 1 (森林2) is entered from inside 森林1; the confirm asks to leave first.
        OpenForest(1).GetButton(1).SendMessage("OnClick");
        bag.Confirm();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_INSTANCE_TELEPORT") != null, 100));
        Program.RunUntil(() => false, 5);
        // Not entered while the player is still out of town.
        Assert.Null(bag.server.Last("CMD_ENTER_INSTANCE"));
        bag.Push("msg_enter_room", "([\"rno\":1002,])");
        // The move to town sends the held entry.
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_ENTER_INSTANCE") != null, 300));
        Assert.Equal("森林2", bag.server.Last("CMD_ENTER_INSTANCE").AsMapping["name"].AsString);

        // 森林2 left by teleport: mopping up 森林1 asks to give it up first
        bag.SetUser("([\"status\":([\"INSTANCE_TELEPORT\":1,]),\"condition\":([1:([\"name\":\"森林2\",]),]),])");
        // The kept instance is read from the teleport status's condition.
        Assert.True(Program.RunUntil(() => StatusM.QueryCondition(ME.user, "INSTANCE_TELEPORT") != null && SceneM.CurrScene == "Pathing" && !SceneM.IsLoading, 300));
        OpenForest(0).GetButton(2).SendMessage("OnClick");
        // The question names the kept instance (森林2).
        Assert.Equal(string.Format(L.InstancePanel_Item_39, "森林2", "[d9d9d9]"), ME.dbase.Query("current_menu/parsed/tip").AsString);
        // Nothing is sent before the confirm.
        Assert.Null(bag.server.Last("CMD_INSTANCE_MOP_UP"));
        bag.Confirm();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_INSTANCE_MOP_UP") != null, 100));
        Assert.Equal("森林1", bag.server.Last("CMD_INSTANCE_MOP_UP").AsMapping["name"].AsString);
    }

    // a player with a demon city floor's reward waiting goes from an instance into another (out through the town, where
    // the world map's hints are checked): back in town, the world map button hints at it; after a logout, not for another account's player
    [Fact]
    public void TheWorldMapHintAtADemonCityRewardIsNotShownToAnotherAccountLoggedInAfterALogout()
    {
        bag.SetUser("([\"mainline_cp\":\"森林1\",\"ins_bonus\":({1,1,}),\"vigor\":10,])");
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("vigor") == 10, 100));
        bag.Enter(2001, "Instance");
        OpenForest(1).GetButton(1).SendMessage("OnClick");
        bag.Confirm();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_INSTANCE_TELEPORT") != null, 100));
        bag.Enter(1002, "Pathing");
        // The held entry goes out once the player is in town.
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_ENTER_INSTANCE") != null, 300));
        bag.Enter(2001, "Instance");
        // Back in town from the second instance, where the hints are checked.
        bag.Enter(1002, "Pathing");
        Func<WorldMapHint> hint = () => UnityEngine.Object.FindObjectOfType<WorldMapHint>();
        Assert.True(Program.RunUntil(() => hint() != null && hint().bonusHint.activeSelf, 100));

        // Another account logs in after a logout.
        bag.LoginAnother("other");
        Assert.True(Program.RunUntil(() => hint() != null, 100));
        Program.RunUntil(() => false, 3);
        // The earlier player's hint is not shown.
        Assert.False(hint().bonusHint.activeSelf);
    }

    [Fact]
    public void TheInstanceLeftByTeleportIsTeleportedBackInto()
    {
        // 森林2 left by teleport: its enter button teleports back and closes the panel
        bag.SetUser("([\"mainline_cp\":\"森林1\",\"vigor\":10,\"status\":([\"INSTANCE_TELEPORT\":1,]),\"condition\":([1:([\"name\":\"森林2\",]),]),])");
        Assert.True(Program.RunUntil(() => StatusM.QueryCondition(ME.user, "INSTANCE_TELEPORT") != null, 100));
        ScrollInfoPanel info = OpenForest(1);
        info.GetButton(1).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_INSTANCE_TELEPORT") != null, 100));
        // Teleported back, not entered anew.
        Assert.Null(bag.server.Last("CMD_ENTER_INSTANCE"));
        Assert.True(Program.RunUntil(() => InstancePanel2.instance == null, 10));
    }
    // the instance panel's back button (btBack) closes the panel and shows the world map it was opened from, still on
    // its elite page, whose entry opens the panel again
    [Fact]
    public void TheInstancePanelsBackButtonClosesItAndShowsTheWorldMapOnItsPageAgain()
    {
        bag.SetUser("([\"elite_chapter\":([\"森林精英\":0,]),])");
        Assert.True(Program.RunUntil(() => ME.user.Query("elite_chapter") != null, 100));
        if (WorldMapControl.singleton == null)
            WorldMapControl.Show();
        Assert.True(Program.RunUntil(() => WorldMapControl.singleton != null, 100));
        Program.RunUntil(() => false, 2);
        WorldMapControl map = WorldMapControl.singleton;
        map.btnEtile.SendMessage("OnClick");
        WorldMapItem entry = map.NodeEliteParent.GetComponentsInChildren<WorldMapItem>(true).Single(i => i.instanceName == "ForestElite");
        Assert.True(Program.RunUntil(() => entry.gameObject.activeInHierarchy, 100));
        entry.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => InstancePanel2.instance != null && InstancePanel2.instance.info != null, 100));
        Program.RunUntil(() => false, 2);
        // The chapter opened from the map is kept.
        Assert.Equal("ForestElite", WorldMapControl.lastInstance);

        Assert.True(bag.Press(InstancePanel2.instance.info, "btBack"));
        Assert.True(Program.RunUntil(() => InstancePanel2.instance == null, 10));
        Program.RunUntil(() => false, 2);
        Assert.Same(map, WorldMapControl.singleton);
        Assert.True(map.gameObject.activeInHierarchy);
        // The back button clears it, so the map does not open the chapter again.
        Assert.Equal(string.Empty, WorldMapControl.lastInstance);
        Assert.True(map.NodeEliteParent.activeInHierarchy);
        Assert.False(map.NodeMainLineParent.activeInHierarchy);
        // The elite button's Mask stays on, as after its press.
        Assert.True(map.btnEtile.transform.FindChild("Mask").gameObject.activeSelf);
        Assert.True(entry.gameObject.activeInHierarchy);

        entry.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => InstancePanel2.instance != null && InstancePanel2.instance.instanceName == "ForestElite", 100));
    }

    // the chapter opened before an instance is opened again, once, on the world map the player comes back to (its
    // Show opens the chapter, then again once the map is up): its back button leaves the world map with no panel
    [Fact]
    public void TheChapterLeftForAnInstanceIsShownOnceOnTheWorldMapComeBackTo()
    {
        InstanceTests.ChooseOnTheWorldMap("Forest");
        Assert.True(Program.RunUntil(() => InstancePanel2.instance != null, 100));
        // Into an instance with the chapter's panel open, then back to the world map.
        bag.Enter(2001, "Instance");
        bag.Enter(1001, "WorldMap");
        Assert.True(Program.RunUntil(() => InstancePanel2.instance != null && InstancePanel2.instance.info != null, 100));
        Program.RunUntil(() => false, 5);
        // One panel, though Show and the map's coming up both open the chapter.
        Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(InstancePanel2)));

        Assert.True(bag.Press(InstancePanel2.instance.info, "btBack"));
        Program.RunUntil(() => false, 3);
        // The back button leaves no panel.
        Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(InstancePanel2)));
        Assert.True(WorldMapControl.singleton.gameObject.activeInHierarchy);
    }
}
