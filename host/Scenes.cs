// Unity's part in loading a level: the objects that level holds come up when SceneM enters it and go when it
// leaves. They are the prefab "scenes/<level>" of src/Resources/prefabs.txt (the Unity level the scene loaded), where a level has one.
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
    static readonly List<GameObject> current = new List<GameObject>();
    static bool hooked;
    static HashSet<GameObject> roots; // the root objects once the level came up

    public static void Hook()
    {
        if (hooked) return;
        hooked = true;
        SceneM.eventUnload += delegate(string scene)
        {
            foreach (GameObject go in current) Object.Destroy(go);
            current.Clear();
            // what the level's scripts put at the root (an instance's map) goes with it too, as Unity's level change takes it
            if (roots != null)
                foreach (GameObject go in Object.FindObjectsOfType(typeof(GameObject)))
                    if (go.transform.parent == null && !roots.Contains(go) && !Object.keptOnLoad.Contains(go)) Object.Destroy(go);
            roots = null;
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
            roots = new HashSet<GameObject>();
            foreach (GameObject root in Object.FindObjectsOfType(typeof(GameObject))) if (root.transform.parent == null) roots.Add(root);
        };
    }
}
