using System;
using System.Linq;
using Logic;
using Logic.LPC;
using UnityEngine;
using Xunit;

// The pet screens (PetStore and its screens: sacrifice, growth, evaluation, summon) of a logged-in user whose pets
// (class 6001, recruit row 11 of ios_pet) the server stand-in pushes
public class PetTests : IDisposable
{
    readonly BagTests bag = new BagTests();

    public void Dispose()
    {
        // This state is static and would otherwise carry over into the next test. needHint is set
        // back to true so the offer's hint dialog shows again.
        PetSacrificeM.favourableInfo = null; // (the offer's state, as a new process has it)
        PetSacrificeM.needHint = true;
        PetEvaluationM.favourableInfo = null;
        bag.Dispose();
    }

    /// <summary>
    /// Puts a pet of class 6001 at the given index of page 2, owned by the current user.
    /// </summary>
    void GivePet(string rid, int index, int level)
    {
        bag.server.Push("msg_object_updated", LPCRestoreString.RestoreFromString(string.Format(
            "([\"rid\":\"{0}\",\"dbase\":([\"class_id\":6001,\"pos\":\"2-0-{1}\",\"level\":{2},\"color\":193,\"domain_address\":\"{3}\",]),])",
            rid, index, level, ME.GetRid())));
    }

    // as InstancePanel2.MoorOpen opens the pet store screens
    T Open<T>(string path) where T : PetStore
    {
        // Opened as the menu does it. The wait ends only when the screen of type T is current and
        // its first slot holds a pet.
        FullScreenUICtr.Open(path, prefab => GameObjectLoader.InstantiateLayer(prefab, FullScreenHardPoint.instance.transform));
        Assert.True(Program.RunUntil(() => PetStore.singleton is T && PetStore.singleton.pets[0].rid != string.Empty, 100));
        // The condition is always false, so this only lets two more steps run before the caller
        // clicks.
        Program.RunUntil(() => false, 2);
        return (T)PetStore.singleton;
    }

    static string Message() { return MessageM.dialog.GetComponent<MessageDialog>().contentOb.text; }

