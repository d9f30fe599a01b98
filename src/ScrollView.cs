/*
 * Adds an item count and a jump-to-item on top of the items list of ScrollViewInfoPanel.
 */
using UnityEngine;

/// <summary>
/// 可拖动的列表：ScrollViewInfoPanel 的格子，加上格数和滚到某一格
/// </summary>
public class ScrollView : ScrollViewInfoPanel
{
    public int GetCount()
    {
        return items.Count;
    }

    // 拖动面板移到第 index 格
    public void ShowItem(int index)
    {
        GameObject item = GetItem(index);
        if (item == null || dragPanel == null)
            return;
        Vector3 pos = item.transform.localPosition;
        // Moves the panel to the negated item position, which brings that item to the panel
        // origin; a missing item or panel does nothing.
        dragPanel.transform.localPosition = new Vector3(-pos.x, -pos.y, 0f);
    }
}
