/*
 * Shows the identify panel of the blacksmith screen: the equipment icon with its colour badge and
 * a fixed row of EquipIdentifyItem slots filled from prop_ex/identified. Awake builds the slots
 * and registers triggers so that a change to prop_ex, blacksmith_gem_cost or blacksmith_degree
 * redraws them; OnDestroy removes both keys. UpdateEquip passes each slot the equipment rid, its
 * index and its identified entry or null. It also sets the shared scrollBarValue, which Update
 * waits for before moving the scroll bar once.
 */
using System;
using System.Collections.Generic;
using Logic;
using UnityEngine;

public class EquipIdentify : MonoBehaviour
{
    /// <summary>
    /// Number of slots InitEquip builds; UpdateEquip indexes items up to this count, so it relies
    /// on InitEquip having run.
    /// </summary>
    const int MAX_IDENTIFY_NUM = 5;
    public GameObject equipItem;
    public UIGrid grid;
    public UIScrollBar scrollBar;
    public GameObject itemPrefab;
    List<EquipIdentifyItem> items = new List<EquipIdentifyItem>();

    /// <summary>
    /// -1 means not yet set; the field is static, so it outlives any single panel.
    /// </summary>
    public static int scrollBarValue = -1;

    void Awake()
    {
        Scheduler.Call(delegate ()
        {
            InitEquip();
            // The reset keeps a value left by an earlier panel from counting as already set.
            scrollBarValue = -1;
            BlackSmithUI.singleton.GetEquipProp().dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString() + "EquipIdentify",
                    new string[] { "prop_ex", "blacksmith_gem_cost" }, new Task(delegate (object cmd, object[] para)
                    {
                        if (gameObject.activeInHierarchy)
                            UpdateEquip();
                    }));
            BlackSmithUI.singleton.GetEquipProp().dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString() + "blacksmith_degree",
                   new string[] { "blacksmith_degree" }, new Task(delegate (object cmd, object[] para)
                     {
                         if (gameObject.activeInHierarchy)
                         {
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
            SetEquip();
        });
    }
    void OnEnable()
    {
        // The identify panel adds no buttons of its own, so any buttons left by other panels are
        // cleared.
        BlackSmithUI.singleton.ClearButtons();
        BlackSmithUI.singleton.SetDegree(equipItem);
        UpdateEquip();
    }
    void OnDestroy()
    {
        // Trigger removal runs inside Scheduler.Call and is skipped if the blacksmith screen or
        // its equipment is gone by then.
        Scheduler.Call(delegate ()
        {
            if ((null == BlackSmithUI.singleton)
            || (null == BlackSmithUI.singleton.GetEquipProp()))
                return;
            BlackSmithUI.singleton.GetEquipProp().dbase.RemoveTriggerField(
                        gameObject.GetInstanceID().ToString() + "EquipIdentify");
            BlackSmithUI.singleton.GetEquipProp().dbase.RemoveTriggerField(
                        gameObject.GetInstanceID().ToString() + "blacksmith_degree");
        });
    }
    void InitEquip()
    {
        for (int i = 0; i < MAX_IDENTIFY_NUM; i++)
        {
            GameObject newItem = GameObjectLoader.InstantiateLayer(itemPrefab, grid.transform);
            newItem.SetActive(true);
            EquipIdentifyItem item = newItem.AddComponent<EquipIdentifyItem>();
            items.Add(item);
        }
        grid.Reposition();
    }
    public void SetEquip()
    {
        UITexture icon = U3DUtil.FindChildDeep(equipItem, "Icon").GetComponent<UITexture>();
        UISprite color = U3DUtil.FindChildDeep(equipItem, "Color").GetComponent<UISprite>();
        // The icon comes from the equipment's class ID; the callback returns early if the texture
        // component is gone.
        ResourceCtr.DownLoad(TextureLoader.GetItemIconTexture(BlackSmithUI.singleton.GetEquipProp().GetClassID()),
        (ob)=>{
            if (icon == null)
                return;
            icon.mainTexture = ob as Texture;
		});
        // Maps the colour value to a badge sprite; any value other than these four hides the
        // badge.
        switch (BlackSmithUI.singleton.GetEquipProp().Query<int>("color"))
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
                color.gameObject.SetActive(true);
                color.spriteName = "图标（黄）";
                break;

            case 196:
                color.gameObject.SetActive(true);
                color.spriteName = "图标（绿）";
                break;

            default:
                color.gameObject.SetActive(false);
                break;
        }
        UpdateEquip();
    }
    void UpdateEquip()
    {
        Logic.LPC.LPCValue identifiedArray = BlackSmithUI.singleton.GetEquipProp().Query("prop_ex/identified");
        for (int i = 0; i < MAX_IDENTIFY_NUM; i++)
        {
            EquipIdentifyItem item = items[i];
            Logic.LPC.LPCValue propSlot = null;
            // A slot past the end of the identified array gets null, and so does every slot when
            // the value is missing or not an array.
            if (identifiedArray != null && identifiedArray.IsArray &&
                identifiedArray.AsArray.Count > i)
            {
                propSlot = identifiedArray.AsArray[i];
            }
            item.SetData(BlackSmithUI.singleton.rid, i, propSlot);
        }
        // Set only the first time, to the slot count (5), so later redraws keep the value.
        if (scrollBarValue < 0)
            scrollBarValue = items.Count;
        // On this panel the info area always shows the equipment itself.
        BlackSmithUI.singleton.ShowInfo("equip", 0, false, false);
    }
    void Update()
    {
        Scheduler.Call(delegate ()
        {
            // Runs every frame, but the flag lets UpdateScrollBar run only once, after UpdateEquip
            // has set scrollBarValue.
            if (scrollBarUpdate && scrollBarValue >= 0)
            {
                scrollBarUpdate = false;
                UpdateScrollBar();
            }
        });
    }

    /// <summary>
    /// Cleared after the first scroll-bar update.
    /// </summary>
    bool scrollBarUpdate = true;
    void UpdateScrollBar()
    {
        float value = scrollBarValue / (items.Count - 5f);
        scrollBar.scrollValue = value;
    }
}
