using System;
using System.Linq;
using Logic;
using Logic.LPC;
using UnityEngine;
using Xunit;

// The arena, ladder and qualifying screens of a logged-in user, fed by the server stand-in
public class ArenaTests : IDisposable
{
    readonly BagTests bag = new BagTests();

    /// <summary>
    /// These statics outlive each test instance, so they are reset here to what a fresh process
    /// has; otherwise one test's duel, qualifying or activity data would show in the next.
    /// </summary>
    public void Dispose()
    {
        DuelM.duelInfo = DuelM.topInfo = null;
        QualifyingM.fightersTarget = null;
        QualifyingM.FightTimes = 0;
        QualifyingM.bonusInfo = QualifyingM.petList = null;
        QualifyingM.needLevel = 0;
        Arena.selectedIndex = 0; // (the tab the arena opens on, as a new process has it)
        ActivityM.warfameStartTime = ActivityM.warfamekEndTime = 0;
        bag.Dispose();
    }

    /// <summary>
    /// One target as LPC text, with a trailing comma so several can be concatenated into an array
    /// or mapping; level 12 is what the rows show as "Lv.12".
    /// </summary>
    static string Foe(string rid, int rank)
    {
        return "([\"rid\":\"" + rid + "\",\"name\":\"" + rid + "\",\"level\":12,\"style\":1,\"rank\":" + rank + ",\"arena_score\":80,\"arena\":([\"challenge_times\":4,\"win_times\":1,]),]),";
    }

    // arena data with 15 targets foe0..foe14, the remain challenges, the beaten targets and a lost fight in the record
    static string ArenaData(int remain, int resets, int maxReset, string result)
    {
        // Fifteen targets, which the challenge panel shows as three rows of five: foe0..foe4,
        // foe5..foe9 and foe10..foe14.
        string targets = string.Concat(Enumerable.Range(0, 15).Select(i => "\"foe" + i + "\","));
        string info = string.Concat(Enumerable.Range(0, 15).Select(i => "\"foe" + i + "\":" + Foe("foe" + i, 30)));
        // result maps a target's rid to 1 once it is beaten; the single record entry (type 2,
        // foe3) is the one the revenge steps use.
        return "\"arena\":([\"remain_times\":" + remain + ",\"reset_times\":" + resets + ",\"max_reset_times\":" + maxReset +
            ",\"targets\":({" + targets + "}),\"target_info\":([" + info + "]),\"bonus\":({0,0,0,}),\"result\":([" + result +
            "]),\"record\":({([\"type\":2,\"name\":\"foe3\",\"rank\":30,\"time\":\"20261211120000\",]),}),]),";
    }

    // then the server puts the user in the arena
    Arena EnterArena(int remain, int resets, int maxReset)
    {
        bag.SetUser("([\"gem\":100,\"status\":([\"ARENA\":1,])," + ArenaData(remain, resets, maxReset, "") + "])");
        // RunUntil reports whether the condition came true within that many passes; the Assert
        // turns a timeout into a failure rather than a hang.
        Assert.True(Program.RunUntil(() => ME.user.Query<int>("arena/remain_times") == remain && ME.user.status.CheckStatus("ARENA"), 100));

        // as SDTGroupItem.OpenAernaUI: the server answers by moving the user into the arena room
        Operation.CmdStartArena.Go();
        // The command must have left before the room message is pushed, as the server would answer
        // it.
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_START_ARENA") != null, 100));
        // Room 3001 is the arena room throughout these tests, for the arena, qualifying and duel
        // alike.
        bag.server.Push("msg_enter_room", LPCRestoreString.RestoreFromString("([\"rno\":3001,])"));
        // The scene load takes more passes, hence 200; infoPanel is checked too because the
        // buttons are reached through it.
        Assert.True(Program.RunUntil(() => SceneM.CurrScene == "Arena" && !SceneM.IsLoading && Arena.singleton != null && Arena.singleton.infoPanel != null, 200));
        Program.RunUntil(() => false, 3);
        // A few more passes and a six-second frame go by before the screen is used.
        Engine.Frame(6f);
        return Arena.singleton;
    }

    // the message shown, if any
    static string Message()
    {
        // Null when no dialog is up, so an Assert.Equal against a text fails instead of throwing.
        return MessageM.dialog == null ? null : MessageM.dialog.GetComponent<MessageDialog>().contentOb.text;
    }

    static void Confirm()
    {
        Assert.NotNull(MenuFactory.dialog);
        // One pass between the dialog's appearance and the click on its confirm button.
        Program.RunUntil(() => false, 1);
        U3DUtil.FindChildDeep(MenuFactory.dialog, "confirmButton").SendMessage("OnClick");
    }

