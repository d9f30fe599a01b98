using System;
using System.Linq;
using System.Threading;
using GameServerStandIn;
using Logic;
using Logic.LPC;
using UnityEngine;
using Xunit;

// The bag of a user whose items the server stand-in pushes, opened as the main city's menus open it
public class BagTests : IDisposable
{
    internal readonly GameServer server = new GameServer(0);
    readonly string user;

    public BagTests()
    {
        // Every test needs the engine that StartTests brings up. Without it the login below cannot
        // run, so the constructor stops here.
        Assert.True(StartTests.started);
        user = server.AddChar("bagger", "bagger", 1);
        // what a new process starts with: each test's fresh server gives the character the same rid, so the earlier
        // test's task log (its newbie step) goes, and so does an instance the guide chose and nobody opened
        TaskM.Init();
        // -1 leaves no instance chosen, as in a new process.
        InstancePanel2.lastIndex = -1;
        // as LoginHandler logs in
        Communicate.AccountInfo.Set("account", "bagger");
        Operation.CmdLogin.Go("bagger", "127.0.0.1", server.port);
        // PlayerSelector must exist before a test starts, because the helpers and the Dispose
        // methods of the other classes click its icons.
        Assert.True(Program.RunUntil(() => ME.isInGame && SceneM.CurrScene == "Pathing" && !SceneM.IsLoading && PlayerSelector.singleton != null, 200));
    }

    public void Dispose()
    {
        // The full-screen UI is closed and given one frame to go while the connection still
        // stands. Only then does the client disconnect and the server go.
        FullScreenUICtr.Close();
        Engine.Frame();
        Communicate.Disconnect();
        server.Dispose();
    }

    // the user logs out through the system menu (as MenuTests does) and another account's character logs in, in the city
    internal void LoginAnother(string account)
    {
        SystemMenu menu = null;
        ResourceCtr.DownLoad("prefabs/system/SystemMenu", prefab => menu = GameObjectLoader.Instantiate(prefab as GameObject, null).GetComponent<SystemMenu>());
        Assert.True(Program.RunUntil(() => menu != null, 100));
        // The system menu's logout button is pressed only after the menu has run two steps, as
        // with Confirm.
        Program.RunUntil(() => false, 2);
        menu.logoutBtn.SendMessage("OnClick");
        Confirm();
        Assert.True(Program.RunUntil(() => SceneM.CurrScene == "Login" && !SceneM.IsLoading && !ME.isInGame, 300));
        // Each account needs its own character on the server before it logs in. Like the first
        // login, it is created at level 1.
        server.AddChar(account, account, 1);
        Communicate.AccountInfo.Set("account", account);
        Operation.CmdLogin.Go(account, "127.0.0.1", server.port);
        Assert.True(Program.RunUntil(() => ME.isInGame && SceneM.CurrScene == "Pathing" && !SceneM.IsLoading && PlayerSelector.singleton != null, 200));
        // AddChar gives the character the rid "<account>-1", so this proves the second login did
        // not keep the first character.
        Assert.Equal(account + "-1", ME.GetRid());
    }

    // the server updates the user's own data
    internal void SetUser(string dbase)
    {
        // The dbase text must itself be an LPC mapping, "([...])". Only the fields it names are
        // sent, so one call can change a single attribute of the user.
        server.Push("msg_object_updated", LPCRestoreString.RestoreFromString("([\"rid\":\"" + ME.GetRid() + "\",\"dbase\":" + dbase + ",])"));
    }

    // the server pushes a message given in LPC's text form
    internal void Push(string msg, string lpc)
    {
        server.Push(msg, LPCRestoreString.RestoreFromString(lpc));
    }

    // the newbie guide's state is the user's newbie task
    internal void SetStep(int state)
    {
        // The task key is "newbie@" plus the character's rid. It must match the logged-in rid, or
        // the guide ignores the update.
        Push("msg_task_log_update", "([\"newbie@" + ME.GetRid() + "\":([\"state\":" + state + ",]),])");
        Assert.True(Program.RunUntil(() => NewBie.Step == state, 100));
    }

    internal int LastState()
    {
        LPCValue cmd = server.Last("CMD_NEWBIE_CHANGE_STATE");
        // Returns 0 when the command was never sent, so a test cannot tell "never sent" from a
        // sent state of 0.
        return cmd == null ? 0 : cmd.AsMapping["state"].AsInt;
    }

    internal void Enter(int rno, string scene)
    {
        Push("msg_enter_room", "([\"rno\":" + rno + ",])");
        Assert.True(Program.RunUntil(() => SceneM.CurrScene == scene && !SceneM.IsLoading, 200));
    }

    // reads the talk dialog's page once written out and turns it
    internal string NextPage()
    {
        // The next-page button becomes active only once the page is fully written. Reading earlier
        // would return a partly written text.
        Assert.True(Program.RunUntil(() => MenuFactory.dialog != null && MenuFactory.dialog.GetComponent<Dialog>().dcOb.nextPageButton.gameObject.activeSelf, 400));
        DialogContent content = MenuFactory.dialog.GetComponent<Dialog>().dcOb;
        // The text is read before the click, because turning the page replaces it.
        string text = content.stOb.text;
        content.nextPageButton.SendMessage("OnClick");
        return text;
    }

    // waits for the guide's arrow on the object at this path
    internal GameObject Pointed(string path)
    {
        // The object alone is not enough; the guide's arrow is attached to it later. Both must be
        // there before the object is returned.
        Assert.True(Program.RunUntil(() => GameObject.Find(path) != null && GameObject.Find(path).GetComponentInChildren<GuideUI>() != null, 400));
        return GameObject.Find(path);
    }

    internal void Give(string rid, int classId, string pos, int amount)
    {
        // Items are addressed to the rid AddChar returned in the constructor. Other pushes in
        // these tests use ME.GetRid().
        server.Push("msg_object_updated", LPCRestoreString.RestoreFromString(string.Format(
            "([\"rid\":\"{0}\",\"dbase\":([\"class_id\":{1},\"pos\":\"{2}\",\"amount\":{3},\"domain_address\":\"{4}\",]),])", rid, classId, pos, amount, user)));
    }

    // a level 10 pet of that colour on the pet page (2-0-0), with more fields if any
    internal void GivePet(string rid, int classId, int color, string fields)
    {
        // Fields go in just before domain_address, so a non-empty value must end with a comma, as
        // "\"pos\":\"2-0-1\"," does. A pos given there comes after the default 2-0-0, and the pet
        // tests rely on it taking that default's place, since several pets then fit on page 2.
        server.Push("msg_object_updated", LPCRestoreString.RestoreFromString(string.Format(
            "([\"rid\":\"{0}\",\"dbase\":([\"class_id\":{1},\"pos\":\"2-0-0\",\"level\":10,\"color\":{2},{3}\"domain_address\":\"{4}\",]),])", rid, classId, color, fields, user)));
    }

    internal BaggageContainerUI OpenBag()
    {
        DailyTaskUI.GoToTarget(13); // the daily bag task's go button
        // A page of the bag is 12 slots. Waiting for all 12 items means the grid is built, not
        // only the instance, before any test clicks an item.
        Assert.True(Program.RunUntil(() => BaggageContainerUI.instance != null && BaggageContainerUI.instance.items.Count == 12, 100));
        // A condition that never holds only lets the given count of steps run. This gives the
        // opened bag's panels time to settle before the first click.
        Program.RunUntil(() => false, 3);
        return BaggageContainerUI.instance;
    }

    // the yes/no dialog shown: its confirm button pressed once the dialog has started
    internal void Confirm()
    {
        BoolDialog dialog = null;
        // The assignment inside the condition keeps the dialog found, so it is not looked up a
        // second time.
        Assert.True(Program.RunUntil(() => (dialog = UnityEngine.Object.FindObjectOfType<BoolDialog>()) != null, 100));
        // The confirm button does not answer the very step the dialog appears. It is pressed only
        // after the dialog has run two steps.
        Program.RunUntil(() => false, 2);
        U3DUtil.FindChildDeep(dialog.gameObject, "confirmButton").SendMessage("OnClick");
    }

    // the one chosen by its icon, the item clicked and its use pressed: what the bag then tells (empty if nothing)
    internal string Use(BaggageContainerUI ui, string rid, string who)
    {
        // Earlier messages are dropped first, so the text read below can only be one this use
        // raised. An empty result then means the use raised nothing.
        MessageM.Clear();
        MessageM.Update();
        // The target is chosen on the selector bar before the item is clicked, because the use
        // goes to whoever the bar has chosen.
        PlayerSelector.singleton.playerIcons.First(i => i.rid == who).SendMessage("OnClick");
        ui.items.First(i => i.rid == rid).SendMessage("OnClick");
        Assert.True(Press(BaggageUI.instance.info, "btUse"));
        // With no message dialog the use was accepted, and the empty string stands for that. The
        // callers then expect a confirm or a command.
        return MessageM.dialog == null ? string.Empty : MessageM.dialog.GetComponent<MessageDialog>().contentOb.text;
    }

