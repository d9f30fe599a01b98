/*
 * One entry in an activity's reward list. SetItem stores the reward value and, when it is a
 * mapping, writes its optional color prefix plus its name into the label and loads its icon. The
 * Set methods toggle marker objects, and a click raises itemSelected so the owning panel can move
 * the selection.
 */
using UnityEngine;
using Logic.LPC;

/// <summary>
/// 活动奖励列表的一项：data 是奖励（icon、name、desc、color），点了通知 itemSelected
/// </summary>
public class ActivityItem : MonoBehaviour
{
    public delegate void ItemSelected(ActivityItem item);

    public event ItemSelected itemSelected;
    public LPCValue data;
    public UITexture icon;
    public UILabel nameLabel;
    public UILabel numLabel;
    public GameObject selectedOb;
    public GameObject completedOb;
    public GameObject killedOb;

    public void SetItem(LPCValue data)
    {
        this.data = data;
        // Null or non-mapping data is still stored in data, but the labels and icon are left
        // unchanged.
        if (data == null || !data.IsMapping)
            return;
        if (data.AsMapping["name"] != null)
            nameLabel.text = (data.AsMapping["color"] != null ? data.AsMapping["color"].AsString : string.Empty) + data.AsMapping["name"].AsString;
        if (data.AsMapping["icon"] != null)
            ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(data.AsMapping["icon"].IsInt ? data.AsMapping["icon"].AsInt.ToString() : data.AsMapping["icon"].AsString), icon);
    }

    public void SetSelected(bool selected)
    {
        selectedOb.SetActive(selected);
    }

    public void SetCompleted(bool completed)
    {
        completedOb.SetActive(completed);
    }

    // 悬赏的头目已被击杀
    public void SetKilled(bool killed)
    {
        killedOb.SetActive(killed);
    }

    public void SetNum(int num)
    {
        numLabel.text = num.ToString();
    }

    void OnClick()
    {
        if (itemSelected != null)
            itemSelected(this);
    }
}