    [Fact]
    public void ArenaChallengeRefreshBoxRevengeAndLeaveGoToTheServerAndTheTargetsFollowIt()
    {
        Arena arena = EnterArena(5, 0, 0);
        // The tab buttons go 0 ladder, 1 challenges, 2 chop, 3 record, the same order as the
        // panels checked in the daily test.
        arena.buttons[1].SendMessage("OnClick");
        ChallengePlayers row = arena.challengePanel.playerList[0];
        Assert.Equal("foe0", row.players[0].rid);
        Assert.Equal("Lv.12", row.players[0].levelLabel.text);
        // the rows below hold the next fives of the server's fifteen targets
        Assert.Equal("foe5", arena.challengePanel.playerList[1].players[0].rid);
        Assert.Equal("foe14", arena.challengePanel.playerList[2].players[4].rid);

        // Nothing is selected on entry; a tap selects exactly the tapped icon.
        Assert.DoesNotContain(arena.challengePanel.playerList.SelectMany(r => r.players), p => p.selectedOb.activeSelf);
        row.players[2].SendMessage("OnClick");
        Assert.Equal(new[] { row.players[2] }, arena.challengePanel.playerList.SelectMany(r => r.players).Where(p => p.selectedOb.activeSelf));
        Assert.True(bag.Press(arena.infoPanel, "fightBtn"));
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_ARENA_CHALLENGE") != null, 100));
        // The challenge carries the selected target's rid: row 0, slot 2 is foe2.
        Assert.Equal("foe2", bag.server.Last("CMD_ARENA_CHALLENGE").AsMapping["rid"].AsString);

        // the server's result marks the beaten target
        bag.SetUser("([" + ArenaData(4, 0, 0, "\"foe2\":1,") + "])");
        // Only foe2 is in result, so only its icon turns killed.
        Assert.True(Program.RunUntil(() => row.players[2].IsKilled, 100));
        Assert.False(row.players[1].IsKilled);

        // refreshing the targets costs COST's gems: a gem short asks for a recharge
        bag.SetUser("([\"gem\":" + (COST.CHEST_REFRESH - 1) + ",])");
        // CHEST_REFRESH - 1 gems is one short: the first confirm accepts the cost, which brings up
        // the recharge tip instead of a command.
        Assert.True(Program.RunUntil(() => ME.user.QueryGem() == COST.CHEST_REFRESH - 1, 100));
        Assert.True(bag.Press(arena.infoPanel, "refreshBtn"));
        Confirm();
        Program.RunUntil(() => false, 2);
        Assert.Equal(L.MenuFactory_1, ME.dbase.Query("current_menu/parsed/tip").AsString);
        // whose confirm opens the store over the arena level
        Confirm();
        // The recharge confirm opens the store; it is closed again before the refresh is retried
        // with enough gems.
        Assert.True(Program.RunUntil(() => UnityEngine.Object.FindObjectOfType<AppstoreUI>() != null, 100));
        FullScreenUICtr.Close();
        // Nothing was sent while the gems were short.
        Assert.Null(bag.server.Last("CMD_ARENA_REFRESH_TARGET"));
        bag.SetUser("([\"gem\":" + COST.CHEST_REFRESH + ",])");
        Assert.True(Program.RunUntil(() => ME.user.QueryGem() == COST.CHEST_REFRESH, 100));
        Assert.True(bag.Press(arena.infoPanel, "refreshBtn"));
        Confirm();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_ARENA_REFRESH_TARGET") != null, 100));

        // the row's box opens once all its five targets are beaten
        row.rewardBox.SendMessage("OnClick");
        // Tapped before its five are beaten, the box only shows ChallengePlayers_1.
        Assert.Equal(L.ChallengePlayers_1, Message());
        // foe0..foe4 beaten is the whole first row, which sets killAll.
        bag.SetUser("([" + ArenaData(4, 0, 0, string.Concat(Enumerable.Range(0, 5).Select(i => "\"foe" + i + "\":1,"))) + "])");
        Assert.True(Program.RunUntil(() => row.killAll, 100));
        row.rewardBox.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_ARENA_OPEN_BOX") != null, 100));
        // level is the row's index: the first row sends 0.
        Assert.Equal(0, bag.server.Last("CMD_ARENA_OPEN_BOX").AsMapping["level"].AsInt);

        // revenge from the record
        arena.buttons[3].SendMessage("OnClick");
        // The record item whose revenge button is up, foe3's lost fight.
        ArenaRecordItem record = arena.recordPanel.grid.GetComponentsInChildren<ArenaRecordItem>().First(r => r.revengeBtn.activeSelf);
        record.revengeBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_ARENA_REVENGE") != null, 100));
        Assert.Equal("foe3", bag.server.Last("CMD_ARENA_REVENGE").AsMapping["player_name"].AsString);
        // in the cool down of a lost fight the revenge is asked first
        bag.SetUser("([\"ladder\":([\"fail_time\":" + (Communicate.ServerTime + 300) + ",]),])");
        // fail_time five minutes ahead puts the user in the cool down.
        Assert.True(Program.RunUntil(() => ArenaM.GetLadderFailTime() > Communicate.ServerTime, 100));
        record.revengeBtn.SendMessage("OnClick");
        Program.RunUntil(() => false, 3);
        // Still only the revenge sent before the cool down: the tap only asks.
        Assert.Single(bag.server.Received, c => c.Key == "CMD_ARENA_REVENGE");
        Confirm();
        Assert.True(Program.RunUntil(() => bag.server.Received.Count(c => c.Key == "CMD_ARENA_REVENGE") == 2, 100));

        Assert.True(bag.Press(arena.infoPanel, "returnBtn"));
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_LEAVE_ARENA") != null, 100));
    }

    void Status(string status)
    {
        // Each call replaces the status mapping, so "([])" takes the user out of the arena.
        bag.SetUser("([\"status\":" + status + ",])");
        // The wait compares the ARENA flag with whether the text names it, so the same helper
        // serves entering and leaving.
        Assert.True(Program.RunUntil(() => ME.user.status.CheckStatus("ARENA") == status.Contains("ARENA"), 100));
    }

