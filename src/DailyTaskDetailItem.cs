/*
 * Fills one activity reward slot from a config row, or hides it when the row is null. SetSelected
 * keeps a single highlighted slot through the static selectedItem, then tells
 * DailyTaskUI.singleton to show this reward with rewardType 2.
 */
using UnityEngine;
using Logic;

/// <summary>
/// 每日任务界面下部的一个活跃度奖励：所需活跃度和等级要求，点了在界面里选中它
/// </summary>
public class DailyTaskDetailItem : MonoBehaviour
{
    public static DailyTaskDetailItem selectedItem;
    public int id;
    public UILabel activityLabel;
    public UILabel levelLabel;
    public GameObject selectedOb;
    public GameObject completedOb;

    // 没有配置的位置（row为空）不显示
    public void SetData(IRow row)
    {
        gameObject.SetActive(row != null);
        if (row == null)
            return;
        id = row.Query<int>("id");
        activityLabel.text = row.Query<int>("activity").ToString();
        levelLabel.text = DailyTaskM.GetActivityLevel(row);
    }

    public void SetCompleted(bool completed)
    {
        completedOb.SetActive(completed);
    }

    void OnClick()
    {
        SetSelected(true);
    }

    public void SetSelected(bool selected)
    {
        selectedOb.SetActive(selected);
        if (!selected)
            return;
        // The previous slot is unhighlighted first; that nested call returns early because
        // selected is false.
        if (selectedItem != null && selectedItem != this)
            selectedItem.SetSelected(false);
        selectedItem = this;
        // 2 marks an activity reward; task items set 1.
        DailyTaskUI.singleton.rewardType = 2;
        DailyTaskUI.singleton.SetActivitySelected(id);
    }
}
