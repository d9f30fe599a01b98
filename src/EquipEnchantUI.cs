/*
 * Drives the enchant panel of the blacksmith screen: one equipment slot, one enchase slot and a
 * list of enchant slots, all filled from the equipment property held by BlackSmithUI.singleton.
 * EquipInit fills the equipment and enchase slots and then calls PropInit. PropInit unlocks
 * enchant slots by equipment degree and passes each slot its entry through
 * EquipEnchantItem.SetData. A click on a slot goes through OnItemClick, which moves the highlight,
 * asks BlackSmithUI to show that slot's info and rebuilds the clear buttons. Changes to
 * enchase_cost, enchant_cost or blacksmith_degree in the property database rerun these steps
 * through triggers registered in Awake and removed in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using Logic;
using Logic.LPC;

public class EquipEnchantUI : MonoBehaviour
{
    public GameObject equipItem;
    public GameObject enchaseItem;
    /// <summary>
    /// Enchant slots in position order. A slot's index in this list is the pos_id sent to the
    /// server and its index into enchant_cost and totem2pos.
    /// </summary>
    public List<GameObject> propItems;

    /// <summary>
    /// Holds the SelectOb highlight child of the selected slot, not the slot itself, and is null
    /// when nothing is selected.
    /// </summary>
    private GameObject lastSelected;
    /// <summary>
    /// Property id of the filled enchase slot, or 0 when it is empty; passed to ShowInfo when the
    /// enchase slot is selected.
    /// </summary>
    private int enchasePropId;

	[HideInInspector]
    public static Texture emptyTex;

    public Texture clearTex;
    public Texture clearAllTex;

    public static EquipEnchantUI singleton;

    void Awake()
    {
        // All setup, including setting singleton and emptyTex, runs inside this Scheduler.Call
        // callback, so both stay unset until the callback runs.
        Scheduler.Call(() =>
        {
            singleton = this;

            emptyTex = U3DUtil.FindChildDeep(equipItem, "Icon").GetComponent<UITexture>().mainTexture;

            equipItem.GetComponent<CButton>().ClickHandler += OnItemClick;
			// Clicks on the enchase slot are ignored while it is empty, because SetEnchaseItem
			// disables its ButtonClickEffect then.
			enchaseItem.GetComponent<CButton>().ClickHandler += go =>
				{
					if (!go.GetComponent<ButtonClickEffect>().enabled)
						return; 
					SoundPlay.Play("ef_btn_010");			
					OnItemClick(go);
				};

            enchaseItem.GetComponent<UIDragItem>().dragEnd += item =>
                {
                    GameObject ob = UICamera.currentTouch.current;
                    // Dropping back on the enchase slot keeps it; dropping anywhere else clears
                    // the enchase on the server.
                    if (ob == enchaseItem)
                        return;
                    Operation.CmdBlackSmithAction.Go("clear_enchase", Operation.PackArgs("equipment_rid", BlackSmithUI.singleton.rid));
					SoundPlay.Play("ef_btn_029");
                };

            // Trigger names are prefixed with this object's instance id so OnDestroy can remove
            // exactly these entries, and the names there must match. Each handler does nothing
            // while the panel is inactive in the hierarchy, and OnEnable refreshes the panel when
            // it returns.
            BlackSmithUI.singleton.GetEquipProp().dbase.RegisterTriggerField(this.gameObject.GetInstanceID().ToString() + "enchase_cost", new string[] { "enchase_cost" },
                new Task((cmd, para) =>
                {
                    if (!this.gameObject.activeInHierarchy)
                        return;
                    EquipInit();
                }));
            BlackSmithUI.singleton.GetEquipProp().dbase.RegisterTriggerField(this.gameObject.GetInstanceID().ToString() + "enchant_cost", new string[] { "enchant_cost", "blacksmith_degree" },
                new Task((cmd, para) =>
                {
					if (!this.gameObject.activeInHierarchy)
						return;
					if (BlackSmithUI.singleton == null)
						return;
					// When enchant data or degree changes while a slot is selected, selection
					// falls back to the equipment slot. The info and buttons are then rebuilt for
					// the equipment slot rather than for a slot whose content changed.
					if (singleton.lastSelected != null)
                    {
                        SetSelected(null, false);
                        OnItemClick(equipItem);
                    }
                    PropInit();
                }));
            BlackSmithUI.singleton.GetEquipProp().dbase.RegisterTriggerField(this.gameObject.GetInstanceID().ToString() + "blacksmith_degree", new string[] { "blacksmith_degree" },
                new Task((cmd, para) =>
                {
					if (!this.gameObject.activeInHierarchy)
						return;
					// A degree change plays the equipment effect and refreshes the degree display.
					// The enchant_cost trigger also listens to blacksmith_degree and refreshes the
					// slots.
					Coroutine.DispatchService(BlackSmithUI.singleton.EffEquip(equipItem), this.gameObject);
					BlackSmithUI.singleton.SetDegree(equipItem);
                }));
        });
    }

	void Start()
	{
		Scheduler.Call(() =>
		{
			EquipInit();
        });
	}
	
    void OnDestroy()
    {
		// If BlackSmithUI or its equipment property no longer exists, the triggers are not removed
		// here.
		if (BlackSmithUI.singleton == null || BlackSmithUI.singleton.GetEquipProp() == null)
			return;
        BlackSmithUI.singleton.GetEquipProp().dbase.RemoveTriggerField(this.gameObject.GetInstanceID().ToString() + "enchase_cost");
        BlackSmithUI.singleton.GetEquipProp().dbase.RemoveTriggerField(this.gameObject.GetInstanceID().ToString() + "enchant_cost");
        BlackSmithUI.singleton.GetEquipProp().dbase.RemoveTriggerField(this.gameObject.GetInstanceID().ToString() + "blacksmith_degree");
    }

    /// <summary>
    /// Resets selection to the equipment slot and refills the enchant slots; it does nothing
    /// without BlackSmithUI.singleton.
    /// </summary>
    void OnItemUpdate()
    {
        if (BlackSmithUI.singleton != null)
        {
            SetSelected(null, false);
            OnItemClick(equipItem);
            PropInit();
        }
    }

    void OnEnable()
    {
        // Selection is reset only when nothing is selected, and OnDisable clears the selection, so
        // the panel reopens on the equipment slot. EquipInit runs every time and calls PropInit
        // again when the property exists.
        if (lastSelected == null)
            OnItemUpdate();
        EquipInit();
    }

    void OnDisable()
    {
        if (lastSelected != null)
        {
            SetSelected(null, false);
        }
    }

    /// <summary>
    /// Returns on a null sender or when sender equals lastSelected. Otherwise it clears
    /// EnchantItem.selectedItem's selection, highlights sender, then refreshes the info panel and
    /// buttons for it. For enchant slots, both of those later steps read
    /// EquipEnchantItem.selectedItem.
    /// </summary>
    public void OnItemClick(GameObject sender)
    {
        if (sender == null || lastSelected == sender)
            return;
        if (EnchantItem.selectedItem != null)
        {
            EnchantItem.selectedItem.SetSelected(false);
        }
        SetSelected(sender, true);
        UpdateInfoDesc(sender);
        InitButtons(sender);
    }

    /// <summary>
    /// Hides the previous highlight first. With enable, the new highlight is ob's SelectOb child,
    /// or null if ob has none. Without enable, ob is unused and both lastSelected and
    /// EquipEnchantItem.selectedItem are cleared.
    /// </summary>
    public void SetSelected(GameObject ob, bool enable)
    {
        if (lastSelected != null)
        {
            lastSelected.SetActive(false);
        }
        if (enable)
        {
            lastSelected = U3DUtil.FindChildDeep(ob, "SelectOb");
            if (lastSelected != null)
            {
                lastSelected.SetActive(true);
            }
        }
        else
        {
            lastSelected = null;
            EquipEnchantItem.selectedItem = null;
        }
    }

    /// <summary>
    /// Chooses the info mode by which slot ob is: equipment, enchase (with enchasePropId), or for
    /// any other object an enchant slot using the property id of EquipEnchantItem.selectedItem.
    /// </summary>
    private void UpdateInfoDesc(GameObject ob)
    {
        if (ob == equipItem)
        {
            BlackSmithUI.singleton.ShowInfo("equip", 0,false,false);
        }
        else if (ob == enchaseItem)
        {
            BlackSmithUI.singleton.ShowInfo("enchase", enchasePropId,true,false);
        }
        else
        {
			BlackSmithUI.singleton.ShowInfo("enchant", EquipEnchantItem.selectedItem.propId,true,true);
        }
    }

    private void InitButtons(GameObject ob)
    {
        // Buttons are rebuilt from empty on each selection. The enchase slot and each enchant slot
        // get one clear button; the equipment slot gets a clear-all button only when there is
        // something to clear.
        BlackSmithUI.singleton.ClearButtons();

        if (ob == enchaseItem)
        {
			BlackSmithUI.singleton.infoPanel.AddButton(clearTex, (index) =>
			{
				// BtnSound is added to the pressed button the first time it is used.
				if (BlackSmithUI.singleton.infoPanel.GetButton(index).GetComponent<BtnSound>() == null)
					BlackSmithUI.singleton.infoPanel.GetButton(index).AddComponent<BtnSound>();

                Operation.CmdBlackSmithAction.Go("clear_enchase", Operation.PackArgs("equipment_rid", BlackSmithUI.singleton.rid));
				SoundPlay.Play("ef_btn_029");
            });
        }
        else if (ob != equipItem)
        {
            BlackSmithUI.singleton.infoPanel.AddButton(clearTex, (index) =>
            {
                if (BlackSmithUI.singleton.infoPanel.GetButton(index).GetComponent<BtnSound>() == null)
                    BlackSmithUI.singleton.infoPanel.GetButton(index).AddComponent<BtnSound>();

                // Clears only the selected slot, identified by its posId.
                Operation.CmdBlackSmithAction.Go("clear_enchant", Operation.PackArgs("equipment_rid", BlackSmithUI.singleton.rid, "pos_id", EquipEnchantItem.selectedItem.posId));
                SoundPlay.Play("ef_btn_029");
            });
        }
        else
        {
			// Clear-all is offered when enchase_cost is a non-empty array, or when enchant_cost
			// holds at least one entry that GetValidEnchantCount counts as valid.
			if ((BlackSmithUI.singleton.GetEquipProp().Query("enchase_cost") != null && 
				BlackSmithUI.singleton.GetEquipProp().Query("enchase_cost").IsArray && 
				BlackSmithUI.singleton.GetEquipProp().Query("enchase_cost").AsArray.Count > 0) ||
				(BlackSmithUI.singleton.GetEquipProp().Query("enchant_cost") != null &&
                BlackSmithUI.singleton.GetEquipProp().Query("enchant_cost").IsArray &&
                BlackSmithUIM.GetValidEnchantCount(BlackSmithUI.singleton.GetEquipProp().Query("enchant_cost").AsArray) > 0))
            {
                BlackSmithUI.singleton.infoPanel.AddButton(clearAllTex, (index) =>
                {
					// On confirmation each part is checked again. clear_enchase is sent only when
					// enchase_cost is non-empty, and clear_enchant without pos_id only when
					// prop_ex/enchant is non-empty, so either or both commands may be sent.
					MenuFactory.ShowBoolDialogAltSound(string.Format(L.BlackSmith_14), "", delegate(GameObject dialog)
                    {
                        if (BlackSmithUI.singleton.GetEquipProp().Query("enchase_cost") != null
                            && BlackSmithUI.singleton.GetEquipProp().Query("enchase_cost").IsArray
                            && BlackSmithUI.singleton.GetEquipProp().Query("enchase_cost").AsArray.Count > 0)
                        {
                            Operation.CmdBlackSmithAction.Go("clear_enchase", Operation.PackArgs("equipment_rid", BlackSmithUI.singleton.rid));
                        }
                        if (BlackSmithUI.singleton.GetEquipProp().Query("prop_ex/enchant") != null
                            && BlackSmithUI.singleton.GetEquipProp().Query("prop_ex/enchant").IsArray
                            && BlackSmithUI.singleton.GetEquipProp().Query("prop_ex/enchant").AsArray.Count > 0)
                        {
                            Operation.CmdBlackSmithAction.Go("clear_enchant", Operation.PackArgs("equipment_rid", BlackSmithUI.singleton.rid));
                        }
                    }, "ef_btn_029");
                });
            }
        }
    }

    /// <summary>
    /// Follows the same display rules as EquipEnchantItem.SetData, but only a null v gives an empty
    /// slot, so a non-null v must hold at least one element. Unlike enchant slots, a locked enchase
    /// slot shows no label. Also records enchasePropId for UpdateInfoDesc.
    /// </summary>
    private void SetEnchaseItem(GameObject ob, Logic.LPC.LPCValue v, bool enable)
    {
        UISprite bg = U3DUtil.FindChildDeep(ob, "BG").GetComponent<UISprite>();
        UITexture icon = U3DUtil.FindChildDeep(ob, "Icon").GetComponent<UITexture>();
        UISprite color = U3DUtil.FindChildDeep(ob, "Color").GetComponent<UISprite>();
        GameObject label = U3DUtil.FindChildDeep(ob, "Name");
        GameObject type = U3DUtil.FindChildDeep(ob, "Type");

        if (v == null)
        {
            enchasePropId = 0;

            if (enable)
            {
                bg.spriteName = "方形框70";
                label.SetActive(false);
                type.SetActive(true);
            }
            else
            {
                bg.spriteName = "方形锁70";
                label.SetActive(false);
                type.SetActive(false);
            }

            // Empty slots can be neither dragged nor clicked.
            ob.GetComponent<UIDragItem>().canDrag = false;
            ob.GetComponent<ButtonClickEffect>().enabled = false;
            icon.mainTexture = emptyTex;
            color.gameObject.SetActive(false);
        }
        else
        {
            enchasePropId = v.AsArray[0].AsInt;
            bg.spriteName = "方形框70";
            label.SetActive(false);
            type.SetActive(false);

            ob.GetComponent<UIDragItem>().canDrag = true;
			ob.GetComponent<ButtonClickEffect>().enabled = true;

            // The icon and frame come from the enchase property id, and unknown color strings hide
            // the frame.
            ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(BlackSmithUIM.GetEnchaseIcon(v.AsArray[0].AsInt)), delegate(Object texture)
            {
                if (icon != null)
                {
                    icon.mainTexture = texture as Texture;
                }
            }, ResourceCtr.PRIORITY.NORMAL);

            switch (BlackSmithUIM.GetEnchaseColor(v.AsArray[0].AsInt))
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

    /// <summary>
    /// The enchase slot is always passed enable true and is filled from the first element of
    /// enchase_cost.
    /// </summary>
    private void EquipInit()
    {
        Property prop = BlackSmithUI.singleton.GetEquipProp();

        UISprite color = U3DUtil.FindChildDeep(equipItem, "Color").GetComponent<UISprite>();
        UITexture icon = U3DUtil.FindChildDeep(equipItem, "Icon").GetComponent<UITexture>();

        Logic.LPC.LPCValue enchase = prop == null ? null : prop.Query("enchase_cost");
        if (enchase == null || !enchase.IsArray || enchase.AsArray.Count <= 0)
            SetEnchaseItem(enchaseItem, null, true);
        else
            SetEnchaseItem(enchaseItem, enchase.AsArray[0], true);

        // Without an equipment property, the equipment slot is blanked and PropInit is skipped, so
        // the enchant slots keep their previous state.
        if (prop == null)
        {
            color.gameObject.SetActive(false);
            icon.mainTexture = emptyTex;
            return;
        }
        int class_id = prop.GetClassID();
        ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(class_id), delegate(Object texture)
        {
            if (icon != null)
            {
                icon.mainTexture = texture as Texture;
            }
        }, ResourceCtr.PRIORITY.NORMAL);

        // The frame sprite is picked from the numeric color value. 195 and 206 share a sprite, and
        // any other value hides the frame.
        switch (prop.Query<int>("color"))
        {
            case 194:
                color.gameObject.SetActive(true);
                color.spriteName = "图标（蓝）";
                break;
            case 197:
                color.gameObject.SetActive(true);
                color.spriteName = "图标（暗金）";
                break;
            case 195:
            case 206:
                color.gameObject.SetActive(true);
                color.spriteName = "图标（黄）";
                break;
            case 196:
                color.gameObject.SetActive(true);
                color.spriteName = "图标（绿）";
                break;
            case 201:
                color.gameObject.SetActive(true);
                color.spriteName = "图标（紫）";
                break;
            default:
                color.gameObject.SetActive(false);
                break;
        }

        // The enchant slots are refilled on every equipment refresh.
        PropInit();
    }

    /// <summary>
    /// Reads enchant_cost from the equipment property, so the property must exist when this runs;
    /// EquipInit returns before calling it when the property is null.
    /// </summary>
    private void PropInit()
    {
		BlackSmithUI.singleton.SetDegree(equipItem);

		LPCValue cost = BlackSmithUI.singleton.GetEquipProp().Query("enchant_cost");

        // curIndex ends as the last totem2pos index whose value the equipment degree reaches, and
        // the loop stops at the first higher value. For totem2pos 0, 5, 10 and degree 7, indices 0
        // and 1 pass and 10 stops the loop, so curIndex is 1 and slots 0 and 1 are unlocked. A
        // degree below the first value leaves curIndex at -1, and every slot is locked.
        int curIndex = -1;
        for (int i = 0; i < BlackSmithUIM.totem2pos.Count; i++)
        {
            if (BlackSmithUI.singleton.GetEquipDegree() < BlackSmithUIM.totem2pos[i])
                break;
            curIndex = i;
        }

        for (int i = 0; i < propItems.Count; i++)
        {
            EquipEnchantItem script = propItems[i].GetComponent<EquipEnchantItem>();
            // A slot without the component gets one added, so the list can hold plain objects.
            if (script == null)
                script = propItems[i].AddComponent<EquipEnchantItem>();

            // Slots past the end of enchant_cost are shown empty, and so are all slots when
            // enchant_cost is missing or not an array. Each such slot is open or locked according
            // to curIndex.
            if (cost == null || !cost.IsArray || cost.AsArray.Count <= i)
            {
                script.SetData(null, i, curIndex >= i);
                continue;
            }
            script.SetData(cost.AsArray[i], i, curIndex >= i);
        }
    }
}
