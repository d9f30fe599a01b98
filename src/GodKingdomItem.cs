/*
 * Start takes the item's index from its object's position in GodKingdomUI.singleton.items. A click
 * clears the static selectedItem, selects this one and asks the screen to show the description for
 * that index.
 */
using UnityEngine;

/// <summary>
/// 魔神界面上的一个选项（index），同时只有一个选中，选中时界面显示它的说明
/// </summary>
public class GodKingdomItem : MonoBehaviour
{
    public static GodKingdomItem selectedItem;

    public int index;
    public GameObject selectedOb;

    // 序号是它在魔神界面选项里的位置
    void Start()
    {
        if (GodKingdomUI.singleton != null)
            index = GodKingdomUI.singleton.items.IndexOf(gameObject);
    }

    // 选中后魔神界面显示这一项的说明和按钮
    void OnClick()
    {
        if (selectedItem != null && selectedItem != this)
            selectedItem.Seleted(false);
        selectedItem = this;
        Seleted(true);
        GodKingdomUI.singleton.ShowDesc(index);
    }

    public void Seleted(bool isSelect)
    {
        selectedOb.SetActive(isSelect);
    }
}
