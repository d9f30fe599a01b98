/*
 * Maps a scroll value from 0 to 1 onto a z offset of this transform, moving the content from its
 * Awake z toward smaller z by value * maxOffset. Drag handlers drive the value, and a flag blocks
 * ScrollDown while a drag is in progress.
 */
using UnityEngine;

/// <summary>
/// 拖动滚动的内容（各项的父物体）：拖它的项时沿 z 移动。视野从醒来时的位置起，沿 z 长 viewLength；
/// bounds 是内容的范围，value 是滚到哪里（0 最上，1 最下）；拖着时不自动滚到底。移动后通知 eventMoved
/// </summary>
public class Scrollable : MonoBehaviour
{
    public float viewLength = 1f;
    public Bounds bounds;
    public System.Action eventMoved;
    public float top { get; private set; }
    float startZ;
    float offset;
    bool dragging;

    void Awake()
    {
        startZ = transform.localPosition.z;
        top = transform.position.z;
    }

    float maxOffset
    {
        // When the content is shorter than the view this is 0, so nothing scrolls.
        get { return Mathf.Max(0f, bounds.size.z - viewLength); }
    }

    public float value
    {
        // With nothing to scroll, value reads 1, the bottom.
        get { return maxOffset == 0f ? 1f : offset / maxOffset; }
        set
        {
            offset = Mathf.Clamp01(value) * maxOffset;
            Vector3 p = transform.localPosition;
            transform.localPosition = new Vector3(p.x, p.y, startZ - offset);
            if (eventMoved != null)
                eventMoved();
        }
    }

    public void ScrollDown()
    {
        if (!dragging)
            value = 1f;
    }

    public void DragStartHandle(GameObject sender)
    {
        dragging = true;
    }

    public void DragEndHandler(GameObject sender)
    {
        dragging = false;
    }

    // 拖过一屏高滚过一个视野
    public void DragHandler(GameObject sender, Vector2 delta)
    {
        if (maxOffset > 0f)
            value = (offset + delta.y / Screen.height * viewLength) / maxOffset;
    }
}
