using System;
using System.Linq;
using Logic;
using Logic.LPC;
using UnityEngine;
using Xunit;

// Task instances: the first abyss layer (instance/abyss: exit room 610001, then 610003, 610004, 610005 in a row),
// entered as the server puts the user there; the fights themselves are the combat layer's and not here
public class TaskInstanceTests : IDisposable
{
    readonly BagTests bag = new BagTests();

    public void Dispose() { bag.Dispose(); }

    void SetStep(int state)
    {
        bag.Push("msg_task_log_update", "([\"newbie@" + ME.GetRid() + "\":([\"state\":" + state + ",]),])");
        // Wait until the newbie step follows the task log, since the abyss guide depends on it.
        Assert.True(Program.RunUntil(() => NewBie.Step == state, 100));
    }

    // the server puts the user in the layer's exit room; the level puts up the user's model on its mover
    void Enter()
    {
        ME.dbase.Delete("world_map"); // as AbyssAdventureItem does before it enters an abyss (ME.dbase outlives a test's login)
        bag.Push("msg_enter_room", "([\"rno\":610001,\"task_instance\":\"abyss\",])");
        // Entering loads a scene, so the wait is longer; bInit marks the map as built.
        Assert.True(Program.RunUntil(() => SceneM.CurrScene == "TaskInstance" && !SceneM.IsLoading && TaskInstanceMap.bInit, 300));
        Assert.True(Program.RunUntil(() => CharModel.FindModel(ME.GetRid()) != null, 10));
        // The model hangs under the mover, so Player reads the mover's position.
        Assert.Same(GameObject.Find("/模型/player").transform, CharModel.FindModel(ME.GetRid()).transform.parent);
    }

    // 610003 holds a wolf, 610004 a money chest behind it, 610005 another wolf
    const string Monsters = "([610003:([\"name\":\"白狼\",\"class_id\":6001,\"fighted\":0,]),610004:([\"appearance\":\"money\",\"pre_rno\":610003,\"fighted\":0,]),"
        + "610005:([\"name\":\"狼王\",\"class_id\":6001,\"fighted\":0,]),])";

    // a click on a room's floor at its centre
    void Click(int rno)
    {
        TaskInstanceRoom room = TaskInstanceMap.FindRoom(rno);
        // The hit point is set before the click, which puts it at the room's centre.
        UICamera.lastHit.point = room.transform.Find("驻点/1").position;
        room.transform.Find("地面").SendMessage("OnClick");
    }

    Vector3 Player
    {
        get { return GameObject.Find("/模型/player").transform.position; }
    }

    [Fact]
    public void AnAbyssLayerShowsItsMapWithItsRoomsTheirMonstersAndTreasures()
    {
        SetStep(2001);
        Enter();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_NOTIFY_ENTER_INSTANCE") != null, 100));
        Assert.True(Program.RunUntil(() => GameObject.Find("/Map/格子/格子元素/610005") != null, 100));
        Assert.Equal(610001, TaskInstanceMap.GetModelRno());

        bag.Push("msg_taskinstance_monsters", Monsters);
        Assert.True(Program.RunUntil(() => GameObject.Find("/模型/怪物模型/狼王") != null && GameObject.Find("/模型/怪物模型/白狼") != null, 100));
        Assert.True(Program.RunUntil(() => TaskInstanceMap.FindRoom(610004).flag != null && TaskInstanceMap.FindRoom(610004).flag.activeSelf, 100));
        Assert.Equal(8, TaskInstanceMap.FindRoom(610004).flag.GetComponent<InstanceFlag>().treasure);

        // a character past the newbie abyss gets no guide
        Assert.Null(UnityEngine.Object.FindObjectOfType<NewbieAbyss>());
    }

    [Fact]
    public void TheUserWalksToAMonsterAndFightsItThenOnToTheChestItGuarded()
    {
        SetStep(2001);
        Enter();
        bag.Push("msg_taskinstance_monsters", Monsters);
        Assert.True(Program.RunUntil(() => GameObject.Find("/模型/怪物模型/白狼") != null, 100));

        Click(610003);
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_TASK_INSTANCE_FIGHT") != null, 100));
        Assert.Equal(610003, bag.server.Last("CMD_TASK_INSTANCE_FIGHT").AsMapping["dst_rno"].AsInt);
        // Rooms lie along x two apart: exit 610001 at 0, 610003 at 2, 610004 at 4, 610005 at 6.
        Assert.Equal(new Vector3(2, 0, 0), Player);
        Assert.Equal(610003, TaskInstanceMap.GetModelRno());

        // the wolf not beaten yet (a fight lost): a click elsewhere fights it again where the player stands
        Click(610001);
        // Count the commands, since Last would still return the first one.
        Assert.True(Program.RunUntil(() => bag.server.Received.Count(c => c.Key == "CMD_TASK_INSTANCE_FIGHT") == 2, 100));
        Assert.Equal(610003, bag.server.Last("CMD_TASK_INSTANCE_FIGHT").AsMapping["dst_rno"].AsInt);
        // Run a while longer to show the player did not move.
        Program.RunUntil(() => false, 10);
        Assert.Equal(new Vector3(2, 0, 0), Player);

        // the server's answer: the wolf beaten, its model goes and the chest's room is open
        bag.Push("msg_taskinstance_monsters", "([610003:([\"name\":\"白狼\",\"class_id\":6001,\"fighted\":1,]),])");
        Assert.True(Program.RunUntil(() => GameObject.Find("/模型/怪物模型/白狼") == null, 100));
        Click(610004);
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_TASK_INSTANCE_FIGHT").AsMapping["dst_rno"].AsInt == 610004, 100));
        Assert.Equal(new Vector3(4, 0, 0), Player);
        Assert.Equal(610004, ME.dbase.Query<int>("model_rno"));
    }

