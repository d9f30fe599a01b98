/*
 * Shows the weekly rebate panel: packet items built from the CALC_WEEK_REBATE formula, each
 * showing its diamond threshold and a completed mark, with a countdown from
 * GameUtil.getNextMonday5TimeSpan. Selecting an item records its packet number in selectPacket and
 * whether its "cnt" is above 0 in selectEnable, which alone drives the reward button. GetReward
 * sends selectPacket after a free-bag-slot check. A trigger on the wr_total and wr_bonus fields
 * refreshes the hint and rebuilds the items, reselecting the first one with a positive count.
 */
using UnityEngine;
using Logic;
using Logic.LPC;
using System;




public class WeekRebate : ActivityPanel
{
    public UILabel labelTitle;

    public UILabel labelRank;

    public UILabel label1;

    //倒计时
    public UILabel label2;

    /// <summary>
    /// Only "id" values "1" to "6" change it; any other id keeps the previous packet number.
    /// </summary>
    public int selectPacket; //1：第一个红包 2:第二个红包 3：第三个红包 4:第四个红包 5：第五个红包 6：第六个红包

    /// <summary>
    /// True when the selected item's "cnt" is above 0. UpdateRewardBtn uses nothing else to enable
    /// the button.
    /// </summary>
    public bool selectEnable;
    public override void Init()
    {
        // The hint object is shown unconditionally.
        menuHint.gameObject.SetActive(true);
    }