    // the objects under root whose selection mark (a child of that name) shows
    internal static GameObject[] Marked(GameObject root, string mark)
    {
        // The mark's parent is returned, because the mark is the child named by mark, not the
        // object marked.
        return root.GetComponentsInChildren<Transform>().Where(t => t.name == mark).Select(t => t.parent.gameObject).ToArray();
    }

    // presses the info panel's button that shows that picture
    internal bool Press(ScrollInfoPanel info, string button)
    {
        // Buttons are walked from index 0 until none exists. A false result means no button shows
        // that picture, and tests use it to prove a button is absent.
        for (int i = 0; info.isExsitButton(i); i++)
            if (info.GetButtonTextureName(i) == button)
            {
                info.GetButton(i).SendMessage("OnClick");
                return true;
            }
        return false;
    }

    // with the bag open, the server's update of the user's totems (whose page's trigger throws: it reads the totem chosen
    // on the page, and none is) still sets the update's other fields
    [Fact]
    public void WithTheBagOpenAnUpdateOfTheTotemsStillSetsTheUsersOtherFields()
    {
        OpenBag();
        // Totem and money arrive in the same update. Checking money proves the throwing totem
        // trigger did not stop the rest of the update.
        SetUser("([\"totem\":([\"0-0-0\":20,]),\"money\":777,])");
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("money") == 777, 100));
    }

    // a totem clicked on the bag's totem page shows its tier; its upgrade is refused without the money, then sent
    [Fact]
    public void ATotemShowsItsTierAndItsUpgradeIsSentOnceTheUserHasTheMoneyAndChips()
    {
        SetUser("([\"totem\":([\"0-0-0\":30,]),\"money\":0,\"totem_chip\":0,])");
        Assert.True(Program.RunUntil(() => ME.user.Query("totem") != null, 100));
        OpenBag();
        BaggageUI.instance.btc.transform.Find("weapon").SendMessage("OnClick");
        ScrollInfoPanel info = BaggageUI.instance.info;
        Assert.StartsWith(string.Format(L.PropertyDescM_1, NGUIColor.BLUE, EquipM.GetEquipNameByPos("0-0-0"), 30),
            info.scrollText.GetComponentInChildren<UILabel>().text);

        Assert.True(Press(info, "btUpgrade"));
        // Without the money a yes/no dialog is shown instead of a command. The three steps that
        // follow give any wrongly sent command time to arrive.
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<BoolDialog>());
        Program.RunUntil(() => false, 3);
        Assert.Null(server.Last("CMD_UPGRADE_TOTEM"));

        // level 31 costs 31 times gem_cost_config's totem1 money and totem2 chips
        SetUser("([\"money\":31000,\"totem_chip\":155,])");
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("totem_chip") == 155, 100));
        Thread.Sleep(5000); // the button takes one press in five seconds
        Assert.True(Press(info, "btUpgrade"));
        Assert.True(Program.RunUntil(() => server.Last("CMD_UPGRADE_TOTEM") != null, 100));
        // The command names the totem by its slot position, 0-0-0, not by a rid.
        Assert.Equal("0-0-0", server.Last("CMD_UPGRADE_TOTEM").AsMapping["pos"].AsString);
    }

    // a totem names its slot (equip_part), and an upgrade reaching level 15 announces what it opens
    [Fact]
    public void ATotemNamesItsSlotAndItsUpgradeTo15IsAnnounced()
    {
        SetUser("([\"totem\":([\"0-0-0\":14,]),])");
        Assert.True(Program.RunUntil(() => ME.user.Query("totem") != null, 100));
        OpenBag();
        BaggageUI.instance.btc.transform.Find("weapon").SendMessage("OnClick");
        // At level 14 the tier shows white, where level 30 above shows blue. The next update to 15
        // is the one that announces.
        Assert.StartsWith(string.Format(L.PropertyDescM_1, NGUIColor.WHITE, "武器", 14), BaggageUI.instance.info.scrollText.GetComponentInChildren<UILabel>().text);
        SetUser("([\"totem\":([\"0-0-0\":15,]),])");
        Assert.True(Program.RunUntil(() => MessageIconDialog.instance != null && MessageIconDialog.instance.infoTitle.text == L.BaggageTotemContainer_17, 100));
        Assert.Equal(string.Format(L.BaggageTotemContainer_18, "武器"), MessageIconDialog.instance.contentOb.text);
    }

    // an item clicked in the bag is described with its type's name (item_type.txt's row of its item.txt type)
    [Fact]
    public void AnItemsDescriptionNamesItsType()
    {
        Give("gem-t", 1003, GameUtil.MakePos(1, 0), 1);
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(1).Count == 1, 100));
        OpenBag().items.First(i => i.rid == "gem-t").SendMessage("OnClick");
        Assert.Contains("宝石 道具", BaggageUI.instance.info.scrollText.GetComponentInChildren<UILabel>().text);
    }

    // the description the bag's info panel shows for an item pressed in the open bag
    string Describe(string rid)
    {
        BaggageContainerUI.instance.items.First(i => i.rid == rid).SendMessage("OnClick");
        return BaggageUI.instance.info.scrollText.GetComponentInChildren<UILabel>().text;
    }

    // equipment is described with its type (equip_basic), a pet book with its properties by level (its book_prop), a
    // devil equipment by its name with each part's properties (its devil_prop)
    [Fact]
    public void EquipmentDescriptionsNameTheirTypeTheBooksPropertiesAndTheDevilEquipment()
    {
        Give("sword-d", 2001, GameUtil.MakePos(1, 0), 1);
        Push("msg_object_updated", "([\"rid\":\"book-d\",\"dbase\":([\"class_id\":3012,\"pos\":\"1-0-1\",\"amount\":1,\"book_level\":2,\"domain_address\":\"" + ME.GetRid() + "\",]),])");
        // devil_sub holds seven levels and sub_num is 7, one entry per part.
        Push("msg_object_updated", "([\"rid\":\"devil-d\",\"dbase\":([\"class_id\":49302,\"pos\":\"1-0-2\",\"amount\":1,\"devil_sub\":({3,1,3,1,1,1,1,}),\"sub_num\":7,\"domain_address\":\"" + ME.GetRid() + "\",]),])");
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(1).Count == 3, 100));
        OpenBag();
        Assert.Contains("武器", Describe("sword-d"));
        Assert.DoesNotContain("Unknown", Describe("sword-d"));
        // level 2: the first level's property (prop 25: 30 a level) held, the sixth's greyed
        string book = Describe("book-d");
        Assert.Contains("造化水晶 宝典", book);
        Assert.Contains(L.PropertyDescM_64 + "prop25 60", book);
        Assert.Contains("[8e8e8e]" + string.Format(L.PropertyDescM_65, 6, "prop2767 ?"), book);
        // the main part at 3, the sub parts at their levels (gem_cost_config's devil_part 30 a level)
        string devil = Describe("devil-d");
        Assert.Contains("魔王之铠", devil);
        Assert.Contains("魔铠3" + L.PropertyDescM_119 + "prop25 90", devil);
    }

    // the items the bag handles by their class id (a composable pet's part, the scrolls, the lineage book) show their names
    // and descriptions
    [Fact]
    public void ItemsTheBagUsesByClassIdShowTheirNamesAndDescriptions()
    {
        Give("part-d", 48052, GameUtil.MakePos(1, 0), 1);
        Give("scroll-d", 52376, GameUtil.MakePos(1, 1), 1);
        Give("book-d", 52600, GameUtil.MakePos(1, 2), 1);
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(1).Count == 3, 100));
        OpenBag();
        Assert.Contains("墨菲斯托之角", Describe("part-d"));
        Assert.Contains("白虎洗练卷轴", Describe("scroll-d"));
        Assert.Contains("重新洗练暗金宠物的属性", Describe("scroll-d"));
        Assert.Contains("传承之书", Describe("book-d"));
    }

    // a skill book's description tells the learn points its decomposing gives: gem_cost_config's skill_book_decompose a level
    [Fact]
    public void ASkillBooksDescriptionTellsTheLearnPointsItDecomposesInto()
    {
        Give("book-1", 54507, GameUtil.MakePos(1, 0), 1);
        Push("msg_object_updated", "([\"rid\":\"book-1\",\"dbase\":([\"ios_skill_book\":1,\"skill_id\":20141,\"skill_level\":3,]),])");
        Assert.True(Program.RunUntil(() => Rid.FindObjectByRid("book-1") != null && Rid.FindObjectByRid("book-1").Query<int>("skill_level") == 3, 100));
        BaggageItem item = OpenBag().items.First(i => i.rid == "book-1");
        item.SendMessage("OnClick");
        // Worked number: 300 points for skill_level 3 is 100 a level.
        Assert.Contains(string.Format(L.PropertyDescM_17, "[d9d9d9]", 300), BaggageUI.instance.info.scrollText.GetComponentInChildren<UILabel>().text);
        // it shows its skill's icon (moor_skill_desc)
        Assert.True(Program.RunUntil(() => item.iconOb.mainTexture != null && item.iconOb.mainTexture.name == "skillicon_20141", 100));
    }

    [Fact]
    public void TheBagListsTheItemsByPage()
    {
        for (int i = 0; i < 14; i++)
            Give("potion-" + i, 1001, GameUtil.MakePos(1, i), 1 + i);
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(1).Count == 14, 100));
        BaggageContainerUI bag = OpenBag();
        Assert.Equal(bag.items, bag.grid.GetComponentsInChildren<BaggageItem>());
        Assert.Equal(12, bag.items.Count(i => !string.IsNullOrEmpty(i.rid)));
        // The page count follows the bag's slots, not the 14 items: two pages would hold them, yet
        // four are shown.
        Assert.Equal("1/4", bag.pageSwitch.pageIndex.text);

        // pageUp moves forward, from 1/4 to 2/4, and the second page holds the two items past the
        // first 12.
        bag.pageSwitch.pageUp.SendMessage("OnClick");
        Assert.Equal("2/4", bag.pageSwitch.pageIndex.text);
        Assert.Equal(2, bag.items.Count(i => !string.IsNullOrEmpty(i.rid)));

        // a new item shown on the page is marked viewed
        Assert.Null(server.Last("CMD_MARK_VIEWED"));
        server.Push("msg_object_updated", LPCRestoreString.RestoreFromString("([\"rid\":\"potion-13\",\"dbase\":([\"is_new\":1,]),])"));
        Program.RunUntil(() => ME.user.baggage.GetPageCarry(1).Values.Any(p => p.Query<int>("is_new") == 1), 100);
        // Leaving the page and coming back shows potion-13 again as new. That is when the viewed
        // mark is sent.
        bag.pageSwitch.pageDown.SendMessage("OnClick");
        bag.pageSwitch.pageUp.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => server.Last("CMD_MARK_VIEWED") != null, 100));
        Assert.Equal("potion-13", server.Last("CMD_MARK_VIEWED").AsMapping["rids"].AsArray[0].AsString);

        // the server's count shows on the item; at 0 the item leaves the bag
        BaggageItem last = bag.items.First(i => i.rid == "potion-9");
        Assert.Equal("*10", last.amountOb.text);
        Assert.Equal("itemicon_1001", last.iconOb.mainTexture.name); // its own icon (its row's icon), where the scripts that name the path look
        Push("msg_object_updated", "([\"rid\":\"potion-9\",\"dbase\":([\"amount\":2,]),])");
        Assert.True(Program.RunUntil(() => last.amountOb.text == "*2", 100));
        Push("msg_object_updated", "([\"rid\":\"potion-9\",\"dbase\":([\"amount\":0,]),])");
        // At amount 0 the slot keeps its place in the grid, and only its rid is cleared.
        Assert.True(Program.RunUntil(() => last.rid == null, 100));
        Assert.Equal(13, ME.user.baggage.GetPageCarry(1).Count);
        Assert.Single(bag.items, i => !string.IsNullOrEmpty(i.rid));
    }
}