    // the monsters seen go with the visit: the layer entered again with none from the server shows none
    [Fact]
    public void ALayerEnteredAgainShowsNoneOfTheLastVisitsMonsters()
    {
        SetStep(2001);
        Enter();
        bag.Push("msg_taskinstance_monsters", "([610003:([\"name\":\"白狼\",\"class_id\":6001,\"fighted\":0,]),])");
        Assert.True(Program.RunUntil(() => GameObject.Find("/模型/怪物模型/白狼") != null, 100));
        // Leaving for Pathing ends the visit.
        bag.Push("msg_enter_room", "([\"rno\":1002,])");
        Assert.True(Program.RunUntil(() => SceneM.CurrScene == "Pathing" && !SceneM.IsLoading, 300));

        Enter();
        bag.Push("msg_taskinstance_monsters", "([])");
        // An empty monster list from the server must leave no model behind.
        Program.RunUntil(() => false, 20);
        Assert.Null(GameObject.Find("/模型/怪物模型/白狼"));
    }

    [Fact]
    public void WalkingBackToTheExitRoomLeavesTheInstanceForTown()
    {
        SetStep(2001);
        Enter();
        bag.Push("msg_taskinstance_monsters", "([610003:([\"name\":\"白狼\",\"class_id\":6001,\"fighted\":1,]),610004:([\"fighted\":1,]),610005:([\"fighted\":1,]),])");
        Program.RunUntil(() => false, 10);
        // With every room beaten the user walks through, and no fight is sent.
        Click(610005);
        Assert.True(Program.RunUntil(() => Player == new Vector3(6, 0, 0), 200));
        Assert.Null(bag.server.Last("CMD_TASK_INSTANCE_FIGHT"));

        Click(610001);
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_LEAVE_INSTANCE") != null, 200));
        Assert.Equal(1, bag.server.Last("CMD_LEAVE_INSTANCE").AsMapping["arg1"].AsInt); // back to town, not on to another instance
        // world_map is set to Global before the server's answer arrives.
        Assert.Equal((int)ServerMapIndex.Global, ME.dbase.Query<int>("world_map"));
        bag.Push("msg_enter_room", "([\"rno\":1002,])");
        Assert.True(Program.RunUntil(() => SceneM.CurrScene == "Pathing" && !SceneM.IsLoading, 300));
        Program.RunUntil(() => false, 2);
        Assert.Null(GameObject.Find("/Map/格子/格子元素/610001"));
    }

    [Fact]
    public void AChestBehindAnUnbeatenMonsterAndAnyMoveDuringAFightAreRefused()
    {
        SetStep(2001);
        Enter();
        bag.Push("msg_taskinstance_monsters", Monsters);
        Assert.True(Program.RunUntil(() => GameObject.Find("/模型/怪物模型/白狼") != null, 100));

        // the chest behind the wolf: told to beat the wolf first, nobody moves
        Click(610004);
        Assert.Equal(string.Format(L.TaskInstanceRoom_9, "白狼"), MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);
        Program.RunUntil(() => false, 30);
        Assert.Equal(Vector3.zero, Player);
        // No path leads past the unbeaten wolf.
        Assert.Null(TaskInstancePathing.FindPath(610001, 610005));

        // in a fight the map takes no click
        bag.SetUser("([\"status\":([\"COMBAT\":1,]),])");
        Assert.True(Program.RunUntil(() => ME.user.status.CheckStatus("COMBAT"), 100));
        Click(610003);
        Program.RunUntil(() => false, 30);
        Assert.Equal(Vector3.zero, Player);
        Assert.Null(bag.server.Last("CMD_TASK_INSTANCE_FIGHT"));
    }

