using System;
using System.Linq;
using Logic;
using Logic.LPC;
using UnityEngine;
using Xunit;

// Friends (a player's card from a chat link), the guild screen (prefabs/Group/Group) and its activities of a logged-in user
public class GuildTests : IDisposable
{
    readonly BagTests bag = new BagTests();

    public void Dispose()
    {
        GroupM.SetGroupInfoData(null); // a new process has no guild info yet
        bag.Dispose();
    }

    static LPCValue Lpc(string s) { return LPCRestoreString.RestoreFromString(s); }

    /// <summary>
    /// Builds a user card answering a tag request: is_user marks a player, the rid decides whether
    /// it is one's own card, and every stat is set to 1.
    /// </summary>
    static string Card(string rid)
    {
        return "([\"einfo\":([\"is_user\":1,\"rid\":\"" + rid + "\",\"name\":\"bob\",\"style\":1,\"level\":20,\"rep_level\":1,\"str\":1,\"int\":1,\"dex\":1,\"vit\":1,\"max_hp\":1,"
            + "\"damage\":1,\"defense\":1,\"magic_defense\":1,\"speed\":1,\"accuracy\":1,\"dodge\":1,\"deadly_attack\":1,\"puncture_damage\":1,\"penetrate_damage\":1,]),])";
    }

    /// <summary>
    /// Splices dbase, a list of LPC key:value pairs each ending in a comma, into an update for the
    /// current user's rid. For example, Set("\"donate\":1,") pushes ([ "rid":...,
    /// "dbase":(["donate":1,]), ]).
    /// </summary>
    void Set(string dbase)
    {
        bag.server.Push("msg_object_updated", Lpc("([\"rid\":\"" + ME.GetRid() + "\",\"dbase\":([" + dbase + "]),])"));
    }

    void Type(string text)
    {
        // Waits up to 50 frames for the input dialog. If several were open, FindObjectOfType would
        // pick only one.
        Assert.True(Program.RunUntil(() => UnityEngine.Object.FindObjectOfType<InputDialog>() != null, 50));
        InputDialog input = UnityEngine.Object.FindObjectOfType<InputDialog>();
        input.input.text = text;
        input.confirmBtn.SendMessage("OnClick");
        // The two frames after confirming let the confirm's work run before the caller checks.
        Program.RunUntil(() => false, 2);
    }

    static string Desc(GroupMemberItem item)
    {
        // FindChild looks only at the item's direct children for the Desc label.
        return U3DUtil.FindChild(item.gameObject, "Desc").GetComponent<UILabel>().text;
    }

    void Confirm()
    {
        Program.RunUntil(() => false, 2);
        // Two frames first give the confirm dialog time to open, so MenuFactory.dialog is set when
        // its button is looked up.
        U3DUtil.FindChildDeep(MenuFactory.dialog, "confirmButton").SendMessage("OnClick");
    }

    static string Message()
    {
        // Returns an empty string when no message dialog is open, so tests compare texts without a
        // null check.
        return MessageM.dialog == null ? string.Empty : MessageM.dialog.GetComponent<MessageDialog>().contentOb.text;
    }

    GroupActivityPanel OpenActivities()
    {
        // One guild relation, id 101, makes the user a member; the empty lineage and stall
        // mappings go in the same update.
        Set("\"gang_relations\":([101:\"lions\",]),\"lineage\":([]),\"gang_stall\":([]),");
        Assert.True(Program.RunUntil(() => GroupM.IsInGroup(), 100));
        UIManager.InitGroup();
        Assert.True(Program.RunUntil(() => UnityEngine.Object.FindObjectOfType<GroupActivityPanel>() != null, 200));
        // Two more frames let the activity panel lay out before it is returned.
        Program.RunUntil(() => false, 2);
        return UnityEngine.Object.FindObjectOfType<GroupActivityPanel>();
    }