public class BagUseTests : IDisposable
{
    readonly BagTests bag = new BagTests();

    public void Dispose() { bag.Dispose(); }

    [Fact]
    public void SellingAndUsingFromTheBagSendTheirCommandsAndAnUnsellableItemHasNoSell()
    {
        bag.Give("gem-1", 1003, GameUtil.MakePos(1, 0), 1);
        bag.Give("potion-a", 1001, GameUtil.MakePos(1, 1), 3);
        bag.Give("badge-1", 1004, GameUtil.MakePos(1, 2), 1);
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(1).Count == 3, 100));
        BaggageContainerUI ui = bag.OpenBag();
        ScrollInfoPanel info = BaggageUI.instance.info;

        ui.items.First(i => i.rid == "gem-1").SendMessage("OnClick");
        Assert.True(bag.Press(info, "btSell"));
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_SELL_PROPERTY") != null, 100));
        Assert.Equal("gem-1", bag.server.Last("CMD_SELL_PROPERTY").AsMapping["rid"].AsString);
        // the server's answer takes it out of the bag and its view
        bag.server.Push("msg_property_vanished", LPCRestoreString.RestoreFromString("([\"rid\":\"gem-1\",])"));
        Assert.True(Program.RunUntil(() => !ui.items.Any(i => i.rid == "gem-1"), 100));
        Assert.Null(Rid.FindObjectByRid("gem-1"));

        ui.items.First(i => i.rid == "potion-a").SendMessage("OnClick");
        // A potion has no sell button, so Press finds none and returns false. Its use button is
        // pressed instead.
        Assert.False(bag.Press(info, "btSell"));
        Assert.True(bag.Press(info, "btUse"));
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_APPLY") != null, 100));
        Assert.Equal("potion-a", bag.server.Last("CMD_APPLY").AsMapping["rid"].AsString);

        // a special item is not sold but moved to the keeping page
        ui.items.First(i => i.rid == "badge-1").SendMessage("OnClick");
        Assert.True(bag.Press(info, "btSell"));
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_SWITCH_PROPERTY") != null, 100));
        Assert.Equal("1-0-2", bag.server.Last("CMD_SWITCH_PROPERTY").AsMapping["pos"].AsString);
        // An item that cannot be sold is switched to page 143's first slot rather than sold.
        Assert.Equal("143-0-0", bag.server.Last("CMD_SWITCH_PROPERTY").AsMapping["pos_click"].AsString);
        // the server's answer moves it to the keeping page: it leaves the bag's view
        bag.server.Push("msg_notify_pos_updated", LPCRestoreString.RestoreFromString("([\"rid\":\"badge-1\",\"pos\":\"143-0-0\",])"));
        Assert.True(Program.RunUntil(() => !ui.items.Any(i => i.rid == "badge-1"), 100));
        Assert.Equal("badge-1", ME.user.baggage.GetCarryByPos("143-0-0").GetRid());
        // The last sell command is still gem-1's, so moving the badge sent no sell.
        Assert.Equal("gem-1", bag.server.Last("CMD_SELL_PROPERTY").AsMapping["rid"].AsString);
    }
}

public class BagEquipTests : IDisposable
{
    readonly BagTests bag = new BagTests();

    // the player chosen again, as the next test (a new login) expects
    public void Dispose() { PlayerSelector.singleton.SelectRid(ME.GetRid()); bag.Dispose(); }

