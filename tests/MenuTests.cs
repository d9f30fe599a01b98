using System;
using System.Linq;
using Logic;
using Logic.LPC;
using UnityEngine;
using Xunit;

// The system menu, level-up, help pages and the common dialogs of the main city
public class MenuTests : IDisposable
{
    /// <summary>
    /// The fixture is shared by every test here; disposing this class disposes it too.
    /// </summary>
    readonly BagTests bag = new BagTests();

    public void Dispose() { bag.Dispose(); }

    /// <summary>
    /// Two frames pass first so the dialog exists under MenuFactory.dialog before its confirm
    /// button is searched for and pressed.
    /// </summary>
    static void Confirm()
    {
        Program.RunUntil(() => false, 2);
        U3DUtil.FindChildDeep(MenuFactory.dialog, "confirmButton").SendMessage("OnClick");
    }

    // as MissionTargetTrace.OpenSettingUI opens it
    static SystemMenu OpenSystemMenu()
    {
        // The prefab arrives through a callback, so the menu stays null until the load completes;
        // it is parented to the main camera only when one exists.
        SystemMenu menu = null;
        ResourceCtr.DownLoad("prefabs/system/SystemMenu", prefab =>
        {
            menu = GameObjectLoader.Instantiate(prefab as GameObject, Camera.main != null ? Camera.main.transform : null).GetComponent<SystemMenu>();
        });
        Assert.True(Program.RunUntil(() => menu != null, 100));
        // Two more frames let the new menu settle before any of its buttons are pressed.
        Program.RunUntil(() => false, 2);
        return menu;
    }

    static string[] Texts(Component parent)
    {
        // Only labels active in the hierarchy are kept, in child order, so hidden labels never
        // appear in the compared arrays.
        return parent.GetComponentsInChildren<UILabel>().Where(l => l.gameObject.activeInHierarchy).Select(l => l.text).ToArray();
    }

