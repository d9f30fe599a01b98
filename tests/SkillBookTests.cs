using System;
using Logic;
using UnityEngine;
using Xunit;

// The skill book screen, opened as the pet skill panel's skill book button opens it
public class SkillBookTests : IDisposable
{
    readonly BagTests bag = new BagTests();

    public void Dispose() { bag.Dispose(); }

    SkillBookUI Open()
    {
        PetSkillPanel.OpenPanel("prefabs/SkillBookUI/SkillBookUI");
        Assert.True(Program.RunUntil(() => SkillBookUI.instance != null, 100));
        Program.RunUntil(() => false, 2);
        return SkillBookUI.instance;
    }

    [Fact]
    public void TheFirstDrawOfTheDayIsFreeItsBookIsPickedUpAndAGemDrawWantsGems()
    {
        SkillBookUI ui = Open();
        ui.skillLotteryBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => SkillBookLottery.singleton != null, 100));
        SkillBookLottery lottery = SkillBookLottery.singleton;
        Assert.Equal("SkillBookLottery_3", lottery.button0.GetComponentInChildren<UILabel>().text);
        Assert.Equal("68", lottery.button1.GetComponentInChildren<UILabel>().text);

        // no gems: the gem draw is refused
        lottery.button1.SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        Assert.Null(bag.server.Last("CMD_SKILL_BOOK_GAMBLE"));
        lottery.button0.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_SKILL_BOOK_GAMBLE") != null, 100));
        Assert.Equal(0, bag.server.Last("CMD_SKILL_BOOK_GAMBLE").AsMapping["gem"].AsInt);

        // the server's answer: one draw done today, the next costs money; a book in the first slot
        // (two updates: the book's description, which the book_store trigger shows, wants CALC_SKILL_LEARN_POINT_BY_DECOMPOSE)
        bag.SetUser("([\"book_gamble_normal\":1,])");
        Assert.True(Program.RunUntil(() => lottery.button0.GetComponentInChildren<UILabel>().text == "60000", 100));
        bag.SetUser("([\"book_store\":({20141,3,0,0,}),])");
        SkillBookLotteryItem first = lottery.books[0].GetComponent<SkillBookLotteryItem>();
        Assert.True(Program.RunUntil(() => SkillBookLotteryItem.selectedItem == first, 100));
        Assert.Equal("[46bfb8]III", first.transform.FindChild("Level").GetComponent<UILabel>().text);

        Assert.True(bag.Press(lottery.infoPanel, "getBtn"));
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_SKILL_BOOK_PICKUP") != null, 100));
        Assert.Equal(1, bag.server.Last("CMD_SKILL_BOOK_PICKUP").AsMapping["index"].AsInt);
        // or decomposed (refined) where it lies
        Assert.True(bag.Press(lottery.infoPanel, "refineBtn"));
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_SKILL_BOOK_DECOMPOSE") != null, 100));
        Assert.Equal(1, bag.server.Last("CMD_SKILL_BOOK_DECOMPOSE").AsMapping["rid"].AsInt);
    }
}