    [Fact]
    public void TheNewbieAbyssStepPointsAtTheFirstMonsterNotBeatenYet()
    {
        // Step 1710 is the newbie abyss, which adds the guide.
        SetStep(1710);
        Enter();
        bag.Push("msg_taskinstance_monsters", "([610003:([\"name\":\"" + L.NewbieAbyss_1 + "\",\"class_id\":6001,\"fighted\":0,]),])");
        GameObject first = null;
        Assert.True(Program.RunUntil(() => (first = GameObject.Find("/模型/怪物模型/" + L.NewbieAbyss_1)) != null && first.GetComponentInChildren<GuideUI>() != null, 400));
        Assert.Equal(GuideUI.DIRS.RightDown, first.GetComponentInChildren<GuideUI>().Dir);

        // the first beaten and the chest after it taken: the guide moves on to the next monster
        bag.Push("msg_taskinstance_monsters", "([610003:([\"name\":\"" + L.NewbieAbyss_1 + "\",\"class_id\":6001,\"fighted\":1,]),610004:([\"fighted\":1,]),"
            + "610005:([\"name\":\"" + L.NewbieAbyss_2 + "\",\"class_id\":6001,\"fighted\":0,]),])");
        GameObject next = null;
        Assert.True(Program.RunUntil(() => (next = GameObject.Find("/模型/怪物模型/" + L.NewbieAbyss_2)) != null && next.GetComponentInChildren<GuideUI>() != null, 400));
        Assert.Equal(GuideUI.DIRS.RightUp, next.GetComponentInChildren<GuideUI>().Dir);
    }

    // the newbie's last rooms: past the third monster the guide points at 610007's red crystal (its texture on the crystal's
    // mesh), then at the boss of 610006; hovering a room lights it
    [Fact]
    public void TheNewbieAbyssLeadsThroughTheCrystalRoomToTheLastBoss()
    {
        SetStep(1710);
        Enter();
        string beaten = "610003:([\"fighted\":1,]),610004:([\"fighted\":1,]),610005:([\"fighted\":1,]),";
        string boss = "610006:([\"name\":\"" + L.NewbieAbyss_3 + "\",\"class_id\":6001,\"fighted\":0,]),";
        bag.Push("msg_taskinstance_monsters", "([" + beaten + "610007:([\"appearance\":\"red_crystal\",\"fighted\":0,])," + boss + "])");
        GameObject crystal = null;
        Assert.True(Program.RunUntil(() => (crystal = GameObject.Find("/Map/格子/格子元素/610007/传送光效挂载点/ep_ef_ui_025(Clone)")) != null
            && crystal.GetComponentInChildren<GuideUI>() != null, 400));
        Assert.Equal(GuideUI.DIRS.RightUp, crystal.GetComponentInChildren<GuideUI>().Dir);
        // The crystal's mesh wears the red texture for the red_crystal appearance.
        Assert.Equal("ef_ui_025_red", crystal.GetComponentInChildren<SkinnedMeshRenderer>().material.mainTexture.name);

        bag.Push("msg_taskinstance_monsters", "([" + beaten + "610007:([\"appearance\":\"red_crystal\",\"fighted\":1,])," + boss + "])");
        GameObject last = null;
        Assert.True(Program.RunUntil(() => (last = GameObject.Find("/模型/怪物模型/" + L.NewbieAbyss_3)) != null && last.GetComponentInChildren<GuideUI>() != null, 400));
        Assert.Equal(GuideUI.DIRS.LeftDown, last.GetComponentInChildren<GuideUI>().Dir);

        TaskInstanceMap.FindRoom(610006).transform.Find("地面").SendMessage("OnHover", true);
        Assert.NotNull(TaskInstanceMap.FindRoom(610006).transform.Find("hover"));
    }

    // past the first monster the guide's arrow stands on 610004's crystal; walking back to the exit greys that room, the
    // arrow with it (the sprite's material has a shader to be asked)
    [Fact]
    public void WalkingBackOutOfTheNewbieAbyssGreysTheRoomThatHoldsTheGuidesArrow()
    {
        SetStep(1710);
        Enter();
        bag.Push("msg_taskinstance_monsters", "([610003:([\"fighted\":1,]),610004:([\"appearance\":\"red_crystal\",\"fighted\":0,]),])");
        GuideUI arrow = null;
        Assert.True(Program.RunUntil(() => (arrow = TaskInstanceMap.FindRoom(610004).GetComponentInChildren<GuideUI>()) != null, 400));
        Click(610003);
        Assert.True(Program.RunUntil(() => TaskInstanceMap.GetModelRno() == 610003, 200));
        Program.RunUntil(() => false, 5);
        // The arrow's red channel is 1 while the room is lit and 0.5 once it is greyed.
        Assert.Equal(1f, arrow.GetComponentInChildren<UISprite>().color.r);
        Click(610001);
        Assert.True(Program.RunUntil(() => TaskInstanceMap.GetModelRno() == 610001, 200));
        Assert.True(Program.RunUntil(() => arrow.GetComponentInChildren<UISprite>().color.r == 0.5f, 10));
    }
}
