/*
 * One selectable jigsaw set entry in the activity dialog, with at most one entry selected at a
 * time through the static selectedItem. Awake looks up the Name, Icon and selectOb children, and
 * SetData copies the suit id, name and icon from a table row. A click marks the entry selected and
 * writes its name into the dialog's selectName label.
 */
using System;
using Logic;
using UnityEngine;

public class JigsawSelectItem : MonoBehaviour
{
    private UITexture icon;
    private UILabel jigsawName;
    private GameObject selectedOb;
    public static JigsawSelectItem selectedItem;
    public int suitId;
    void Awake()
    {
        Scheduler.Call(() =>
        {

            jigsawName = U3DUtil.FindChildDeep(gameObject, "Name").GetComponent<UILabel>();
            icon = U3DUtil.FindChildDeep(gameObject, "Icon").GetComponent<UITexture>();
            selectedOb = U3DUtil.FindChildDeep(gameObject, "selectOb");

        });
    }

    void OnClick()
    {
        SetSelected(true);
    }

    /// <summary>
    /// Selecting first deselects the previous entry, which writes its own name into the dialog
    /// label; this entry then writes its name, so the label ends on the new choice. Deselecting
    /// also rewrites the label, using this entry's name.
    /// </summary>
    public void SetSelected(bool selected)
    {
        if (selected)
        {
            if (null != selectedItem)
            {
                selectedItem.SetSelected(false);
            }
            selectedItem= this;
        }
        selectedOb.SetActive(selected);
        if (null != jigsawName)
        {
            JigsawActivityDialog.singleton.selectName.text = string.Format("[ffc75a]{0}", jigsawName.text);
        }
    }

    public void SetData(IRow row)
    {
        if (null == row)
        {
            return;
        }
        this.suitId = row.Query<int>("suit");
        string icon = row.Query<string>("tag_icon");
        if (null != jigsawName)
            jigsawName.text = row.Query<string>("name");

        ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(icon), (UnityEngine.Object ob) =>
         {
             if (null != this.icon)
             {
                 this.icon.GetComponent<UITexture>().mainTexture = ob as Texture;
             }
         }, ResourceCtr.PRIORITY.NORMAL);
    }
}
