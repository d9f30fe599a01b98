/*
 * Reposition lays out the direct children in one row at cellWidth spacing. In XMidAxis mode the
 * row is centered on local x = 0.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 按格子大小横排子物体；XMidAxis：整排以 W 的中点为中心
/// </summary>
public class Grid : MonoBehaviour
{
    public enum Dir { XAxis, XMidAxis }

    public float cellWidth = 100f;
    public float cellHigh = 100f;
    public float W;
    public float H;
    public Dir appandDir = Dir.XAxis;

    public static Grid Get(GameObject go)
    {
        return U3DUtil.Get<Grid>(go);
    }

    /// <summary>
    /// A new list on each read, in child order.
    /// </summary>
    public List<Transform> children
    {
        get
        {
            List<Transform> ret = new List<Transform>();
            for (int i = 0; i < transform.childCount; i++)
                ret.Add(transform.GetChild(i));
            return ret;
        }
    }

    public void Reposition()
    {
        List<Transform> list = children;
        // Three children 100 apart give x0 = -100 and positions -100, 0, 100; XAxis starts them at
        // 0.
        float x0 = appandDir == Dir.XMidAxis ? -(list.Count - 1) * cellWidth / 2f : 0f;
        for (int i = 0; i < list.Count; i++)
            list[i].localPosition = new Vector3(x0 + i * cellWidth, 0f, 0f);
    }
}
