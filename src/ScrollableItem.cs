/*
 * Holds one list entry and its optional display object; Hide and Show toggle every UIWidget
 * beneath that object, inactive ones included.
 */
using UnityEngine;

/// <summary>
/// 滚动列表的一项：index 是它在列表里的序号，itemGameObject 是显示它的物体（列表排到它时才有）；
/// Appear 显示上去，Disappear 销毁物体，Hide、Show 在滚出、滚回视野时关上、打开它的控件（物体留着占住位置）
/// </summary>
public class ScrollableItem
{
    public int index;
    public GameObject itemGameObject;

    public virtual void Appear()
    {
        Show();
    }

    public void Disappear()
    {
        if (itemGameObject != null)
            Object.Destroy(itemGameObject);
        // After this, Show, Hide and Appear need itemGameObject to be set again.
        itemGameObject = null;
    }

    public void Show()
    {
        SetWidgets(true);
    }

    public void Hide()
    {
        SetWidgets(false);
    }

    void SetWidgets(bool enable)
    {
        foreach (UIWidget w in itemGameObject.GetComponentsInChildren<UIWidget>(true))
            w.enabled = enable;
    }
}
