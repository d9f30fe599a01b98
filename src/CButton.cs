/*
 * Forwards NGUI's click, hover and double-click messages to delegates, passing the button's own
 * GameObject, and an unset delegate ignores the event. The handlers are plain fields, so assigning
 * with = replaces any earlier handler.
 */
using UnityEngine;

/// <summary>
/// 按钮：把NGUI发来的点击、悬停、双击交给各自的处理函数
/// </summary>
public class CButton : MonoBehaviour
{
    public delegate void Click(GameObject sender);

    public delegate void Hover(GameObject sender, bool selected);

    public Click ClickHandler;
    public Hover HoverHandler;
    public Click DoubleClickHandler;

    void OnClick()
    {
        if (ClickHandler != null) ClickHandler(gameObject);
    }

    void OnHover(bool selected)
    {
        if (HoverHandler != null) HoverHandler(gameObject, selected);
    }

    void OnDoubleClick()
    {
        if (DoubleClickHandler != null) DoubleClickHandler(gameObject);
    }
}