    // the daily screen, as the city's 日常 button opens it, lists every task the server has not closed (the task
    // instances' 23 and 24 from level 30); the arena tasks' go buttons each start the arena, which the server's move into
    // the arena room opens on the task's tab: the challenges (16, 17), the chop (18), the ladder (19)
    [Fact]
    public void TheDailyArenaGoButtonsOpenTheArenaOnTheirTab()
    {
        bag.SetUser("([" + ArenaData(5, 0, 0, "") + "])");
        Assert.True(Program.RunUntil(() => ME.user.Query<int>("arena/remain_times") == 5, 100));
        // Pairs of daily task id and expected tab, indexed as the buttons: 0 ladder, 1 challenges,
        // 2 chop, 3 record.
        foreach (var (task, tab) in new[] { (18, 2), (16, 1), (19, 0), (17, 1) })
        {
            // Counted first so each pass waits for its own CMD_START_ARENA, not one from an
            // earlier pass.
            int sent = bag.server.Received.Count(c => c.Key == "CMD_START_ARENA");
            Program.RunUntil(() => false, 2);
            GameObject.Find("/新界面/主界面/Panel/DownButtons/日常").SendMessage("OnClick");
            DailyTaskUI ui = null;
            Assert.True(Program.RunUntil(() => (ui = UnityEngine.Object.FindObjectOfType<DailyTaskUI>()) != null, 100));
            Program.RunUntil(() => false, 3);
            DailyTaskGroupItem[] tasks = ui.grid.GetComponentsInChildren<DailyTaskGroupItem>();
            // Tasks 1..37 with 23 and 24 left out: 35 entries.
            Assert.Equal(Enumerable.Range(1, 37).Except(new[] { 23, 24 }), tasks.Select(t => t.taskID).OrderBy(t => t));
            tasks.Single(t => t.taskID == task).SendMessage("OnClick");
            ui.infoPanel.GetButton(2).SendMessage("OnClick");
            Assert.True(Program.RunUntil(() => bag.server.Received.Count(c => c.Key == "CMD_START_ARENA") == sent + 1, 100));
            // The ARENA status is set before the room move, as the arena scene expects of a user
            // put in the arena.
            Status("([\"ARENA\":1,])");
            bag.Enter(3001, "Arena");
            Assert.True(Program.RunUntil(() => Arena.singleton != null && Arena.singleton.infoPanel != null, 100));
            Program.RunUntil(() => false, 3);
            Arena arena = Arena.singleton;
            // Exactly one tab marker is lit and exactly one panel is active, both at the task's
            // tab.
            Assert.Equal(new[] { tab }, Enumerable.Range(0, 4).Where(i => U3DUtil.FindChild(arena.buttons[i], "SelectedOb").activeSelf));
            GameObject[] panels = { arena.ladderPanel.gameObject, arena.challengePanel.gameObject, arena.chopPanel.gameObject, arena.recordPanel.gameObject };
            Assert.Equal(new[] { tab }, Enumerable.Range(0, 4).Where(i => panels[i].activeSelf));
            // out of the arena, back in the city
            Status("([])");
            // Back to room 1002 in the Pathing scene, so the next pass opens the daily screen from
            // the city.
            bag.Enter(1002, "Pathing");
        }
    }

    [Fact]
    public void AChopFightIsSentUntilADaysBestWaitsForItsRewardWhichTheBoxFetches()
    {
        Arena arena = EnterArena(5, 0, 0);
        // round_result 2 with three targets: slot 1 shows killed, slot 2 does not.
        bag.server.Push("msg_notify_chop_result", LPCRestoreString.RestoreFromString("([\"round_result\":2,\"targets\":({\"foe0\",\"foe1\",\"foe2\",}),])"));
        Program.RunUntil(() => false, 2);
        arena.buttons[2].SendMessage("OnClick");
        // no chop running (no CHOP status): its mask is not up
        Assert.False(arena.chopPanel.mask.activeSelf);
        Assert.True(arena.chopPanel.players[1].IsKilled);
        Assert.False(arena.chopPanel.players[2].IsKilled);
        Assert.DoesNotContain(arena.chopPanel.players, p => p.selectedOb.activeSelf); // its targets are not chosen ones
        Assert.True(bag.Press(arena.infoPanel, "fightBtn"));
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_ARENA_CHOP") != null, 100));
        Assert.True(bag.Press(arena.infoPanel, "refreshBtn"));
        Confirm();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_ARENA_REFRESH_CHOP_TARGET") != null, 100));

        // yesterday's best waits in the box: no fight before it is fetched
        int chops = bag.server.Received.Count(c => c.Key == "CMD_ARENA_CHOP");
        bag.SetUser("([\"chop\":([\"best_backup\":3,]),])");
        Assert.True(Program.RunUntil(() => arena.chopPanel.box.spriteName == "Box0", 100));
        Assert.True(bag.Press(arena.infoPanel, "fightBtn"));
        Assert.True(Program.RunUntil(() => Message() == L.ArenaChopPanel_12, 100));
        // Counted before the box is set: the refused fight adds no CMD_ARENA_CHOP.
        Assert.Equal(chops, bag.server.Received.Count(c => c.Key == "CMD_ARENA_CHOP"));
        arena.chopPanel.box.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_FETCH_CHOP_BONUS") != null, 100));

        // the chop settles at five: a reward fetched since the last five o'clock is taken, one fetched before is not
        int five = Communicate.ServerTime >= GameUtil.GetTodayTime(5) ? GameUtil.GetTodayTime(5) : GameUtil.GetYestodayTime(5);
        // five is the last five o'clock at or before now (today's if it has passed, else
        // yesterday's); a reward_time a minute after it counts as fetched, a minute before does
        // not.
        bag.SetUser("([\"chop\":([\"best_backup\":3,\"reward_time\":" + (five + 60) + ",]),])");
        Assert.True(Program.RunUntil(() => arena.chopPanel.box.spriteName == "OpenBox0", 100));
        bag.SetUser("([\"chop\":([\"best_backup\":3,\"reward_time\":" + (five - 60) + ",]),])");
        Assert.True(Program.RunUntil(() => arena.chopPanel.box.spriteName == "Box0", 100));

        // tapping a chop target marks that icon, none of the challenge rows' icons
        arena.chopPanel.players[1].SendMessage("OnClick");
        Assert.True(arena.chopPanel.players[1].selectedOb.activeSelf);
        Assert.DoesNotContain(arena.challengePanel.playerList.SelectMany(r => r.players), p => p.selectedOb.activeSelf);
        Assert.False(GrayCtr.IsGray(arena.infoPanel.GetButton(2)));
        // a slot the server gave no target (three targets, ten slots) grays the fight button
        arena.chopPanel.players[5].SendMessage("OnClick");
        Assert.True(GrayCtr.IsGray(arena.infoPanel.GetButton(2)));
    }

    // the chop's info: the day's best and yesterday's, each with its bonus, gem_cost_config's chop_rep (20) and chop_chip (2) a kill
    [Fact]
    public void TheChopInfoShowsTheDaysBestAndItsBonus()
    {
        Arena arena = EnterArena(5, 0, 0);
        arena.buttons[2].SendMessage("OnClick");
        // best 4 and backup 3 at chop_rep 20 and chop_chip 2 a kill: today 80 and 8, yesterday 60
        // and 6.
        bag.SetUser("([\"chop\":([\"best_result\":4,\"best_backup\":3,\"reward_time\":" + Communicate.ServerTime + ",]),])");
        UILabel info = arena.infoPanel.scrollText.GetComponentInChildren<UILabel>();
        Assert.True(Program.RunUntil(() => info.text.Contains(string.Format(L.ArenaChopPanel_8, 80, 8, "[ffc75a]")), 100));
        Assert.Contains(string.Format(L.ArenaChopPanel_11, 60, 6, "[ffc75a]"), info.text);
        Assert.Equal(string.Format(L.ArenaChopPanel_1, 4), arena.chopPanel.maxRecord.text);
    }