    [Fact]
    public void EquippingAndUnequippingGoThroughTheServerAndTheViewFollows()
    {
        bag.Give("sword-1", 2001, GameUtil.MakePos(1, 0), 1);
        // Two enchase_cost entries are what the weapon slot later counts as "2".
        bag.server.Push("msg_object_updated", LPCRestoreString.RestoreFromString("([\"rid\":\"sword-1\",\"dbase\":([\"enchase_cost\":({1,2,}),]),])"));
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(1).Count == 1 && Rid.FindObjectByRid("sword-1").Query("enchase_cost") != null, 100));
        BaggageContainerUI ui = bag.OpenBag();
        ui.items.First(i => i.rid == "sword-1").SendMessage("OnClick");
        Assert.True(bag.Press(BaggageUI.instance.info, "btEquip"));
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_EQUIP") != null, 100));
        Assert.Equal("sword-1", bag.server.Last("CMD_EQUIP").AsMapping["rid"].AsString);
        Assert.Equal("0-0-0", bag.server.Last("CMD_EQUIP").AsMapping["pos"].AsString);

        // the server's answer moves it to the weapon slot
        bag.server.Push("msg_notify_pos_updated", LPCRestoreString.RestoreFromString("([\"rid\":\"sword-1\",\"pos\":\"0-0-0\",])"));
        BaggageEquipItem weapon = BaggageUI.instance.bec.playerEquipContainer.transform.Find("weapon").GetComponent<BaggageEquipItem>();
        Assert.True(Program.RunUntil(() => weapon.rid == "sword-1", 100));
        // the slot counts what can still be worked on the weapon: its two enchase holes
        Assert.True(weapon.remouldIcon.gameObject.activeSelf);
        Assert.Equal("2", weapon.remouldProgress.text);

        // dragged back onto a bag with no free slot: refused
        bag.SetUser("([\"container_size\":([\"0\":16,\"1\":0,\"2\":5,\"143\":20,]),])");
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageSize(1) == 0, 100));
        ui.items[0].SendMessage("OnDrop", weapon.gameObject);
        Assert.Equal(L.BaggageItem_6, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);
        // Three steps give a wrongly sent unequip time to reach the server before the check.
        Program.RunUntil(() => false, 3);
        Assert.Null(bag.server.Last("CMD_UNEQUIP"));
        bag.SetUser("([\"container_size\":([\"0\":16,\"1\":40,\"2\":5,\"143\":20,]),])");
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageSize(1) == 40, 100));

        // dragged back onto the bag
        ui.items[0].SendMessage("OnDrop", weapon.gameObject);
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_UNEQUIP") != null, 100));
        Assert.Equal("sword-1", bag.server.Last("CMD_UNEQUIP").AsMapping["rid"].AsString);
        // The weapon is unequipped into the first free bag slot, 1-0-0.
        Assert.Equal("1-0-0", bag.server.Last("CMD_UNEQUIP").AsMapping["pos"].AsString);
    }

    // daily task 35's go button opens the bag without showing the selector bar: the bag is the player's, his weapon worn
    [Fact]
    public void DailyTask35OpensThePlayersBagBeforeTheSelectorWasShown()
    {
        bag.Give("sword-3", 2001, "0-0-0", 1);
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetCarryByPos("0-0-0") != null, 100));
        DailyTaskUI.GoToTarget(35);
        Assert.True(Program.RunUntil(() => BaggageUI.instance != null, 100));
        BaggageEquipItem weapon = BaggageUI.instance.bec.playerEquipContainer.transform.Find("weapon").GetComponent<BaggageEquipItem>();
        Assert.True(Program.RunUntil(() => weapon.rid == "sword-3", 100));
        // BaggageUI.player holds the rid of whoever the bag shows. Here it is the player even
        // though the bar was never shown.
        Assert.Equal(ME.GetRid(), BaggageUI.player);
    }

    // a bag item dragged onto another equipment's slot is refused, onto its own slot it is equipped
    [Fact]
    public void ASwordDraggedOntoTheHeadSlotIsRefusedAndOntoTheWeaponSlotEquipped()
    {
        bag.Give("sword-2", 2001, GameUtil.MakePos(1, 0), 1);
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(1).Count == 1, 100));
        GameObject sword = bag.OpenBag().items.First(i => i.rid == "sword-2").gameObject;
        Transform slots = BaggageUI.instance.bec.playerEquipContainer.transform;
        slots.Find("head").SendMessage("OnDrop", sword);
        Assert.Equal(L.BaggageEquipItem_1, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);
        Program.RunUntil(() => false, 3);
        Assert.Null(bag.server.Last("CMD_EQUIP"));

        slots.Find("weapon").SendMessage("OnDrop", sword);
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_EQUIP") != null, 100));
        Assert.Equal("sword-2", bag.server.Last("CMD_EQUIP").AsMapping["rid"].AsString);
        Assert.Equal("0-0-0", bag.server.Last("CMD_EQUIP").AsMapping["pos"].AsString);
    }

    // on a pet a book goes to its bound slot by its type's name (equip_basic), other equipment to the pet's first free slot
    [Fact]
    public void APetWearsABookInItsBookSlotAndASwordInItsFirstSlot()
    {
        bag.Give("pet-sword", 2001, GameUtil.MakePos(1, 0), 1);
        bag.Give("pet-book", 3012, GameUtil.MakePos(1, 1), 1);
        bag.GivePet("equip-pet", 6001, 193, "");
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(1).Count == 2 && Rid.FindObjectByRid("equip-pet") != null, 100));
        BaggageContainerUI ui = bag.OpenBag();
        PlayerSelector.singleton.SelectRid("equip-pet");
        Program.RunUntil(() => false, 2);
        // The book goes first, then the sword. Each wait matches its own rid, because the previous
        // loop's CMD_EQUIP is still the last one.
        foreach (string[] equip in new[] { new[] { "pet-book", "0-0-12" }, new[] { "pet-sword", "0-0-9" } })
        {
            ui.items.First(i => i.rid == equip[0]).SendMessage("OnClick");
            Assert.True(bag.Press(BaggageUI.instance.info, "btEquip"));
            Assert.True(Program.RunUntil(() => bag.server.Last("CMD_EQUIP") != null && bag.server.Last("CMD_EQUIP").AsMapping["rid"].AsString == equip[0], 100));
            // The book goes to the pet's bound book slot, 0-0-12, and the sword to its first free
            // slot, 0-0-9.
            Assert.Equal(equip[1], bag.server.Last("CMD_EQUIP").AsMapping["pos"].AsString);
        }
    }

    // a sword dropped on the weapon slot that holds another: the server's answer swaps the two (the new one's move first,
    // onto the old one's place): the slot shows the new one, the bag the old one, each once
    [Fact]
    public void TwoSwordsSwappedByTheServerEachShowOnce()
    {
        bag.Give("old-sword", 2001, "0-0-0", 1);
        bag.Give("new-sword", 2001, GameUtil.MakePos(1, 0), 1);
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetCarry().Count == 2, 100));
        BaggageContainerUI ui = bag.OpenBag();
        BaggageEquipItem weapon = BaggageUI.instance.bec.playerEquipContainer.transform.Find("weapon").GetComponent<BaggageEquipItem>();
        Assert.True(Program.RunUntil(() => weapon.rid == "old-sword", 100));
        weapon.SendMessage("OnDrop", ui.items.First(i => i.rid == "new-sword").gameObject);
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_EQUIP") != null, 100));
        // The new sword's move is pushed before the old one's. For one moment both name 0-0-0, and
        // each must still show only once.
        bag.Push("msg_notify_pos_updated", "([\"rid\":\"new-sword\",\"pos\":\"0-0-0\",])");
        bag.Push("msg_notify_pos_updated", "([\"rid\":\"old-sword\",\"pos\":\"1-0-0\",])");
        Assert.True(Program.RunUntil(() => weapon.rid == "new-sword" && ui.items[0].rid == "old-sword", 100));
        Assert.Single(ui.items, i => !string.IsNullOrEmpty(i.rid));
        // The carry holds exactly these two positions, so no third entry was left behind by the
        // swap.
        Assert.Equal(new[] { "0-0-0", "1-0-0" }, ME.user.baggage.GetCarry().Keys);
        Assert.Equal("old-sword", ME.user.baggage.GetCarryByPos("1-0-0").GetRid());
    }

    // a white pet has one equipment slot: a sword dropped on its second is refused, and a book on a plain slot
    [Fact]
    public void OnAWhitePetASwordOnItsSecondSlotAndABookOnAPlainSlotAreRefused()
    {
        bag.Give("drop-sword", 2001, GameUtil.MakePos(1, 0), 1);
        bag.Give("drop-book", 3012, GameUtil.MakePos(1, 1), 1);
        bag.GivePet("drop-pet", 6001, 193, "");
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(1).Count == 2 && Rid.FindObjectByRid("drop-pet") != null, 100));
        BaggageContainerUI ui = bag.OpenBag();
        PlayerSelector.singleton.SelectRid("drop-pet");
        Program.RunUntil(() => false, 2);
        Transform slots = BaggageUI.instance.bec.petEquipContainer.transform;
        // 0-0-10 is the second slot of a pet of colour 193, which has only one equipment slot.
        slots.Find("0-0-10").SendMessage("OnDrop", ui.items.First(i => i.rid == "drop-sword").gameObject);
        Assert.Equal(L.BaggageEquipItem_3, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);
        // A book on the plain first slot is refused with its own message, not the slot-count one.
        slots.Find("0-0-9").SendMessage("OnDrop", ui.items.First(i => i.rid == "drop-book").gameObject);
        Assert.Equal(L.BaggageEquipItem_2, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);
        Program.RunUntil(() => false, 3);
        Assert.Null(bag.server.Last("CMD_EQUIP"));
    }

    // the pet chosen on the bar leaves the pet page with the bag open: the bar lists the player and the pet left, and the
    // bag turns to the player (BaggageUI.player lets go of the pet it showed); a pet recruited then gets its icon to choose
    [Fact]
    public void APetLeavingOrJoiningWhileTheBagIsOpenIsTakenFromOrAddedToTheBar()
    {
        bag.GivePet("stay-pet", 6001, 193, "");
        bag.GivePet("gone-pet", 6001, 193, "\"pos\":\"2-0-1\",");
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(2).Count == 2, 100));
        bag.OpenBag();
        PlayerSelector.singleton.playerIcons.First(i => i.rid == "gone-pet").SendMessage("OnClick");
        Assert.Equal("gone-pet", BaggageUI.player);

        // The pet vanishes while chosen. The bag must fall back to the player and the bar must
        // drop its icon.
        bag.Push("msg_property_vanished", "([\"rid\":\"gone-pet\",])");
        Assert.True(Program.RunUntil(() => Rid.FindObjectByRid("gone-pet") == null, 100));
        Assert.Equal(ME.GetRid(), BaggageUI.player);
        Assert.Equal(new[] { ME.GetRid(), "stay-pet" }, PlayerSelector.singleton.playerIcons.Select(i => i.rid));

        bag.GivePet("new-pet", 6001, 193, "\"pos\":\"2-0-2\",");
        Assert.True(Program.RunUntil(() => PlayerSelector.singleton.playerIcons.Any(i => i.rid == "new-pet"), 100));
        PlayerSelector.singleton.playerIcons.First(i => i.rid == "new-pet").SendMessage("OnClick");
        Assert.Equal("new-pet", BaggageUI.player);

        // the bag closed (the bar hidden) and opened again: the bar, shown again, still follows the pet page
        Assert.True(bag.Press(BaggageUI.instance.info, "btBack"));
        Assert.True(Program.RunUntil(() => !PlayerSelector.singleton.gameObject.activeSelf, 100));
        bag.OpenBag();
        Assert.True(PlayerSelector.singleton.gameObject.activeSelf);
        bag.GivePet("later-pet", 6001, 193, "\"pos\":\"2-0-3\",");
        Assert.True(Program.RunUntil(() => PlayerSelector.singleton.playerIcons.Any(i => i.rid == "later-pet"), 100));
    }

    // the pet chosen in the bag leaves after the bag (and the bar) closed: daily task 35's bag, which does not show the
    // bar, is the player's, his weapon worn
    [Fact]
    public void APetChosenThatLeavesWithTheBarHiddenIsNotTheBagOfDailyTask35()
    {
        bag.Give("sword-4", 2001, "0-0-0", 1);
        bag.GivePet("left-pet", 6001, 193, "");
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(2).Count == 1 && ME.user.baggage.GetCarryByPos("0-0-0") != null, 100));
        bag.OpenBag();
        PlayerSelector.singleton.playerIcons.First(i => i.rid == "left-pet").SendMessage("OnClick");
        // The pet is chosen, then the bag closes before the pet vanishes, so the bar is hidden
        // when the pet leaves.
        Assert.True(bag.Press(BaggageUI.instance.info, "btBack"));
        Assert.True(Program.RunUntil(() => BaggageUI.instance == null, 100));
        bag.Push("msg_property_vanished", "([\"rid\":\"left-pet\",])");
        Assert.True(Program.RunUntil(() => Rid.FindObjectByRid("left-pet") == null, 100));

        DailyTaskUI.GoToTarget(35);
        Assert.True(Program.RunUntil(() => BaggageUI.instance != null, 100));
        BaggageEquipItem weapon = BaggageUI.instance.bec.playerEquipContainer.transform.Find("weapon").GetComponent<BaggageEquipItem>();
        Assert.True(Program.RunUntil(() => weapon.rid == "sword-4", 100));
        Assert.Equal(ME.GetRid(), BaggageUI.player);
    }
}