    [Fact]
    public void APlayerFromAChatLinkIsAskedToBeAFriendButNotOneself()
    {
        ChatUI chat = UnityEngine.Object.FindObjectOfType<ChatUI>();
        Program.RunUntil(() => false, 2);
        bag.server.Push("msg_chat", Lpc("([\"type\":3,\"sender_name\":\"bob\",\"message\":\"[url=user:bob-1]bob[/url] hi\",])"));
        // The label is taken before the message arrives, and the wait watches its text change.
        UILabel line = chat.smallText.GetComponentInChildren<UILabel>();
        Assert.True(Program.RunUntil(() => line.text.Contains("bob"), 200));
        line.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_GET_TAG_CONTENT") != null, 100));
        Assert.Equal("user:bob-1", bag.server.Last("CMD_GET_TAG_CONTENT").AsMapping["url"].AsString);

        // a tag the server has no card for: told so
        bag.server.Push("msg_tag_content", Lpc("([])"));
        // An empty mapping means the server has no card: a message dialog tells so, and no info
        // dialog opens.
        Assert.True(Program.RunUntil(() => Message() == L.INFO_DIALOG_2, 100));
        Assert.Null(InfoDialog.singleton);

        // one's own card: no friend request
        bag.server.Push("msg_tag_content", Lpc(Card(ME.GetRid())));
        Assert.True(Program.RunUntil(() => InfoDialog.singleton != null, 100));
        // On one's own card the add-friend button is grey, and pressing it opens no confirm
        // dialog.
        Assert.True(GrayCtr.IsGray(InfoDialog.singleton.addFriendBtn));
        InfoDialog.singleton.addFriendBtn.SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        Assert.True(MenuFactory.dialog == null);

        bag.server.Push("msg_tag_content", Lpc(Card("bob-1")));
        // A card for another rid refills the same info dialog; the wait is on the button losing
        // its grey.
        Assert.True(Program.RunUntil(() => !GrayCtr.IsGray(InfoDialog.singleton.addFriendBtn), 100));
        Assert.Contains("bob", InfoDialog.singleton.infoPanel.GetComponentInChildren<UILabel>().text);
        InfoDialog.singleton.addFriendBtn.SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        U3DUtil.FindChildDeep(MenuFactory.dialog, "confirmButton").SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_FRIEND_SEND_REQUEST") != null, 100));
        Assert.Equal("bob-1", bag.server.Last("CMD_FRIEND_SEND_REQUEST").AsMapping["target_rid"].AsString);
        Assert.True(GrayCtr.IsGray(InfoDialog.singleton.addFriendBtn));
    }

    [Fact]
    public void WithoutAGuildTheGuildsAreListedOneIsAskedToJoinAndOneIsCreatedForGems()
    {
        // Without a guild, opening the guild screen shows the list of all guilds and asks the
        // server for it.
        UIManager.InitGroup();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_GET_GROUP_LIST") != null, 200));
        AllGroupPanel list = UnityEngine.Object.FindObjectOfType<AllGroupPanel>();
        Assert.True(list.gameObject.activeInHierarchy);
        // is_end 1 marks the last part of the list. With one guild, only the first item slot gets
        // text and the second stays empty.
        bag.server.Push("msg_notify_group_summary", Lpc("([\"group_list\":({([\"corps_name\":\"wolves\",\"level\":3,\"name\":\"bob\",\"count\":5,]),}),\"is_end\":1,])"));
        AllGroupItem first = list.groupItems[0].GetComponent<AllGroupItem>();
        Assert.True(Program.RunUntil(() => first.desc.text.Contains("wolves"), 100));
        Assert.Equal("", list.groupItems[1].GetComponent<AllGroupItem>().desc.text);

        // Press returns whether the named button was found and pressed. The join names wolves, the
        // first guild, though no item was clicked.
        Assert.True(bag.Press(GroupUI.singleton.infoPanel, "joinBtn"));
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_REQUEST_JOIN_GROUP") != null, 100));
        Assert.Equal("wolves", bag.server.Last("CMD_REQUEST_JOIN_GROUP").AsMapping["group_name"].AsString);

        // no name, then too few gems: nothing is sent
        list.createBtn.SendMessage("OnClick");
        Type("");
        list.createBtn.SendMessage("OnClick");
        Type("lions");
        Assert.NotNull(MenuFactory.dialog);
        Assert.Null(bag.server.Last("CMD_CREATE_GANG"));

        Assert.Equal(L.AllGroupPanel_12, Message());
        // Clearing the queue and updating once removes the old message, so the next read sees only
        // new text.
        MessageM.Clear();
        MessageM.Update();

        // with the gems, a name longer than 12 letters is refused
        Set("\"gem\":" + COST.CREATE_ALLIES + ",");
        Assert.True(Program.RunUntil(() => ME.user.QueryGem() == COST.CREATE_ALLIES, 100));
        list.createBtn.SendMessage("OnClick");
        // This name has 14 letters, over the 12 allowed, so AllGroupPanel_13 shows and nothing is
        // sent; the 5-letter name then goes through.
        Type("lionsoftheeast");
        Assert.Equal(L.AllGroupPanel_13, Message());
        Assert.Null(bag.server.Last("CMD_CREATE_GANG"));
        list.createBtn.SendMessage("OnClick");
        Type("lions");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_CREATE_GANG") != null, 100));
        Assert.Equal("lions", bag.server.Last("CMD_CREATE_GANG").AsMapping["name"].AsString);
    }

