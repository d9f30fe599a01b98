using System;
using System.Linq;
using Logic;
using Logic.LPC;
using UnityEngine;
using Xunit;

// The daily tasks and the seven-day tasks of a logged-in user, their progress given as the server gives it.
public class DailyTaskTests : IDisposable
{
    readonly BagTests bag = new BagTests();

    public void Dispose() { bag.Dispose(); }

    // the daily tasks' state (one entry a task or activity box, by id): finished counts, bonuses taken. One field a
    // message: while the screen is open, its trigger stops at the missing formula and the rest of a message is lost
    void Daily(int activity, string finish, string bonus, string activityBonus)
    {
        // In "finish", "5,1," means task 1 was finished five times and task 2 once, which shows as
        // "1/3". In "bonus", "1,0," means only task 1 is taken.
        string tasks = "([\"ac\":({1,1,}),\"finish\":({" + finish + "}),\"bonus\":({" + bonus + "}),\"activity_bonus\":({" + activityBonus + "}),])";
        bag.SetUser("([\"daily_activity\":" + activity + ",])");
        bag.SetUser("([\"daily_task\":" + tasks + ",])");
        // Both sides go through SaveToString, so the mapping is compared by content and not by
        // reference.
        Assert.True(Program.RunUntil(() => ME.user.Query<int>("daily_activity") == activity && ME.user.Query("daily_task") != null
            && LPCSaveString.SaveToString(ME.user.Query("daily_task")) == LPCSaveString.SaveToString(LPCRestoreString.RestoreFromString(tasks)), 100));
    }

    // opened as the screens' own GoToTarget open theirs (our paths: no file names these prefabs)
    static T Open<T>(string path) where T : Component
    {
        FullScreenUICtr.Open(path, prefab => GameObjectLoader.InstantiateLayer(prefab, FullScreenHardPoint.instance.transform));
        T ui = null;
        Assert.True(Program.RunUntil(() => (ui = UnityEngine.Object.FindObjectOfType<T>()) != null, 100));
        // Three frames for the screen to fill its lists after it is found.
        Program.RunUntil(() => false, 3);
        return ui;
    }

    int Sent(string cmd)
    {
        Program.RunUntil(() => false, 5);
        return bag.server.Received.Count(c => c.Key == cmd);
    }

    [Fact]
    public void TheDailyTasksShowTheirProgressAndACompletedTasksBonusIsFetched()
    {
        // task 1 done and taken, task 2 done once of three
        Daily(20, "5,1,", "1,0,", "0,0,0,");
        DailyTaskUI ui = Open<DailyTaskUI>("prefabs/DailyTask/DailyTaskUI");
        DailyTaskGroupItem[] tasks = ui.grid.GetComponentsInChildren<DailyTaskGroupItem>(true);
        // Hidden items are included (true above), so index 1 is always task 2.
        Assert.Equal(new[] { false, true }, tasks.Take(2).Select(t => t.gameObject.activeSelf));
        Assert.Equal("1/3", tasks[1].progressLabel.text);
        Assert.Equal(2, ui.selectedTask);

        // not yet done: the reward button is grey and fetches nothing
        GameObject reward = ui.infoPanel.GetButton(1);
        Assert.True(GrayCtr.IsGray(reward));
        reward.SendMessage("OnClick");
        // The grey button sends nothing.
        Assert.Equal(0, Sent("CMD_FETCH_DAILY_TASK_BONUS"));

        // Finished three of three, task 2 can now be fetched.
        Daily(20, "5,3,", "1,0,", "0,0,0,");
        Assert.True(Program.RunUntil(() => tasks[1].progressLabel.text == "3/3" && !GrayCtr.IsGray(reward), 100));
        reward.SendMessage("OnClick");
        Assert.Equal(1, Sent("CMD_FETCH_DAILY_TASK_BONUS"));
        LPCMapping cmd = bag.server.Last("CMD_FETCH_DAILY_TASK_BONUS").AsMapping;
        Assert.Equal("task", cmd["type"].AsString);
        Assert.Equal(2, cmd["id"].AsInt);

        // taken: the task leaves the list
        Daily(20, "5,3,", "1,1,", "0,0,0,");
        Assert.True(Program.RunUntil(() => !tasks[1].gameObject.activeSelf, 100));
    }