public class BagDecomposeTests : IDisposable
{
    readonly BagTests bag = new BagTests();

    public void Dispose() { bag.Dispose(); }

    [Fact]
    public void DecomposingAnExSkillBookAsksFirstThenSendsItsCommand()
    {
        bag.server.Push("msg_object_updated", LPCRestoreString.RestoreFromString(
            "([\"rid\":\"book-1\",\"dbase\":([\"class_id\":54508,\"pos\":\"1-0-0\",\"amount\":1,\"ex_skill_id\":26,\"domain_address\":\"" + ME.GetRid() + "\",]),])"));
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(1).Count == 1, 100));
        BaggageContainerUI ui = bag.OpenBag();
        ui.items.First(i => i.rid == "book-1").SendMessage("OnClick");
        Assert.True(bag.Press(BaggageUI.instance.info, "btRefine"));
        Program.RunUntil(() => false, 2);
        // The first press only asks for confirmation. No command goes out until the dialog's
        // confirm is pressed.
        Assert.Null(bag.server.Last("CMD_EX_SKILL_BOOK_DECOMPOSE"));
        U3DUtil.FindChildDeep(MenuFactory.dialog, "confirmButton").SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_EX_SKILL_BOOK_DECOMPOSE") != null, 100));
        Assert.Equal("book-1", bag.server.Last("CMD_EX_SKILL_BOOK_DECOMPOSE").AsMapping["rid"].AsString);
    }
}

public class BagComposeTests : IDisposable
{
    readonly BagTests bag = new BagTests();

    public void Dispose() { bag.Dispose(); }

    [Fact]
    public void SoulStonesComposeOnlyWhenEnoughWithRoomForThePetAndDecomposeByTheChosenCount()
    {
        // 10 stones (item 3001) compose the pet of ios_pet 1
        bag.Give("stone-few", 3001, GameUtil.MakePos(1, 0), 4);
        bag.Give("stone-many", 3001, GameUtil.MakePos(1, 1), 12);
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(1).Count == 2, 100));
        BaggageContainerUI ui = bag.OpenBag();
        ScrollInfoPanel info = BaggageUI.instance.info;

        ui.items.First(i => i.rid == "stone-few").SendMessage("OnClick");
        Assert.True(bag.Press(info, "btSynthetic"));
        Program.RunUntil(() => false, 2);
        Assert.True(MenuFactory.dialog == null);

        // enough, but no room on the pet page: refused
        bag.SetUser("([\"container_size\":([\"0\":16,\"1\":40,\"2\":0,\"143\":20,]),])");
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageSize(2) == 0, 100));
        ui.items.First(i => i.rid == "stone-many").SendMessage("OnClick");
        Assert.True(bag.Press(info, "btSynthetic"));
        Program.RunUntil(() => false, 2);
        Assert.Null(bag.server.Last("CMD_APPLY"));
        U3DUtil.FindChildDeep(MenuFactory.dialog, "confirmButton").SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        Assert.Equal(L.StoneDialog_8, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);
        Assert.Null(bag.server.Last("CMD_COMPOSE_SOUL_STONE"));

        bag.SetUser("([\"container_size\":([\"0\":16,\"1\":40,\"2\":5,\"143\":20,]),])");
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageSize(2) == 5, 100));
        Assert.True(bag.Press(info, "btSynthetic"));
        Program.RunUntil(() => false, 2);
        U3DUtil.FindChildDeep(MenuFactory.dialog, "confirmButton").SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_COMPOSE_SOUL_STONE") != null, 100));
        Assert.Equal("stone-many", bag.server.Last("CMD_COMPOSE_SOUL_STONE").AsMapping["rid"].AsString);

        // the count runs from 1 to the 12 held; cancelled, nothing is sent
        Assert.True(bag.Press(info, "btRefine"));
        Program.RunUntil(() => false, 2);
        BuyInputDialog count = UnityEngine.Object.FindObjectOfType<BuyInputDialog>();
        count.leftBtn.SendMessage("OnClick");
        // The count starts at 1 and does not go below it.
        Assert.Equal("1", count.lbCount.text);
        count.maxBtn.SendMessage("OnClick");
        count.rightBtn.SendMessage("OnClick");
        // After max, a further right press stays at 12, the number held.
        Assert.Equal("12", count.lbCount.text);
        count.leftBtn.SendMessage("OnClick");
        Assert.Equal("11", count.lbCount.text);
        count.cancelBtn.SendMessage("OnClick");
        Program.RunUntil(() => false, 3);
        Assert.Null(bag.server.Last("CMD_DECOMPOSE_SOUL_STONE"));

        Assert.True(bag.Press(info, "btRefine"));
        Program.RunUntil(() => false, 2);
        count = UnityEngine.Object.FindObjectOfType<BuyInputDialog>();
        count.rightBtn.SendMessage("OnClick");
        count.rightBtn.SendMessage("OnClick");
        // Two right presses from the starting 1 make 3.
        Assert.Equal("3", count.lbCount.text);
        // Worked number: 3 stones times 5 gold souls is 15.
        Assert.Equal("StoneDialog_3 15", count.lbContent2.text); // what the three give: 5 gold souls each (decompose_gsp)
        count.confirmBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_DECOMPOSE_SOUL_STONE") != null, 100));
        Assert.Equal("stone-many", bag.server.Last("CMD_DECOMPOSE_SOUL_STONE").AsMapping["rid"].AsString);
        Assert.Equal(3, bag.server.Last("CMD_DECOMPOSE_SOUL_STONE").AsMapping["amount"].AsInt);
    }

    [Fact]
    public void EquipmentChipsComposeTheirEquipmentWithRoomInTheBagAndDecomposeByCount()
    {
        // the chips alone fill a bag of one: no room for the equipment, refused
        bag.SetUser("([\"container_size\":([\"0\":16,\"1\":1,\"2\":5,\"143\":20,]),])");
        bag.Give("chips-1", 1006, GameUtil.MakePos(1, 0), 6);
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(1).Count == 1 && ME.IsBaggageFull, 100));
        BaggageContainerUI ui = bag.OpenBag();
        ScrollInfoPanel info = BaggageUI.instance.info;
        ui.items.First(i => i.rid == "chips-1").SendMessage("OnClick");
        Assert.True(bag.Press(info, "btSynthetic"));
        Program.RunUntil(() => false, 2);
        U3DUtil.FindChildDeep(MenuFactory.dialog, "confirmButton").SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        Assert.Equal(L.EquipChipDialog_6, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);
        Assert.Null(bag.server.Last("CMD_COMPOSE_EQUIPMENT"));

        bag.SetUser("([\"container_size\":([\"0\":16,\"1\":40,\"2\":5,\"143\":20,]),])");
        Assert.True(Program.RunUntil(() => !ME.IsBaggageFull, 100));
        Assert.True(bag.Press(info, "btSynthetic"));
        Program.RunUntil(() => false, 2);
        U3DUtil.FindChildDeep(MenuFactory.dialog, "confirmButton").SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_COMPOSE_EQUIPMENT") != null, 100));
        Assert.Equal("chips-1", bag.server.Last("CMD_COMPOSE_EQUIPMENT").AsMapping["rid"].AsString);
        // Of the six chips held, the command carries 5.
        Assert.Equal(5, bag.server.Last("CMD_COMPOSE_EQUIPMENT").AsMapping["amount"].AsInt);

        Assert.True(bag.Press(info, "btRefine"));
        Program.RunUntil(() => false, 2);
        Assert.Equal("EquipChipDialog_3 2", UnityEngine.Object.FindObjectOfType<BuyInputDialog>().lbContent2.text); // the chip's decompose_amount
        UnityEngine.Object.FindObjectOfType<BuyInputDialog>().confirmBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_DECOMPOSE_EQUIPMENT") != null, 100));
        // Confirmed without touching the count, decompose sends its starting count, 1.
        Assert.Equal(1, bag.server.Last("CMD_DECOMPOSE_EQUIPMENT").AsMapping["amount"].AsInt);
    }
}

