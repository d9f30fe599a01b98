/*
 * Instantiates a prefab and, given a parent, parents the copy and restores the prefab's local
 * position, rotation and scale, since setting parent keeps world values. InstantiateLayer also
 * sets the copy and every descendant to the parent's layer through recursive SetLayer.
 */
using UnityEngine;

/// <summary>
/// 实例化预设并挂到父节点下，保留预设的局部位置、旋转和缩放
/// </summary>
public static class GameObjectLoader
{
    public static GameObject Instantiate(GameObject prefab, Transform parent)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (parent != null)
        {
            Transform t = go.transform;
            t.parent = parent;
            t.localPosition = prefab.transform.localPosition;
            t.localRotation = prefab.transform.localRotation;
            t.localScale = prefab.transform.localScale;
        }
        return go;
    }

    // 并把层设成父节点的层
    public static GameObject InstantiateLayer(GameObject prefab, Transform parent)
    {
        GameObject go = Instantiate(prefab, parent);
        if (parent != null) SetLayer(go.transform, parent.gameObject.layer);
        return go;
    }

    static void SetLayer(Transform t, int layer)
    {
        t.gameObject.layer = layer;
        // foreach on a Transform visits direct children, so the recursion covers the whole
        // hierarchy.
        foreach (Transform c in t) SetLayer(c, layer);
    }
}
