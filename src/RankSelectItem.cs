/*
 * One selectable reward entry in RankRewardDialog. Awake finds the Name, Icon and selectOb
 * children, and SetData fills in the name and downloads the icon. Clicking selects the entry,
 * deselects the previous one through the static selectedItem, and writes the chosen name into the
 * dialog's label. The dialog's confirm reads selectedItem.
 */
using UnityEngine;
using Logic;
using Logic.LPC;
using static Logic.Operation;

public  class RankSelectItem : MonoBehaviour
{
    UITexture icon;
    UILabel itemName;
    GameObject selectedOb;

    /// <summary>
    /// Shared by all items and holds the last entry selected. Deselecting does not clear it.
    /// </summary>
    public static RankSelectItem selectedItem;
    public LPCValue data;

    void Awake()
    {
        Scheduler.Call(delegate
        {
            itemName = U3DUtil.FindChildDeep(gameObject, "Name").GetComponent<UILabel>();
            icon = U3DUtil.FindChildDeep(gameObject, "Icon").GetComponent<UITexture>();
            selectedOb = U3DUtil.FindChildDeep(gameObject, "selectOb");
        });
    }

    void OnClick()
    {
        SetSelected(true);
        if (data != null)
        {
            SoundPlay.Play("ef_btn_001", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
        }
    }

    public void SetSelected(bool selected)
    {
        if (selected)
        {
            // Cancel old one selected;
            if (selectedItem != null)
                selectedItem.SetSelected(false);
            
            // The old item is deselected first, so its name is written to the label and then
            // overwritten by this one's name below.
            selectedItem = this;
        }

        selectedOb.SetActive(selected);
        if (itemName != null)
        {
            // This runs on deselect too and needs RankRewardDialog.singleton to be set.
            RankRewardDialog.singleton.selectName.text = string.Format("[ffc75a]{0}", itemName.text);
        }
    }

    public void SetData(LPCValue item)
    {
      // A null item leaves data and the display unchanged.
      if (item == null) return;
      data = item;
      string icon = item.AsMapping["icon"].AsString;
      if (itemName != null)
      {
          itemName.text = item.AsMapping["desc"].AsString;
      }

      // The icon texture is set in the download callback only if the icon child was found.
      ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(icon), delegate(UnityEngine.Object ob)
      {
            if (this.icon != null)
           {
                    this.icon.GetComponent<UITexture>().mainTexture = ob as Texture; 
           }
       });
    }    
}
