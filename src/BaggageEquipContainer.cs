/*
 * Shows the equipment worn by whoever BaggageUI.player names. Redraw switches between the player
 * and pet slot groups and gives each slot the rid of the item the owner carries at that slot's
 * position. Player slots are named by equip type and mapped to a position through type2pos, while
 * pet slots are named by position directly. Selecting a slot clears the flag on every slot first.
 */
using System.Collections.Generic;
using UnityEngine;
using Logic;

/// <summary>
/// 背包界面里身上的装备格：玩家的格子按装备类型命名（weapon、head……），宠物的格子按位置命名
/// </summary>
public class BaggageEquipContainer : MonoBehaviour
{
    public static Dictionary<string, object> type2pos = EquipM.type2pos;
    /// <summary>
    /// Maps position back to type. If two types share a position, the one enumerated later wins.
    /// </summary>
    public static Dictionary<string, object> pos2type = Inverse(EquipM.type2pos);

    public GameObject playerEquipContainer;
    public GameObject petEquipContainer;
    BaggageEquipItem _selected;

    static Dictionary<string, object> Inverse(Dictionary<string, object> map)
    {
        Dictionary<string, object> ret = new Dictionary<string, object>();
        foreach (KeyValuePair<string, object> kv in map)
            ret[kv.Value.ToString()] = kv.Key;
        return ret;
    }

    public BaggageEquipItem selected
    {
        get { return _selected; }
        set
        {
            ItemLostFocus();
            _selected = value;
            // Setting null just clears the selection on every slot.
            if (value != null)
                value.selected = true;
        }
    }

    BaggageEquipItem[] Items
    {
        get { return GetComponentsInChildren<BaggageEquipItem>(true); }
    }

    public void ItemLostFocus()
    {
        foreach (BaggageEquipItem item in Items)
            item.selected = false;
    }

    Container Owner
    {
        get { return Rid.FindObjectByRid(BaggageUI.player) as Container; }
    }

    // 按现在选中的人显示他身上的装备
    public void Redraw()
    {
        Container owner = Owner;
        bool isUser = owner is User;
        if (playerEquipContainer != null)
            playerEquipContainer.SetActive(owner == null || isUser);
        if (petEquipContainer != null)
            petEquipContainer.SetActive(owner != null && !isUser);
        foreach (BaggageEquipItem item in Items)
        {
            // A player slot whose name is not in type2pos gets no position, so it shows nothing.
            string pos = isUser ? (type2pos.ContainsKey(item.name) ? type2pos[item.name] as string : null) : item.name;
            Property ob = owner == null || pos == null ? null : owner.baggage.GetCarryByPos(pos);
            item.rid = ob == null ? null : ob.GetRid();
        }
    }

    public void SetSelEquipItem(string pos)
    {
        Container owner = Owner;
        Property ob = owner == null ? null : owner.baggage.GetCarryByPos(pos);
        if (ob == null)
            return;
        foreach (BaggageEquipItem item in Items)
            if (item.rid == ob.GetRid())
                selected = item;
    }

    public void RemoveTrigger()
    {
        // Forgets the selection without clearing any slot's selected flag.
        _selected = null;
    }
}