    // every guild of the list shows, each with its member cap by level (gang_member, and gang_member_level a level more);
    // the second, chosen, is asked to join
    [Fact]
    public void TheGuildListShowsEveryGuildWithItsCapAndTheSecondIsJoined()
    {
        UIManager.InitGroup();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_GET_GROUP_LIST") != null, 200));
        AllGroupPanel list = UnityEngine.Object.FindObjectOfType<AllGroupPanel>();
        bag.server.Push("msg_notify_group_summary", Lpc("([\"group_list\":({([\"corps_name\":\"wolves\",\"level\":3,\"name\":\"bob\",\"count\":5,]),"
            + "([\"corps_name\":\"bears\",\"level\":1,\"name\":\"ann\",\"count\":7,]),}),\"is_end\":1,])"));
        // Takes the first two item slots, which the list fills in its own order.
        AllGroupItem[] items = list.groupItems.Take(2).Select(i => i.GetComponent<AllGroupItem>()).ToArray();
        Assert.True(Program.RunUntil(() => items[1].desc.text.Contains("bears"), 100));
        Assert.Contains("wolves", items[0].desc.text);
        UILabel info = GroupUI.singleton.infoPanel.scrollText.GetComponentInChildren<UILabel>();
        // The info panel describes the first guild as soon as the list arrives: count 5 against a
        // cap of 30 at level 3, with the panel's two colour codes.
        Assert.EndsWith(string.Format(L.AllGroupPanel_18, "[ffc75a]", "[d9d9d9]", 5, 30), info.text);

        // Clicking the second item switches the info to its count 7 and cap 20 at level 1; the
        // join that follows names it.
        items[1].SendMessage("OnClick");
        Assert.EndsWith(string.Format(L.AllGroupPanel_18, "[ffc75a]", "[d9d9d9]", 7, 20), info.text);
        Assert.True(bag.Press(GroupUI.singleton.infoPanel, "joinBtn"));
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_REQUEST_JOIN_GROUP") != null, 100));
        Assert.Equal("bears", bag.server.Last("CMD_REQUEST_JOIN_GROUP").AsMapping["group_name"].AsString);
    }

    // the server accepts the player's request to join while he looks at the guild list: the join and create buttons go and
    // the list is asked for again
    [Fact]
    public void HisRequestAcceptedWhileTheGuildListShowsTheJoinAndCreateButtonsGo()
    {
        UIManager.InitGroup();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_GET_GROUP_LIST") != null, 200));
        AllGroupPanel list = UnityEngine.Object.FindObjectOfType<AllGroupPanel>();
        Program.RunUntil(() => false, 2);
        ScrollInfoPanel info = GroupUI.singleton.infoPanel;
        // While the user has no guild, slot 1 of the info panel holds the join button.
        Assert.Equal("joinBtn", info.GetButtonTextureName(1));
        Assert.True(info.GetButton(1).activeSelf && list.createBtn.gameObject.activeSelf);
        // A relation plus a member station makes the user a member. The open list hides join and
        // create and asks for the list again, so the request count reaches 2.
        Set("\"gang_relations\":([101:\"wolves\",]),\"my_group_info\":([\"station\":\"member\",]),");
        Assert.True(Program.RunUntil(() => !info.GetButton(1).activeSelf, 100));
        Assert.False(list.createBtn.gameObject.activeSelf);
        Assert.True(Program.RunUntil(() => bag.server.Received.Count(c => c.Key == "CMD_GET_GROUP_LIST") == 2, 100));
    }

