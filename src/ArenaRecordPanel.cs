/*
 * Shows the arena battle log. Each ShowRecordPanel call puts a return button in the shared info
 * panel, rebuilds the record rows from ArenaM.GetRecord and pads the list to at least four rows.
 * Update redraws the defeat cooldown each frame.
 */
using Logic;
using System.Collections.Generic;
using UnityEngine;

public class ArenaRecordPanel : MonoBehaviour
{
    public GameObject itemPrefab;
    public Texture returnBtn;
    public UIGrid grid;
    public UILabel remainTimes;
    public UILabel time;
    public UILabel cooldown;

    /// <summary>
    /// Row objects created by InitRecord; ClearRecords destroys and empties them before each
    /// rebuild.
    /// </summary>
    private List<GameObject> recordItems = new List<GameObject>();

    public void ShowRecordPanel()
    {
        ShowRecordBtns();
        
        InitRecord();
        ShowRecordInfo();
        // 胜利次数
        time.text = string.Empty;
        // 总挑战次数
        remainTimes.text = string.Format(Logic.L.ArenaRecordPanel_1, ArenaM.GetRemainTimes());
    }

    // 初始化挑战纪录
    private void InitRecord()
    {
        ClearRecords();
        LPC.LPCValue record = ArenaM.GetRecord();

        // A missing or non-array record value just gives the padding rows.
        if (record != null && record.IsArray)
        {
            for (int i = 0; i < record.AsArray.Count; i++)
            {
                GameObject item = GameObjectLoader.InstantiateLayer(itemPrefab, grid.transform);
                item.SetActive(true);
                recordItems.Add(item);
                item.GetComponent<ArenaRecordItem>().ShowRecord(record.AsArray[i]);
            }
        }

        // 补足记录
        while (recordItems.Count < 4)
        {
            // Padding rows get ShowRecord(null), which blanks their label; with 1 record, 3 blank
            // rows are added, and with 4 or more, none.
            GameObject item = GameObjectLoader.InstantiateLayer(itemPrefab, grid.transform);
            recordItems.Add(item);
            item.SetActive(true);
            item.GetComponent<ArenaRecordItem>().ShowRecord(null);
        }
        // Lays out the new rows; the old ones are already gone because ClearRecords used
        // DestroyImmediate, whereas Destroy would keep them until the end of the frame.
        grid.Reposition();
    }

    private void Update()
    {
        Scheduler.Call(delegate() {
            // Same hours, minutes and seconds split as the ladder tab, e.g. t = 59 shows 00, 00,
            // 59; at zero or below the label is cleared.
            var t = ArenaM.GetLadderFailTime() - Communicate.ServerTime;
            if (t > 0)
            {
                // 冷却时间
                cooldown.text = string.Format(Logic.L.ArenaRecordPanel_2, (t / 3600).ToString("D2"), ((t % 3600) / 60).ToString("D2"), (t % 60).ToString("D2"));
            }
            else
            {
                cooldown.text = string.Empty;
            }
        });
    }

    private void ClearRecords()
    {
        foreach (GameObject record in recordItems)
        {
            DestroyImmediate(record);
        }
        recordItems.Clear();
    }

    private void ShowRecordBtns()
    {
        Arena.singleton.infoPanel.ClearButton();
        Arena.singleton.infoPanel.AddButton(returnBtn, (index) => { Operation.CmdLeaveArena.Go(); });
    }

    private void ShowRecordInfo()
    {
        // Clears the shared info text, which the other tabs fill.
        Arena.singleton.infoPanel.UpdateText(string.Empty);
    }
}
