using System;
using System.Linq;
using Logic;
using Logic.LPC;
using UnityEngine;
using Xunit;

// The cross-server war of a logged-in user: the stage and its times from the server, the planes page of the world
// map (PlanesWar), its rules page, sign-up, the war's own screen (CrossWar) with its team, groups, final and records
public class CrossWarTests : IDisposable
{
    readonly BagTests bag = new BagTests();
    /// <summary>
    /// This is taken once per test. Every stage time is an offset from it, so the countdowns are
    /// checked against the same base.
    /// </summary>
    readonly int now = Communicate.ServerTime;

    public void Dispose() { bag.Dispose(); }

    // the war's stage with the times of its stages (seconds from now)
    void Stage(string stage)
    {
        // The timeouts are absolute server times. Vote ended two hours ago, and sign-up ends in
        // 1800 s. Group_prepare is at 3600 s, group1 at 5400 s, final_prepare at 86400 s and the
        // final at 90000 s.
        bag.Push("msg_cross_stage_type", "([\"stage\":\"" + stage + "\",\"group\":\"高级区\",\"timeout\":([\"vote\":" + (now - 7200) +
            ",\"sign_up\":" + (now + 1800) + ",\"group_prepare\":" + (now + 3600) + ",\"group1\":" + (now + 5400) +
            ",\"final_prepare\":" + (now + 86400) + ",\"final\":" + (now + 90000) + ",]),])");
        Assert.True(Program.RunUntil(() => CrossWarM.GetCrossStage() == stage, 100));
    }

    // hh：mm：ss to a time from now, as the screens count down
    // (a label is compared with this until they agree: the second may turn between the two)
    static string Left(int t)
    {
        // Hours are not wrapped at 24: 90000 s gives "25：00：00". The separators are full-width
        // colons, as on the labels.
        t -= Communicate.ServerTime;
        return string.Format("{0}：{1}：{2}", (t / 3600).ToString("D2"), (t % 3600 / 60).ToString("D2"), (t % 60).ToString("D2"));
    }

    static string Member(string rid, int online)
    {
        return "([\"rid\":\"" + rid + "\",\"name\":\"" + rid + "\",\"level\":60,\"style\":1,\"portrait_id\":0,\"arena_score\":900,\"online\":" + online + ",]),";
    }

    // my server's teams of five: mine (t1, the given members first) in the lowest level stage, group A, and another (t2)
    static string Team(string rid, string name, string[] members)
    {
        return "\"" + rid + "\":([\"team_rid\":\"" + rid + "\",\"team_name\":\"" + name + "\",\"type\":\"" + L.CrossWarM_4 + "\",\"group\":\"A\",\"team_member\":({" +
            string.Concat(members.Select(m => "\"" + m + "\",")) + "}),\"members_info\":({" + string.Concat(members.Select(m => Member(m, 1))) + "}),]),";
    }

    string MyTeams(params string[] members)
    {
        // The team always has five members: the given ones first, then m1..m4 fill the rest. For
        // example, (me, p2, p3) gives me, p2, p3, m1, m2.
        string[] mine = members.Concat(new[] { "m1", "m2", "m3", "m4" }).Take(5).ToArray();
        return "([\"teams\":([" + Team("t1", "team one", mine) + Team("t2", "team two", new[] { "p4", "p5", "p6", "p7", "p8" }) + "]),])";
    }

    // the server answers the join of the planes page (CMD_CROSS_OPEN_SCENE) with my team and the war's room
    CrossWar EnterWar(PlanesWar planes, string teamInfo)
    {
        // selectIndex is static, so a tab left open by an earlier test would otherwise be the one
        // shown.
        CrossWar.selectIndex = 0; // the team tab first, as on a first entry
        planes.joinBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_CROSS_OPEN_SCENE") != null, 100));
        bag.Push("msg_cross_my_team_info", "([\"team_info\":({" + teamInfo + "}),])");
        bag.SetUser("([\"status\":([\"CROSS\":1,]),])");
        Assert.True(Program.RunUntil(() => ME.user.status.CheckStatus("CROSS"), 100));
        bag.Push("msg_enter_room", "([\"rno\":3001,])");
        // The level being loaded is not enough. The war screen's singleton and its InfoPanel must
        // also exist before buttons are pressed.
        Assert.True(Program.RunUntil(() => SceneM.CurrScene == "Arena" && !SceneM.IsLoading && CrossWar.singleton != null && CrossWar.singleton.InfoPanel != null, 200));
        // This predicate is never true, so the call just runs three steps and lets the screen
        // finish starting up.
        Program.RunUntil(() => false, 3);
        return CrossWar.singleton;
    }

