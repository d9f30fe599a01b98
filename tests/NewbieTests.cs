using System;
using Logic;
using Logic.LPC;
using UnityEngine;
using Xunit;

// The newbie guide: its state is the user's newbie task (msg_task_log_update), its steps run where the rooms take the user
public class NewbieTests : IDisposable
{
    readonly BagTests bag = new BagTests();

    public void Dispose()
    {
        // Hides any menu before the fixture goes, so no dialog is left for the next test.
        MenuFactory.HideMenu();
        bag.Dispose();
    }

    // the server shows the room's monster (the boss, by its name): the instance map puts up its model, where NewbieBoss looks for it
    GameObject Monster(string name)
    {
        bag.Push("msg_notify_instance_visible", "([\"visible_data\":({([\"rno\":2001,\"class_id\":6001,\"name\":\"" + name + "\",]),}),])");
        GameObject monster = null;
        // The assignment inside the predicate keeps the object found.
        Assert.True(Program.RunUntil(() => (monster = GameObject.Find("/模型/怪物模型/" + name)) != null, 100));
        return monster;
    }

    // the city puts up the user's model on the point the user walks there (its mover), where the city's steps look for it;
    // the model is its class's, the one new_char gives its style (1)
    [Fact]
    public void TheCityPutsUpTheUsersModelWhereTheUserWalks()
    {
        Assert.True(Program.RunUntil(() => CharModel.FindModel(ME.GetRid()) != null, 100));
        CharModel model = CharModel.FindModel(ME.GetRid());
        Assert.Equal(1, model.modelID);
        Assert.Equal(ME.GetRid(), model.GetComponent<UserGO>().rid);
        Assert.Same(UserMoveController.instance.transform, model.transform.parent);
    }

    // back in the city from an instance, the user stands at the server's pos; the city loads its terrain (map_980); a
    // press on its ground walks the user's model to the pressed cell, five cells a second
    [Fact]
    public void BackInTheCityTheUserStandsAtHisPosAndAPressOnTheGroundWalksHimThere()
    {
        // The pos is pushed before the rooms are entered, so the city reads it on arrival.
        bag.Push("msg_notify_pos_updated", "([\"rid\":\"" + ME.GetRid() + "\",\"pos\":\"7,3,0\",])");
        bag.Enter(2001, "Instance");
        bag.Enter(1002, "Pathing");
        Assert.True(Program.RunUntil(() => Terrain.mapId == 980 && CharModel.FindModel(ME.GetRid()) != null, 100));
        Transform model = CharModel.FindModel(ME.GetRid()).transform;
        Vector3 start = Terrain.TerrainToWorldPos(new LogicPos(7, 3));
        Assert.Equal(start, model.position);
        Vector3 there = Terrain.TerrainToWorldPos(new LogicPos(20, 10));
        // Makes the press look as if it hit that world point.
        UICamera.lastHit = new RaycastHit { point = there };
        UnityEngine.Object.FindObjectOfType<Map>().ground.SendMessage("OnPress", true);
        Program.RunUntil(() => false, 30);
        // At five cells a second, 30 frames cover between four and five cells; the 0.001 allows
        // for float error.
        Assert.InRange(Vector3.Distance(start, model.position), 4 * Terrain.CELL, 5 * Terrain.CELL + 0.001f);
        // The walk ends exactly on the pressed cell's position.
        Assert.True(Program.RunUntil(() => model.position == there, 200));
    }

