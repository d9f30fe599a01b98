/*
 * Drives the recruit screen through the BagTests fixture, whose server records each command the
 * client sends and pushes messages to it. Each step follows the same order: the test sets user
 * fields or pushes a server message, waits with Program.RunUntil until the screen shows the
 * change, then presses a button and checks either the message shown or the command recorded. The
 * first test covers the white pet: recruiting, the slot mark after an object update, and a refresh
 * paid in gems. The second switches to the essence page and shows that only blue souls pay for the
 * blue pet.
 */
using System;
using System.Linq;
using Logic;
using Logic.LPC;
using UnityEngine;
using Xunit;

// The recruit screen (RecruitedPetUI) of a logged-in user: the recruitable white pet of ios_pet row 11 (class 6001,
// level 10: 1000 white souls), its data as the server would give it
public class PetRecruitTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new instance of the class for each fact, so each test gets its own fixture
    /// and Dispose releases it afterwards.
    /// </summary>
    readonly BagTests bag = new BagTests();

    public void Dispose() { bag.Dispose(); }

    /// <summary>
    /// Reads the label inside the info panel's scroll text, where the cost line of the selected pet
    /// appears.
    /// </summary>
    static string Info() { return RecruitedPetUI.infoPanel.scrollText.GetComponentInChildren<UILabel>().text; }

    static string Message() { return MessageM.dialog.GetComponent<MessageDialog>().contentOb.text; }

    [Fact]
    public void TheRecruitScreenListsThePetsRecruitsOneForEnoughSoulsAndRefreshesItForGems()
    {
        // as the NPC menu's "recruit" opens it
        UIManager.InitPetRecruit();
        // Program.RunUntil serves two purposes here: with a real condition it waits and returns
        // whether the condition came true within the limit, and with a condition that never holds
        // it just lets a few steps pass.
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_FETCH_PET_DATA") != null, 100));
        // The first fetch names row 11, the white pet this page shows.
        Assert.Equal(11, bag.server.Last("CMD_FETCH_PET_DATA").AsMapping["id"].AsInt);
        RecruitedPetSlots slots = UnityEngine.Object.FindObjectOfType<RecruitedPetSlots>();
        // Only one slot is active, because this page holds a single pet.
        Assert.Equal(1, slots.myChildren.Count(s => s.gameObject.activeSelf));

        // Until this info arrives the slot's pet stays invalid. The message gives row 11 its
        // stats, zero rtimes, and an empty lineage and skill list.
        bag.server.Push("msg_recruit_pet_info", LPCRestoreString.RestoreFromString(
            "([\"id\":11,\"pet_info\":([\"str\":20,\"vit\":21,\"int\":22,\"dex\":23,\"rtimes\":0,\"lineage\":([]),\"skills\":([]),]),])"));
        Assert.True(Program.RunUntil(() => !RecruitedPetSlots.curSlot.Pet.isInvalid, 100));
        // The cost line is formatted with a colour tag, the 1000 souls and the white-soul name.
        Assert.Contains(string.Format(L.RecruitedPet_32, "[df624d]", 1000, L.RecruitedPet_19), Info());
        GameObject recruit = RecruitedPetUI.instance.recruitedBtn;
        Assert.True(recruit.activeSelf);

        // too few white souls
        recruit.SendMessage("OnClick");
        // The refusal appears without waiting, and no recruit command goes out.
        Assert.Equal(L.RecruitedPet_46, Message());
        Assert.Null(bag.server.Last("CMD_RECRUIT_PET"));

        // 1000 souls is exactly the cost. The test waits for the whiteSP label to show the value
        // in its colour before pressing recruit again.
        bag.SetUser("([\"sp\":1000,])");
        Assert.True(Program.RunUntil(() => RecruitedPetUI.instance.whiteSP.text == "[b6ff83]1000", 100));
        recruit.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_RECRUIT_PET") != null, 100));
        Assert.Equal(11, bag.server.Last("CMD_RECRUIT_PET").AsMapping["id"].AsInt);

        // the recruited pet comes to the pet page: its slot is marked
        bag.server.Push("msg_object_updated", LPCRestoreString.RestoreFromString(
            "([\"rid\":\"recruited-1\",\"dbase\":([\"class_id\":6001,\"pos\":\"2-0-0\",\"level\":10,\"domain_address\":\"" + ME.GetRid() + "\",]),])"));
        // The pushed object is a class 6001 pet at 2-0-0, owned by ME. Only its arrival turns on
        // the slot's recruited marker.
        Assert.True(Program.RunUntil(() => RecruitedPetSlots.curSlot.recruited.activeSelf, 100));

        // its qualities are refreshed for gems: too few ask for a recharge
        RecruitedPetUI.instance.refreshBtn.SendMessage("OnClick");
        // With no gems, the refresh writes the recharge prompt MenuFactory_1 into the current menu
        // tip and sends no CMD_INIT_PET.
        Assert.Equal(L.MenuFactory_1, ME.dbase.Query("current_menu/parsed/tip").AsString);
        Assert.Null(bag.server.Last("CMD_INIT_PET"));
        // The gems are set to exactly the level-10 refresh cost, which is just enough for the
        // second press to send CMD_INIT_PET for row 11.
        bag.SetUser("([\"gem\":" + COST.GetWhitePetRefreshCost(10) + ",])");
        Assert.True(Program.RunUntil(() => ME.user.QueryGem() == COST.GetWhitePetRefreshCost(10), 100));
        RecruitedPetUI.instance.refreshBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_INIT_PET") != null, 100));
        Assert.Equal(11, bag.server.Last("CMD_INIT_PET").AsMapping["id"].AsInt);
    }

    // the essence page holds the blue pet (ios_pet row 12, level 10: COST's 1000 blue souls), recruited for blue souls
    [Fact]
    public void TheEssencePageRecruitsTheBluePetForBlueSouls()
    {
        UIManager.InitPetRecruit();
        Assert.True(Program.RunUntil(() => RecruitedPetUI.instance != null && bag.server.Last("CMD_FETCH_PET_DATA") != null, 100));
        // Two extra steps let the screen settle before the essence button is pressed.
        Program.RunUntil(() => false, 2);
        RecruitedPetUI.instance.EcsBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_FETCH_PET_DATA").AsMapping["id"].AsInt == 12, 100));
        bag.server.Push("msg_recruit_pet_info", LPCRestoreString.RestoreFromString(
            "([\"id\":12,\"pet_info\":([\"str\":30,\"vit\":31,\"int\":32,\"dex\":33,\"rtimes\":0,\"lineage\":([]),\"skills\":([]),]),])"));
        // The slot can still hold pet 11 for a while, so the wait checks both the ID and validity.
        Assert.True(Program.RunUntil(() => RecruitedPetSlots.curSlot.Pet.ID == 12 && !RecruitedPetSlots.curSlot.Pet.isInvalid, 100));
        Assert.Contains(string.Format(L.RecruitedPet_32, "[df624d]", COST.GetBluePetRecruitCost(10), L.RecruitedPet_20), Info());

        // white souls do not pay for it
        bag.SetUser("([\"sp\":5000,])");
        // 5000 white souls still bring the "too few" message, because the blue pet is paid only in
        // bsp.
        Assert.True(Program.RunUntil(() => ME.user.Query<int>("sp") == 5000, 100));
        RecruitedPetUI.instance.recruitedBtn.SendMessage("OnClick");
        Assert.Equal(L.RecruitedPet_46, Message());
        bag.SetUser("([\"bsp\":" + COST.GetBluePetRecruitCost(10) + ",])");
        // bsp is set to exactly the blue cost, which is enough to send CMD_RECRUIT_PET for row 12.
        Assert.True(Program.RunUntil(() => ME.user.Query<int>("bsp") == COST.GetBluePetRecruitCost(10), 100));
        RecruitedPetUI.instance.recruitedBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_RECRUIT_PET") != null, 100));
        Assert.Equal(12, bag.server.Last("CMD_RECRUIT_PET").AsMapping["id"].AsInt);
    }
}
