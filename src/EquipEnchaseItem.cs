/*
 * Drives one enchant slot in the blacksmith enchase screen. From an enchant_cost entry it draws
 * the slot as empty, locked or filled, and lets a filled slot be clicked or dragged.
 * EquipEnchaseUI.EnchantInit calls SetData for each slot in its propItems list. A click stores the
 * slot in the static selectedItem and then hands control back to EquipEnchaseUI.OnItemClick, which
 * reads posId and propId from it. Dropping a dragged filled slot anywhere outside an
 * EquipEnchantItem sends a clear_enchant command for that slot's position.
 */
using System;
using Logic.LPC;
using UnityEngine;

public class EquipEnchaseItem : MonoBehaviour
{
    UISprite bg;
    UITexture icon;
    UISprite color;
    GameObject label;
    GameObject type;
    /// <summary>
    /// Slot index in propItems; it is sent as pos_id when this enchant is cleared.
    /// </summary>
    public int posId;
    /// <summary>
    /// First int of the slot's array, or 0 while the slot is empty or locked.
    /// </summary>
    public int propId;
    /// <summary>
    /// Shared by all slots: the last filled slot clicked, which EquipEnchaseUI reads for the info
    /// panel and the clear button.
    /// </summary>
    public static EquipEnchaseItem selectedItem;

    void Awake()
    {
        bg = U3DUtil.FindChildDeep(gameObject, "BG").GetComponent<UISprite>();
        icon = U3DUtil.FindChildDeep(gameObject, "Icon").GetComponent<UITexture>();
        color = U3DUtil.FindChildDeep(gameObject, "Color").GetComponent<UISprite>();
        label = U3DUtil.FindChildDeep(gameObject, "Name");
        type = U3DUtil.FindChildDeep(gameObject, "Type");
        gameObject.GetComponent<UIDragItem>().dragEnd += delegate (GameObject item)
        {
            // A drop onto an enchant target leaves the slot as it is; a drop anywhere else clears
            // it.
            GameObject targetOb = UICamera.currentTouch.current;
            if (null != NGUITools.FindInParents<EquipEnchantItem>(targetOb))
                return;
            Logic.Operation.CmdBlackSmithAction.Go("clear_enchant",
                Logic.Operation.PackArgs("equipment_rid", BlackSmithUI.singleton.rid,
                "pos_id", posId));
        };
    }
    public void SetData(LPCValue v, int p, bool enable)
    {
        posId = p;
        // A null value or an empty array means nothing is set in this slot.
        if (null == v || v.AsArray.Count == 0)
        {
            propId = 0;
            if (enable)
            {
                bg.spriteName = "方形框70";
                label.SetActive(false);
                type.SetActive(true);
            }
            else
            {
                bg.spriteName = "方形锁70";
                label.SetActive(true);
                type.SetActive(false);
                // The locked text is formatted with the totem2pos value at this slot's index in
                // propItems, the same threshold EnchantInit compares the equipment degree against.
                label.GetComponent<UILabel>().text = string.Format(L.BlackSmith_30,
                        Logic.BlackSmithUIM.totem2pos[EquipEnchaseUI.singleton.propItems.IndexOf(gameObject)]);
            }
            // Disabling ButtonClickEffect also makes OnClick ignore the slot, so empty and locked
            // slots can't be selected or dragged.
            gameObject.GetComponent<UIDragItem>().canDrag = false;
            gameObject.GetComponent<ButtonClickEffect>().enabled = false;
            icon.mainTexture = EquipEnchaseUI.emptyTex;
            color.gameObject.SetActive(false);
        }
        else
        {
            propId = v.AsArray[0].AsInt;
            bg.spriteName = "方形框70";
            label.SetActive(false);
            if (null != type)
                type.SetActive(false);
            gameObject.GetComponent<UIDragItem>().canDrag = true;
            gameObject.GetComponent<ButtonClickEffect>().enabled = true;

            // The texture arrives in a callback; the null check covers the slot being destroyed
            // before the download finishes.
            ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(Logic.BlackSmithUIM.GetPropertyIcon(v.AsArray[0].AsInt)),
                (ob)=>{
                    if (icon != null)
                        icon.mainTexture = ob as Texture;
				},
				ResourceCtr.PRIORITY.NORMAL);
            // Only these four colour tags get a badge; any other tag hides it.
            switch (Logic.BlackSmithUIM.GetPropertyColor(v.AsArray[0].AsInt))
            {
                case "[46bfb8]":
                    color.gameObject.SetActive(true);
                    color.spriteName = "图标（蓝）";
                    break;

                case "[ffc75a]":
                    color.gameObject.SetActive(true);
                    color.spriteName = "图标（黄）";
                    break;

                case "[e4751b]":
                    color.gameObject.SetActive(true);
                    color.spriteName = "图标（暗金）";
                    break;

                case "[7756d8]":
                    color.gameObject.SetActive(true);
                    color.spriteName = "图标（紫）";
                    break;

                default:
                    color.gameObject.SetActive(false);
                    break;
            }
        }
    }

    void OnClick()
    {
        if (!gameObject.GetComponent<ButtonClickEffect>().enabled)
            return;
        // This must be set before OnItemClick, because the enchant branch of UpdateInfoDesc and
        // InitButtons reads selectedItem.
        selectedItem = this;
        EquipEnchaseUI.singleton.OnItemClick(gameObject);
    }
}
