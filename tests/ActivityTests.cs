using System;
using System.Linq;
using Logic;
using Logic.LPC;
using UnityEngine;
using Xunit;

// The activity screens of a logged-in user, each activity's state given as the server gives it
public class ActivityTests : IDisposable
{
    readonly BagTests bag = new BagTests();

    // the festival an earlier test's server announced goes, as in a new process
    public void Dispose()
    {
        ActivityM.curFestivalType = ActivityM.FestivalType.None;
        ActivityM.midAutumnData = null;
        ActivityM.wantedFinishTime = ActivityM.vipFeedbackFinishTime = InviteFriend.startTime = InviteFriend.endTime = 0;
        bag.Dispose();
    }

    // the activity screen as the city's activity button opens it
    void OpenActivityUI()
    {
        Program.RunUntil(() => false, 2); // (the city's buttons hooked)
        GameObject.Find("/新界面/主界面/Panel/DownButtons/活动").SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => ActivityUI.singleton != null, 100));
        // A condition that is never true runs the whole count of frames: here three more, so the
        // opened screen is set up before its pages are read.
        Program.RunUntil(() => false, 3);
    }

    // a page chosen by its menu entry: it alone shows
    static T Choose<T>(T page = null) where T : ActivityPanel
    {
        // With no page given, exactly one page of type T must exist, or Single fails the test; the
        // operating activities' pages share one type and are passed in.
        page = page ?? ActivityUI.singleton.pages.OfType<T>().Single();
        page.menuHint.SendMessage("OnClick");
        // GetComponentsInChildren leaves out inactive objects, so this proves every other page is
        // hidden.
        Assert.Equal(new ActivityPanel[] { page }, ActivityUI.singleton.GetComponentsInChildren<ActivityPanel>());
        Program.RunUntil(() => false, 3);
        return page;
    }

    // the count of rewards waiting on a page's menu entry
    static UILabel Hint(ActivityPanel page)
    {
        return page.menuHint.GetComponent<ActivityMenuHint>().hint;
    }

    // the activity screen's invite page, while the invitation runs
    InviteFriend OpenInvite()
    {
        // Started ten seconds ago and ending in an hour, so the invitation counts as running at
        // the current server time.
        bag.server.Push("msg_notify_activity_time", LPCRestoreString.RestoreFromString(
            "([\"task_name\":\"invitation\",\"start_time\":" + (Communicate.ServerTime - 10) + ",\"end_time\":" + (Communicate.ServerTime + 3600) + ",])"));
        Assert.True(Program.RunUntil(() => InviteFriend.IsInvite, 100));
        OpenActivityUI();
        return Choose<InviteFriend>();
    }

    // operating activities 7 and 8 open (8 started first), 9 over; each with rewards for reaching levels 1, 5 and 10
    void OpActivities(int end7)
    {
        int now = Communicate.ServerTime;
        string items = "({" + string.Concat(new[] { 1, 5, 10 }.Select(l => "([\"desc\":\"lv" + l + "\",\"icon\":\"itemicon_1001\",\"cond\":({([\"type\":\"level\",\"p1\":" + l + ",]),}),\"bonus\":([\"money\":100,]),]),")) + "})";
        // {0} and {2} start activities 7 and 8 at now-100 and now-500, both ending at end7 ({1});
        // 9 ran from now-900 to now-10. Doubled braces are literal braces for string.Format, and
        // {5} gives each panel the same three rewards.
        bag.server.Push("msg_op_activity_time", LPCRestoreString.RestoreFromString(string.Format(
            "([\"time\":([7:({{{0},{1},}}),8:({{{2},{1},}}),9:({{{3},{4},}}),]),\"menu\":([7:\"a7\",8:\"a8\",9:\"a9\",]),\"panel\":([7:({{{5},\"t7\",\"d7\",\"\",}}),8:({{{5},\"t8\",\"d8\",\"\",}}),9:({{{5},\"t9\",\"d9\",\"\",}}),]),])",
            now - 100, end7, now - 500, now - 900, now - 10, items)));
        // Waiting on 7's end, not just its key, tells a later call with a new end apart from an
        // earlier one.
        Assert.True(Program.RunUntil(() => ActivityM.OpActivitysTime.AsMapping.ContainsKey(7) && ActivityM.OpActivitysTime.AsMapping[7].AsArray[1].AsInt == end7, 100));
        // level 5 reached, the first reward taken
        bag.SetUser("([\"op_activity\":([\"7\":([\"progress\":({({5,}),({5,}),({5,}),}),\"bonus\":({1,0,0,}),]),]),])");
        // So reward 1 (level 1) is taken, reward 2 (level 5) is reached and waiting, and reward 3
        // (level 10) is not reached.
        Assert.True(Program.RunUntil(() => ActivityM.IsBonusItem(7, 0), 100));
    }

    // the daily gem task's go button opens it; its return leaves it, and the black mask behind it goes
    [Fact]
    public void TheActivityScreensReturnLeavesIt()
    {
        DailyTaskUI.GoToTarget(34);
        Assert.True(Program.RunUntil(() => ActivityUI.singleton != null, 100));
        Program.RunUntil(() => false, 3);
        ActivityUI.singleton.returnBtn.SendMessage("OnClick");
        // A childCount of 1 means only the Mask is left under the full-screen mount.
        Assert.True(Program.RunUntil(() => ActivityUI.singleton == null && FullScreenHardPoint.instance.transform.childCount == 1, 100));
        Program.RunUntil(() => false, 2);
        Assert.False(FullScreenHardPoint.instance.transform.Find("Mask").gameObject.activeSelf);
    }

    void ActivityRuns(string name)
    {
        bag.server.Push("msg_notify_activity_time", LPCRestoreString.RestoreFromString(
            "([\"task_name\":\"" + name + "\",\"start_time\":0,\"end_time\":" + (Communicate.ServerTime + 3600) + ",])"));
    }

    // the city's activity button counts the rewards waiting: the crystal gift's packets, a wanted target killed and a VIP
    // feedback reached while their activities run; it opens the activity screen
    [Fact]
    public void TheCitysActivityButtonCountsTheRewardsWaitingAndOpensTheScreen()
    {
        ActivityBtnHint button = GameObject.Find("/新界面/主界面/Panel/DownButtons/活动").GetComponent<ActivityBtnHint>();
        // A hidden hint counts as nothing waiting.
        Func<int> count = () => button.hint.activeSelf ? int.Parse(button.hintNum.text) : 0;
        bag.SetUser("([\"charge_vip\":([\"sum_score\":1000,]),])");
        // A charge score of 1000 gives VIP rank 3.
        Assert.True(Program.RunUntil(() => VipM.GetUserVipRankLevel() == 3, 100));
        Program.RunUntil(() => false, 2);
        // The baseline: later counts are checked as increases over it, whatever was already
        // waiting.
        int before = count();
        // two of the first packet and one of the second waiting
        bag.SetUser("([\"crystal_gift_bonus\":" + (2 | 1 << 5) + ",])");
        // 2 | 1 << 5 is 34: the first packet's count starts at bit 0 and the second's at bit 5, so
        // 2 + 1 makes three more.
        Assert.True(Program.RunUntil(() => count() == before + 3, 100));
        // the first wanted target killed
        bag.SetUser("([\"wanted_finish\":1,])");
        ActivityRuns("wanted");
        Assert.True(Program.RunUntil(() => count() == before + 4, 100));
        // VIP 3 has the first feedback only (above VIP 0, not above 3)
        ActivityRuns("vip_feedback");
        Assert.True(Program.RunUntil(() => count() == before + 5, 100));

        OpenActivityUI();
    }

    // the menu lists the running activities' entries and shows the first page alone; an entry chosen shows its page alone
    [Fact]
    public void TheMenuListsTheRunningActivitiesAndShowsTheChosenPageAlone()
    {
        OpenActivityUI();
        ActivityPanel[] listed = ActivityUI.singleton.pages.Where(p => p.menuHint.gameObject.activeSelf).ToArray();
        Assert.Equal(new ActivityPanel[] { listed[0] }, ActivityUI.singleton.GetComponentsInChildren<ActivityPanel>());
        // Neither the wanted hunt nor the invitation has been announced yet, so neither is listed.
        Assert.DoesNotContain(listed, p => p is WantedReward || p is InviteFriend);
        Choose<RankReward>();
        ActivityUI.singleton.returnBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => ActivityUI.singleton == null, 100));

        ActivityRuns("wanted");
        // The screen is reopened only after the announcement has been taken in.
        Assert.True(Program.RunUntil(() => ActivityM.wantedFinishTime > Communicate.ServerTime, 100));
        OpenActivityUI();
        Choose<WantedReward>();
    }

    // the wanted targets: a killed one is fetched by its id, and refused with a full bag
    [Fact]
    public void AKilledWantedTargetsBonusIsFetchedButNotIntoAFullBag()
    {
        ActivityRuns("wanted");
        bag.SetUser("([\"wanted_finish\":1,])");
        Assert.True(Program.RunUntil(() => ActivityM.GetWantedFinished(1) && ActivityM.wantedFinishTime > 0, 100));
        OpenActivityUI();
        WantedReward wanted = Choose<WantedReward>();
        Assert.Equal(new[] { AttribM.GetMonsterName(9316), AttribM.GetMonsterName(5001) }, wanted.items.Select(i => i.nameLabel.text));
        Assert.Equal(new[] { true, false }, wanted.items.Select(i => i.killedOb.activeSelf));
        Assert.Equal("1", Hint(wanted).text);
        // the second is not killed yet
        wanted.items[1].SendMessage("OnClick");
        Assert.True(GrayCtr.IsGray(wanted.getRewardBtn.gameObject));

        wanted.items[0].SendMessage("OnClick");
        Assert.False(GrayCtr.IsGray(wanted.getRewardBtn.gameObject));
        // A bag page of size 0 leaves no free slot.
        bag.SetUser("([\"container_size\":([\"1\":0,]),])");
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageSize(1) == 0, 100));
        wanted.getRewardBtn.SendMessage("OnClick");
        Assert.Equal(L.WantedReward_10, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);
        Program.RunUntil(() => false, 3);
        Assert.Null(bag.server.Last("CMD_FETCH_WANTED_BONUS"));
        bag.SetUser("([\"container_size\":([\"1\":40,]),])");
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageSize(1) == 40, 100));
        wanted.getRewardBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_FETCH_WANTED_BONUS") != null, 100));
        // The id sent is the first target's, 1.
        Assert.Equal(1, bag.server.Last("CMD_FETCH_WANTED_BONUS").AsMapping["selected_id"].AsInt);

        // the server marks it fetched
        bag.SetUser("([\"wanted_bonus\":1,])");
        Assert.True(Program.RunUntil(() => GrayCtr.IsGray(wanted.getRewardBtn.gameObject) && !Hint(wanted).gameObject.activeSelf, 100));
    }

    [Fact]
    public void OpenOperatingActivitiesAreListedByTimeAndAReachedBonusIsFetched()
    {
        OpActivities(Communicate.ServerTime + 3600);
        OpenActivityUI();
        // Ordered by start time: 8 began at now-500 and 7 at now-100; 9, over at now-10, has no
        // entry.
        Assert.Equal(new[] { "a8", "a7" }, ActivityUI.singleton.opPanels.Select(p => p.menuHint.name));
        OpActivityPanel panel = Choose(ActivityUI.singleton.opPanels[1]);
        Assert.Equal("a7", panel.menuHint.name);
        Assert.Equal(3, panel.items.Count);
        // Reward 1 shows as done, as bonus {1,0,0} says.
        Assert.True(panel.items[0].completedOb.activeSelf);
        // One reward is waiting, the level-5 one; level 10 is not reached.
        Assert.Equal("1", Hint(panel).text);

        panel.items[1].SendMessage("OnClick");
        // The panel keeps the reward's desc with a colour code put in front.
        Assert.StartsWith("[ffc75a]lv5", panel.items[1].data.AsMapping["desc"].AsString);
        panel.getRewardBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_OP_ACTIVITY_FETCH_BONUS") != null, 100));
        Assert.Equal(7, bag.server.Last("CMD_OP_ACTIVITY_FETCH_BONUS").AsMapping["activity_id"].AsInt);
        // index is zero-based, so 1 is the level-5 reward.
        Assert.Equal(1, bag.server.Last("CMD_OP_ACTIVITY_FETCH_BONUS").AsMapping["index"].AsInt);

        // the server marks it taken
        bag.SetUser("([\"op_activity\":([\"7\":([\"progress\":({({5,}),({5,}),({5,}),}),\"bonus\":({1,1,0,}),]),]),])");
        Assert.True(Program.RunUntil(() => panel.items[1].completedOb.activeSelf && !Hint(panel).gameObject.activeSelf, 100));
    }

    [Fact]
    public void AnOperatingBonusNotReachedTakenOrPastItsActivityIsRefused()
    {
        OpActivities(Communicate.ServerTime + 3600);
        OpenActivityUI();
        OpActivityPanel panel = Choose(ActivityUI.singleton.opPanels[1]);
        // Reward 3 needs level 10 while progress is 5, and reward 1 is taken: neither click sends,
        // as the last assert checks.
        panel.items[2].SendMessage("OnClick");
        panel.getRewardBtn.SendMessage("OnClick");
        panel.items[0].SendMessage("OnClick");
        panel.getRewardBtn.SendMessage("OnClick");
        Assert.True(GrayCtr.IsGray(panel.getRewardBtn.gameObject));

        // the server ends activity 7: a reached reward is refused
        panel.items[1].SendMessage("OnClick");
        Assert.False(GrayCtr.IsGray(panel.getRewardBtn.gameObject));
        // Ends activity 7 one second ago; OpActivities waits until that new end has arrived.
        OpActivities(Communicate.ServerTime - 1);
        // The new activity data clears the panel's selection before the click.
        Assert.True(Program.RunUntil(() => panel.selectedItem == null, 100));
        panel.getRewardBtn.SendMessage("OnClick");
        Assert.Equal(L.OpActivityPanel_94, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);
        Program.RunUntil(() => false, 5);
        Assert.Null(bag.server.Last("CMD_OP_ACTIVITY_FETCH_BONUS"));
    }

    // a bonus's condition shows the player's progress and its target, its reward the amount (ActivityM.type2Desc, type2Reward)
    [Fact]
    public void AnOperatingBonusShowsItsProgressTargetAndRewardAmount()
    {
        int now = Communicate.ServerTime;
        bag.server.Push("msg_op_activity_time", LPCRestoreString.RestoreFromString(string.Format(
            "([\"time\":([7:({{{0},{1},}}),]),\"menu\":([7:\"a7\",]),\"panel\":([7:({{({{([\"desc\":\"g\",\"icon\":\"\",\"cond\":({{([\"type\":\"gem\",\"p1\":100,]),}}),\"bonus\":([\"gem\":50,]),]),}}),\"t7\",\"d7\",\"\",}}),]),])",
            now - 100, now + 3600)));
        // Progress 30 towards a 100-gem target, with a bonus of 50 gems: the text's second line
        // holds " 30 100" and its third ends in " 50".
        bag.SetUser("([\"op_activity\":([\"7\":([\"progress\":({({30,}),}),\"bonus\":({0,}),]),]),])");
        Assert.True(Program.RunUntil(() => ActivityM.InOpActivity(7) && ME.user.Query("op_activity/7") != null, 100));
        OpenActivityUI();
        Choose(ActivityUI.singleton.opPanels[0]).items[0].SendMessage("OnClick");
        string[] lines = ActivityUI.singleton.infoPanel.scrollText.GetComponentInChildren<UILabel>().text.Split('\n');
        Assert.Contains(" 30 100", lines[1]);
        Assert.EndsWith(" 50", lines[2]);
    }

    // the reputation screen as the newbie guide finds it (Reputation(Clone) under the full-screen mount; the path DailyTaskUI opens)
    ReputationUI OpenReputation()
    {
        FullScreenUICtr.Open("prefabs/Reputation/Reputation", prefab => FullScreenHardPoint.Attack(prefab));
        Assert.True(Program.RunUntil(() => ReputationUI.singleton != null && ReputationUI.singleton.infoPanel != null, 100));
        Program.RunUntil(() => false, 3);
        return ReputationUI.singleton;
    }

    [Fact]
    public void ReputationShowsItsProgressUpgradesToTheReachedLevelAndTakesTheSalaryOnceADay()
    {
        // level 5 with reputation for level 7, no salary taken
        bag.SetUser("([\"rep_level\":5,\"last_rep_level\":5,\"rep\":650,\"salary_time\":0,])");
        Assert.True(Program.RunUntil(() => ReputationM.GetReputationLevel() == 5, 100));
        ReputationUI ui = OpenReputation();
        Assert.Equal("蘋5", ui.levelLabel.text);
        Assert.Equal(new[] { ui.items[4] }, BagTests.Marked(ui.gameObject, "Selected")); // the user's level only is marked
        Assert.Equal(string.Format(L.ReputationUI_3, 250, 100), ui.expLabel.text);
        Assert.Equal("[ffc75a]$50", ui.salaryLabel.text);
        Assert.True(ui.salaryBtn.activeSelf);

        Engine.Frame(6f); // past the upgrade button's 5 s guard
        Assert.True(bag.Press(ui.infoPanel, ui.upgradeIcon.name));
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_UPGRADE_REPUTATION_LEVEL") != null, 100));
        ui.salaryBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_RECEIVE_SALARY") != null, 100));

        // the server's answer: level 7, salary taken now; the upgrade goes grey, the salary button away and is not sent again
        bag.SetUser("([\"rep_level\":7,\"salary_time\":" + Communicate.ServerTime + ",])");
        Assert.True(Program.RunUntil(() => ui.levelLabel.text == "蘋7" && !ui.salaryBtn.activeSelf, 100));
        Assert.True(GrayCtr.IsGray(ui.infoPanel.GetButton(1)));
        ui.salaryBtn.SendMessage("OnClick");
        Program.RunUntil(() => false, 5);
        Assert.Equal(1, bag.server.Received.Count(c => c.Key == "CMD_RECEIVE_SALARY"));
    }

    [Fact]
    public void LevelRankingShowsTheServersRankingAndFetchesTheGrantedBonusOnly()
    {
        int now = Communicate.ServerTime;
        bag.server.Push("msg_notify_server_condition", LPCRestoreString.RestoreFromString(
            "([\"type\":\"level_ranking\",\"extra_data\":([\"start_time\":" + (now - 100) + ",\"end_time\":" + (now + 3600) + ",\"level_request\":10,]),])"));
        // The level_request of 10 comes back in the rank label's text.
        Assert.True(Program.RunUntil(() => ActivityM.levelRankMinLevel == 10, 100));
        OpenActivityUI();
        // the screen's panels ask for their data as it opens
        LevelRank rank = Choose<LevelRank>();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_GET_LEVEL_RANKING_INFO") != null, 100));
        bag.server.Push("msg_notify_level_ranking_info", LPCRestoreString.RestoreFromString("([\"rank\":7,\"level_ranking_info\":({([\"user_name\":\"top1\",\"level\":50,]),}),])"));
        Assert.True(Program.RunUntil(() => ActivityM.GetLevelRank() == 7 && rank.items.Count == 5, 100));
        Assert.Contains("top1", rank.items[0].data.AsMapping["desc"].AsString);
        Assert.Equal("[df624d]" + L.LevelRank_3 + string.Format(L.LevelRank_2, 10), rank.labelRank.text);
        Assert.True(GrayCtr.IsGray(rank.getRewardBtn.gameObject));

        // the server grants the second bonus: that one only is fetched
        bag.SetUser("([\"level_rank_bonus\":2,])");
        // level_rank_bonus 2 selects the second reward, items[1], and is sent as id 2.
        Assert.True(Program.RunUntil(() => rank.selectedItem == rank.items[1], 100));
        // each panel of the screen marks its chosen reward only
        foreach (ActivityPanel panel in ActivityUI.singleton.GetComponentsInChildren<ActivityPanel>())
            Assert.DoesNotContain(panel.items, i => i.selectedOb.activeSelf && i != panel.selectedItem);
        // nor a boss killed (no panel here marks one) nor a ranking reward done (the ranking marks none)
        Assert.DoesNotContain(ActivityUI.singleton.GetComponentsInChildren<ActivityItem>(), i => i.killedOb.activeSelf);
        Assert.DoesNotContain(rank.items, i => i.completedOb.activeSelf);
        // The first reward is not granted, so its click and press send nothing.
        rank.items[0].SendMessage("OnClick");
        rank.getRewardBtn.SendMessage("OnClick");
        Program.RunUntil(() => false, 3);
        Assert.Null(bag.server.Last("CMD_GET_LEVEL_RANKING_BONUS"));
        rank.items[1].SendMessage("OnClick");
        rank.getRewardBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_GET_LEVEL_RANKING_BONUS") != null, 100));
        Assert.Equal(2, bag.server.Last("CMD_GET_LEVEL_RANKING_BONUS").AsMapping["id"].AsInt);

        // so does the cost-top panel (its rewards wait for CALC_RANK_REWARD)
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_GET_COST_TOP_INFO") != null, 100));
        bag.server.Push("msg_notify_cost_top_info", LPCRestoreString.RestoreFromString("([\"cost_top_info\":({}),\"attrib\":\"gem\",\"num\":3,\"cost_num\":900,])"));
        Assert.True(Program.RunUntil(() => ActivityM.myRank == 3 && ActivityM.myCost == 900, 100));
    }

    static string Ranked(int rank)
    {
        // One top-list row: the rank first, then a rid and a name built from it.
        return "({" + rank + ",\"rid" + rank + "\",\"name" + rank + "\",1,30,100,5,10,}),";
    }

    [Fact]
    public void TopListsComeFromTheServerByTypeAndPageAndAPlayerIsShownOnlyWithAFormation()
    {
        // as the NPC dialog's rank item opens it
        UIManager.InitRank();
        Assert.True(Program.RunUntil(() => RankUI.singleton != null && bag.server.Last("CMD_GET_TOP") != null, 100));
        RankUI ui = RankUI.singleton;
        Assert.Equal("ladder", bag.server.Last("CMD_GET_TOP").AsMapping["type"].AsString);
        // while the list is on its way only the ladder tab is marked, no row
        Assert.Equal(new[] { ui.menus[0] }, BagTests.Marked(ui.gameObject, "SelectOb"));
        bag.server.Push("msg_top", LPCRestoreString.RestoreFromString("([\"type\":\"ladder\",\"data\":({" + string.Concat(Enumerable.Range(1, 7).Select(Ranked)) + "}),])"));
        // Seven rows make two pages.
        Assert.True(Program.RunUntil(() => ui.pageLabel.text == string.Format(L.GroupRecordPanel_3, 1, 2), 100));
        Assert.Equal(string.Format(L.PropertyDescM_78, "[ffc75a]", "name1"), U3DUtil.FindChild(ui.groupItems[0], "Name").GetComponent<UILabel>().text);
        ui.nextPage.SendMessage("OnClick");
        // The second page starts at rank 6, so a page holds five rows; its third slot is empty and
        // its icon hidden.
        Assert.Equal("6", U3DUtil.FindChild(ui.groupItems[0], "Icon/Rank").GetComponent<UILabel>().text);
        Assert.False(U3DUtil.FindChild(ui.groupItems[2], "Icon").activeSelf);

        // a player's details, which the server gives without a formation
        Engine.Frame(6f);
        // groupItems[1] on the second page is rank 7, so rid7 is asked for.
        ui.groupItems[1].SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_GET_TOP_TARGET_INFO") != null, 100));
        Assert.Equal("rid7", bag.server.Last("CMD_GET_TOP_TARGET_INFO").AsMapping["rid"].AsString);
        // An empty formation gets the RankUI_18 notice and no attribute screen.
        bag.server.Push("msg_notify_top_target_info", LPCRestoreString.RestoreFromString("([\"target_info\":([\"rid\":\"rid7\",\"formation\":({}),]),])"));
        Assert.True(Program.RunUntil(() => MessageM.dialog != null && MessageM.dialog.GetComponent<MessageDialog>().contentOb.text == L.RankUI_18, 100));
        Program.RunUntil(() => false, 3);
        Assert.Null(RankAttributeUI.singleton);
        // with a formation: the player's attributes are shown
        bag.server.Push("msg_notify_top_target_info", LPCRestoreString.RestoreFromString("([\"target_info\":([\"rid\":\"rid7\",\"name\":\"name7\",\"level\":33,\"formation\":({\"rid7\",}),]),])"));
        Assert.True(Program.RunUntil(() => RankAttributeUI.singleton != null && RankAttributeUI.singleton.nameLabel.text == "name7", 100));
        Assert.Equal("33", RankAttributeUI.singleton.levelLabel.text);
        // its close goes back to the list
        RankAttributeUI.singleton.closeBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => RankAttributeUI.singleton == null, 100));
        Assert.NotNull(RankUI.singleton);

        // the qualifying list's rows hold the player's rid third: his details are asked by it
        ui.menus[3].SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_GET_TOP").AsMapping["type"].AsString == "qualify", 100));
        bag.server.Push("msg_top", LPCRestoreString.RestoreFromString("([\"type\":\"qualify\",\"data\":({({1,3,\"rid-q\",\"fighter\",1,30,5,}),}),])"));
        Assert.True(Program.RunUntil(() => U3DUtil.FindChild(ui.groupItems[0], "Name").GetComponent<UILabel>().text == "[ffc75a]【fighter】", 100));
        ui.groupItems[0].SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_GET_TOP_TARGET_INFO").AsMapping["rid"].AsString == "rid-q", 100));
        Assert.Equal("qualify", bag.server.Last("CMD_GET_TOP_TARGET_INFO").AsMapping["type"].AsString);
        FullScreenUICtr.Close();

        ui.menus[1].SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_GET_TOP").AsMapping["type"].AsString == "level", 100));
    }

    static void Confirm()
    {
        Assert.NotNull(MenuFactory.dialog);
        Program.RunUntil(() => false, 1);
        U3DUtil.FindChildDeep(MenuFactory.dialog, "confirmButton").SendMessage("OnClick");
    }

    void Valentine(int end, int status)
    {
        bag.server.Push("msg_notify_activity_time", LPCRestoreString.RestoreFromString(
            "([\"task_name\":\"valentine\",\"start_time\":0,\"end_time\":" + end + ",\"extra_info\":([\"status\":" + status + ",]),])"));
        // Waiting on the end as well as the status tells a repeat call with the same status apart.
        Assert.True(Program.RunUntil(() => ActivityM.GetValentineStatus() == status && ActivityM.GetValentineEndTime() == end, 100));
    }

    // the mid-autumn festival's state, as msg_notify_activity_status gives it: a user of level 40 in the city is told it has begun
    [Fact]
    public void TheMidAutumnFestivalsStateStartsTheFestivalWithItsNotice()
    {
        bag.SetUser("([\"level\":40,])");
        Assert.True(Program.RunUntil(() => ME.user.Query<int>("level") == 40, 100));
        bag.server.Push("msg_notify_activity_status", LPCRestoreString.RestoreFromString(
            "([\"task_name\":\"midautumn\",\"end_time\":" + (Communicate.ServerTime + 3600) + ",\"status\":([\"status\":0,]),])"));
        Assert.True(Program.RunUntil(() => MessageM.dialog != null && MessageM.dialog.GetComponent<MessageDialog>().contentOb.text == L.MsgNotifyActivityTime_5, 100));
        Assert.Equal(ActivityM.FestivalType.MidAutumnDay, ActivityM.curFestivalType);
    }

    [Fact]
    public void WeeklyReturnAndValentineRewardsAreFetchedAsTheServerGrantsThem()
    {
        // 600 diamonds charged this week: the first two packages granted once each
        bag.SetUser("([\"gem\":2000,\"wr_total\":600,\"wr_bonus\":" + (1 | 1 << 4) + ",])");
        Valentine(Communicate.ServerTime + 3600, 0);
        OpenActivityUI();
        WeekRebate week = Choose<WeekRebate>();
        Assert.Equal(6, week.items.Count);
        // 1 | 1 << 4 is 17: package 1's grant starts at bit 0 and package 2's at bit 4, so two are
        // waiting.
        Assert.Equal("2", Hint(week).text);
        Assert.Equal(1, week.selectPacket);
        // no free bag slot: refused (the festival's notice put away first)
        MessageM.Clear();
        MessageM.Update();
        bag.SetUser("([\"container_size\":([\"1\":0,]),])");
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageSize(1) == 0, 100));
        week.getRewardBtn.SendMessage("OnClick");
        Assert.Equal(L.ChargeReward_1, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);
        Program.RunUntil(() => false, 3);
        Assert.Null(bag.server.Last("CMD_FETCH_WEEKLY_RETURN_GIFT"));
        bag.SetUser("([\"container_size\":([\"1\":40,]),])");
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageSize(1) == 40, 100));
        week.getRewardBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_FETCH_WEEKLY_RETURN_GIFT") != null, 100));
        Assert.Equal(1, bag.server.Last("CMD_FETCH_WEEKLY_RETURN_GIFT").AsMapping["select_packet"].AsInt);
        // 16 leaves package 2 only, so it becomes the selection and one is waiting.
        bag.SetUser("([\"wr_bonus\":" + (1 << 4) + ",])");
        Assert.True(Program.RunUntil(() => week.selectPacket == 2 && Hint(week).text == "1", 100));

        // valentine: bought with gems after confirming, then its reward fetched
        ValentineActivity valentine = Choose<ValentineActivity>();
        valentine.buyBtn.SendMessage("OnClick");
        Confirm();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_FETCH_VALENTINE_BONUS") != null, 100));
        // type 0 is the purchase; after status 1 the reward goes as type 1.
        Assert.Equal(0, bag.server.Last("CMD_FETCH_VALENTINE_BONUS").AsMapping["type"].AsInt);
        Valentine(ActivityM.GetValentineEndTime(), 1);
        Assert.False(GrayCtr.IsGray(valentine.getRewardBtn.gameObject));
        valentine.getRewardBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_FETCH_VALENTINE_BONUS").AsMapping["type"].AsInt == 1, 100));
    }

    [Fact]
    public void RewardsNotGrantedNotAffordableOrPastTheirTimeAreRefused()
    {
        // 10 gems and 50 charged, with nothing granted: the weekly reward stays grey.
        bag.SetUser("([\"gem\":10,\"wr_total\":50,\"wr_bonus\":0,])");
        Valentine(Communicate.ServerTime + 3600, 0);
        OpenActivityUI();
        WeekRebate week = Choose<WeekRebate>();
        Assert.True(GrayCtr.IsGray(week.getRewardBtn.gameObject));
        Assert.False(Hint(week).gameObject.activeSelf);

        // not bought yet: the page shown, its reward button is grey and its buy button says buy
        ValentineActivity valentine = Choose<ValentineActivity>();
        Assert.True(GrayCtr.IsGray(valentine.getRewardBtn.gameObject));
        Assert.Equal(L.ValentineActivity_7, valentine.buyBtn.GetComponentInChildren<UILabel>().text);
        // too few gems: the charge offer instead of the purchase
        valentine.buyBtn.SendMessage("OnClick");
        Assert.Equal(L.ValentineActivity_11, ME.dbase.Query("current_menu/parsed/tip").AsString);
        // the activity over (the festival's own notice put away first)
        Valentine(Communicate.ServerTime - 1, 0);
        MessageM.Clear();
        MessageM.Update();
        valentine.buyBtn.SendMessage("OnClick");
        Assert.Equal(string.Format(L.ValentineActivity_10, "[d9d9d9]"), MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);
        Program.RunUntil(() => false, 5);
        Assert.Null(bag.server.Last("CMD_FETCH_VALENTINE_BONUS"));
        Assert.Null(bag.server.Last("CMD_FETCH_WEEKLY_RETURN_GIFT"));
    }

    // the god kingdom as the NPC dialog's item opens it, with the god (god1 or the user) given by the server
    GodKingdomUI OpenGodKingdom(string godRid)
    {
        // god_fire 1 is a lit fire; the god is level 40.
        bag.SetUser("([\"style\":1,\"god_fire\":1,\"user_god_info\":([\"rid\":\"" + godRid + "\",\"name\":\"Bel\",\"rank\":\"king\",\"level\":40,\"score\":10,]),])");
        Assert.True(Program.RunUntil(() => GodKingdomUI.godInfo != null, 100));
        UIManager.InitGodKingdom();
        Assert.True(Program.RunUntil(() => GodKingdomUI.singleton != null && GodKingdomUI.singleton.infoPanel != null, 100));
        Program.RunUntil(() => false, 3);
        return GodKingdomUI.singleton;
    }

    [Fact]
    public void GodKingdomChallengesTheGodForFreeFetchesTheLogAndChoosesTheRankTheServerAsksFor()
    {
        GodKingdomUI ui = OpenGodKingdom("god1");
        Assert.Equal(string.Format(L.GodKingdomUI_5, "[d9d9d9]", "king", "Bel"), ui.godName.text);
        // the kingdom's tab and panel only, not the log's; no option marked before one is clicked
        Assert.Equal(new[] { ui.godBtn.gameObject }, BagTests.Marked(ui.gameObject, "Select"));
        Assert.False(ui.noteRecordPanel.gameObject.activeSelf);
        Assert.Empty(BagTests.Marked(ui.gameObject, "selectedOb"));

        // the first challenge of the day is free
        ui.items[1].SendMessage("OnClick");
        Assert.Equal(new[] { ui.items[1] }, BagTests.Marked(ui.gameObject, "selectedOb"));
        Assert.True(bag.Press(ui.infoPanel, ui.challengeIcon.name));
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_START_GOD_COMBAT") != null, 100));

        // the god's skill: its dialog names the skill set
        bag.SetUser("([\"user_god_skill_info\":([\"skill_id\":20141,]),])");
        Assert.True(Program.RunUntil(() => ME.user.Query("user_god_skill_info") != null, 100));
        ui.items[2].SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => GodKingdomSetSkill.singleton != null, 100));
        Assert.Equal(SkillM.GetSkillName(20141), GodKingdomSetSkill.singleton.infoPanel.scrollText.GetComponentInChildren<UILabel>().text);
        // its three layers, each lit once the one above is chosen, give one of the eight god skills, which its confirm sets
        GodKingdomSetSkill set = GodKingdomSetSkill.singleton;
        Func<int, GameObject> cell = i => U3DUtil.FindChildDeep(set.gameObject, i.ToString());
        // 21 clicked before any first-layer cell is chosen stays unmarked.
        cell(21).SendMessage("OnClick");
        Assert.False(cell(21).transform.Find("selectedOb").gameObject.activeSelf);
        foreach (int i in new[] { 12, 21, 32 })
            cell(i).SendMessage("OnClick");
        Assert.True(cell(21).transform.Find("selectedOb").gameObject.activeSelf);
        // Cells 12, 21 and 32 in turn give GodSkillId[5].
        Assert.Equal(SkillM.GetSkillName(GodKingdomM.GodSkillId[5]), set.infoPanel.scrollText.GetComponentInChildren<UILabel>().text);
        set.confirmBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_SET_GOD_SKILL_ID") != null, 100));
        Assert.Equal(GodKingdomM.GodSkillId[5], bag.server.Last("CMD_SET_GOD_SKILL_ID").AsMapping["skill_id"].AsInt);

        ui.noteBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_GET_GOD_KINGDOM_LOG") != null, 100));
        Assert.False(ui.kingdomPanel.gameObject.activeSelf);

        // the server asks the new god for a rank: the dialog offers the ranks of the user's race
        bag.server.Push("msg_notify_choice_god_rank", LPCRestoreString.RestoreFromString("([])"));
        GodRankDialog dialog = null;
        Assert.True(Program.RunUntil(() => (dialog = UnityEngine.Object.FindObjectOfType<GodRankDialog>()) != null, 100));
        Program.RunUntil(() => false, 2);
        Assert.Equal(L.GodKingdomM_28, dialog.names[0].text);
        Assert.Equal(new[] { U3DUtil.FindChild(dialog.gameObject, "firstSelect") }, BagTests.Marked(dialog.gameObject, "selectedOb"));
        // the third chosen in place of the first
        U3DUtil.FindChild(dialog.gameObject, "select2").SendMessage("OnClick");
        Assert.Equal(new[] { U3DUtil.FindChild(dialog.gameObject, "select2") }, BagTests.Marked(dialog.gameObject, "selectedOb"));
        Assert.True(dialog.names[2].gameObject.activeInHierarchy);
        string third = dialog.names[2].text;
        Assert.NotEqual(L.GodKingdomM_28, third);
        dialog.confirmButton.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_CHOICE_GOD_RANK") != null, 100));
        Assert.Equal(third, bag.server.Last("CMD_CHOICE_GOD_RANK").AsMapping["god_rank"].AsString);
    }

    [Fact]
    public void TheGodFireAndLaterChallengesCostGemsFromTheirPriceTable()
    {
        GodKingdomUI ui = OpenGodKingdom("god1");
        // challenged once today: the next costs COST's price of the 2nd to 5th, refused without the gems
        ui.items[1].SendMessage("OnClick");
        // The fire is unlit and one challenge was made today, so the next one is priced.
        bag.SetUser("([\"god_fire\":0,\"god_combat_info\":([\"time\":" + Communicate.ServerTime + ",\"times\":1,]),])");
        Assert.True(Program.RunUntil(() => ui.challTimes == 1, 100));
        ui.items[1].SendMessage("OnClick");
        Assert.Equal(COST.GOD_ROAD_COMBAT_2_TO_5.ToString(), ui.infoPanel.GetButton(1).GetComponentInChildren<UILabel>().text);
        Assert.True(bag.Press(ui.infoPanel, ui.challengeIcon.name));
        Assert.Equal(L.MenuFactory_1, ME.dbase.Query("current_menu/parsed/tip").AsString);
        Assert.Null(bag.server.Last("CMD_START_GOD_COMBAT"));

        // Exactly the price is enough; a confirm dialog comes before the send.
        bag.SetUser("([\"gem\":" + COST.GOD_ROAD_COMBAT_2_TO_5 + ",])");
        Assert.True(Program.RunUntil(() => ME.user.QueryGem() == COST.GOD_ROAD_COMBAT_2_TO_5, 100));
        Assert.True(bag.Press(ui.infoPanel, ui.challengeIcon.name));
        Program.RunUntil(() => false, 2);
        U3DUtil.FindChildDeep(MenuFactory.dialog, "confirmButton").SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_START_GOD_COMBAT") != null, 100));

        // the god fire, not yet lit: its button takes the place of the challenge's
        ui.items[0].SendMessage("OnClick");
        // With the fire unlit, button 2 is absent and the one button is the fire's.
        Assert.False(ui.infoPanel.isExsitButton(2));
        Assert.Equal(COST.LIGHT_GOD_FIRE.ToString(), ui.infoPanel.GetButton(1).GetComponentInChildren<UILabel>().text);
        // a gem short: the recharge offer
        bag.SetUser("([\"gem\":" + (COST.LIGHT_GOD_FIRE - 1) + ",])");
        Assert.True(Program.RunUntil(() => ME.user.QueryGem() == COST.LIGHT_GOD_FIRE - 1, 100));
        Assert.True(bag.Press(ui.infoPanel, ui.godFireIcon.name));
        Assert.Equal(L.MenuFactory_1, ME.dbase.Query("current_menu/parsed/tip").AsString);
        // Exactly the price goes through after the confirm.
        bag.SetUser("([\"gem\":" + COST.LIGHT_GOD_FIRE + ",])");
        Assert.True(Program.RunUntil(() => ME.user.QueryGem() == COST.LIGHT_GOD_FIRE, 100));
        Assert.True(bag.Press(ui.infoPanel, ui.godFireIcon.name));
        Program.RunUntil(() => false, 2);
        U3DUtil.FindChildDeep(MenuFactory.dialog, "confirmButton").SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_LIGHT_USER_GOD_FIRE") != null, 100));
    }

    [Fact]
    public void WithTheFireLitAndWorshipOpenTheFirstWorshipIsFreeAndTheNextCostWhatTheirPriceTableSaysUntilTheFourth()
    {
        bag.server.Push("msg_notify_can_worship", LPCRestoreString.RestoreFromString("([\"can_worship\":1,])"));
        Assert.True(Program.RunUntil(() => GodKingdomM.isWorshipOpen, 100));
        // isWorshipOpen is static: it is reset in finally so that a failed assert does not leave
        // worship open for other tests.
        try
        {
            GodKingdomUI ui = OpenGodKingdom("god1");
            ui.items[0].SendMessage("OnClick");
            Assert.Equal(ui.worshipIcon.name, ui.infoPanel.GetButtonTextureName(1));
            Func<string> cost = () => ui.infoPanel.GetButton(1).GetComponentInChildren<UILabel>().text;
            Assert.Equal(L.ScrollInfoPanel_1, cost());
            bag.SetUser("([\"worship_times\":1,])");
            // One worship made prices the next at WORSHIP_2; with three made it is WORSHIP_4; with
            // four made the button goes grey.
            Assert.True(Program.RunUntil(() => cost() == COST.WORSHIP_2.ToString(), 100));
            bag.SetUser("([\"worship_times\":3,])");
            Assert.True(Program.RunUntil(() => cost() == COST.WORSHIP_4.ToString(), 100));
            bag.SetUser("([\"worship_times\":4,])");
            Assert.True(Program.RunUntil(() => GrayCtr.IsGray(ui.infoPanel.GetButton(1)), 100));
        }
        finally
        {
            GodKingdomM.isWorshipOpen = false;
        }
    }

    // worship is refused to a user fewer than worship_level levels below the god (40), and sent for one further below
    [Fact]
    public void WorshipIsRefusedCloseToTheGodsLevelAndSentBelowIt()
    {
        bag.server.Push("msg_notify_can_worship", LPCRestoreString.RestoreFromString("([\"can_worship\":1,])"));
        Assert.True(Program.RunUntil(() => GodKingdomM.isWorshipOpen, 100));
        try
        {
            GodKingdomUI ui = OpenGodKingdom("god1");
            // Level 31 is 9 below the god's 40 and is refused; level 30, 10 below, is sent.
            bag.SetUser("([\"level\":31,])");
            Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("level") == 31, 100));
            ui.items[0].SendMessage("OnClick");
            // Clears any earlier dialog so that the one read is the refusal's.
            MessageM.Clear();
            MessageM.Update();
            Assert.True(bag.Press(ui.infoPanel, ui.worshipIcon.name));
            Assert.Equal(L.GodKingdomUI_12, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);
            Program.RunUntil(() => false, 3);
            Assert.Null(bag.server.Last("CMD_WORSHIP"));

            bag.SetUser("([\"level\":30,])");
            Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("level") == 30, 100));
            Assert.True(bag.Press(ui.infoPanel, ui.worshipIcon.name));
            Assert.True(Program.RunUntil(() => bag.server.Last("CMD_WORSHIP") != null, 100));
        }
        finally
        {
            GodKingdomM.isWorshipOpen = false;
        }
    }

    [Fact]
    public void TheGodCannotChallengeItself()
    {
        // The user's own rid makes the user the god.
        GodKingdomUI ui = OpenGodKingdom(ME.GetRid());
        ui.items[1].SendMessage("OnClick");
        Assert.True(GrayCtr.IsGray(ui.infoPanel.GetButton(1)));
        Assert.True(bag.Press(ui.infoPanel, ui.challengeIcon.name));
        Program.RunUntil(() => false, 5);
        Assert.Null(bag.server.Last("CMD_START_GOD_COMBAT"));
    }

    // the spending rank's packets that the server counts for the user (cost_top_bonus) show, the first chosen with its
    // rank range; the one chosen is claimed
    [Fact]
    public void TheRankRewardShowsThePacketsToClaimAndClaimsTheChosenOne()
    {
        bag.SetUser("([\"cost_top_bonus\":([2:1,4:2,\"attrib_name\":\"gem\",]),])");
        // Packet 2 (once) and packet 4 (twice) count 3.
        Assert.True(Program.RunUntil(() => ActivityM.GetRankRewardCount() == 3, 100));
        OpenActivityUI();
        RankReward rank = Choose<RankReward>();
        ActivityItem[] items = rank.grid.GetComponentsInChildren<ActivityItem>();
        string second = string.Format(L.CALC_LEVEL_RANK_REWARD_1, "V");
        Assert.Equal(new[] { second, string.Format(L.CALC_LEVEL_RANK_REWARD_1, "III") }, items.Select(i => i.nameLabel.text));
        Assert.Equal(second + "\n" + string.Format(L.CALC_LEVEL_RANK_REWARD_2, "2-10", L.CALC_LEVEL_RANK_REWARD_9),
            ActivityUI.singleton.infoPanel.scrollText.GetComponentInChildren<UILabel>().text);

        items[1].SendMessage("OnClick");
        rank.getRewardBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_GET_COST_TOP_BONUS") != null, 100));
        // The second row claims packet 4, so rows follow the packet numbers.
        Assert.Equal(4, bag.server.Last("CMD_GET_COST_TOP_BONUS").AsMapping["select_packet"].AsInt);
    }

    [Fact]
    public void AMediaCardIsSentOnlyWhenTyped()
    {
        OpenActivityUI();
        // the media card's own Init keeps its menu entry hidden (MediaCardReward.cs:67): the page selected as its entry
        // would; its reward list shows what a card brings
        MediaCardReward card = ActivityUI.singleton.pages.OfType<MediaCardReward>().Single();
        Assert.False(card.menuHint.gameObject.activeSelf);
        ActivityUI.singleton.Select(card);
        // The OpenURL calls before the claim, to show that the claim opens none.
        int urls = Application.calls.Count(c => c.StartsWith("OpenURL"));
        Program.RunUntil(() => false, 3);
        Assert.Equal(new[] { RewardM.GetTargetName("gem") }, card.grid.GetComponentsInChildren<ActivityItem>().Select(i => i.nameLabel.text));
        Assert.True(GrayCtr.IsGray(card.getRewardBtn.gameObject));
        card.getRewardBtn.SendMessage("OnClick");
        Program.RunUntil(() => false, 3);
        Assert.Null(bag.server.Last("CMD_INPUT_BILLING_CARD"));

        // Surrounding spaces are trimmed before the send, and the input is cleared after it.
        card.input.text = " 1234-5678 ";
        Program.RunUntil(() => false, 2);
        Assert.False(GrayCtr.IsGray(card.getRewardBtn.gameObject));
        card.getRewardBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_INPUT_BILLING_CARD") != null, 100));
        Assert.Equal("1234-5678", bag.server.Last("CMD_INPUT_BILLING_CARD").AsMapping["card"].AsString);
        Assert.Equal(1, bag.server.Last("CMD_INPUT_BILLING_CARD").AsMapping["type"].AsInt);
        Assert.Equal(string.Empty, card.input.text);

        // the claim opened no page; the panel's own button opens the card's page
        Assert.Equal(urls, Application.calls.Count(c => c.StartsWith("OpenURL")));
        card.rewardBtn.SendMessage("OnClick");
        Assert.Equal(urls + 1, Application.calls.Count(c => c.StartsWith("OpenURL")));
    }

    [Fact]
    public void TheActivityJigsawDialogOffersTheActivitysSuitsAndOpensTheChosenOne()
    {
        // as the qualifying screen's jigsaw button opens it
        JigsawActivityDialog.Show(JigsawActivityType.Qualify);
        Assert.True(Program.RunUntil(() => JigsawActivityDialog.singleton != null && JigsawActivityDialog.singleton.GetComponentsInChildren<JigsawSelectItem>().Length == 2, 100));
        Program.RunUntil(() => false, 2);
        JigsawActivityDialog dialog = JigsawActivityDialog.singleton;
        JigsawSelectItem[] suits = dialog.GetComponentsInChildren<JigsawSelectItem>();
        Assert.Equal(new[] { 902, 901 }, suits.Select(i => i.suitId));

        // nothing chosen yet
        Assert.Empty(BagTests.Marked(dialog.gameObject, "selectOb"));
        // Confirming with no suit chosen gives the JigsawActivityDialog_4 notice.
        dialog.confirmBtn.SendMessage("OnClick");
        Assert.Equal(L.JigsawActivityDialog_4, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);

        suits[1].SendMessage("OnClick");
        Assert.Equal(new[] { suits[1].gameObject }, BagTests.Marked(dialog.gameObject, "selectOb"));
        Assert.Equal("[ffc75a]crossA", dialog.selectName.text);
        dialog.confirmBtn.SendMessage("OnClick");
        JigsawUI jigsaw = null;
        Assert.True(Program.RunUntil(() => (jigsaw = UnityEngine.Object.FindObjectOfType<JigsawUI>()) != null, 100));
        Assert.Equal(JigsawActivityType.Qualify, jigsaw.activityType);
        Assert.Equal("crossA", jigsaw.nameLabel.text);
        Assert.Equal("0/4", jigsaw.progressLabel.text);

        // its close leaves it, and the black mask behind it goes
        jigsaw.closeBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => jigsaw == null && FullScreenHardPoint.instance.transform.childCount == 1, 100));
        Program.RunUntil(() => false, 2);
        Assert.False(FullScreenHardPoint.instance.transform.Find("Mask").gameObject.activeSelf);
    }

    [Fact]
    public void AnInvitersIdIsSentOnlyAsANumberAndTheServersBonusClosesTheInput()
    {
        bag.SetUser("([\"invitation_info\":([]),])");
        Assert.True(Program.RunUntil(() => ME.user.Query("invitation_info") != null, 100));
        // its input page chosen
        InviteFriend invite = OpenInvite();
        invite.inputBtn.SendMessage("OnClick");
        Program.RunUntil(() => false, 3);
        Assert.True(invite.input.gameObject.activeInHierarchy);
        Assert.Equal(L.InviteFriend_5, invite.label1.text);
        Assert.True(GrayCtr.IsGray(invite.getRewardBtn.gameObject));

        // Letters are refused with InviteFriend_10, and nothing is sent.
        invite.input.text = "abc";
        Program.RunUntil(() => false, 2);
        invite.getRewardBtn.SendMessage("OnClick");
        Program.RunUntil(() => false, 3);
        Assert.Equal(L.InviteFriend_10, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);
        Assert.Null(bag.server.Last("CMD_SET_FRIEND_ID"));

        // The spaces are trimmed and the number is sent as an int.
        invite.input.text = " 12345 ";
        Program.RunUntil(() => false, 2);
        invite.getRewardBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_SET_FRIEND_ID") != null, 100));
        Assert.Equal(12345, bag.server.Last("CMD_SET_FRIEND_ID").AsMapping["friend_id"].AsInt);

        // the server records the inviter's bonus: the input is closed, the invite page shown
        bag.SetUser("([\"invitation_info\":([\"is_bonus\":1,]),])");
        Assert.True(Program.RunUntil(() => !invite.input.enabled, 100));
        Assert.True(GrayCtr.IsGray(invite.inputBtn) && GrayCtr.IsGray(invite.inviteBtn));
        Assert.Equal(L.InviteFriend_1, invite.title.text);
        Assert.False(invite.input.gameObject.activeInHierarchy);
    }

    // 12 friends invited reach the first two steps (CALC_INVITE_NUM), the first already taken: only the second is claimed
    [Fact]
    public void AnInvitationStepIsClaimedOnlyWhenReachedAndNotYetTaken()
    {
        bag.SetUser("([\"invitation_info\":([\"invitation_num\":12,\"invitation_bonus\":({1,}),]),])");
        Assert.True(Program.RunUntil(() => ME.user.Query("invitation_info") != null, 100));
        InviteFriend invite = OpenInvite();
        invite.inviteBtn.SendMessage("OnClick");
        Program.RunUntil(() => false, 3);
        Assert.Equal(6, invite.items.Count);

        // Step 1 is taken and step 3 is not reached by 12 invitations: both stay grey and send
        // nothing.
        foreach (int taken in new[] { 0, 2 })
        {
            invite.items[taken].SendMessage("OnClick");
            Assert.True(GrayCtr.IsGray(invite.getRewardBtn.gameObject));
            invite.getRewardBtn.SendMessage("OnClick");
        }
        Assert.Null(bag.server.Last("CMD_GET_INVITATION_BONUS"));

        invite.items[1].SendMessage("OnClick");
        Assert.False(GrayCtr.IsGray(invite.getRewardBtn.gameObject));
        invite.getRewardBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_GET_INVITATION_BONUS") != null, 100));
        // selected_id counts from 1, so the second step is 2.
        Assert.Equal(2, bag.server.Last("CMD_GET_INVITATION_BONUS").AsMapping["selected_id"].AsInt);
    }
}
