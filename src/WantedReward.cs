/*
 * Shows the wanted activity's reward list, marking each finished target and highlighting finished
 * targets whose bonus is unclaimed. ActivityM queries index targets from 1 and items index from 0,
 * so item i pairs with target i + 1. Selecting an item stores its "id" in selectedID, whose setter
 * refreshes the reward button, and GetReward sends that ID. A dbase trigger on the wanted_finish
 * and wanted_bonus fields refreshes the button, hint and items, and Update rewrites the
 * remaining-time label every frame.
 */
using UnityEngine;
using Logic;
using Logic.LPC;
using System;

public class WantedReward : ActivityPanel
{
    /// <summary>
    /// 此数字是 搜捕的时候发包用的ID
    /// </summary>
    private int _selectedID;
    /// <summary>
    /// Setting the ID re-evaluates the reward button at once, so the button tracks the current
    /// selection.
    /// </summary>
    public int selectedID
    {
        get { return _selectedID; }
        set
        {
            _selectedID = value;
            UpdateRewardBtn();
        }
    }
    public UILabel label1;
    public UILabel label2;
    public UILabel label3;
    /// <summary>
    /// Set by InitReward. UpdateItems loops over it, so InitReward must run first, as it does in
    /// Start.
    /// </summary>
    private int rewardCount;

    void Start()
    {
        Scheduler.Call(delegate
        {
            //初始化
            label1.text = "[ffc75a]" + L.WantedReward_1;
            label2.text = "[ffc75a]" + L.WantedReward_2;
            label3.text = "[df624d]" + L.WantedReward_3;
            
            InitReward();
            InitImage();
            UpdateItems();
            // Keyed by this object's instance ID, so OnDestroy can remove exactly this
            // registration.
            ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(),
            new string[]
            {
                "wanted_finish",
                "wanted_bonus",
            },
             new Task(delegate(object para, object[] list)
             {
                 UpdateRewardBtn();
                 UpdateHint();
                 UpdateItems();
             })
             );
        });
    }

    void Update()
    {
        Scheduler.Call(delegate
        {
           
            // The days branch shows days and hours, the hours branch shows hours and minutes, and
            // the last branch shows minutes only. For example, 2 hours 10 minutes shows 2 and 10.
            // A negative Seconds falls to the final fixed text.
            TimeSpan getResetTime = GameUtil.GetTimeSpan(ActivityM.wantedFinishTime);
            if (getResetTime.Days >= 1)
            {
                label2.text = string.Format("[ffc75a]" + L.WantedReward_4, getResetTime.Days, getResetTime.Hours);
            }
            else if (getResetTime.Hours >= 1)
            {
                label2.text = string.Format("[ffc75a]" + L.WantedReward_5, getResetTime.Hours, getResetTime.Minutes);
            }
            else if (getResetTime.Seconds >= 0)
            {
                label2.text = string.Format("[ffc75a]" + L.WantedReward_6, getResetTime.Minutes);
            }
            else
            {
                label2.text = L.WantedReward_7;
            }
        });
    }
    void OnDestroy()
    {
        Scheduler.Call(delegate
        {
            if (ME.isInGame)
            {
                ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
            }
        });
    }
    #region Init

    protected override void InitReward()
    {
        base.InitReward();
        // Finished targets are counted for label3. With 5 rewards and targets 1 and 3 finished, it
        // reads 2 of 5.
        rewardCount = reward.AsArray.Count;
        int count = 0;
        for (int i = 1; i <= rewardCount; i++)
        {
            if (ActivityM.GetWantedFinished(i))
            {
                count++;
                if (items[i - 1] != null)
                {
                    items[i - 1].SetKilled(true);
                }
            }
        }
        label2.text = string.Format("[ffc75a]" + L.WantedReward_8, GameUtil.GetTimeSpan(ActivityM.wantedFinishTime).Days);
        label3.text = string.Format("[df624d]" + L.WantedReward_9, count, rewardCount);
    }

    void UpdateItems()
    {
        // Reward data is fetched again so the items receive the current entries.
        reward = GetRewardData();
        for (int i = 0; i < rewardCount; i++)
        {
            items[i].data = reward.AsArray[i];
            // The effect marks targets that are finished but whose bonus has not been taken; every
            // other item loses it.
            if (ActivityM.GetWantedFinished(i + 1) && !ActivityM.GetWantedBonus(i + 1))
            {
                EffectHintTool.Get(items[i].gameObject).AttachEffectAsScale("EffectPrefabs/ef_ui_008_2", items[i].transform, new Vector3(0.5f, 0.5f, 0.5f));
            }
            else
            {
                EffectHintTool.Get(items[i].gameObject).DetachEffect();
            }
        }
        if (selectedItem != null && selectedItem.gameObject.activeInHierarchy)
        {
            ShowDesc(selectedItem.data);
        }
    }
    #endregion

    protected override void UpdateRewardBtn()
    {
        // The button is enabled only when the selected target is finished and its bonus is
        // unclaimed.
        if (ActivityM.GetWantedFinished(_selectedID)
            && !ActivityM.GetWantedBonus(_selectedID))
        {
            EnableRewardBtn(true);
        }
        else
        {
            EnableRewardBtn(false);
        }
    }
    public override void UpdateHint()
    {
        UpdateMenuHint(ActivityM.WantedRewardNum());
    }

    protected override void GetReward()
    {
        if (ME.user.baggage.GetFreePos(1) == string.Empty)
        {
            MessageM.ShowMessage(L.WantedReward_10);
            return;
        }

        // With no selection the ID is 0 and no request is sent, but the newbie operation is still
        // recorded.
        if (selectedID != 0)
        {
            Operation.CmdFetchWantedBonus.Go(selectedID);
        }
        NewBie.RecordNewbieOp("GetActivityReward", "Wanted");
    }

    #region 计算 活动相关的数据

    protected override LPCValue GetRewardData()
    {
        // The listed server IDs read the _OLD formula, and every other server reads the standard
        // one.
        if (ME.serverID == 305 || ME.serverID == 331 || ME.serverID == 342 || ME.serverID == 344)
        {
            return ScriptM.Formula<LPCValue>("CALC_WANTED_ACTIVITY_REWARD_OLD");
        }

        return ScriptM.Formula<LPCValue>("CALC_WANTED_ACTIVITY_REWARD");
    }

    protected override void ItemSelected(ActivityItem item)
    {
        base.ItemSelected(item);
        if (item == null)
        {
            selectedID = 0;
        }
        else
        {
            selectedID = item.data.AsMapping["id"].AsInt;
        }
    }
    #endregion

    public override void Init()
    {
        // The hint stays visible until server time passes the finish time.
        if (Communicate.ServerTime <= ActivityM.wantedFinishTime)
        {
            menuHint.gameObject.SetActive(true);
        }
        else
        {
            menuHint.gameObject.SetActive(false);
        }
    }
}
