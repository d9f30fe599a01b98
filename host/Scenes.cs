// Unity's part in loading a level: the objects that level holds come up when SceneM enters it and go when it
// leaves. They are the prefab "scenes/<level>" of src/Resources/prefabs.txt (the Unity level the scene loaded), where a level has one.
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
    static readonly List<GameObject> current = new List<GameObject>();
    static bool hooked;

    public static void Hook()
    {
        if (hooked) return;
        hooked = true;
        SceneM.eventUnload += delegate(string scene)
        {
            foreach (GameObject go in current) Object.Destroy(go);
            current.Clear();
        };
        SceneM.eventLoaded += delegate(string scene)
        {
            GameObject prefab = Resources.Load("scenes/" + Application.loadedLevelName) as GameObject;
            if (prefab == null) return;
            GameObject go = (GameObject)Object.Instantiate(prefab);
            current.Add(go);
            // 新界面 is one of the scene's root objects in Unity: scripts find it as "/新界面"
            Transform ui = go.transform.Find("新界面");
            if (ui == null) return;
            ui.parent = null;
            current.Add(ui.gameObject);
        };
    }
}
