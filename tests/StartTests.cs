using System;
using System.IO;
using System.Linq;
using Logic;
using Logic.LPC;
using UnityEngine;
using Xunit;

// The program's start as the host runs it (host/Program.Start), once for all tests here.
public class StartTests
{
    /// <summary>
    /// A static readonly field runs Program.Start once, when the class is first used; other test
    /// classes read StartTests.started to make sure it has run.
    /// </summary>
    internal static readonly bool started = Program.Start();

    [Fact]
    public void StartInitialisesTheGameInItsFirstScene()
    {
        Assert.True(started);
        Assert.True(GameInitCtr.init);
        Assert.True(App.IsInit);
        Assert.Equal("Splash", SceneM.CurrScene);
        Assert.Equal(17777, GameSetting.GetAAAPort());
        Assert.NotNull(App.uiFont);
        Assert.NotNull(GameConfig_item.instance);
    }

    [Fact]
    public void AppInitRegistersEveryScene()
    {
        Assert.True(started);
        // The list ends with Splash, so later tests are left in the start's scene.
        foreach (string scene in new[] { "Login", "CharList", "CharCreate", "Pathing", "Instance", "Combat", "StaticMap",
            "Arena", "TaskInstance", "Newbie", "FullScreenUI", "WorldMap", "Empty", "Splash" })
        {
            SceneM.Instance.Load(scene, false);
            // One frame lets the load take effect before loadedLevelName is read.
            Engine.Frame();
            Assert.Equal(scene, Application.loadedLevelName);
        }
    }

    [Fact]
    public void EveryMessageHandlerIsRegisteredForItsMessage()
    {
        Assert.True(started);
        // Every exported, non-abstract MsgHandler is built with Activator.CreateInstance, so each
        // needs a public parameterless constructor.
        var handlers = typeof(App).Assembly.GetExportedTypes()
            .Where(t => typeof(MsgHandler).IsAssignableFrom(t) && !t.IsAbstract)
            .Select(t => ((MsgHandler)Activator.CreateInstance(t)).GetName().ToUpper()).ToList();
        // This keeps Assert.All from passing on an empty list.
        Assert.True(handlers.Count > 30);
        Assert.All(handlers, name => Assert.NotEqual(0, MsgM.MsgID(name)));
        Assert.DoesNotContain(Debug.lines, l => l.Contains("没有定义相关的消息"));

        // a server menu (content, tip and items, as the talk dialog reads them) reaches MenuM through its registered handler
        LPCValue menu = LPCValueFactory.CreateMapping();
        menu.AsMapping["content"] = LPCValueFactory.Create("hello");
        menu.AsMapping["tip"] = LPCValueFactory.Create(string.Empty);
        menu.AsMapping["items"] = LPCValueFactory.CreateArray();
        MsgM.Receive(MsgM.MsgID("MSG_MENU_OPENED"), menu);
        // Update runs after Receive so the handler has acted before MenuM is checked.
        MsgM.Update();
        Assert.Equal("hello", MenuM.CurrMenu.AsMapping["content"].AsString);
    }

    [Fact]
    public void AnUnreadableServerListShowsTheAlertAndQuits()
    {
        Assert.True(started);
        string config = Path.Combine(Application.streamingAssetsPath, "config.txt");
        // The file's text is kept and written back in finally, whatever the test's outcome.
        string keep = File.ReadAllText(config);
        GameObject ctr = null;
        try
        {
            File.WriteAllText(config, "serverlist=StreamingAssets/no-such-list.txt\n");
            ctr = new GameObject("GameInitCtr");
            ctr.AddComponent<GameInitCtr>();
            Engine.Frame();
            Assert.Equal(L.GameInitCtr_2, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);
            // The alert shows first, but the program has not quit yet.
            Assert.False(Application.quit);
            // five seconds later (in two frames: its start, meanwhile, does not get to make a second GameConfig, which the
            // next level change would take with the tables that every later test reads)
            Engine.Frame(5f);
            Engine.Frame();
            Assert.True(Application.quit);
        }
        finally
        {
            UnityEngine.Object.DestroyImmediate(ctr); // the process is gone: its start goes no further
            File.WriteAllText(config, keep);
            // The quit flag is reset so later tests see a running program.
            Application.quit = false;
        }
    }
}

public class EnterRoomTests
{
    [Fact]
    public void EnteringARoomLoadsTheSceneOfItsKind()
    {
        Assert.True(StartTests.started);
        Dbase d = new Dbase();
        d.Set("rid", "enter-room-user");
        d.Set("account", "enter-room-user"); // what every login's user has and the city reads: its account, no moor explored
        d.Set("moor_cp", LPCValueFactory.Create(new byte[0]));
        ME.user = new User(d);
        ME.isInGame = true;
        try
        {
            // Room 1001 loads WorldMap, 1003 StaticMap and 1002 Pathing; each needs the Update and
            // a frame before the scene is read.
            MsgM.Receive(MsgM.MsgID("MSG_ENTER_ROOM"), LPCRestoreString.RestoreFromString("([\"rno\":1001,])"));
            MsgM.Update();
            Engine.Frame();
            Assert.Equal("WorldMap", SceneM.CurrScene);

            MsgM.Receive(MsgM.MsgID("MSG_ENTER_ROOM"), LPCRestoreString.RestoreFromString("([\"rno\":1003,])"));
            MsgM.Update();
            Engine.Frame();
            Assert.Equal("StaticMap", SceneM.CurrScene);

            MsgM.Receive(MsgM.MsgID("MSG_ENTER_ROOM"), LPCRestoreString.RestoreFromString("([\"rno\":1002,])"));
            MsgM.Update();
            Engine.Frame();
            Assert.Equal("Pathing", SceneM.CurrScene);
            Assert.Equal("Pathing", Application.loadedLevelName);
        }
        finally
        {
            // back in the start's scene: the next login loads the city anew, its menus bound to the user that logs in
            ME.isInGame = false;
            SceneM.Instance.Load("Splash", false);
            Engine.Frame();
        }
    }
}
