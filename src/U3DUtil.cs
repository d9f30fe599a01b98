/*
 * Static helpers over the scene hierarchy, two of them extension methods on GameObject; lookups
 * return null rather than throwing when nothing matches.
 */
using UnityEngine;

/// <summary>
/// 场景树的常用操作
/// </summary>
public static class U3DUtil
{
    // 按相对路径找子节点
    public static GameObject FindChild(this GameObject go, string path)
    {
        Transform t = go.transform.Find(path);
        return t == null ? null : t.gameObject;
    }

    // 在整棵子树里找路径以path结尾的节点
    public static GameObject FindChildDeep(this GameObject go, string path)
    {
        // Each level tries the path directly first, then searches each child's whole subtree in
        // order, returning the first hit; a deep match under the first child beats a shallower one
        // under a later child.
        Transform t = go.transform.Find(path);
        if (t != null) return t.gameObject;
        foreach (Transform c in go.transform)
        {
            GameObject found = FindChildDeep(c.gameObject, path);
            if (found != null) return found;
        }
        return null;
    }

    // 物体在场景里显示着
    public static bool IsVisible(GameObject go)
    {
        return go != null && go.activeInHierarchy;
    }

    public static T Get<T>(GameObject go) where T : Component
    {
        T c = go.GetComponent<T>();
        // Returns the existing component when present, so repeated calls do not add duplicates.
        return c != null ? c : go.AddComponent<T>();
    }

    public static T GetComponentInChildren<T>(GameObject go) where T : Component
    {
        // Includes inactive objects and go itself, so a component on go is the one returned.
        T[] all = go.GetComponentsInChildren<T>(true);
        return all.Length == 0 ? null : all[0];
    }

    public static T[] GetComponentsInChildren<T>(GameObject go) where T : Component
    {
        return go.GetComponentsInChildren<T>(true);
    }

    public static void SetActive(GameObject go, bool active)
    {
        go.SetActive(active);
    }

    public static void DelayDestroy(GameObject go)
    {
        Object.Destroy(go);
    }

    public static bool IsSamePoint(Vector3 a, Vector3 b)
    {
        // Example: (0,0,0) and (0.005,0,0) count as the same point.
        return Vector3.Distance(a, b) < 0.01f;
    }
}