    // the guild dismissed while its leader looks at the activities (the screen stays open): the dismiss button says leave;
    // opened again, the screen starts at the guild list with its join button. (The relation's trigger reads the station
    // as the update has set it so far: here the station goes first)
    [Fact]
    public void TheGuildDismissedWhileItsActivitiesShowTheButtonSaysLeaveAndOpenedAgainItIsTheList()
    {
        // The leader station is set before opening, so the activity panel's button starts with the
        // GroupActivityPanel_1 caption.
        Set("\"my_group_info\":([\"station\":\"" + L.GroupM_5 + "\",]),");
        GroupActivityPanel activities = OpenActivities();
        UILabel label = U3DUtil.FindChild(activities.createBtn.gameObject, "Label").GetComponent<UILabel>();
        Assert.Equal(L.GroupActivityPanel_1, label.text);
        Set("\"gang_relations\":([]),\"my_group_info\":([]),"); // (the relations first: their trigger reads the station of the same update)
        // The empty guild info push follows the cleared relation; the caption becomes
        // GroupActivityPanel_2 while the screen stays open.
        bag.server.Push("msg_notify_group_info", Lpc("([])"));
        Assert.True(Program.RunUntil(() => label.text == L.GroupActivityPanel_2, 100));

        // The return button closes the screen; reopened without a guild, it starts at the guild
        // list with its join button.
        Assert.True(bag.Press(GroupUI.singleton.infoPanel, "returnBtn"));
        Assert.True(Program.RunUntil(() => GroupUI.singleton == null, 100));
        UIManager.InitGroup();
        Assert.True(Program.RunUntil(() => UnityEngine.Object.FindObjectOfType<AllGroupPanel>() != null, 200));
        Program.RunUntil(() => false, 2);
        Assert.True(bag.Press(GroupUI.singleton.infoPanel, "joinBtn"));
    }

