using System;
using System.Linq;
using Logic;
using Logic.LPC;
using UnityEngine;
using Xunit;

// The world map's activity entries (WorldActivityItem): the world map screen as its level opens it, its activity
// page, an entry clicked
public class WorldActivityTests : IDisposable
{
    readonly BagTests bag = new BagTests();

    public WorldActivityTests()
    {
        // the user's wilderness progress (a buffer, as the server keeps it); the server moves the player to the
        // world map: its level opens the world map screen
        bag.SetUser("([\"moor_cp\":<00>,])");
        // Wait for the user's data to arrive before the room change, so the world map opens with
        // the moor progress already in place.
        Assert.True(Program.RunUntil(() => ME.user.Query("moor_cp") != null, 100));
        bag.server.Push("msg_enter_room", LPCRestoreString.RestoreFromString("([\"rno\":1001,])"));
        Assert.True(Program.RunUntil(() => SceneM.CurrScene == "WorldMap" && !SceneM.IsLoading && WorldMapControl.singleton != null, 300));
        // The condition never holds, so this only lets the given count of updates pass; the screen
        // settles before the tests start.
        Program.RunUntil(() => false, 3);
        // Drop any message raised while the map opened, so Message() returns only what a test's
        // own clicks put up.
        MessageM.Clear();
    }

    public void Dispose()
    {
        // These are statics and outlive each test instance; without this reset, one test's pushed
        // times, flags and bonus step would carry into the next.
        ActivitySceneM.weekendData = null;
        WorldBossManager.startTime = WorldBossManager.endTime = 0;
        WorldBossManager.canSupplement = false;
        WorldCupM.startTime = WorldCupM.endTime = 0;
        EscortManager.startTime = EscortManager.endTime = 0;
        DuelM.startTime = DuelM.endTime = DuelM.bonusStep = 0;
        ActivityM.curFestivalType = ActivityM.FestivalType.None;
        ActivityM.festivalActivityEndTime = 0;
        InstanceM.mopData = null; // (the round mopped up last, as a new process has it: none)
        InstanceM.isMop = false;
        MessageM.Clear();
        MessageM.Update();
        bag.Dispose();
    }

    void Activity(string name, int start, int end)
    {
        bag.server.Push("msg_notify_activity_time", LPCRestoreString.RestoreFromString(
            "([\"task_name\":\"" + name + "\",\"start_time\":" + start + ",\"end_time\":" + end + ",])"));
        // There is no state to wait on, so a fixed count of updates lets the notice be handled.
        Program.RunUntil(() => false, 5);
    }

