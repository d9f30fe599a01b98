using System;
using System.Linq;
using Logic;
using Logic.LPC;
using UnityEngine;
using Xunit;

// The weekend instance days, the lord pet dialog and the main city's hints
public class HintTests : IDisposable
{
    /// <summary>
    /// Each test gets its own bag fixture; it is disposed last in Dispose, after the static state
    /// below is reset.
    /// </summary>
    readonly BagTests bag = new BagTests();

    public void Dispose()
    {
        // Static, set by the server's weekend notice, so it outlives the test: cleared so that a
        // later test starts with no weekend running.
        ActivitySceneM.weekendData = null;
        InstanceM.mopData = null; // (the round mopped up last, as a new process has it: none, and no mop-up)
        InstanceM.isMop = false;
        // Static, so it would carry an earlier test's arena hint over into the next one.
        ArenaBtnHint.isShow = false;
        bag.Dispose();
    }

    InstancePanel_Item Item(int i)
    {
        // The panel names each item's object by its index, so "0" is the first room.
        return InstancePanel2.instance.itemParent.transform.FindChild(i.ToString()).GetComponent<InstancePanel_Item>();
    }

    // the activity screen opened on the lord pet's page, as the lord pet dialog opens it
    LordPetReward OpenLordPetPage()
    {
        // Set before the screen opens, so that it opens straight on this page rather than its
        // first one.
        ActivityUI.quickSelectMenu = "LordPetReward";
        FullScreenUICtr.Open("prefabs/Activity/ActivityUI", prefab => GameObjectLoader.Instantiate(prefab, FullScreenHardPoint.instance.gameObject.transform));
        LordPetReward page = null;
        // The page is captured inside the condition, so it is only returned once the screen has
        // built it.
        Assert.True(Program.RunUntil(() => ActivityUI.singleton != null && (page = ActivityUI.singleton.GetComponentInChildren<LordPetReward>()) != null, 100));
        // A condition that never holds: this only lets the three frames pass, so the page can fill
        // its items.
        Program.RunUntil(() => false, 3);
        return page;
    }

    void OpenWeekend()
    {
        // as the world map's weekend entry (WorldActivityItem) opens the first day
        InstancePanel2.Show("Weekendday1", InstanceM.InstanceType.WEEKEND);
        // Waits for the info panel too, since the tests press its buttons straight away.
        Assert.True(Program.RunUntil(() => InstancePanel2.instance != null && InstancePanel2.instance.info != null, 100));
        Program.RunUntil(() => false, 3);
    }

