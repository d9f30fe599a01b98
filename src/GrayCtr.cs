/*
 * Keeps the set of grayed objects. StartGray and StopGray recolor every UIWidget under the object,
 * inactive ones included, only when membership changes, so repeat calls do nothing. Widgets become
 * gray, and are restored to white, not to their earlier color.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 置灰：灰掉的按钮调暗显示，调用者据IsGray不再响应
/// </summary>
public static class GrayCtr
{
    static HashSet<GameObject> grays = new HashSet<GameObject>();

    public static void StartGray(GameObject go)
    {
        if (!grays.Add(go)) return;
        foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true)) w.color = Color.gray;
    }

    public static void StopGray(GameObject go)
    {
        if (!grays.Remove(go)) return;
        foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true)) w.color = Color.white;
    }

    public static bool IsGray(GameObject go)
    {
        return go != null && grays.Contains(go);
    }

    public static void SetGrayType(GameObject go, bool gray)
    {
        if (gray) StartGray(go); else StopGray(go);
    }
}