    void Start()
    {
        Scheduler.Call(delegate
        {
            InitImage();
            InitLabel();
            UpdateHint();
            UpdateRewards();
            ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new string[]
            {
                "wr_total",
                "wr_bonus",
            },
              new Task(delegate(object para, object[] list)
              {
                  UpdateHint();
                  UpdateRewards();
              })
            );
        });
    }

    void Update()
    {
        Scheduler.Call(delegate
        {
            // True only on frames where Time.time modulo 60 is below 1, so the countdown refreshes
            // during one second of each minute. At 120.4 s it runs, and at 121.2 s it does not.
            if ((int)(Time.time % 60) == 0)
            {
                UpdateTime();
            }
        });
    }

    /// <summary>
    /// 更新倒计时
    /// </summary>
    void UpdateTime()
    {
        TimeSpan getResetTime = GameUtil.getNextMonday5TimeSpan();
        // Same formatting as the other countdowns: days and hours, then hours and minutes, then
        // minutes alone, with fixed text for a negative Seconds.
        if (getResetTime.Days >= 1)
        {
            label2.text = string.Format("[ffc75a]" + L.CrystalGift_4, getResetTime.Days, getResetTime.Hours);
        }
        else if (getResetTime.Hours >= 1)
        {
            label2.text = string.Format("[ffc75a]" + L.CrystalGift_5, getResetTime.Hours, getResetTime.Minutes);
        }
        else if (getResetTime.Seconds >= 0)
        {
            label2.text = string.Format("[ffc75a]" + L.CrystalGift_6, getResetTime.Minutes);
        }
        else
        {
            label2.text = L.CrystalGift_7;
        }
    }

    void InitLabel()
    {
        // 活动标题
        labelTitle.text = string.Format(L.ACTIVITYUI_PANEL_20_2, "[e4751b]");

        label1.text = string.Format(L.WeekRebate_1, "[ffc75a]");

        //倒计时
        UpdateTime();

        labelRank.text = string.Format(L.WeekRebate_3, "[df624d]");

    }
    public override void UpdateHint()
    {
        int num = ActivityM.GetWeekRebateCount();
        // Negative counts are clamped to 0. A count of 3 shows 3, and -1 shows 0.
        if (num > 0)
        {
            UpdateMenuHint(num);
        }
        else
        {
            UpdateMenuHint(0);
        }        
    }
    //渲染物品
    void UpdateRewards()
    {
        InitReward();
        UpdateItems();
        bool isSetSelectItem = false;
        // The first item with a positive "cnt" becomes the selection. If none has one, the first
        // item is selected, which needs at least one item.
        foreach (ActivityItem item in items)
        {
            if (item.data.AsMapping["cnt"].AsInt > 0)
            {
                ItemSelected(item);
                isSetSelectItem = true;
                break;
            }
        }
        if (!isSetSelectItem)
        {
            ItemSelected(items[0]);
        }
    }

    protected override LPCValue GetRewardData()
    {
        return ScriptM.Formula<LPCValue>("CALC_WEEK_REBATE");
    }
    protected override void InitReward()
    {
        reward = GetRewardData();

        // A missing or non-array reward returns early and leaves any existing items unchanged.
        if (reward == null || !reward.IsArray)
        {
            return;
        } 

        for (int i = 0; i < reward.AsArray.Count; i++)
        {
            ActivityItem item = null;
            //没活动根据服务器给的数字添加对应数量的道具
            if (i > items.Count - 1)
            {
                GameObject go = GameObjectLoader.InstantiateLayer(itemPrefab, grid.transform);
                go.SetActive(true);
                item = go.GetComponent<ActivityItem>();
                items.Add(item);
            }
            else
            {
                item = items[i];
            }

            //道具数据
            LPCValue value = reward.AsArray[i];
            item.SetItem(value);
            item.itemSelected += new ActivityItem.ItemSelected(ItemSelected);
        }
        grid.Reposition();
        // Targets count from 1, so item i - 1 is checked as rebate i against its "diamonds" value.
        // This pass only sets completed marks; UpdateItems also clears them.
        for (int i = 1; i <= reward.AsArray.Count; i++)
        {
            if (items[i - 1] != null)
            {
                items[i - 1].SetNum(items[i - 1].data.AsMapping["diamonds"].AsInt);
                if (ActivityM.CheckWeekRebateDone(i, items[i - 1].data.AsMapping["diamonds"].AsInt))
                {
                    items[i - 1].SetCompleted(true);
                }
            }
        }
    }

    void UpdateItems()
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (ActivityM.CheckPacketReward(items[i].data))
            {
                // The first rewardable item fills an empty selection directly, without
                // ItemSelected, so selectEnable and the button are not updated here.
                if (selectedItem == null)
                {
                    selectedItem = items[i];//可领取的Item设置为选中
                }
                EffectHintTool.Get(items[i].gameObject).AttachEffectAsScale("EffectPrefabs/ef_ui_008_2", items[i].transform, new Vector3(0.5f, 0.5f, 0.5f));
            }
            else
            {
                EffectHintTool.Get(items[i].gameObject).DetachEffect();
            }
            if (ActivityM.CheckWeekRebateDone(i + 1, items[i].data.AsMapping["diamonds"].AsInt))
            {
                items[i].SetCompleted(true);
            }
            else
            {
                items[i].SetCompleted(false);
            }
        }
        if (selectedItem != null && selectedItem.gameObject.activeInHierarchy)
        {
            ShowDesc(selectedItem.data);
        }
    }

    protected override void ItemSelected(ActivityItem item)
    {
        base.ItemSelected(item);
        // The string id maps to a packet number from 1 to 6; for example, id "4" sets 4.
        if (item.data.AsMapping["id"].AsString == "1")
        {
            selectPacket = 1;
        }
        if (item.data.AsMapping["id"].AsString == "2")
        {
            selectPacket = 2;
        }
        if (item.data.AsMapping["id"].AsString == "3")
        {
            selectPacket = 3;
        }
        if (item.data.AsMapping["id"].AsString == "4")
        {
            selectPacket = 4;
        }
        if (item.data.AsMapping["id"].AsString == "5")
        {
            selectPacket = 5;
        }
        if (item.data.AsMapping["id"].AsString == "6")
        {
            selectPacket = 6;
        }
        selectEnable = false;
        if (item.data.AsMapping["cnt"].AsInt > 0)
        {
            selectEnable = true;
        }
        UpdateRewardBtn();
    }

    protected override void UpdateRewardBtn()
    {
        EnableRewardBtn(selectEnable);
    }

    protected override void GetReward()
    {
        if (ME.user.baggage.GetFreePos(1) == string.Empty)
        {
            MessageM.ShowMessage(L.ChargeReward_1);
            return;
        }

        // Sends the packet number of the most recent selection.
        Operation.CmdFetchWeeklyReturnGift.Go(selectPacket);
    }
    void OnDestroy()
    {
        if (ME.isInGame)
        {
            ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
        }
    }
}
