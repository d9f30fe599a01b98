/*
 * Shows one enchant slot of the blacksmith enchant panel and handles clicks and drags on it.
 * EquipEnchantUI.PropInit fills each slot through SetData. SetData records the slot position and
 * property id, and sets the slot to look empty, locked or filled. A click on a filled slot is
 * stored in the static selectedItem before control returns to EquipEnchantUI.OnItemClick. Dragging
 * a filled slot away from the slots sends a clear_enchant request for its position.
 */
using UnityEngine;
using Utils;
using Logic;

public class EquipEnchantItem : MonoBehaviour
{
    private UISprite bg;
    private UITexture icon;
    private UISprite color;
    private GameObject label;
	private GameObject type;

    public int posId;
    public int propId;

    /// <summary>
    /// The slot last clicked, shared with EquipEnchantUI. That class reads its propId and posId to
    /// show info and to clear a slot, and its SetSelected resets it to null.
    /// </summary>
    public static EquipEnchantItem selectedItem;

    void Awake()
    {
        bg = U3DUtil.FindChildDeep(this.gameObject, "BG").GetComponent<UISprite>();
        icon = U3DUtil.FindChildDeep(this.gameObject, "Icon").GetComponent<UITexture>();
		color = U3DUtil.FindChildDeep(this.gameObject, "Color").GetComponent<UISprite>();
		label = U3DUtil.FindChildDeep(this.gameObject, "Name");
        type = U3DUtil.FindChildDeep(this.gameObject, "Type");

        // Drag handling is wired only when the object has a UIDragItem, and SetData allows
        // dragging only for filled slots.
        if (this.gameObject.GetComponent<UIDragItem>() != null)
        {
            this.gameObject.GetComponent<UIDragItem>().dragEnd += item =>
            {
                GameObject ob = UICamera.currentTouch.current;
                // Dropping onto any slot (the object under the touch or one of its parents has
                // this component) does nothing. Dropping anywhere else clears this slot's enchant
                // on the server.
                EquipEnchantItem script = NGUITools.FindInParents<EquipEnchantItem>(ob);
                if (script != null)
                    return;
                Operation.CmdBlackSmithAction.Go("clear_enchant", Operation.PackArgs("equipment_rid", BlackSmithUI.singleton.rid, "pos_id", posId));
                SoundPlay.Play("ef_btn_029");
            };
        }
    }

    /// <summary>
    /// v is the slot's entry from enchant_cost, p is its position, and enable says whether the
    /// equipment degree has unlocked it. A null or empty v gives an empty slot with propId 0;
    /// otherwise the first array element is the property id.
    /// </summary>
    public void SetData(Logic.LPC.LPCValue v, int p, bool enable)
    {
        posId = p;
        if (v == null || v.AsArray.Count == 0)
        {
            propId = 0;
            if (enable)
            {
                bg.spriteName = "方形框70";
                label.SetActive(false);
                if (type != null)
                    type.SetActive(true);
            }
            else
            {
                bg.spriteName = "方形锁70";
                label.SetActive(true);
                if (type != null)
                    type.SetActive(false);
                // The locked label reads totem2pos at this object's index in
                // EquipEnchantUI.propItems, so that index must lie within totem2pos.
                label.GetComponent<UILabel>().text = string.Format(L.BlackSmith_30, BlackSmithUIM.totem2pos[EquipEnchantUI.singleton.propItems.IndexOf(this.gameObject)]);
            }

			if(this.gameObject.GetComponent<UIDragItem>() != null)
                this.gameObject.GetComponent<UIDragItem>().canDrag = false;
            // Disabling ButtonClickEffect is also what makes OnClick ignore empty and locked
            // slots.
            this.gameObject.GetComponent<ButtonClickEffect>().enabled = false;
            icon.mainTexture = EquipEnchantUI.emptyTex;
            color.gameObject.SetActive(false);
        }
        else
        {
            propId = v.AsArray[0].AsInt;
            bg.spriteName = "方形框70";
            label.SetActive(false);
            if (type != null)
                type.SetActive(false);

            if (this.gameObject.GetComponent<UIDragItem>() != null)
                this.gameObject.GetComponent<UIDragItem>().canDrag = true;
            this.gameObject.GetComponent<ButtonClickEffect>().enabled = true;

			// The icon is set in the download callback, and the check skips the assignment when
			// the icon component is gone.
			ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(BlackSmithUIM.GetPropertyIcon(v.AsArray[0].AsInt)), delegate(Object texture)
            {
                if (icon != null)
                {
                    icon.mainTexture = texture as Texture;
                }
            }, ResourceCtr.PRIORITY.NORMAL);

			// The frame sprite follows the property's color string, and any string not listed
			// hides the frame.
			switch (BlackSmithUIM.GetPropertyColor(v.AsArray[0].AsInt))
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

    private void OnClick()
    {
        // SetData disables ButtonClickEffect on empty and locked slots, so those slots cannot be
        // selected.
        if (!this.gameObject.GetComponent<ButtonClickEffect>().enabled)
            return; 
        // This must be set before OnItemClick, because EquipEnchantUI.UpdateInfoDesc and
        // InitButtons read selectedItem's propId and posId.
        selectedItem = this;
        EquipEnchantUI.singleton.OnItemClick(this.gameObject);
		SoundPlay.Play("ef_btn_010");
    }
}
