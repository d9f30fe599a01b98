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
        // The condition never holds, so RunUntil lets both frames pass, giving the pressed
        // button's handler time to run before the caller checks.
        Program.RunUntil(() => false, 2);
    }

    [Fact]
    public void TheDebugWindowsSendTheirCommandsShowTheLogAndClose()
    {
        GameObject debug = new GameObject("Debug");
        GDSetTime time = debug.AddComponent<GDSetTime>();
        Press("重置系统时间");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_DEBUG_RESET_SERVER_TIME") != null, 100));
        Press("关闭");
        // A destroyed Unity component compares equal to null, so this shows the close button
        // removed the window.
        Assert.True(time == null);

        GDLog log = debug.AddComponent<GDLog>();
        App.log.Trace("DebugWindowTests", "a line for the log window");
        Assert.Contains((App.log as LogImpl).debugLogList, l => l.Contains("a line for the log window"));
        Press("关闭");
        Assert.True(log == null);
        // the combat window: invincibility through a server script, a won fight
        debug.AddComponent<GDCombat>();
        Press("设置无敌");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_DEBUG_EXECUTE_SCRIPT") != null, 100));
        // The script names the current character by its rid, so it acts on the logged-in user.
        Assert.Equal("RID(\"" + ME.GetRid() + "\")->apply_status(72)", bag.server.Last("CMD_DEBUG_EXECUTE_SCRIPT").AsMapping["script"].AsString);
        Press("战斗胜利");
        Assert.True(Program.RunUntil(() => bag.server.Last("CMD_DEBUG_SET_COMBAT_RESULT") != null, 100));
        Assert.Equal(28, bag.server.Last("CMD_DEBUG_SET_COMBAT_RESULT").AsMapping["result"].AsInt);
        UnityEngine.Object.Destroy(debug);
    }
}
