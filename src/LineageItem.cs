/*
 * One lineage cell. The static selectedItem keeps at most one cell selected at a time. Selecting a
 * cell reports its id to the static itemSelected, or -1 for the empty cell with id 0.
 */
using UnityEngine;
using Logic;

/// <summary>
/// 血统界面的一格：血统的图标、名字和等级（id 0 是空格）；点了选中，通知 itemSelected（空格是 -1）
/// </summary>
public class LineageItem : MonoBehaviour
{
    public delegate void ItemSelected(int id);
    public static ItemSelected itemSelected;
    static LineageItem selectedItem;

    public UITexture icon;
    public UILabel title;
    public UILabel level;
    public GameObject clicked;
    int id;
    bool learn;

    // learn：可学的血统，还没有等级
    public void SetData(int id, bool learn)
    {
        this.id = id;
        this.learn = learn;
        UpdateData();
    }

    public void UpdateData()
    {
        if (id == 0)
        {
            icon.mainTexture = null;
            title.text = string.Empty;
            level.text = string.Empty;
            return;
        }
        ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(LineageM.GetLineageIcon(id).ToString()), icon);
        title.text = LineageM.GetLineageName(id);
        // Learnable lineages show no level. Otherwise the level is read for LineageUI's selected
        // rid.
        level.text = learn ? string.Empty : LineageM.GetLineageRealLevel(LineageUI.singleton.selectRid, id).ToString();
    }

    public void SetClicked(bool click)
    {
        if (click)
        {
            // The previous cell is cleared through SetClicked(false), which hides its marker
            // without firing the callback.
            if (selectedItem != null && selectedItem != this)
                selectedItem.SetClicked(false);
            selectedItem = this;
        }
        clicked.SetActive(click);
        if (click && itemSelected != null)
            itemSelected(id > 0 ? id : -1);
    }

    void OnClick()
    {
        SetClicked(true);
    }
}
