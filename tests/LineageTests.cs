using System;
using System.Linq;
using Logic;
using Logic.LPC;
using UnityEngine;
using Xunit;

// The lineage screen of the user's lineages as the server pushes them, and the newbie step that leads to it
public class LineageTests : IDisposable
{
    /// <summary>
    /// The fixture supplies the user, the server and the helpers these tests drive; it is torn down
    /// after the menu is hidden.
    /// </summary>
    readonly BagTests bag = new BagTests();

    public void Dispose()
    {
        // The lineage screen is hidden before the fixture's own teardown, so the next test starts
        // with no screen up.
        MenuFactory.HideMenu();
        bag.Dispose();
    }

    // by the city's right menu's lineage button
    LineageUI OpenLineage()
    {
        GameObject.Find("/新界面/RightMenu/Panel/血统").SendMessage("OnClick");
        // Waits up to 100 frames for the screen to exist.
        Assert.True(Program.RunUntil(() => LineageUI.singleton != null, 100));
        // The condition never holds, so exactly three frames run; this lets the list and its
        // selection fill in before the asserts read them.
        Program.RunUntil(() => false, 3);
        return LineageUI.singleton;
    }

    LineageItem Item(LineageUI ui, int i)
    {
        // The grid names its rows Item0, Item1 and so on; i is the row's index.
        return ui.grid.Find("Item" + i).GetComponent<LineageItem>();
    }

    [Fact]
    public void TheScreenListsTheLineagesByRarityAndUpgradesTheSelectedOne()
    {
        bag.SetUser("([\"lineage\":([1:5,2:2,]),\"lineage_point\":" + LineageM.GetLineageNumCost(1, 5) + ",])"); // just what lineage 1 at level 5 asks
        // The pushed user is applied over frames, so the screen would list old levels if opened
        // before lineage 1 reads 5.
        Assert.True(Program.RunUntil(() => LineageM.GetLineageLevel(ME.GetRid(), 1) == 5, 100));
        LineageUI ui = OpenLineage();

        // the rarer one last, then the empty slots; the first is selected
        Assert.Equal(4, ui.sv.GetCount());
        // The shown level is the stored level less two: lineage 2 at 2 shows "0", and lineage 1 at
        // 5 shows "3".
        Assert.Equal("狼", Item(ui, 0).title.text);
        Assert.Equal("0", Item(ui, 0).level.text);
        Assert.Equal("女武神", Item(ui, 1).title.text);
        Assert.Equal("3", Item(ui, 1).level.text);
        Assert.Equal(2, ui.lineageId);
        Assert.Equal("狼", ui.lineageName.text);

        // the other one: its constellation lit to its level of 10
        Item(ui, 1).SendMessage("OnClick");
        Assert.Equal(1, ui.lineageId);
        Assert.False(Item(ui, 0).clicked.activeSelf);
        Constellation con = null;
        // The constellation is built a few frames after the click; the lambda keeps the one it
        // finds in con.
        Assert.True(Program.RunUntil(() => (con = ui.starPos.GetComponentInChildren<Constellation>()) != null, 100));
        // At shown level 3 stars 0 to 2 are lit and star 3 is gray; star 9 being active means the
        // constellation has ten stars.
        Assert.False(GrayCtr.IsGray(con.transform.GetChild(2).gameObject));
        Assert.True(GrayCtr.IsGray(con.transform.GetChild(3).gameObject));
        Assert.True(con.transform.GetChild(9).gameObject.activeSelf);

        // Button 1 is the upgrade, which is live because the points equal the cost exactly.
        Assert.False(GrayCtr.IsGray(ui.infoPanel.GetButton(1)));
        ui.infoPanel.GetButton(1).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_UPGRADE_LINEAGE") != null, 100));
        Assert.Equal(ME.GetRid(), bag.server.Last("CMD_UPGRADE_LINEAGE").AsMapping["select_rid"].AsString);
        Assert.Equal(1, bag.server.Last("CMD_UPGRADE_LINEAGE").AsMapping["lineage_id"].AsInt);

        // the server's answer: one level up, its star lit
        bag.SetUser("([\"lineage\":([1:6,2:2,]),\"lineage_point\":350,])");
        // Stored level 6 shows "4", and star 3 lights with it.
        Assert.True(Program.RunUntil(() => Item(ui, 1).level.text == "4", 100));
        Assert.False(GrayCtr.IsGray(con.transform.GetChild(3).gameObject));
        // the points left are shown
        Assert.Equal("350", ui.infoPanel.attribGrid.transform.Find("lineage_point/Label").GetComponent<UILabel>().text);
    }

