using System;
using System.Collections.Generic;
using System.Linq;
using Logic;
using Logic.LPC;
using UnityEngine;
using Xunit;

// The main city's main menu (MainMenu, its MainMenuItem buttons and hints) and the screens of its buttons
public class MainMenuTests : IDisposable
{
    readonly BagTests bag = new BagTests();
    /// <summary>
    /// Rows added to client_config, removed in Dispose so that their opening levels do not carry
    /// over into other tests.
    /// </summary>
    readonly List<IRow> rows = new List<IRow>();

    public MainMenuTests()
    {
        // xUnit makes a new instance for each test, so every test waits here for the main menu.
        Assert.True(Program.RunUntil(() => MainMenu.instance != null, 100));
        if (GameObject.Find("Model") == null)
            new GameObject("Model");
    }

    public void Dispose()
    {
        foreach (IRow row in rows)
            GameConfig_client_config.instance.Values.Remove(row);
        MenuFactory.HideMenu();
        LotteryBoxM.startTime = LotteryBoxM.endTime = 0; // (the lottery's and world boss's times, as a new process has them)
        WorldBossManager.startTime = WorldBossManager.endTime = 0;
        bag.Dispose();
    }

    // the level a function opens at, as a client_config row gives it
    void OpensAt(string name, int level)
    {
        IRow row = GameConfig_client_config.instance.NewRow();
        row.Set(0, name);
        row.Set(1, level.ToString());
        // The row only counts once it has been added to Values; NewRow alone does not add it.
        GameConfig_client_config.instance.Values.Add(row);
        rows.Add(row);
    }

