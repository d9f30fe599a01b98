/*
 * The static selectItem holds the one highlighted gift. A click deselects it, then selects this
 * item, which records itself and shows its name in VipUI's info panel.
 */
using UnityEngine;
using Logic.LPC;

/// <summary>
/// VIP礼包里的一样东西，点了显示说明；同时只有一个选中
/// </summary>
public class VipGiftItem : MonoBehaviour
{
    public static VipGiftItem selectItem;

    public UILabel nameLabel;
    public GameObject selectOb;

    public void SetData(LPCValue data)
    {
        // Null data hides the item; the name is set only for a mapping with a name key, otherwise
        // the previous text stays.
        gameObject.SetActive(data != null);
        if (data != null && data.IsMapping && data.AsMapping.ContainsKey("name"))
            nameLabel.text = data.AsMapping["name"].AsString;
    }

    // 选中的礼物在VIP界面的信息栏里说明（礼物只有名字）
    public void SetSelected(bool selected)
    {
        selectOb.SetActive(selected);
        if (selected)
        {
            // Deselecting does not clear selectItem; only a new selection replaces it.
            selectItem = this;
            VipUI.singleton.ShowGiftInfo(nameLabel.text);
        }
    }

    void OnClick()
    {
        if (selectItem != null)
            selectItem.SetSelected(false);
        SetSelected(true);
    }
}