    [Fact]
    public void ANewCharacterStartsInTheNewbieSceneAndAStepTalksPointsAndMovesOnWithItsButton()
    {
        bag.SetStep(0);
        bag.Enter(710000, "Newbie");
        Assert.True(NewBie.InNewbie);

        // back in the city after the instance it had to finish (in the Newbie chapter): step 1400 talks, then points at
        // the skill button
        bag.SetUser("([\"mainline_cp\":\"NewbieStep1400_1\",\"chapter_cp\":\"Newbie\",\"skill_point\":1,])");
        bag.SetStep(1400);
        bag.Enter(1002, "Pathing");
        Assert.True(Program.RunUntil(() => bag.LastState() == 1401, 200));
        Assert.Equal("[d9d9d9]" + string.Format(L.NewbieStep1400_3, PlayerStyle.DescCN(ME.user.Query<int>("style")), "[e4751b]"), bag.NextPage());
        // Four more pages of talk; the state reaches 1410 only after the last of them.
        for (int i = 0; i < 4; i++)
        {
            Assert.NotEqual(1410, bag.LastState());
            bag.NextPage();
        }
        Assert.True(Program.RunUntil(() => bag.LastState() == 1410, 100));

        // the right menu's skill button stays shut until the step that guides to it
        GameObject skill = GameObject.Find("/新界面/RightMenu/Panel/技能");
        // While shut, the button shows this sprite and takes no clicks.
        Assert.Equal("damBoard", skill.GetComponent<UISprite>().spriteName);
        Assert.False(skill.GetComponent<BoxCollider>().enabled);
        bag.SetStep(1410);
        Assert.True(Program.RunUntil(() => skill.GetComponent<BoxCollider>().enabled, 10));
        Assert.True(Program.RunUntil(() => skill.GetComponentInChildren<GuideUI>() != null, 400));
        Assert.Equal(GuideUI.DIRS.RightDown, skill.GetComponentInChildren<GuideUI>().Dir);
        // the button opens the skill panel
        skill.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => skill.GetComponentInChildren<GuideUI>() == null, 10));
        Assert.True(Program.RunUntil(() => bag.LastState() == 1411, 200));

        // the guide points at the main skill (SkillPanel(Clone) under the full-screen mount), then at the learn button
        GameObject mainSkill = bag.Pointed("/新界面/全屏界面挂载点/SkillPanel(Clone)/Panel/Skills/BaseSkill/MainSkill");
        // -1: no skill selected before the pointed click.
        Assert.Equal(-1, SkillPanelController.singleton.selectSkillId);
        mainSkill.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.LastState() == 1412, 100));
        bag.Pointed("/新界面/全屏界面挂载点/SkillPanel(Clone)/Panel/InfoPanel(Clone)/Panel/按钮(右->左)/1").SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.LastState() == 1420, 100));
        // what the user does meanwhile is recorded with the step
        Assert.NotNull(bag.server.Last("CMD_SKILL_LEARN"));
        // Recorded under step 1410, not under the state the learn was pressed in.
        Assert.Equal("1410", bag.server.Last("CMD_RECORD_NEWBIE_OPER_STEP").AsMapping["step"].AsString);
        Assert.Equal("SkillLearn", bag.server.Last("CMD_RECORD_NEWBIE_OPER_STEP").AsMapping["op"].AsString);

        // then the close button, a page of talk, the world map; in the instance panel the next instance is entered
        bag.SetStep(1420);
        // Setting step 1420 brings the state to 1413, which points at the close button.
        Assert.True(Program.RunUntil(() => bag.LastState() == 1413, 100));
        bag.Pointed("/新界面/全屏界面挂载点/SkillPanel(Clone)/Panel/InfoPanel(Clone)/Panel/按钮(右->左)/0").SendMessage("OnClick");
        Assert.Equal("[d9d9d9]" + string.Format(L.NewbieStep1400_17, PlayerStyle.DescCN(ME.user.Query<int>("style")), "[e4751b]"), bag.NextPage());
        bag.SetUser("([\"vigor\":10,])");
        bag.Pointed("/新界面/主界面/Panel/WorldMap/世界地图").SendMessage("OnClick");
        InstanceTests.ChooseOnTheWorldMap("Newbie");
        Assert.True(Program.RunUntil(() => InstancePanel2.instance != null, 100));
        // the guide chooses the chapter's fourth instance, the one after NewbieStep1400_1, and points at its enter button
        GameObject enter = bag.Pointed("/新界面/全屏界面挂载点/InstancePanel2(Clone)/InfoPanel(Clone)/Panel/按钮(右->左)/1");
        // Children are named from 0, so "3" is the fourth instance.
        Assert.Equal("NewbieStep1400_2", InstancePanel2.instance.itemParent.transform.FindChild("3").GetComponent<InstancePanel_Item>().data.Cn());
        Assert.Equal(3, InstancePanel2.instance.Selected);
        enter.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.LastState() == 1500, 100));
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_ENTER_INSTANCE") != null, 100));
        Assert.Equal("NewbieStep1400_2", bag.server.Last("CMD_ENTER_INSTANCE").AsMapping["name"].AsString);
    }

    [Fact]
    public void TheBossStepPointsAtTheBossUntilTheFightAndTheNextStepStartsOnTheWayBackToTown()
    {
        bag.SetUser("([\"mainline_cp\":\"NewbieStep1400_1\",])");
        bag.SetStep(1300);
        bag.Enter(2001, "Instance");
        GameObject boss = Monster(L.NewbieBoss_2);
        Assert.True(Program.RunUntil(() => boss.GetComponentInChildren<GuideUI>() != null, 400));
        Assert.Equal(GuideUI.DIRS.RightDown, boss.GetComponentInChildren<GuideUI>().Dir);
        // Once the user is in combat, the boss's pointer goes.
        bag.SetUser("([\"status\":([\"COMBAT\":1,]),])");
        Assert.True(Program.RunUntil(() => boss.GetComponentInChildren<GuideUI>() == null, 100));

        // the instance passed, the next step in town begins with the way back to town
        bag.SetStep(1400);
        bag.Enter(1002, "Pathing");
        Assert.True(Program.RunUntil(() => bag.LastState() == 1401, 200));
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<NewbieStep1400>().GetComponent<NewbieBackTown>());
    }

    // back in town with the instance step 1400 leads to already passed (NewbieStep1400_2): the step moves on to 1500 at once
    [Fact]
    public void AStepWhoseInstanceIsAlreadyPassedIsSkipped()
    {
        bag.SetUser("([\"mainline_cp\":\"NewbieStep1400_2\",])");
        bag.SetStep(1400);
        bag.Enter(2001, "Instance");
        bag.Enter(1002, "Pathing");
        Assert.True(Program.RunUntil(() => bag.LastState() == 1500, 200));
        // so is step 1500's (NewbieStep1500_2 passed): on to 1600
        bag.SetUser("([\"mainline_cp\":\"NewbieStep1500_2\",])");
        bag.SetStep(1500);
        bag.Enter(2001, "Instance");
        bag.Enter(1002, "Pathing");
        Assert.True(Program.RunUntil(() => bag.LastState() == 1600, 200));
    }

    // back in town at 1410 without a skill point: no skill to learn, the guide talks and points at the world map
    [Fact]
    public void AtTheSkillStepWithoutASkillPointTheGuideGoesOnToTheWorldMap()
    {
        bag.SetUser("([\"mainline_cp\":\"NewbieStep1400_1\",\"skill_point\":0,])");
        bag.SetStep(1410);
        bag.Enter(2001, "Instance");
        bag.Enter(1002, "Pathing");
        Assert.Equal("[d9d9d9]" + string.Format(L.NewbieStep1400_17, PlayerStyle.DescCN(ME.user.Query<int>("style")), "[e4751b]"), bag.NextPage());
        bag.Pointed("/新界面/主界面/Panel/WorldMap/世界地图");
        Assert.Null(GameObject.Find("/新界面/RightMenu/Panel/技能").GetComponentInChildren<GuideUI>());
        Assert.Equal(0, bag.LastState());
    }

    // back in town at 1510 (its talk heard before): the guide points at the reputation button; pressed, it opens the
    // reputation screen, where the guide points at the upgrade button, which moves the step on to 1520; the screen's
    // close leads to the world map, where in the Newbie chapter the instance after NewbieStep1400_2 is entered
    [Fact]
    public void AtTheReputationStepThePointedButtonOpensTheScreenAndItsUpgradeButtonMovesOn()
    {
        bag.SetUser("([\"mainline_cp\":\"NewbieStep1400_2\",\"chapter_cp\":\"Newbie\",\"vigor\":10,])");
        bag.SetStep(1510);
        bag.Enter(2001, "Instance");
        bag.Enter(1002, "Pathing");
        bag.Pointed("/新界面/主界面/Panel/DownButtons/声望");
        GameObject.Find("/新界面/主界面/Panel/DownButtons/声望/声望按钮").SendMessage("OnClick");
        GameObject upgrade = bag.Pointed("/新界面/全屏界面挂载点/Reputation(Clone)/InfoPanel(Clone)/Panel/按钮(右->左)/1");
        // The state reaches 1511 as the screen opens, before the upgrade is pressed.
        Assert.Equal(1511, bag.LastState());
        upgrade.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.LastState() == 1520, 100));

        bag.SetStep(1520);
        bag.Pointed("/新界面/全屏界面挂载点/Reputation(Clone)/InfoPanel(Clone)/Panel/按钮(右->左)/0").SendMessage("OnClick");
        Assert.Equal("[d9d9d9]" + string.Format(L.NewbieStep1500_17, PlayerStyle.DescCN(ME.user.Query<int>("style")), "[e4751b]"), bag.NextPage());
        bag.Pointed("/新界面/主界面/Panel/WorldMap/世界地图").SendMessage("OnClick");
        InstanceTests.ChooseOnTheWorldMap("Newbie");
        GameObject enter = bag.Pointed("/新界面/全屏界面挂载点/InstancePanel2(Clone)/InfoPanel(Clone)/Panel/按钮(右->左)/1");
        // "4" is the fifth item.
        Assert.Equal("NewbieStep1500_2", InstancePanel2.instance.itemParent.transform.FindChild("4").GetComponent<InstancePanel_Item>().data.Cn());
        Assert.Equal(4, InstancePanel2.instance.Selected);
        enter.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.LastState() == 1600 && bag.server.Last("CMD_ENTER_INSTANCE") != null, 100));
        Assert.Equal("NewbieStep1500_2", bag.server.Last("CMD_ENTER_INSTANCE").AsMapping["name"].AsString);
    }

    // logged in again at a step from 410 to 440 (the user logs out through the system menu): the client sends the
    // guide's end (MaxStep) to the server
    [Fact]
    public void ALoginAgainAtAStepFrom410To440SendsTheGuidesEnd()
    {
        // 420 lies inside the 410 to 440 range this test covers.
        bag.SetStep(420);
        SystemMenu menu = null;
        ResourceCtr.DownLoad("prefabs/system/SystemMenu", prefab => menu = GameObjectLoader.Instantiate(prefab as GameObject, null).GetComponent<SystemMenu>());
        Assert.True(Program.RunUntil(() => menu != null, 100));
        Program.RunUntil(() => false, 2);
        menu.logoutBtn.SendMessage("OnClick");
        bag.Confirm();
        Assert.True(Program.RunUntil(() => SceneM.CurrScene == "Login" && !SceneM.IsLoading && !ME.isInGame, 300));
        // The logout itself sends no state.
        Assert.Equal(0, bag.LastState());
        Operation.CmdLogin.Go("bagger", "127.0.0.1", bag.server.port);
        // The end is sent only after the login.
        Assert.True(Program.RunUntil(() => bag.LastState() == NewBie.MaxStep, 200));
    }

    // the world map opened at step 390 (enter the main line) shows the main line, whatever page was open before
    [Fact]
    public void AtTheMainLineStepTheWorldMapOpensOnTheMainLine()
    {
        GameObject button = GameObject.Find("/新界面/主界面/Panel/WorldMap/世界地图");
        Program.RunUntil(() => false, 3);
        button.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => WorldMapControl.singleton != null, 100));
        Program.RunUntil(() => false, 3);
        // Switches to the moor page, so the map is closed with a page other than the main line
        // open.
        WorldMapControl.singleton.btnMoor.SendMessage("OnClick");
        FullScreenUICtr.Close();
        Assert.True(Program.RunUntil(() => WorldMapControl.singleton == null, 100));
        bag.SetStep(390);
        button.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => WorldMapControl.singleton != null, 100));
        Program.RunUntil(() => false, 3);
        // The active Mask marks the page shown.
        Assert.True(WorldMapControl.singleton.btnMain.transform.FindChild("Mask").gameObject.activeSelf);
        Assert.False(WorldMapControl.singleton.btnMoor.transform.FindChild("Mask").gameObject.activeSelf);
    }

    [Fact]
    public void ACharacterPastTheGuideSeesNoneOfIt()
    {
        bag.SetUser("([\"mainline_cp\":\"NewbieStep1400_1\",\"skill_point\":1,])");
        bag.SetStep(2001);
        // 2001 is past the guide.
        Assert.False(NewBie.InNewbie);
        bag.Enter(2001, "Instance");
        GameObject boss = Monster(L.NewbieBoss_2);
        Program.RunUntil(() => false, 150);
        Assert.Null(boss.GetComponentInChildren<GuideUI>());

        bag.Enter(1002, "Pathing");
        Program.RunUntil(() => false, 20);
        Assert.Null(UnityEngine.Object.FindObjectOfType<NewbieStep1400>());
        Assert.Null(MenuFactory.dialog);
        // No step state is sent from the city.
        Assert.Null(bag.server.Last("CMD_NEWBIE_CHANGE_STATE"));
        // The skill button is open without the guide.
        Assert.True(GameObject.Find("/新界面/RightMenu/Panel/技能").GetComponent<BoxCollider>().enabled);

        // what it does is no longer recorded
        FullScreenUICtr.Open("prefabs/SkillPanel/SkillPanel", delegate(GameObject prefab)
        {
            PlayerSelector.singleton.Show();
            FullScreenHardPoint.Attack(prefab);
        });
        Assert.True(Program.RunUntil(() => SkillPanelController.singleton != null && SkillPanelController.singleton.selectSkillId != 0, 100));
        SkillPanelController.singleton.infoPanel.GetButton(1).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_SKILL_LEARN") != null, 100));
        Assert.Null(bag.server.Last("CMD_RECORD_NEWBIE_OPER_STEP"));
    }

    [Fact]
    public void TheNewbieLevelFadesInTheAdvanceLineOfEachStep()
    {
        bag.Enter(710000, "Newbie");
        NewbieAdvance advance = UnityEngine.Object.FindObjectOfType<NewbieAdvance>();
        bag.SetStep(40);
        // Alpha 1 means the fade-in has finished.
        Assert.True(Program.RunUntil(() => advance.lable.text == "[ffc75a]" + L.NewbieAdvance_1 && advance.lable.alpha == 1f, 200));
        bag.SetStep(60);
        Assert.True(Program.RunUntil(() => advance.lable.text == "[ffc75a]" + L.NewbieAdvance_3 && advance.lable.alpha == 1f, 200));
        bag.SetStep(190);
        // From step 190 the advance line is gone.
        Assert.True(Program.RunUntil(() => !advance.gameObject.activeSelf, 50));
    }

    // a newbie fight's lottery: the raffle comes up over the Newbie level, with its one draw of a newbie
    [Fact]
    public void TheRaffleOfANewbieFightShowsInTheNewbieLevel()
    {
        bag.SetStep(100);
        bag.Enter(710000, "Newbie");
        bag.SetUser("([\"status\":([\"LOTTERY\":1,]),])");
        bag.Push("msg_gamble_list", InstanceJobTests.GambleList);
        Assert.True(Program.RunUntil(() => InstanceRaffleUI.instance != null, 1500));
        Assert.True(Program.RunUntil(() => !InstanceRaffleUI.instance.waiting.activeSelf, 100));
        // One draw.
        Assert.Equal(string.Format(L.InstanceRaffleUI_10, 1), InstanceRaffleUI.instance.raffleTimes.text);
    }
}