    [Fact]
    public void UpgradingNeedsEnoughPointsAndStopsAtTheMaxLevelAndAnUnextractableLineageIsRefused()
    {
        // With 100 points, lineage 2 at 5 cannot pay the 150 its next level asks, and lineage 1 at
        // 12 is at its max level.
        bag.SetUser("([\"lineage\":([1:12,2:5,]),\"lineage_point\":100,])");
        Assert.True(Program.RunUntil(() => LineageM.GetLineageLevel(ME.GetRid(), 1) == 12, 100));
        LineageUI ui = OpenLineage();
        ScrollInfoPanel info = ui.infoPanel;

        // 150 points for the next level of the first: not enough
        Assert.Equal(2, ui.lineageId);
        Assert.True(GrayCtr.IsGray(info.GetButton(1)));
        // The click on a gray button must send nothing; this is checked below after the wait.
        info.GetButton(1).SendMessage("OnClick");

        // the other one is at its max level
        Item(ui, 1).SendMessage("OnClick");
        Assert.True(GrayCtr.IsGray(info.GetButton(1)));
        // At the max level the cost label is hidden as well.
        Assert.False(info.GetButton(1).transform.Find("cost").gameObject.activeSelf);
        info.GetButton(1).SendMessage("OnClick");

        // neither can be extracted: no extract button
        Assert.False(info.GetButton(2).activeSelf);
        // Five frames give any request the time to reach the server before the null checks.
        Program.RunUntil(() => false, 5);
        Assert.Null(bag.server.Last("CMD_UPGRADE_LINEAGE"));
        Assert.Null(bag.server.Last("CMD_CHAR_LINEAGE_EXTRACT"));

        // the return button closes it
        info.GetButton(0).SendMessage("OnClick");
        // A destroyed Unity object compares equal to null, so this waits for the screen to be
        // destroyed and the player bar to hide.
        Assert.True(Program.RunUntil(() => ui == null && !PlayerSelector.singleton.gameObject.activeSelf, 100));
    }

    // the user's lineages, then the one he may learn, then empty slots up to gem_cost_config's lineage_slot; an
    // extractable lineage shows the gems its extraction costs
    [Fact]
    public void TheScreenShowsTheLearnableLineageAndTheEmptySlotsAndTheExtractionsCost()
    {
        // Lineage 1 is not owned; with last_lineage_id 1 it is listed as the lineage to learn.
        bag.SetUser("([\"lineage\":([2:2,72:5,]),\"last_lineage_id\":1,])");
        Assert.True(Program.RunUntil(() => LineageM.GetLineageLevel(ME.GetRid(), 72) == 5, 100));
        LineageUI ui = OpenLineage();
        Assert.Equal(4, ui.sv.GetCount());
        // Two owned, then the one to learn, then one empty slot, for four rows in all.
        Assert.Equal(new[] { "狼", "恶魔之血", "女武神", "" }, Enumerable.Range(0, 4).Select(i => ui.sv.GetItem(i).GetComponent<LineageItem>().title.text));
        Assert.Equal(string.Empty, ui.sv.GetItem(2).GetComponent<LineageItem>().level.text); // to learn: no level yet

        // The first selected, lineage 2, cannot be extracted, so the button is hidden until
        // lineage 72 is clicked.
        Assert.False(ui.infoPanel.GetButton(2).activeSelf);
        Item(ui, 1).SendMessage("OnClick");
        Assert.True(ui.infoPanel.GetButton(2).activeSelf);
        Assert.Equal(COST.LINEAGE_EXTRA_COST.ToString(), ui.infoPanel.GetButton(2).transform.Find("cost").GetComponent<UILabel>().text);
    }

    // the server moves the player out of the city with the screen open: back in town the screen opened again lists
    // both lineages and selects the one clicked (the first screen's OnDestroy unhooks from the selector left with the city)
    [Fact]
    public void OpenedAgainAfterThePlayerLeftTheCityWithItOpenTheScreenListsAndSelectsTheLineages()
    {
        bag.SetUser("([\"lineage\":([1:5,2:2,]),])");
        Assert.True(Program.RunUntil(() => LineageM.GetLineageLevel(ME.GetRid(), 1) == 5, 100));
        OpenLineage();
        // The first screen is left open while the player goes through an instance and back to the
        // city.
        bag.Enter(2001, "Instance");
        bag.Enter(1002, "Pathing");
        Program.RunUntil(() => false, 3);
        LineageUI ui = OpenLineage();
        Assert.Equal("女武神", ui.sv.GetItem(1).GetComponent<LineageItem>().title.text);
        Item(ui, 1).SendMessage("OnClick");
        Assert.Equal(1, ui.lineageId);
        Assert.Equal("女武神", ui.lineageName.text);
    }