    [Fact]
    public void TheSacrificeFetchesTheRecruitablePetsAndShowsTheCostOfThePetThatGrows()
    {
        GivePet("pet-1", 0, 10);
        GivePet("pet-2", 1, 10);
        // The screen lists page 2 when it opens, so both pets must have arrived first.
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(2).Count == 2, 100));
        PetSacrificeUI ui = Open<PetSacrificeUI>("prefabs/PetStore/PetSacrificeUI");
        Assert.Equal(11, bag.server.Last("CMD_FETCH_PET_DATA").AsMapping["id"].AsInt);
        // Two pets fit on one page.
        Assert.Equal("1/1", ui.pageLabel.text);

        // the recruitable pets need the pet that grows first
        ui.recruitedBtn.SendMessage("OnClick");
        // Recruitable pets are refused until a growing pet has been dropped on the geter.
        Assert.Equal(L.PetSacrificeUI_22, Message());

        ui.geter.SendMessage("OnDrop", ui.pets[0].gameObject);
        Assert.Equal("pet-1", ui.geter.petRid);
        // daily_upgrade_pet is unset here, so the price shows the free label.
        Assert.Equal("[ffc75a]" + L.ScrollInfoPanel_1, ui.cost.price.text);  // the first of the day is free

        // the server's answer to a sacrifice: the pet that grew is shown again
        bag.server.Push("msg_object_updated", LPCRestoreString.RestoreFromString("([\"rid\":\"pet-1\",\"dbase\":([\"level\":11,]),])"));
        // The level update comes before msg_upgrade_pet, so the redrawn geter shows level 11.
        bag.server.Push("msg_upgrade_pet", LPCValueFactory.CreateMapping());
        Assert.True(Program.RunUntil(() => ui.geter.levelLabel.text == "11", 100));
    }

    // from the new summon screen's sacrifice button: the second pet given previews the growth (a white pet gives 1, and 1
    // more for each quality the growing pet is not above it in: not its strength); with too few gems for a later
    // sacrifice a recharge is offered, then it is sent
    [Fact]
    public void TheSacrificeFromTheSummonScreenPreviewsTheGrowthAndIsSentOnceTheGemsAreThere()
    {
        bag.server.Push("msg_object_updated", LPCRestoreString.RestoreFromString(
            "([\"rid\":\"main-pet\",\"dbase\":([\"class_id\":6001,\"pos\":\"2-0-0\",\"level\":10,\"color\":193,\"str\":20,\"growth_addon\":([\"str\":20,]),\"domain_address\":\"" + ME.GetRid() + "\",]),])"));
        bag.server.Push("msg_object_updated", LPCRestoreString.RestoreFromString(
            "([\"rid\":\"given-pet\",\"dbase\":([\"class_id\":6001,\"pos\":\"2-0-1\",\"level\":10,\"color\":193,\"str\":30,\"domain_address\":\"" + ME.GetRid() + "\",]),])"));
        // daily_upgrade_pet 1 means the free sacrifice of the day is used, and 0 gems forces the
        // recharge path.
        bag.SetUser("([\"daily_upgrade_pet\":1,\"gem\":0,])");
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(2).Count == 2 && ME.user.Query<int>("daily_upgrade_pet") == 1, 100));
        // Only mode 1 opens EvocationNew. The finally block puts it back so the other tests get
        // the old screen.
        OptionM.evocationMode = 1;
        try
        {
            UIManager.InitEvocation();
            Assert.True(Program.RunUntil(() => PetStore.singleton is EvocationNew, 100));
            Program.RunUntil(() => false, 3);
            PetStore.singleton.pets[0].SendMessage("OnClick");
            // The summon screen's sacrifice icon switches the current PetStore to PetSacrificeUI.
            Assert.True(bag.Press(PetStore.singleton.GetComponentInChildren<ScrollInfoPanel>(), "sacrificeIcon"));
        }
        finally
        {
            OptionM.evocationMode = 0;
        }
        // The wait covers the second slot as well, since both pets are needed.
        Assert.True(Program.RunUntil(() => PetStore.singleton is PetSacrificeUI && PetStore.singleton.pets[1].rid != string.Empty, 100));
        PetSacrificeUI ui = (PetSacrificeUI)PetStore.singleton;
        ScrollInfoPanel info = ui.GetComponentInChildren<ScrollInfoPanel>();
        Program.RunUntil(() => false, 2);
        // The pets are picked by rid, not by slot index.
        ui.geter.SendMessage("OnDrop", ui.pets.First(p => p.rid == "main-pet").gameObject);
        ui.giver.SendMessage("OnDrop", ui.pets.First(p => p.rid == "given-pet").gameObject);
        // The worked growth is 1 for a white pet, plus 1 each for vit, int and dex, where neither
        // pet has a value, which makes +4. Strength adds nothing.
        Assert.Equal("+4", ui.geter.growLabel.text);
        // With both a geter and a giver chosen, the sacrifice button is active.
        Assert.False(GrayCtr.IsGray(info.GetButton(1)));

        info.GetButton(1).SendMessage("OnClick");
        // With 0 gems the recharge menu opens and no CMD_UPGRADE_PET is sent. HideMenu closes that
        // menu before the next click.
        Assert.Equal(L.MenuFactory_1, ME.dbase.Query("current_menu/parsed/tip").AsString);
        MenuFactory.HideMenu();
        Assert.Null(bag.server.Last("CMD_UPGRADE_PET"));
        bag.SetUser("([\"gem\":" + COST.PET_SACRIFICE_COST_2_TO_5 + ",])");
        Assert.True(Program.RunUntil(() => ME.user.QueryGem() == COST.PET_SACRIFICE_COST_2_TO_5, 100));
        info.GetButton(1).SendMessage("OnClick");
        // A gem sacrifice is sent only after the confirmation.
        bag.Confirm();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_UPGRADE_PET") != null, 100));
        Assert.Equal("main-pet", bag.server.Last("CMD_UPGRADE_PET").AsMapping["pet_rid"].AsString);
        Assert.Equal("given-pet", bag.server.Last("CMD_UPGRADE_PET").AsMapping["pet_rid1"].AsString);
    }

    // the recruitable pets' gold page holds the gold pet (ios_pet row 13, level 10: COST's 3000 gold souls), recruited into
    // the growing pet for its gold souls
    [Fact]
    public void TheGoldRecruitablePetIsRecruitedIntoThePetThatGrowsForGoldSouls()
    {
        GivePet("gold-geter", 0, 10);
        // gsp is exactly the gold cost, and the large gem count keeps gems from blocking the
        // refresh.
        bag.SetUser("([\"gsp\":" + COST.GetGoldPetRecruitCost(10) + ",\"gem\":100000,])");
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(2).Count == 1 && ME.user.Query<int>("gsp") > 0, 100));
        PetSacrificeUI ui = Open<PetSacrificeUI>("prefabs/PetStore/PetSacrificeUI");
        ui.geter.SendMessage("OnDrop", ui.pets[0].gameObject);
        ui.recruitedBtn.SendMessage("OnClick");
        // Any fetch of row 13 counts, whatever was sent after it.
        Assert.True(Program.RunUntil(() => bag.server.Received.Any(c => c.Key == "CMD_FETCH_PET_DATA" && c.Value.AsMapping["id"].AsInt == 13), 100));
        bag.server.Push("msg_recruit_pet_info", LPCRestoreString.RestoreFromString(
            "([\"id\":13,\"pet_info\":([\"str\":40,\"vit\":41,\"int\":42,\"dex\":43,\"rtimes\":0,\"lineage\":([]),\"skills\":([]),]),])"));
        // Nothing marks the info as applied, so five steps are let run.
        Program.RunUntil(() => false, 5);
        ui.goldBtn.SendMessage("OnClick");
        // The gold page turns slot 0 into a PetSacrificeStoreItem for row 13.
        Assert.Equal(13, ((PetSacrificeStoreItem)ui.pets[0]).petID);
        // its name in its colour (the gold pet's LPC colour as NGUI's)
        Assert.Equal(NGUIColor.YELLOW + "金狼", ((PetSacrificeStoreItem)ui.pets[0]).nameLabel.text);
        ui.pets[0].SendMessage("OnClick");
        Assert.Equal(13, ui.giver.pet.ID);
        // chosen, it keeps its gold name
        Assert.Equal(NGUIColor.YELLOW + "金狼", ui.giver.nameLabel.text);
        ScrollInfoPanel info = ui.GetComponentInChildren<ScrollInfoPanel>();
        // its roll's strength only 2 above the pet's base (ios_pet's str 38): rolling it again is offered
        Assert.True(bag.Press(info, ui.refreshIcon.name));
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_INIT_PET") != null, 100));
        Assert.Equal(13, bag.server.Last("CMD_INIT_PET").AsMapping["id"].AsInt);
        info.GetButton(1).SendMessage("OnClick");
        bag.Confirm();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_RECRUIT_AND_UPGRADE_PET") != null, 100));
        // Recruiting into the growing pet is one command, carrying the growing pet's rid and the
        // row's id.
        Assert.Equal("gold-geter", bag.server.Last("CMD_RECRUIT_AND_UPGRADE_PET").AsMapping["pet_rid"].AsString);
        Assert.Equal(13, bag.server.Last("CMD_RECRUIT_AND_UPGRADE_PET").AsMapping["id"].AsInt);
    }

    // after the day's free one a sacrifice costs COST.PET_SACRIFICE_COST_2_TO_5, unless the server's special offer prices it
    [Fact]
    public void ALaterSacrificeCostsGemsAndTheServersSpecialOfferPricesItWithAHint()
    {
        GivePet("pet-5", 0, 10);
        bag.SetUser("([\"daily_upgrade_pet\":1,])");
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(2).Count == 1 && ME.user.Query<int>("daily_upgrade_pet") == 1, 100));
        PetSacrificeUI ui = Open<PetSacrificeUI>("prefabs/PetStore/PetSacrificeUI");
        ui.geter.SendMessage("OnDrop", ui.pets[0].gameObject);
        // With the free sacrifice used, the price is COST.PET_SACRIFICE_COST_2_TO_5 and no offer
        // hint is shown.
        Assert.Equal("[ffc75a]" + COST.PET_SACRIFICE_COST_2_TO_5, ui.cost.price.text);
        Assert.False(ui.favourableHint.activeSelf);

        // The dialog is cleared so that the wait below can only end on the offer's hint dialog.
        MessageM.dialog = null;
        bag.server.Push("msg_notify_server_condition", LPCRestoreString.RestoreFromString(
            "([\"type\":\"upgrade_pet\",\"extra_data\":([\"special_offers_info\":([\"type\":1,\"cost\":7,]),]),])"));
        Assert.True(Program.RunUntil(() => ui.cost.price.text == "[ffc75a]7", 100));
        Assert.True(ui.favourableHint.activeSelf);
        Assert.True(Program.RunUntil(() => MessageM.dialog != null, 50));
        Assert.Equal(PetSacrificeM.GetHintContent(), Message());
    }

    [Fact]
    public void TheOracleIsVisitedOnceADayAndGivenGiftsForGems()
    {
        GivePet("oracle-pet", 0, 10);
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(2).Count == 1, 100));
        PetEvaluation ui = Open<PetEvaluation>("prefabs/PetStore/PetEvaluation");
        // Clicks go to the buttons' "bg" children.
        GameObject see = ui.seeBtn.transform.Find("bg").gameObject, gift = ui.giftBtn.transform.Find("bg").gameObject;
        see.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_VISIT_ORACLE") != null, 100));

        // visited today: refused
        bag.SetUser("([\"visit_time\":1,])");
        Assert.True(Program.RunUntil(() => GrayCtr.IsGray(ui.seeBtn), 100));
        see.SendMessage("OnClick");
        Assert.Equal(L.PetEvaluation_4, Message());

        // a gift costs gems: too few ask for a recharge
        gift.SendMessage("OnClick");
        // Without gems a MenuFactory dialog opens and no CMD_GIFT_ORACLE is sent.
        Assert.True(Program.RunUntil(() => MenuFactory.dialog != null, 50));
        Assert.Null(bag.server.Last("CMD_GIFT_ORACLE"));
        // GetPetGiftCost(1) is the price of the first gift, and exactly that is enough.
        bag.SetUser("([\"gem\":" + COST.GetPetGiftCost(1) + ",])");
        Assert.True(Program.RunUntil(() => ME.user.QueryGem() == COST.GetPetGiftCost(1), 100));
        gift.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_GIFT_ORACLE") != null, 100));
        // Giving a gift does not send another visit.
        Assert.Equal(1, bag.server.Received.Count(c => c.Key == "CMD_VISIT_ORACLE"));

        // the day's last gift given, as the server counts them: refused
        bag.SetUser("([\"gift_oracle_info\":([\"times\":" + PetM.maxDailyGiftTimes + ",]),])");
        Assert.True(Program.RunUntil(() => GrayCtr.IsGray(ui.giftBtn), 100));
        // The earlier message is cleared so that Message() reads this click's dialog.
        MessageM.Clear();
        MessageM.Update();
        gift.SendMessage("OnClick");
        Assert.Equal(L.PetEvaluation_3, Message());
        // The refused click adds no gift command, so only the earlier one remains.
        Assert.Single(bag.server.Received, c => c.Key == "CMD_GIFT_ORACLE");
    }

    [Fact]
    public void TheSummonScreenSummonsWhiteSoulsFreeOnceADayThenForMoneyAndBlueSoulsForAVip()
    {
        // as the NPC menu opens it: the old screen asks the server for its summons; its return closes it, the black mask with it
        UIManager.InitEvocation();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_REQUEST_EVOCATION_INFO") != null && Evocation.instance != null, 100));
        Evocation.instance.returnBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => Evocation.instance == null, 100));
        // Closing the old screen must also hide the Mask under FullScreenHardPoint.
        Assert.False(FullScreenHardPoint.instance.transform.Find("Mask").gameObject.activeSelf);

        // the new screen: no message in any file sets its mode (as msg_notify_gapp sets gappMode), so the test does
        OptionM.evocationMode = 1;
        try
        {
            UIManager.InitEvocation();
            Assert.True(Program.RunUntil(() => PetStore.singleton is EvocationNew, 100));
            EvocationNew ui = (EvocationNew)PetStore.singleton;
            Program.RunUntil(() => false, 2);
            ui.btnWSP.SendMessage("OnClick");
            Assert.Equal(L.Evocation_New_01, UnityEngine.Object.FindObjectOfType<OptionDialog>().lblTitle.text);
            // btn1 asks for a single summon, sent as batch 0. btn2 asks for ten, sent as batch 1.
            UnityEngine.Object.FindObjectOfType<OptionDialog>().btn1.SendMessage("OnClick");
            Assert.True(Program.RunUntil(() => bag.server.Last("CMD_DO_EVOCATION_NEW") != null, 100));
            Assert.Equal("sp", bag.server.Last("CMD_DO_EVOCATION_NEW").AsMapping["evo_type"].AsString);
            Assert.Equal(0, bag.server.Last("CMD_DO_EVOCATION_NEW").AsMapping["batch"].AsInt);

            // the server's result is shown
            bag.server.Push("msg_evocation_info_new", LPCRestoreString.RestoreFromString(
                "([\"attrib\":\"sp\",\"fast_mode\":0,\"evocation_info\":({([\"type\":\"sp\",\"amount\":10,]),}),])"));
            // The server's result is shown in AnimationRewardDialog.
            Assert.True(Program.RunUntil(() => AnimationRewardDialog.instance != null && AnimationRewardDialog.instance.lbCenter.text == L.AnimationRewardDialog_3, 100));

            // the free one of the day used: without the money it is refused
            bag.SetUser("([\"daily_sp\":1,])");
            Assert.True(Program.RunUntil(() => ME.user.Query<int>("daily_sp") == 1, 100));
            ui.btnWSP.SendMessage("OnClick");
            UnityEngine.Object.FindObjectOfType<OptionDialog>().btn1.SendMessage("OnClick");
            Program.RunUntil(() => false, 3);
            // After three more steps there is still one summon command, so the paid one was
            // refused.
            Assert.Equal(1, bag.server.Received.Count(c => c.Key == "CMD_DO_EVOCATION_NEW"));

            // blue souls want VIP: grey while he is none, made VIP1 the user summons them
            Assert.True(GrayCtr.IsGray(ui.btnBSP.gameObject));
            // sum_score 100 makes the user VIP1, which ungreys the blue button.
            bag.SetUser("([\"charge_vip\":([\"sum_score\":100,]),])");
            Assert.True(Program.RunUntil(() => !GrayCtr.IsGray(ui.btnBSP.gameObject), 100));
            ui.btnBSP.SendMessage("OnClick");
            UnityEngine.Object.FindObjectOfType<OptionDialog>().btn1.SendMessage("OnClick");
            Assert.True(Program.RunUntil(() => bag.server.Last("CMD_DO_EVOCATION_NEW").AsMapping["evo_type"].AsString == "bsp", 100));

            // the free blue one used (bsp_free ahead): one more wants its gems, a gem short offers the recharge; ten with theirs
            bag.SetUser("([\"bsp_free\":" + (Communicate.ServerTime + 1830) + ",\"gem\":" + (COST.NEW_VER_BLUE_SOUL_1 - 1) + ",])");
            Assert.True(Program.RunUntil(() => ME.user.QueryGem() == COST.NEW_VER_BLUE_SOUL_1 - 1, 100));
            // its countdown runs to bsp_free, where the free one is back: half an hour, not 72 more
            Assert.StartsWith("[8e8e8e]" + string.Format(App.dynamicFont ? L.Evocation_New_19 : L.Evocation_New_191, 0, 30, string.Empty), ui.lblBGDesc.text);
            ui.btnBSP.SendMessage("OnClick");
            UnityEngine.Object.FindObjectOfType<OptionDialog>().btn1.SendMessage("OnClick");
            Assert.Equal(L.MenuFactory_1, ME.dbase.Query("current_menu/parsed/tip").AsString);
            MenuFactory.HideMenu();
            bag.SetUser("([\"gem\":" + COST.NEW_VER_BLUE_SOUL_10 + ",])");
            Assert.True(Program.RunUntil(() => ME.user.QueryGem() == COST.NEW_VER_BLUE_SOUL_10, 100));
            ui.btnBSP.SendMessage("OnClick");
            UnityEngine.Object.FindObjectOfType<OptionDialog>().btn2.SendMessage("OnClick");
            // Three commands in all: the white one, the single blue one, and this batch of ten.
            Assert.True(Program.RunUntil(() => bag.server.Received.Count(c => c.Key == "CMD_DO_EVOCATION_NEW") == 3, 100));
            Assert.Equal("bsp", bag.server.Last("CMD_DO_EVOCATION_NEW").AsMapping["evo_type"].AsString);
            Assert.Equal(1, bag.server.Last("CMD_DO_EVOCATION_NEW").AsMapping["batch"].AsInt);

            // a full pet page (one place must stay free) is refused
            bag.SetUser("([\"money\":" + 10000000 + ",])");
            for (int i = 0; i < 4; i++)
                GivePet("summoned-" + i, i, 1);
            // The wait covers both the four pets on page 2 and the money.
            Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(2).Count == 4 && ME.user.QueryAttrib("money") > 0, 100));
            ui.btnWSP.SendMessage("OnClick");
            UnityEngine.Object.FindObjectOfType<OptionDialog>().btn2.SendMessage("OnClick");
            Assert.Equal(L.Evocation_New_00, Message());
            Program.RunUntil(() => false, 3);
            // The count stays at 3, so the refused summon sent nothing.
            Assert.Equal(3, bag.server.Received.Count(c => c.Key == "CMD_DO_EVOCATION_NEW"));
        }
        finally
        {
            OptionM.evocationMode = 0;
        }
    }

    // the new summon screen opens whole: past the newbie steps its help shows the first time
    [Fact]
    public void TheNewSummonScreenOpensWithItsHelpTheFirstTime()
    {
        // Twenty steps let the login flow settle, and any help dialog it opened is removed.
        Program.RunUntil(() => false, 20);
        if (HelpDialogUI.instance != null)
            UnityEngine.Object.Destroy(HelpDialogUI.instance.gameObject);
        int shown = HelpDialogUIM.firstFlag;
        // firstFlag is zeroed so the help counts as never shown. It is restored in finally.
        HelpDialogUIM.firstFlag = 0;
        OptionM.evocationMode = 1;
        try
        {
            // Step 2000 is past the newbie steps, after which the help can show.
            bag.SetStep(2000);
            UIManager.InitEvocation();
            Assert.True(Program.RunUntil(() => HelpDialogUI.instance != null && HelpDialogUI.instance.trans.GetComponentsInChildren<UILabel>().Any(l => l.text == "EvocationNew"), 100));
            HelpDialogUI.instance.okBtn.SendMessage("OnClick");
        }
        finally
        {
            OptionM.evocationMode = 0;
            HelpDialogUIM.firstFlag = shown;
        }
    }

    [Fact]
    public void TheGrowthScreenListsThePetsByPageAndSublimesTheChosenOne()
    {
        // Page 2 gets room for 20, so all nine pets fit.
        bag.SetUser("([\"container_size\":([\"0\":16,\"1\":40,\"2\":20,\"143\":20,]),])");
        // The demon city's step 3 decides how many growths the sublime shows.
        bag.Push("msg_task_log_update", "([\"devil@" + ME.GetRid() + "\":([\"step\":3,]),])"); // the demon city's third step reached
        for (int i = 0; i < 9; i++)
            GivePet("grow-" + i, i, 10 + i);
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(2).Count == 9, 100));
        // as DemonCity's sublime opens it
        ResourceCtr.DownLoad("prefabs/PetStore/PetGrowth", prefab => GameObjectLoader.InstantiateLayer(prefab as GameObject, GameObject.Find("新界面").transform));
        Assert.True(Program.RunUntil(() => PetStore.singleton is PetGrowthUI && PetStore.singleton.pets[0].rid != string.Empty, 100));
        PetGrowthUI ui = (PetGrowthUI)PetStore.singleton;
        // Eight per page: nine pets make two pages, and the second holds only grow-8.
        Assert.Equal("1/2", ui.pageLabel.text);
        Assert.Equal(8, ui.pets.Count(p => p.gameObject.activeSelf));

        ui.pageUp.SendMessage("OnClick");
        Assert.Equal("2/2", ui.pageLabel.text);
        Assert.Equal("grow-8", ui.pets[0].rid);
        Assert.Equal("18", ui.pets[0].levelLabel.text);
        Assert.False(ui.pets[1].gameObject.activeSelf);

        // the chosen pet is sublimed, by one growth for each demon city step up to the one reached; once sublimed, the button greys
        ui.pets[0].SendMessage("OnClick");
        // 3 is the demon city step reached and 1 is the step's growth, as written on the button.
        Assert.Equal(string.Format(L.PetGrowth_10, 3) + "\n" + string.Format(L.PetGrowth_11, 1), ui.btnLabel2.text);
        ui.growthCBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_PET_SUBLIME") != null, 100));
        Assert.Equal("grow-8", bag.server.Last("CMD_PET_SUBLIME").AsMapping["selected_rid"].AsString);
        bag.SetUser("([\"sublimed\":1,])");
        Assert.True(Program.RunUntil(() => GrayCtr.IsGray(ui.growthBtn), 100));

        // a pet gone (msg_property_vanished): the list closes up into one page
        bag.Push("msg_property_vanished", "([\"rid\":\"grow-3\",])");
        // With grow-3 gone, eight pets fill one page and grow-8 moves up to index 7.
        Assert.True(Program.RunUntil(() => ui.pageLabel.text == "1/1", 100));
        Assert.DoesNotContain(ui.pets, p => p.rid == "grow-3");
        Assert.Equal("grow-8", ui.pets[7].rid);
        UnityEngine.Object.Destroy(ui.gameObject);
    }

    // the next rank's requirements (pet_evaluate row 2: a best quality of 30, a worst of 20, skills of 2 levels) beside the
    // pet's, its qualities with what its equipment and skills add (improvement)
    [Fact]
    public void TheNextRanksRequirementsAreShownBesideThePetsQualitiesWithTheirImprovement()
    {
        bag.server.Push("msg_object_updated", LPCRestoreString.RestoreFromString("([\"rid\":\"ranked-pet\",\"dbase\":([\"class_id\":6001,\"pos\":\"2-0-0\","
            + "\"level\":10,\"evaluate_level\":1,\"str\":28,\"int\":21,\"dex\":22,\"vit\":23,\"improvement\":([\"str\":4,]),\"domain_address\":\"" + ME.GetRid() + "\",]),])"));
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(2).Count == 1, 100));
        PetEvaluation ui = Open<PetEvaluation>("prefabs/PetStore/PetEvaluation");
        ui.pets[0].SendMessage("OnClick");
        // Best quality is str 28 plus an improvement of 4, which is 32 against 30. The worst is
        // int 21 against 20. Skills are 0 against 2. The two that are met share one colour and the
        // unmet one gets "[df624d]".
        Assert.Equal(string.Format(L.PetEvaluation_6, 30, 32, "[ffc75a]") + string.Format(L.PetEvaluation_7, 20, 21, "[ffc75a]")
            + string.Format(L.PetEvaluation_8, 2, 0, "[df624d]"), ui.requestDesc.text);
    }

    [Fact]
    public void APetIsEvaluatedForOracleFriendshipAndItsNewRankShown()
    {
        bag.SetUser("([\"oracle_friendly\":0,])");
        bag.server.Push("msg_object_updated", LPCRestoreString.RestoreFromString(
            "([\"rid\":\"eval-pet\",\"dbase\":([\"class_id\":6001,\"pos\":\"2-0-0\",\"level\":10,\"evaluate_level\":1,\"domain_address\":\"" + ME.GetRid() + "\",]),])"));
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(2).Count == 1, 100));
        PetEvaluation ui = Open<PetEvaluation>("prefabs/PetStore/PetEvaluation");
        ScrollInfoPanel info = ui.GetComponentInChildren<ScrollInfoPanel>();
        ui.pets[0].SendMessage("OnClick");
        // The pet's current rank, 1, is shown, and the button costs the friendship for rank 2.
        Assert.Contains(string.Format(L.CALC_PET_EVALUATION_DESC_5, 1), info.scrollText.GetComponentInChildren<UILabel>().text);
        Assert.Equal(COST.GetPetEvaluationCost(2).ToString(), info.GetButton(1).GetComponentInChildren<UILabel>().text);

        // too little friendship with the oracle
        info.GetButton(1).SendMessage("OnClick");
        // With 0 oracle_friendly the evaluation is refused. Exactly the cost in friendship is then
        // enough.
        Assert.Equal(L.PetEvaluationM_10, Message());
        bag.SetUser("([\"oracle_friendly\":" + COST.GetPetEvaluationCost(2) + ",])");
        Assert.True(Program.RunUntil(() => ME.user.Query<int>("oracle_friendly") == COST.GetPetEvaluationCost(2), 100));
        info.GetButton(1).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_PET_EVALUATE") != null, 100));
        Assert.Equal("eval-pet", bag.server.Last("CMD_PET_EVALUATE").AsMapping["pet_rid"].AsString);

        bag.server.Push("msg_object_updated", LPCRestoreString.RestoreFromString("([\"rid\":\"eval-pet\",\"dbase\":([\"evaluate_level\":2,]),])"));
        // An evaluate_level update alone redraws the rank text.
        Assert.True(Program.RunUntil(() => info.scrollText.GetComponentInChildren<UILabel>().text.Contains(string.Format(L.CALC_PET_EVALUATION_DESC_5, 2)), 100));
    }

    // during the server's timed offer the friendship missing is paid in gems, four a point, after asking
    [Fact]
    public void DuringTheOfferMissingFriendshipIsBoughtForFourGemsAPoint()
    {
        int now = Communicate.ServerTime;
        bag.server.Push("msg_notify_server_condition", LPCRestoreString.RestoreFromString("([\"type\":\"pet_evaluate\",\"extra_data\":([\"special_offers_info\":"
            + "([\"type\":2,\"start_time\":" + (now - 10) + ",\"end_time\":" + (now + 3600) + ",]),]),])"));
        // With 0 friendship, the whole cost of rank 2 is missing. For example, a cost of 25 points
        // needs 100 gems.
        int gems = COST.GetPetEvaluationCost(2) * 4;
        bag.SetUser("([\"oracle_friendly\":0,\"gem\":" + (gems - 1) + ",])");
        bag.server.Push("msg_object_updated", LPCRestoreString.RestoreFromString(
            "([\"rid\":\"offer-pet\",\"dbase\":([\"class_id\":6001,\"pos\":\"2-0-0\",\"level\":10,\"evaluate_level\":1,\"domain_address\":\"" + ME.GetRid() + "\",]),])"));
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(2).Count == 1 && PetEvaluationM.FavourableEnable(), 100));
        PetEvaluation ui = Open<PetEvaluation>("prefabs/PetStore/PetEvaluation");
        ScrollInfoPanel info = ui.GetComponentInChildren<ScrollInfoPanel>();
        ui.pets[0].SendMessage("OnClick");

        // Every evaluation in the offer goes through a confirmation.
        Action ask = () =>
        {
            info.GetButton(1).SendMessage("OnClick");
            bag.Confirm();
        };
        // a gem short: a recharge is offered
        ask();
        Assert.True(Program.RunUntil(() => ME.dbase.Query("current_menu/parsed/tip").AsString == L.MenuFactory_1, 100));
        MenuFactory.HideMenu();
        // One gem short brings the recharge tip, and nothing is sent.
        Assert.Null(bag.server.Last("CMD_PET_EVALUATE"));

        bag.SetUser("([\"gem\":" + gems + ",])");
        Assert.True(Program.RunUntil(() => ME.user.QueryGem() == gems, 100));
        ask();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_PET_EVALUATE") != null, 100));
        Assert.Equal("offer-pet", bag.server.Last("CMD_PET_EVALUATE").AsMapping["pet_rid"].AsString);
    }
}