    [Fact]
    public void TheLeaderSeesTheMembersRemovesOneAnswersRequestsAndDismissesAMemberLeaves()
    {
        // Station GroupM_5 with a relation makes GroupM report the user as leader.
        Set("\"gang_relations\":([101:\"lions\",]),\"my_group_info\":([\"station\":\"" + L.GroupM_5 + "\",\"contribution\":10,]),");
        Assert.True(Program.RunUntil(() => GroupM.IsGroupLeader(), 100));
        UIManager.InitGroup();
        Assert.True(Program.RunUntil(() => GroupUI.singleton != null && UnityEngine.Object.FindObjectOfType<GroupActivityPanel>() != null, 200));
        // Tab 1 opens the member panel, which asks the server for the member list.
        GroupUI.singleton.tabs[1].SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_GET_GROUP_MEMBER_LIST") != null, 100));
        GroupMemberPanel members = UnityEngine.Object.FindObjectOfType<GroupMemberPanel>();
        bag.server.Push("msg_notify_group_member_list", Lpc("([\"member_info\":({([\"rid\":\"" + ME.GetRid() + "\",\"name\":\"me\",\"station\":\"" + L.GroupM_5 + "\",\"level\":9,\"online\":1,\"contribution\":10,]),"
            + "([\"rid\":\"amy-1\",\"name\":\"amy\",\"station\":\"member\",\"level\":5,\"online\":1,\"contribution\":0,]),}),\"is_end\":1,])"));
        // Slot 1 is filled by the second member; waiting on its rid shows the list has been
        // applied.
        GroupMemberItem amy = members.groupItems[1].GetComponent<GroupMemberItem>();
        Assert.True(Program.RunUntil(() => amy.rid == "amy-1", 100));

        amy.SendMessage("OnClick");
        // The remove button acts on the member just clicked and asks for confirmation first.
        Assert.True(bag.Press(GroupUI.singleton.infoPanel, "removeBtn"));
        Confirm();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_REMOVE_GROUP_MEMBER") != null, 100));
        Assert.Equal("amy-1", bag.server.Last("CMD_REMOVE_GROUP_MEMBER").AsMapping["rid"].AsString);
        // the next list comes without her (removed, or gone on her own): her place empties and removing again sends nothing
        bag.server.Push("msg_notify_group_member_list", Lpc("([\"member_info\":({([\"rid\":\"" + ME.GetRid() + "\",\"name\":\"me\",\"station\":\"" + L.GroupM_5 + "\",\"level\":9,\"online\":1,\"contribution\":10,]),}),\"is_end\":1,])"));
        // The emptied slot's rid becomes empty, so a second remove has no target and opens no
        // confirm dialog.
        Assert.True(Program.RunUntil(() => amy.rid == string.Empty, 100));
        Assert.True(bag.Press(GroupUI.singleton.infoPanel, "removeBtn"));
        Program.RunUntil(() => false, 2);
        Assert.True(MenuFactory.dialog == null);

        // a request to join comes while the members show: the manage button glows
        ScrollInfoPanel info = GroupUI.singleton.infoPanel;
        // With the members showing, slot 1 is the manage button; an EffectHintTool added to it is
        // the glow.
        Assert.Equal("manageBtn", info.GetButtonTextureName(1));
        Assert.Null(info.GetButton(1).GetComponent<EffectHintTool>());
        bag.Push("msg_request_updated", "([])");
        Assert.True(Program.RunUntil(() => info.GetButton(1).GetComponent<EffectHintTool>() != null, 100));

        // the requests to join: the first accepted, the next refused
        Assert.True(bag.Press(GroupUI.singleton.infoPanel, "manageBtn"));
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_GET_GROUP_REQUEST") != null, 100));
        bag.server.Push("msg_notify_group_request", Lpc("([\"request\":({([\"domain_address\":\"tom-1\",\"name\":\"tom\",\"level\":3,]),([\"domain_address\":\"ann-1\",\"name\":\"ann\",\"level\":4,]),}),])"));
        // The join requests refill the same item slots, the first request in slot 0.
        GroupMemberItem first = members.groupItems[0].GetComponent<GroupMemberItem>();
        Assert.True(Program.RunUntil(() => Desc(first).Contains("tom"), 100));
        first.SendMessage("OnClick");
        Assert.True(bag.Press(GroupUI.singleton.infoPanel, "agreeBtn"));
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_ACCEPT_GROUP_JOIN_REQUEST") != null, 100));
        Assert.Equal("tom-1", bag.server.Last("CMD_ACCEPT_GROUP_JOIN_REQUEST").AsMapping["rid"].AsString);
        // After the accept, slot 0 shows the next request, so the refusal applies to it.
        Assert.Contains("ann", Desc(first));
        Assert.True(bag.Press(GroupUI.singleton.infoPanel, "refuseBtn"));
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_REFUSE_GROUP_JOIN_REQUEST") != null, 100));
        Assert.Equal("ann-1", bag.server.Last("CMD_REFUSE_GROUP_JOIN_REQUEST").AsMapping["rid"].AsString);

        // For a leader, the member panel's create button dismisses the guild, and no leave command
        // is sent.
        members.createBtn.SendMessage("OnClick");
        Confirm();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_DISMISS_GANG") != null, 100));
        Assert.Null(bag.server.Last("CMD_LEFT_GROUP"));

        // a plain member leaves instead
        Set("\"my_group_info\":([\"station\":\"member\",]),");
        Assert.True(Program.RunUntil(() => !GroupM.IsGroupLeader(), 100));
        members.createBtn.SendMessage("OnClick");
        Confirm();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_LEFT_GROUP") != null, 100));
    }