public class BagComposeFruitTests : IDisposable
{
    readonly BagTests bag = new BagTests();

    // the player chosen again, as the next test (a new login) expects
    public void Dispose() { PlayerSelector.singleton.SelectRid(ME.GetRid()); bag.Dispose(); }

    // the fruit is used on a white pet only, not on the player nor on the lord pet, and applied once its effect has played
    [Fact]
    public void TheFruitIsUsedOnAWhitePetOnly()
    {
        bag.Give("fruit-2", 52294, GameUtil.MakePos(1, 0), 1);
        bag.GivePet("fruit-pet", 6001, 193, "");
        bag.server.Push("msg_object_updated", LPCRestoreString.RestoreFromString(
            "([\"rid\":\"fruit-lord\",\"dbase\":([\"class_id\":9316,\"pos\":\"2-0-1\",\"level\":10,\"color\":193,\"domain_address\":\"" + ME.GetRid() + "\",]),])"));
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(1).Count == 1 && ME.user.baggage.GetPageCarry(2).Count == 2, 100));
        BaggageContainerUI ui = bag.OpenBag();
        Assert.Equal(L.BaggageContainerUI_20, bag.Use(ui, "fruit-2", ME.GetRid()));
        Assert.Equal(L.BaggageContainerUI_45, bag.Use(ui, "fruit-2", "fruit-lord"));
        // On the white pet no message shows. The command waits for the effect and the confirm
        // below, so nothing is sent yet.
        Assert.Equal(string.Empty, bag.Use(ui, "fruit-2", "fruit-pet"));
        Program.RunUntil(() => false, 3);
        Assert.Null(bag.server.Last("CMD_APPLY"));
        bag.Confirm();
        // 400 steps allow the effect to play out before CMD_APPLY is sent.
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_APPLY") != null, 400));
        Assert.Equal("fruit-2", bag.server.Last("CMD_APPLY").AsMapping["rid"].AsString);
    }

    [Fact]
    public void ComposingFruitCostsGemsAndWithTooFewAsksForARecharge()
    {
        bag.Give("fruit-1", 52294, GameUtil.MakePos(1, 0), 3);
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(1).Count == 1, 100));
        BaggageContainerUI ui = bag.OpenBag();
        ui.items.First(i => i.rid == "fruit-1").SendMessage("OnClick");
        Assert.True(bag.Press(BaggageUI.instance.info, "btSynthetic"));
        // Without gems the press opens a dialog and sends no compose.
        Assert.True(Program.RunUntil(() => MenuFactory.dialog != null, 50));
        Assert.Null(bag.server.Last("CMD_COMPOSE_FRUIT"));

        // 98 gems are enough for the compose; nothing below this amount is tried.
        bag.SetUser("([\"gem\":98,])");
        Assert.True(Program.RunUntil(() => ME.user.QueryGem() == 98, 100));
        Assert.True(bag.Press(BaggageUI.instance.info, "btSynthetic"));
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_COMPOSE_FRUIT") != null, 100));
        Assert.Equal("fruit-1", bag.server.Last("CMD_COMPOSE_FRUIT").AsMapping["rid"].AsString);
    }
}

public class BagComposePetTests : IDisposable
{
    readonly BagTests bag = new BagTests();

    public void Dispose() { bag.Dispose(); }

    [Fact]
    public void ThePetIsComposedOnlyFromAllItsPartsForItsGems()
    {
        bag.Give("part-1", 48030, GameUtil.MakePos(1, 0), 1);
        bag.Give("part-2", 48031, GameUtil.MakePos(1, 1), 1);
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(1).Count == 2, 100));
        BaggageContainerUI ui = bag.OpenBag();
        ui.items.First(i => i.rid == "part-1").SendMessage("OnClick");
        Assert.True(bag.Press(BaggageUI.instance.info, "btUse"));
        Program.RunUntil(() => false, 2);
        // With two of the three parts the use button opens no dialog.
        Assert.True(MenuFactory.dialog == null);

        bag.Give("part-3", 48032, GameUtil.MakePos(1, 2), 1);
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(1).Count == 3, 100));
        // too few gems: a recharge is asked for
        Assert.True(bag.Press(BaggageUI.instance.info, "btUse"));
        Program.RunUntil(() => false, 2);
        U3DUtil.FindChildDeep(MenuFactory.dialog, "confirmButton").SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        // Too few gems send the user to the recharge menu, whose tip is read from current_menu.
        Assert.Equal(L.MenuFactory_1, ME.dbase.Query("current_menu/parsed/tip").AsString);
        Assert.Null(bag.server.Last("CMD_COMPOSE_PET"));

        bag.SetUser("([\"gem\":" + COST.PET_COMPOSE_COST + ",])");
        Assert.True(Program.RunUntil(() => ME.user.QueryGem() == COST.PET_COMPOSE_COST, 100));
        Assert.True(bag.Press(BaggageUI.instance.info, "btUse"));
        Program.RunUntil(() => false, 2);
        U3DUtil.FindChildDeep(MenuFactory.dialog, "confirmButton").SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_COMPOSE_PET") != null, 100));
        // The command names the composed pet by pet_id 255, not by a part's rid.
        Assert.Equal(255, bag.server.Last("CMD_COMPOSE_PET").AsMapping["pet_id"].AsInt);
    }

    [Fact]
    public void TheServersWordOfAComposedPetMarksItsGemHintOnlyWhileTheBagIsOpen()
    {
        bag.OpenBag();
        bag.server.Push("msg_notify_compose_pet", LPCRestoreString.RestoreFromString("([\"id\":255,])"));
        // Pet 255's notice sets the diablo hint, but only while the bag's hook is in place.
        Assert.True(Program.RunUntil(() => ME.user.Query<int>("compose_pet_gem_hint_diablo") == 1, 100));

        // the bag closed: its hook goes with it
        FullScreenUICtr.Close();
        Program.RunUntil(() => false, 3);
        bag.server.Push("msg_notify_compose_pet", LPCRestoreString.RestoreFromString("([\"id\":254,])"));
        // Five steps give the closed bag's hook time to act if it were still there. The mephisto
        // hint stays 0.
        Program.RunUntil(() => false, 5);
        Assert.Equal(0, ME.user.Query<int>("compose_pet_gem_hint_mephisto"));
    }
}

public class BagTaskPetItemTests : IDisposable
{
    readonly BagTests bag = new BagTests();

    // the player chosen again, as the next test (a new login) expects
    public void Dispose() { PlayerSelector.singleton.SelectRid(ME.GetRid()); bag.Dispose(); }

    [Fact]
    public void TheLordPetsFirstPartIsUsedOnlyByAPayingPlayerPastItsInstance()
    {
        // ActivityM_6 sets the mainline progress only. The refusal below comes from the missing
        // charge, before any instance check.
        bag.SetUser("([\"mainline_cp\":\"ActivityM_6\",])");
        bag.Give("lord-leg", 45751, GameUtil.MakePos(1, 0), 1);
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(1).Count == 1 && ME.user.Query("mainline_cp") != null, 100));
        BaggageContainerUI ui = bag.OpenBag();
        ui.items.First(i => i.rid == "lord-leg").SendMessage("OnClick");

        // never charged: refused
        Assert.True(bag.Press(BaggageUI.instance.info, "btUse"));
        Program.RunUntil(() => false, 2);
        Assert.Null(bag.server.Last("CMD_USE_TASK_PET_ITEM"));
        Assert.Equal(L.BaggageContainerUI_39, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);

        // charged, but no room on the pet page for the lord pet: refused
        MessageM.Clear();
        MessageM.Update();
        // A charge score of 100 counts as paid. Page 2 at 0 then leaves the lord pet no room.
        bag.SetUser("([\"charge_vip\":([\"sum_score\":100,]),\"container_size\":([\"0\":16,\"1\":40,\"2\":0,\"143\":20,]),])");
        Assert.True(Program.RunUntil(() => VipM.GetUserVipCost() == 100 && ME.user.baggage.GetPageSize(2) == 0, 100));
        Assert.True(bag.Press(BaggageUI.instance.info, "btUse"));
        Assert.Equal(L.BaggageContainerUI_40, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);
        Program.RunUntil(() => false, 3);
        Assert.Null(bag.server.Last("CMD_USE_TASK_PET_ITEM"));

        bag.SetUser("([\"container_size\":([\"0\":16,\"1\":40,\"2\":5,\"143\":20,]),])");
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageSize(2) == 5, 100));
        Assert.True(bag.Press(BaggageUI.instance.info, "btUse"));
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_USE_TASK_PET_ITEM") != null, 100));
        Assert.Equal("lord-leg", bag.server.Last("CMD_USE_TASK_PET_ITEM").AsMapping["item_rid"].AsString);
        Assert.Equal(ME.GetRid(), bag.server.Last("CMD_USE_TASK_PET_ITEM").AsMapping["selected_rid"].AsString);
    }

    [Fact]
    public void TheLordPetsLaterPartsGoOnlyToTheLordPetPastTheirInstance()
    {
        bag.Give("lord-hind", 48033, GameUtil.MakePos(1, 0), 1);
        bag.GivePet("lord-1", 9316, 193, "");
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(1).Count == 1 && ME.user.baggage.GetPageCarry(2).Count == 1, 100));
        BaggageContainerUI ui = bag.OpenBag();

        // the player: not the lord pet
        Assert.Equal(L.BaggageContainerUI_44, bag.Use(ui, "lord-hind", ME.GetRid()));
        // the lord pet, before the instance 5-1 is passed
        Assert.Equal(L.BaggageContainerUI_41, bag.Use(ui, "lord-hind", "lord-1"));
        Program.RunUntil(() => false, 3);
        Assert.Null(bag.server.Last("CMD_USE_TASK_PET_ITEM"));

        // past it (5-1): the lord pet takes the part
        bag.SetUser("([\"mainline_cp\":\"ActivityM_7\",])");
        Assert.True(Program.RunUntil(() => ActivityM.IsLordPetInsFinish("5-1"), 100));
        bag.Use(ui, "lord-hind", "lord-1");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_USE_TASK_PET_ITEM") != null, 100));
        Assert.Equal("lord-hind", bag.server.Last("CMD_USE_TASK_PET_ITEM").AsMapping["item_rid"].AsString);
        Assert.Equal("lord-1", bag.server.Last("CMD_USE_TASK_PET_ITEM").AsMapping["selected_rid"].AsString);
    }
}

