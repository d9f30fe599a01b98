/*
 * Manages the enchase/enchant panel of the blacksmith screen: one equipment slot, one enchase slot
 * and a list of enchant slots, all drawn from the Property returned by
 * BlackSmithUI.singleton.GetEquipProp. Awake registers triggers on enchase_cost, enchant_cost and
 * blacksmith_degree so the slots redraw when those fields change, and OnDestroy removes the same
 * three keys. EquipInit draws the equipment icon and colour badge, then PropInit fills the enchase
 * slot and EnchantInit fills each enchant slot through EquipEnchaseItem.SetData. A click on any
 * slot goes through OnItemClick, which moves the highlight, shows the matching info and builds
 * clear buttons that send CmdBlackSmithAction commands.
 */
using System;
using System.Collections.Generic;
using Logic;
using Logic.LPC;
using UnityEngine;

public class EquipEnchaseUI : MonoBehaviour
{
    /// <summary>
    /// Index into enchase_cost used by PropInit, and also the degree the enchase slot needs to be
    /// enabled; at 0, any non-negative degree enables it.
    /// </summary>
    const int degreeNum = 0;
    public GameObject equipItem;
    public GameObject enchaseItem;
    public List<GameObject> propItems;
    public Texture clearTex;
    public Texture clearAllTex;

    /// <summary>
    /// Placeholder icon for empty slots, shared with EquipEnchaseItem.
    /// </summary>
    public static Texture emptyTex = null;
    public static EquipEnchaseUI singleton;
    /// <summary>
    /// Holds the SelectOb highlight child of the selected slot, not the slot itself; null when
    /// nothing is highlighted.
    /// </summary>
    GameObject lastSelected;
    /// <summary>
    /// Item id in the filled enchase slot, or 0 when it is empty; SetData writes it and
    /// UpdateInfoDesc reads it.
    /// </summary>
    public static int propId = 0;

