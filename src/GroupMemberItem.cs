/*
 * A member or join-request cell: Awake finds its Desc, OnLine and SelectOb children by name.
 * SetData fills them from an LPC mapping. A click moves the single static selection to this cell.
 */
using UnityEngine;
using Logic.LPC;

/// <summary>
/// 联盟成员（或入盟申请）列表的一格：名字、职位（申请时是等级），点了选中
/// </summary>
public class GroupMemberItem : MonoBehaviour
{
    public static GroupMemberItem selectedItem;

    public LPCValue data;
    public string rid = string.Empty;

    UILabel desc;
    UILabel online;
    GameObject selectOb;

    void Awake()
    {
        desc = U3DUtil.FindChild(gameObject, "Desc").GetComponent<UILabel>();
        online = U3DUtil.FindChild(gameObject, "OnLine").GetComponent<UILabel>();
        selectOb = U3DUtil.FindChild(gameObject, "SelectOb");
        selectOb.SetActive(false);
    }

    void OnClick()
    {
        // Clicking the selected cell keeps it; clicking another clears the old one first.
        if (selectedItem == this)
            return;
        if (selectedItem != null)
            selectedItem.SetSelected(false);
        SetSelected(true);
    }

    public void SetSelected(bool selected)
    {
        selectOb.SetActive(selected);
        if (selected)
            selectedItem = this;
    }

    public void SetData(LPCValue data)
    {
        this.data = data;
        // Null data empties the labels and rid.
        if (data == null)
        {
            rid = string.Empty;
            desc.text = string.Empty;
            online.text = string.Empty;
            return;
        }
        rid = data.AsMapping["rid"] != null ? data.AsMapping["rid"].AsString : string.Empty;
        desc.text = "[ffc75a]" + data.AsMapping["name"].AsString;
        // name must be present, and level too when station is absent.
        online.text = data.AsMapping["station"] != null ? data.AsMapping["station"].AsString : data.AsMapping["level"].AsInt.ToString();
    }
}