    // the planes page's join pressed: the message shown
    static string Join(PlanesWar planes)
    {
        // The queue is cleared and updated first, so the dialog read afterwards belongs to this
        // click and not to an earlier message.
        MessageM.Clear();
        MessageM.Update();
        planes.joinBtn.SendMessage("OnClick");
        return MessageM.dialog.GetComponent<MessageDialog>().contentOb.text;
    }

    PlanesWar OpenPlanesWar()
    {
        // as the world map's planes page (WorldMapPlanes.OpenMap) shows it
        PlanesWar.Show(FullScreenHardPoint.instance.transform);
        Assert.True(Program.RunUntil(() => PlanesWar.instance != null, 100));
        Program.RunUntil(() => false, 2);
        return PlanesWar.instance;
    }

    // the world map's planes tab shows from level 20 while a war has a stage: it opens the planes page, another tab closes it
    [Fact]
    public void TheWorldMapsPlanesTabOpensThePlanesPageFromLevel20InAWar()
    {
        bag.SetUser("([\"level\":20,])");
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("level") == 20, 100));
        WorldMapControl.Show();
        Assert.True(Program.RunUntil(() => WorldMapControl.singleton != null, 100));
        Program.RunUntil(() => false, 2);
        WorldMapControl map = WorldMapControl.singleton;
        map.btnMain.SendMessage("OnClick");
        // At level 20 but with no war stage yet, the planes tab stays hidden.
        Assert.False(map.btnPlanes.gameObject.activeSelf);

        Stage("sign_up");
        map.btnMain.SendMessage("OnClick");
        Assert.True(map.btnPlanes.gameObject.activeSelf);
        map.btnPlanes.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => PlanesWar.instance != null, 100));
        // The planes page is built under the map's planes node, not as a screen of its own.
        Assert.Equal(PlanesWar.instance, map.NodePlanesParent.GetComponentInChildren<PlanesWar>());
        map.btnMain.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => PlanesWar.instance == null, 100));
    }

    // from the world map's planes page the rules and my server's teams open over the map; their return puts them away
    [Fact]
    public void TheRulesAndTheServerTeamsReturnToTheWorldMap()
    {
        bag.SetUser("([\"level\":20,])");
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("level") == 20, 100));
        Stage("sign_up");
        WorldMapControl.Show();
        Assert.True(Program.RunUntil(() => WorldMapControl.singleton != null, 100));
        Program.RunUntil(() => false, 2);
        WorldMapControl map = WorldMapControl.singleton;
        map.btnMain.SendMessage("OnClick");
        map.btnPlanes.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => PlanesWar.instance != null, 100));
        Program.RunUntil(() => false, 2);

        PlanesWar.instance.infoBtn.SendMessage("OnClick");
        CrossWarRules rules = null;
        Assert.True(Program.RunUntil(() => (rules = UnityEngine.Object.FindObjectOfType<CrossWarRules>()) != null, 100));
        Program.RunUntil(() => false, 2);
        rules.GetComponentInChildren<ScrollInfoPanel>().GetButton(0).SendMessage("OnClick");
        // Closing is expected within a few steps: the return only puts the page away and asks
        // nothing of the server.
        Assert.True(Program.RunUntil(() => UnityEngine.Object.FindObjectOfType<CrossWarRules>() == null, 10));
        Assert.True(map.gameObject.activeInHierarchy);

        PlanesWar.instance.serverTeamBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => CrossWarTeamViewList.singleton != null, 100));
        Program.RunUntil(() => false, 2);
        CrossWarTeamViewList.singleton.GetComponentInChildren<ScrollInfoPanel>().GetButton(0).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => CrossWarTeamViewList.singleton == null, 10));
        // Returning from the team list must keep the same map, not build a new one.
        Assert.Same(map, WorldMapControl.singleton);
    }

    [Fact]
    public void TheStageAndItsTimesShowOnThePlanesPageAndTheRulesPage()
    {
        Stage("vote");
        PlanesWar planes = OpenPlanesWar();
        DateTime signUp = GameUtil.GetServerTime(now + 1800);
        // In the vote, the page shows the sign-up time as a weekday and HH：mm.
        Assert.Equal("[ffc75a]" + string.Format(L.CrossWarTeamViewList_13, GameUtil.GetWeekStr(now + 1800), signUp.ToString("HH：mm")), planes.startTime.text);
        Assert.False(planes.label1.gameObject.activeSelf);
        // the join in the vote is refused with its message
        Assert.Equal(L.PlanesWar_11, Join(planes));

        Stage("sign_up");
        Program.RunUntil(() => false, 2);
        // The wait is 60 steps because the label and Left may differ by a second until they agree.
        Assert.True(Program.RunUntil(() => planes.startTime.text == "[ffc75a]" + L.CrossWarTeamViewList_11 + Left(now + 3600), 60));
        Assert.Equal(L.PlanesWar_6, planes.label1.text);
        // My team info is asked for only from the groups on.
        Assert.Null(bag.server.Last("CMD_GET_CROSS_MY_TEAM_INFO")); // no teams before the groups

        // the groups are prepared; a user not signed up waits for the final
        Stage("group_prepare");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_GET_CROSS_MY_TEAM_INFO") != null, 100));
        Program.RunUntil(() => false, 2);
        Assert.True(Program.RunUntil(() => planes.startTime.text == "[ffc75a]" + L.CrossWarTeamViewList_6 + Left(now + 90000), 60));
        Assert.True(planes.teamViewBtnPanel.activeSelf);
        Assert.Equal(string.Format(L.PlanesWar_10, "[b6ff83]", GameUtil.GetWeekStr(now + 86400)), Join(planes));
        // A refused join sends no open-scene command.
        Assert.Null(bag.server.Last("CMD_CROSS_OPEN_SCENE"));

        Stage("final_prepare");
        Program.RunUntil(() => false, 2);
        Assert.True(Program.RunUntil(() => planes.startTime.text == "[ffc75a]" + L.CrossWar_12 + Left(now + 90000), 60));

        // the rules page: the final's instructions and rewards, its time, and the bonus asked of the server
        planes.infoBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => UnityEngine.Object.FindObjectOfType<CrossWarRules>() != null, 100));
        CrossWarRules rules = UnityEngine.Object.FindObjectOfType<CrossWarRules>();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_CROSS_GET_BONUS_INFO") != null, 100));
        Program.RunUntil(() => false, 2);
        Assert.Equal(L.CrossWarRules_6, rules.label1.text);
        Assert.True(Program.RunUntil(() => rules.warTime.text == "[ffc75a]" + L.CrossWar_12 + Left(now + 90000), 60));

        bag.Push("MSG_CROSS_BONUS_INFO", "([\"stage\":\"none\",\"type\":\"\",])");
        Assert.True(Program.RunUntil(() => rules.items.Count == 2, 100));
        // Of the two reward items, only the first is shown selected.
        Assert.Equal(new[] { rules.items[0] }, rules.items.Where(i => i.selectedOb.activeSelf));
        string text = rules.GetComponentInChildren<ScrollInfoPanel>().scrollText.GetComponentInChildren<UILabel>().text;
        Assert.Contains(string.Format(L.CALC_CROSSWAR_DESC_2, 2000000, 1430, 14), text);
    }

    [Fact]
    public void SigningUpThenTheTeamIsShownAndArrangedByItsLeaderOnly()
    {
        Stage("sign_up");
        PlanesWar planes = OpenPlanesWar();
        planes.joinBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_CROSS_SIGN_UP") != null, 100));

        // signed up for this war: the join is shut and not sent again
        bag.SetUser("([\"cross_sign_up_version\":" + (now + 3600) + ",])");
        Assert.True(Program.RunUntil(() => planes.label1.text == L.PlanesWar_7, 100));
        Assert.False(planes.joinBtn.GetComponent<BoxCollider>().enabled);
        Program.RunUntil(() => false, 2);
        // The shut button sends no second sign-up.
        Assert.Single(bag.server.Received, c => c.Key == "CMD_CROSS_SIGN_UP");

        // the groups are made: my team info is asked for, and my team told
        Stage("group_prepare");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_GET_CROSS_MY_TEAM_INFO") != null, 100));
        string me = ME.GetRid();
        bag.Push("msg_cross_notify_my_teams", MyTeams(me, "p2", "p3"));
        // The answer is the stage name "group1", not the team's group letter A.
        Assert.True(Program.RunUntil(() => CrossWarM.GetMyTeamGroup() == "group1", 100));
        // The countdown now runs to group1, at now + 5400.
        Assert.True(Program.RunUntil(() => planes.startTime.text == "[ffc75a]" + L.CrossWarTeamViewList_2 + Left(now + 5400), 60));

        // my server's teams (the planes page's team view) are asked for and listed, mine chosen
        planes.serverTeamBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => CrossWarTeamViewList.singleton != null && bag.server.Last("CMD_GET_CROSS_INFO") != null, 100));
        // The list fills from the teams pushed after its request has been seen.
        bag.Push("msg_cross_notify_my_teams", MyTeams(me, "p2", "p3"));
        Assert.True(Program.RunUntil(() => CrossWarTeamViewItem.selectedItem != null, 100));
        Assert.Equal("[e4751b]team one", CrossWarTeamViewItem.selectedItem.nameLabel.text);
        Assert.Equal(2, CrossWarTeamViewList.singleton.teamListGrid.transform.childCount);
        Assert.Equal(new[] { CrossWarTeamViewItem.selectedItem.gameObject }, BagTests.Marked(CrossWarTeamViewList.singleton.teamListGrid.gameObject, "selectedOb"));
        Assert.Equal("[b6ff83]p2", U3DUtil.FindChild(CrossWarTeamViewList.singleton.teamMemberInfos[1], "Name").GetComponent<UILabel>().text);
        Assert.Equal("[b6ff83]" + string.Format(L.CrossWarTeamViewList_10, L.CrossWarM_4), CrossWarTeamViewList.singleton.CrossLvlResumeLabel.text);

        // The members' info order fixes the slots: p2 in 0, me in 1 with the leader tag (first in
        // t1), and p3, who is offline, in 2 with the away tag. Slot 3 stays empty.
        CrossWar war = EnterWar(planes, Member("p2", 1) + Member(me, 1) + Member("p3", 0));
        CrossWarTeam team = war.panels[0].GetComponent<CrossWarTeam>();
        Assert.True(team.gameObject.activeSelf);
        Assert.Equal("[b6ff83]p2", U3DUtil.FindChild(team.players[0], "Name").GetComponent<UILabel>().text);
        Assert.Equal("[b6ff83]" + me, U3DUtil.FindChild(team.players[1], "Name").GetComponent<UILabel>().text);
        Assert.Equal("队长", U3DUtil.FindChild(team.players[1], "Tag").GetComponent<UISprite>().spriteName);
        Assert.Equal("暂离", U3DUtil.FindChild(team.players[2], "Tag").GetComponent<UISprite>().spriteName);
        Assert.False(U3DUtil.FindChild(team.players[3], "Icon").activeSelf);

        // the leader (first online member of the team) drags the third onto the first
        UICamera.currentTouch = new UICamera.MouseOrTouch { current = team.players[0] };
        team.players[2].SendMessage("OnDragEnd");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_CROSS_ARRANGE_TEAM") != null, 100));
        Assert.Equal(new[] { "p3", me, "p2" }, bag.server.Last("CMD_CROSS_ARRANGE_TEAM").AsMapping["player_rid"].AsArray.Values.Select(v => v.AsString).ToArray());

        // with p2 ahead of me in the team, p2 leads and my drag is refused
        bag.Push("msg_cross_notify_my_teams", MyTeams("p2", me, "p3"));
        bag.Push("msg_cross_my_team_info", "([\"team_info\":({" + Member("p2", 1) + Member(me, 1) + Member("p3", 0) + "}),])");
        Assert.True(Program.RunUntil(() => U3DUtil.FindChild(team.players[0], "Tag").activeInHierarchy && U3DUtil.FindChild(team.players[0], "Tag").GetComponent<UISprite>().spriteName == "队长", 100));
        team.players[2].SendMessage("OnDragEnd");
        Program.RunUntil(() => false, 2);
        Assert.Equal(L.CrossWarTeam_6, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);
        // The refused drag sends nothing, so the count stays at one.
        Assert.Single(bag.server.Received, c => c.Key == "CMD_CROSS_ARRANGE_TEAM");
    }

    // the grouping of the war: in the groups, my group's teams; in the final, the final's teams of my level stage
    void Grouping(string group, int count)
    {
        // Teams are t1..tcount, each with two online members, "a" and "b". Grouping("A", 4) gives
        // t1, t2, t3, t4.
        string teams = string.Concat(Enumerable.Range(1, count).Select(i => "t" + i).Select(t => "\"" + t + "\":([\"team_name\":\"team " + t + "\",\"dist_name\":\"s" + t +
            "\",\"members_info\":({" + Member(t + "a", 1) + Member(t + "b", 1) + "}),]),"));
        bag.Push("msg_cross_group_info", "([\"group\":\"" + group + "\",\"type\":\"" + L.CrossWarM_4 + "\",\"grouping\":([" + teams + "]),])");
    }

    [Fact]
    public void TheGroupAndTheFinalBracketFollowTheServerAndTheTeamsAreLookedOnAndBetOn()
    {
        string me = ME.GetRid();
        Stage("group1");
        bag.Push("msg_cross_notify_my_teams", MyTeams(me));
        Grouping("A", 4);
        // t2 beat t3, t4 beat t2
        bag.Push("msg_cross_group_record", "([\"" + L.CrossWarM_4 + "\":([\"A\":({ ({\"t2\",\"t3\",1,0,}), ({\"t4\",\"t2\",1,0,}), }),]),])");
        Assert.True(Program.RunUntil(() => CrossWarM.GetCrossRecord(L.CrossWarM_4, "A") != null && CrossWarM.GetMyTeamData() != null, 100));
        CrossWar war = EnterWar(OpenPlanesWar(), Member(me, 1));

        war.menuBtns[1].SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        CrossWarGroup group = war.panels[1].GetComponentInChildren<CrossWarGroup>();
        Assert.Equal(new[] { "t4", "t1", "t2", "t3" }, group.items.Take(4).Select(i => i.teamRid).ToArray());
        Assert.Equal("[ffc75a]" + L.CrossWarGroup_5, U3DUtil.FindChild(group.items[2].gameObject, "MarkLabel").GetComponent<UILabel>().text);
        // With only four teams, the fifth row is hidden.
        Assert.False(group.items[4].gameObject.activeSelf);
        Assert.Empty(BagTests.Marked(group.grid, "Selected")); // no team marked before one is clicked
        // the last war's champion (t3) and my group's last four (t4, t1), as the server tells them
        bag.Push("msg_cross_last_champion", "([\"dist\":\"t3\",\"name\":\"team t3\",])");
        bag.Push("msg_cross_group_champion", "([\"" + L.CrossWarM_4 + "\":([\"A\":({\"t4\",\"t1\",}),]),])");
        Func<int, UILabel> mark = i => U3DUtil.FindChild(group.items[i].gameObject, "MarkLabel").GetComponent<UILabel>();
        Assert.True(Program.RunUntil(() => mark(0).text == "[ffc75a]" + L.CrossWarGroup_3, 100));
        Assert.Equal("[ffc75a]" + L.CrossWarGroup_3, mark(1).text);
        Assert.Equal("[ffc75a]" + L.CrossWarGroup_5, mark(2).text);
        // The champion badge follows the last champion's dist, t3, which is row 3 in the order
        // above.
        Assert.True(U3DUtil.FindChildDeep(group.items[3].gameObject, "Champion").activeSelf);
        Assert.False(U3DUtil.FindChildDeep(group.items[0].gameObject, "Champion").activeSelf);

        // look on t2's fights, then stop
        group.items[2].SendMessage("OnClick");
        Assert.Equal(new[] { group.items[2].gameObject }, BagTests.Marked(group.grid, "Selected"));
        // Look-on applies to the team selected in the list, so the click on the row must come
        // first.
        war.InfoPanel.GetButton(1).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_CROSS_MARK_LOOK_ON_DIST") != null, 100));
        Assert.Equal("t2", bag.server.Last("CMD_CROSS_MARK_LOOK_ON_DIST").AsMapping["team_rid"].AsString);
        bag.SetUser("([\"cross_look_on\":\"t2\",])");
        Assert.True(Program.RunUntil(() => U3DUtil.FindChildDeep(group.items[2].gameObject, "ViewLabel").activeSelf, 100));
        // The "x" entries fill the formations out to five. The result marks team two's first
        // player dead, as checked below.
        bag.Push("MSG_CROSS_FIGHTING_DETAIL", "([\"type\":\"" + L.CrossWarM_4 + "\",\"dist1\":\"t2\",\"dist2\":\"t3\",\"formation1\":({\"t2a\",\"t2b\",\"x\",\"x\",\"x\",})," +
            "\"formation2\":({\"t3a\",\"t3b\",\"x\",\"x\",\"x\",}),\"result\":({1,}),\"next\":" + (now + 60) + ",])");
        Assert.True(Program.RunUntil(() => CrossWarFight.singleton != null && war.crossFightingPanel.activeSelf, 100));
        Program.RunUntil(() => false, 2);
        CrossWarFight fight = CrossWarFight.singleton;
        Assert.Equal("[46bfb8]team t2", fight.team1.serverLabel.text);
        Assert.True(U3DUtil.FindChild(fight.team2.players[0], "Dead").activeSelf);
        fight.infoPanel.GetButton(0).SendMessage("OnClick");
        // Stopping sends the cancel and closes the fight panel without waiting for an answer.
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_CROSS_CANCLE_LOOK_ON") != null, 100));
        Assert.False(war.crossFightingPanel.activeSelf);

        // leave; in the final, back in: the last four of my level stage's eight (t2, t3, t6, t7 won the first round)
        war.InfoPanel.GetButton(0).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_CROSS_CLOSE_SCENE") != null, 100));
        // An empty status and room 1002 take the user back to the Pathing level before the final
        // starts.
        bag.SetUser("([\"status\":([]),])");
        bag.Push("msg_enter_room", "([\"rno\":1002,])");
        Assert.True(Program.RunUntil(() => SceneM.CurrScene == "Pathing" && !SceneM.IsLoading && FullScreenHardPoint.instance != null, 200));
        Stage("final");
        Grouping("final", 8);
        // Result indexes point into the schedule. Round one holds all eight, and round two holds
        // 1, 2, 5, 6, which are t2, t3, t6 and t7, so four remain.
        bag.Push("msg_cross_final_result", "([\"schedule\":([\"" + L.CrossWarM_4 + "\":({\"t1\",\"t2\",\"t3\",\"t4\",\"t5\",\"t6\",\"t7\",\"t8\",}),]),\"result\":([\"" + L.CrossWarM_4 +
            "\":({ ({0,1,2,3,4,5,6,7,}), ({1,2,5,6,}), }),]),\"round_stage\":([\"" + L.CrossWarM_4 + "\":([\"type\":\"rest\",\"timeout\":" + (now + 600) + ",]),]),])");
        Assert.True(Program.RunUntil(() => CrossWarM.GetFinalRestNum(L.CrossWarM_4) == 4, 100));
        war = EnterWar(OpenPlanesWar(), Member(me, 1));
        war.menuBtns[1].SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        CrossWarFinalMatch final = war.panels[1].GetComponentInChildren<CrossWarFinalMatch>();
        Func<int, GameObject> server = i => U3DUtil.FindChild(final.teamParent, "Server" + i);
        Assert.Equal("[ffc75a]team t1", U3DUtil.FindChild(server(0), "NameLabel").GetComponent<UILabel>().text);
        Assert.Equal("team t3", U3DUtil.FindChild(server(2), "NameLabel").GetComponent<UILabel>().text);
        Assert.Equal("team t8", U3DUtil.FindChild(server(7), "NameLabel").GetComponent<UILabel>().text);
        // t1 lost the first round and is greyed. t2 went on and is not.
        Assert.True(GrayCtr.IsGray(server(0)));
        Assert.False(GrayCtr.IsGray(server(1)));
        Assert.Equal("[b6ff83]" + L.CrossWarFinalMatch_2, final.round.text);
        // The champion badge still shows t3 from the earlier push until the new champion, t8,
        // replaces it.
        Assert.True(U3DUtil.FindChildDeep(server(2), "Champion").activeSelf);
        bag.Push("msg_cross_last_champion", "([\"dist\":\"t8\",\"name\":\"team t8\",])");
        Assert.True(Program.RunUntil(() => U3DUtil.FindChildDeep(server(7), "Champion").activeSelf, 100));
        Assert.False(U3DUtil.FindChildDeep(server(2), "Champion").activeSelf);

        // a bet on t2 without the gems asks for a recharge; with them it goes to the server
        server(1).SendMessage("OnClick");
        // The first confirm is the bet's own. With no gems, it leads to a recharge dialog, whose
        // confirm comes next.
        war.InfoPanel.GetButton(2).SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        U3DUtil.FindChildDeep(MenuFactory.dialog, "confirmButton").SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        // the recharge's confirm opens the store over the cross war's level
        U3DUtil.FindChildDeep(MenuFactory.dialog, "confirmButton").SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => UnityEngine.Object.FindObjectOfType<AppstoreUI>() != null, 100));
        // The store is closed before the bet is placed again with gems.
        FullScreenUICtr.Close();
        Assert.Null(bag.server.Last("CMD_CROSS_BET_ON"));
        // Gems exactly equal to the bet's cost are enough for it to be sent.
        bag.SetUser("([\"gem\":" + COST.MATCH_BET_4_TO_2 + ",])");
        Assert.True(Program.RunUntil(() => ME.user.QueryGem() == COST.MATCH_BET_4_TO_2, 100));
        war.InfoPanel.GetButton(2).SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        U3DUtil.FindChildDeep(MenuFactory.dialog, "confirmButton").SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_CROSS_BET_ON") != null, 100));
        Assert.Equal("t2", bag.server.Last("CMD_CROSS_BET_ON").AsMapping["team_rid"].AsString);
        bag.Push("msg_cross_bet_on", "([\"team_rid\":\"t2\",])");
        Assert.True(Program.RunUntil(() => U3DUtil.FindChildDeep(server(1), "Gameble").activeSelf, 100));
        // Once a bet on t2 is placed, t6 can no longer be bet on in this level stage.
        Assert.False(CrossWarM.CanBetOn(L.CrossWarM_4, "t6"));

        // the level stages of the final to choose from
        final.changeLevelStageBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => CrossWarLevelStageList.instance != null && CrossWarLevelStageList.instance.grid.transform.childCount == 2, 100));
        CrossWarLevelStageList.instance.grid.transform.GetChild(0).SendMessage("OnClick");
        Assert.Equal(L.CrossWarM_4, CrossWar.curSelectedFinalLvlStage);
    }

    [Fact]
    public void TheBonusIsFetchedOnceAndTheGroupRecordsFollowTheServer()
    {
        string me = ME.GetRid();
        Stage("group1");
        bag.Push("msg_cross_notify_my_teams", MyTeams(me));
        Grouping("A", 4);
        bag.Push("msg_cross_group_record", "([\"" + L.CrossWarM_4 + "\":([\"A\":({ ({\"t1\",\"t2\",1,0,}), }),]),])");
        Assert.True(Program.RunUntil(() => CrossWarM.GetMyTeamData() != null && CrossWarM.GetCrossRecord(L.CrossWarM_4, "A") != null && CrossWarM.GetCrossRecord(L.CrossWarM_4, "A").Count == 1, 100));
        PlanesWar planes = OpenPlanesWar();

        // the rules page asks for my bonus: first in my group with two wins
        planes.infoBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => UnityEngine.Object.FindObjectOfType<CrossWarRules>() != null, 100));
        CrossWarRules rules = UnityEngine.Object.FindObjectOfType<CrossWarRules>();
        ScrollInfoPanel info = rules.GetComponentInChildren<ScrollInfoPanel>();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_CROSS_GET_BONUS_INFO") != null, 100));
        Program.RunUntil(() => false, 2);
        Assert.False(info.GetButton(2).activeSelf);
        bag.Push("MSG_CROSS_BONUS_INFO", "([\"stage\":\"group\",\"type\":\"" + L.CrossWarM_4 + "\",\"rank\":1,\"win_count\":2,])");
        Assert.True(Program.RunUntil(() => info.GetButton(2).activeSelf, 100));
        // First in the group with two wins gives 480000 + 2 × 22500 = 525000.
        Assert.Equal(string.Format(L.CALC_CROSSWAR_REWARD_2, 480000 + 2 * 22500, "[8e8e8e]" + L.CALC_CROSSWAR_REWARD_1), info.scrollText.GetComponentInChildren<UILabel>().text);
        // a won bet (on the last four) adds its bonus to the reward
        bag.Push("MSG_CROSS_BET_BONUS", "([\"bet_bonus\":({4,}),])");
        Assert.True(Program.RunUntil(() => info.scrollText.GetComponentInChildren<UILabel>().text ==
            string.Format(L.CALC_CROSSWAR_REWARD_2, 480000 + 2 * 22500 + 300000, "[8e8e8e]" + L.CALC_CROSSWAR_REWARD_1), 100));

        // fetched, the button goes; the server's answer that nothing is left keeps it away
        info.GetButton(2).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_CROSS_FETCH_BONUS") != null, 100));
        // The button goes as soon as it is clicked, before any answer comes.
        Assert.False(info.GetButton(2).activeSelf);
        bag.Push("MSG_CROSS_BONUS_INFO", "([\"stage\":\"none\",\"type\":\"" + L.CrossWarM_4 + "\",])");
        // A few steps pass so that a late redraw would show. The button must stay away, and the
        // fetch must still be sent only once.
        Program.RunUntil(() => false, 3);
        Assert.False(info.GetButton(2).activeSelf);
        Assert.Single(bag.server.Received, c => c.Key == "CMD_CROSS_FETCH_BONUS");

        // the records of my group, the latest first, as each fight's result comes
        CrossWar war = EnterWar(planes, Member(me, 1));
        war.menuBtns[2].SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        CrossWarRecord record = war.panels[2].GetComponent<CrossWarRecord>();
        CrossWarRecordItem first = record.recordItems[0].GetComponent<CrossWarRecordItem>();
        Assert.Equal("[df624d]team t1", first.winTeam.text);
        Assert.Equal("[ffc75a]team t2", first.lostTeam.text);
        // With one record, the second row's winner label is hidden.
        Assert.False(record.recordItems[1].GetComponent<CrossWarRecordItem>().winTeam.gameObject.activeSelf);

        // A new result goes first, and the earlier one (t1 over t2) moves down to the second row.
        bag.Push("MSG_CROSS_GROUP_WIN_LOSE", "([\"type\":\"" + L.CrossWarM_4 + "\",\"group\":\"A\",\"record_id\":1,\"slaver1\":\"t3\",\"slaver2\":\"t1\",\"defeat\":2,\"dieout\":0,])");
        Assert.True(Program.RunUntil(() => record.recordItems[1].GetComponent<CrossWarRecordItem>().winTeam.gameObject.activeSelf, 100));
        Assert.Equal("[df624d]team t1", first.winTeam.text);
        Assert.Equal("[ffc75a]team t3", first.lostTeam.text);
        Assert.Equal("[ffc75a]team t2", record.recordItems[1].GetComponent<CrossWarRecordItem>().lostTeam.text);
    }
}
