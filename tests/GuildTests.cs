using System;
using Logic;
using Logic.LPC;
using UnityEngine;
using Xunit;

// Friends and the guild (prefabs/Group/Group) of a logged-in user
public class GuildTests : IDisposable
{
    readonly BagTests bag = new BagTests();

    public void Dispose() { bag.Dispose(); }

    static LPCValue Lpc(string s) { return LPCRestoreString.RestoreFromString(s); }

    static string Card(string rid)
    {
        return "([\"einfo\":([\"is_user\":1,\"rid\":\"" + rid + "\",\"name\":\"bob\",\"style\":1,\"level\":20,\"rep_level\":1,\"str\":1,\"int\":1,\"dex\":1,\"vit\":1,\"max_hp\":1,"
            + "\"damage\":1,\"defense\":1,\"magic_defense\":1,\"speed\":1,\"accuracy\":1,\"dodge\":1,\"deadly_attack\":1,\"puncture_damage\":1,\"penetrate_damage\":1,]),])";
    }

    [Fact]
    public void APlayerFromAChatLinkIsAskedToBeAFriendButNotOneself()
    {
        ChatUI chat = UnityEngine.Object.FindObjectOfType<ChatUI>();
        Program.RunUntil(() => false, 2);
        bag.server.Push("msg_chat", Lpc("([\"type\":3,\"sender_name\":\"bob\",\"message\":\"[url=user:bob-1]bob[/url] hi\",])"));
        UILabel line = chat.smallText.GetComponentInChildren<UILabel>();
        Assert.True(Program.RunUntil(() => line.text.Contains("bob"), 200));
        line.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_GET_TAG_CONTENT") != null, 100));
        Assert.Equal("user:bob-1", bag.server.Last("CMD_GET_TAG_CONTENT").AsMapping["url"].AsString);

        // one's own card: no friend request
        bag.server.Push("msg_tag_content", Lpc(Card(ME.GetRid())));
        Assert.True(Program.RunUntil(() => InfoDialog.singleton != null, 100));
        Assert.True(GrayCtr.IsGray(InfoDialog.singleton.addFriendBtn));
        InfoDialog.singleton.addFriendBtn.SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        Assert.True(MenuFactory.dialog == null);

        bag.server.Push("msg_tag_content", Lpc(Card("bob-1")));
        Assert.True(Program.RunUntil(() => !GrayCtr.IsGray(InfoDialog.singleton.addFriendBtn), 100));
        InfoDialog.singleton.addFriendBtn.SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        U3DUtil.FindChildDeep(MenuFactory.dialog, "confirmButton").SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_FRIEND_SEND_REQUEST") != null, 100));
        Assert.Equal("bob-1", bag.server.Last("CMD_FRIEND_SEND_REQUEST").AsMapping["target_rid"].AsString);
        Assert.True(GrayCtr.IsGray(InfoDialog.singleton.addFriendBtn));
    }
}
