using System;
using System.Linq;
using Logic;
using Logic.LPC;
using UnityEngine;
using Xunit;

// The skill panel, opened by the main city's skill button, for a fresh user (its basic skill)
public class SkillTests : IDisposable
{
    /// <summary>
    /// Each test gets its own BagTests, and xUnit disposes it after that test through Dispose.
    /// </summary>
    readonly BagTests bag = new BagTests();

    public void Dispose() { bag.Dispose(); }

    SkillPanelController OpenSkillPanel()
    {
        // the city's right menu's skill button opens it (once the city has started)
        Program.RunUntil(() => false, 2);
        GameObject.Find("/新界面/RightMenu/Panel/技能").SendMessage("OnClick");
        // A panel that exists but has no chosen skill (selectSkillId 0) is not ready yet, and
        // later asserts read that id.
        Assert.True(Program.RunUntil(() => SkillPanelController.singleton != null && SkillPanelController.singleton.selectSkillId != 0, 100));
        return SkillPanelController.singleton;
    }

    // a pet's skill page: finishing the moor DevilInstitute (the server's moor_cp) shows its evaluation icon, finishing
    // AncientLibrary lights the recommendation's skill book button, which opens the library, whose floors name their books
    [Fact]
    public void FinishedMoorsShowThePetsEvaluationAndLightTheSkillLibraryWithItsBooks()
    {
        bag.GivePet("moor-pet", 6001, 193, "");
        // Wait until the pet is the one thing carried on page 2, so the selector has an icon for
        // it.
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(2).Count == 1, 100));
        SkillPanelController panel = OpenSkillPanel();
        // Each call goes through the user's icon before the pet's, so the pet is chosen afresh and
        // its page is read with the current moor state.
        Func<PetSkillPanel> pet = () =>
        {
            PlayerSelector.singleton.playerIcons.First(i => i.rid == ME.GetRid()).SendMessage("OnClick");
            PlayerSelector.singleton.playerIcons.First(i => i.rid == "moor-pet").SendMessage("OnClick");
            PetSkillPanel page = null;
            Assert.True(Program.RunUntil(() => (page = UnityEngine.Object.FindObjectOfType<PetSkillPanel>()) != null, 100));
            Program.RunUntil(() => false, 2);
            page.recommendBtn.SendMessage("OnClick");
            return page;
        };
        // These are the state before any moor is done; the same checks flip once moor_cp arrives.
        Assert.False(pet().evaluate.gameObject.activeSelf);
        Assert.True(GrayCtr.IsGray(panel.infoPanel.GetButton(1)));

        // both moors' two instances done
        bag.SetUser("([\"moor_cp\":<22>,])");
        // Wait on AncientLibrary, since that is the moor that lights the book button checked next.
        Assert.True(Program.RunUntil(() => InstanceM.isFinishMoor("AncientLibrary"), 100));
        Assert.True(pet().evaluate.gameObject.activeSelf);
        Assert.False(GrayCtr.IsGray(panel.infoPanel.GetButton(1)));
        panel.infoPanel.GetButton(1).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => SkillBookUI.instance != null, 100));
        Program.RunUntil(() => false, 2);
        SkillBookUI.instance.skillExpandBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => SkillBookExpand.singleton != null && SkillBookFloorItem.selectedItem != null, 100));
        // The text must open with the first floor's line and then the names of that floor's books.
        Assert.StartsWith(string.Format(L.CALC_LIBRARY_LAYER_DESC_1, 1) + string.Format(L.CALC_LIBRARY_LAYER_DESC_2, "诅咒、咒语"),
            SkillBookExpand.singleton.infoPanel.scrollText.GetComponentInChildren<UILabel>().text);
    }

    [Fact]
    public void TheBasicSkillIsLearnedWithAPointAndDegradedOnceLearned()
    {
        SkillPanelController panel = OpenSkillPanel();
        // 20141 is the basic skill a fresh user's panel opens on; the Cyclops test expects 20144
        // for style 4.
        Assert.Equal(20141, panel.selectSkillId);
        // only the chosen skill type is marked, and no tactics slot before one is clicked
        Assert.Equal(new[] { panel.skillTypeSelector.baseBtn.gameObject }, BagTests.Marked(panel.skillTypeSelector.gameObject, "Select"));
        // No tactics slot is selected before one is clicked.
        Assert.DoesNotContain(panel.skillConfig.skillIcons, i => i.selectOb.activeSelf);
        ScrollInfoPanel info = panel.infoPanel;

        // no skill point: refused
        info.GetButton(1).SendMessage("OnClick");
        // Let the program run before asserting that nothing was sent, or the null check would
        // prove nothing.
        Program.RunUntil(() => false, 2);
        Assert.Null(bag.server.Last("CMD_SKILL_LEARN"));
        Assert.True(GrayCtr.IsGray(info.GetButton(2)));

        bag.SetUser("([\"skill_point\":1,])");
        // Wait for the point to arrive before clicking, or the click would still see zero points
        // and be refused.
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("skill_point") == 1, 100));
        info.GetButton(1).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_SKILL_LEARN") != null, 100));
        Assert.Equal(20141, bag.server.Last("CMD_SKILL_LEARN").AsMapping["skill_id"].AsInt);

        // the server's answer: learned, point spent; degrading is open now
        bag.SetUser("([\"skill_point\":0,\"skills\":([20141:1,]),])");
        // Degrading opens only once the server's answer shows the skill learned.
        Assert.True(Program.RunUntil(() => !GrayCtr.IsGray(info.GetButton(2)), 100));
        Assert.True(info.GetButton(1) != null); // the learn button stays, without its glow
        info.GetButton(2).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_SKILL_DEGRADE") != null, 100));
        Assert.Equal(20141, bag.server.Last("CMD_SKILL_DEGRADE").AsMapping["skill_id"].AsInt);

        // at its highest level, with a point left: no more learning
        bag.SetUser("([\"skill_point\":1,\"skills\":([20141:" + SkillM.GetSkillMaxLevel(20141) + ",]),])");
        // With a point but the level at SkillM.GetSkillMaxLevel, learning must grey out.
        Assert.True(Program.RunUntil(() => GrayCtr.IsGray(info.GetButton(1)), 100));
    }

    // the basic skill's description gives its effects by the skill's power, 100 at the first level and 10 more a level
    // (the Vampire's: 5 percent of it each), and from the fifth level its extra round
    [Fact]
    public void TheBasicSkillsDescriptionGrowsWithItsPower()
    {
        SkillPanelController panel = OpenSkillPanel();
        Func<string> text = () => panel.infoPanel.scrollText.GetComponentInChildren<UILabel>().text;
        // At level 1 the power is 100, and 5 percent of it is 5.0 for each of the three effects.
        Assert.Contains("5.0 5.0 5.0", text());
        bag.SetUser("([\"skills\":([20141:5,]),])");
        // At level 5 the power is 100 + 4 × 10 = 140, and 5 percent is 7.0; from this level the
        // extra round's text follows.
        Assert.True(Program.RunUntil(() => text().Contains(string.Format("7.0 7.0 7.0" + L.SCRIPT_2057_1, "7.0", "7.0", "7.0", 1)), 100));
    }

    // from level 15, past the newbie's skill steps, the physical and magic tabs show the style's skills at their places
    // (skill_pos), the first with its arrow to the next, and choose the first with the panel's buttons
    [Fact]
    public void ThePhysicalAndMagicTabsShowTheStylesSkillsAtTheirPlaces()
    {
        bag.SetUser("([\"level\":15,])");
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("level") == 15, 100));
        // SetStep(2001) takes the user past the newbie's skill steps, which would otherwise hold
        // the panel.
        bag.SetStep(2001);
        try
        {
            SkillPanelController panel = OpenSkillPanel();
            panel.skillTypeSelector.phyicalBtn.SendMessage("OnClick");
            SkillIcon[] icons = panel.phyicalPanel.skillIcons.GetComponentsInChildren<SkillIcon>();
            Assert.Equal(new[] { 21111, 21112 }, icons.Select(i => i.skillId));
            // Only the first icon has the arrow pointing down to the next skill.
            Assert.True(icons[0].transform.Find("down").gameObject.activeSelf);
            Assert.False(icons[1].transform.Find("down").gameObject.activeSelf);
            Assert.Equal(21111, panel.selectSkillId);
            Assert.True(panel.infoPanel.isExsitButton(1));
            panel.skillTypeSelector.magicBtn.SendMessage("OnClick");
            Assert.Equal(21121, panel.selectSkillId);
        }
        finally
        {
            // selectedType is static and outlives the panel, so it is reset here; otherwise later
            // tests would open on the magic tab rather than the basic skill.
            SkillTypeSelector.selectedType = default(SkillPanelType);
        }
    }

    // a Cyclops (style 4) has his own basic skill, named, and learns it
    [Fact]
    public void ACyclopsLearnsHisOwnBasicSkill()
    {
        bag.SetUser("([\"style\":4,\"skill_point\":1,])");
        // Wait for both attributes before opening, since the panel picks the basic skill and the
        // learn button's state when it opens.
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("style") == 4 && ME.user.QueryAttrib("skill_point") == 1, 100));
        SkillPanelController panel = OpenSkillPanel();
        Assert.Equal(20144, panel.selectSkillId);
        Assert.Equal("咆哮", panel.baseSkillPanel.transform.Find("Name").GetComponent<UILabel>().text);
        Assert.False(GrayCtr.IsGray(panel.infoPanel.GetButton(1)));
        panel.infoPanel.GetButton(1).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_SKILL_LEARN") != null, 100));
        Assert.Equal(20144, bag.server.Last("CMD_SKILL_LEARN").AsMapping["skill_id"].AsInt);
    }

    // a pet chosen in the selector: its skill on the first active slot, three passive slots open and the rest locked;
    // the skill's upgrade (its stone in item 52320) tells the growth points and sends its command
    [Fact]
    public void APetsSkillsAndPassiveSlotsAreShownAndItsSkillUpgraded()
    {
        bag.GivePet("skilled-pet", 6001, 193, "\"skills\":([20141:1,]),");
        // The pet must be in the selector before the panel opens, so its icon can be clicked.
        Assert.True(Program.RunUntil(() => PlayerSelector.singleton.playerIcons.Any(i => i.rid == "skilled-pet"), 100));
        SkillPanelController panel = OpenSkillPanel();
        PlayerSelector.singleton.playerIcons.First(i => i.rid == "skilled-pet").SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => panel.petSkillPanel.activeSkill[0].skillId == 20141, 100));
        PetSkillPanel pets = panel.petSkillPanel;
        // The skill sits on the first active slot, and 0 marks an empty slot.
        Assert.Equal(new[] { 20141, 0, 0 }, pets.activeSkill.Take(3).Select(s => s.skillId));
        // 0 marks an open passive slot and -1 a locked one: three open, then locked.
        Assert.Equal(new[] { 0, 0, 0, -1, -1 }, pets.passiveSkill.Take(5).Select(s => s.skillId));
        Assert.False(pets.passiveSkill[2].iconLock.activeSelf);
        Assert.True(pets.passiveSkill[3].iconLock.activeSelf);

        Assert.Equal(20141, panel.selectSkillId);
        panel.infoPanel.GetButton(1).SendMessage("OnClick");
        // The dialog's label must equal this text exactly: white, the level-1 colour, the skill's
        // name and its stone.
        string asked = string.Format(L.SkillPanelController_2, "[FFFFFF]", SkillM.GetSkillColor(1), SkillM.GetSkillName(20141), "技能石", 2);
        Assert.True(Program.RunUntil(() => UnityEngine.Object.FindObjectOfType<BoolDialog>() != null
            && UnityEngine.Object.FindObjectOfType<BoolDialog>().GetComponentsInChildren<UILabel>().Any(l => l.text == asked), 100));
        bag.Confirm();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_OPER_PET_SKILL") != null, 100));
        Assert.Equal("upgrade", bag.server.Last("CMD_OPER_PET_SKILL").AsMapping["arg0"].AsString);
        Assert.Equal(20141, bag.server.Last("CMD_OPER_PET_SKILL").AsMapping["select_skill_id"].AsInt);

        // at level 2 the next upgrade takes the second level's stone (item 52321)
        bag.server.Push("msg_object_updated", LPCRestoreString.RestoreFromString("([\"rid\":\"skilled-pet\",\"dbase\":([\"skills\":([20141:2,]),]),])"));
        Assert.True(Program.RunUntil(() => Rid.FindObjectByRid("skilled-pet").GetSkill(20141) == 2, 100));
        // Click the active skill again so the info panel reads the pet's new level 2.
        pets.activeSkill[0].SendMessage("OnClick");
        Assert.False(GrayCtr.IsGray(panel.infoPanel.GetButton(1)));
        panel.infoPanel.GetButton(1).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => UnityEngine.Object.FindObjectsOfType(typeof(BoolDialog)).Cast<BoolDialog>()
            .Any(d => d.GetComponentsInChildren<UILabel>().Any(l => l.text.Contains("技能石2"))), 100));
        // Dismiss the stone-2 question without sending a second upgrade.
        U3DUtil.FindChildDeep(UnityEngine.Object.FindObjectOfType<BoolDialog>().gameObject, "cancelButton").SendMessage("OnClick");

        // its refine (the refine stone, item 52330, is in the item table): the refine's warning, then the extract sent
        Assert.False(GrayCtr.IsGray(panel.infoPanel.GetButton(2)));
        panel.infoPanel.GetButton(2).SendMessage("OnClick");
        // Confirm the refine's warning; only then is the extract sent.
        bag.Confirm();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_OPER_PET_SKILL").AsMapping["arg0"].AsString == "extract", 100));

        // its recommended skills (no recommend row for it): its name and skills
        pets.recommendBtn.SendMessage("OnClick");
        Assert.StartsWith(string.Format(L.CALC_PET_SKILL_RECOMMEND_DESC_1, "白狼") + "\n血之契约", panel.infoPanel.scrollText.GetComponentInChildren<UILabel>().text);
        // selectRecommend is static; reset it so later tests' pet pages do not open on the
        // recommendation.
        PetSkillPanel.selectRecommend = false;
    }

    [Fact]
    public void ASkillDroppedOnATacticsSlotIsArrangedMovesBetweenSlotsAndIsDraggedOff()
    {
        SkillPanelController panel = OpenSkillPanel();
        Program.RunUntil(() => false, 2);
        SkillConfigIcon[] slots = panel.skillConfig.skillIcons.ToArray();
        // not learned yet: it does not move
        slots[0].SendMessage("OnDrop", panel.baseSkillPanel.baseSkill.gameObject);
        Program.RunUntil(() => false, 2);
        Assert.Null(bag.server.Last("CMD_CHANGE_SKILL_TACTICS"));

        bag.SetUser("([\"skills\":([20141:1,]),])");
        Assert.True(Program.RunUntil(() => ME.user.GetSkill(20141) == 1, 100));
        slots[0].SendMessage("OnDrop", panel.baseSkillPanel.baseSkill.gameObject);
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_CHANGE_SKILL_TACTICS") != null, 100));
        // The whole tactics array is sent, here holding just the one skill.
        Assert.Equal("({20141,})", LPCSaveString.SaveToString(bag.server.Last("CMD_CHANGE_SKILL_TACTICS").AsMapping["stac"]));

        // the server's answer fills the slot; moved onto the third slot, the first is emptied
        bag.SetUser("([\"stac\":({20141,}),])");
        // Wait for the slot itself to show the skill, since the move below reads slot 0's skillId.
        Assert.True(Program.RunUntil(() => ME.user.Query("stac") != null && slots[0].skillId == 20141, 100));
        slots[2].SendMessage("OnDrop", slots[0].gameObject);
        // A move sends all three slots: the first emptied and the third filled.
        Assert.True(Program.RunUntil(() => LPCSaveString.SaveToString(bag.server.Last("CMD_CHANGE_SKILL_TACTICS").AsMapping["stac"]) == "({0,0,20141,})", 100));
        Assert.Equal(0, slots[0].skillId);

        // dragged off the slots (NGUI's touch ends over another object): the slot is emptied
        UICamera.currentTouch = new UICamera.MouseOrTouch { current = panel.gameObject };
        slots[2].SendMessage("OnDragEnd");
        UICamera.currentTouch = null;
        Assert.True(Program.RunUntil(() => LPCSaveString.SaveToString(bag.server.Last("CMD_CHANGE_SKILL_TACTICS").AsMapping["stac"]) == "({0,0,0,})", 100));
        Assert.Equal(0, slots[2].skillId);
    }

    [Fact]
    public void ATalentTypeShowsItsTalentsWithTheirLevelsAndATalentItsDetail()
    {
        bag.SetUser("([\"talents\":([101:([\"level\":2,\"exp\":5,]),]),])");
        Assert.True(Program.RunUntil(() => TalentM.GetTalentLevel(101) == 2, 100));
        PetSkillPanel.OpenPanel("prefabs/Talent/TalentUI");
        Assert.True(Program.RunUntil(() => TalentUI.singleton != null, 100));
        Program.RunUntil(() => false, 2);
        TalentUI ui = TalentUI.singleton;
        // The type's progress shows 20% with the talent at level 2, and 30% at level 3 below.
        Assert.Equal("20%", ui.types[0].progress.text);
        // The third type is hidden and no type is selected before a click.
        Assert.False(ui.types[2].gameObject.activeSelf);
        Assert.DoesNotContain(ui.types, t => t.selectedOb.activeSelf);

        ui.types[0].SendMessage("OnClick");
        Assert.Equal(new[] { ui.types[0] }, ui.types.Where(t => t.selectedOb.activeSelf));
        Assert.DoesNotContain(ui.detail.talents, t => t.selectedOb.activeSelf);
        Assert.Equal("2", ui.detail.talents[0].levelLabel.text);
        // A talent not learned shows no level and is greyed.
        Assert.Equal(string.Empty, ui.detail.talents[1].levelLabel.text);
        Assert.True(GrayCtr.IsGray(ui.detail.talents[1].gameObject));
        // The type has two talents, so the third detail slot is hidden.
        Assert.False(ui.detail.talents[2].gameObject.activeSelf);

        ui.detail.talents[0].SendMessage("OnClick");
        Assert.Equal(new[] { ui.detail.talents[0] }, ui.detail.talents.Where(t => t.selectedOb.activeSelf));
        Assert.StartsWith("利爪 Lv.2/5", ui.infoPanel.scrollText.GetComponentInChildren<UILabel>().text);

        // a level won: the talent, its type and its detail follow
        bag.SetUser("([\"talents\":([101:([\"level\":3,\"exp\":0,]),]),])");
        // The level label, the type's progress and the open detail all follow a single server
        // update.
        Assert.True(Program.RunUntil(() => ui.detail.talents[0].levelLabel.text == "3", 100));
        Assert.Equal("30%", ui.types[0].progress.text);
        Assert.StartsWith("利爪 Lv.3/5", ui.infoPanel.scrollText.GetComponentInChildren<UILabel>().text);
    }

    // the talent screen opened from the skill panel hides its player selector; its return goes back to the skill panel with it
    [Fact]
    public void TheTalentScreensReturnGoesBackToTheSkillPanelWithItsSelector()
    {
        OpenSkillPanel();
        Assert.True(PlayerSelector.singleton.gameObject.activeSelf);
        // as a pet talent's button opens it
        PetSkillPanel.fromSkillPanelGoTo = true;
        PetSkillPanel.OpenPanel("prefabs/Talent/TalentUI");
        Assert.True(Program.RunUntil(() => TalentUI.singleton != null, 100));
        Program.RunUntil(() => false, 2);
        Assert.False(PlayerSelector.singleton.gameObject.activeSelf);

        Assert.True(bag.Press(TalentUI.singleton.infoPanel, "returnBtn"));
        // The return must close the talent screen and bring back both the skill panel and its
        // selector.
        Assert.True(Program.RunUntil(() => TalentUI.singleton == null && SkillPanelController.singleton != null && PlayerSelector.singleton.gameObject.activeSelf, 100));
    }

    // the beasts' two talents, the undead's one, and the beasts again: both of theirs are shown again
    [Fact]
    public void ATalentTypeChosenAgainAfterOneWithFewerTalentsShowsAllItsTalents()
    {
        PetSkillPanel.OpenPanel("prefabs/Talent/TalentUI");
        Assert.True(Program.RunUntil(() => TalentUI.singleton != null, 100));
        Program.RunUntil(() => false, 2);
        TalentUI ui = TalentUI.singleton;
        ui.types[0].SendMessage("OnClick");
        Assert.Equal(2, ui.detail.talents.Count(t => t.gameObject.activeSelf));
        ui.types[1].SendMessage("OnClick");
        Assert.Equal(1, ui.detail.talents.Count(t => t.gameObject.activeSelf));
        ui.types[0].SendMessage("OnClick");
        // After a type with one talent hid the second slot, the beasts must reactivate it and show
        // 101 and 102 in order.
        Assert.Equal(new[] { 101, 102 }, ui.detail.talents.Where(t => t.gameObject.activeSelf).Select(t => t.id));
    }
}
