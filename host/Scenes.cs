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
            // 新界面 and 模型 are among the scene's root objects in Unity: scripts find them as "/新界面", "/模型/..."
            foreach (string root in new[] { "新界面", "模型" })
            {
                Transform t = go.transform.Find(root);
                if (t == null) continue;
                t.parent = null;
                current.Add(t.gameObject);
            }
        };
    }
}
