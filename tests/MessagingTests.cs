using System;
using System.Collections.Generic;
using System.Threading;
using GameServerStandIn;
using Logic;
using Logic.LPC;
using UnityEngine;
using Xunit;

public class MessagingTests : IDisposable
{
    /// <summary>
    /// Created with port 0; the tests use server.port for the port it actually listens on.
    /// </summary>
    readonly GameServer server = new GameServer(0);

    public MessagingTests()
    {
        Assert.True(Communicate.Connect("127.0.0.1", server.port));
    }

    public void Dispose()
    {
        Communicate.Disconnect();
        server.Dispose();
    }

    // what Scheduler.Update does each frame once the game is initialised
    static bool Frames(Func<bool> done)
    {
        // The short sleep in each round gives the server's data time to arrive before it is read.
        for (int i = 0; i < 200 && !done(); i++)
        {
            Thread.Sleep(5);
            Communicate.Update();
            MsgM.Update();
            Logic.Timer.Update();
            Engine.Frame();
        }
        return done();
    }

    static LPCValue Map(string key, int value)
    {
        LPCValue m = LPCValueFactory.CreateMapping();
        m.AsMapping.Add(key, LPCValueFactory.Create(value));
        return m;
    }

    [Fact]
    public void CommandArrivesAtTheServerWithItsArguments()
    {
        // Arguments arrive at the server under the keys select_rid and lineage_id.
        Operation.CmdUpgradeLineage.Go("r1", 7);
        Assert.True(Frames(() => server.Last("CMD_UPGRADE_LINEAGE") != null));
        LPCValue args = server.Last("CMD_UPGRADE_LINEAGE");
        Assert.Equal("r1", args.AsMapping["select_rid"].AsString);
        Assert.Equal(7, args.AsMapping["lineage_id"].AsInt);
    }

    [Fact]
    public void PushedMessageReachesItsHandler()
    {
        // Only the lines logged by Init are searched for the undefined-message warning.
        int logged = UnityEngine.Debug.lines.Count;
        RegisterCmds.Init();
        Assert.DoesNotContain(UnityEngine.Debug.lines.GetRange(logged, UnityEngine.Debug.lines.Count - logged), l => l.Contains("没有定义相关的消息"));
        // The flag is reset so that only the pushed message can set it.
        OptionM.buyVigor = false;
        // Pushes reach nobody until the server has seen the client connect.
        Assert.True(Frames(() => server.ClientCount == 1));
        server.Push("msg_notify_can_buy_vigor", Map("can_buy_vigor", 1));
        Assert.True(Frames(() => OptionM.buyVigor));
    }

    [Fact]
    public void DoneHookFiresForItsMessageUntilRemoved()
    {
        List<int> got = new List<int>();
        MsgM.RegisterDoneHook("MSG_ENTER_ROOM", "test", (cmd, para) => got.Add(-1));
        // the same owner registering again replaces its hook
        MsgM.RegisterDoneHook("MSG_ENTER_ROOM", "test", (cmd, para) => got.Add(para.AsMapping["rno"].AsInt));
        Assert.True(Frames(() => server.ClientCount == 1));
        server.Push("msg_enter_room", Map("rno", 710000));
        Assert.True(Frames(() => got.Count == 1));
        Assert.Equal(710000, got[0]);

        // Removal takes the lower-case name, and the lower-case push above already matched the
        // upper-case registration.
        MsgM.RemoveDoneHook("msg_enter_room", "test");
        server.Push("msg_enter_room", Map("rno", 1));
        // The vigor message comes after the room message, so buyVigor turning false signals that
        // the room message has been handled.
        server.Push("msg_notify_can_buy_vigor", Map("can_buy_vigor", 0));
        Assert.True(Frames(() => !OptionM.buyVigor || got.Count > 1));
        Assert.Single(got);
    }

