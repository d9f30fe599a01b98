/*
 * Drives one slot of the enchant material grid. EnchantUI.Redraw calls SetData with a material id,
 * or 0 for an empty slot, and the slot then shows its count, icon and color frame. Dragging a
 * filled slot onto the equipment or onto an enchant position sends an "enchant" command, and
 * clicking it selects it. The static selectedItem, together with EnchantUI.enchantItemPropId, is
 * the shared selection that EnchantUI.InitButtons reads to build the action buttons, and it is
 * restored after each redraw.
 */
using UnityEngine;
using System;
using Logic;
using static Logic.Operation;

public class EnchantItem : MonoBehaviour
{
	UILabel amount;
	UISprite color;
	UITexture icon;
	GameObject Selected;
	public static EnchantItem selectedItem;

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
	        // The drop target is whatever the current touch is over. A target other than the
	        // equipment must sit inside an EquipEnchantItem whose Name child is not active;
	        // otherwise the drop does nothing.
	        var dest = UICamera.currentTouch.current;
			if(dest != EquipEnchantUI.singleton.equipItem)
			{
				if(NGUITools.FindInParents<EquipEnchantItem>(dest) == null || (dest.FindChildDeep("Name") != null && dest.FindChildDeep("Name").activeInHierarchy))
				{
					return;
				}
		    }
			// This is set before IsEnchantEnough runs, because that check reads the material id
			// from selectedItem.
			selectedItem = item.GetComponent<EnchantItem>();

			if(!EnchantUI.singleton.IsEnchantEnough())
			{
				MessageM.ShowMessage(L.EnchantUI_1);
				SoundPlay.Play("ef_btn_001", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
				return;
			}
	        if (dest == EquipEnchantUI.singleton.equipItem)
			{
				// The degree check runs only for drops on the equipment itself. A drop on a
				// position skips it and sends pos_id with the command instead.
				if(!EnchantUI.singleton.ValidateDegree()) return;
				CmdBlackSmithAction.Go("enchant", Logic.Operation.PackArgs
				                                   (
				                                   	"equipment_rid", BlackSmithUI.singleton.rid,
				                                   	"enchant_id", propId
				                                   	)
				                                   );
            	SoundPlay.Play("ef_btn_025", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
			}
	        else
            {
				 
              	EquipEnchantItem ei = NGUITools.FindInParents<EquipEnchantItem>(dest);
				CmdBlackSmithAction.Go("enchant", Logic.Operation.PackArgs
				                                   (
				                                   	"equipment_rid", BlackSmithUI.singleton.rid,
				                                   	"enchant_id", propId,
				                                   	"pos_id", ei.posId
				                                   	)
				                                   );
            	SoundPlay.Play("ef_btn_025", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
            }

	    };
		
	}

	public void SetData(int id)
	{

	    if (id > 0)
	    {
			gameObject.GetComponent<UIDragItem>().canDrag = true;
	        gameObject.GetComponent<BoxCollider>().enabled = true;
	        amount.gameObject.SetActive(true);
	        propId = id;
	        // Assumes EnchantUI.singleton.data is a mapping that holds this id. That holds because
	        // DataInit only lists ids taken from that mapping.
	        count = EnchantUI.singleton.data.AsMapping[id].AsInt;
	        amount.text = count.ToString();
			ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(BlackSmithUIM.GetPropertyIcon(propId)), delegate(UnityEngine.Object texture){
				// The download finishes later, so the icon component may already have been
				// destroyed by the time this callback runs.
				if(icon!= null)
		        	icon.mainTexture = texture as Texture;
			});
	        string colorString = BlackSmithUIM.GetPropertyColor(propId);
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
	        gameObject.GetComponent<BoxCollider>().enabled = false;
	        amount.gameObject.SetActive(false);
			color.gameObject.SetActive(false);
	        icon.mainTexture = EquipEnchantUI.emptyTex;
	    }
		// Slots are refilled with a new order on each redraw, so the selection is restored by
		// matching the stored prop id rather than by slot position.
		if(selectedItem != null && EnchantUI.enchantItemPropId > 0 && EnchantUI.enchantItemPropId == this.propId)
		{
			SetSelected(true);
	
		}
	    
	}
	

	void OnClick()
	{
		EquipEnchantUI.singleton.SetSelected(null, false);
		SetSelected(true);
	}
	public  void SetSelected(bool selected)
	{

		// Deselecting the previous item clears selectedItem and its highlight first. An empty slot
		// still records 0 and shows info, but it never becomes selectedItem, so no buttons appear
		// for it.
		if (selected)
		{
			if (selectedItem != null) selectedItem.SetSelected(false);
			EnchantUI.enchantItemPropId = propId;
		    BlackSmithUI.singleton.ShowInfo("enchant", propId, false, true);
			if (propId > 0) selectedItem = this;
		}
		else
		{
		    selectedItem = null;
		}
		EnchantUI.singleton.InitButtons();
		Selected.SetActive(selected && propId > 0);
	}
}
