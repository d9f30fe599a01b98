/*
 * Static registry of named Scene handlers. SceneM tracks the current and previous scene names and
 * raises unload and loaded events. Load runs the old scene's OnLeave at once and the new scene's
 * OnEnter one frame later, and IsLoading is true in between.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 场景管理：按名字切换登记的场景，先离开旧场景，下一帧进入新场景
/// </summary>
public class SceneM : MonoBehaviour
{
    public static SceneM Instance;
    public static string currScene = string.Empty;
    public static string PreScene = string.Empty;
    public static bool IsLoading;
    public static event SceneHook eventLoaded;
    public static event SceneHook eventUnload;

    static Dictionary<string, Scene> scenes = new Dictionary<string, Scene>();

    public static string CurrScene { get { return currScene; } }

    public static void RegisterScene(string name, Scene scene)
    {
        scenes[name] = scene;
    }

    // 场景管理器在第一个场景里，那个场景就是当前场景
    void Awake()
    {
        Instance = this;
        currScene = Application.loadedLevelName;
        // The manager object survives level loads, so Instance and its coroutines outlive the
        // scenes it switches.
        DontDestroyOnLoad(gameObject);
    }

    // reload：已在该场景时也重新进入；loading：载入时显示的界面
    public void Load(string name, bool reload, CommonLoading loading = null, bool async = false)
    {
        // A repeated Load of the current scene is ignored unless reload is set, so no events fire
        // for it.
        if (name == currScene && !reload) return;
        IsLoading = true;
        if (!string.IsNullOrEmpty(currScene))
        {
            // Unload listeners and OnLeave still see the old name in currScene, since it changes
            // only afterwards.
            if (eventUnload != null) eventUnload(currScene);
            Scene old;
            if (scenes.TryGetValue(currScene, out old)) old.OnLeave(currScene);
        }
        PreScene = currScene;
        currScene = name;
        // A second Load in the same frame cancels the first Enter, so only the newest scene is
        // entered and IsLoading stays true until then.
        StopAllCoroutines(); // 还没进入的场景不再进入：已离开了它
        StartCoroutine(Enter(name));
    }

    IEnumerator Enter(string name)
    {
        yield return null;
        // The name must have been registered; an unknown name throws here, and IsLoading stays
        // set.
        scenes[name].OnEnter(name);
        IsLoading = false;
        if (eventLoaded != null) eventLoaded(name);
    }
}