    [Fact]
    public void EnteredRoomIsKnownBeforeTheHooksRun()
    {
        // App.Init starts AroundM; MsgCB's hook on MSG_ENTER_ROOM reads the room it recorded
        AroundM.Init();
        int seen = 0;
        // The query falls back to 0, so any other value means the room was recorded before the
        // hook ran.
        MsgM.RegisterDoneHook("MSG_ENTER_ROOM", "test", (cmd, para) => seen = AroundM.dbase.Query("current_room/rno", 0));
        Assert.True(Frames(() => server.ClientCount == 1));
        server.Push("msg_enter_room", Map("rno", 31002));
        Assert.True(Frames(() => seen != 0));
        Assert.Equal(31002, seen);
        MsgM.RemoveDoneHook("MSG_ENTER_ROOM", "test");
    }

    [Fact]
    public void WaitedMessageRunsItsTaskOrTimesOut()
    {
        LPCValue duelTime = LPCRestoreString.RestoreFromString("([\"start_time\":0,\"end_time\":0,])");
        string result = null;
        // A 5 second wait that the push below answers.
        Communicate.GSConnector.WaitMsgArrival("msg_duel_time", 5f, new Task((p, l) => result = "arrived"), new Task((p, l) => result = "timeout"));
        Assert.True(Frames(() => server.ClientCount == 1));
        server.Push("msg_duel_time", duelTime);
        Assert.True(Frames(() => result != null));
        Assert.Equal("arrived", result);

        result = null;
        // A 0.1 second wait with no push ends in its time-out task.
        Communicate.GSConnector.WaitMsgArrival("msg_duel_time", 0.1f, new Task((p, l) => result = "arrived"), new Task((p, l) => result = "timeout"));
        Assert.True(Frames(() => result != null));
        Assert.Equal("timeout", result);
        // come after its time-out, the message no longer runs the task
        server.Push("msg_duel_time", duelTime);
        // Frames pass so a late run of the arrival task would show.
        Frames(() => false);
        Assert.Equal("timeout", result);

        // waited for again before it came: the new wait replaces the old one, its time-out too
        result = null;
        Communicate.GSConnector.WaitMsgArrival("msg_duel_time", 0.1f, new Task((p, l) => result = "first"), new Task((p, l) => result = "first timeout"));
        Engine.Frame();
        Communicate.GSConnector.WaitMsgArrival("msg_duel_time", 5f, new Task((p, l) => result = "arrived"), new Task((p, l) => result = "timeout"));
        // The result staying null shows the replaced first wait's time-out did not run.
        Program.RunUntil(() => false, 60);
        Assert.Null(result);
        server.Push("msg_duel_time", duelTime);
        Assert.True(Frames(() => result != null));
        Assert.Equal("arrived", result);
        // once it came, its time-out no longer runs
        Frames(() => false);
        Assert.Equal("arrived", result);
    }

    [Fact]
    public void LostConnectionRaisesDisconnect()
    {
        int raised = 0;
        // The event is static, so the hook is removed at the end.
        MsgM.DisconnectHook hook = () => raised++;
        MsgM.eventDisconnect += hook;
        Assert.True(Frames(() => server.ClientCount == 1));
        server.DropClients();
        Assert.True(Frames(() => raised == 1));
        Assert.False(Communicate.IsConnected());
        MsgM.eventDisconnect -= hook;
    }

    [Fact]
    public void PacketIsTakenOnlyWhenWhole()
    {
        LPCValue v = Map("a", -5);
        // A negative number and a non-ASCII string both go through packing.
        v.AsMapping.Add("s", LPCValueFactory.Create("文字"));
        byte[] pkt = PktAnalyser.Pack(1234, v);
        List<byte> buffer = new List<byte>(pkt);
        // Dropping the last byte leaves an incomplete packet.
        buffer.RemoveAt(buffer.Count - 1);
        int id;
        LPCValue back;
        Assert.False(PktAnalyser.Unpack(buffer, out id, out back));
        buffer.Add(pkt[pkt.Length - 1]);
        // The missing byte is restored and a second whole packet appended.
        buffer.AddRange(pkt);
        Assert.True(PktAnalyser.Unpack(buffer, out id, out back));
        Assert.Equal(1234, id);
        Assert.Equal("文字", back.AsMapping["s"].AsString);
        // Only the first packet's bytes are consumed, leaving exactly one packet's length in the
        // buffer.
        Assert.Equal(pkt.Length, buffer.Count);
    }
}