    [Fact]
    public void NoChallengesLeftIsRefusedWithoutAVipOrWhenTheResetsAreUsedUp()
    {
        // No challenges, no resets allowed: the revenge only shows Arena_13.
        Arena arena = EnterArena(0, 0, 0);
        arena.buttons[3].SendMessage("OnClick");
        ArenaRecordItem record = arena.recordPanel.grid.GetComponentsInChildren<ArenaRecordItem>().First(r => r.revengeBtn.activeSelf);
        record.revengeBtn.SendMessage("OnClick");
        Assert.Equal(L.Arena_13, Message());

        // the resets of the day used up
        bag.SetUser("([" + ArenaData(0, 2, 2, "") + "])");
        Assert.True(Program.RunUntil(() => ArenaM.GetResetTimes() == 2, 100));
        record.revengeBtn.SendMessage("OnClick");
        // Update brings the queued message up before it is read.
        MessageM.Update();
        Assert.Equal(L.Arena_14, Message());
        // Five more passes with nothing sent: neither the revenge nor a reset.
        Program.RunUntil(() => false, 5);
        Assert.Null(bag.server.Last("CMD_ARENA_REVENGE"));
        Assert.Null(bag.server.Last("CMD_ARENA_RESET_CHALLENGE_TIMES"));
    }

    // the second reset of the day costs twice gem_cost_config's arena_reset (50): with a gem short it is refused, then sent
    [Fact]
    public void NoChallengesLeftOffersTheResetAtItsCostAndSendsItWithTheGems()
    {
        // One of two resets used, so the next is the second: 2 × 50 = 100 gems, shown with 100 and
        // the one reset left.
        Arena arena = EnterArena(0, 1, 2);
        // 99 gems, one short of the 100.
        bag.SetUser("([\"gem\":99,])");
        Assert.True(Program.RunUntil(() => ME.user.QueryGem() == 99, 100));
        arena.buttons[3].SendMessage("OnClick");
        ArenaRecordItem record = arena.recordPanel.grid.GetComponentsInChildren<ArenaRecordItem>().First(r => r.revengeBtn.activeSelf);
        record.revengeBtn.SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        Assert.Equal(string.Format(L.Arena_15, 100, 1), ME.dbase.Query("current_menu/parsed/content").AsString);
        Confirm();
        // With a gem short, the confirm ends in Arena_17 and sends no reset.
        Assert.True(Program.RunUntil(() => Message() == L.Arena_17, 100));
        Assert.Null(bag.server.Last("CMD_ARENA_RESET_CHALLENGE_TIMES"));

        bag.SetUser("([\"gem\":100,])");
        Assert.True(Program.RunUntil(() => ME.user.QueryGem() == 100, 100));
        record.revengeBtn.SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        Confirm();
        // With 100 gems the confirm sends the reset and the revenge after it.
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_ARENA_RESET_CHALLENGE_TIMES") != null && bag.server.Last("CMD_ARENA_REVENGE") != null, 100));
    }

