using System;
using GameServerStandIn;
using Logic;
using Logic.LPC;
using UnityEngine;
using Xunit;

// The GM window of the first level (host/Program.Start), for a character with the GM privilege
public class GMTests : IDisposable
{
    readonly GameServer server = new GameServer(0);

    public void Dispose()
    {
        Communicate.Disconnect();
        server.Dispose();
    }

    void LogIn(string account, int privilege)
    {
        Assert.True(StartTests.started);
        server.AddChar(account, account, 1, privilege);
        Operation.CmdLogin.Go(account, "127.0.0.1", server.port);
        // Waits until the user is in game and no scene is loading, so the GM window reads the new
        // privilege.
        Assert.True(Program.RunUntil(() => ME.isInGame && !SceneM.IsLoading, 200));
    }

    void Press(string caption)
    {
        GUI.Press(caption);
        Program.RunUntil(() => false, 2);
    }

    [Fact]
    public void AGmSilencesARecentSpeakerAndAPlayerHasNoGmWindow()
    {
        Assert.True(StartTests.started);
        GM gm = UnityEngine.Object.FindObjectOfType<GM>();
        LogIn("player", 0);
        Assert.False(gm.enableGM);
        Communicate.Disconnect();

        LogIn("admin", 100);
        Assert.True(gm.enableGM);
        // A type 3 chat from another speaker puts a name into the chat history, which the GM
        // window's refresh lists as a button to press.
        server.Push("msg_chat", LPCRestoreString.RestoreFromString("([\"type\":3,\"sender_name\":\"bob\",\"message\":\"hi\",])"));
        Assert.True(Program.RunUntil(() => ChatRoomM.History.Count > 0, 100));
        Press("GM功能");
        Press("刷新");
        Press("bob");
        Press("禁言");
        Assert.True(Program.RunUntil(() => server.Last("CMD_ADMIN_FORBID_SAY") != null, 100));
        Assert.Equal("bob", server.Last("CMD_ADMIN_FORBID_SAY").AsMapping["name"].AsString);
        // Both the silenced name and the time come from the GM window's own choice, not from the
        // chat.
        Assert.Equal(10000, server.Last("CMD_ADMIN_FORBID_SAY").AsMapping["time"].AsInt);
    }
}
