/*
 * Links a scrollable list to a slider and reports items that cross the edges of the view. Start
 * hands the linking to Scheduler.Call; after that the slider drives scrollableOb.value, and each
 * move updates the slider and checks every child against the visible band.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 自动增长的滚动列表（聊天记录）：开始时请列表排好它的项（InitScrollHandler），scrollableOb 是被拖动的内容，
/// slider 显示、也能拖动滚到哪里；内容移动后，滚出视野的项通知 HideItemHandler，滚回来的通知 ShowItemHandler（isTop：在上方）
/// </summary>
public class AutoIncreasable : MonoBehaviour
{
    public delegate void InitHandler();

    public delegate void ItemHandler(Transform item, bool isTop);

    public InitHandler InitScrollHandler;
    public ItemHandler ShowItemHandler;
    public ItemHandler HideItemHandler;
    public Scrollable scrollableOb;
    public CSlider slider;
    /// <summary>
    /// Holds the children currently reported as hidden, so a hide or show callback fires only when
    /// an item changes side, not on every move.
    /// </summary>
    HashSet<Transform> hidden = new HashSet<Transform>();

    void Start()
    {
        Scheduler.Call(delegate()
        {
            scrollableOb.eventMoved += OnMoved;
            slider.OnSliderChanged += delegate(float v) { scrollableOb.value = v; };
            if (InitScrollHandler != null)
                InitScrollHandler();
        });
    }

    public void UpdateSlider()
    {
        slider.sliderValue = scrollableOb.value;
    }

    public void SetScrollDown()
    {
        scrollableOb.ScrollDown();
    }

    void OnMoved()
    {
        UpdateSlider();
        foreach (Transform t in scrollableOb.transform)
        {
            // Positions are compared on z: below top counts as above the view, and beyond top plus
            // viewLength counts as below it. For example, with top 0 and viewLength 10, items with
            // z from 0 to 10 stay visible.
            bool isTop = t.position.z < scrollableOb.top;
            bool outside = isTop || t.position.z > scrollableOb.top + scrollableOb.viewLength;
            if (outside && hidden.Add(t) && HideItemHandler != null)
                HideItemHandler(t, isTop);
            else if (!outside && hidden.Remove(t) && ShowItemHandler != null)
                ShowItemHandler(t, isTop);
        }
    }
}