    [Fact]
    public void LadderRankingAndItsBonusThenTheLadderRewardAndALadderFightGoToTheServer()
    {
        // the ladder ranking activity, running, in the activity screen as ChargeBefore opens it: its menu entry shows its
        // page, which asks for the ranking
        bag.server.Push("msg_notify_server_condition", LPCRestoreString.RestoreFromString(
            "([\"type\":\"ladder_ranking\",\"extra_data\":([\"start_time\":0,\"end_time\":" + (Communicate.ServerTime + 3600) + ",]),])"));
        // The condition's end_time is an hour ahead, so the activity is running.
        Assert.True(Program.RunUntil(() => ActivityM.warfamekEndTime > 0, 100));
        FullScreenUICtr.Open("prefabs/Activity/ActivityUI", prefab => GameObjectLoader.InstantiateLayer(prefab, FullScreenHardPoint.instance.transform));
        Assert.True(Program.RunUntil(() => ActivityUI.singleton != null, 100));
        Program.RunUntil(() => false, 2);
        WarFame fame = ActivityUI.singleton.pages.OfType<WarFame>().Single();
        fame.menuHint.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_GET_LADDER_RANKING_INFO") != null, 100));
        bag.server.Push("msg_notify_ladder_ranking_info", LPCRestoreString.RestoreFromString("([\"rank\":3,\"ladder_ranking_info\":({([\"name\":\"foe1\",\"level\":20,]),}),])"));
        // The page holds five items while the server sent one ranking entry; foe1 lands in the
        // first.
        Assert.True(Program.RunUntil(() => ActivityM.GetWarFameRank() == 3 && fame.items.Count == 5, 100));
        Assert.Contains("foe1", fame.items[0].data.AsMapping["desc"].AsString);

        // the server grants the second bonus
        bag.SetUser("([\"ladder_rank_bonus\":2,])");
        // Bonus id 2 selects the second item, index 1.
        Assert.True(Program.RunUntil(() => fame.selectedItem == fame.items[1], 100));
        fame.getRewardBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_GET_LADDER_RANKING_BONUS") != null, 100));
        // The fetch carries the granted bonus's id, not the item index.
        Assert.Equal(2, bag.server.Last("CMD_GET_LADDER_RANKING_BONUS").AsMapping["id"].AsInt);
        FullScreenUICtr.Close();

        // the arena's ladder: targets from the server's message, the user in the last place
        bag.SetUser("([\"ladder_rank\":5,\"last_ladder_rank\":6,\"ladder_bonus_time\":0,])");
        // ladder_rank 5 against targets ranked 1 to 4 puts the user in the fifth slot;
        // ladder_bonus_time 0 leaves the last ranking's reward unfetched.
        Arena arena = EnterArena(5, 0, 0);
        arena.buttons[0].SendMessage("OnClick");
        bag.server.Push("msg_notify_ladder_targets", LPCRestoreString.RestoreFromString("([\"targets\":({" +
            string.Concat(Enumerable.Range(1, 4).Select(i => Foe("foe" + i, i))) + "}),])"));
        ArenaLadderPanel ladder = arena.ladderPanel;
        Assert.True(Program.RunUntil(() => ladder.players[1].playerName.gameObject.activeInHierarchy && ladder.players[1].playerName.text == "[b6ff83]foe2", 100));
        Assert.Equal(ME.GetRid(), ladder.players[4].Rid);

        // the last ranking's reward first
        Assert.DoesNotContain(ladder.players, p => p.selectOb.activeSelf);
        ladder.players[1].SendMessage("OnClick");
        Assert.Equal(new[] { ladder.players[1] }, ladder.players.Where(p => p.selectOb.activeSelf));
        Assert.True(bag.Press(arena.infoPanel, "fightBtn"));
        // While that reward waits, the fight is refused with ArenaLadderPanel_13.
        Assert.Equal(L.ArenaLadderPanel_13, Message());
        Assert.True(bag.Press(arena.infoPanel, "rewardBtn"));
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_FETCH_LADDER_BONUS") != null, 100));
        bag.SetUser("([\"ladder_bonus_time\":" + Communicate.ServerTime + ",])");
        // Once fetched, the reward button (button 2) is grayed.
        Assert.True(Program.RunUntil(() => GrayCtr.IsGray(arena.infoPanel.GetButton(2)), 100));

        // lost before, in the cool down: clearing it is asked first, and wants the gems
        bag.SetUser("([\"gem\":" + (COST.CHANLLENGT_CLEAR_TIME_CD - 1) + ",\"ladder\":([\"fail_time\":" + (Communicate.ServerTime + 300) + ",]),])");
        // Gems one short of CHANLLENGT_CLEAR_TIME_CD, five minutes of cool down left.
        Assert.True(Program.RunUntil(() => ArenaM.GetLadderFailTime() > Communicate.ServerTime, 100));
        Assert.True(bag.Press(arena.infoPanel, "fightBtn"));
        Confirm();
        Program.RunUntil(() => false, 2);
        Assert.Equal(L.MenuFactory_1, ME.dbase.Query("current_menu/parsed/tip").AsString);
        // The confirm led to the recharge tip, so no fight was sent.
        Assert.Null(bag.server.Last("CMD_LADDER_FIGHT"));
        MenuFactory.HideMenu();
        bag.SetUser("([\"ladder\":([\"fail_time\":0,]),])");
        Assert.True(Program.RunUntil(() => ArenaM.GetLadderFailTime() == 0, 100));

        Assert.True(bag.Press(arena.infoPanel, "fightBtn"));
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_LADDER_FIGHT") != null, 100));
        Assert.Equal("foe2", bag.server.Last("CMD_LADDER_FIGHT").AsMapping["rid"].AsString);

        // risen to third, among targets ranked 1, 2, 4 and 5: the user stands in third place, the lower ones after
        bag.SetUser("([\"ladder_rank\":3,])");
        // The rank must be applied before the new targets arrive, since the slots are placed by
        // rank.
        Assert.True(Program.RunUntil(() => ME.user.Query<int>("ladder_rank") == 3, 100));
        bag.server.Push("msg_notify_ladder_targets", LPCRestoreString.RestoreFromString("([\"targets\":({" +
            string.Concat(new[] { 1, 2, 4, 5 }.Select(i => Foe("foe" + i, i))) + "}),])"));
        // Sorted by rank, the user at 3 sits between the targets ranked 2 and 4.
        Assert.True(Program.RunUntil(() => ladder.players[2].Rid == ME.GetRid(), 100));
        Assert.Equal(new[] { "foe4", "foe5" }, new[] { ladder.players[3].Rid, ladder.players[4].Rid });
    }

    // the ladder and chop targets the server sent a player are not shown to another account's player who logs in after him
    [Fact]
    public void AnotherAccountLoggedInAfterALogoutSeesNoneOfTheLastPlayersLadderOrChopTargets()
    {
        Arena arena = EnterArena(5, 0, 0);
        arena.buttons[0].SendMessage("OnClick");
        bag.server.Push("msg_notify_ladder_targets", LPCRestoreString.RestoreFromString("([\"targets\":({" +
            string.Concat(Enumerable.Range(1, 4).Select(i => Foe("foe" + i, i))) + "}),])"));
        bag.server.Push("msg_notify_chop_result", LPCRestoreString.RestoreFromString("([\"round_result\":2,\"targets\":({\"foe0\",\"foe1\",\"foe2\",}),])"));
        Assert.True(Program.RunUntil(() => arena.ladderPanel.players[1].playerName.gameObject.activeInHierarchy && arena.ladderPanel.players[1].playerName.text == "[b6ff83]foe1", 100));

        bag.LoginAnother("other");
        arena = EnterArena(5, 0, 0);
        arena.buttons[0].SendMessage("OnClick");
        // With no targets received for the new account, the first slot is the user.
        Assert.Equal(ME.GetRid(), arena.ladderPanel.players[0].Rid);
        Assert.DoesNotContain(arena.ladderPanel.players, p => p.gameObject.activeSelf && p.playerName.text.Contains("foe"));
        arena.buttons[2].SendMessage("OnClick");
        // The last account's chop result leaves no slot killed.
        Assert.False(arena.chopPanel.players[0].IsKilled);
    }

