using System;
using Logic;
using UnityEngine;
using Xunit;

// The debug windows (IMGUI), put up on an object as a debug scene holds them, pressed by caption
public class DebugWindowTests : IDisposable
{
    readonly BagTests bag = new BagTests();

    public void Dispose() { bag.Dispose(); }

    static void Press(string caption)
    {
        GUI.Press(caption);
        Program.RunUntil(() => false, 2);
    }

    [Fact]
    public void TheServerTimeWindowResetsTheServerTimeAndEachWindowCloses()
    {
        GameObject debug = new GameObject("Debug");
        GDSetTime time = debug.AddComponent<GDSetTime>();
        Press("重置系统时间");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_DEBUG_RESET_SERVER_TIME") != null, 100));
        Press("关闭");
        Assert.True(time == null);

        GDLog log = debug.AddComponent<GDLog>();
        App.log.Trace("DebugWindowTests", "a line for the log window");
        Assert.Contains((App.log as LogImpl).debugLogList, l => l.Contains("a line for the log window"));
        Press("关闭");
        Assert.True(log == null);
        UnityEngine.Object.Destroy(debug);
    }
}