    // a pet chosen on the bar in the bag stays chosen when the bag's back button hides the bar: the lineage screen opened
    // next lists the pet's lineage; the player's icon then turns it to the player's two
    [Fact]
    public void TheLineageScreenOpensOnThePetChosenInTheBag()
    {
        bag.SetUser("([\"lineage\":([1:5,2:2,]),])");
        // The pet owns only lineage 2, at 3.
        bag.GivePet("line-pet", 6001, 193, "\"lineage\":([2:3,]),");
        Assert.True(Program.RunUntil(() => LineageM.GetLineageLevel(ME.GetRid(), 1) == 5 && Rid.FindObjectByRid("line-pet") != null, 100));
        bag.OpenBag();
        PlayerSelector.singleton.playerIcons.First(i => i.rid == "line-pet").SendMessage("OnClick");
        Assert.True(bag.Press(BaggageUI.instance.info, "btBack"));
        Assert.True(Program.RunUntil(() => !PlayerSelector.singleton.gameObject.activeSelf, 100));
        LineageUI ui = OpenLineage();
        Assert.Equal("line-pet", ui.selectRid);
        // The pet has a single lineage, so row 1 is an empty slot.
        Assert.Equal(string.Empty, ui.sv.GetItem(1).GetComponent<LineageItem>().title.text);
        PlayerSelector.singleton.playerIcons.First(i => i.rid == ME.GetRid()).SendMessage("OnClick");
        // Clicking the player's icon lists the player's lineages again in the open screen.
        Assert.Equal("女武神", ui.sv.GetItem(1).GetComponent<LineageItem>().title.text);
    }

    // back from an instance, where the city's steps start
    void EnterCity()
    {
        bag.Enter(2001, "Instance");
        bag.Enter(1002, "Pathing");
    }

    [Fact]
    public void Step1600TalksThenPointsAtTheLineageButtonAndMovesOnWhenTheScreenOpens()
    {
        // back in town after the instance that step 1500 entered, passed (NewbieStep1500_2)
        bag.SetUser("([\"mainline_cp\":\"NewbieStep1500_2\",\"lineage\":([2:0,]),])");
        bag.SetStep(1600);
        EnterCity();
        Assert.True(Program.RunUntil(() => bag.LastState() == 1601, 200));
        Assert.Equal("[d9d9d9]" + string.Format(L.NewbieStep1600_3, PlayerStyle.DescCN(ME.user.Query<int>("style")), "[e4751b]"), bag.NextPage());
        // Four more pages of talk; the step must not reach 1610 before they are all read.
        for (int i = 0; i < 4; i++)
        {
            Assert.NotEqual(1610, bag.LastState());
            bag.NextPage();
        }
        Assert.True(Program.RunUntil(() => bag.LastState() == 1610, 100));

        // the right menu's lineage button opens at this step and the arrow points at it
        GameObject button = GameObject.Find("/新界面/RightMenu/Panel/血统");
        // Before step 1610 the lineage button does not take clicks.
        Assert.False(button.GetComponent<BoxCollider>().enabled);
        bag.SetStep(1610);
        Assert.True(Program.RunUntil(() => button.GetComponent<BoxCollider>().enabled && button.GetComponentInChildren<GuideUI>() != null, 400));
        OpenLineage();
        Assert.True(Program.RunUntil(() => bag.LastState() == 1611, 100));

        // its first lineage's stars lit one by one, then the train button, then the close button
        const string screen = "/新界面/全屏界面挂载点/Lineage(Clone)";
        bag.Pointed(screen + "/InfoPanel(Clone)/Panel/按钮(右->左)/1").SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.LastState() == 1620, 100));
        bag.SetStep(1620);
        // After step 1620 the client returns to 1612, which points at the close button.
        Assert.True(Program.RunUntil(() => bag.LastState() == 1612, 100));
        bag.Pointed(screen + "/InfoPanel(Clone)/Panel/按钮(右->左)/0").SendMessage("OnClick");

        // a page of talk, the world map; in the instance panel the next instance is entered
        bag.NextPage();
        bag.Pointed("/新界面/主界面/Panel/WorldMap/世界地图");
        bag.SetUser("([\"vigor\":10,\"chapter_cp\":\"Newbie\",])");
        // Opened directly, without going through the world map.
        InstancePanel2.Show("Newbie", InstanceM.InstanceType.Normal);
        bag.Pointed("/新界面/全屏界面挂载点/InstancePanel2(Clone)/InfoPanel(Clone)/Panel/按钮(右->左)/1").SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.LastState() == 1700, 100));
        Assert.Equal("NewbieStep1600_2", bag.server.Last("CMD_ENTER_INSTANCE").AsMapping["name"].AsString);

        // the second instance passed too: the step is over (1700 sent once more)
        int sent = bag.server.Received.Count(c => c.Key == "CMD_NEWBIE_CHANGE_STATE");
        FullScreenUICtr.Close();
        bag.SetUser("([\"mainline_cp\":\"NewbieStep1600_2\",])");
        bag.SetStep(1600);
        // Returning from the second instance ends the step without the talk.
        EnterCity();
        Assert.True(Program.RunUntil(() => bag.server.Received.Count(c => c.Key == "CMD_NEWBIE_CHANGE_STATE") == sent + 1, 100));
        Assert.Equal(1700, bag.LastState());
    }
}