    void Level(int level)
    {
        bag.SetUser("([\"level\":" + level + ",])");
        // Wait for the level to apply; the festival and world cup entries depend on it.
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("level") == level, 100));
    }

    // the activity page's entry of that index, as the page button shows it (shown with no weekend running too: the page
    // lists the weekend's entry, refused outside its time, and the escort's always)
    WorldActivityItem Entry(int index)
    {
        Assert.True(WorldMapControl.singleton.btnActivity.gameObject.activeInHierarchy);
        // The page button is pressed on every call, so an entry is read after the page has been
        // shown again.
        WorldMapControl.singleton.btnActivity.SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        // Passing true includes inactive entries, so Single still finds a hidden entry and the
        // next assertion reports it as hidden.
        WorldActivityItem item = WorldMapControl.singleton.NodeActivityParent.GetComponentsInChildren<WorldActivityItem>(true).Single(i => i.index == index);
        Assert.True(item.gameObject.activeInHierarchy);
        return item;
    }

    // that entry, clicked
    void Click(int index)
    {
        Entry(index).SendMessage("OnClick");
        Program.RunUntil(() => false, 3);
    }

    string Message()
    {
        // Null when no dialog is up, so a test can tell a refusal from a screen opening.
        return MessageM.dialog == null ? null : MessageM.dialog.GetComponent<MessageDialog>().contentOb.text;
    }

    InstancePanel_Item Item(int i)
    {
        // The panel's rounds are children named by their index.
        return InstancePanel2.instance.itemParent.transform.FindChild(i.ToString()).GetComponent<InstancePanel_Item>();
    }

    // the moor tab's chapter entries, the tab pressed (from the main line's)
    WorldMapItem[] MoorChapters()
    {
        // The main line's tab is pressed first, so the moor tab is always reached by a page
        // change, whatever page was showing.
        WorldMapControl.singleton.btnMain.SendMessage("OnClick");
        WorldMapControl.singleton.btnMoor.SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        return WorldMapControl.singleton.NodeMoorParent.GetComponentsInChildren<WorldMapItem>();
    }

    // with a moor explored (the first moor's progress in moor_cp), the moor tab shows and lists the moor chapters; a
    // chapter opens its instances as a wilderness. A round opens by its chapter's progress (the second moor's, nothing
    // yet): the first is entered, the second waits for it
    [Fact]
    public void TheMoorTabListsItsChaptersAndAChapterOpensAsAWildernessWhoseRoundsOpenByItsProgress()
    {
        // With the progress of the setup (<00>) the moor tab is hidden.
        Assert.False(WorldMapControl.singleton.btnMoor.gameObject.activeSelf);
        bag.SetUser("([\"moor_cp\":<10>,\"vigor\":10,])");
        Assert.True(Program.RunUntil(() => InstanceM.GetMoorInstanceProgress(1) == 1, 100));
        WorldMapItem[] chapters = MoorChapters();
        Assert.Equal(new[] { "AncientLibrary", "DevilInstitute", "TalentTree" }, chapters.Select(c => c.instanceName).OrderBy(c => c));
        chapters.Single(c => c.instanceName == "AncientLibrary").SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => InstancePanel2.instance != null && InstancePanel2.instance.info != null, 100));
        Program.RunUntil(() => false, 3);
        Assert.Equal(InstanceM.InstanceType.WILDERNESS, InstancePanel2.instance.instanceType);
        Assert.Equal(new[] { "AncientLibrary1", "AncientLibrary2" }, Enumerable.Range(0, InstancePanel2.instance.itemParent.transform.childCount)
            .Select(i => Item(i).data.Cn()));
        // The second round stays closed while the progress holds only the first.
        Assert.False(Item(1).data.EnterEnable);
        // The first round is preselected, so the enter button acts on it.
        Assert.Equal(0, InstancePanel2.instance.Selected);
        InstancePanel2.instance.info.GetButton(1).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_ENTER_INSTANCE") != null, 100));
        Assert.Equal("AncientLibrary1", bag.server.Last("CMD_ENTER_INSTANCE").AsMapping["name"].AsString);
        // Progress <11> opens the second round.
        bag.SetUser("([\"moor_cp\":<11>,])");
        Assert.True(Program.RunUntil(() => Item(1).data.EnterEnable, 100));
    }

    // a moor bonus from the server: the map, shown again (a chapter's back), puts up the bonus and every moor chapter's
    // progress; its close takes it away and leaves the map
    [Fact]
    public void AMoorBonusShowsTheMoorsProgressOverTheMapUntilClosed()
    {
        // A bonus of one mapping, money 50, is shown as the money's name followed by "+50".
        bag.SetUser("([\"moor_cp\":<10>,\"moor_bonus\":({([\"money\":50,]),}),])");
        Assert.True(Program.RunUntil(() => InstanceM.GetMoorInstanceProgress(1) == 1 && ME.user.Query("moor_bonus") != null, 100));
        MoorChapters().Single(c => c.instanceName == "DevilInstitute").SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => InstancePanel2.instance != null && InstancePanel2.instance.info != null, 100));
        Program.RunUntil(() => false, 3);
        // The map is shown again when the chapter is left; the bonus panel goes up over it then.
        Assert.True(bag.Press(InstancePanel2.instance.info, "btBack"));
        InstanceMoorProgress panel = null;
        Assert.True(Program.RunUntil(() => (panel = UnityEngine.Object.FindObjectOfType<InstanceMoorProgress>()) != null, 100));
        Assert.Equal(RewardM.GetTargetName("money") + "+50", panel.bonus.text);
        Assert.Equal("DevilInstitute 1/2\nAncientLibrary 0/2\n天赋之树 0/2", panel.progress.text);
        panel.closeBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => UnityEngine.Object.FindObjectOfType<InstanceMoorProgress>() == null, 100));
        Assert.True(WorldMapControl.singleton.gameObject.activeInHierarchy);
    }

    // a moor chapter's functions (its moor.txt row): not yet explored, they are grey and name the chapter; explored, each
    // opens its screen (the pet's recruits it and returns to the map)
    [Fact]
    public void AMoorChaptersFunctionsOpenTheirScreensOnceTheChapterIsExplored()
    {
        Func<WorldMoorFunc[]> open = () =>
        {
            MoorChapters().Single(c => c.instanceName == "AncientLibrary").SendMessage("OnClick");
            Assert.True(Program.RunUntil(() => InstancePanel2.instance != null && InstancePanel2.instance.info != null, 100));
            Program.RunUntil(() => false, 3);
            return InstancePanel2.instance.optGrid.GetComponentsInChildren<WorldMoorFunc>();
        };
        bag.SetUser("([\"moor_cp\":<10>,])");
        Assert.True(Program.RunUntil(() => InstanceM.GetMoorInstanceProgress(1) == 1, 100));
        WorldMoorFunc[] opts = open();
        Assert.Equal(new[] { "pet", "jigsaw", "enhance", "exchange", "extract", "grab", "evaluate" }, opts.Select(o => o.icon.spriteName));
        // Not yet explored, every function is grey.
        Assert.True(opts.All(o => GrayCtr.IsGray(o.gameObject)));
        opts[1].SendMessage("OnClick");
        // Even grey, a click answers with a message naming the chapter rather than doing nothing.
        Assert.Equal(string.Format(L.InstancePanel2_5, "AncientLibrary"), Message());
        // The panel is hidden so that open() builds it afresh from the new progress.
        InstancePanel2.Hide();
        Program.RunUntil(() => false, 2);

        // Progress <22> counts the chapter as finished, as the wait below checks.
        bag.SetUser("([\"moor_cp\":<22>,])");
        Assert.True(Program.RunUntil(() => InstanceM.isFinishMoor("AncientLibrary"), 100));
        opts = open();
        Assert.False(GrayCtr.IsGray(opts[0].gameObject));
        // the moor's pet (ios_pet 12) with its special, recruited by the recruit command; its return leaves the map
        opts[0].SendMessage("OnClick");
        RecruitedHeroUI hero = null;
        Assert.True(Program.RunUntil(() => (hero = UnityEngine.Object.FindObjectOfType<RecruitedHeroUI>()) != null, 100));
        Assert.Equal("蓝狼", hero.nameLabel.text);
        Assert.Equal("[ffc75a]远古图书馆的守护者", hero.desc.heroDesc.text);
        hero.recruitBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_RECRUIT_PET") != null, 100));
        Assert.Equal(12, bag.server.Last("CMD_RECRUIT_PET").AsMapping["id"].AsInt);
        hero.returnBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => UnityEngine.Object.FindObjectOfType<RecruitedHeroUI>() == null && InstancePanel2.instance == null, 100));
        Assert.True(WorldMapControl.singleton.gameObject.activeInHierarchy);

        opts = open();
        // These line up with opts[1..6]: jigsaw, enhance, exchange, extract, grab and evaluate.
        // exchange and extract both open SkillBookUI.
        Type[] screens = { typeof(JigsawUI), typeof(PetSacrificeUI), typeof(SkillBookUI), typeof(SkillBookUI), typeof(DevilBlood), typeof(PetEvaluation) };
        for (int i = 0; i < screens.Length; i++)
        {
            opts[i + 1].SendMessage("OnClick");
            Component screen = null;
            // The screen's type name is the failure message, so a failing step names its screen.
            Assert.True(Program.RunUntil(() => (screen = (Component)UnityEngine.Object.FindObjectOfType(screens[i])) != null, 100), screens[i].Name);
            if (i == 0)
                Assert.Equal("AncientLibrary", ((JigsawUI)screen).nameLabel.text);
            // Each screen is destroyed before the next click; otherwise FindObjectOfType could
            // match the previous one, and SkillBookUI appears twice in a row.
            UnityEngine.Object.Destroy(screen.gameObject);
            Program.RunUntil(() => false, 2);
        }
    }

    // while the national day runs, a user of level 40 finds the festival's entry, which opens its chapter's instances;
    // they open by the festival progress (ac_ins_cp): the first is entered, then, passed, mopped up, and the second opens
    [Fact]
    public void TheFestivalEntryOpensItsChaptersInstancesWhichOpenByTheFestivalProgress()
    {
        bag.SetUser("([\"vigor\":10,])");
        Level(40);
        // It starts at 0 and ends four days ahead, so it is running now.
        Activity("national_day@common_instance", 0, Communicate.ServerTime + 4 * 24 * 3600);
        Click(2);
        Assert.True(Program.RunUntil(() => InstancePanel2.instance != null && InstancePanel2.instance.info != null, 100));
        Program.RunUntil(() => false, 3);
        Assert.Equal(new[] { "国庆1", "国庆2" }, Enumerable.Range(0, InstancePanel2.instance.itemParent.transform.childCount)
            .Select(i => Item(i).data.Cn()));
        // The second round waits while ac_ins_cp is still unset.
        Assert.False(Item(1).data.EnterEnable);
        InstancePanel2.instance.info.GetButton(1).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_ENTER_INSTANCE") != null, 100));
        Assert.Equal("国庆1", bag.server.Last("CMD_ENTER_INSTANCE").AsMapping["name"].AsString);

        // passed: back from it, the entry opens the chapter again
        bag.SetUser("([\"ac_ins_cp\":1,])");
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("ac_ins_cp") == 1, 100));
        // The panel is hidden and reopened so it is rebuilt with the new progress.
        InstancePanel2.Hide();
        Program.RunUntil(() => false, 2);
        Click(2);
        Assert.True(Program.RunUntil(() => InstancePanel2.instance != null && InstancePanel2.instance.info != null, 100));
        Program.RunUntil(() => false, 3);
        Assert.True(Item(1).data.EnterEnable);
        // The first round is selected before the mop-up button, which acts on the selected round.
        Item(0).background.SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        InstancePanel2.instance.info.GetButton(2).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_ACTIVITY_INSTANCE_MOP_UP") != null, 100));
        // The mop-up command's only value is the round's name.
        Assert.Equal("国庆1", bag.server.Last("CMD_ACTIVITY_INSTANCE_MOP_UP").AsMapping.Values.First().AsString);
    }

    // the map opens on one page, its entries alone; the activity page chosen and then the main line again, the main
    // line shows alone as it did at first
    [Fact]
    public void TheWorldMapShowsOnePageAtATimeBeforeAndAfterAnotherIsChosen()
    {
        WorldMapControl map = WorldMapControl.singleton;
        GameObject[] pages = { map.NodeHellParent, map.NodeMainLineParent, map.NodeMoorParent, map.NodePlanesParent, map.NodeActivityParent, map.NodeEliteParent };
        // On opening, exactly one page is active.
        Assert.Single(pages, p => p.activeSelf);
        map.btnActivity.SendMessage("OnClick");
        Assert.Equal(new[] { map.NodeActivityParent }, pages.Where(p => p.activeSelf));
        map.btnMain.SendMessage("OnClick");
        Assert.Equal(new[] { map.NodeMainLineParent }, pages.Where(p => p.activeSelf));
    }

    [Fact]
    public void TheWeekendEntryIsRefusedOutsideTheWeekendAndOpensTheWeekendDayDuringIt()
    {
        // No weekend has been pushed here, and Dispose reset any earlier one.
        Click(1);
        Assert.Equal(L.WorldActivityItem_1, Message());
        // The refusal opens no instance panel.
        Assert.True(InstancePanel2.instance == null);

        int now = Communicate.ServerTime;
        // It started 10 seconds ago and runs for an hour.
        Activity("weekend", now - 10, now + 3600);
        Click(1);
        Assert.True(Program.RunUntil(() => InstancePanel2.instance != null && InstancePanel2.instance.info != null, 100));
        // Entering records the weekend chapter as the last instance.
        Assert.Equal("Weekendday1", WorldMapControl.lastInstance);
        Assert.Equal("周末1", InstancePanel2.instance.itemParent.transform.FindChild("0").GetComponent<InstancePanel_Item>().data.Cn());
    }

    // the weekend's countdown ends with the activity page open: its entry shows no time left, not a negative one, and is refused
    [Fact]
    public void TheWeekendEntrysCountdownStopsAtZeroWhenTheWeekendEndsWithThePageOpen()
    {
        int now = Communicate.ServerTime;
        // It ends 4 seconds from now, while the page is open.
        Activity("weekend", now - 3600, now + 4);
        UILabel time = U3DUtil.FindChildDeep(Entry(1).gameObject, "时间").GetComponent<UILabel>();
        // Only the fixed start of the countdown's format is compared, since the remaining time
        // keeps changing.
        Assert.StartsWith(string.Format(L.WorldMapHellItem_3, 0, string.Empty, string.Empty).TrimEnd(), time.text);
        // Wait until the end lies more than a second behind the server time.
        Assert.True(Program.RunUntil(() => Communicate.ServerTime > now + 5, 2000));
        Program.RunUntil(() => false, 40); // a second more of the entry's updates
        // The countdown is clamped at zero rather than going negative.
        Assert.Equal("00:00:00", time.text);
        Click(1);
        Assert.Equal(L.WorldActivityItem_1, Message());
    }

    [Fact]
    public void TheEscortEntryOpensTheEscortScreen()
    {
        int now = Communicate.ServerTime;
        Activity("escort", now - 10, now + 3600);
        Click(6);
        Assert.True(Program.RunUntil(() => UnityEngine.Object.FindObjectOfType<EscortUI>() != null, 100));
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_GET_ESCORT_INFO") != null, 100));
    }

    [Fact]
    public void TheWorldBossEntryClosedIsRefusedWithoutARewardAndOffersTheMissedFightToAFormerFighterOrOpensTheReward()
    {
        int now = Communicate.ServerTime;
        // two days ahead, its entry already counts down to it
        Activity("world_boss", now + 2 * 86400, now + 2 * 86400 + 3600);
        // The entry counts down to the start even two days ahead.
        Assert.StartsWith("WorldMapHellItem_4", U3DUtil.FindChildDeep(Entry(4).gameObject, "时间").GetComponent<UILabel>().text);

        // ended an hour ago: its entry stays, where a reward is fetched
        Activity("world_boss", now - 7200, now - 3600);

        // closed, no reward waiting: refused
        Click(4);
        Assert.Equal(L.WorldBoss_3, Message());
        Assert.False(WorldBossUI.isShow);

        // one who fought before and may finish the missed fight is asked first; confirming sends it
        bag.SetUser("([\"world_boss_fight_time\":" + (now - 86400) + ",])");
        bag.server.Push("MSG_NOTIFY_CAN_FINISH_WORLD_BOSS", LPCRestoreString.RestoreFromString("([\"can_finish_world_boss\":1,])"));
        // Both must hold before the click; the offer depends on each.
        Assert.True(Program.RunUntil(() => WorldBossManager.canSupplement && WorldBossManager.LastJoinTime() > 1, 100));
        Click(4);
        BoolDialog dialog = null;
        Assert.True(Program.RunUntil(() => (dialog = UnityEngine.Object.FindObjectOfType<BoolDialog>()) != null, 100));
        U3DUtil.FindChildDeep(dialog.gameObject, "confirmButton").SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_FINISH_WORLD_BOSS") != null, 100));

        // no missed fight to finish, a reward waits: the world boss screen opens
        bag.server.Push("MSG_NOTIFY_CAN_FINISH_WORLD_BOSS", LPCRestoreString.RestoreFromString("([\"can_finish_world_boss\":0,])"));
        bag.SetUser("([\"world_boss\":([\"reward\":1,]),])");
        Assert.True(Program.RunUntil(() => WorldBossManager.CanGetReward() && !WorldBossManager.canSupplement, 100));
        Click(4);
        Assert.True(Program.RunUntil(() => UnityEngine.Object.FindObjectOfType<WorldBossUI>() != null, 100));
    }

    // the boss screen, its fight over with a reward waiting: the top players, the killer and the join reward, each with
    // its CALC_WORLDBOSS_BONUS; its return puts it away
    [Fact]
    public void TheWorldBossScreenListsTheTopTheKillerAndTheJoinRewardAndReturns()
    {
        int now = Communicate.ServerTime;
        Activity("world_boss", now - 7200, now - 3600);
        // Builds one player's mapping with a fixed style and level.
        Func<string, int, string> player = (name, score) => "([\"user_name\":\"" + name + "\",\"user_style\":1,\"user_level\":30,\"score\":" + score + ",])";
        bag.SetUser("([\"world_boss\":([\"reward\":1,\"boss_id\":1,\"total_hp\":1000,\"top\":({" + player("甲", 500) + "," + player("乙", 250)
            + ",}),\"killer\":" + player("丙", 10) + ",]),])");
        Assert.True(Program.RunUntil(() => WorldBossManager.CanGetReward(), 100));
        Click(4);
        WorldBossUI ui = null;
        Assert.True(Program.RunUntil(() => (ui = UnityEngine.Object.FindObjectOfType<WorldBossUI>()) != null, 100));
        Program.RunUntil(() => false, 2);
        WorldBossRewardItem[] items = ui.grid.GetComponentsInChildren<WorldBossRewardItem>();
        // The top players are 1 and 2, the killer is 11 and the join reward is 12.
        Assert.Equal(new[] { "1", "2", "11", "12" }, items.Select(i => i.name));
        // A score of 500 out of total_hp 1000 is shown as "50.00".
        Assert.Equal("[ffc75a]" + string.Format(L.WorldBoss_22, "甲", PlayerStyle.DescCN(1), 30, 500, "50.00"), items[0].lbInfo.text);
        Assert.Equal("[ffc75a]x800000", items[0].lbRewardNum1.text);
        Assert.True(items[2].lastAttackReward.activeSelf);
        Assert.Equal("[d9d9d9]x300000", items[2].lbRewardNum1.text);
        Assert.Equal(L.WorldBoss_23, items[3].lbInfo.text);
        Assert.Equal("[d9d9d9]x150000", items[3].lbRewardNum1.text);
        ui.returnBtn.SendMessage("OnClick");
        // The return button takes effect within a few updates.
        Assert.True(Program.RunUntil(() => !WorldBossUI.isShow && UnityEngine.Object.FindObjectOfType<WorldBossUI>() == null, 10));
    }

    // a player who may finish his missed world boss fight logs out: another account's former fighter, closed, is refused
    [Fact]
    public void TheMissedWorldBossFightIsNotOfferedToAnotherAccountLoggedInAfterALogout()
    {
        int now = Communicate.ServerTime;
        Activity("world_boss", now - 7200, now - 3600);
        bag.server.Push("MSG_NOTIFY_CAN_FINISH_WORLD_BOSS", LPCRestoreString.RestoreFromString("([\"can_finish_world_boss\":1,])"));
        Assert.True(Program.RunUntil(() => WorldBossManager.canSupplement, 100));

        // The first account's canSupplement must not carry over to this login.
        bag.LoginAnother("other");
        // A fight time a day back makes this account a former fighter, so only the carried flag
        // could bring up the offer.
        bag.SetUser("([\"moor_cp\":<00>,\"world_boss_fight_time\":" + (now - 86400) + ",])");
        Assert.True(Program.RunUntil(() => WorldBossManager.LastJoinTime() > 1, 100));
        bag.Enter(1001, "WorldMap");
        Assert.True(Program.RunUntil(() => WorldMapControl.singleton != null, 100));
        Program.RunUntil(() => false, 3);
        Click(4);
        Assert.Equal(L.WorldBoss_3, Message());
        // Refused outright, with no confirm dialog.
        Assert.Null(UnityEngine.Object.FindObjectOfType<BoolDialog>());
    }

    [Fact]
    public void TheDuelEntryShowsWhileTheServersDuelTimeLastsAndItsHintWhileItRunsOrItsBonusWaits()
    {
        int now = Communicate.ServerTime;
        // The duel opened a minute ago and runs for half an hour.
        bag.Push("msg_duel_time", "([\"start_time\":" + (now - 60) + ",\"end_time\":" + (now + 1800) + ",])");
        Assert.True(Program.RunUntil(() => DuelM.IsDuelOpen(), 100));
        WorldActivityItem item = Entry(3);
        Assert.StartsWith("WorldMapHellItem_8 ", U3DUtil.FindChildDeep(item.gameObject, "时间").GetComponent<UILabel>().text);
        ActivitySceneHint hint = item.GetComponent<ActivitySceneHint>();
        // While the duel runs, the hint is shown.
        Assert.True(hint.bonusHint.activeSelf);

        // over, its bonus waiting: the hint stays when checked again
        bag.Push("msg_duel_time", "([\"start_time\":" + (now - 7200) + ",\"end_time\":" + (now - 60) + ",])");
        bag.Push("msg_duel_bonus_info", "([\"step\":12,])");
        Assert.True(Program.RunUntil(() => DuelM.bonusStep == 12 && !DuelM.IsDuelOpen(), 100));
        // Start() is called directly to check the hint again, as when the entry comes back into
        // view.
        hint.Start();
        Assert.True(hint.bonusHint.activeSelf);

        // entered: the bonus is asked for again and the tower screen's reward button fetches it
        Click(3);
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_DUEL_QUERY_BONUS") != null && DuelTower.singleton != null, 100));
        ScrollInfoPanel info = DuelTower.singleton.GetComponentInChildren<ScrollInfoPanel>();
        Assert.False(GrayCtr.IsGray(info.GetButton(1)));
        info.GetButton(1).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_DUEL_FETCH_BONUS") != null, 100));

        // fetched, as the server answers: the screen's return button checks the entry's hint again, and it goes
        bag.Push("msg_duel_bonus_info", "([\"step\":0,])");
        Assert.True(Program.RunUntil(() => DuelM.bonusStep == 0, 100));
        // The hint is not checked again until the tower screen is left.
        Assert.True(hint.bonusHint.activeSelf);
        info.GetButton(0).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => DuelTower.singleton == null, 100));
        Assert.False(hint.bonusHint.activeSelf);
    }

    // the tower screen lists the rewards of its five tiers of floors (gem_cost_config's duel_tower_money 2000 and
    // duel_tower_rep 10 a floor), the first one's shown, and its join button enters the duel
    [Fact]
    public void TheDuelTowerListsItsFloorsRewardsAndJoinsTheDuel()
    {
        int now = Communicate.ServerTime;
        bag.Push("msg_duel_time", "([\"start_time\":" + (now - 60) + ",\"end_time\":" + (now + 1800) + ",])");
        Assert.True(Program.RunUntil(() => DuelM.IsDuelOpen(), 100));
        Click(3);
        Assert.True(Program.RunUntil(() => DuelTower.singleton != null, 100));
        DuelTower tower = DuelTower.singleton;
        // Five tiers of floors, 20 floors apart, from 20 to 100.
        Assert.Equal(new[] { 20, 40, 60, 80, 100 }.Select(f => string.Format(L.DuelFloor_3, f)), tower.items.Select(i => i.nameLabel.text));
        // The first tier's 20 floors give 2000 × 20 = 40000 money and 10 × 20 = 200 reputation.
        Assert.Equal(string.Format("[ffc75a]" + L.OpActivityPanel_71, 40000) + "\n" + string.Format("[ffc75a]" + L.OpActivityPanel_76, 200) + "\n",
            tower.GetComponentInChildren<ScrollInfoPanel>().scrollText.GetComponentInChildren<UILabel>().text);
        tower.joinBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_DUEL_ENTER") != null, 100));
    }

    [Fact]
    public void TheWorldCupEntryBeforeItsStartShowsItsMessageAndOpensTheWorldCupOnceItRuns()
    {
        int now = Communicate.ServerTime;
        // one level below 30 the world cup's entry is not on the activity page
        Level(29);
        // It starts in ten minutes, so the entry is there but the world cup has not yet begun.
        Activity("world_cup", now + 600, now + 3600);
        WorldMapControl.singleton.btnActivity.SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        // The entry is looked for among inactive ones too, because at level 29 it is hidden.
        Assert.False(WorldMapControl.singleton.NodeActivityParent.GetComponentsInChildren<WorldActivityItem>(true).Single(i => i.index == 5).gameObject.activeSelf);
        Level(30);
        Click(5);
        // Before the start, a click only shows a message and opens no screen.
        Assert.Equal(L.WorldActivityItem_2, Message());
        Assert.Null(UnityEngine.Object.FindObjectOfType<WorldCupUI>());

        Activity("world_cup", now - 10, now + 3600);
        Click(5);
        Assert.True(Program.RunUntil(() => UnityEngine.Object.FindObjectOfType<WorldCupUI>() != null, 100));
        UnityEngine.Object.FindObjectOfType<WorldCupUI>().returnBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => UnityEngine.Object.FindObjectOfType<WorldCupUI>() == null, 10));
    }

    [Fact]
    public void TheReturnButtonAsksTheServerBackToTownAndItsRoomChangeLeavesTheWorldMap()
    {
        WorldMapControl.singleton.btnReturn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_BACK_TOWN") != null, 100));
        // The map stays until the server answers with a room change.
        Assert.Equal("WorldMap", SceneM.CurrScene);
        Assert.True(WorldMapControl.singleton.gameObject.activeInHierarchy);

        // Room 1002 is a city room, so the scene changes to Pathing.
        bag.server.Push("msg_enter_room", LPCRestoreString.RestoreFromString("([\"rno\":1002,])"));
        Assert.True(Program.RunUntil(() => SceneM.CurrScene == "Pathing" && !SceneM.IsLoading && RoomM.IsInCity(), 300));
        // The world map is either destroyed or left inactive.
        Assert.True(WorldMapControl.singleton == null || !WorldMapControl.singleton.gameObject.activeInHierarchy);
    }
}
