/*
 * Drives one slot of the enchase material grid, which EnchaseUI.Redraw fills through SetData with
 * a material id, or 0 for an empty slot. A filled slot shows its count, icon and color frame, and
 * it is grayed out when the material cannot go on the current equipment's position. A valid drop,
 * like the enchase button, hands the slot's id to EnchaseUI.DoEnchase. Clicking the slot selects
 * it through the static selectedItem, which EnchaseUI.InitButtons reads.
 */
using UnityEngine;
using System;
using Logic;

public class EnchaseItem : MonoBehaviour
{
	UILabel amount;
	UISprite color;
	UITexture icon;
	GameObject Selected;
	public static EnchaseItem selectedItem;
    
	public int propId;
	public int count;
	

	void Awake()
	{
		amount = gameObject.FindChildDeep("Amount").GetComponent<UILabel>();
		color = gameObject.FindChildDeep("Color").GetComponent<UISprite>();
		icon = gameObject.FindChildDeep("Icon").GetComponent<UITexture>();
		Selected = gameObject.FindChildDeep("SelectOb");
		gameObject.GetComponent<UIDragItem>().dragEnd += delegate(GameObject item)
		{
	        var dest = UICamera.currentTouch.current;
	        // Only two drop targets count: the equipment, or the enchase slot while its Name child
	        // is inactive. A drop anywhere else does nothing.
	        if (dest != EquipEnchaseUI.singleton.equipItem )
			{
				if(dest != EquipEnchaseUI.singleton.enchaseItem)
	            	return;
				else if(dest == EquipEnchaseUI.singleton.enchaseItem && EquipEnchaseUI.singleton.enchaseItem.FindChildDeep("Name").activeInHierarchy)
					return;
			}
			EnchaseUI.singleton.DoEnchase(propId);
	    };
	}
	public void SetData(int id)
	{
	    if (id > 0)
	    {
			gameObject.GetComponent<UIDragItem>().canDrag = true;
	        this.gameObject.GetComponent<BoxCollider>().enabled = true;
	        this.amount.gameObject.SetActive(true);
	        this.propId = id;
	        // The count is read from EnchaseUI.singleton.data, whose mapping is the source of
	        // every id Redraw passes in.
	        this.count = EnchaseUI.singleton.data.AsMapping[id].AsInt;
	        this.amount.text = count.ToString();
			ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(BlackSmithUIM.GetEnchaseIcon(propId)), delegate(UnityEngine.Object texture){
				if(icon != null)
		        icon.mainTexture = texture as Texture;
			});
			string pos = EquipM.SelectEquipPos(BlackSmithUI.singleton.GetEquipProp().Query<int>("equip_type"), Logic.ME.user.GetRid());
			// This is the same position test DoEnchase uses. A position value that is not an array
			// means no restriction, so the icon's parent is grayed only when a listed array lacks
			// the equipment's position.
			if(BlackSmithUIM.GetEnchasePos(propId).IsArray && BlackSmithUIM.GetEnchasePos(propId).AsArray.IndexOf(Logic.LPC.LPCValueFactory.Create(pos)) < 0)
			{
				GrayCtr.StartGray(icon.transform.parent.gameObject);
			}
			else
			{
				GrayCtr.StopGray(icon.transform.parent.gameObject);
			}

	        string colorString = BlackSmithUIM.GetEnchaseColor(propId);
	        switch (colorString)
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
				default:
					color.gameObject.SetActive(false);
					break;
            }
	    }
	    else
	    {
			propId = 0;
			gameObject.GetComponent<UIDragItem>().canDrag = false;

	        this.gameObject.GetComponent<BoxCollider>().enabled = false;
	        this.amount.gameObject.SetActive(false);
			color.gameObject.SetActive(false);
	        this.icon.mainTexture = EquipEnchaseUI.emptyTex;
			GrayCtr.StopGray(icon.gameObject);
	    }
	}
	void OnClick()
	{
		EquipEnchaseUI.singleton.SetSelected(null, false);
		SetSelected(true);
	}
	public  void SetSelected(bool selected)
	{
		
		if (selected)
        {
            // Deselecting the previous item clears selectedItem. An empty slot still shows info
            // but is never stored, so no buttons appear for it.
            if (selectedItem != null) selectedItem.SetSelected(false);

            BlackSmithUI.singleton.ShowInfo("enchase", propId,false, false);
            if (propId > 0) selectedItem = this;
        }
        else
        {
            selectedItem = null;
        }
		EnchaseUI.singleton.InitButtons();
		Selected.SetActive(selected && propId > 0);
	}
}