    [Fact]
    public void QualifyingSignInAndEnterThenFoodFightAndQuitFollowItsTimeSteps()
    {
        // the sign-up step (no file sets the times: no server message carries them)
        int now = Communicate.ServerTime;
        // Sign-up opened 100 seconds ago; round one runs in one to two hours, round two in three
        // to four, so the screen is at the sign-up step.
        QualifyingM.ver = 3;
        QualifyingM.signUpTime = now - 100;
        QualifyingM.round1StartTime = now + 3600;
        QualifyingM.round1EndTime = now + 7200;
        QualifyingM.round2StartTime = now + 10800;
        QualifyingM.round2EndTime = now + 14400;

        // as the world map's qualifying entry (WorldActivityItem) opens it
        QualifyingUI.Show();
        Assert.True(Program.RunUntil(() => QualifyingUI.singleton != null, 100));
        QualifyingUI ui = QualifyingUI.singleton;
        ui.joinBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_QUALIFY_SIGN_IN") != null, 100));

        // signed in for the first round, which begins
        bag.SetUser("([\"gem\":" + COST.GetQualifyingFoodCost(0) + ",\"qualify\":([\"ver\":31,\"food\":50,\"ftimes\":0,]),])");
        // The sign-in reply sets the round; the gems match the first food purchase's cost.
        Assert.True(Program.RunUntil(() => QualifyingM.signUpRound == 1, 100));
        // Round one started ten seconds ago, so the same button now sends the enter.
        QualifyingM.round1StartTime = now - 10;
        ui.joinBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_QUALIFY_ENTER") != null, 100));
        // Still the one sign-in: the second tap did not repeat it.
        Assert.Single(bag.server.Received, c => c.Key == "CMD_QUALIFY_SIGN_IN");
        Assert.Null(bag.server.Last("CMD_INSTANCE_TELEPORT")); // not in an instance: none to leave first

        // the server puts the user in the qualifying: the arena scene opens the fight screen
        bag.SetUser("([\"status\":([\"QUALIFY\":1,]),])");
        Assert.True(Program.RunUntil(() => ME.user.status.CheckStatus("QUALIFY"), 100));
        bag.Push("msg_enter_room", "([\"rno\":3001,])");
        Assert.True(Program.RunUntil(() => SceneM.CurrScene == "Arena" && !SceneM.IsLoading && QualifyingFightUI.instance != null, 200));
        QualifyingFightUI fight = QualifyingFightUI.instance;
        ScrollInfoPanel info = QualifyingFightUI.infoPanel;

        // the targets ranked by score, again when one's score changes; the fights joined count down to the join bonus
        bag.Push("msg_qualify_target", "([\"targets\":({" + string.Concat(new[] { 10, 30, 20 }.Select((score, i) => "([\"rid\":\"q" + i +
            "\",\"name\":\"q" + i + "\",\"level\":40,\"style\":1,\"dist\":\"s1\",\"score\":" + score + ",]),")) + "}),])");
        UILabel first = U3DUtil.FindChildDeep(fight.panels[0].GetComponent<QualifyingPlayerPanel>().itemPrefab, "nameLabel").GetComponent<UILabel>();
        // Scores 10, 30, 20: the first row is q1, the highest.
        Assert.True(Program.RunUntil(() => first.text == "[b6ff83]q1", 100));
        bag.Push("msg_qualify_notify_score_changed", "([\"rid\":\"q2\",\"score\":50,])");
        // q2's score rising to 50 reorders the list, putting q2 first.
        Assert.True(Program.RunUntil(() => first.text == "[b6ff83]q2", 100));
        bag.Push("msg_qualify_combat_bonus", "([\"times\":2,])");
        Assert.True(Program.RunUntil(() => U3DUtil.FindChildDeep(fight.gameObject, "JoinBonusLabel").GetComponent<UILabel>().text.EndsWith(" 3"), 100));

        // too little food: buy some first
        Assert.True(bag.Press(info, "fightIcon"));
        // Food 50 is too little: the confirm buys food and no fight is sent.
        Confirm();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_QUALIFY_BUY_FOOD") != null, 100));
        Assert.Null(bag.server.Last("CMD_QUALIFY_FIGHT"));
        bag.SetUser("([\"qualify\":([\"ver\":31,\"food\":150,\"ftimes\":1,]),])");
        Assert.True(Program.RunUntil(() => fight.foodLabel.text.Contains("150"), 100));
        Assert.True(bag.Press(info, "fightIcon"));
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_QUALIFY_FIGHT") != null, 100));
        // the server's cool-down after a fight: another at once is refused
        bag.SetUser("([\"qualify_fight_time\":" + (now + 60) + ",])");
        // A fight time a minute ahead refuses the next fight with QualifyingFightUI_10.
        Assert.True(Program.RunUntil(() => ME.user.Query<int>("qualify_fight_time") > 0, 100));
        Assert.True(bag.Press(info, "fightIcon"));
        Assert.Equal(L.QualifyingFightUI_10, Message());
        // Clear and Update drop that message so later reads see only new ones.
        MessageM.Clear();
        MessageM.Update();
        bag.SetUser("([\"qualify_fight_time\":0,])");

        // the server triggers the double score: its time counts down on the players' page (the fight that follows waits
        // for the effect's own end, which no file has)
        QualifyingPlayerPanel players = fight.panels[0].GetComponent<QualifyingPlayerPanel>();
        bag.SetUser("([\"qualify\":([\"ver\":31,\"food\":150,\"ftimes\":1,\"extra\":" + (now + 600) + ",]),])");
        Assert.False(players.doubleEffect.activeSelf);
        bag.Push("MSG_QUALIFY_TRIGGER_EXTRA_BONUS", "([])");
        // The label is the time left until extra (now + 600), taken at the moment of the check.
        Assert.True(Program.RunUntil(() => players.doubleTimeLabel.text == "[ffc75a]" + GameUtil.GetTimeDesc(now + 600 - Communicate.ServerTime), 100));
        Assert.True(players.doubleEffect.activeSelf);

        // a line typed in the chat dialog goes to the world channel
        Assert.True(Program.RunUntil(() => ChatUIM.canSay == null, 400));
        Assert.True(bag.Press(info, "chatIcon"));
        TypeChatDialog chat = UnityEngine.Object.FindObjectOfType<TypeChatDialog>();
        chat.input.text = "加油";
        chat.sendBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_SAY") != null, 100));
        Assert.Equal("加油", bag.server.Last("CMD_SAY").AsMapping["text"].AsString);
        // send_type 3 is the world channel, the type of the msg_chat pushed next.
        Assert.Equal(3, bag.server.Last("CMD_SAY").AsMapping["send_type"].AsInt);

        // the world's chat is shown; a second line at once is refused (ten seconds apart) below it
        bag.Push("msg_chat", "([\"type\":3,\"sender_name\":\"bob\",\"message\":\"hi\",])");
        Assert.True(Program.RunUntil(() => info.scrollText.GetComponentInChildren<UILabel>().text.Contains("hi"), 100));
        Assert.True(bag.Press(info, "chatIcon"));
        chat = UnityEngine.Object.FindObjectOfType<TypeChatDialog>();
        chat.input.text = "再来";
        chat.sendBtn.SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        Assert.Contains("hi", info.scrollText.GetComponentInChildren<UILabel>().text);
        // The refusal's ChatUIM_1 is appended after the shown chat, and only the first line went
        // out.
        Assert.EndsWith(L.ChatUIM_1, info.scrollText.GetComponentInChildren<UILabel>().text);
        Assert.Single(bag.server.Received.Where(c => c.Key == "CMD_SAY"));

        Assert.True(bag.Press(info, "returnIcon"));
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_QUALIFY_QUIT") != null, 100));

        // the first round is over: no fight in the rest, and the screen quits by itself
        QualifyingM.round1EndTime = now - 5;
        // Round one ended five seconds ago, so a fight is refused with QualifyingFightUI_13.
        Assert.True(bag.Press(info, "fightIcon"));
        Assert.Equal(L.QualifyingFightUI_13, Message());
        // The screen sends a second quit by itself.
        Assert.True(Program.RunUntil(() => bag.server.Received.Count(c => c.Key == "CMD_QUALIFY_QUIT") == 2, 100));
        Assert.Single(bag.server.Received, c => c.Key == "CMD_QUALIFY_FIGHT");
    }

