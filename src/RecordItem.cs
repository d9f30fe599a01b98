/*
 * Drives one row in a friend-request list. SetContent fills the row from a mapping and caches it;
 * a click marks the row, shows a detail list in FriendUI.descPanel and raises the static
 * OnClickEventHandler. The static lastItem holds the marked row, so marking one row clears the
 * mark on the one before.
 */
using UnityEngine;
using System.Collections.Generic;

public class RecordItem : MonoBehaviour
{
    public UILabel content;
    public UILabel times;

    public GameObject mask;

    public delegate void OnClickHandler(RecordItem sender);
    public static event OnClickHandler OnClickEventHandler;
    /// <summary>
    /// Shared by all rows, so only one mask shows at a time.
    /// </summary>
    public static RecordItem lastItem;

    public Logic.LPC.LPCValue itemValue;

    public string rid;

    void OnClick()
    {
        SoundPlay.Play("ef_btn_011", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
        if (lastItem != null)
        {
            lastItem.SetSelectedMask(false);
        }
        SetSelectedMask(true);

        // The cached mapping is applied again before the description is built from it.
        if (itemValue != null)
            SetContent(itemValue);

        lastItem = this;
        SetDesc();  
        // Fires after lastItem is updated, so handlers can read the new selection.
        OnClickEventHandler(this);
    }
	
	public void SetContent(Logic.LPC.LPCValue v)
	{
        // A null value leaves the row as it was, with the earlier itemValue and rid.
        if (v == null)
        {
            return;
        }
        itemValue = v;
        rid = v.AsMapping["rid"].AsString;
        content.text = string.Format(L.RecordItem_1, v.AsMapping["name"].AsString, v.AsMapping["level"].AsString, Logic.PlayerStyle.DescCN(v.AsMapping["style"].AsInt));
		times.text = string.Format(L.RecordItem_2, FriendUI.GetMD(v.AsMapping["ask_time"].AsString), FriendUI.GetHMS(v.AsMapping["ask_time"].AsString));
	}
	public void SetSelectedMask(bool isShow)
	{
		mask.SetActive(isShow);
	}

    public void SetDesc()
    {
        if (itemValue == null)
        {
            return;
        }
        int percent = 0;
        // Win rate uses integer math and is 0 when there were no challenges; 7 wins in 9
        // challenges gives 700/9 = 77.
        if (itemValue.AsMapping["challenge_times"].AsInt != 0)
            percent = (itemValue.AsMapping["win_times"].AsInt * 100) / itemValue.AsMapping["challenge_times"].AsInt;
        List<string> contentList = new List<string>() { 
            string.Format("{0}{1}{2}","[ffc75a]",itemValue.AsMapping["name"].AsString,"[d9d9d9]"),
            string.Format(L.RecordItem_3,itemValue.AsMapping["level"].AsString),
            string.Format(L.RecordItem_4,itemValue.AsMapping["ladder_rank"].AsInt),
            string.Format(L.RecordItem_5,percent),
            string.Format(L.RecordItem_6,itemValue.AsMapping["arena_score"].AsString)
        };
	    
		if(itemValue.AsMapping["online"].AsInt == 1)// 1为在线
        {
            contentList.Add(string.Format(L.RecordItem_7,"[d9d9d9]"));
        }
        else
        {
            contentList.Add(string.Format(L.RecordItem_8, "[8e8e8e]", FriendUI.GetDate(itemValue.AsMapping["last_logout_time"].AsString)));
        }  
        
        FriendUI.descPanel.UpdateText(contentList);

    }

    /// <summary>
    /// Clears the text, mask and cached value, but keeps rid and lastItem.
    /// </summary>
    public void Reset()
    {
        SetSelectedMask(false);
        content.text = string.Empty;
        times.text = string.Empty;
        itemValue = null;
    }

    private string ConverServetTime(int recordTime)
    {
        System.TimeSpan timeSpan = (System.DateTime.Now - Logic.GameUtil.GetServerTime(recordTime));

        // Within a day, the count is Hours+1 whenever Minutes is not negative, so 2h15m shows 3.
        if (timeSpan.Days < 1 && timeSpan.Hours >= 0)
        {
            return string.Format(L.RecordItem_9, timeSpan.Minutes >= 0 ? timeSpan.Hours + 1 : timeSpan.Hours);
        }

        System.DateTime time = Logic.GameUtil.GetServerTime(recordTime);
        // Each part is padded to two digits, so month 3 becomes "03".
        string month = time.Month < 10 ? string.Format("0{0}", time.Month) : time.Month.ToString();
        string day = time.Day < 10 ? string.Format("0{0}", time.Day) : time.Day.ToString();
        string hour = time.Hour < 10 ? string.Format("0{0}", time.Hour) : time.Hour.ToString();
        string minute = time.Minute < 10 ? string.Format("0{0}", time.Minute) : time.Minute.ToString();

        return string.Format(L.RecordItem_10, new object[] { month, day, hour, minute });

    }
}
