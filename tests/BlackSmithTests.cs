/*
 * Drives the blacksmith, enchant-material, devil blood and devil equipment screens through button
 * clicks, then checks what reaches the bag helper's server object, which records each command sent
 * (Received, Last) and delivers messages to the client (Push). Each test builds user and object
 * state from LPC text through SetUser or msg_object_updated and waits with Program.RunUntil until
 * the client has taken it in. It then sends OnClick to buttons and asserts on the commands, labels
 * and dialogs that follow. OpenBlackSmith gives a sword and opens its blacksmith from the bag, and
 * Dispose closes any blacksmith left open before the bag helper's own teardown. A refusal is shown
 * by running a few steps with a condition that is never true and then finding no new command.
 */
using System;
using System.Linq;
using Logic;
using Logic.LPC;
using UnityEngine;
using Xunit;

// The blacksmith of an equipment, opened from the bag's remould button, and the devil equipment and lineage screens
public class BlackSmithTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own bag helper, with its own
    /// server record and user setup.
    /// </summary>
    readonly BagTests bag = new BagTests();

    public void Dispose()
    {
        // the blacksmith's return button
        if (BlackSmithUI.singleton != null)
        {
            // Button 0 of the info panel is the blacksmith's return button, used the same way in
            // the help test; clicking it here closes a screen a test left open.
            BlackSmithUI.singleton.infoPanel.GetButton(0).SendMessage("OnClick");
            // The wait lets the close finish before bag.Dispose runs its own teardown.
            Program.RunUntil(() => BlackSmithUI.singleton == null, 100);
        }
        bag.Dispose();
    }

    void User(string dbase)
    {
        // Passes an LPC mapping text to the bag helper; callers call it again with one key to
        // change a single attribute, such as totem, gem or devil_metal, between steps.
        bag.SetUser(dbase);
    }

    void Update(string rid, string dbase)
    {
        // The dbase text is spliced into the message as it stands, so it must itself be a complete
        // LPC mapping literal such as "([\"color\":193,])". A malformed one breaks the
        // RestoreFromString parse.
        bag.server.Push("msg_object_updated", LPCRestoreString.RestoreFromString("([\"rid\":\"" + rid + "\",\"dbase\":" + dbase + ",])"));
    }

    int Count(string cmd)
    {
        // Counts every received command with this key, so a test can check that a refused action
        // added nothing after an earlier send.
        return bag.server.Received.Count(kv => kv.Key == cmd);
    }

    /// <summary>
    /// Reads the text of the label in the shared message dialog, where refusals and warnings are
    /// shown.
    /// </summary>
    static string Message() { return MessageM.dialog.GetComponent<MessageDialog>().contentOb.text; }

    // a sword with the weapon's totem at 20, its blacksmith opened from the bag
    BlackSmithUI OpenBlackSmith(string sword, string materials)
    {
        // The first call sets the totem for position 0-0-0 to 20; the enchant tests depend on that
        // level.
        User("([\"totem\":([\"0-0-0\":20,]),])");
        // The second call gives the materials. Tests that need none pass "([])".
        User(materials);
        bag.Give(sword, 2001, GameUtil.MakePos(1, 0), 1);
        // Waits for both the item on bag page 1 and the totem level, so that neither the bag nor
        // the blacksmith opens on stale state.
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(1).Count == 1 && PropertyDescM.GetTotemLevelByEquip("0-0-0") == 20, 100));
        BaggageContainerUI ui = bag.OpenBag();
        // Clicking the item in the bag shows its info panel, which holds the btRemould button
        // pressed next.
        ui.items.First(i => i.rid == sword).SendMessage("OnClick");
        Assert.True(bag.Press(BaggageUI.instance.info, "btRemould"));
        // The blacksmith must be open for this exact rid, with its enchant page built, before
        // tests read EnchantUI or EquipEnchantUI.
        Assert.True(Program.RunUntil(() => BlackSmithUI.singleton != null && BlackSmithUI.singleton.rid == sword && EnchantUI.singleton != null, 100));
        // The condition is never true, so this runs exactly three steps and lets the screen finish
        // laying out; its false result is ignored.
        Program.RunUntil(() => false, 3);
        return BlackSmithUI.singleton;
    }

    // past the newbie steps a function's help (its function_illustration rows) shows the first time it opens, and the server is told
    [Fact]
    public void PastTheNewbieStepsTheBlacksmithsAndItsMaterialsHelpShowsTheFirstTimeOnly()
    {
        // (the helps shown, as a new process has them: none, and no help dialog left from an earlier test's screens)
        Program.RunUntil(() => false, 20);
        // A help dialog left over from an earlier test would satisfy the wait below with the wrong
        // label, so it is destroyed first.
        if (HelpDialogUI.instance != null)
            UnityEngine.Object.Destroy(HelpDialogUI.instance.gameObject);
        // firstFlag is static and holds the bits of helps already shown. It is saved here and set
        // to 0 so this test starts as a fresh process would, then restored in finally.
        int shown = HelpDialogUIM.firstFlag;
        HelpDialogUIM.firstFlag = 0;
        try
        {
            // Step 2000 puts the user past the newbie steps, which this test needs before the help
            // will show.
            bag.SetStep(2000);
            OpenBlackSmith("sword-help", "([])");
            Assert.True(Program.RunUntil(() => HelpDialogUI.instance != null && HelpDialogUI.instance.trans.GetComponentsInChildren<UILabel>().Any(l => l.text == "BlackSmithUI"), 100));
            // The blacksmith's help bit is 1 << 8, which is 256; it is what the client reports in
            // first_flag after the first opening.
            Assert.Equal(1 << 8, bag.server.Last("CMD_MENU_FIRST_CLICK").AsMapping["first_flag"].AsInt);
            HelpDialogUI.instance.okBtn.SendMessage("OnClick");
            Assert.True(Program.RunUntil(() => HelpDialogUI.instance == null, 100));

            BlackSmithUI.singleton.infoPanel.GetButton(0).SendMessage("OnClick");
            Assert.True(Program.RunUntil(() => BlackSmithUI.singleton == null, 100));
            // The bag screen is set active again by hand so that its item can be clicked and the
            // blacksmith opened a second time.
            BaggageUI.instance.gameObject.SetActive(true);
            BaggageContainerUI.instance.items.First(i => i.rid == "sword-help").SendMessage("OnClick");
            Assert.True(bag.Press(BaggageUI.instance.info, "btRemould"));
            Assert.True(Program.RunUntil(() => BlackSmithUI.singleton != null, 100));
            Program.RunUntil(() => false, 20);
            // Only the first opening is reported: one CMD_MENU_FIRST_CLICK in all, and no help
            // dialog after twenty steps.
            Assert.Single(bag.server.Received, c => c.Key == "CMD_MENU_FIRST_CLICK");
            Assert.True(HelpDialogUI.instance == null);

            // the enchant materials, from its buy button, show theirs the first time
            BlackSmithUI.singleton.buyBtn.SendMessage("OnClick");
            Assert.True(Program.RunUntil(() => HelpDialogUI.instance != null && HelpDialogUI.instance.trans.GetComponentsInChildren<UILabel>().Any(l => l.text == "EnchantMatUI"), 100));
            HelpDialogUI.instance.okBtn.SendMessage("OnClick");
        }
        finally
        {
            // Runs even if an assertion fails, so later tests do not see bit 256 already set.
            HelpDialogUIM.firstFlag = shown;
        }
    }

    [Fact]
    public void EnchantingTakesEnoughMaterialAndTheSlotFollowsTheServer()
    {
        // Material 1 (fire) starts at 12 and material 2 (ice) at 3. Enchanting below needs 10, and
        // smelting takes 10 at a time.
        BlackSmithUI smith = OpenBlackSmith("sword-enchant", "([\"blacksmith_enchant\":([1:12,2:3,]),])");
        // a fresh screen marks its first tab and the equipment only, not the materials, slots or gem; a material clicked, that one
        Assert.Equal(new[] { smith.menuBtns[0] }, BagTests.Marked(smith.menuOb, "SelectOb"));
        Assert.Equal(new[] { EquipEnchantUI.singleton.equipItem }, BagTests.Marked(EquipEnchantUI.singleton.gameObject, "SelectOb"));
        // The template row stays hidden. Only its clones in items are real materials, which is why
        // the lookups skip entries without an EnchantItem.
        Assert.False(EnchantUI.singleton.Item.activeInHierarchy); // the row the page clones into its grid is not shown itself
        EnchantItem fire = EnchantUI.singleton.items.Select(i => i.GetComponent<EnchantItem>()).First(i => i != null && i.propId == 1);
        fire.SendMessage("OnClick");
        Assert.Equal(new[] { fire.gameObject }, BagTests.Marked(EquipEnchantUI.singleton.gameObject, "SelectOb"));
        // Button 1 is the action button. With material 1 chosen it sends enchant with this sword's
        // rid and enchant_id 1.
        smith.infoPanel.GetButton(1).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_BLACK_SMITH_ACTION") != null, 100));
        LPCValue cmd = bag.server.Last("CMD_BLACK_SMITH_ACTION");
        Assert.Equal("enchant", cmd.AsMapping["action"].AsString);
        Assert.Equal("sword-enchant", cmd.AsMapping["para"].AsMapping["equipment_rid"].AsString);
        Assert.Equal(1, cmd.AsMapping["para"].AsMapping["enchant_id"].AsInt);

        // An enchant_cost of ({ ({1,}) }) is one slot holding enchantment 1; the wait below shows
        // the first slot picked it up from the server.
        Update("sword-enchant", "([\"enchant_cost\":({({1,}),}),])");
        EquipEnchantItem slot = EquipEnchantUI.singleton.propItems[0].GetComponent<EquipEnchantItem>();
        Assert.True(Program.RunUntil(() => slot.propId == 1, 100));

        // 3 of the 10 the sword's level needs: refused
        EnchantItem ice = EnchantUI.singleton.items.Select(i => i.GetComponent<EnchantItem>()).First(i => i != null && i.propId == 2);
        ice.SendMessage("OnClick");
        smith.infoPanel.GetButton(1).SendMessage("OnClick");
        Program.RunUntil(() => false, 5);
        // The count is still the single enchant sent above, so the press with ice's 3 of 10 sent
        // nothing.
        Assert.Equal(1, Count("CMD_BLACK_SMITH_ACTION"));

        // ten of a material smelt into one of the next colour: 3 are too few, 10 of the 12 are smelted
        smith.infoPanel.GetButton(2).SendMessage("OnClick");
        // With ice (3) still chosen, the smelt button gives BlackSmith_9 formatted with the 10
        // needed and no dialog.
        Assert.Equal(string.Format(L.BlackSmith_9, 10), Message());
        fire.SendMessage("OnClick");
        // With fire (12) chosen, smelting opens a BuyInputDialog instead of sending; the count is
        // still 1 until its confirm is clicked.
        smith.infoPanel.GetButton(2).SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        Assert.Equal(1, Count("CMD_BLACK_SMITH_ACTION"));
        UnityEngine.Object.FindObjectOfType<BuyInputDialog>().confirmBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => Count("CMD_BLACK_SMITH_ACTION") == 2, 100));
        cmd = bag.server.Last("CMD_BLACK_SMITH_ACTION");
        Assert.Equal("smelt_material", cmd.AsMapping["action"].AsString);
        Assert.Equal(1, cmd.AsMapping["para"].AsMapping["enchant_id"].AsInt);
        // cost_num is 10: from 12 held, one lot of ten is smelted and 2 are left over.
        Assert.Equal(10, cmd.AsMapping["para"].AsMapping["cost_num"].AsInt);
    }

    // the buy button opens the enchant materials in the blacksmith's place: the user's materials, the day's free gambles,
    // and buying one for money is sent; its return brings the blacksmith back
    [Fact]
    public void TheBuyButtonOpensTheEnchantMaterialsWhereBuyingIsSent()
    {
        BlackSmithUI smith = OpenBlackSmith("sword-buy", "([\"blacksmith_enchant\":([1:12,]),])");
        smith.buyBtn.SendMessage("OnClick");
        // The materials page replaces the blacksmith, which stays in the scene only inactive, so
        // the same smith object is checked again after returning.
        Assert.True(Program.RunUntil(() => EnchantMatUI.singleton != null && !smith.gameObject.activeInHierarchy, 100));
        EnchantMatUI mat = EnchantMatUI.singleton;
        // The label on material 1's row shows the 12 given by OpenBlackSmith's materials mapping.
        Assert.Equal("12", mat.grid.GetComponentsInChildren<EnchantMatItem>().First(i => i.propId == 1).GetComponentInChildren<UILabel>().text);
        Assert.Equal(string.Format(L.EnchantMatUI_24, 1), mat.vipLab.text); // gem_cost_config's enchant_gamble_free

        mat.btnMoney.SendMessage("OnClick");
        // Buying for money asks first through an OptionDialog; its btn1 confirms, and arg0 carries
        // material id 1.
        UnityEngine.Object.FindObjectOfType<OptionDialog>().btn1.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_BUY_ENCHANT_MATERIAL") != null, 100));
        Assert.Equal(1, bag.server.Last("CMD_BUY_ENCHANT_MATERIAL").AsMapping["arg0"].AsInt);

        // The materials page's return button destroys it and makes the blacksmith active again.
        mat.infoPanel.GetButton(0).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => EnchantMatUI.singleton == null && smith.gameObject.activeInHierarchy, 100));
    }

    // the materials' gamble dialog shows the free and gem gambles left and greys one with none left: the free one, once
    // used, is not sent again; a user below VIP has no gem gamble
    [Fact]
    public void TheGambleDialogShowsTheGamblesLeftAndGreysOneWithNoneLeft()
    {
        // An empty enchant_gamble_time mapping means no gambles used today, so the free gamble
        // reads 1 left.
        BlackSmithUI smith = OpenBlackSmith("sword-gamble", "([\"enchant_gamble_time\":([]),])");
        smith.buyBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => EnchantMatUI.singleton != null, 100));
        EnchantMatUI mat = EnchantMatUI.singleton;
        mat.btnVip.SendMessage("OnClick");
        OptionDialog dialog = UnityEngine.Object.FindObjectOfType<OptionDialog>();
        Assert.Equal(string.Format(L.EnchantMatUI_14, 1), dialog.lblTimes1.text);
        Assert.Equal(L.EnchantMatUI_21, dialog.lblTimes2.text);
        // With no VIP level the gem gamble has nothing left, so btn2 is greyed and its label reads
        // EnchantMatUI_21.
        Assert.True(GrayCtr.IsGray(dialog.btn2.gameObject));
        dialog.btn2.SendMessage("OnClick");
        // The greyed btn2 sends nothing and btn1 sends the free gamble; the count of 1 checked at
        // the end covers both clicks.
        dialog.btn1.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_ENCHANT_GAMBLE") != null, 100));
        Assert.Equal("free", bag.server.Last("CMD_ENCHANT_GAMBLE").AsMapping.Values.First().AsString);

        // Marks the free gamble as used, so GetFreeGambleTime drops to 0 and the dialog, opened
        // again, reads 0 left.
        User("([\"enchant_gamble_time\":([\"free\":1,]),])");
        Assert.True(Program.RunUntil(() => BlackSmithUIM.GetFreeGambleTime() == 0, 100));
        Program.RunUntil(() => false, 2);
        mat.btnVip.SendMessage("OnClick");
        dialog = UnityEngine.Object.FindObjectOfType<OptionDialog>();
        Assert.Equal(string.Format(L.EnchantMatUI_14, 0), dialog.lblTimes1.text);
        dialog.btn1.SendMessage("OnClick");
        Program.RunUntil(() => false, 3);
        // The second btn1 press, with no free gamble left, added no CMD_ENCHANT_GAMBLE.
        Assert.Equal(1, Count("CMD_ENCHANT_GAMBLE"));
        dialog.btnClose.SendMessage("OnClick");
        // The comparison uses Unity's null check, which reads a destroyed object as null, so it
        // passes once the dialog is closed.
        Assert.True(Program.RunUntil(() => dialog == null, 10));
    }

    // the weapon's totem at 20 holds two enchantments; at 30 a third may go on
    [Fact]
    public void AnEnchantmentPastWhatTheTotemLevelHoldsIsRefused()
    {
        BlackSmithUI smith = OpenBlackSmith("sword-full", "([\"blacksmith_enchant\":([1:12,]),])");
        // The server answers with three slots all holding enchantment 1; the wait for the third
        // slot makes sure the screen shows them before the press.
        Update("sword-full", "([\"enchant_cost\":({({1,}),({1,}),({1,}),}),])");
        Assert.True(Program.RunUntil(() => EquipEnchantUI.singleton.propItems[2].GetComponent<EquipEnchantItem>().propId == 1, 100));
        EnchantUI.singleton.items.Select(i => i.GetComponent<EnchantItem>()).First(i => i != null && i.propId == 1).SendMessage("OnClick");
        smith.infoPanel.GetButton(1).SendMessage("OnClick");
        // At totem 20 the press is refused with BlackSmith_33 followed by BlackSmith_34 formatted
        // with the weapon's part name, EquipM_1.
        Assert.Equal(L.BlackSmith_33 + string.Format(L.BlackSmith_34, L.EquipM_1), Message());
        Program.RunUntil(() => false, 3);
        // No blacksmith command at all has been recorded at this point.
        Assert.Null(bag.server.Last("CMD_BLACK_SMITH_ACTION"));

        // Raising only the totem, with the blacksmith still open and material 1 still chosen, is
        // enough for the same press to send enchant.
        User("([\"totem\":([\"0-0-0\":30,]),])");
        Assert.True(Program.RunUntil(() => PropertyDescM.GetTotemLevelByEquip("0-0-0") == 30, 100));
        smith.infoPanel.GetButton(1).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_BLACK_SMITH_ACTION") != null, 100));
        Assert.Equal("enchant", bag.server.Last("CMD_BLACK_SMITH_ACTION").AsMapping["action"].AsString);
    }

    // white equipment has no blacksmith
    [Fact]
    public void AWhiteSwordIsNotRemoulded()
    {
        User("([\"totem\":([\"0-0-0\":20,]),])");
        bag.Give("sword-white", 2001, GameUtil.MakePos(1, 0), 1);
        // Colour 193 is what this test gives to make the sword white, and the wait checks the
        // object holds it before the bag is opened.
        Update("sword-white", "([\"color\":193,])");
        Assert.True(Program.RunUntil(() => Rid.FindObjectByRid("sword-white") != null && Rid.FindObjectByRid("sword-white").Query<int>("color") == 193
            && PropertyDescM.GetTotemLevelByEquip("0-0-0") == 20, 100));
        bag.OpenBag().items.First(i => i.rid == "sword-white").SendMessage("OnClick");
        Assert.True(bag.Press(BaggageUI.instance.info, "btRemould"));
        // Remould on a white sword shows BaggageEquipContainer_6. After five steps no blacksmith
        // has opened.
        Assert.Equal(L.BaggageEquipContainer_6, Message());
        Program.RunUntil(() => false, 5);
        Assert.True(BlackSmithUI.singleton == null);
    }

    [Fact]
    public void AGemIsEnchasedWhereItFitsAndTakenOut()
    {
        // One each of enchase gem 1 (red) and gem 2 (blue).
        BlackSmithUI smith = OpenBlackSmith("sword-enchase", "([\"blacksmith_enchase\":([1:1,2:1,]),])");
        // menuBtns[1] is the enchase tab. The marks checked next move to it and to the enchase
        // page's equipment.
        smith.menuBtns[1].SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => EquipEnchaseUI.singleton != null && EnchaseUI.singleton != null, 100));
        Program.RunUntil(() => false, 3);
        Assert.Equal(new[] { smith.menuBtns[1] }, BagTests.Marked(smith.menuOb, "SelectOb"));
        Assert.Equal(new[] { EquipEnchaseUI.singleton.equipItem }, BagTests.Marked(EquipEnchaseUI.singleton.gameObject, "SelectOb"));
        Assert.False(EnchaseUI.singleton.Item.activeInHierarchy);

        // the blue gem fits only the head: refused on the sword
        EnchaseItem blue = EnchaseUI.singleton.GetComponentsInChildren<EnchaseItem>().First(i => i.propId == 2);
        blue.SendMessage("OnClick");
        // The blue gem is refused here; the count of 2 below, which holds only the decompose and
        // the enchase, shows that this press sent nothing.
        smith.infoPanel.GetButton(1).SendMessage("OnClick");
        EnchaseItem red = EnchaseUI.singleton.GetComponentsInChildren<EnchaseItem>().First(i => i.propId == 1);
        red.SendMessage("OnClick");
        // its decompose button asks first, then sends the gem's id
        Assert.True(bag.Press(smith.infoPanel, "decomposeTex"));
        bag.Confirm();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_BLACK_SMITH_ACTION") != null, 100));
        Assert.Equal("resolve_hierogram", bag.server.Last("CMD_BLACK_SMITH_ACTION").AsMapping["action"].AsString);
        Assert.Equal(1, bag.server.Last("CMD_BLACK_SMITH_ACTION").AsMapping["para"].AsMapping["enchase_id"].AsInt);
        // The red gem stays chosen after decomposing, so the action button now sends enchase with
        // gem 1 on this sword.
        smith.infoPanel.GetButton(1).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => Count("CMD_BLACK_SMITH_ACTION") == 2, 100));
        LPCValue cmd = bag.server.Last("CMD_BLACK_SMITH_ACTION");
        Assert.Equal("enchase", cmd.AsMapping["action"].AsString);
        Assert.Equal("sword-enchase", cmd.AsMapping["para"].AsMapping["equipment_rid"].AsString);
        Assert.Equal(1, cmd.AsMapping["para"].AsMapping["enchase_id"].AsInt);

        // the server sets it in; clicked, it is taken out
        Update("sword-enchase", "([\"enchase_cost\":({({1,}),}),])");
        // An enchase_cost of ({ ({1,}) }) sets gem 1 into the equipment; EquipEnchaseUI.propId is
        // read as a static here, not from the singleton.
        Assert.True(Program.RunUntil(() => EquipEnchaseUI.propId == 1, 100));
        // Choosing the set gem turns the same action button into taking it out, which sends
        // clear_enchase.
        EquipEnchaseUI.singleton.enchaseItem.SendMessage("OnClick");
        smith.infoPanel.GetButton(1).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_BLACK_SMITH_ACTION").AsMapping["action"].AsString == "clear_enchase", 100));
        Assert.Equal("sword-enchase", bag.server.Last("CMD_BLACK_SMITH_ACTION").AsMapping["para"].AsMapping["equipment_rid"].AsString);
    }

    // an enchantment's slot chosen, on the enchant page or on the enchase page, is cleared by its position
    [Fact]
    public void AChosenEnchantmentIsClearedByItsSlot()
    {
        BlackSmithUI smith = OpenBlackSmith("sword-clear", "([])");
        // The first slot is empty, ({}), and the second holds enchantment 2, so the slot awaited
        // and clicked is propItems[1].
        Update("sword-clear", "([\"enchant_cost\":({({}),({2,}),}),])");
        EquipEnchantItem slot = EquipEnchantUI.singleton.propItems[1].GetComponent<EquipEnchantItem>();
        Assert.True(Program.RunUntil(() => slot.propId == 2, 100));
        slot.SendMessage("OnClick");
        smith.infoPanel.GetButton(1).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_BLACK_SMITH_ACTION") != null, 100));
        LPCValue cmd = bag.server.Last("CMD_BLACK_SMITH_ACTION");
        Assert.Equal("clear_enchant", cmd.AsMapping["action"].AsString);
        Assert.Equal("sword-clear", cmd.AsMapping["para"].AsMapping["equipment_rid"].AsString);
        // pos_id is the slot's zero-based index: propItems[1] gives 1.
        Assert.Equal(1, cmd.AsMapping["para"].AsMapping["pos_id"].AsInt);

        smith.menuBtns[1].SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => EquipEnchaseUI.singleton != null && EquipEnchaseUI.singleton.gameObject.activeInHierarchy, 100));
        Program.RunUntil(() => false, 3);
        // The enchase page shows the same slots, and clicking its propItems[1] clears the same
        // position, pos_id 1 again.
        EquipEnchaseUI.singleton.propItems[1].SendMessage("OnClick");
        smith.infoPanel.GetButton(1).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => Count("CMD_BLACK_SMITH_ACTION") == 2, 100));
        Assert.Equal("clear_enchant", bag.server.Last("CMD_BLACK_SMITH_ACTION").AsMapping["action"].AsString);
        Assert.Equal(1, bag.server.Last("CMD_BLACK_SMITH_ACTION").AsMapping["para"].AsMapping["pos_id"].AsInt);
    }

    // six players to rob a chip of lineage 72 from, the first already robbed or not
    string Targets(int firstKilled)
    {
        // Builds six rows, one per target, as LPC array text.
        string list = "";
        for (int i = 0; i < 6; i++)
            list += string.Format("({{\"enemy-{0}\",\"enemy{0}\",30,1,\"\",1200,{1},72,2,0,}}),", i, i == 0 ? firstKilled : 0);
        // rob_count starts at 0; later steps Replace this exact text to set the day's robs used.
        return "([\"target_list\":({" + list + "}),\"rob_count\":0,])";
    }

    // the combine tab lists each devil blood with the chips held of those it needs (gem_cost_config's devil_blood_chip);
    // one chosen shows each chip's count and which slots it has
    [Fact]
    public void TheDevilBloodsCombinePanelListsItsChips()
    {
        // The six chip counts for lineage 72 include two that are not zero, matching the 2 awaited
        // here and the "2/6" label below.
        User("([\"lineage_chip\":([72:({1,0,2,0,0,0,}),]),])");
        Assert.True(Program.RunUntil(() => LineageChipM.GetLineageChipByID(72) == 2, 100));
        DailyTaskUI.GoToTarget(22);
        Assert.True(Program.RunUntil(() => DevilBlood.singleton != null, 100));
        DevilBlood.singleton.combineBtn.GetComponentInChildren<CButton>().SendMessage("OnClick");
        CombineLineage combine = DevilBlood.singleton.combinePanel.GetComponent<CombineLineage>();
        // The panel is built after the combine tab is clicked, so the label is waited for rather
        // than read at once.
        Assert.True(Program.RunUntil(() => combine.items[0].transform.Find("Label").GetComponent<UILabel>().text == "2/6", 100));
        // Only one devil blood row is active; the second row is hidden.
        Assert.False(combine.items[1].activeSelf);

        combine.items[0].SendMessage("OnClick");
        // Each chip shows its own count, in the order of the lineage_chip array.
        Assert.Equal(new[] { "1", "0", "2", "0", "0", "0" }, combine.chips.Select(c => c.transform.Find("Amount").GetComponent<UILabel>().text));
        Assert.StartsWith(string.Format(L.CombineLineage_1, "[ffc75a]", "恶魔之血"), DevilBlood.singleton.infoPanel.scrollText.GetComponentInChildren<UILabel>().text);
        Assert.True(GrayCtr.IsGray(DevilBlood.singleton.infoPanel.GetButton(1))); // two of six: no combining yet
    }

    [Fact]
    public void ALineageChipIsRobbedFromAPlayerAndTheTargetsRefreshForGems()
    {
        // The targets come by message; the wait checks all six rows were stored before the screen
        // opens.
        bag.server.Push("msg_update_rob_lineage_targets", LPCRestoreString.RestoreFromString(Targets(0)));
        Assert.True(Program.RunUntil(() => LineageChipM.GetRobTargetList() != null && LineageChipM.GetRobTargetList().AsArray.Count == 6, 100));
        DailyTaskUI.GoToTarget(22); // the daily task's go button: DevilBlood.Show has no caller
        Assert.True(Program.RunUntil(() => DevilBlood.singleton != null && DevilBlood.singleton.robPanel.activeInHierarchy, 100));
        Program.RunUntil(() => false, 3);
        RobLineage rob = DevilBlood.singleton.robPanel.GetComponent<RobLineage>();
        ScrollInfoPanel info = DevilBlood.singleton.infoPanel;
        // no target marked until one is clicked
        Assert.Empty(BagTests.Marked(rob.gameObject, "Clicked"));

        // Clicking a target marks it as Clicked, and button 2 robs the marked target by its rid.
        rob.items[0].SendMessage("OnClick");
        Assert.Equal(new[] { rob.items[0] }, BagTests.Marked(rob.gameObject, "Clicked"));
        info.GetButton(2).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_ROB_LINEAGE") != null, 100));
        Assert.Equal("enemy-0", bag.server.Last("CMD_ROB_LINEAGE").AsMapping["rid"].AsString);
        // Sending the rob does not itself mark the target. The Killed marker shows only once the
        // server's list flags row 0.
        Assert.False(rob.items[0].transform.Find("Killed").gameObject.activeSelf);
        bag.server.Push("msg_update_rob_lineage_targets", LPCRestoreString.RestoreFromString(Targets(1)));
        Assert.True(Program.RunUntil(() => rob.items[0].transform.Find("Killed").gameObject.activeSelf, 100));

        // the day's second rob costs COST's money, which the user lacks: the money exchange is offered
        bag.server.Push("msg_update_rob_lineage_targets", LPCRestoreString.RestoreFromString(Targets(1).Replace("\"rob_count\":0", "\"rob_count\":1")));
        Assert.True(Program.RunUntil(() => LineageChipM.GetRobCount() == 1, 100));
        rob.items[1].SendMessage("OnClick");
        info.GetButton(2).SendMessage("OnClick");
        // The refusal is read from the current menu's parsed tip in ME.dbase, and no second
        // CMD_ROB_LINEAGE was sent.
        Assert.Equal(L.RobLineage_10, ME.dbase.Query("current_menu/parsed/tip").AsString);
        Assert.Single(bag.server.Received, c => c.Key == "CMD_ROB_LINEAGE");

        // from the day's fourth rob on it costs gems: too few ask for a recharge
        bag.server.Push("msg_update_rob_lineage_targets", LPCRestoreString.RestoreFromString(Targets(1).Replace("\"rob_count\":0", "\"rob_count\":3")));
        Assert.True(Program.RunUntil(() => LineageChipM.GetRobCount() == 3, 100));
        rob.items[1].SendMessage("OnClick");
        info.GetButton(2).SendMessage("OnClick");
        // With rob_count at 3 the tip changes to MenuFactory_1, the recharge prompt, and still
        // only the first rob was sent.
        Assert.Equal(L.MenuFactory_1, ME.dbase.Query("current_menu/parsed/tip").AsString);
        Assert.Single(bag.server.Received, c => c.Key == "CMD_ROB_LINEAGE");

        // the day's five robs (below VIP 7) all used: the rob button is greyed
        bag.server.Push("msg_update_rob_lineage_targets", LPCRestoreString.RestoreFromString(Targets(1).Replace("\"rob_count\":0", "\"rob_count\":5")));
        Assert.True(Program.RunUntil(() => LineageChipM.GetRobCount() == 5, 100));
        rob.items[2].SendMessage("OnClick");
        // With all five robs used, the rob button is greyed as soon as a target is chosen.
        Assert.True(GrayCtr.IsGray(info.GetButton(2)));

        // refreshing the targets costs gems: too few ask for a recharge
        info.GetButton(1).SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        // The refresh asks for confirmation first. Confirming with no gems sends nothing.
        U3DUtil.FindChildDeep(MenuFactory.dialog, "confirmButton").SendMessage("OnClick");
        Program.RunUntil(() => false, 5);
        Assert.Null(bag.server.Last("CMD_REFRESH_ROB_LINEAGE_TARGETS"));
        // Exactly REFRESH_PLAYERS gems is enough: the same confirm now sends the refresh.
        User("([\"gem\":" + COST.REFRESH_PLAYERS + ",])");
        Assert.True(Program.RunUntil(() => ME.user.QueryGem() == COST.REFRESH_PLAYERS, 100));
        info.GetButton(1).SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        U3DUtil.FindChildDeep(MenuFactory.dialog, "confirmButton").SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_REFRESH_ROB_LINEAGE_TARGETS") != null, 100));
    }

    [Fact]
    public void ADevilEquipmentIsDegradedForGemsAfterAsking()
    {
        User("([\"level\":58,])");
        // The object is built in the user's bag at position 1-0-0, with devil_sub ({3,2,}) and a
        // metal_cost of 50, so there is something to degrade.
        bag.server.Push("msg_object_updated", LPCRestoreString.RestoreFromString("([\"rid\":\"devil-1\",\"dbase\":([\"class_id\":49301,\"pos\":\"1-0-0\",\"amount\":1,"
            + "\"devil_sub\":({3,2,}),\"sub_num\":2,\"max_level\":10,\"metal_cost\":50,\"domain_address\":\"" + ME.GetRid() + "\",]),])"));
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(1).Count == 1 && ME.user.QueryAttrib("level") == 58, 100));
        BaggageContainerUI ui = bag.OpenBag();
        ui.items.First(i => i.rid == "devil-1").SendMessage("OnClick");

        // too few gems: a recharge is asked for
        Assert.True(bag.Press(BaggageUI.instance.info, "btBookdown"));
        Program.RunUntil(() => false, 2);
        Assert.Null(bag.server.Last("CMD_DEGRADE_DEVIL_LEVEL"));

        User("([\"gem\":" + COST.DEGRADE_DEVIL_COST + ",])");
        Assert.True(Program.RunUntil(() => ME.user.QueryGem() == COST.DEGRADE_DEVIL_COST, 100));
        // With exactly DEGRADE_DEVIL_COST gems the press opens a confirm dialog instead of
        // sending; the null check shows nothing went before the confirm.
        Assert.True(bag.Press(BaggageUI.instance.info, "btBookdown"));
        Program.RunUntil(() => false, 2);
        Assert.Null(bag.server.Last("CMD_DEGRADE_DEVIL_LEVEL"));
        U3DUtil.FindChildDeep(MenuFactory.dialog, "confirmButton").SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_DEGRADE_DEVIL_LEVEL") != null, 100));
        Assert.Equal("devil-1", bag.server.Last("CMD_DEGRADE_DEVIL_LEVEL").AsMapping["rid"].AsString);

        // degraded by the server: nothing left to degrade
        Update("devil-1", "([\"devil_sub\":({1,1,}),\"metal_cost\":0,])");
        // After the server lowers devil_sub to ({1,1,}) with metal_cost 0, the test waits until
        // Press reports false for btBookdown.
        Assert.True(Program.RunUntil(() => !bag.Press(BaggageUI.instance.info, "btBookdown"), 100));
    }

    [Fact]
    public void ADevilPartIsUpgradedForDevilMetalButNotPastTheMainPart()
    {
        // devil_metal is set one below the level 1 to 5 price, so the first attempt on a low part
        // falls short by one.
        User("([\"level\":58,\"devil_metal\":" + (COST.UPGRADE_DEVIL_LEVEL_1_TO_5 - 1) + ",])");
        bag.server.Push("msg_object_updated", LPCRestoreString.RestoreFromString("([\"rid\":\"devil-2\",\"dbase\":([\"class_id\":49302,\"pos\":\"1-0-0\",\"amount\":1,"
            + "\"devil_sub\":({3,1,3,1,1,1,1,}),\"sub_num\":7,\"max_level\":10,\"domain_address\":\"" + ME.GetRid() + "\",]),])"));
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(1).Count == 1 && ME.user.QueryAttrib("level") == 58, 100));
        BaggageContainerUI ui = bag.OpenBag();
        ui.items.First(i => i.rid == "devil-2").SendMessage("OnClick");
        Assert.True(bag.Press(BaggageUI.instance.info, "btUpgrade"));
        Assert.True(Program.RunUntil(() => DevilEquip.singleton != null, 100));
        Program.RunUntil(() => false, 2);
        GameObject parts = U3DUtil.FindChild(DevilEquip.singleton.gameObject, "equip6");
        // Part6 is read from the equip6 layout and shows level 1.
        Assert.Equal(1, U3DUtil.FindChild(parts, "Part6").GetComponent<DevilEquipItem>().level); // six parts, each with its level
        Assert.Empty(BagTests.Marked(DevilEquip.singleton.gameObject, "Selected")); // none marked before one is clicked

        // a part as high as the main part is refused
        U3DUtil.FindChild(parts, "Part2").SendMessage("OnClick");
        DevilEquip.singleton.infoPanel.GetButton(1).SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        Assert.Null(bag.server.Last("CMD_UPGRADE_DEVIL_EQUIP"));

        // a lower part, its cost from COST's price table
        U3DUtil.FindChild(parts, "Part1").SendMessage("OnClick");
        Assert.Equal(new[] { U3DUtil.FindChild(parts, "Part1") }, BagTests.Marked(DevilEquip.singleton.gameObject, "Selected"));
        // The action button's label shows the chosen part's price,
        // COST.UPGRADE_DEVIL_LEVEL_1_TO_5.
        Assert.Equal(COST.UPGRADE_DEVIL_LEVEL_1_TO_5.ToString(), DevilEquip.singleton.infoPanel.GetButton(1).GetComponentInChildren<UILabel>().text);
        // one devil metal short: refused
        DevilEquip.singleton.infoPanel.GetButton(1).SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        Assert.Null(bag.server.Last("CMD_UPGRADE_DEVIL_EQUIP"));
        User("([\"devil_metal\":" + COST.UPGRADE_DEVIL_LEVEL_1_TO_5 + ",])");
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("devil_metal") == COST.UPGRADE_DEVIL_LEVEL_1_TO_5, 100));
        DevilEquip.singleton.infoPanel.GetButton(1).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_UPGRADE_DEVIL_EQUIP") != null, 100));
        Assert.Equal("devil-2", bag.server.Last("CMD_UPGRADE_DEVIL_EQUIP").AsMapping["rid"].AsString);
        // The command carries the rid and index 2 for the Part1 chosen above.
        Assert.Equal(2, bag.server.Last("CMD_UPGRADE_DEVIL_EQUIP").AsMapping["index"].AsInt);
    }
}