    // the last qualifying's bonus: the screen lists it (the grade's reward, gem_cost_config's qualify_money 10000 and qualify_rep
    // 50 a grade, and the pet the user lacks), asks the server for it, and its reward button fetches it; once fetched it lists the
    // user's grade's reward and that grade's pet (QualifyingM.petList and needLevel: no file sets them)
    [Fact]
    public void TheQualifyingScreenListsTheLastBonusAsksForItAndFetchesIt()
    {
        bag.Push("msg_qualify_bonus_info", "([\"ver\":3,\"rank\":2,\"group_order\":1,\"count\":8,\"pet_id\":11,])");
        Assert.True(Program.RunUntil(() => QualifyingM.CanGetReward(), 100));
        QualifyingUI.Show();
        Assert.True(Program.RunUntil(() => QualifyingUI.singleton != null && bag.server.Last("CMD_QUALIFY_QUERY_BONUS") != null, 100));
        Program.RunUntil(() => false, 2);
        QualifyingUI ui = QualifyingUI.singleton;
        ScrollInfoPanel info = ui.GetComponentInChildren<ScrollInfoPanel>();
        Assert.Equal(new[] { L.QualifyingM_3, ColorLPC.GetNGUIColor(193) + "白狼" }, ui.items.Where(i => i.gameObject.activeSelf).Select(i => i.nameLabel.text));
        // 30000 and 150 are three grades of qualify_money 10000 and qualify_rep 50.
        Assert.Equal(string.Format(L.QualifyingFightUI_14, 1) + "\n" + string.Format("[ffc75a]" + L.OpActivityPanel_71, 30000) + "\n" +
            string.Format("[ffc75a]" + L.OpActivityPanel_76, 150) + "\n", info.scrollText.GetComponentInChildren<UILabel>().text);
        Assert.True(bag.Press(info, "rewardBtn"));
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_QUALIFY_FETCH_BONUS") != null, 100));

        // Sixteen entries, all pet 11, so whatever grade is looked up names the same pet.
        QualifyingM.petList = LPCRestoreString.RestoreFromString("({" + string.Concat(Enumerable.Repeat("11,", 16)) + "})");
        QualifyingM.needLevel = 3;
        bag.SetUser("([\"qualify\":([\"rank\":1,]),])");
        // The user's grade is 1 once rank 1 is applied.
        Assert.True(Program.RunUntil(() => QualifyingM.GetUserQLevel() == 1, 100));
        // ver 0 leaves no last bonus, so the screen lists the user's grade's reward instead.
        bag.Push("msg_qualify_bonus_info", "([\"ver\":0,])");
        Assert.True(Program.RunUntil(() => ui.items[0].nameLabel.text == L.QualifyingM_2, 100));
        Assert.Equal(ColorLPC.GetNGUIColor(193) + "白狼", ui.items[1].nameLabel.text);
        ui.items[1].SendMessage("OnClick");
        Assert.Equal(string.Format(L.QualifyingFightUI_19, L.QualifyingM_2) + "\n" + string.Format(L.QualifyingFightUI_18, L.QualifyingM_4),
            info.scrollText.GetComponentInChildren<UILabel>().text);
    }

    // the user's place in the duel tower: the step (the floor less one), the boxes opened (less one), the floor's two targets
    void Duel(int step, int bonused)
    {
        // The floor is step + 1, and its two targets are named after it: duel7-1 and duel7-2 for
        // step 6.
        string targets = string.Concat(new[] { 1, 2 }.Select(n => "duel" + (step + 1) + "-" + n).Select(rid =>
            "([\"rid\":\"" + rid + "\",\"name\":\"" + rid + "\",\"level\":12,\"style\":1,\"win\":2,\"lose\":1,]),"));
        bag.Push("msg_duel_info", "([\"step\":" + step + ",\"bonused\":" + bonused + ",\"win\":3,\"lose\":1,\"targets\":({" + targets + "}),])");
        // GetDeulStep and GetDeulBonus report one more than the message's step and bonused.
        Assert.True(Program.RunUntil(() => DuelM.GetDeulStep() == step + 1 && DuelM.GetDeulBonus() == bonused + 1, 100));
    }

