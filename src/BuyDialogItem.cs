/*
 * Shows one reward entry: for entries whose type is "item" it reveals the item frame and downloads
 * the icon texture, while non-mapping or empty entries and other types are left as they are.
 */
using UnityEngine;
using Logic;
public class BuyDialogItem : MonoBehaviour {
    public UITexture icon;
    public GameObject itemFrame;
    public GameObject petFrame;

    public void SetItem(LPC.LPCValue bonus)
    {
        if (!bonus.IsMapping || bonus.AsMapping.Count == 0)
        {
            return;
        }
        string type = bonus.AsMapping["type"].AsString;
        if (type == "item")
        {
            itemFrame.SetActive(true);
            ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(bonus.AsMapping["icon"].AsString), delegate(Object texture)
            {
                // The icon may already be gone when the download finishes.
                if (icon != null)
                {
                    icon.mainTexture = texture as Texture;
                }
            }, ResourceCtr.PRIORITY.NORMAL, 0);
        }
    }
}