    void Level(int level)
    {
        bag.SetUser("([\"level\":" + level + ",])");
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("level") == level, 100));
        // Two more frames let the menu react to the new level.
        Program.RunUntil(() => false, 2);
    }

    static MainMenuItem Item(string name)
    {
        // The true also finds inactive items, since hidden buttons are looked up too; First throws
        // when no item has the name.
        return MainMenu.instance.GetComponentsInChildren<MainMenuItem>(true).First(i => i.itemName == name);
    }

    static T Open<T>() where T : Component
    {
        T ui = null;
        Assert.True(Program.RunUntil(() => (ui = UnityEngine.Object.FindObjectOfType<T>()) != null, 100));
        // Three frames let the screen finish setting itself up after it appears.
        Program.RunUntil(() => false, 3);
        return ui;
    }

    [Fact]
    public void TheDailyAndFriendButtonsShowFromTheirOpeningLevelAndTheOthersCloseUp()
    {
        Level(10);
        GameObject daily = Item("日常").gameObject, vip = Item("VIP").gameObject, system = Item("系统").gameObject, friend = Item("好友").gameObject;
        Assert.True(daily.activeSelf && friend.activeSelf);
        // past the guide, the reputation button that step 1500 revealed is there
        Assert.True(U3DUtil.FindChildDeep(GameObject.Find("/新界面/主界面/Panel/DownButtons/声望"), "声望按钮").activeSelf);
        Assert.Equal(new Vector3(607, -47, 0), vip.transform.localPosition);
        Assert.Equal(new Vector3(815, -47, 0), friend.transform.localPosition);

        OpensAt("daily", 20);
        OpensAt("friend", 30);
        // Level 11 is under both opening levels: the two buttons hide, and each button after a
        // hidden one moves one place to the left (VIP from 607 to 504).
        Level(11);
        // (the buttons move to their places over frames)
        Assert.True(Program.RunUntil(() => !daily.activeSelf && !friend.activeSelf && vip.transform.localPosition == new Vector3(504, -47, 0)
            && system.transform.localPosition == new Vector3(607, -47, 0), 100));

        Level(20);
        Assert.True(Program.RunUntil(() => daily.activeSelf && system.transform.localPosition == new Vector3(710, -47, 0), 100));
        Assert.False(friend.activeSelf);
        Level(30);
        // Once the friend button is back, it returns to its old place at 815.
        Assert.True(Program.RunUntil(() => friend.activeSelf && friend.transform.localPosition == new Vector3(815, -47, 0), 100));
    }

    [Fact]
    public void TheTalentHintLightsWhileTheTalentPointsPayForTheNextTalent()
    {
        TalentBtnHint talent = GameObject.Find("/新界面/主界面/Panel/DownButtons/天赋").GetComponent<TalentBtnHint>();
        // a normal upgrade costs COST's 500 talent points
        bag.SetUser("([\"talent\":450,])");
        // 450 is under the 500 cost, so no hint.
        Assert.True(Program.RunUntil(() => !talent.hint.activeSelf, 100));
        bag.SetUser("([\"talent\":500,])");
        Assert.True(Program.RunUntil(() => talent.hint.activeSelf, 100));
        // a VIP above rank 4 has his first fast upgrade free
        bag.SetUser("([\"talent\":0,\"charge_vip\":([\"sum_score\":9000,]),])");
        // The hint stays lit even though talent is 0, because the free fast upgrade pays for it.
        Program.RunUntil(() => false, 5);
        Assert.True(talent.hint.activeSelf);
        bag.SetUser("([\"talent_fast_times\":1,])");
        Assert.True(Program.RunUntil(() => !talent.hint.activeSelf, 100));
        // every talent learnt: nothing left to spend on
        bag.SetUser("([\"talent_skill_point\":120,])");
        // talent_skill_point is set before the points, so 600 (over the 500 cost) is tested only
        // with every talent learnt.
        bag.SetUser("([\"talent\":600,])");
        Program.RunUntil(() => false, 5);
        Assert.False(talent.hint.activeSelf);

        // before the talent function opens, the button is not there; it comes at that level, without leaving the city
        OpensAt("talen", 40);
        // Level 39 is one under the row's opening level of 40.
        Level(39);
        Assert.False(talent.gameObject.activeSelf);
        Level(40);
        Assert.True(Program.RunUntil(() => talent.gameObject.activeSelf, 100));
    }

    [Fact]
    public void TheVipHintCountsTheVipGiftsNotYetTakenAndTheSkillHintLightsWhenSkillPointsRiseUntilClicked()
    {
        VipBtnHint vip = Item("VIP").GetComponent<VipBtnHint>();
        Assert.False(vip.hint.activeSelf);
        bag.SetUser("([\"charge_vip\":([\"sum_score\":1000,\"gift_num\":1,]),])");
        // At sum_score 1000 three gifts are due: with 1 taken the label shows 2, and with 3 taken
        // the hint goes off.
        Assert.True(Program.RunUntil(() => vip.hint.activeSelf && vip.numLabel.text == "2", 100));
        bag.SetUser("([\"charge_vip\":([\"sum_score\":1000,\"gift_num\":3,]),])");
        Assert.True(Program.RunUntil(() => !vip.hint.activeSelf, 100));

        // past the guide's skill step
        bag.SetStep(2000);
        GameObject button = GameObject.Find("/新界面/RightMenu/Panel/技能");
        SkillBtnHint skill = button.GetComponent<SkillBtnHint>();
        Assert.False(skill.hint.activeSelf);
        bag.SetUser("([\"skill_point\":3,])");
        Assert.True(Program.RunUntil(() => skill.hint.activeSelf, 100));
        button.SendMessage("OnClick");
        // The click turns the hint off in the same frame, with no frames run.
        Assert.False(skill.hint.activeSelf);
    }

    // at level 15 the skill button glows (the skills it opens); the city built again puts its glow up once, and a click takes it off
    [Fact]
    public void TheSkillButtonsLevel15GlowGoesWhenClickedInTheCityBuiltAgain()
    {
        bag.SetStep(2000);
        Level(15);
        Assert.True(SkillBtnHint.isShow);
        // Going out to the world map and back builds the city again.
        bag.Enter(1001, "WorldMap");
        bag.Enter(1002, "Pathing");
        Program.RunUntil(() => false, 5);
        GameObject panel = GameObject.Find("/新界面/RightMenu/Panel");
        // Glows are counted by the name of their clone, inactive ones included.
        Func<int> glows = () => panel.GetComponentsInChildren<Transform>(true).Count(t => t.name == "ef_ui_008_1(Clone)");
        // Exactly one glow: building the city again does not add a second.
        Assert.Equal(1, glows());
        panel.transform.Find("技能").SendMessage("OnClick");
        Program.RunUntil(() => false, 3);
        Assert.Equal(0, glows());
    }

    [Fact]
    public void Step1500TalksThenRevealsTheReputationButtonAndPointsAtIt()
    {
        bag.SetUser("([\"mainline_cp\":\"NewbieStep1400_2\",])");
        bag.SetStep(1500);
        // back in town from the instance that step 1400 entered, passed (NewbieStep1400_2), as the server moves him
        bag.Push("msg_enter_room", "([\"rno\":7101,])");
        Assert.True(Program.RunUntil(() => SceneM.CurrScene == "Instance" && !SceneM.IsLoading, 200));
        bag.Push("msg_enter_room", "([\"rno\":1002,])");
        Assert.True(Program.RunUntil(() => SceneM.CurrScene == "Pathing" && !SceneM.IsLoading && MainMenu.instance != null, 200));
        Assert.True(Program.RunUntil(() => bag.LastState() == 1501, 200));

        // five pages of talk, then on to 1510
        for (int i = 0; i < 5; i++)
        {
            // Up to 400 frames, because each page has to show its next-page button before it can
            // be clicked.
            Assert.True(Program.RunUntil(() => MenuFactory.dialog != null && MenuFactory.dialog.GetComponent<Dialog>().dcOb.nextPageButton.gameObject.activeSelf, 400));
            MenuFactory.dialog.GetComponent<Dialog>().dcOb.nextPageButton.SendMessage("OnClick");
        }
        Assert.True(Program.RunUntil(() => bag.LastState() == 1510, 100));
        GameObject button = GameObject.Find("/新界面/主界面/Panel/DownButtons/声望");
        GameObject newFunc = U3DUtil.FindChildDeep(button, "声望按钮");
        Assert.False(newFunc.activeSelf);
        // The client reaching 1510 does not show the button; it appears only once the step is set
        // on the user.
        bag.SetStep(1510);

        // the new function button flies into its place and can be pressed once there
        Assert.True(Program.RunUntil(() => newFunc.activeSelf, 100));
        // The collider stays off while the button flies, so it cannot be pressed before it reaches
        // its place.
        Assert.False(newFunc.GetComponent<BoxCollider>().enabled);
        Assert.True(Program.RunUntil(() => newFunc.GetComponent<BoxCollider>().enabled, 200));
        Assert.Equal(Vector3.zero, newFunc.transform.localPosition);
        // then the guide points at the reputation button
        Assert.True(Program.RunUntil(() => button.GetComponentInChildren<GuideUI>() != null, 200));

        // in the reputation screen (as its daily task opens it) at the upgrade button, then the close button
        DailyTaskUI.GoToTarget(2);
        bag.Pointed("/新界面/全屏界面挂载点/Reputation(Clone)/InfoPanel(Clone)/Panel/按钮(右->左)/1").SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.LastState() == 1520, 100));
        bag.SetStep(1520);
        Assert.True(Program.RunUntil(() => bag.LastState() == 1512, 100));
        bag.Pointed("/新界面/全屏界面挂载点/Reputation(Clone)/InfoPanel(Clone)/Panel/按钮(右->左)/0").SendMessage("OnClick");

        // a page of talk, the world map; in the instance panel the next instance is entered
        Assert.True(Program.RunUntil(() => MenuFactory.dialog != null && MenuFactory.dialog.GetComponent<Dialog>().dcOb.nextPageButton.gameObject.activeSelf, 400));
        MenuFactory.dialog.GetComponent<Dialog>().dcOb.nextPageButton.SendMessage("OnClick");
        WorldMapControl.lastInstance = string.Empty; // (no chapter opened before, as in a new process)
        bag.Pointed("/新界面/主界面/Panel/WorldMap/世界地图").SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => WorldMapControl.singleton != null, 100));
        // the chapter, from the world map's main line
        bag.SetUser("([\"vigor\":10,\"chapter_cp\":\"Newbie\",])");
        Assert.True(Program.RunUntil(() => ME.user.Query<string>("chapter_cp") == "Newbie", 100));
        InstanceTests.ChooseOnTheWorldMap("Newbie");
        Assert.True(Program.RunUntil(() => InstancePanel2.instance != null, 100));
        bag.Pointed("/新界面/全屏界面挂载点/InstancePanel2(Clone)/InfoPanel(Clone)/Panel/按钮(右->左)/1").SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.LastState() == 1600, 100));
        Assert.Equal("NewbieStep1500_2", bag.server.Last("CMD_ENTER_INSTANCE").AsMapping["name"].AsString);
    }

    [Fact]
    public void AMiracleIsActivatedOnceDueAndItsGodShownAfterTheReward()
    {
        bag.SetStep(2001);
        int now = Communicate.ServerTime;
        // The start is an hour ahead, so the miracle is not due yet.
        bag.SetUser("([\"miracle_time\":([1:([\"start_time\":" + (now + 3600) + ",]),]),])");
        MainMenuItem item = Item("MiracleActive");
        Assert.True(Program.RunUntil(() => item.gameObject.activeSelf, 100));
        Level(13);
        Assert.False(item.tip.gameObject.activeSelf);

        // not yet due: the activate button is grey and sends nothing (the button opens its screen)
        item.SendMessage("OnClick");
        MiracleActiveUI ui = Open<MiracleActiveUI>();
        Assert.True(GrayCtr.IsGray(ui.btnActive.gameObject));
        ui.btnActive.SendMessage("OnClick");
        Program.RunUntil(() => false, 5);
        Assert.Null(bag.server.Last("CMD_MIRACLE"));

        // A start ten seconds in the past makes it due: the button is no longer grey and the tip
        // lights.
        bag.SetUser("([\"miracle_time\":([1:([\"start_time\":" + (now - 10) + ",]),]),])");
        Assert.True(Program.RunUntil(() => !GrayCtr.IsGray(ui.btnActive.gameObject) && item.tip.gameObject.activeSelf, 100));
        ui.btnActive.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_MIRACLE") != null, 100));
        Assert.Equal(1, bag.server.Last("CMD_MIRACLE").AsMapping["miracle_id"].AsInt);

        // (an animated reward dialog of an earlier test, closed before its animation ended, would hold this one back)
        RewardDialog.isWait = false;
        bag.Push("MSG_NOTIFY_ACTIVITE_MIRACLE", "([\"miracle_id\":1,])");
        RewardDialog reward = Open<RewardDialog>();
        // the god shows in a pet's frame, not an item's
        RewardItem god = reward.GetComponentsInChildren<RewardItem>().Single();
        Assert.True(god.petFrame.activeSelf && !god.itemFrame.activeSelf);
        reward.confirmBtn.SendMessage("OnClick");
        // Confirming destroys the activation screen and opens MiracleUI2 on rank 1.
        Assert.True(Program.RunUntil(() => MiracleUI2.instance != null && ui == null, 100));
        Assert.Equal(1, MiracleUI2.selectedRank);
    }

    [Fact]
    public void TheEscortScreenListsItsRewardsAndJoinsWhenTheFeeIsPaid()
    {
        int now = Communicate.ServerTime;
        bag.Push("msg_notify_activity_time", "([\"task_name\":\"escort\",\"start_time\":" + (now - 10) + ",\"end_time\":" + (now + 3600) + ",])");
        bag.SetUser("([\"money\":100,\"escort_info\":([\"score\":5,]),])");
        Level(2);
        Assert.True(EscortManager.IsOpen());

        EscortUI.Show();
        EscortUI ui = Open<EscortUI>();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_GET_ESCORT_INFO") != null, 100));
        // The 5 is the score from escort_info.
        Assert.Equal(string.Format(L.Escort_4, 5), ui.lbTip2.text);
        bag.Push("MSG_NOTIFY_ESCORT_INFO", "([\"top_info\":({([\"score\":30,\"user_name\":\"先锋\",]),}),\"num\":2,])");
        // Five reward rows; row 2 gets the top player's name from MSG_NOTIFY_ESCORT_INFO.
        Assert.True(Program.RunUntil(() => ui.items.Count == 5, 100));
        Assert.Contains("先锋", ui.items[2].data.AsMapping["desc"].AsString);
        Assert.Equal(new[] { ui.items[0] }, ui.items.Where(i => i.selectedOb.activeSelf)); // its first reward only is marked
        Assert.Equal(ui.items[0].data.AsMapping["desc"].AsString, ui.GetComponentInChildren<ScrollInfoPanel>().scrollText.GetComponentInChildren<UILabel>().text);

        // the fee is 500 a level: 100 money is not enough
        ui.btnJoin.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => MessageM.dialog != null && MessageM.dialog.GetComponent<MessageDialog>().contentOb.text == L.Escort_7, 100));
        Assert.Null(bag.server.Last("CMD_START_ESCORT"));

        bag.SetUser("([\"money\":1000,])");
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("money") == 1000, 100));
        ui.btnJoin.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_START_ESCORT") != null, 100));
    }

    // before its start the escort screen counts down with its join greyed; at the start time it opens
    [Fact]
    public void TheEscortCountsDownToItsStartAndOnlyThenJoins()
    {
        int now = Communicate.ServerTime;
        // The escort starts 4 seconds from now.
        bag.Push("msg_notify_activity_time", "([\"task_name\":\"escort\",\"start_time\":" + (now + 4) + ",\"end_time\":" + (now + 3600) + ",])");
        bag.SetUser("([\"money\":1000,\"escort_info\":([\"score\":5,]),])");
        Level(2);
        Assert.True(Program.RunUntil(() => EscortManager.startTime == now + 4, 100));
        EscortUI.Show();
        EscortUI ui = Open<EscortUI>();
        Assert.Equal(L.Escort_1, ui.lbTip1.text);
        Assert.True(GrayCtr.IsGray(ui.btnJoin.gameObject));
        ui.btnJoin.SendMessage("OnClick");
        // 2000 frames are enough to cover the 4-second countdown.
        Assert.True(Program.RunUntil(() => !GrayCtr.IsGray(ui.btnJoin.gameObject), 2000));
        // The click made while the button was grey sent nothing.
        Assert.Null(bag.server.Last("CMD_START_ESCORT"));
        Assert.Equal(L.Escort_3, ui.lbTip1.text);
        ui.btnJoin.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_START_ESCORT") != null, 100));
    }

    [Fact]
    public void AnEscortRewardIsFetchedOnlyAfterTheEscortEnds()
    {
        int now = Communicate.ServerTime;
        bag.Push("msg_notify_activity_time", "([\"task_name\":\"escort\",\"start_time\":" + (now - 10) + ",\"end_time\":" + (now + 3600) + ",])");
        // Kind 2 has one reward waiting.
        bag.SetUser("([\"escort_bonus\":([2:1,]),])");
        Assert.True(Program.RunUntil(() => EscortManager.IsOpen() && ME.user.Query("escort_bonus/2") != null, 100));
        EscortUI.Show();
        ScrollInfoPanel info = Open<EscortUI>().GetComponentInChildren<ScrollInfoPanel>();

        // while the escort runs its reward waits
        info.GetButton(1).SendMessage("OnClick");
        Program.RunUntil(() => false, 3);
        Assert.Null(bag.server.Last("CMD_GET_ESCORT_BONUS"));

        // once it is over, the first kind with a reward is fetched
        bag.Push("msg_notify_activity_time", "([\"task_name\":\"escort\",\"start_time\":" + (now - 100) + ",\"end_time\":" + (now - 10) + ",])");
        Assert.True(Program.RunUntil(() => !EscortManager.IsOpen(), 100));
        info.GetButton(1).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_GET_ESCORT_BONUS") != null, 100));
        Assert.Equal(2, bag.server.Last("CMD_GET_ESCORT_BONUS").AsMapping["i"].AsInt);
    }

    [Fact]
    public void TheOnlineRewardDueLightsTheRegisterButtonAndIsFetchedFromTheRegistrationScreen()
    {
        int now = Communicate.ServerTime;
        MainMenuItem register = MainMenu.instance.registerBtn.GetComponent<MainMenuItem>();
        bag.SetUser("([\"can_sign_in\":3,\"online_bonus\":([\"id\":0,\"start_time\":" + now + ",]),])");
        // The first reward falls due 60 seconds after its start_time.
        Assert.True(Program.RunUntil(() => OnlineRewardManager.onlineRewardTime == now + 60, 100));
        Level(14);
        Assert.False(register.tip.gameObject.activeSelf);

        // the first reward's minute is up
        bag.SetUser("([\"online_bonus\":([\"id\":0,\"start_time\":" + (now - 100) + ",]),])");
        Assert.True(Program.RunUntil(() => register.tip.gameObject.activeSelf, 100));

        register.SendMessage("OnClick");
        RegisterRewardUI ui = Open<RegisterRewardUI>();
        ui.onlineRewardBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_GET_ONLINE_BONUS") != null, 100));

        // the server gives it and starts the next one's five minutes
        bag.SetUser("([\"online_bonus\":([\"id\":1,\"start_time\":" + now + ",]),])");
        // More than 240 seconds left shows the new five-minute (300 s) wait has taken effect.
        Assert.True(Program.RunUntil(() => OnlineRewardManager.remainTime > 240, 100));
        int r = OnlineRewardManager.remainTime;
        // Hours, minutes and seconds, two digits each: 299 seconds gives 00, 04, 59.
        Assert.Equal(string.Format(L.Register_15, (r / 3600).ToString("D2"), (r % 3600 / 60).ToString("D2"), (r % 60).ToString("D2")), ui.onlineRewardLabel.text);

        // the next one not yet due: the button shows what it gives and when, and fetches nothing
        ui.onlineRewardBtn.SendMessage("OnClick");
        OnlineRewardDialog dialog = Open<OnlineRewardDialog>();
        // Still only the one fetch sent earlier.
        Assert.Single(bag.server.Received, c => c.Key == "CMD_GET_ONLINE_BONUS");
        RewardItem money = dialog.content.GetComponentsInChildren<RewardItem>().Single();
        Assert.Contains("2000", money.info.text);
        Assert.True(money.itemFrame.activeSelf && !money.petFrame.activeSelf);
        Assert.Equal(L.DIALOG_5, dialog.lbConfirm.text);
        UnityEngine.Object.Destroy(dialog.gameObject);

        ui.GetComponentInChildren<ScrollInfoPanel>().GetButton(0).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => ui == null, 10));
        // With the reward fetched and the next one not due, the tip goes off.
        Assert.False(register.tip.gameObject.activeSelf);
    }
    // the new server's sign-in: its days show their rewards (sign_in_newbie's money a day more each day), the days signed
    // checked; the next day signs in, a day signed does not
    [Fact]
    public void TheSignInShowsItsDaysAndTheNextOneSignsIn()
    {
        // Two days signed, so the third day is the next one.
        bag.SetUser("([\"can_sign_in\":2,\"sign_in\":2,])");
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("sign_in") == 2, 100));
        MainMenu.instance.registerBtn.SendMessage("OnClick");
        RegisterRewardUI ui = Open<RegisterRewardUI>();
        string money = RewardM.GetTargetName("money");
        // Day d gives d × 1000 money: day 3 gives 3000.
        Assert.Equal(Enumerable.Range(1, 10).Select(d => money + " x" + d * 1000),
            ui.itemList.Select(i => U3DUtil.FindChildDeep(i.gameObject, "Label").GetComponent<UILabel>().text));

        // The first day is already signed, so it sends nothing.
        ui.itemList[0].SendMessage("OnClick");
        Program.RunUntil(() => false, 5);
        Assert.Null(bag.server.Last("CMD_DO_SIGN_IN_BONUS"));
        ui.itemList[2].SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_DO_SIGN_IN_BONUS") != null, 100));
        Assert.Equal("newbie", bag.server.Last("CMD_DO_SIGN_IN_BONUS").AsMapping["arg0"].AsString);
        // [ffc75a] is NGUI's colour tag in front of the text.
        Assert.Equal("[ffc75a]" + money + " x3000", ui.GetComponentInChildren<ScrollInfoPanel>().scrollText.GetComponentInChildren<UILabel>().text);
    }
    // the world boss's button shows while the world boss runs, counting down to the player's next fight, and goes when it ends
    [Fact]
    public void TheWorldBossButtonShowsWhileItRunsAndCountsDownToTheNextFight()
    {
        int now = Communicate.ServerTime;
        MainMenuItem item = Item("WorldBoss");
        Assert.False(item.gameObject.activeSelf);
        bag.Push("msg_notify_activity_time", "([\"task_name\":\"world_boss\",\"start_time\":" + (now - 10) + ",\"end_time\":" + (now + 3600) + ",])");
        Assert.True(Program.RunUntil(() => item.gameObject.activeSelf, 100));

        UILabel label = item.transform.Find("Label").GetComponent<UILabel>();
        bag.SetUser("([\"world_boss_fight_time\":" + (now + 90) + ",])");
        // 90 seconds to the next fight shows 01 in the minutes.
        Assert.True(Program.RunUntil(() => label.text.StartsWith("01："), 100));
        bag.SetUser("([\"world_boss_fight_time\":" + (now - 1) + ",])");
        // With the fight time in the past, the label is empty.
        Assert.True(Program.RunUntil(() => label.text == string.Empty, 100));

        bag.Push("msg_notify_activity_time", "([\"task_name\":\"world_boss\",\"start_time\":" + (now - 3600) + ",\"end_time\":" + (now - 10) + ",])");
        Assert.True(Program.RunUntil(() => !item.gameObject.activeSelf, 100));
    }

    [Fact]
    public void TheLotteryBoxShowsWhileItsActivityRunsAndDrawsOnlyWithTheGemsForADraw()
    {
        int now = Communicate.ServerTime;
        MainMenuItem item = Item("LotteryBox");
        Assert.False(item.gameObject.activeSelf);
        bag.Push("msg_notify_server_condition", "([\"type\":\"lottery\",\"extra_data\":([\"cost_map\":([\"one\":10,\"ten\":90,]),"
            + "\"activity_time\":([\"start_time\":" + (now - 10) + ",\"end_time\":" + (now + 5400) + ",]),]),])");
        Assert.True(Program.RunUntil(() => item.gameObject.activeSelf && LotteryBoxM.remainTime > 0, 100));

        item.SendMessage("OnClick");
        LotteryBox box = Open<LotteryBox>();
        Assert.Equal("10", U3DUtil.FindChildDeep(box.gameObject, "Price(one)/Label").GetComponent<UILabel>().text);
        // The box shows 2 for the 5400 seconds left.
        Assert.Equal(string.Format(L.LotteryBox_9, 2), box.time.text);

        // too few gems: the recharge dialog, no draw
        bag.SetUser("([\"gem\":5,])");
        U3DUtil.FindChild(box.gameObject, "OneBtn").SendMessage("OnClick");
        // The recharge prompt is a menu, so its tip is read from current_menu; it is hidden before
        // going on.
        Assert.Equal(L.MenuFactory_1, ME.dbase.Query("current_menu/parsed").AsMapping["tip"].AsString);
        MenuFactory.HideMenu();
        bag.SetUser("([\"gem\":10,])");
        Assert.True(Program.RunUntil(() => ME.user.QueryGem() == 10, 100));
        U3DUtil.FindChild(box.gameObject, "OneBtn").SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_LOTTERY") != null, 100));
        Assert.Equal("one", bag.server.Last("CMD_LOTTERY").AsMapping["arg0"].AsString);
        // The box is only hidden while the reward shows; it is not destroyed.
        Assert.False(box.gameObject.activeSelf);

        // the draw's reward; confirmed, the box is back
        RewardDialog.isWait = false;
        bag.Push("msg_notify_lottery_bonus", "([\"type\":\"one\",\"all_bonus\":({([\"type\":\"blacksmith_enchant\",\"enchant_id\":1,\"amount\":1,]),}),])");
        // Confirm stays grey while the reward animates, so the wait is long.
        Assert.True(Program.RunUntil(() => AnimationRewardDialog.instance != null && !GrayCtr.IsGray(AnimationRewardDialog.instance.btnConfirm.gameObject), 300));
        // drawn again from the reward (MsgNotifyLotteryBonus's Again), then confirmed
        AnimationRewardDialog.instance.btnAgain.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Received.Count(c => c.Key == "CMD_LOTTERY") == 2, 100));
        AnimationRewardDialog.instance.btnConfirm.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => box.gameObject.activeSelf, 10));

        // the pet page (5) must keep a place for a pet drawn: ten draws with four pets, one draw with five, are refused
        for (int i = 0; i < 4; i++) bag.Give("lottery-pet-" + i, 6001, GameUtil.MakePos(2, i), 1);
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(2).Count == 4, 100));
        // Cleared so that the assertion reads the dialog this click puts up, not an older one.
        MessageM.dialog = null;
        U3DUtil.FindChild(box.gameObject, "TenBtn").SendMessage("OnClick");
        Assert.Equal(L.LotteryBox_11, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);
        bag.Give("lottery-pet-4", 6001, GameUtil.MakePos(2, 4), 1);
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(2).Count == 5, 100));
        U3DUtil.FindChild(box.gameObject, "OneBtn").SendMessage("OnClick");
        Program.RunUntil(() => false, 5);
        // Still 2: the one-draw click sent nothing.
        Assert.Equal(2, bag.server.Received.Count(c => c.Key == "CMD_LOTTERY"));

        // room for pets again: ten draws want ten free places in the bag, refused with nine; drawn with ten and the ten's gems
        bag.SetUser("([\"gem\":90,\"container_size\":([\"1\":9,\"2\":20,]),])");
        Assert.True(Program.RunUntil(() => ME.user.QueryGem() == 90 && ContainerM.GetFreePosCount(ME.user, 1) == 9 && !GameUtil.CheckPetFull(), 100));
        MessageM.dialog = null;
        U3DUtil.FindChild(box.gameObject, "TenBtn").SendMessage("OnClick");
        Assert.Equal(L.LotteryBox_4, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);
        bag.SetUser("([\"container_size\":([\"1\":10,\"2\":20,]),])");
        Assert.True(Program.RunUntil(() => ContainerM.GetFreePosCount(ME.user, 1) == 10, 100));
        U3DUtil.FindChild(box.gameObject, "TenBtn").SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Received.Count(c => c.Key == "CMD_LOTTERY") == 3, 100));
        Assert.Equal("ten", bag.server.Last("CMD_LOTTERY").AsMapping["arg0"].AsString);
        bag.Push("msg_notify_lottery_bonus", "([\"type\":\"ten\",\"all_bonus\":({([\"type\":\"blacksmith_enchant\",\"enchant_id\":1,\"amount\":1,]),}),])");
        Assert.True(Program.RunUntil(() => AnimationRewardDialog.instance != null && !GrayCtr.IsGray(AnimationRewardDialog.instance.btnConfirm.gameObject), 300));
        AnimationRewardDialog.instance.btnConfirm.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => box.gameObject.activeSelf, 10));
        U3DUtil.FindChild(box.gameObject, "Canel").SendMessage("OnClick");
        // Unity's == reports the destroyed box as null.
        Assert.True(box == null);
    }

    // the lottery's countdown ends with its box open: its button goes, the box tells it is over and a draw is refused
    [Fact]
    public void TheLotteryEndingWithItsBoxOpenHidesItsButtonAndRefusesADraw()
    {
        int now = Communicate.ServerTime;
        MainMenuItem item = Item("LotteryBox");
        bag.SetUser("([\"gem\":10,])");
        bag.Push("msg_notify_server_condition", "([\"type\":\"lottery\",\"extra_data\":([\"cost_map\":([\"one\":10,\"ten\":90,]),"
            + "\"activity_time\":([\"start_time\":" + (now - 10) + ",\"end_time\":" + (now + 4) + ",]),]),])");
        Assert.True(Program.RunUntil(() => item.gameObject.activeSelf && LotteryBoxM.remainTime > 0 && ME.user.QueryGem() == 10, 100));
        item.SendMessage("OnClick");
        LotteryBox box = Open<LotteryBox>();
        Assert.StartsWith(string.Format(L.LotteryBox_2, "00", string.Empty), box.time.text);

        // 2000 frames outlast the 4 seconds left.
        Assert.True(Program.RunUntil(() => !item.gameObject.activeSelf, 2000));
        Assert.Equal(L.LotteryBox_10, box.time.text);
        MessageM.dialog = null;
        U3DUtil.FindChild(box.gameObject, "OneBtn").SendMessage("OnClick");
        Assert.Equal(L.LotteryBox_10, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);
        Program.RunUntil(() => false, 5);
        Assert.Null(bag.server.Last("CMD_LOTTERY"));
        // The refused draw also closes the box.
        Assert.True(box == null);
    }

    // the world map pressed in the frame that the server's move into an instance is handled, after it (NGUI hands a tap
    // on in its Update, after the Scheduler's): its prefab comes the next frame, once the city has gone and before the
    // instance's level is up, and is put up nowhere (in Unity the late callback's access to the destroyed hard point
    // fails); not left at the root over the instance
    [Fact]
    public void TheWorldMapPressedAsTheServerMovesThePlayerIntoAnInstanceIsNotLeftOverTheInstance()
    {
        TapWhileLoading tap = new GameObject("UICamera").AddComponent<TapWhileLoading>(); // the city's, which goes with it
        tap.button = MainMenu.instance.worldMap.gameObject;
        bag.Push("msg_enter_room", "([\"rno\":2001,])");
        Assert.True(Program.RunUntil(() => SceneM.CurrScene == "Instance" && !SceneM.IsLoading, 300));
        Program.RunUntil(() => false, 5);
        // The tap really came while the level was loading.
        Assert.True(tap.tapped);
        // No world map may be left anywhere, the root included.
        Assert.True(UnityEngine.Object.FindObjectOfType<WorldMapControl>() == null);
    }
}

// taps a button in its Update in the first frame that a level is loading
public class TapWhileLoading : MonoBehaviour
{
    public GameObject button;
    public bool tapped;

    void Update()
    {
        // tapped limits it to one tap, in the first frame that IsLoading is true.
        if (!tapped && button != null && SceneM.IsLoading)
        {
            button.SendMessage("OnClick");
            tapped = true;
        }
    }
}