    // then the server puts the user in the duel: its level comes up
    DuelFightUI EnterDuel()
    {
        bag.SetUser("([\"gem\":100,\"level\":12,\"status\":([\"DUEL\":1,]),])");
        Assert.True(Program.RunUntil(() => ME.user.status.CheckStatus("DUEL"), 100));
        bag.Push("msg_enter_room", "([\"rno\":3001,])");
        Assert.True(Program.RunUntil(() => SceneM.CurrScene == "Arena" && !SceneM.IsLoading && DuelFightUI.singleton != null && DuelFightUI.singleton.infoPanel != null, 200));
        Program.RunUntil(() => false, 3);
        return DuelFightUI.singleton;
    }

    // the level's box of the floor won (gem_cost_config's duel_box_money, 1000 a floor), opened by a tap, then shown open
    [Fact]
    public void TheDuelLevelShowsTheFloorsBoxWhichOpensOnceTheFloorIsWon()
    {
        Duel(6, 5);
        DuelInfo info = EnterDuel().GetComponentInChildren<DuelInfo>();
        // Step 6 is floor 7: 7 × 1000 = 7000 money.
        Assert.Equal(string.Format("[ffc75a]" + L.OpActivityPanel_71, 7000) + "\n", info.bonusLabel.text);
        Assert.Equal(string.Format(L.DuelInfo_5, 7), info.boxLabel.text);
        Assert.Equal("Box1", info.box.GetComponent<UISprite>().spriteName);
        info.box.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_DUEL_OPEN_BOX") != null, 100));
        // bonused 6 is floor 7's box opened, so it shows open and a tap only points to floor 8.
        Duel(6, 6);
        Assert.Equal("OpenBox1", info.box.GetComponent<UISprite>().spriteName);
        info.box.SendMessage("OnClick");
        Assert.Equal(string.Format(L.DuelInfo_2, 8), Message());
    }

    [Fact]
    public void ADuelFloorIsFoughtOnceItsBoxIsOpenAfterItsCoolDownAndTheTopListAndQuitGoToTheServer()
    {
        // the server puts the user in the duel at the seventh floor: its level shows the floors and the targets
        Duel(6, 6);
        DuelFightUI duel = EnterDuel();
        DuelFloor floor = duel.GetComponentInChildren<DuelFloor>();
        Assert.True(floor.floors[1].transform.Find("Hint").gameObject.activeSelf);
        Assert.False(floor.floors[0].transform.Find("Hint").gameObject.activeSelf);
        DuelFighter fighters = duel.GetComponentInChildren<DuelFighter>();
        Assert.Equal("[b6ff83]duel7-2", fighters.items[1].transform.Find("Name").GetComponent<UILabel>().text);

        Assert.True(bag.Press(duel.infoPanel, "fightTex"));
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_DUEL_FIGHT") != null, 100));
        // arg0 is 0 for a plain fight and 1 for one sent through the cool-down confirm, as below.
        Assert.Equal(0, bag.server.Last("CMD_DUEL_FIGHT").AsMapping["arg0"].AsInt);

        // won: the next floor, its targets shown, waits for the box of this one
        Duel(7, 6);
        // Step 7 is floor 8, while bonused 6 leaves floor 7's box unopened.
        Assert.True(floor.floors[2].transform.Find("Hint").gameObject.activeSelf);
        Assert.Equal("[b6ff83]duel8-2", fighters.items[1].transform.Find("Name").GetComponent<UILabel>().text);
        Assert.True(bag.Press(duel.infoPanel, "fightTex"));
        // Floor 8 is not fought before floor 7's box is opened.
        Assert.Equal(L.DuelFightUI_2, Message());

        // the box opened, the cool down still running: clearing it is asked first
        Duel(7, 7);
        bag.SetUser("([\"duel_fight_time\":" + (Communicate.ServerTime + 300) + ",])");
        Assert.True(Program.RunUntil(() => DuelM.GetFightTime() > Communicate.ServerTime, 100));
        Assert.True(bag.Press(duel.infoPanel, "fightTex"));
        Confirm();
        Assert.True(Program.RunUntil(() => bag.server.Received.Count(c => c.Key == "CMD_DUEL_FIGHT") == 2, 100));
        // Sent with arg0 1 after the cool-down confirm.
        Assert.Equal(1, bag.server.Last("CMD_DUEL_FIGHT").AsMapping["arg0"].AsInt);

        // the top list: players on the same step, wins and losses share a rank
        duel.rankBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_DUEL_TOP") != null, 100));
        bag.Push("msg_duel_top", "([\"top\":({" + string.Concat(new[] { 9, 9, 5 }.Select((step, i) =>
            "([\"rid\":\"p" + i + "\",\"name\":\"p" + i + "\",\"level\":30,\"step\":" + step + ",\"win\":" + step + ",\"lose\":0,]),")) + "}),])");
        Assert.True(Program.RunUntil(() => duel.top.activeSelf, 100));
        Program.RunUntil(() => false, 2);
        // Steps 9, 9, 5 rank 1, 1, 3: equal steps share a rank and the next one skips; the fourth
        // row is empty.
        Assert.Equal(new[] { "1", "1", "3", "" }, Enumerable.Range(0, 4).Select(i => duel.top.transform.Find("grid/item" + i + "/Rank").GetComponent<UILabel>().text));

        // the last floor (MAX_STEP) reached: no more to fight
        Duel(DuelM.MAX_STEP - 1, DuelM.MAX_STEP - 1);
        // The earlier message is cleared so the check reads only this refusal.
        MessageM.Clear();
        MessageM.Update();
        Assert.True(bag.Press(duel.infoPanel, "fightTex"));
        Assert.Equal(L.DuelFightUI_3, Message());
        // No third fight at the last floor.
        Assert.Equal(2, bag.server.Received.Count(c => c.Key == "CMD_DUEL_FIGHT"));

        // a floor with no target left: nothing to fight
        bag.Push("msg_duel_info", "([\"step\":8,\"bonused\":8,\"win\":4,\"lose\":1,\"targets\":({}),])");
        // An empty target list grays the fight button, button 1.
        Assert.True(Program.RunUntil(() => GrayCtr.IsGray(duel.infoPanel.GetButton(1)), 100));

        Assert.True(bag.Press(duel.infoPanel, "returnTex"));
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_DUEL_QUIT") != null, 100));
    }
}