    [Fact]
    public void AWeekendDayOpensItsRoomsOnlyWhileTheWeekendActivityRuns()
    {
        // Ten vigor, so that entering is not refused for lack of vigor, whatever the rooms' state.
        bag.SetUser("([\"vigor\":10,])");
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("vigor") == 10, 100));

        // no weekend activity: the day's rooms stay shut
        OpenWeekend();
        Assert.IsType<InstanceWeekendDay>(Item(0).data);
        Assert.Equal("周末1", Item(0).data.Cn());
        Assert.False(Item(0).data.EnterEnable);
        // Hidden, with frames let pass, so the panel opened next is built anew and reads the
        // weekend's new state.
        InstancePanel2.Hide();
        Program.RunUntil(() => false, 2);

        // the server starts the weekend: the first room opens, the second waits for weekend_cp
        bag.server.Push("msg_notify_activity_time", LPCRestoreString.RestoreFromString(
            "([\"task_name\":\"weekend\",\"start_time\":0,\"end_time\":" + (Communicate.ServerTime + 3600) + ",])"));
        Assert.True(Program.RunUntil(() => ActivitySceneM.weekendEnable, 100));
        OpenWeekend();
        Assert.True(Item(0).data.EnterEnable);
        Assert.False(Item(1).data.EnterEnable);
        Assert.Equal(0, InstancePanel2.instance.Selected);
        // Button 1 of the info panel is the enter button, as the command it sends shows.
        InstancePanel2.instance.info.GetButton(1).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_ENTER_INSTANCE") != null, 100));
        Assert.Equal("周末1", bag.server.Last("CMD_ENTER_INSTANCE").AsMapping["name"].AsString);

        // weekend_cp 1 opens the second room; 100 money is just the first room's mop-up cost,
        // shown on button 2 below.
        bag.SetUser("([\"weekend_cp\":1,\"money\":100,])");
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("weekend_cp") == 1 && ME.user.QueryAttrib("money") == 100, 100));
        Assert.True(Item(1).data.EnterEnable);

        // the first room passed: its mop-up shows its cost (the row's ac_mopup_cost) and is sent
        InstancePanel2.Hide();
        Program.RunUntil(() => false, 2);
        OpenWeekend();
        // The first room is chosen by a click on its item, so the info panel shows its buttons.
        Item(0).background.SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        Assert.Equal("100", InstancePanel2.instance.info.GetButton(2).GetComponentInChildren<UILabel>().text);
        Engine.Frame(6f);
        InstancePanel2.instance.info.GetButton(2).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_ACTIVITY_INSTANCE_MOP_UP") != null, 100));
        // The command's first argument is read by position, so the test does not hang on its key's
        // name.
        Assert.Equal("周末1", bag.server.Last("CMD_ACTIVITY_INSTANCE_MOP_UP").AsMapping.Values.First().AsString);
    }

    RewardDialog Reward()
    {
        // as VipUI shows the charge profit it returns
        RewardDialog[] before = UnityEngine.Object.FindObjectsOfType(typeof(RewardDialog)).Cast<RewardDialog>().ToArray();
        // One gem reward and one title, which is enough to bring up a reward dialog.
        RewardDialog.ShowReward(LPCRestoreString.RestoreFromString("({([\"bonus_type\":\"gem\",\"amount\":60,]),([\"bonus_type\":\"title\",\"content\":\"VipUI_1\",]),})"));
        Program.RunUntil(() => false, 3);
        // Dialogs an earlier test left open are excluded, so only the one shown here is returned.
        return UnityEngine.Object.FindObjectsOfType(typeof(RewardDialog)).Cast<RewardDialog>().Except(before).Single();
    }

    [Fact]
    public void TheLordPetDialogFollowsTheRewardDuringWhichTheActivityStartedAndLeadsToItsRewards()
    {
        // an animated reward of an earlier test closed before its animation ended holds reward dialogs back: cleared
        RewardDialog.isWait = false;
        RewardDialog reward = Reward();
        // The lord pet's step is set while the reward is up, so the activity starts during it and
        // its confirm brings the dialog.
        bag.SetUser("([\"task_pet\":([\"bulkathos\":([\"step\":0,]),]),])");
        Assert.True(Program.RunUntil(() => ActivityM.GetLordPetStep() == 0, 100));
        reward.confirmBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => UnityEngine.Object.FindObjectOfType<LordPetAcDialog>() != null, 10));
        LordPetAcDialog dialog = UnityEngine.Object.FindObjectOfType<LordPetAcDialog>();
        Program.RunUntil(() => false, 2);
        Assert.Equal(L.LordPetAcDialog_1, dialog.labTopTitle.text);
        // While the dialog is up, touch moves are not listened to; closing it into the activity
        // screen turns them back on.
        Assert.False(InstanceTouchMove.listening);

        dialog.btnViewDetails.SendMessage("OnClick");
        // A destroyed Unity object compares equal to null, so this waits for the dialog to be
        // gone.
        Assert.True(Program.RunUntil(() => ActivityUI.singleton != null && dialog == null, 100));
        // on the lord pet's page alone
        Assert.True(Program.RunUntil(() => ActivityUI.singleton.GetComponentsInChildren<ActivityPanel>().Select(p => p.GetType()).SequenceEqual(new[] { typeof(LordPetReward) }), 10));
        Assert.True(InstanceTouchMove.listening);

        // the activity already running: a later reward is not followed by the dialog
        reward = Reward();
        reward.confirmBtn.SendMessage("OnClick");
        Program.RunUntil(() => false, 5);
        // The reward dialog has been destroyed by its confirm (Unity's null equality), and no lord
        // pet dialog took its place.
        Assert.True(reward == null);
        Assert.Null(UnityEngine.Object.FindObjectOfType<LordPetAcDialog>());
    }

    // the lord pet's page of the activity screen: its reward only once the last step's instance (5-7) is passed
    [Fact]
    public void TheLordPetRewardIsFetchedOnlyOnceItsLastStepIsDone()
    {
        bag.SetUser("([\"task_pet\":([\"bulkathos\":([\"step\":0,]),]),])");
        Assert.True(Program.RunUntil(() => ActivityM.GetLordPetStep() == 0, 100));
        LordPetReward page = OpenLordPetPage();
        // One shown item for each entry the CALC_LORD_PET_REWARD formula returns.
        Assert.Equal(ScriptM.Formula<LPCValue>("CALC_LORD_PET_REWARD").AsArray.Count, page.items.Count(i => i.gameObject.activeSelf));
        Assert.DoesNotContain(page.items, i => i.completedOb.activeSelf); // no step done yet

        Assert.True(GrayCtr.IsGray(page.getRewardBtn.gameObject));
        // Step 4 with the main line at ActivityM_10 is the status (S11) in which the reward can be
        // fetched.
        bag.SetUser("([\"mainline_cp\":\"ActivityM_10\",\"task_pet\":([\"bulkathos\":([\"step\":4,]),]),])");
        Assert.True(Program.RunUntil(() => ActivityM.curLordPetStatus == ActivityM.LordPetStatus.S11 && !GrayCtr.IsGray(page.getRewardBtn.gameObject), 100));
        // Nothing is fetched while the button only turns from gray; only the press sends the
        // command.
        Assert.Null(bag.server.Last("CMD_GET_TASK_PET_BONUS"));
        page.getRewardBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_GET_TASK_PET_BONUS") != null, 100));
        Assert.Equal("bulkathos", bag.server.Last("CMD_GET_TASK_PET_BONUS").AsMapping["arg0"].AsString);
        // arg0 is the pet's name and arg1 the step the reward is fetched for.
        Assert.Equal(4, bag.server.Last("CMD_GET_TASK_PET_BONUS").AsMapping["arg1"].AsInt);
    }

    // the lord pet page's go button leads to the step's instance, then, once it is passed and paid for, to the part in the bag
    [Fact]
    public void TheLordPetsGoButtonLeadsToTheStepsInstanceAndThenToItsPartInTheBag()
    {
        bag.SetUser("([\"mainline_cp\":\"NewbieStep1600_2\",\"chapter_cp\":\"Lord\",\"task_pet\":([\"bulkathos\":([\"step\":0,]),]),])");
        // The first step's part, placed in the first place of the bag's first page, for the go
        // button's second press to find.
        bag.Give("go-leg", 45751, GameUtil.MakePos(1, 0), 1);
        // Waits for the part to arrive as well as the step, since the page's status is read as it
        // opens.
        Assert.True(Program.RunUntil(() => ActivityM.GetLordPetStep() == 0 && ME.user.baggage.GetPageCarry(1).Count == 1, 100));
        LordPetReward page = OpenLordPetPage();
        Assert.Equal(ActivityM.LordPetStatus.S1, ActivityM.curLordPetStatus);
        page.btnGoTo.SendMessage("OnClick");
        // Selected >= 0 holds only once the panel has chosen a room, so the asserts below read the
        // settled panel.
        Assert.True(Program.RunUntil(() => InstancePanel2.instance != null && InstancePanel2.instance.Selected >= 0, 100));
        Assert.Equal("Lord", InstancePanel2.instance.instanceName);
        Assert.Equal(0, InstancePanel2.instance.Selected);

        // Main line at ActivityM_6 with a charge_vip score gives status S3, where the go button
        // leads to the bag.
        bag.SetUser("([\"mainline_cp\":\"ActivityM_6\",\"charge_vip\":([\"sum_score\":100,]),])");
        Assert.True(Program.RunUntil(() => ActivityM.curLordPetStatus == ActivityM.LordPetStatus.S3, 100));
        page.btnGoTo.SendMessage("OnClick");
        // The bag opens with the step's part ("go-leg") already chosen.
        Assert.True(Program.RunUntil(() => BaggageContainerUI.instance != null && BaggageContainerUI.instance.selected != null
            && BaggageContainerUI.instance.selected.rid == "go-leg", 100));
    }

    // the later steps' go buttons open the Lord chapter on the step's instance (5-1, 5-3, 5-7), and the last one is entered
    [Fact]
    public void TheLordPetsLaterGoButtonsOpenTheirStepsInstance()
    {
        // Each tuple is the pet's step, the main line reached, and the room index the go button
        // should select in the Lord chapter.
        foreach (var step in new[] { Tuple.Create(2, "ActivityM_6", 1), Tuple.Create(3, "ActivityM_7", 2), Tuple.Create(4, "ActivityM_9", 4) })
        {
            // Ten vigor, so that the entry after the loop is not refused for lack of vigor.
            bag.SetUser("([\"vigor\":10,\"mainline_cp\":\"" + step.Item2 + "\",\"chapter_cp\":\"Lord\",\"task_pet\":([\"bulkathos\":([\"step\":" + step.Item1 + ",]),]),])");
            Assert.True(Program.RunUntil(() => ActivityM.GetLordPetStep() == step.Item1, 100));
            OpenLordPetPage().btnGoTo.SendMessage("OnClick");
            Assert.True(Program.RunUntil(() => InstancePanel2.instance != null && InstancePanel2.instance.Selected == step.Item3, 100));
            Assert.Equal("Lord", InstancePanel2.instance.instanceName);
            // Frames let pass before the next step's page is opened over this panel.
            Program.RunUntil(() => false, 3);
        }
        // The panel is the one the last step's go button opened, on room 4.
        InstancePanel2.instance.info.GetButton(1).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_ENTER_INSTANCE") != null, 100));
        Assert.Equal("ActivityM_10", bag.server.Last("CMD_ENTER_INSTANCE").AsMapping["name"].AsString);
        bag.Enter(9401, "Instance");
        // Waits for the map's init and for the room to be found on it; a level load can take many
        // frames.
        Assert.True(Program.RunUntil(() => InstanceMap.bInit && InstanceMap.FindRoom(9401) != null, 300));
    }

    // the third part (48034) won but not in the bag: the go button brings the bag and names the part
    [Fact]
    public void TheLordPetsGoButtonNamesALaterPartThatIsNotInTheBag()
    {
        // The part (48034) is listed among the items won, but the bag holds no such item.
        bag.SetUser("([\"mainline_cp\":\"ActivityM_8\",\"task_pet\":([\"bulkathos\":([\"step\":2,\"items\":({48034,}),]),]),])");
        Assert.True(Program.RunUntil(() => ActivityM.curLordPetStatus == ActivityM.LordPetStatus.S7, 100));
        OpenLordPetPage().btnGoTo.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => MessageM.dialog != null, 100));
        // The message names the part, formatted into BaggageUI_0.
        Assert.Equal(string.Format(L.BaggageUI_0, "祖先兽右前腿"), MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);
    }

    // the lord pet the last of five pets, the bar's sixth icon (the player's first, then the pets by place, four a line):
    // its second part's go button brings the bag with the bar's second line shown and the lord pet chosen on it
    [Fact]
    public void TheLordPetsGoButtonChoosesTheLordPetOnTheBarsSecondLine()
    {
        bag.SetUser("([\"mainline_cp\":\"ActivityM_7\",\"task_pet\":([\"bulkathos\":([\"step\":1,\"items\":({48033,}),]),]),])");
        bag.Give("go-hind", 48033, GameUtil.MakePos(1, 0), 1);
        for (int i = 0; i < 4; i++)
            bag.GivePet("pet-" + i, 6001, 193, "\"pos\":\"2-0-" + i + "\",");
        bag.GivePet("lord-4", 9316, 193, "\"pos\":\"2-0-4\",");
        Assert.True(Program.RunUntil(() => ActivityM.curLordPetStatus == ActivityM.LordPetStatus.S5 && ME.user.baggage.GetPageCarry(2).Count == 5, 100));
        LordPetReward page = OpenLordPetPage();
        page.btnGoTo.SendMessage("OnClick");
        // The bag opens with the lord pet as its player.
        Assert.True(Program.RunUntil(() => BaggageContainerUI.instance != null && BaggageUI.player == "lord-4", 100));
        Assert.Equal(new[] { ME.GetRid(), "pet-0", "pet-1", "pet-2", "pet-3", "lord-4" }, PlayerSelector.singleton.playerIcons.Select(i => i.rid));
        // Only the second line (icons 5 and 6) is shown: four icons a line, so pet-3 and lord-4
        // share it.
        Assert.Equal(new[] { "pet-3", "lord-4" }, PlayerSelector.singleton.playerIcons.Where(i => i.gameObject.activeSelf).Select(i => i.rid));
        // Switched back to the player, so the bag is not left showing a pet.
        PlayerSelector.singleton.SelectRid(ME.GetRid());
    }

    // the server moves the player to the world map and back: the city and its buttons are built again
    void ReenterCity()
    {
        // Room 1001 loads the WorldMap scene and 1002 loads Pathing, as the waits below check.
        bag.server.Push("msg_enter_room", LPCRestoreString.RestoreFromString("([\"rno\":1001,])"));
        Assert.True(Program.RunUntil(() => SceneM.CurrScene == "WorldMap" && !SceneM.IsLoading, 300));
        bag.server.Push("msg_enter_room", LPCRestoreString.RestoreFromString("([\"rno\":1002,])"));
        // The city counts as rebuilt once its world map hint exists again.
        Assert.True(Program.RunUntil(() => SceneM.CurrScene == "Pathing" && !SceneM.IsLoading && UnityEngine.Object.FindObjectOfType<WorldMapHint>() != null, 300));
        Program.RunUntil(() => false, 3);
    }

    [Fact]
    public void TheCityButtonsHintAtTheWeekendAndWhenAnArenaRewardWaits()
    {
        // a new player: no hint on the world map or the yamen (the arena button's flag is static: an earlier player's is cleared)
        ArenaBtnHint.isShow = false;
        ReenterCity();
        WorldMapHint map = UnityEngine.Object.FindObjectOfType<WorldMapHint>();
        TransportHint yamen = UnityEngine.Object.FindObjectOfType<TransportHint>();
        // None of the world map's four hints shows.
        Assert.False(map.festivalHint.activeSelf || map.bonusHint.activeSelf || map.eventHint.activeSelf || map.combatHint.activeSelf);
        Assert.False(yamen.hint.activeSelf);

        // one level below 20 the arena button does not hint, whatever fights are left
        bag.SetUser("([\"level\":19,\"arena\":([\"remain_times\":18,]),])");
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("level") == 19, 100));
        // Frames let pass so the hint's check has run; the arena flag stays off.
        Program.RunUntil(() => false, 3);
        Assert.False(ArenaBtnHint.isShow);

        // the weekend starts; at level 20 with 18 arena fights left the arena button hints
        bag.server.Push("msg_notify_activity_time", LPCRestoreString.RestoreFromString(
            "([\"task_name\":\"weekend\",\"start_time\":0,\"end_time\":" + (Communicate.ServerTime + 3600) + ",])"));
        // Both the weekend and level 20 are needed before the city is rebuilt, for its buttons to
        // hint.
        bag.SetUser("([\"level\":20,\"arena\":([\"remain_times\":18,]),])");
        Assert.True(Program.RunUntil(() => ArenaBtnHint.isShow && ActivitySceneM.weekendEnable, 100));

        ReenterCity();
        map = UnityEngine.Object.FindObjectOfType<WorldMapHint>();
        yamen = UnityEngine.Object.FindObjectOfType<TransportHint>();
        Assert.True(map.festivalHint.activeSelf);
        Assert.False(map.bonusHint.activeSelf || map.eventHint.activeSelf || map.combatHint.activeSelf);
        Assert.True(yamen.hint.activeSelf);
        // The yamen's hint flag is static too.
        Assert.True(TransportHint.isShow);
    }
}