    void Awake()
    {
        Scheduler.Call(delegate ()
        {
            singleton = this;
            // Read from the equipment slot's Icon before EquipInit downloads the real icon into
            // it, so it holds the prefab's default texture.
            emptyTex = U3DUtil.FindChildDeep(equipItem, "Icon").GetComponent<UITexture>().mainTexture;
            equipItem.GetComponent<CButton>().ClickHandler += OnItemClick;
            enchaseItem.GetComponent<CButton>().ClickHandler += OnItemClick;
            if (null != enchaseItem.GetComponent<UIDragItem>())
                enchaseItem.GetComponent<UIDragItem>().dragEnd += delegate (GameObject item)
                {
                    GameObject targetOb = UICamera.currentTouch.current;
                    // Dropping the enchase item back onto its own slot keeps it; any other drop
                    // clears the enchase.
                    if (targetOb == enchaseItem)
                        return;
                    Logic.Operation.CmdBlackSmithAction.Go("clear_enchase",
                        Logic.Operation.PackArgs("equipment_rid", BlackSmithUI.singleton.rid));
                };
            // Each key is prefixed with this object's instance ID, so every panel instance
            // registers its own trigger and OnDestroy can remove exactly these keys.
            BlackSmithUI.singleton.GetEquipProp().dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString() + "enchase_cost",
                     new string[] { "enchase_cost" }, new Task(delegate (object cmd, object[] para)
                     {
                         // An inactive panel skips the redraw; OnEnable calls EquipInit to catch
                         // up.
                         if (gameObject.activeInHierarchy)
                             OnItemUpdate();
                     }));
            BlackSmithUI.singleton.GetEquipProp().dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString() + "enchant_cost",
                    new string[] { "enchant_cost" }, new Task(delegate (object cmd, object[] para)
                    {
                        if (gameObject.activeInHierarchy)
                            EnchantInit();
                    }));
            BlackSmithUI.singleton.GetEquipProp().dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString() + "blacksmith_degree",
                     new string[] { "blacksmith_degree" }, new Task(delegate (object cmd, object[] para)
                     {
                         if (gameObject.activeInHierarchy)
                         {
                             // On a degree change, the equipment slot plays the effect and shows
                             // the new degree; the enchant slots are redrawn through the
                             // enchant_cost trigger.
                             Coroutine.DispatchService(BlackSmithUI.singleton.EffEquip(equipItem),
                                     gameObject, null, String.Empty);
                             BlackSmithUI.singleton.SetDegree(equipItem);
                         }
                     }));
        });
    }
    void Start()
    {
        Scheduler.Call(delegate ()
        {
            EquipInit();
        });
    }
    void OnDestroy()
    {
        // There is nothing to unregister once the blacksmith screen or its equipment is gone.
        if ((null == BlackSmithUI.singleton)
            || (null == BlackSmithUI.singleton.GetEquipProp()))
            return;
        BlackSmithUI.singleton.GetEquipProp().dbase.RemoveTriggerField(
                    gameObject.GetInstanceID().ToString() + "enchant_cost");
        BlackSmithUI.singleton.GetEquipProp().dbase.RemoveTriggerField(
                    gameObject.GetInstanceID().ToString() + "enchase_cost");
        BlackSmithUI.singleton.GetEquipProp().dbase.RemoveTriggerField(
                    gameObject.GetInstanceID().ToString() + "blacksmith_degree");
    }

    void OnItemUpdate()
    {
        if (null != BlackSmithUI.singleton)
        {
            // Clears the highlight first and then reselects the equipment slot, so the info panel
            // and the buttons match the refreshed enchase slot.
            SetSelected(null, false);
            OnItemClick(equipItem);
            PropInit();
        }
    }
    void OnEnable()
    {
        // OnDisable clears the highlight, so a panel enabled again after being disabled starts
        // with the equipment slot selected.
        if (null == lastSelected)
            OnItemClick(equipItem);
       // Full redraw, because the triggers skip their work while the panel is inactive.
       EquipInit();
    }

    void OnDisable()
    {
        if (null != lastSelected)
            SetSelected(null, false);
    }


    public void OnItemClick(GameObject sender)
    {
        // Slots whose ButtonClickEffect is disabled (empty or locked) can't be selected.
        if (null == sender || lastSelected == sender
            || !sender.GetComponent<ButtonClickEffect>().enabled)
            return;
        // Clears the selection of EnchaseItem.selectedItem before this panel takes the selection.
        if (null != EnchaseItem.selectedItem)
            EnchaseItem.selectedItem.SetSelected(false);

        SetSelected(sender, true);
        UpdateInfoDesc(sender);
        SoundPlay.Play("ef_btn_010", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
        // The buttons depend on which kind of slot is selected, so they are rebuilt on every
        // selection.
        InitButtons(sender);

    }


    public void SetSelected(GameObject ob, bool enable)
    {
        // The previous highlight is always hidden, so calling this with enable false just clears
        // the selection.
        if (null != lastSelected)
            lastSelected.SetActive(false);

        if (enable)
        {
            // A slot without a SelectOb child leaves lastSelected null and shows no highlight.
            lastSelected = U3DUtil.FindChildDeep(ob, "SelectOb");
            if (null != lastSelected)
                lastSelected.SetActive(true);
        }
        else
            lastSelected = null;
    }

    void UpdateInfoDesc(GameObject ob)
    {
        if (ob == equipItem)
        {
            BlackSmithUI.singleton.ShowInfo("equip", 0, false, false);
        }
        else if (ob == enchaseItem)
        {
            BlackSmithUI.singleton.ShowInfo("enchase", propId, true, false);
        }
        else
        {
            // Any other sender is an enchant slot, which EquipEnchaseItem.OnClick has already
            // stored in selectedItem.
            BlackSmithUI.singleton.ShowInfo("enchant", EquipEnchaseItem.selectedItem.propId, true, true);
        }
    }

    void InitButtons(GameObject ob)
    {
        BlackSmithUI.singleton.ClearButtons();
        if (ob == enchaseItem)
        {
            BlackSmithUI.singleton.infoPanel.AddButton(clearTex,(index)=>
            {
                Logic.Operation.CmdBlackSmithAction.Go("clear_enchase",
                        Logic.Operation.PackArgs("equipment_rid", BlackSmithUI.singleton.rid));
            });
        }
        else if (ob == equipItem)
        {
            // Clear-all is offered only when enchase_cost is a non-empty array or enchant_cost has
            // at least one entry counted by GetValidEnchantCount.
            if ((null != BlackSmithUI.singleton.GetEquipProp().Query("enchase_cost")
                && BlackSmithUI.singleton.GetEquipProp().Query("enchase_cost").IsArray
                && BlackSmithUI.singleton.GetEquipProp().Query("enchase_cost").AsArray.Count > 0)
                || (null != BlackSmithUI.singleton.GetEquipProp().Query("enchant_cost")
                && BlackSmithUI.singleton.GetEquipProp().Query("enchant_cost").IsArray
                && Logic.BlackSmithUIM.GetValidEnchantCount(BlackSmithUI.singleton.GetEquipProp().Query("enchant_cost").AsArray) > 0))
            {
                BlackSmithUI.singleton.infoPanel.AddButton(clearAllTex, (index)=>
                {
                    MenuFactory.ShowBoolDialogAltSound(string.Format(L.BlackSmith_14), string.Empty,
                            delegate (GameObject dialog)
                            {
                                // Both parts are checked again when the dialog is confirmed, and a
                                // clear command is sent only for a part that is still set; the
                                // enchant clear carries no pos_id.
                                if (null != BlackSmithUI.singleton.GetEquipProp().Query("enchase_cost")
                                 && BlackSmithUI.singleton.GetEquipProp().Query("enchase_cost").IsArray
                                && BlackSmithUI.singleton.GetEquipProp().Query("enchase_cost").AsArray.Count > 0)
                                    Logic.Operation.CmdBlackSmithAction.Go("clear_enchase",
                                        Logic.Operation.PackArgs("equipment_rid", BlackSmithUI.singleton.rid));
                                if (null != BlackSmithUI.singleton.GetEquipProp().Query("prop_ex/enchant")
                                && BlackSmithUI.singleton.GetEquipProp().Query("prop_ex/enchant").IsArray
                                && BlackSmithUI.singleton.GetEquipProp().Query("prop_ex/enchant").AsArray.Count > 0)
                                    Logic.Operation.CmdBlackSmithAction.Go("clear_enchant",
                                        Logic.Operation.PackArgs("equipment_rid", BlackSmithUI.singleton.rid));
                            }, "ef_btn_029");
                });
            }
        }
        else
        {
            // Clears only the selected enchant slot, by its posId.
            BlackSmithUI.singleton.infoPanel.AddButton(clearTex,(index)=>
            {
                Logic.Operation.CmdBlackSmithAction.Go("clear_enchant",
                        Logic.Operation.PackArgs("equipment_rid", BlackSmithUI.singleton.rid,
                        "pos_id", EquipEnchaseItem.selectedItem.posId));
            });
        }
    }

    void EquipInit()
    {
        Logic.Property equip = BlackSmithUI.singleton.GetEquipProp();
        UISprite color = U3DUtil.FindChildDeep(equipItem, "Color").GetComponent<UISprite>();
        UITexture icon = U3DUtil.FindChildDeep(equipItem, "Icon").GetComponent<UITexture>();
        // With no equipment, only this slot is blanked; the enchase and enchant slots are left as
        // they are.
        if (null == equip)
        {
            color.gameObject.SetActive(false);
            icon.mainTexture = emptyTex;
            return;
        }
        int cid = equip.GetClassID();
        ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(cid), (ob)=>
        {
            if (icon != null)
                icon.mainTexture = ob as Texture;
		}, ResourceCtr.PRIORITY.NORMAL);
        // Maps the equipment's colour value to a badge sprite; 195 and 206 share one, and any
        // other value hides the badge.
        switch (equip.Query<int>("color"))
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
        PropInit();
        EnchantInit();
    }
    void EnchantInit()
    {
        LPCValue enchant = BlackSmithUI.singleton.GetEquipProp().Query("enchant_cost");
        // max ends as the last totem2pos index whose threshold the degree meets, because the loop
        // stops at the first one it misses. For example, thresholds 5, 10 and 15 with degree 12
        // give max 1, so slots 0 and 1 are enabled and slot 2 is locked; max -1 locks every slot.
        int max = -1;
        for (int i = 0; i < Logic.BlackSmithUIM.totem2pos.Count; i++)
        {
            if (BlackSmithUI.singleton.GetEquipDegree() < Logic.BlackSmithUIM.totem2pos[i])
                break;
            max = i;
        }
        for (int j = 0; j < propItems.Count; j++)
        {
            EquipEnchaseItem item = propItems[j].GetComponent<EquipEnchaseItem>();
            // A prefab slot gets the component the first time it is used.
            if (null == item)
                item = propItems[j].AddComponent<EquipEnchaseItem>();
            // A slot with no matching enchant_cost entry is drawn empty, or locked if its index is
            // past max.
            if (null == enchant || !enchant.IsArray || enchant.AsArray.Count <= j)
                item.SetData(null, j, max >= j);
            else
                item.SetData(enchant.AsArray[j], j, max >= j);
        }
    }
    void PropInit()
    {
        // Refreshes the degree shown on the equipment slot before the enchase slot is redrawn.
        BlackSmithUI.singleton.SetDegree(equipItem);
        LPCValue prop = BlackSmithUI.singleton.GetEquipProp().Query("enchase_cost");
        // Takes element degreeNum of enchase_cost; a missing, non-array or too-short value draws
        // the slot empty.
        if (null == prop || !prop.IsArray || prop.AsArray.Count <= degreeNum)
            SetData(enchaseItem, null, BlackSmithUI.singleton.GetEquipProp().Query<int>("blacksmith_degree") >= degreeNum);
        else
            SetData(enchaseItem, prop.AsArray[degreeNum], BlackSmithUI.singleton.GetEquipProp().Query<int>("blacksmith_degree") >= degreeNum);
    }

    /// <summary>
    /// Draws the enchase slot the same way EquipEnchaseItem.SetData draws an enchant slot. It looks
    /// up the children on each call, writes the static propId, and treats only null as empty; the
    /// icon and colour come from GetEnchaseIcon and GetEnchaseColor.
    /// </summary>
    void SetData(GameObject ob, LPCValue v, bool enable)
    {
        UISprite bg = U3DUtil.FindChildDeep(ob, "BG").GetComponent<UISprite>();
        UITexture icon = U3DUtil.FindChildDeep(ob, "Icon").GetComponent<UITexture>();
        UISprite color = U3DUtil.FindChildDeep(ob, "Color").GetComponent<UISprite>();
        GameObject label = U3DUtil.FindChildDeep(ob, "Name");
        GameObject type = U3DUtil.FindChildDeep(ob, "Type");

        if (null == v)
        {
            propId = 0;
            if (enable)
            {
                bg.spriteName = "方形框70";
                label.SetActive(false);
                if (null != type)
                    type.SetActive(true);
            }
            else
            {
                bg.spriteName = "方形锁70";
                // Unlike an enchant slot, a locked enchase slot shows no label text.
                label.SetActive(false);
                if (null != type)
                    type.SetActive(false);
            }
            // The slot may have no UIDragItem, so dragging is only switched off when one is
            // present.
            if (null != ob.GetComponent<UIDragItem>())
                ob.GetComponent<UIDragItem>().canDrag = false;
            ob.GetComponent<ButtonClickEffect>().enabled = false;
            icon.mainTexture = emptyTex;
            color.gameObject.SetActive(false);
        }
        else
        {
            // The first int of the entry is the item id used for the icon, the colour and the info
            // panel.
            propId = v.AsArray[0].AsInt;
            bg.spriteName = "方形框70";
            label.SetActive(false);
            if (null != type)
                type.SetActive(false);
            if (null != ob.GetComponent<UIDragItem>())
                ob.GetComponent<UIDragItem>().canDrag = true;
            ob.GetComponent<ButtonClickEffect>().enabled = true;

            ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(Logic.BlackSmithUIM.GetEnchaseIcon(v.AsArray[0].AsInt)), 
                (texture)=>{
                    if (icon != null)
                        icon.mainTexture = texture as Texture;
			},
			ResourceCtr.PRIORITY.NORMAL);
            // Same four colour tags as the enchant slots; any other tag hides the badge.
            switch (Logic.BlackSmithUIM.GetEnchaseColor(v.AsArray[0].AsInt))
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
}