    // the reward button, lit when the selected task is done (its two fields in two updates: greyed, then lit, in one
    // frame), loses its glow when the server's next day starts the task again
    // every task is listed, each with its reward (the daily_task rows' money a level); an activity box shows its gems
    // (the daily_activity rows) and is claimed
    [Fact]
    public void TheDailyScreenListsEveryTaskWithItsRewardAndItsBoxesClaim()
    {
        // At 40 activity with nothing done, task 1 is selected and shows 0/5.
        Daily(40, "0,0,", "0,0,", "0,0,0,");
        DailyTaskUI ui = Open<DailyTaskUI>("prefabs/DailyTask/DailyTaskUI");
        DailyTaskGroupItem[] tasks = ui.grid.GetComponentsInChildren<DailyTaskGroupItem>(true);
        // the server opens tasks 1 and 2 only
        Assert.Equal(new[] { true, true }, tasks.Take(2).Select(t => t.gameObject.activeSelf));
        Assert.DoesNotContain(tasks.Skip(2), t => t.gameObject.activeSelf);
        UILabel info = ui.infoPanel.scrollText.GetComponentInChildren<UILabel>();
        // Desc and progress come first, then the reward in gold, then the item line. Task 1 pays
        // 100 money and task 2 pays 200.
        Assert.Equal("daily_task_item_1_desc 0/5\n[ffc75a]" + RewardM.GetTargetName("money") + " x100\ndaily_task_item_1_item", info.text);
        tasks[1].SendMessage("OnClick");
        Assert.Contains("[ffc75a]" + RewardM.GetTargetName("money") + " x200", info.text);

        ui.activityList[0].SendMessage("OnClick");
        Assert.Equal("[ffc75a]" + RewardM.GetTargetName("gem") + " x10", info.text);
        Assert.DoesNotContain(ui.activityList, box => box.completedOb.activeSelf);
        ui.infoPanel.GetButton(1).SendMessage("OnClick");
        Assert.Equal(1, Sent("CMD_FETCH_DAILY_TASK_BONUS"));
        Assert.Equal("activity", bag.server.Last("CMD_FETCH_DAILY_TASK_BONUS").AsMapping["type"].AsString);
        // Box 1 taken turns its gems grey ([8e8e8e]).
        Daily(40, "0,0,", "0,0,", "1,0,0,");
        Assert.True(Program.RunUntil(() => info.text == "[8e8e8e]" + RewardM.GetTargetName("gem") + " x10", 100));
        // the box fetched only shows as taken
        Assert.Equal(new[] { true, false, false, false }, ui.activityList.Select(box => box.completedOb.activeSelf));
    }

    [Fact]
    public void ADoneTasksRewardGlowGoesWhenTheTaskIsUndone()
    {
        Daily(20, "5,1,", "1,0,", "0,0,0,");
        DailyTaskUI ui = Open<DailyTaskUI>("prefabs/DailyTask/DailyTaskUI");
        GameObject reward = ui.infoPanel.GetButton(1);
        // Counted by the clone's name, hidden ones included, so a glow that was only hidden would
        // still count.
        Func<int> glows = () => reward.GetComponentsInChildren<Transform>(true).Count(t => t.name == "ef_ui_008_1(Clone)");
        Daily(20, "5,3,", "1,0,", "0,0,0,");
        Assert.True(Program.RunUntil(() => !GrayCtr.IsGray(reward) && glows() == 1, 100));

        Daily(20, "5,1,", "1,0,", "0,0,0,");
        Assert.True(Program.RunUntil(() => GrayCtr.IsGray(reward), 100));
        // The glow goes some frames after the grey. Checking at once would still find it.
        Program.RunUntil(() => false, 3);
        Assert.Equal(0, glows());
    }

