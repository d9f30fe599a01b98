/*
 * Manages a fixed list of temporary raffle slots. Start gives each slot the shared click handler,
 * hides its mask where one is assigned, and empties its count label. LockChildSlot decides which
 * slots can take items, and PutItemInSlots fills the first slot that is still Normal. Clicking a
 * filled slot sends its description to the raffle UI's info panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class InstanceTempSlots : MonoBehaviour
{
    public List<InstanceRaffleSlot> tempSlots = new List<InstanceRaffleSlot>();

    // Use this for initialization
    void Start ()
    {
        Scheduler.Call(() =>
            {
                UIEventListener listener = null;
                foreach (InstanceRaffleSlot slot in tempSlots)
                {
                    listener = UIEventListener.Get(slot.gameObject);
                    listener.onClick += OnClickEventHandler;

                    if (null != slot.mask)
                        slot.mask.gameObject.SetActive(false);

                    slot.count.text = string.Empty;
                }
            });
    }

    public void Clear()
    {
        for (int i = 0; i < tempSlots.Count; i++)
        {
            InstanceRaffleSlot slot = tempSlots[i];
            slot.ClearSlot();
        }
    }

    #region 设置子格锁定状态

    /// <summary>
    /// The first count slots end up Normal and every later one Lock. For example, six slots with
    /// count 4 leave indices 0–3 Normal and 4–5 Lock. A count at or above the list size locks
    /// nothing, and a negative count makes the index go out of range.
    /// </summary>
    public void LockChildSlot(int count)
    {
        int unLockCount = count;

        //先全部解锁
        foreach (InstanceRaffleSlot slot in tempSlots)
        {
            slot.TheSlotStatus = InstanceRaffleSlot.SlotStatus.Normal;
        }

        //再锁定相应的位置
        for (; unLockCount < tempSlots.Count; unLockCount++)
        {
            tempSlots[unLockCount].TheSlotStatus = InstanceRaffleSlot.SlotStatus.Lock;
        }
    }

    #endregion

    /// <summary>
    /// Fills the first slot whose status is Normal with the value's icon and the given rid, so
    /// locked slots are skipped; the slot's status is not changed here. Returns false for a null
    /// value, or when no Normal slot exists, in which case an alert is shown.
    /// </summary>
    public bool PutItemInSlots(Logic.LPC.LPCValue v, string rid)
    {
        if (null == v)
            return false;

        //寻找首个空位
        InstanceRaffleSlot theSlot = null;
        foreach(InstanceRaffleSlot slot in tempSlots)
        {
            if(slot.TheSlotStatus == InstanceRaffleSlot.SlotStatus.Normal)
            {
                theSlot = slot;
                break;
            }
        }
        
        if(null == theSlot)
        {
            // 没位置了
            App.alart.Show("无位置可以用");
            return false;
        }
        else
        {
            theSlot.SetIcon(v);
            theSlot.rid = rid;

            return true;
        }
    }

    #region 点击显示文字描述

    /// <summary>
    /// Clicks on slots without a value are ignored; otherwise the slot's description goes to the
    /// raffle UI's info panel.
    /// </summary>
    private void OnClickEventHandler(GameObject go)
    {
        InstanceRaffleSlot theSlot = go.GetComponent<InstanceRaffleSlot>();

        if (null == theSlot || null == theSlot.v)
            return;

        InstanceRaffleUI.instance.SetInfoPanelText(theSlot.GetDesc());
    }

    #endregion
}
