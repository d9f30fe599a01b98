/*
 * Builds and drives a screen for one owner's devil equipment, made of a main slot and several
 * sub-part slots, each a DevilEquipItem. Awake creates the background, info panel and title. It
 * also adds a return button at index 0 and an upgrade button at index 1, and the upgrade button
 * starts disabled. SetDevilEquip must then be called with the owner's rid. It registers a
 * "devil_sub" trigger so UpdateEquip reruns when that field changes, picks a layout by part count
 * and fills the slots. UpgradePart acts on the statically selected DevilEquipItem, checks level
 * and devil_metal cost, and sends the upgrade command; OnDestroy removes the trigger.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic;
using Logic.LPC;

public class DevilEquip : MonoBehaviour {
	/// <summary>
	/// Slot components in display order: index 0 is the main item and indices 1..num are
	/// Part1..PartN of the active layout. InitPart builds it, so it is null until SetDevilEquip
	/// runs.
	/// </summary>
	List<DevilEquipItem> items;
	
	/// <summary>
	/// Layout roots for 6, 7 and 8 sub-parts; InitPart activates only the one matching the owner's
	/// part count.
	/// </summary>
	public GameObject equip6;
	public GameObject equip7;
	public GameObject equip8;
	public GameObject mainItem;
	
	public Texture titleIcon;
	public Texture returnBtn;
	public Texture upBtn;
	public Texture devilMetalTex;
	
	CommonTitle title;
	string rid;
	/// <summary>
	/// Main slot level, copied from devil_sub[0] in UpdateEquip; UpgradePart refuses to raise a
	/// sub-part that has already reached it.
	/// </summary>
	int mainLevel;
	
    [HideInInspector]
    public ScrollInfoPanel infoPanel;
	
	/// <summary>
	/// Set to the last instance to run Awake; DevilEquipItem reaches infoPanel and devilMetalTex
	/// through it.
	/// </summary>
	public static DevilEquip singleton;
	
	void Awake()
	{
		singleton = this;
		
		GameObject prefab = ResourceLoader.RawObject("prefabs/Background");
		GameObjectLoader.InstantiateLayer(prefab, transform.FindChild("Panel"));
		
		prefab = ResourceLoader.RawObject("prefabs/InfoPanel");
        GameObject obj = GameObjectLoader.InstantiateLayer(prefab, this.transform);
        infoPanel = obj.GetComponent<ScrollInfoPanel>();
        
        prefab = ResourceLoader.RawObject("prefabs/Title");
        obj = GameObjectLoader.InstantiateLayer(prefab, transform);
        title = obj.GetComponent<CommonTitle>();
        title.SetTitle(titleIcon, "${L:魔装_523}", string.Empty);
        
        infoPanel.AddAttribInfo("devil_metal", devilMetalTex);
        
       	// Buttons are indexed by add order, so return is 0 and upgrade is 1, the index that
       	// EnableButton and DevilEquipItem use.
       	infoPanel.AddButton(returnBtn, delegate(int sender) {
       		Destroy(gameObject);
       	});
        infoPanel.AddButton(upBtn, delegate(int sender) {
       		UpgradePart();
       	});
       	infoPanel.EnableButton(1, false, false);
	}
	
	public void SetDevilEquip(string rid)
	{
		this.rid = rid;
		Property owner = Rid.FindObjectByRid(rid);
		if (owner == null)
		{
			return;
		}
		// The trigger key is this object's instance id, the same string OnDestroy uses to remove
		// it.
		owner.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new string[] { "devil_sub" },
			new Task(delegate(object para, object[] list) {
				UpdateEquip();
			}));
		
		title.ChangeClue(owner.GetName());
		
		int num = DevilEquipM.GetDevilEquipPartNum(owner.GetClassID());
		// InitPart must run before UpdateEquip, which indexes into items.
		InitPart(num);
		
		UpdateEquip();
		
        infoPanel.UpdateText(PropertyDescM.GetDesc(owner, ME.user.GetRid()));
	}
	
	void OnDestroy()
	{
		// rid is empty when SetDevilEquip was never called, and then there is no trigger to
		// remove.
		if(string.IsNullOrEmpty(rid))
		{
			return ;
		}
		Property owner = Rid.FindObjectByRid(rid);
		if (owner != null)
		{
			owner.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
		}
	}
	
	void UpdateEquip()
	{
		if(string.IsNullOrEmpty(rid))
		{
			return ;
		}
		
		Property owner = Rid.FindObjectByRid(rid);
		if (owner == null)
		{
			return;
		}
		
		// value holds the sub-part ids for the owner's class; in devilSub, element 0 is the main
		// level and element i is the level of sub-part i.
		LPCValue value = DevilEquipM.GetEquipDevilPart(owner.GetClassID());
		LPCValue devilSub = owner.Query("devil_sub");
		if (devilSub == null)
		{
			return;
		}
		
		int maxLevel = owner.Query<int>("max_level");
		
		mainLevel = devilSub.AsArray[0].AsInt;
		items[0].SetData(rid, DevilEquipM.GetDevilEquipMain(owner.GetClassID()), 
			devilSub.AsArray[0].AsInt, maxLevel);
		
		// value[i-1] fills items[i] because items[0] is the main slot. Example: 6 ids and devilSub
		// [5,3,2] give parts 1 and 2 levels 3 and 2, and parts 3 to 6 level 0.
		for (int i = 1; i <= value.AsArray.Count; ++i)
		{
			int id = value.AsArray[i - 1].AsInt;
			int index = 0;
			if (devilSub != null && devilSub.IsArray && i < devilSub.AsArray.Count)
			{
				index = devilSub.AsArray[i].AsInt;
			}
			DevilEquipItem item = items[i];
			// Sub-parts get an empty rid, so only the main slot appends resonance text in
			// ShowPartInfo.
			item.SetData(string.Empty, id, index, maxLevel);
		}
	}
	
	void InitPart(int num)
	{
		items = new List<DevilEquipItem>();
		items.Add(mainItem.AddComponent<DevilEquipItem>());
		
		GameObject parent = null;
		if (num == 6)
		{
			parent = equip6;
		}
		else if (num == 7)
		{
			parent = equip7;
		}
		else if (num == 8)
		{
			parent = equip8;
		}
		
		parent.SetActive(true);
		
		for (int i = 1; i <= num; ++i)
		{
			GameObject part = U3DUtil.FindChild(parent, "Part" + i);
			items.Add(part.AddComponent<DevilEquipItem>());
		}
	}
	
	void UpgradePart()
	{
		if(DevilEquipItem.selectedItem == null || string.IsNullOrEmpty(rid))
		{
			return ;
		}
		
		// Index 0, the main slot, is exempt from the main-level cap.
		int index = items.IndexOf(DevilEquipItem.selectedItem);
		if (index > 0 && DevilEquipItem.selectedItem.level >= mainLevel)
		{
			MessageM.ShowMessage("${L:主魔装更高级了，才能升级副魔装}");
			return ;
		}
		
		int cost = ScriptM.Formula<int>("CALC_DEVIL_EQUIP_COST", DevilEquipItem.selectedItem.level);
		if(cost > ME.user.QueryAttrib("devil_metal"))
		{
			MessageM.ShowMessage("${L:魔晶不足}");
			return ;
		}
		// The command takes a 1-based slot position: the main slot sends 1 and Part1 sends 2.
		Operation.CmdUpgradeDevilEquip.Go(rid, items.IndexOf(DevilEquipItem.selectedItem) + 1);
	}
	
}
