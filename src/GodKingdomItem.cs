using UnityEngine;

/// <summary>
/// 魔神界面上的一个选项（index），同时只有一个选中
/// </summary>
public class GodKingdomItem : MonoBehaviour
{
    public static GodKingdomItem selectedItem;

    public int index;
    public GameObject selectedOb;

    void OnClick()
    {
        if (selectedItem != null && selectedItem != this)
            selectedItem.Seleted(false);
        selectedItem = this;
        Seleted(true);
    }

    public void Seleted(bool isSelect)
    {
        selectedOb.SetActive(isSelect);
    }
}
