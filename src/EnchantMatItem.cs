/*
 * Drives one slot of the material grid. SetData either fills the slot from the owning
 * EnchantMatUI's mapping and bag type, or blanks it for an id of 0 or less. SetSelected keeps one
 * highlighted slot through the static selectedItem and pushes the chosen id and info text back to
 * EnchantMatUI. Awake must run before SetData, because SetData uses the child references Awake
 * caches.
 */
using UnityEngine;

public class EnchantMatItem : MonoBehaviour
{
    UILabel amount;
    UISprite color;
    UITexture icon;
    GameObject Selected;
    /// <summary>
    /// Holds the texture the icon had at Awake, which is put back when a slot is emptied so an old
    /// icon does not stay visible.
    /// </summary>
    Texture emptyTex;
    public int propId;
    public int count;
    /// <summary>
    /// The single highlighted slot across all instances; null when nothing is selected or an empty
    /// slot was clicked.
    /// </summary>
    public static EnchantMatItem selectedItem;

	void Awake()
    {
        amount = U3DUtil.FindChildDeep(gameObject, "Amount").GetComponent<UILabel>();
        color = U3DUtil.FindChildDeep(gameObject, "Color").GetComponent<UISprite>();
        icon = U3DUtil.FindChildDeep(gameObject, "Icon").GetComponent<UITexture>();
        emptyTex = icon.mainTexture;
        Selected = U3DUtil.FindChildDeep(gameObject, "SelectOb");
	}

    public void SetData(int id)
    {
        if (id > 0)
        {
            gameObject.GetComponent<BoxCollider>().enabled = true;
            amount.gameObject.SetActive(true);
            propId = id;
            // The amount is read from the owning UI's mapping by id, so that mapping must already
            // be loaded for the current bag type.
            count = EnchantMatUI.singleton.data.AsMapping[id].AsInt;
            amount.text = count.ToString();
            string iconPath = string.Empty;
            string iconColor = string.Empty;
            if (EnchantMatUI.singleton.bagType == "enchant")
            {
                iconPath = Logic.BlackSmithUIM.GetPropertyIcon(propId);
                iconColor = Logic.BlackSmithUIM.GetPropertyColor(propId);
            }
            else if (EnchantMatUI.singleton.bagType == "enchase")
            {
                iconPath = Logic.BlackSmithUIM.GetEnchaseIcon(propId);
                iconColor = Logic.BlackSmithUIM.GetEnchaseColor(propId);
            }
            ResourceCtr.DownLoad(
                TextureLoader.GetItemIconTexture(iconPath),
                (texture) =>
                {
                    // The download completes later, and by then the slot may be destroyed; Unity's
                    // null comparison covers that case.
                    if (icon != null)
                    {
                        icon.mainTexture = texture as Texture;
                    }
                }
            );
            // Three color tags get a frame sprite. Any other tag hides the frame, including the
            // empty string left when bagType is neither value.
            if (iconColor == "[e4751b]")
            {
                color.gameObject.SetActive(true);
                color.spriteName = "图标（暗金）";
            }
            else if (iconColor == "[ffc75a]")
            {
                color.gameObject.SetActive(true);
                color.spriteName = "图标（黄）";
            }
            else if (iconColor == "[46bfb8]")
            {
                color.gameObject.SetActive(true);
                color.spriteName = "图标（蓝）";
            }
            else
            {
                color.gameObject.SetActive(false);
            }
        }
        else
        {
            propId = 0;
            gameObject.GetComponent<BoxCollider>().enabled = false;
            amount.gameObject.SetActive(false);
            color.gameObject.SetActive(false);
            icon.mainTexture = emptyTex;
        }
        // After a refresh, the slot now holding the remembered id takes the highlight back, so the
        // selection follows the item even if it moved to another slot.
        if (selectedItem != null && EnchantMatUI.enchantItemPropId > 0 && EnchantMatUI.enchantItemPropId == propId)
        {
            SetSelected(true);
        }
    }

    void OnClick()
    {
        SetSelected(true);
        EnchantMatUI.singleton.InitButtons();
    }

    public void SetSelected(bool selected)
    {
        if (selected)
        {
            // Deselecting the previous slot sets selectedItem to null first; it is then pointed at
            // this slot only if the slot holds an item.
            if (selectedItem != null)
            {
                selectedItem.SetSelected(false);
            }
            EnchantMatUI.enchantItemPropId = propId;
            EnchantMatUI.singleton.ShowInfo(propId);
            if (propId > 0)
            {
                selectedItem = this;
            }
        }
        else
        {
            selectedItem = null;
        }
        EnchantMatUI.singleton.InitButtons();
        Selected.SetActive(selected && propId > 0);
    }
}
