/*
 * Opens the skill book screen and tests its three parts: the book shop, the daily lottery and the
 * library floor expansion. Each step sets user fields with bag.SetUser, waits until the screen
 * reflects them, then clicks. It checks a message dialog, greyed buttons, or the command recorded
 * by bag.server. BagTests.Marked lists the objects whose Selected marker is active; it is used to
 * check which book, slot or floor is highlighted.
 */
using System;
using System.Linq;
using Logic;
using UnityEngine;
using Xunit;

// The skill book screen, opened as the pet skill panel's skill book button opens it
public class SkillBookTests : IDisposable
{
    readonly BagTests bag = new BagTests();

    public void Dispose() { bag.Dispose(); }

    /// <summary>
    /// Open returns the screen once its instance exists, then lets two more steps pass so its
    /// children are in place before buttons are pressed.
    /// </summary>
    SkillBookUI Open()
    {
        PetSkillPanel.OpenPanel("prefabs/SkillBookUI/SkillBookUI");
        Assert.True(Program.RunUntil(() => SkillBookUI.instance != null, 100));
        Program.RunUntil(() => false, 2);
        return SkillBookUI.instance;
    }

    [Fact]
    public void ABookOfTheShopIsBoughtForItsFloorsLearnPoints()
    {
        SkillBookUI ui = Open();
        ui.skillShopBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => SkillBookShop.singleton != null && SkillBookShop.singleton.GetComponentInChildren<SkillBookShopItem>() != null, 100));
        Program.RunUntil(() => false, 2);
        SkillBookShopItem book = SkillBookShop.singleton.GetComponentInChildren<SkillBookShopItem>();
        // The 1800 price matches the learn points set later, so that purchase has exactly enough.
        Assert.Equal("1800", U3DUtil.FindChildDeep(book.gameObject, "Price").GetComponent<UILabel>().text);
        Assert.Empty(BagTests.Marked(SkillBookShop.singleton.gameObject, "Selected")); // no book marked before one is clicked

        // no room in the bag: refused
        bag.SetUser("([\"container_size\":([\"0\":16,\"1\":0,\"2\":5,\"143\":20,]),])");
        // A page-1 size of 0 means the bag has no room. The refusal SkillBookShop_1 shows at once,
        // but the clicked book is still marked Selected.
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageSize(1) == 0, 100));
        book.GetComponentInChildren<CButton>().SendMessage("OnClick");
        Assert.Equal(L.SkillBookShop_1, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);
        Assert.Equal(new[] { book.gameObject }, BagTests.Marked(SkillBookShop.singleton.gameObject, "Selected"));
        MessageM.Clear();
        MessageM.Update();
        // The room is restored to 40 so the next refusal comes only from learn points.
        bag.SetUser("([\"container_size\":([\"0\":16,\"1\":40,\"2\":5,\"143\":20,]),])");
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageSize(1) == 40, 100));

        // too few learn points
        book.GetComponentInChildren<CButton>().SendMessage("OnClick");
        // The learn-point refusal, unlike the bag refusal, has to be waited for.
        Assert.True(Program.RunUntil(() => MessageM.dialog != null && MessageM.dialog.GetComponent<MessageDialog>().contentOb.text == L.SkillBookShop_2, 100));
        Assert.Null(bag.server.Last("CMD_BUY_SKILL_BOOK"));

        bag.SetUser("([\"skill_learn_point\":1800,])");
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("skill_learn_point") == 1800, 100));
        book.GetComponentInChildren<CButton>().SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_BUY_SKILL_BOOK") != null, 100));
        // The buy command names the book by its table name.
        Assert.Equal("基础技能书", bag.server.Last("CMD_BUY_SKILL_BOOK").AsMapping["name"].AsString);
    }

    [Fact]
    public void TheFirstDrawOfTheDayIsFreeLaterOnesWantMoneyOrGemsAndTheDrawnBookIsPickedUp()
    {
        SkillBookUI ui = Open();
        ui.skillLotteryBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => SkillBookLottery.singleton != null, 100));
        SkillBookLottery lottery = SkillBookLottery.singleton;
        // With no draw made today, button0 reads SkillBookLottery_3 and button1 shows the gem
        // price of 68.
        Assert.Equal("SkillBookLottery_3", lottery.button0.GetComponentInChildren<UILabel>().text);
        Assert.Equal("68", lottery.button1.GetComponentInChildren<UILabel>().text);
        Assert.Empty(BagTests.Marked(lottery.gameObject, "Selected")); // no slot marked while none holds a book

        // nothing drawn yet: nothing to pick up
        lottery.getAllBook.SendMessage("OnClick");
        Assert.Equal(L.SkillBookLottery_5, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);

        // no gems: the gem draw is refused
        lottery.button1.SendMessage("OnClick");
        // With no gems the gem draw sends no command at all.
        Program.RunUntil(() => false, 2);
        Assert.Null(bag.server.Last("CMD_SKILL_BOOK_GAMBLE"));
        Assert.Null(bag.server.Last("CMD_SKILL_BOOK_PICKUP"));
        lottery.button0.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_SKILL_BOOK_GAMBLE") != null, 100));
        // The free draw sends gem 0.
        Assert.Equal(0, bag.server.Last("CMD_SKILL_BOOK_GAMBLE").AsMapping["gem"].AsInt);

        // the server's answer: one draw done today, the next costs money; a book in the first slot
        // (two updates: the book's description, which the book_store trigger shows, wants CALC_SKILL_LEARN_POINT_BY_DECOMPOSE)
        bag.SetUser("([\"book_gamble_normal\":1,])");
        // After one normal draw, button0 shows a price of 60000, and pressing it again sends no
        // second gamble.
        Assert.True(Program.RunUntil(() => lottery.button0.GetComponentInChildren<UILabel>().text == "60000", 100));
        lottery.button0.SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        Assert.Single(bag.server.Received, c => c.Key == "CMD_SKILL_BOOK_GAMBLE");
        // The book_store update puts a book in the first slot. That slot becomes the selected
        // item, the only one marked.
        bag.SetUser("([\"book_store\":({20141,3,0,0,}),])");
        SkillBookLotteryItem first = lottery.books[0].GetComponent<SkillBookLotteryItem>();
        Assert.True(Program.RunUntil(() => SkillBookLotteryItem.selectedItem == first, 100));
        Assert.Equal(new[] { lottery.books[0] }, BagTests.Marked(lottery.gameObject, "Selected"));
        Assert.Equal("[46bfb8]III", first.transform.FindChild("Level").GetComponent<UILabel>().text);

        Assert.True(bag.Press(lottery.infoPanel, "getBtn"));
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_SKILL_BOOK_PICKUP") != null, 100));
        // The first slot, at books[0], is sent as index 1 for pickup and as rid 1 for decompose.
        Assert.Equal(1, bag.server.Last("CMD_SKILL_BOOK_PICKUP").AsMapping["index"].AsInt);
        // or decomposed (refined) where it lies
        Assert.True(bag.Press(lottery.infoPanel, "refineBtn"));
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_SKILL_BOOK_DECOMPOSE") != null, 100));
        Assert.Equal(1, bag.server.Last("CMD_SKILL_BOOK_DECOMPOSE").AsMapping["rid"].AsInt);

        // no room in the bag: not picked up
        bag.SetUser("([\"container_size\":([\"0\":16,\"1\":0,\"2\":5,\"143\":20,]),])");
        // With page 1 at 0 again, getBtn shows SkillBookLottery_4 and the pickup count stays at
        // one.
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageSize(1) == 0, 100));
        Assert.True(bag.Press(lottery.infoPanel, "getBtn"));
        Assert.Equal(L.SkillBookLottery_4, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);
        Program.RunUntil(() => false, 3);
        Assert.Single(bag.server.Received, c => c.Key == "CMD_SKILL_BOOK_PICKUP");
    }

    [Fact]
    public void AFloorIsExtendedForLearnPointsNotForMissingGemsAndItsBonusFetched()
    {
        // Level 65 and 20000 learn points cover the 10000-point cost checked below.
        bag.SetUser("([\"level\":65,\"skill_learn_point\":20000,])");
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("skill_learn_point") == 20000, 100));
        SkillBookUI ui = Open();
        ui.skillExpandBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => SkillBookExpand.singleton != null && SkillBookFloorItem.selectedItem != null, 100));
        ScrollInfoPanel info = SkillBookExpand.singleton.infoPanel;
        // the first floor to extend is the library's second layer
        Assert.Equal(0, SkillBookFloorItem.selectedItem.index);
        // no other floor or book is marked
        Assert.DoesNotContain(BagTests.Marked(SkillBookExpand.singleton.gameObject, "Selected"), g => g != SkillBookFloorItem.selectedItem.gameObject);
        // Button 1 carries the gem cost of 1888, button 2 the learn-point cost of 10000.
        Assert.Equal("1888", info.GetButton(1).GetComponentInChildren<UILabel>().text);
        Assert.Equal("10000", info.GetButton(2).GetComponentInChildren<UILabel>().text);

        // the floor above, within the level and points, waits for this one
        SkillBookFloorItem first = SkillBookFloorItem.selectedItem;
        // Floor index 1 greys the points button, because floor 0 is not yet extended; selecting
        // floor 0 again clears the grey.
        UnityEngine.Object.FindObjectsOfType(typeof(SkillBookFloorItem)).Cast<SkillBookFloorItem>().First(f => f.index == 1).SendMessage("OnClick");
        Assert.True(GrayCtr.IsGray(info.GetButton(2)));
        first.SendMessage("OnClick");
        Assert.False(GrayCtr.IsGray(info.GetButton(2)));

        // no gems: refused
        GameObject before = MenuFactory.dialog;
        // The gem button is grey with no gems, and pressing it leaves the same dialog in place.
        Assert.True(GrayCtr.IsGray(info.GetButton(1)));
        info.GetButton(1).SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        Assert.Same(before, MenuFactory.dialog);
        // The points button opens a new confirm dialog, and CMD_EXTEND_LIBRARY goes out only after
        // its confirm.
        info.GetButton(2).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => MenuFactory.dialog != null && MenuFactory.dialog != before, 100));
        Program.RunUntil(() => false, 2);
        Assert.Null(bag.server.Last("CMD_EXTEND_LIBRARY"));
        U3DUtil.FindChildDeep(MenuFactory.dialog, "confirmButton").SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_EXTEND_LIBRARY") != null, 100));
        // Index 0 is sent as floor_num 1, paid with skill_learn_point.
        Assert.Equal(1, bag.server.Last("CMD_EXTEND_LIBRARY").AsMapping["floor_num"].AsInt);
        Assert.Equal("skill_learn_point", bag.server.Last("CMD_EXTEND_LIBRARY").AsMapping["type"].AsString);

        // extended: the floor's bonus can be fetched
        GameObject reward = SkillBookExpand.singleton.rewardItem;
        // The reward stays grey until library_floor 1 makes HasExpand(0) true. Clicking the
        // selected floor again refreshes the reward, which then sends index 1.
        Assert.True(GrayCtr.IsGray(reward));
        bag.SetUser("([\"library_floor\":1,])");
        Assert.True(Program.RunUntil(() => SkillShopM.HasExpand(0), 100));
        SkillBookFloorItem.selectedItem.SendMessage("OnClick");
        Assert.False(GrayCtr.IsGray(reward));
        reward.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_GET_EXTEND_LIBRARY_BONUS") != null, 100));
        Assert.Equal(1, bag.server.Last("CMD_GET_EXTEND_LIBRARY_BONUS").AsMapping["index"].AsInt);
    }

    // each floor tells its number and books, then what its extension costs, that the floor below comes first, or that it is
    // extended
    [Fact]
    public void EachFloorOfTheLibraryTellsWhetherAndForWhatItIsExtended()
    {
        bag.SetUser("([\"level\":65,\"skill_learn_point\":20000,])");
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("skill_learn_point") == 20000, 100));
        Open().skillExpandBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => SkillBookExpand.singleton != null && SkillBookFloorItem.selectedItem != null, 100));
        Func<string> text = () => SkillBookExpand.singleton.infoPanel.scrollText.GetComponentInChildren<UILabel>().text;
        // Floor index 0 is described as floor 1, and its text ends with both costs: 1888 gems and
        // 10000 points.
        Assert.StartsWith(string.Format(L.CALC_LIBRARY_LAYER_DESC_1, 1), text());
        Assert.EndsWith(string.Format(L.CALC_LIBRARY_LAYER_DESC_5, 1888, 10000), text());

        SkillBookFloorItem first = SkillBookFloorItem.selectedItem;
        UnityEngine.Object.FindObjectsOfType(typeof(SkillBookFloorItem)).Cast<SkillBookFloorItem>().First(f => f.index == 1).SendMessage("OnClick");
        Assert.StartsWith(string.Format(L.CALC_LIBRARY_LAYER_DESC_1, 2), text());
        // Floor 2's text ends with DESC_4 while the floor below is not extended.
        Assert.EndsWith(L.CALC_LIBRARY_LAYER_DESC_4, text());

        // Floor 0 is reselected before library_floor 1 arrives, so the refreshed text is floor 0's
        // and ends with DESC_3.
        first.SendMessage("OnClick");
        bag.SetUser("([\"library_floor\":1,])");
        Assert.True(Program.RunUntil(() => text().EndsWith(L.CALC_LIBRARY_LAYER_DESC_3), 100));
    }
}
