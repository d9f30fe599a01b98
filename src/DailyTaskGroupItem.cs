/*
 * One row of the daily task list. SetData stores the task id and name. SetComplete reads the
 * completion count, the required count and the done flag from DailyTaskM. Selecting the row makes
 * it the only highlighted task and tells DailyTaskUI to show it with rewardType 1.
 */
using UnityEngine;
using Logic;

/// <summary>
/// 每日任务列表的一项：任务名和完成次数，点了在每日任务界面选中它
/// </summary>
public class DailyTaskGroupItem : MonoBehaviour
{
    public static DailyTaskGroupItem selectedItem;
    public int taskID;
    public bool complete;
    public UILabel nameLabel;
    public UILabel progressLabel;
    public GameObject selectedOb;
    public GameObject completeOb;

    public void SetData(IRow row)
    {
        taskID = row.Query<int>("id");
        nameLabel.text = row.Query<string>("name");
        SetComplete();
    }

    // 刷新完成次数和完成标记
    public void SetComplete()
    {
        complete = DailyTaskM.IsTaskCompleted(taskID);
        // Shows done over required: two completions of a task whose request is 5 give "2/5".
        progressLabel.text = DailyTaskM.GetTaskCompletedNum(taskID) + "/" + DailyTaskM.GetTaskByID(taskID).Query<int>("request");
        completeOb.SetActive(complete);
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
        // The earlier selection is cleared first, and its nested call stops at the !selected
        // return.
        if (selectedItem != null && selectedItem != this)
            selectedItem.SetSelected(false);
        selectedItem = this;
        DailyTaskUI.singleton.rewardType = 1;
        DailyTaskUI.singleton.SetTaskSelected(taskID);
    }
}