public class BagGodEquipTests : IDisposable
{
    readonly BagTests bag = new BagTests();

    public void Dispose() { bag.Dispose(); }

    [Fact]
    public void AGodEquipmentIsUsedOnlyWithItsGodActiveAndFaithfulEnough()
    {
        bag.server.Push("msg_object_updated", LPCRestoreString.RestoreFromString(
            "([\"rid\":\"hammer-1\",\"dbase\":([\"class_id\":1005,\"pos\":\"1-0-0\",\"amount\":1,\"god_equip_id\":1,\"domain_address\":\"" + ME.GetRid() + "\",]),])"));
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(1).Count == 1, 100));
        BaggageContainerUI ui = bag.OpenBag();
        ui.items.First(i => i.rid == "hammer-1").SendMessage("OnClick");

        // the god not active, then active with too little faith: refused
        Assert.True(bag.Press(BaggageUI.instance.info, "btGodEquip"));
        // Faith 30 makes the god active but is still too little. The earlier press, with the god
        // not active, must also have sent nothing.
        bag.SetUser("([\"miracle\":([1:([\"faith\":30,]),]),])");
        Assert.True(Program.RunUntil(() => new MiracleGod(1).IsActive, 100));
        Assert.True(bag.Press(BaggageUI.instance.info, "btGodEquip"));
        Program.RunUntil(() => false, 2);
        Assert.Null(bag.server.Last("CMD_GOD_EQUIP"));

        bag.SetUser("([\"miracle\":([1:([\"faith\":50,]),]),])");
        // Faith 50 is what gives FaithLevel 5, the level at which the god equipment is accepted.
        Assert.True(Program.RunUntil(() => new MiracleGod(1).FaithLevel == 5, 100));
        Assert.True(bag.Press(BaggageUI.instance.info, "btGodEquip"));
        // The wait is on the faith bonus. By then CMD_GOD_EQUIP is read as already received.
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_MIRACLE_FAITH_BONUS") != null, 100));
        Assert.Equal("hammer-1", bag.server.Last("CMD_GOD_EQUIP").AsMapping["pet_rid"].AsString);
        Assert.Equal(1, bag.server.Last("CMD_MIRACLE_FAITH_BONUS").AsMapping["god_rank"].AsInt);
    }
}

public class BagBookLevelTests : IDisposable
{
    readonly BagTests bag = new BagTests();

    public void Dispose() { bag.Dispose(); }

    [Fact]
    public void APetBookEquipmentIsUpgradedForLineagePointsAndDegradedForGems()
    {
        bag.SetUser("([\"level\":20,])");
        bag.server.Push("msg_object_updated", LPCRestoreString.RestoreFromString(
            "([\"rid\":\"crystal-1\",\"dbase\":([\"class_id\":3012,\"pos\":\"1-0-0\",\"amount\":1,\"book_level\":2,\"domain_address\":\"" + ME.GetRid() + "\",]),])"));
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(1).Count == 1 && ME.user.QueryAttrib("level") == 20, 100));
        BaggageContainerUI ui = bag.OpenBag();
        ScrollInfoPanel info = BaggageUI.instance.info;
        ui.items.First(i => i.rid == "crystal-1").SendMessage("OnClick");

        // level 3 costs COST's 1-5 lineage points and gems
        int up = Enumerable.Range(0, 10).First(i => info.GetButtonTextureName(i) == "btBookup0");
        Assert.Equal(COST.BOOK_UPGRADE_COST_LV_TO_5.ToString(), info.GetButton(up).GetComponentInChildren<UILabel>().text);
        Assert.True(bag.Press(info, "btBookup0"));
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_UPGRADE_BOOK_LEVEL") != null, 100));
        Assert.Equal("lineage_point", bag.server.Last("CMD_UPGRADE_BOOK_LEVEL").AsMapping["cost_type"].AsString);

        // degrading: too few gems ask for a recharge, enough gems ask first
        Assert.True(bag.Press(info, "btBookdown"));
        // Too few gems again open the recharge menu, and no degrade is sent.
        Assert.Equal(L.MenuFactory_1, ME.dbase.Query("current_menu/parsed/tip").AsString);
        Assert.Null(bag.server.Last("CMD_DEGRADE_BOOK_LEVEL"));
        bag.SetUser("([\"gem\":" + COST.BOOK_DEGRADE_COST_GEM + ",])");
        Assert.True(Program.RunUntil(() => ME.user.QueryGem() == COST.BOOK_DEGRADE_COST_GEM, 100));
        Assert.True(bag.Press(info, "btBookdown"));
        Program.RunUntil(() => false, 2);
        U3DUtil.FindChildDeep(MenuFactory.dialog, "confirmButton").SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_DEGRADE_BOOK_LEVEL") != null, 100));
        Assert.Equal("crystal-1", bag.server.Last("CMD_DEGRADE_BOOK_LEVEL").AsMapping["rid"].AsString);

        // upgrading for gems shows their price, and too few gems ask for a recharge
        bag.SetUser("([\"gem\":0,])");
        Assert.True(Program.RunUntil(() => ME.user.QueryGem() == 0, 100));
        int byGem = Enumerable.Range(0, 10).First(i => info.GetButtonTextureName(i) == "btBookup1");
        Assert.Equal(COST.BOOK_UPGRADE_COST_GEM_LV2_TO_5.ToString(), info.GetButton(byGem).GetComponentInChildren<UILabel>().text);
        Assert.True(bag.Press(info, "btBookup1"));
        Assert.Equal(L.MenuFactory_1, ME.dbase.Query("current_menu/parsed/tip").AsString);
        // Still only the one points upgrade from before; the gem press without gems sent nothing.
        Assert.Single(bag.server.Received, c => c.Key == "CMD_UPGRADE_BOOK_LEVEL");

        // enough gems: upgraded for them, and the points button then waits out the same 5 seconds
        bag.SetUser("([\"gem\":" + COST.BOOK_UPGRADE_COST_GEM_LV2_TO_5 + ",])");
        Assert.True(Program.RunUntil(() => ME.user.QueryGem() == COST.BOOK_UPGRADE_COST_GEM_LV2_TO_5, 100));
        Assert.True(bag.Press(info, "btBookup1"));
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_UPGRADE_BOOK_LEVEL").AsMapping["cost_type"].AsString == "gem", 100));
        Assert.Equal("crystal-1", bag.server.Last("CMD_UPGRADE_BOOK_LEVEL").AsMapping["rid"].AsString);
        // Pressed within five seconds of the gem upgrade, the points button sends nothing, so the
        // count stays 2.
        Assert.True(bag.Press(info, "btBookup0"));
        Program.RunUntil(() => false, 3);
        Assert.Equal(2, bag.server.Received.Count(c => c.Key == "CMD_UPGRADE_BOOK_LEVEL"));
    }
}

public class BagExSkillBookTests : IDisposable
{
    readonly BagTests bag = new BagTests();

    // the player chosen again, as the next test (a new login) expects
    public void Dispose() { PlayerSelector.singleton.playerIcons.First(i => i.rid == ME.GetRid()).SendMessage("OnClick"); bag.Dispose(); }

