/*
 * Registers two scene handlers with SceneM, loads Splash, and puts a SceneM component on an
 * object. It then loads Login and CharCreate, recording the static unload and loaded hooks; each
 * load finishes within one Engine.Frame.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SceneTests
{
    [Fact]
    public void LoadLeavesTheOldSceneAndEntersTheNewOne()
    {
        // as App.RegisterScene does, with SceneM on the first scene's object
        SceneM.RegisterScene("Login", new LoginScene());
        SceneM.RegisterScene("CharCreate", new CharCreateScene());
        Engine.Frame(); // a scene load other tests left pending finishes first
        // Loading Splash first makes the first unload event name Splash.
        Application.LoadLevel("Splash");
        new GameObject("SceneM").AddComponent<SceneM>();
        List<string> events = new List<string>();
        SceneHook unload = s => events.Add("unload " + s), loaded = s => events.Add("loaded " + s);
        SceneM.eventUnload += unload;
        SceneM.eventLoaded += loaded;

        SceneM.Instance.Load("Login", true, null, false);
        Assert.True(SceneM.IsLoading);
        Engine.Frame();
        Assert.False(SceneM.IsLoading);
        Assert.Equal("Login", SceneM.CurrScene);
        Assert.Equal("Login", Application.loadedLevelName);

        SceneM.Instance.Load("CharCreate", false, CommonLoading.New(), true);
        Engine.Frame();
        // The two CharCreate loads together produce only one unload/loaded pair in the recorded
        // events.
        SceneM.Instance.Load("CharCreate", false);
        Engine.Frame();
        Assert.Equal("CharCreate", SceneM.CurrScene);
        Assert.Equal("Login", SceneM.PreScene);
        Assert.Equal("CharCreate", Application.loadedLevelName);
        Assert.Equal(new[] { "unload Splash", "loaded Login", "unload Login", "loaded CharCreate" }, events.ToArray());

        // The events are static, so the handlers are removed to keep them out of later tests.
        SceneM.eventUnload -= unload;
        SceneM.eventLoaded -= loaded;
    }
}
