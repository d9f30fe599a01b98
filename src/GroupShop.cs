/*
 * Start adds a return button that destroys the screen and fills items. It also registers a trigger
 * on the user's gang_stall field that refills them when the field changes. The trigger is keyed by
 * this object's instance id and removed under the same key on destroy, while ME.isInGame holds.
 */
using System.Collections.Generic;
using UnityEngine;
using Logic;

/// <summary>
/// 联盟商店：每格（items）按它的 index 取 gang_stall 表的一行，表里没有的空着；买过后（gang_stall）刷新
/// </summary>
public class GroupShop : MonoBehaviour
{
    public static GroupShop singleton;

    public ScrollInfoPanel infoPanel;
    public List<GroupShopItem> items;
    public Texture returnBtn;

    void Awake()
    {
        singleton = this;
    }

    void Start()
    {
        infoPanel.AddButton(returnBtn, delegate(int index)
        {
            Destroy(gameObject);
        });
        ShowItems();
        ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new string[] { "gang_stall" }, new Task(delegate(object para, object[] list)
        {
            ShowItems();
        }));
    }

    void OnDestroy()
    {
        if (singleton == this)
            singleton = null;
        // Removal is skipped when ME.isInGame is false.
        if (ME.isInGame)
            ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
    }

    void ShowItems()
    {
        foreach (GroupShopItem item in items)
        {
            // An item whose index has no gang_stall row is marked empty; otherwise it fills
            // itself.
            if (GameConfig_gang_stall.FindById(item.index) == null)
                item.SetEmpty(true);
            else
                item.SetData();
        }
    }
}