    [Fact]
    public void TheGuildShopSellsUpToTheGuildLevelForGuildMoneyAndTheDonationHintGoesOnceDonated()
    {
        GroupActivityPanel activities = OpenActivities();
        // the donation button shows that today's donation is still to do
        UILabel donate = activities.menus[0].GetComponent<ActivityMenuHint>().hint;
        Assert.True(donate.gameObject.activeSelf);
        Set("\"donate\":1,");
        Assert.True(Program.RunUntil(() => !donate.gameObject.activeSelf, 100));

        activities.menus[1].SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => GroupShop.singleton != null, 100));
        Program.RunUntil(() => false, 2);
        GroupShopItem vigor = GroupShop.singleton.items[0];
        // Item 0 sells vigor, priced at the first entry of the guild-coin cost table.
        Assert.Equal(COST.BUY_ENERGY_LIMIT_COST_ALLIES_COIN[0].ToString(), vigor.money.text);

        // a level 0 guild sells nothing, then too little guild money
        vigor.buyBtn.SendMessage("OnClick");
        Assert.Contains(L.GroupShopItem_1, Message());
        bag.server.Push("msg_notify_group_info", Lpc("([\"value\":([\"name\":\"lions\",\"level\":2,\"exp\":0,]),])"));
        Assert.True(Program.RunUntil(() => GroupInfo.singleton.levelLabel.text == "2", 100));
        vigor.buyBtn.SendMessage("OnClick");
        Assert.Contains(L.GroupShopItem_2, Message());
        Assert.True(MenuFactory.dialog == null);

        // Guild money equal to the price is enough; the confirmed purchase sends property
        // max_vigor.
        Set("\"gang_money\":" + COST.BUY_ENERGY_LIMIT_COST_ALLIES_COIN[0] + ",");
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("gang_money") > 0, 100));
        vigor.buyBtn.SendMessage("OnClick");
        Confirm();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_GROUP_SHOP") != null, 100));
        Assert.Equal("max_vigor", bag.server.Last("CMD_GROUP_SHOP").AsMapping["property"].AsString);
    }

    [Fact]
    public void HumanInvadeOutOfItsTimeIsFinishedForGemsAfterAskingButOnlyAtNight()
    {
        GroupActivityPanel activities = OpenActivities();
        int hour = DateTime.Now.Hour;
        activities.menus[3].SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        // The branch follows the local clock: from 5 to 15 o'clock no dialog opens; otherwise a
        // confirm dialog offers to finish the activity for gems.
        if (hour >= 5 && hour < 15)
        {
            // from 5 o'clock to 15 o'clock it is only told when it starts (or nothing at noon)
            Assert.True(MenuFactory.dialog == null);
            Assert.Null(bag.server.Last("CMD_FINISH_HUMAN_INVADE"));
            return;
        }
        // Confirming with no gems sends nothing and leaves a dialog whose tip holds MenuFactory_1.
        Confirm();
        Program.RunUntil(() => false, 2);
        Assert.Null(bag.server.Last("CMD_FINISH_HUMAN_INVADE"));
        Assert.Contains(L.MenuFactory_1, U3DUtil.FindChildDeep(MenuFactory.dialog, "tip").GetComponent<UILabel>().text);

        // Gems equal to COST.HUMAN_INVADE let the next confirm send the finish command.
        Set("\"gem\":" + COST.HUMAN_INVADE + ",");
        Assert.True(Program.RunUntil(() => ME.user.QueryGem() == COST.HUMAN_INVADE, 100));
        activities.menus[3].SendMessage("OnClick");
        Confirm();
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_FINISH_HUMAN_INVADE") != null, 100));
    }

    // the church donation's three grades cost money, money and gems (CALC_DONATE_CONDITION); once a day
    [Fact]
    public void ADonationIsSentWhenItsMoneyOrGemsPayOnceADayAndNoGambleLeftIsRefused()
    {
        // Money, gems and both daily counters start at 0, so every grade fails first.
        Set("\"money\":0,\"gem\":0,\"donate\":0,\"gang_gamble\":0,");
        GroupActivityPanel activities = OpenActivities();
        activities.menus[0].SendMessage("OnClick");
        AlliesGambleUI ui = null;
        Assert.True(Program.RunUntil(() => (ui = UnityEngine.Object.FindObjectOfType<AlliesGambleUI>()) != null, 100));
        Program.RunUntil(() => false, 2);

        // The refusals come as menus stored under current_menu/parsed: normal shows tip
        // AlliesGambleUI_3, and huge shows MenuFactory_1. HideMenu closes each menu before the
        // next press.
        ui.normalBtn.SendMessage("OnClick");
        Assert.Equal(L.AlliesGambleUI_3, ME.dbase.Query("current_menu/parsed/tip").AsString);
        MenuFactory.HideMenu();
        ui.hugeBtn.SendMessage("OnClick");
        Assert.Equal(L.MenuFactory_1, ME.dbase.Query("current_menu/parsed/tip").AsString);
        MenuFactory.HideMenu();
        Program.RunUntil(() => false, 3);
        Assert.Null(bag.server.Last("CMD_CORPS_DONATE"));

        Set("\"money\":" + COST.BASE_DONATE + ",");
        Assert.True(Program.RunUntil(() => ME.user.QueryAttrib("money") == COST.BASE_DONATE, 100));
        // Exactly BASE_DONATE money still does not pay the advanced grade, but it pays the normal
        // one, sent with GANG_DONATE_NORMAL.
        ui.advBtn.SendMessage("OnClick");
        MenuFactory.HideMenu();
        Program.RunUntil(() => false, 3);
        Assert.Null(bag.server.Last("CMD_CORPS_DONATE"));
        ui.normalBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_CORPS_DONATE") != null, 100));
        Assert.Equal(AlliesGambleUI.GANG_DONATE_NORMAL, bag.server.Last("CMD_CORPS_DONATE").AsMapping["g_ang_donate_normal"].AsInt);
        // the gem donation: the guild's gems count with the user's, just enough
        Set("\"gem\":" + (COST.ADVANCE_DONATE - 1) + ",\"gang_gem\":1,");
        Assert.True(Program.RunUntil(() => ME.user.QueryGem() == COST.ADVANCE_DONATE - 1 && ME.user.QueryAttrib("gang_gem") == 1, 100));
        ui.hugeBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Received.Count(c => c.Key == "CMD_CORPS_DONATE") == 2, 100));
        Assert.Equal(AlliesGambleUI.GANG_DONATE_HUGE, bag.server.Last("CMD_CORPS_DONATE").AsMapping["g_ang_donate_normal"].AsInt);

        // With donate at 1, today's donation is done, so normal shows AlliesGambleUI_2. With
        // gang_gamble at 0, start shows AlliesGambleUI_7; the count stays 2 and no gamble is sent.
        Set("\"donate\":1,");
        Assert.True(Program.RunUntil(() => ME.user.dbase.Query("donate", 0) == 1, 100));
        ui.normalBtn.SendMessage("OnClick");
        Assert.Equal(L.AlliesGambleUI_2, Message());
        ui.startBtn.SendMessage("OnClick");
        Assert.Equal(L.AlliesGambleUI_7, Message());
        Program.RunUntil(() => false, 3);
        Assert.Equal(2, bag.server.Received.Count(c => c.Key == "CMD_CORPS_DONATE"));
        Assert.Null(bag.server.Last("CMD_GANG_GAMBLE"));
        // Button 0 of the panel closes the window; the destroyed component compares equal to null.
        ui.GetComponentInChildren<ScrollInfoPanel>().GetButton(0).SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => ui == null, 10));
    }

    // the gamble's eight prizes (CALC_DONATE_INFO: the gang_gamble rows) are laid round the wheel; one chosen is described,
    // and a gamble left is played
    [Fact]
    public void TheDonationListsItsGambleAndAGambleLeftIsPlayed()
    {
        Set("\"donate\":1,\"gang_gamble\":1,");
        GroupActivityPanel activities = OpenActivities();
        activities.menus[0].SendMessage("OnClick");
        AlliesGambleUI ui = null;
        Assert.True(Program.RunUntil(() => (ui = UnityEngine.Object.FindObjectOfType<AlliesGambleUI>()) != null, 100));
        Program.RunUntil(() => false, 2);
        // The eight prize counts and types, in the order they are laid round the wheel.
        Assert.Equal(new[] { "10000", "100", "100", "100", "10", "100", "10", "10" }, ui.itemList.Select(i => i.count.text));
        Assert.Equal(new[] { "money", "sp", "rep", "faith", "gem", "lineage_point", "totem_chip", "talent" }, ui.itemList.Select(i => i.v.AsMapping["type"].AsString));

        // OnSelect with true chooses the first prize, and the info text becomes its two
        // description lines.
        ui.itemList[0].SendMessage("OnSelect", true);
        Assert.Equal(L.MysticalShopM_3 + "\n" + L.MysticalShopM_4, ui.GetComponentInChildren<ScrollInfoPanel>().scrollText.GetComponentInChildren<UILabel>().text);
        // gang_gamble 1 leaves one play, so start sends the gamble.
        ui.startBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_GANG_GAMBLE") != null, 100));
    }

    // the guild's info names this member to take over from a leader gone: the take-over button sends it
    [Fact]
    public void TheMemberNamedToReplaceTheLeaderTakesOver()
    {
        OpenActivities();
        // Without a replacer in the guild info the take-over button is absent, so Press returns
        // false.
        Assert.False(bag.Press(GroupUI.singleton.infoPanel, "succeedBtn"));
        // A replacer_rid equal to this user's rid makes GroupM name him; the two frames after that
        // let the panel add the button.
        bag.server.Push("msg_notify_group_info", Lpc("([\"value\":([\"name\":\"lions\",\"level\":2,\"exp\":0,\"replacer_rid\":\"" + ME.GetRid() + "\",]),])"));
        Assert.True(Program.RunUntil(() => GroupM.GetGroupReplacer() == ME.GetRid(), 100));
        Program.RunUntil(() => false, 2);
        Assert.True(bag.Press(GroupUI.singleton.infoPanel, "succeedBtn"));
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_REPLACE_GROUP_LEADER") != null, 100));
    }

    [Fact]
    public void TheLeaderEditsTheAnnouncement()
    {
        Set("\"my_group_info\":([\"station\":\"" + L.GroupM_5 + "\",]),");
        OpenActivities();
        // The leader station set above gives the info panel its announce button.
        Assert.True(bag.Press(GroupUI.singleton.infoPanel, "announceBtn"));
        Type("welcome");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_UPDATE_GANG_DATA") != null, 100));
        // The typed text travels inside the gang data command, so the whole command is searched as
        // text; the guild info is also asked for again.
        Assert.Contains("welcome", bag.server.Last("CMD_UPDATE_GANG_DATA").ToString());
        Assert.NotNull(bag.server.Last("CMD_GROUP_INFO"));
    }

    // logged out with the guild screen open (its info unhooks from the guild info only in game), then in again: the skill
    // panel, which also watches the guild info, still takes the guild's level from it
    [Fact]
    public void LoggedOutWithTheGuildOpenAndInAgainTheSkillPanelTakesTheGuildLevel()
    {
        OpenActivities();
        ReconnectCtr.normalDisconnect = true; // as the system menu's logout
        // Logout goes back to the Login scene; logging in again with the fixture's account reaches
        // Pathing.
        Operation.CmdLogout.Go();
        Assert.True(Program.RunUntil(() => SceneM.CurrScene == "Login" && !SceneM.IsLoading, 200));
        Operation.CmdLogin.Go("bagger", "127.0.0.1", bag.server.port);
        Assert.True(Program.RunUntil(() => ME.isInGame && SceneM.CurrScene == "Pathing" && !SceneM.IsLoading, 200));
        Program.RunUntil(() => false, 2);
        // The skill button is found by its scene path and pressed.
        GameObject.Find("/新界面/RightMenu/Panel/技能").SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => SkillPanelController.singleton != null, 100));
        // The level 4 from this push appears in BaseSkillPanel.gangLevel, showing that the skill
        // panel still hears the guild info after the logout.
        bag.server.Push("msg_notify_group_info", Lpc("([\"value\":([\"name\":\"lions\",\"level\":4,\"exp\":0,]),])"));
        Assert.True(Program.RunUntil(() => BaseSkillPanel.gangLevel == 4, 100));
    }
}