    [Fact]
    public void AnExtraSkillBookIsRefusedForThePlayerAndForAWhitePet()
    {
        bag.server.Push("msg_object_updated", LPCRestoreString.RestoreFromString(
            "([\"rid\":\"exbook-1\",\"dbase\":([\"class_id\":54508,\"pos\":\"1-0-0\",\"amount\":1,\"ios_ex_skill_book\":1,\"ex_skill_id\":26,\"domain_address\":\"" + ME.GetRid() + "\",]),])"));
        bag.GivePet("expet-1", 6001, 193, "");
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(1).Count == 1 && ME.user.baggage.GetPageCarry(2).Count == 1, 100));
        BaggageContainerUI ui = bag.OpenBag();
        ui.items.First(i => i.rid == "exbook-1").SendMessage("OnClick");
        Assert.True(bag.Press(BaggageUI.instance.info, "btUse"));
        Assert.Equal(L.BaggageContainerUI_35, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);

        // The dialog is dropped so the check after the pet is chosen cannot read the player's
        // refusal again.
        MessageM.dialog = null;
        PlayerSelector.singleton.SelectRid("expet-1");
        Assert.Equal("expet-1", BaggageUI.player);
        ui.items.First(i => i.rid == "exbook-1").SendMessage("OnClick");
        Assert.True(bag.Press(BaggageUI.instance.info, "btUse"));
        Assert.Equal(L.BaggageContainerUI_35, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);
        Program.RunUntil(() => false, 3);
        Assert.Null(bag.server.Last("CMD_ADD_PET_EX_SKILL"));
    }

    // skill 26 (ios_ex_skills) costs 50 growth points at first and conflicts with 27
    [Fact]
    public void AGoldPetIsTaughtAnExtraSkillForItsGrowthPointsButNotBesideAConflictingOne()
    {
        BaggageContainerUI ui = OpenWithBookAndPet("exbook-2", "\"growth_point\":49,");
        Func<string> use = () => bag.Use(ui, "exbook-2", "expet-2");
        // The message carries the pet's name with 49 held against the 50 needed.
        Assert.Equal(string.Format(L.BaggageContainerUI_8, "pet", 49, 50), use());

        // Growth is now enough, but skill 27 is already known and conflicts with 26.
        Pet("\"growth_point\":50,\"ex_skills\":([27:1,]),");
        Assert.True(Program.RunUntil(() => Rid.FindObjectByRid("expet-2").Query("ex_skills") != null, 100));
        Assert.StartsWith("BaggageContainerUI_37", use());
        // the skill known already
        Pet("\"growth_point\":50,\"ex_skills\":([26:1,]),");
        Assert.True(Program.RunUntil(() => SkillM.GetPetExSkillID(Rid.FindObjectByRid("expet-2")).Contains(26), 100));
        Assert.StartsWith("BaggageContainerUI_33", use());
        Program.RunUntil(() => false, 3);
        Assert.Null(bag.server.Last("CMD_ADD_PET_EX_SKILL"));

        // An empty ex_skills mapping clears both the conflict and the known skill, so the book is
        // accepted.
        Pet("\"growth_point\":50,\"ex_skills\":([]),");
        Assert.True(Program.RunUntil(() => Rid.FindObjectByRid("expet-2").Query("ex_skills").AsMapping.Count == 0, 100));
        Assert.Equal(string.Empty, use());
        bag.Confirm();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_ADD_PET_EX_SKILL") != null, 100));
        Assert.Equal("expet-2", bag.server.Last("CMD_ADD_PET_EX_SKILL").AsMapping["rid"].AsString);
    }

    [Fact]
    public void APetWithThreeExtraSkillsHasTheOneChosenReplacedByTheBooks()
    {
        BaggageContainerUI ui = OpenWithBookAndPet("exbook-3", "\"growth_point\":50,\"ex_skills\":([1:1,28:1,29:2,]),");
        ui.items.First(i => i.rid == "exbook-3").SendMessage("OnClick");
        Assert.True(bag.Press(BaggageUI.instance.info, "btUse"));
        Assert.True(Program.RunUntil(() => PetExSkillUI.singleton != null && PetExSkillUI.singleton.skill[2].GetComponent<PetExSkillItem>() != null, 100));
        PetExSkillUI screen = PetExSkillUI.singleton;
        // For a pet holding 1, 28 and 29, the screen lists 26, 28 and 29.
        Assert.Equal(new[] { 26, 28, 29 }, screen.skill.Select(s => s.GetComponent<PetExSkillItem>().skillID));

        screen.buttons[1].SendMessage("OnClick");
        bag.Confirm();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_ADD_PET_EX_SKILL") != null, 100));
        LPCValue sent = bag.server.Last("CMD_ADD_PET_EX_SKILL");
        Assert.Equal("exbook-3", sent.AsMapping["item_ob"].AsString);
        // With the second button chosen, the command's arg2 is 29.
        Assert.Equal(29, sent.AsMapping["arg2"].AsInt);
        // The screen goes once the command is sent. Five steps are allowed for it.
        Assert.True(Program.RunUntil(() => screen == null, 5));
    }

    // an inheritance book (ios_skill_book) is refused for the player and for a pet that knows its skill as well already
    [Fact]
    public void AnInheritanceBookIsRefusedForThePlayerAndForAPetKnowingItsSkill()
    {
        bag.server.Push("msg_object_updated", LPCRestoreString.RestoreFromString(
            "([\"rid\":\"apibook-1\",\"dbase\":([\"class_id\":54507,\"pos\":\"1-0-0\",\"amount\":1,\"ios_skill_book\":1,\"skill_id\":20141,\"skill_level\":2,\"domain_address\":\"" + ME.GetRid() + "\",]),])"));
        bag.GivePet("apipet-1", 6001, 193, "\"name\":\"pet\",\"skills\":([20141:3,]),");
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(1).Count == 1 && ME.user.baggage.GetPageCarry(2).Count == 1, 100));
        BaggageContainerUI ui = bag.OpenBag();
        Assert.Equal(L.BaggageContainerUI_7, bag.Use(ui, "apibook-1", ME.GetRid()));
        // The pet knows 20141 at level 3 and the book is level 2, so the book is refused.
        Assert.Equal(string.Format(L.BaggageContainerUI_48, "pet", "C", "血之契约"), bag.Use(ui, "apibook-1", "apipet-1"));
        Program.RunUntil(() => false, 3);
        Assert.Null(bag.server.Last("CMD_APPLY"));
    }

    // an inheritance book whose skill's attribute is the pet's style (monster 6001, style 1: BaggageItem_1) is applied for its
    // growth points; one of another attribute is refused for a pet not orange
    [Fact]
    public void AnInheritanceBookOfThePetsAttributeIsAppliedAndAnotherRefused()
    {
        foreach (string[] book in new[] { new[] { "fitbook", "20141", "1-0-0" }, new[] { "otherbook", "20142", "1-0-1" } })
            bag.server.Push("msg_object_updated", LPCRestoreString.RestoreFromString("([\"rid\":\"" + book[0] + "\",\"dbase\":([\"class_id\":54507,\"pos\":\""
                + book[2] + "\",\"amount\":1,\"ios_skill_book\":1,\"skill_id\":" + book[1] + ",\"skill_level\":1,\"domain_address\":\"" + ME.GetRid() + "\",]),])"));
        bag.GivePet("bookpet", 6001, 193, "\"name\":\"pet\",\"growth_point\":999,");
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(1).Count == 2 && ME.user.baggage.GetPageCarry(2).Count == 1, 100));
        BaggageContainerUI ui = bag.OpenBag();
        // Skill 20142's attribute is not the pet's style, and colour 193 is not orange.
        Assert.Equal(string.Format(L.BaggageContainerUI_11, "pet", L.BaggageItem_2), bag.Use(ui, "otherbook", "bookpet"));
        Assert.Equal(string.Empty, bag.Use(ui, "fitbook", "bookpet"));
        bag.Confirm();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_APPLY") != null, 100));
        // Only the fitting book was applied; the refused one sent no CMD_APPLY.
        Assert.Single(bag.server.Received, c => c.Key == "CMD_APPLY");
    }

    // a book of skill 26 in the bag, the pet with those fields on the pet page, the bag open with the pet chosen
    BaggageContainerUI OpenWithBookAndPet(string book, string petFields)
    {
        bag.server.Push("msg_object_updated", LPCRestoreString.RestoreFromString(
            "([\"rid\":\"" + book + "\",\"dbase\":([\"class_id\":54508,\"pos\":\"1-0-0\",\"amount\":1,\"ios_ex_skill_book\":1,\"ex_skill_id\":26,\"domain_address\":\"" + ME.GetRid() + "\",]),])"));
        Pet(petFields);
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(1).Count == 1 && ME.user.baggage.GetPageCarry(2).Count == 1, 100));
        BaggageContainerUI ui = bag.OpenBag();
        // The pet is chosen on the bar so that Use, BaggageUI.player and the screen all act on it.
        PlayerSelector.singleton.SelectRid("expet-2");
        return ui;
    }

    void Pet(string fields)
    {
        // Colour 195 here, where the white-pet tests use 193. The extra-skill book needs this pet
        // to be accepted.
        bag.GivePet("expet-2", 6001, 195, "\"name\":\"pet\"," + fields);
    }
}
