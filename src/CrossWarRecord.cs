/*
 * Shows the match records of the player's own group, four per page with the newest first. Awake
 * fills page 0 and refreshes the current page on two group messages; the win/lose message first
 * passes its payload to CrossWarM.RefreshCrossRecord. OnDestroy removes both hooks under the
 * instance-ID key. ShowGroup draws a page and sets pageIndex, and the arrow handlers move it one
 * page at a time.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using Logic.LPC;

public class CrossWarRecord : MonoBehaviour
{
    const int PAGE_SIZE = 4;
    public List<GameObject> recordItems;
    public GameObject prePage;
    public GameObject nextPage;
    public UILabel pageLabel;
    public UILabel titleLabel;
    private int pageIndex = 0;
    public UIGrid grid;

    void Awake()
    {
        Scheduler.Call(new Scheduler.SafeCallFunc(()=>
        {
            titleLabel.text = L.CrossWarRecord_1;
            UpdateMember(pageIndex);
            Logic.MsgM.RegisterDoneHook("MSG_CROSS_GROUP_RECORD", gameObject.GetInstanceID().ToString(),
                delegate(string cmd, Logic.LPC.LPCValue para)
                {
                    UpdateMember(pageIndex);
                });

            Logic.MsgM.RegisterDoneHook("MSG_CROSS_GROUP_WIN_LOSE", gameObject.GetInstanceID().ToString(),
                delegate(string cmd, Logic.LPC.LPCValue para)
                {
                    Logic.CrossWarM.RefreshCrossRecord(para);
                    UpdateMember(pageIndex);
                });

            prePage.GetComponent<CButton>().ClickHandler += PageDown;
            nextPage.GetComponent<CButton>().ClickHandler += PageUp;
        }));
    }

    void OnDestroy()
    {
        Scheduler.Call(new Scheduler.SafeCallFunc(()=>
        {
            Logic.MsgM.RemoveDoneHook("MSG_CROSS_GROUP_RECORD", gameObject.GetInstanceID().ToString());
            Logic.MsgM.RemoveDoneHook("MSG_CROSS_GROUP_WIN_LOSE", gameObject.GetInstanceID().ToString());
        }));
    }

    void OnEnable()
    {
        // The record view shows no buttons and puts the info panel back into chat mode.
        if (CrossWar.singleton == null) return;
        CrossWar.singleton.ClearButtons();
        CrossWar.singleton.isChat = true;
        CrossWar.singleton.ShowInfo(ChatUIM.chatMsg);
    }

    private void UpdateMember(int index)
    {
        if (!gameObject.activeInHierarchy) return;
        ShowGroup(index);
        if (grid != null)
        {
            grid.Reposition();
        }
    }

    /// <summary>
    /// 页数（从零开始）
    /// </summary>
    public void ShowGroup(int page)
    {
        if (!gameObject.activeInHierarchy) return;

        LPCMapping myTeam = Logic.CrossWarM.GetMyTeamData();
        if (myTeam == null)
            return;
        string level = myTeam["type"].AsString;
        string group = myTeam["group"].AsString;
        LPCArray logs = Logic.CrossWarM.GetCrossRecord(level, group);
        // With no records both arrows get the second sprite name, and the rows and pageIndex stay
        // unchanged.
        if (logs == null)
        {
            prePage.GetComponent<UISprite>().spriteName = "箭头（置灰）";
            nextPage.GetComponent<UISprite>().spriteName = "箭头（置灰）";
            return;
        }

        pageIndex = page;
        int startIndex = page * PAGE_SIZE;
        for (int i = 0; i < PAGE_SIZE; i++)
        {
            // Records are read from the end of the array backwards. With 10 records, page 1 shows
            // logs[5] down to logs[2]. On page 2, slots 0 and 1 show logs[1] and logs[0], and
            // slots 2 and 3 get null, which hides them.
            int index = logs.Count - (startIndex + i);
            if (index > 0)
            {
                recordItems[i].GetComponent<CrossWarRecordItem>().SetData(logs[index-1]);
            }
            else
            {
                recordItems[i].GetComponent<CrossWarRecordItem>().SetData(null);
            }
        }

        if (page > 0)
        {
            prePage.GetComponent<UISprite>().spriteName = "箭头";
        }
        else
        {
            prePage.GetComponent<UISprite>().spriteName = "箭头（置灰）";
        }

        if (logs.Count > (startIndex + 4) )
        {
            nextPage.GetComponent<UISprite>().spriteName = "箭头";
        }
        else
        {
            nextPage.GetComponent<UISprite>().spriteName = "箭头（置灰）";
        }

        // Total pages round up: 10 records give 9/4+1 = 3.
        pageLabel.text = string.Format(L.GroupRecordPanel_3, page + 1, (logs.Count - 1) / 4 + 1);
    }

    // << 点击回退一页
    private void PageDown(GameObject sender)
    {
        if (pageIndex <= 0) return;
        // Decrements before drawing; ShowGroup then stores the same value again.
        ShowGroup(--pageIndex);
    }

    // 点击前进一页 >> 
    private void PageUp(GameObject sender)
    {
        LPCMapping myTeam = Logic.CrossWarM.GetMyTeamData();
        if (myTeam == null)
            return;
        string level = myTeam["type"].AsString;
        string group = myTeam["group"].AsString;
        LPCArray logs = Logic.CrossWarM.GetCrossRecord(level, group);
        // A next page exists only when records remain past the current page: with 8 records on
        // page 1, 8 <= 8 stops.
        if (null == logs || logs.Count <= (pageIndex + 1) * PAGE_SIZE) return;
        ShowGroup(++pageIndex);
    }
}
