/*
 * One slot on the devil equipment screen, showing a level label and an icon and playing a
 * scale-fade when its level rises. All slots share a single selection through the static
 * selectedItem. A click deselects the previous slot, selects this one, and sets up the upgrade
 * button (index 1) on DevilEquip.singleton's info panel. It also shows the part description there,
 * and SetData refreshes both when the selected slot's data changes.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic;
using Logic.LPC;

public class DevilEquipItem : MonoBehaviour {
	UILabel levelLabel;
	UITexture icon;
	GameObject selectedOb;
	
	int id;
	public int level;
	public int maxLevel;
	
	string rid;
	
	/// <summary>
	/// Shared by every slot; DevilEquip.UpgradePart reads it to decide which part to upgrade.
	/// </summary>
	public static DevilEquipItem selectedItem;
	
	void Awake()
	{
		levelLabel = U3DUtil.FindChild(gameObject, "Level").GetComponent<UILabel>();
		icon = U3DUtil.FindChild(gameObject, "Icon").GetComponent<UITexture>();
		selectedOb = U3DUtil.FindChild(gameObject, "Selected");
	}
	
	public void SetData(string rid, int id, int level, int maxLevel)
	{
		// rid is null only before the first SetData, so the first fill never plays the effect.
		// Later calls play it only when the level increases.
		bool levelUp = this.rid != null && level > this.level;
		
		this.rid = rid;
		this.id = id;
		this.level = level;
		this.maxLevel = maxLevel;
		levelLabel.text = level.ToString();
		
		
		IRow value = DevilEquipM.GetDevilPartInfo(id);
		if (value != null)
		{
			ResourceCtr.DownLoad("Textures/skillIcon/skillicon_" + value.Query<int>("icon"), 
				delegate(Object obj) {
				// The download may finish after this slot is destroyed, hence the check.
				if(icon == null)
				{
					return;
				}
				icon.mainTexture = obj as Texture;
			});
		}
		
		if (levelUp && icon != null)
		{
			ScaleFade effect = ScaleFade.Get(icon.gameObject);
			effect.colorSpeed = 1.3f;
			effect.spot = 0.7f;
			effect.StartFade();
		}
		
		// Keeps the panel and button current for the selected slot, for example after an upgrade
		// changes its level.
		if (selectedItem == this)
		{
			ShowPartInfo();
			SetUpdateEnable();
		}
	}
	
	void OnClick()
	{
		SetSelected(true);
		ShowPartInfo();
	}
	
	void SetSelected(bool selected)
	{
		if (selected)
		{
			// The previous slot only has its marker hidden; this keeps a single highlighted slot.
			if (selectedItem != null)
			{
				selectedItem.SetSelected(false);
			}
			selectedItem = this;
			SetUpdateEnable();
		}
		
		selectedOb.SetActive(selected);
	}
	
	void SetUpdateEnable()
	{
		// At max level the upgrade button is disabled and its cost cleared; otherwise the cost for
		// the current level is shown with the devil metal texture.
		if (level >= maxLevel)
		{
			DevilEquip.singleton.infoPanel.EnableButton(1, false, false);
			DevilEquip.singleton.infoPanel.ClearButtonCost(1);
		}
		else
		{
			int cost = ScriptM.Formula<int>("CALC_DEVIL_EQUIP_COST", level);
			DevilEquip.singleton.infoPanel.EnableButton(1, true, false);
			DevilEquip.singleton.infoPanel.SetButtonCost(1, cost, DevilEquip.singleton.devilMetalTex);
		}
	}
	
	void ShowPartInfo()
	{
		List<string> info = DevilEquipM.GetDevilPartDesc(id, level, maxLevel);
		if (!string.IsNullOrEmpty(rid))
		{
			info.AddRange(DevilEquipM.GetDevilResonanceDesc(rid, maxLevel));
		}
		
		DevilEquip.singleton.infoPanel.UpdateText(info);
	}
	
}