    [Fact]
    public void ASelectedTasksGoButtonOpensItsScreen()
    {
        // nothing done yet: the bank task (1) is selected, and its button opens the bank
        Daily(0, "0,0,", "0,0,", "0,0,0,");
        DailyTaskUI ui = Open<DailyTaskUI>("prefabs/DailyTask/DailyTaskUI");
        // With nothing done the first task is selected. Compare task 2 when task 1 is taken.
        Assert.Equal(1, ui.selectedTask);
        ui.infoPanel.GetButton(2).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => UnityEngine.Object.FindObjectOfType<Bank>() != null, 100));
    }

    // a daily task's go button with the screen closed first, pressed as BagTests.OpenBag presses the bag task's
    static void Go(int task)
    {
        FullScreenUICtr.Close();
        // A child count of one means only the Mask is left, so no screen stays open under the one
        // GoToTarget opens.
        Assert.True(Program.RunUntil(() => FullScreenHardPoint.instance.transform.childCount == 1, 100));
        DailyTaskUI.GoToTarget(task);
    }

    // the tasks whose button opens their screen: each screen, the lineage one with the chooser bar; a guild task opens
    // the guild screen for a user in no guild, the allies' gamble (20) for one in a guild, the human invasion (27) out of
    // its time (in it, AlliesGamble/HumanInvade is in no file); the gem task (34) the activity screen
    [Fact]
    public void TheDailyGoButtonsOpenTheirTasksScreens()
    {
        // 20 and 27 open the guild screen because this user is in no guild yet.
        var screens = new (int, Type)[] { (3, typeof(EvocationCtrl)), (7, typeof(SkillBookUI)), (8, typeof(SkillBookUI)), (9, typeof(TalentUI)),
            (10, typeof(MiracleUI2)), (11, typeof(LineageUI)), (14, typeof(PetSacrificeUI)), (15, typeof(PetSacrificeUI)), (20, typeof(GroupUI)),
            (27, typeof(GroupUI)), (32, typeof(PetEvaluation)), (33, typeof(PetEvaluation)), (34, typeof(ActivityUI)), (35, typeof(BaggageUI)) };
        foreach (var (task, screen) in screens)
        {
            Go(task);
            Assert.True(Program.RunUntil(() => UnityEngine.Object.FindObjectOfType(screen) != null, 100), "task " + task);
            if (task == 11)
            {
                Assert.True(PlayerSelector.singleton.gameObject.activeSelf);
                Assert.Same(UnityEngine.Object.FindObjectOfType<LineageUI>().gameObject, FunctionSelect.CurrPanel);
            }
        }

        // One guild relation is enough for IsInGroup, after which 20 and 27 lead elsewhere.
        bag.SetUser("([\"gang_relations\":([101:\"lions\",]),])");
        Assert.True(Program.RunUntil(() => GroupM.IsInGroup(), 100));
        Go(20);
        Assert.True(Program.RunUntil(() => UnityEngine.Object.FindObjectOfType<AlliesGambleUI>() != null, 100));
        Go(27);
        Assert.True(Program.RunUntil(() => UnityEngine.Object.FindObjectOfType<GroupUI>() != null, 100));
    }

    // the world map tasks: the wilderness ones (4, 5) open the map on the wilderness tab, the main line ones (29-31) on
    // the main line tab (its tab the only one marked), the chapter task (12) the chapter of the last main line instance
    // passed, the talent tree task (6) its wilderness chapter
    [Fact]
    public void TheDailyWorldMapGoButtonsOpenTheMapOnTheirTabOrChapter()
    {
        // Level 40 with 森林1 passed gives the chapter task a last main line instance.
        bag.SetUser("([\"level\":40,\"mainline_cp\":\"森林1\",])");
        Assert.True(Program.RunUntil(() => InstanceM.IsInstanceFinished("森林1"), 100));
        // The order alternates tabs, so each Go must switch the tab instead of finding it already
        // set.
        foreach (int task in new[] { 4, 29, 5, 30, 31 })
        {
            Go(task);
            Assert.True(Program.RunUntil(() => WorldMapControl.singleton != null, 100));
            Program.RunUntil(() => false, 3);
            WorldMapControl map = WorldMapControl.singleton;
            // 4 and 5 are wilderness tasks and 29 to 31 main line ones.
            CButton tab = task < 29 ? map.btnMoor : map.btnMain;
            Assert.Equal(new[] { tab }, new[] { map.btnHell, map.btnMain, map.btnMoor, map.btnPlanes, map.btnActivity, map.btnEtile }
                .Where(b => b.transform.FindChild("Mask").gameObject.activeSelf));
            Assert.Equal(task < 29 ? typeof(WorldMapMoor) : typeof(WorldMapMainLine), WorldMapControl.lastMap.GetType());
        }

        Go(12);
        Assert.True(Program.RunUntil(() => InstancePanel2.instance != null && InstancePanel2.instance.instanceName == "Forest" && WorldMapControl.singleton != null, 100));
        Assert.Equal(InstanceM.InstanceType.NORMAL, InstancePanel2.instance.instanceType);

        Go(6);
        Assert.True(Program.RunUntil(() => InstancePanel2.instance != null && InstancePanel2.instance.instanceName == "TalentTree", 100));
        Assert.Equal(InstanceM.InstanceType.WILDERNESS, InstancePanel2.instance.instanceType);
        Assert.Equal(2, InstancePanel2.instance.data.RoundCount);
    }

    // the task instance tasks: angel's blessing (23, 25) and war soul (24, 26) enter their task instance from the city
    [Fact]
    public void TheDailyTaskInstanceGoButtonsEnterTheirTaskInstance()
    {
        foreach (var (task, type) in new[] { (23, "miracle"), (24, "lineage"), (25, "miracle"), (26, "lineage") })
        {
            // Sent is cumulative, so each task is measured against the count before it.
            int sent = Sent("CMD_ENTER_TASK_INSTANCE");
            DailyTaskUI.GoToTarget(task);
            Assert.Equal(sent + 1, Sent("CMD_ENTER_TASK_INSTANCE"));
            Assert.Equal(type, bag.server.Last("CMD_ENTER_TASK_INSTANCE").AsMapping["type"].AsString);
            Assert.Equal(0, bag.server.Last("CMD_ENTER_TASK_INSTANCE").AsMapping["step"].AsInt);
        }
    }

    [Fact]
    public void AnActivityBoxIsFetchedOnceReachedAndOnlyOnce()
    {
        // every task done and taken: the first box (30) is selected, 40 activity reaches it
        Daily(40, "5,3,", "1,1,", "0,0,0,");
        DailyTaskUI ui = Open<DailyTaskUI>("prefabs/DailyTask/DailyTaskUI");
        // Two of two tasks done.
        Assert.Equal(string.Format(L.DailyTaskUI_3, 2, 2), ui.dailyTaskTitle.title.text);
        Assert.Equal(L.DAILY_TASK_ACTIVITY + 40, ui.typeName.text);
        Assert.Equal(new[] { "30", "50", "80" }, ui.activityList.Take(3).Select(a => a.activityLabel.text));
        Assert.Equal("LV.35", ui.activityList[2].levelLabel.text);
        // Only three boxes are shown.
        Assert.False(ui.activityList[3].gameObject.activeSelf);

        GameObject reward = ui.infoPanel.GetButton(1);
        reward.SendMessage("OnClick");
        Assert.Equal(1, Sent("CMD_FETCH_DAILY_TASK_BONUS"));
        LPCMapping cmd = bag.server.Last("CMD_FETCH_DAILY_TASK_BONUS").AsMapping;
        Assert.Equal("activity", cmd["type"].AsString);
        Assert.Equal(1, cmd["id"].AsInt);

        // taken: marked, and its button greys
        Daily(40, "5,3,", "1,1,", "1,0,0,");
        Assert.True(Program.RunUntil(() => ui.activityList[0].completedOb.activeSelf && GrayCtr.IsGray(reward), 100));
        // Taken and grey, this click sends nothing; the count below stays 1.
        reward.SendMessage("OnClick");
        // the 50 box is not reached
        ui.activityList[1].SendMessage("OnClick");
        Assert.True(GrayCtr.IsGray(reward));
        reward.SendMessage("OnClick");
        Assert.Equal(1, Sent("CMD_FETCH_DAILY_TASK_BONUS"));

        // reached: it can be fetched
        Daily(60, "5,3,", "1,1,", "1,0,0,");
        Assert.True(Program.RunUntil(() => !GrayCtr.IsGray(reward), 100));
        reward.SendMessage("OnClick");
        Assert.Equal(2, Sent("CMD_FETCH_DAILY_TASK_BONUS"));
        Assert.Equal(2, bag.server.Last("CMD_FETCH_DAILY_TASK_BONUS").AsMapping["id"].AsInt);
    }

    [Fact]
    public void ADaysBonusIsFetchedWhenItsTasksAreDone()
    {
        // day 2 of seven; the first day's four tasks done, the second day's not
        bag.SetUser("([\"seven_days_task_data\":" + (1 | 1 << 1 | 1 << 3 | 1 << 4) + ",\"seven_days_bonus_data\":([\"day\":2,\"bonus_day\":({}),]),])");
        // Status is the day less one: day 2 reads 1, and day 7 below reads 6.
        Assert.True(Program.RunUntil(() => ActivityM.GetSevenDaysStatus() == 1, 100));
        SevenDaysTaskUI ui = Open<SevenDaysTaskUI>("prefabs/SevenDaysTask/SevenDaysTaskUI");
        UILabel info = ui.infoPanel.scrollText.GetComponentInChildren<UILabel>();
        Assert.Equal(L.CALC_SEVENDAYSTASK_DESC_3, info.text);
        // Day 3 is not reached on day 2.
        Assert.True(GrayCtr.IsGray(ui.details[2]));
        GameObject reward = ui.infoPanel.GetButton(1);
        Assert.True(GrayCtr.IsGray(reward));
        reward.SendMessage("OnClick");
        Assert.Equal(0, Sent("CMD_GET_SEVEN_DAYS_TASK_BONUS"));

        ui.details[0].SendMessage("OnClick");
        SDTGroupItem[] tasks = ui.groupGrid.GetComponentsInChildren<SDTGroupItem>();
        Assert.Equal(new[] { 1, 2, 4, 5 }.Select(t => "[ffc75a]seven_days_task_" + t), tasks.Select(t => t.groupName.text));
        // All four of day 1 show as done, in green.
        Assert.All(tasks, t => Assert.Equal("[b6ff83]" + L.SDTGroupItem_1, t.btnName.text));
        ActivityItem[] rewards = ui.rewardGrid.GetComponentsInChildren<ActivityItem>();
        Assert.Equal(4, rewards.Length);
        // the day's first task only is marked, no reward before one is clicked
        Assert.Equal(new[] { tasks[0] }, tasks.Where(t => t.selectedOb.activeSelf));
        Assert.DoesNotContain(rewards, r => r.selectedOb.activeSelf);
        Assert.Equal(L.CALC_SEVENDAYSTASK_REWARD_1, info.text);
        Assert.False(GrayCtr.IsGray(reward));
        reward.SendMessage("OnClick");
        Assert.Equal(1, Sent("CMD_GET_SEVEN_DAYS_TASK_BONUS"));
        Assert.Equal(1, bag.server.Last("CMD_GET_SEVEN_DAYS_TASK_BONUS").AsMapping["day"].AsInt);

        // taken: its rewards are marked and it is not fetched again
        bag.SetUser("([\"seven_days_bonus_data\":([\"day\":2,\"bonus_day\":({1,}),]),])");
        Assert.True(Program.RunUntil(() => rewards.All(r => r.completedOb.activeSelf) && GrayCtr.IsGray(reward), 100));
        reward.SendMessage("OnClick");
        Assert.Equal(1, Sent("CMD_GET_SEVEN_DAYS_TASK_BONUS"));
        // a reward clicked is the one marked
        rewards[1].SendMessage("OnClick");
        Assert.Equal(new[] { rewards[1] }, rewards.Where(r => r.selectedOb.activeSelf));
    }
    // each day's page lists that day's tasks, four a day
    [Fact]
    public void TheSevenDayScreenListsEachDaysTasks()
    {
        bag.SetUser("([\"seven_days_bonus_data\":([\"day\":7,\"bonus_day\":({}),]),])");
        Assert.True(Program.RunUntil(() => ActivityM.GetSevenDaysStatus() == 6 && GameObject.Find("/新界面/主界面/Panel/grid/SevenDaysTask") != null, 100));
        // Two frames before the button takes the click.
        Program.RunUntil(() => false, 2);
        GameObject.Find("/新界面/主界面/Panel/grid/SevenDaysTask").SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => SevenDaysTaskUI.singleton != null, 100));
        Program.RunUntil(() => false, 3);
        // Tasks are not numbered in day order. Day 2, for one, has 3, 6, 7 and 10.
        int[][] days = { new[] { 1, 2, 4, 5 }, new[] { 3, 6, 7, 10 }, new[] { 8, 9, 11, 12 }, new[] { 13, 14, 15, 16 }, new[] { 17, 18, 19, 20 },
            new[] { 21, 22, 23, 24 }, new[] { 25, 26, 27, 28 } };
        for (int day = 0; day < 7; day++)
        {
            SevenDaysTaskUI.singleton.details[day].SendMessage("OnClick");
            Assert.Equal(days[day].Select(t => "[ffc75a]seven_days_task_" + t),
                SevenDaysTaskUI.singleton.groupGrid.GetComponentsInChildren<SDTGroupItem>().Select(t => t.groupName.text));
        }
    }

    // a seven-day task's go button, pressed on the screen the main menu opens (on the given day's page)
    void GoTo(int day, string task)
    {
        FullScreenUICtr.Close();
        // Waiting for the old screen to go, so the singleton found next is the new one.
        Assert.True(Program.RunUntil(() => SevenDaysTaskUI.singleton == null, 100));
        GameObject.Find("/新界面/主界面/Panel/grid/SevenDaysTask").SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => SevenDaysTaskUI.singleton != null, 100));
        Program.RunUntil(() => false, 3);
        SevenDaysTaskUI.singleton.details[day - 1].SendMessage("OnClick");
        // Single throws if the task is not on that day's page.
        SevenDaysTaskUI.singleton.groupGrid.GetComponentsInChildren<SDTGroupItem>().Single(t => t.groupName.text == "[ffc75a]" + task).gotoBtn.SendMessage("OnClick");
    }

    // the go buttons of the first tasks: the main line opens the chapter of the last instance passed, the skill task the
    // user's own skills, the third task the bag
    [Fact]
    public void TheSevenDaysGoButtonsOpenTheMainLineChapterTheUsersSkillsAndTheBag()
    {
        // on the first day and before the guide's skill step (1410): the skill task is refused as not open yet, the
        // second day's task as not before its day
        bag.SetStep(1300);
        bag.SetUser("([\"seven_days_bonus_data\":([\"day\":1,\"bonus_day\":({}),]),])");
        Assert.True(Program.RunUntil(() => ME.user.Query("seven_days_bonus_data") != null && GameObject.Find("/新界面/主界面/Panel/grid/SevenDaysTask") != null, 100));
        foreach (var (day, task, refusal) in new[] { (1, "seven_days_task_2", L.SDTGroupItem_5), (2, "seven_days_task_3", L.SDTGroupItem_4) })
        {
            // The old dialog is cleared and updated away, so the check reads only this refusal.
            MessageM.Clear();
            MessageM.Update();
            GoTo(day, task);
            Assert.Equal(refusal, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);
        }

        // Past the guide's skill step, the skill task is no longer refused.
        bag.SetStep(2000);
        bag.SetUser("([\"mainline_cp\":\"森林1\",\"seven_days_bonus_data\":([\"day\":2,\"bonus_day\":({}),]),])");
        Assert.True(Program.RunUntil(() => ActivityM.GetSevenDaysStatus() == 1 && InstanceM.IsInstanceFinished("森林1"), 100));
        Assert.True(Program.RunUntil(() => GameObject.Find("/新界面/主界面/Panel/grid/SevenDaysTask") != null, 100));

        GoTo(1, "seven_days_task_1");
        Assert.True(Program.RunUntil(() => InstancePanel2.instance != null && InstancePanel2.instance.instanceName == "Forest" && WorldMapControl.singleton != null, 100));
        Assert.Equal(InstanceM.InstanceType.NORMAL, InstancePanel2.instance.instanceType);

        GoTo(1, "seven_days_task_2");
        Assert.True(Program.RunUntil(() => SkillPanelController.singleton != null, 100));
        Assert.Equal(SkillPanelType.basis, SkillTypeSelector.selectedType);
        Assert.Equal(ME.GetRid(), PlayerSelector.singleton.selectedRid);

        GoTo(2, "seven_days_task_3");
        Assert.True(Program.RunUntil(() => BaggageContainerUI.instance != null, 100));
    }

    [Fact]
    public void TheSevenDaysAbyssTaskOpensTheAbyssTowerWhoseRoundIsEnteredAsATaskInstance()
    {
        // With abyss step 1 beaten, the tower chooses round 2.
        bag.SetUser("([\"abyss_step\":1,\"seven_days_bonus_data\":([\"day\":2,\"bonus_day\":({}),]),])");
        Assert.True(Program.RunUntil(() => AbyssM.MaxStep == 1 && ActivityM.GetSevenDaysStatus() == 1 && MainMenu.instance != null, 100));
        // the main menu's seven-day button opens its screen; the second day has the abyss task (10)
        Assert.True(Program.RunUntil(() => GameObject.Find("/新界面/主界面/Panel/grid/SevenDaysTask") != null, 100));
        GameObject.Find("/新界面/主界面/Panel/grid/SevenDaysTask").SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => SevenDaysTaskUI.singleton != null, 100));
        Program.RunUntil(() => false, 3);
        SevenDaysTaskUI.singleton.details[1].SendMessage("OnClick");
        SDTGroupItem abyss = SevenDaysTaskUI.singleton.groupGrid.GetComponentsInChildren<SDTGroupItem>().Single(t => t.groupName.text == "[ffc75a]seven_days_task_10");
        abyss.gotoBtn.SendMessage("OnClick");

        // the tower shows the layer's rounds, the one after the highest beaten chosen
        Assert.True(Program.RunUntil(() => AbyssAdventure.instance != null && AbyssAdventure.instance.Selected >= 0, 100));
        AbyssAdventure tower = AbyssAdventure.instance;
        Assert.Equal("Abyss1", tower.instanceName);
        Assert.Equal(new[] { "Lv.1", "Lv.1" }, tower.items.Select(i => i.GetComponent<AbyssAdventureItem>().level.text));
        Assert.Equal(2, tower.data.rounds[tower.Selected].step);
        tower.info.GetButton(1).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_ENTER_TASK_INSTANCE") != null, 100));
        Assert.Equal("abyss", bag.server.Last("CMD_ENTER_TASK_INSTANCE").AsMapping["type"].AsString);
        Assert.Equal(2, bag.server.Last("CMD_ENTER_TASK_INSTANCE").AsMapping["step"].AsInt);
    }
}