    [Fact]
    public void LoggingOutFromTheSystemMenuSendsLogoutAndTheClosedLinkLeadsToLogin()
    {
        bag.Give("relog-1", 1001, "1-0-0", 1);
        // The item must be in the bag before logging out, so the check after logging in again
        // shows a bag that was filled anew.
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetCarryByPos("1-0-0") != null, 100));
        SystemMenu menu = OpenSystemMenu();
        Assert.False(menu.bindAccountBtn.gameObject.activeSelf);

        // pressed twice before its dialog starts: one yes/no (the second in place of the first), one logout sent
        menu.logoutBtn.SendMessage("OnClick");
        menu.logoutBtn.SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        // Exactly one yes/no dialog, even after two presses.
        Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(BoolDialog)));
        Confirm();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_LOGOUT") != null, 100));
        // Exactly one logout command reached the server.
        Assert.Single(bag.server.Received, c => c.Key == "CMD_LOGOUT");
        // The flag marks the coming disconnect as a normal one.
        Assert.True(ReconnectCtr.normalDisconnect);
        // The comparison with null holds once Unity has destroyed the menu.
        Assert.True(Program.RunUntil(() => menu == null, 5));

        // Waits for the Login scene and for its loading to end, not only for the scene name to
        // change.
        Assert.True(Program.RunUntil(() => SceneM.CurrScene == "Login" && !SceneM.IsLoading, 200));
        Assert.False(ME.isInGame);

        // logged in again, the server sends the bag again: it is in the new user's bag
        Operation.CmdLogin.Go("bagger", "127.0.0.1", bag.server.port);
        Assert.True(Program.RunUntil(() => ME.isInGame && SceneM.CurrScene == "Pathing" && !SceneM.IsLoading, 200));
        // The server sends the same item again to the new session.
        bag.Give("relog-1", 1001, "1-0-0", 1);
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetCarryByPos("1-0-0") != null, 100));
    }

    // the link dropped by the server (not a logout) with the logout's yes/no dialog up, while an instance room's level
    // loads: the dialog and the menu go, the player is at the Login level alone (the instance's level not entered after
    // it), out of the game; logging in again reaches the city
    [Fact]
    public void ALinkDroppedWhileALevelLoadsClosesTheDialogsAndLeavesTheLoginLevelToLogInAgain()
    {
        SystemMenu menu = OpenSystemMenu();
        menu.logoutBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => UnityEngine.Object.FindObjectOfType<BoolDialog>() != null, 100));
        // An enter-room message for room 2001 starts an instance level loading, so the drop below
        // happens mid-load.
        bag.Push("msg_enter_room", "([\"rno\":2001,])");
        Assert.True(Program.RunUntil(() => SceneM.IsLoading, 100));
        // The server cuts the link itself rather than the client logging out.
        bag.server.DropClients();
        // Gives the socket time to see the closed link before frames resume.
        System.Threading.Thread.Sleep(50);
        Assert.True(Program.RunUntil(() => SceneM.CurrScene == "Login" && !SceneM.IsLoading, 200));
        // Extra frames so a late switch to the instance's level would show in the checks below.
        Program.RunUntil(() => false, 5);
        Assert.False(ME.isInGame);
        Assert.True(UnityEngine.Object.FindObjectOfType<BoolDialog>() == null && menu == null);
        // Unity's own loaded level name confirms what SceneM reports.
        Assert.Equal("Login", Application.loadedLevelName);
        Assert.True(UnityEngine.Object.FindObjectOfType<InstanceMap>() == null);

        Operation.CmdLogin.Go("bagger", "127.0.0.1", bag.server.port);
        // The player selector's singleton shows the city was fully set up after the relogin.
        Assert.True(Program.RunUntil(() => ME.isInGame && SceneM.CurrScene == "Pathing" && !SceneM.IsLoading && PlayerSelector.singleton != null, 200));
    }

    [Fact]
    public void TheGameStrategyListsItsDirectoriesTitlesAndPagesFromTheirTables()
    {
        OpenSystemMenu().gameStrategyBtn.SendMessage("OnClick");
        // Waits for the right-hand title to be filled, which shows the first page has been drawn.
        Assert.True(Program.RunUntil(() => GameStrategy.singleton != null && GameStrategy.singleton.rightTitle.text != "", 100));
        GameStrategy strategy = GameStrategy.singleton;
        // Labels carry NGUI colour markup before the table keys.
        Assert.Equal(new[] { "[ffc75a]strategy_list_1" }, Texts(strategy.directoryGrid));
        Assert.Equal(new[] { "[b6ff83]strategy_title_11", "[b6ff83]strategy_title_12" }, Texts(strategy.titleGrid));
        StrategyTitleItem[] titles = strategy.titleGrid.GetComponentsInChildren<StrategyTitleItem>();
        // The first title alone is marked as selected.
        Assert.Equal(new[] { titles[0].gameObject }, BagTests.Marked(strategy.titleGrid.gameObject, "Select")); // the first title only is marked
        Assert.Equal("strategy_title_11", strategy.rightTitle.text);
        // The page is a numbered heading after a line break, followed by its description.
        Assert.Equal(new[] { "\n[b6ff83]1.guild_1", "guild_desc_1" }, Texts(strategy.labels.transform));

        titles[1].SendMessage("OnClick");
        // One frame lets the click update the mark and the page.
        Engine.Frame();
        Assert.Equal(new[] { titles[1].gameObject }, BagTests.Marked(strategy.titleGrid.gameObject, "Select"));
        Assert.Equal("strategy_title_12", strategy.rightTitle.text);
        Assert.Equal(new[] { "\n[b6ff83]1.guild_2", "guild_desc_2" }, Texts(strategy.labels.transform));
        strategy.closeBtn.SendMessage("OnClick");
        Engine.Frame();
        Assert.True(GameStrategy.singleton == null);
    }

    [Fact]
    public void TheBuyDialogShowsThePriceWithItsDiscountAndCountsBetweenItsBounds()
    {
        Program.RunUntil(() => false, 2);
        // One reward with a price of 105 is shown.
        BuyDialog.ShowReward(LPCRestoreString.RestoreFromString("({([\"name\":\"potion\",\"price\":105,\"type\":\"item\",\"icon\":\"1001\",]),})"));
        BuyDialog buy = UnityEngine.Object.FindObjectOfType<BuyDialog>();
        Program.RunUntil(() => false, 2);
        Assert.Equal("[b6ff83]potion", buy.label1.text);
        // The text shows the listed 105 next to the discounted 84.
        Assert.Equal(string.Format(L.BuyDialogCS_2, "[d9d9d9]", 105, "[b6ff83]", 84, "[df624d]"), buy.label2.text);
        Assert.Single(buy.panel.GetComponentsInChildren<BuyDialogItem>());

        buy.leftBtn.SendMessage("OnClick");
        // Pressing left at a count of 1 keeps it at 1, the lower bound.
        Assert.Equal(string.Format(L.BuyDialogCS_3, 1), buy.countLabel.text);
        for (int i = 0; i < 100; i++)
            buy.righttn.SendMessage("OnClick");
        // A hundred presses stop at 99, the upper bound.
        Assert.Equal(string.Format(L.BuyDialogCS_3, 99), buy.countLabel.text);
        buy.leftBtn.SendMessage("OnClick");
        Assert.Equal(string.Format(L.BuyDialogCS_3, 98), buy.countLabel.text);
        buy.cancelBtn.SendMessage("OnClick");
        Engine.Frame();
        // Unity's null comparison shows the dialog was destroyed.
        Assert.True(buy == null);
    }

    [Fact]
    public void ABoughtEnchantmentIsShownInTheRewardAnimationWithTheCostOfAnother()
    {
        // One enchantment reward with enchant id 1 is pushed as the buy result.
        bag.server.Push("msg_notify_buy_enchant_result", LPCRestoreString.RestoreFromString(
            "([\"num\":1,\"result_info\":({([\"type\":\"blacksmith_enchant\",\"enchant_id\":1,\"amount\":1,]),}),])"));
        Assert.True(Program.RunUntil(() => AnimationRewardDialog.instance != null, 100));
        AnimationRewardDialog dialog = AnimationRewardDialog.instance;
        Assert.Equal(L.AnimationRewardDialog_8, dialog.lbCenter.text);
        // The cost label shows the price of another single normal buy.
        Assert.Equal(COST.BUY_1_NORMAL.ToString(), dialog.lbCost.text);
        // The confirm button stays gray while the reward animates.
        Assert.True(GrayCtr.IsGray(dialog.btnConfirm.gameObject));

        // the single reward flies into the middle place, then the buttons come alive
        UILabel name = U3DUtil.FindChild(dialog.itemList[2].gameObject, "Label").GetComponent<UILabel>();
        // Up to 300 frames for the reward to land in the middle place and the button to come
        // alive.
        Assert.True(Program.RunUntil(() => !GrayCtr.IsGray(dialog.btnConfirm.gameObject) && name.text != "", 300));
        // The name comes coloured by the property colour for id 1.
        Assert.Equal(BlackSmithUIM.GetPropertyColor(1) + "烈焰", name.text);
        dialog.btnConfirm.SendMessage("OnClick");
        Engine.Frame();
        Assert.True(AnimationRewardDialog.instance == null);
    }

    [Fact]
    public void HandingInItemsIsCheckedAgainstTheRuleOfItsPlace()
    {
        bag.Give("handin-1", 1001, GameUtil.MakePos(1, 0), 1);
        bag.Give("handin-3", 1001, GameUtil.MakePos(1, 1), 3);
        // Waits for both items, one of 1 and one of 3, on page 1.
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(1).Count == 2, 100));
        LPCValue clue;

        // Three in the place satisfies the rule.
        Assert.True(SubmitPropertyM.Check("hand_in", "handin-3", null, out clue));

        // too few in the place: refused with the condition's text and the place
        Assert.False(SubmitPropertyM.Check("hand_in", "handin-1", null, out clue));
        // The refusal comes with the rule's description, the item id and an index of 1.
        Assert.Equal("need_3_potions", clue.AsMapping["desc"].AsString);
        Assert.Equal("handin-1", clue.AsMapping["property"].AsString);
        Assert.Equal(1, clue.AsMapping["index"].AsInt);

        // nothing in an essential place
        Assert.False(SubmitPropertyM.Check("hand_in", "0", null, out clue));
        // Id "0" stands for an empty place and gets the same description.
        Assert.Equal("need_3_potions", clue.AsMapping["desc"].AsString);
    }
}
