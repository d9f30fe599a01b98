/*
 * Shows the level ranking activity: reward tiers from the CALC_LEVEL_RANK_REWARD formula, a
 * countdown to ActivityM.levelRankEndTime and a claim button for the player's bonus tier. Init
 * requests ranking info from the server. Start then defers setup, registering a message hook and a
 * level_rank_bonus trigger, both keyed by the instance ID and removed in OnDestroy, which rebuild
 * items, button and labels when data arrives. Selection, button state and effects all follow
 * ActivityM.GetLevelRankBonusID, which is 1-based.
 */
using UnityEngine;
using System.Collections;
using System;
using Logic;

/// <summary>
/// 领主排名
/// </summary>
public class LevelRank : ActivityPanel
{
    public UILabel labelTitle;
    public UILabel labelRank;
    public UILabel label1;
    public UILabel label2;

    public override void Init()
    {
        // The hint shows while the ranking window is open, or afterwards while a bonus is still
        // claimable.
        if (ActivityM.levelRankStartTime < Logic.Communicate.ServerTime && ActivityM.levelRankEndTime > Logic.Communicate.ServerTime
            || ActivityM.CanGetLevelRankBonus())
        {
            menuHint.gameObject.SetActive(true);
        }
        else
        {
            menuHint.gameObject.SetActive(false);
        }

        Logic.Operation.CmdGetLevelRankingInfo.Go();
    }
    void Start()
    {
        Scheduler.Call(delegate()
        {
            InitImage();
            InitLabel();

            Logic.MsgM.RegisterDoneHook("MSG_NOTIFY_LEVEL_RANKING_INFO", gameObject.GetInstanceID().ToString(), delegate(string cmd, Logic.LPC.LPCValue para)
            {
                InitReward();
            });

            ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new string[] { "level_rank_bonus" },
                new Task(delegate(object para, object[] list)
                {
                    InitReward();
                    UpdateRewardBtn();
                    UpdateHint();
                    InitLabel();
                })
            );
            Coroutine.DispatchService(_UpdateTime(), gameObject);
        });
    }

    public override void UpdateHint()
    {
        UpdateMenuHint(ActivityM.CanGetLevelRankBonus() ? 1 : 0);
    }

    IEnumerator _UpdateTime()
    {
        // Refreshes the countdown label, waiting WaitForMSeconds(10) between updates, until the
        // end time passes.
        while (ActivityM.levelRankEndTime > Logic.Communicate.ServerTime)
        {
            UpdateTime();
            yield return new WaitForMSeconds(10);
        }

        /// 时间到之后，且玩家奖励并未领取，显示为0
        if (!ActivityM.CanGetLevelRankBonus())
        {
            // After the window ends with nothing left to claim, a rank above 100 or below 0 closes
            // the activity panel through ActivityUI.
            if (ActivityM.GetLevelRank() > 100 || ActivityM.GetLevelRank() < 0)
            {
                if (ActivityUI.singleton != null)
                {
                    ActivityUI.singleton.ReturnBtnClick();
                }
            }
        }
        yield break;
    }

    void UpdateTime()
    {
        TimeSpan timeSpan = Logic.GameUtil.GetTimeSpan(ActivityM.levelRankEndTime);
        label2.text = ActivityM.GetActivityTimeStr(timeSpan);
    }

    void InitLabel()
    {
        labelTitle.text = "[ffc75a]" + L.ACTIVITYUI_MENU_26;
        // With a claimable bonus, label2 shows fixed text instead of the countdown; otherwise
        // UpdateTime fills it.
        if (ActivityM.CanGetLevelRankBonus())
        {
            label1.text = "[ffc75a]" + L.LevelRank_4;
            label2.text = "[ffc75a]" + L.LevelRank_5;
        }
        else
        {
            label1.text = "[ffc75a]" + L.LevelRank_1;
            UpdateTime();
        }
        String tip = "[df624d]" + L.LevelRank_3;
        // The minimum level is appended only when it is positive.
        if (ActivityM.levelRankMinLevel > 0)
        {
            tip += string.Format(L.LevelRank_2, ActivityM.levelRankMinLevel);
        }
        labelRank.text = tip;
    }

    protected override Logic.LPC.LPCValue GetRewardData()
    {
        return ScriptM.Formula<Logic.LPC.LPCValue>("CALC_LEVEL_RANK_REWARD");
    }

    protected override void InitReward()
    {
        reward = GetRewardData();

        // An empty or non-array reward list hides all items and returns before any selection or
        // grid layout.
        if (reward == null || !reward.IsArray)
        {
            foreach (ActivityItem item in items)
            {
                item.gameObject.SetActive(false);
            }

            return;
        }

        for (int i = 0; i < reward.AsArray.Count; i++)
        {
            ActivityItem item = null;
            // Existing items are reused; missing ones are instantiated under the grid and
            // subscribed to ItemSelected, and surplus items are hidden by the next loop.
            if (i > items.Count - 1)
            {
                GameObject go = GameObjectLoader.InstantiateLayer(itemPrefab, grid.transform);

                items.Add(go.GetComponent<ActivityItem>());
                go.GetComponent<ActivityItem>().itemSelected += ItemSelected;
            }
            item = items[i];
            Logic.LPC.LPCValue value = reward.AsArray[i];
            item.SetItem(value);
            item.gameObject.SetActive(true);
        }

        for (int i = reward.AsArray.Count; i < items.Count; i++)
        {
            items[i].gameObject.SetActive(false);
        }

        if (ActivityM.CanGetLevelRankBonus())
        {
            // The bonus ID is 1-based, so ID 3 selects and highlights items[2].
            int index = ActivityM.GetLevelRankBonusID();
            ItemSelected(items[index - 1]);
            EffectHintTool.Get(items[index - 1].gameObject).AttachEffectAsScale("EffectPrefabs/ef_ui_008_2", items[index - 1].transform, new Vector3(0.5f, 0.5f, 0.5f));
        }
        else
        {
            ItemSelected(items[0]);
            foreach (ActivityItem item in items)
            {
                EffectHintTool.Get(item.gameObject).DetachEffect();
            }
        }
        grid.Reposition();
    }
    protected override void UpdateRewardBtn()
    {
        bool enable = false;
        // Enabled only when a bonus is claimable and the selected item is the one at bonus ID - 1.
        if (ActivityM.CanGetLevelRankBonus() && ActivityM.GetLevelRankBonusID() - 1 == items.IndexOf(selectedItem))
        {
            enable = true;
        }
        EnableRewardBtn(enable);

        if (!ActivityM.CanGetLevelRankBonus())
        {
            foreach (ActivityItem item in items)
            {
                EffectHintTool.Get(item.gameObject).DetachEffect();
            }
        }
    }

    protected override void GetReward()
    {
        Logic.Operation.CmdGetLevelRankingBonus.Go(ActivityM.GetLevelRankBonusID());
    }

    /// <summary>
    /// Replaces the base selection logic: it moves the selected flag, shows the item's description
    /// or clears the info panel for null, then re-evaluates the reward button.
    /// </summary>
    protected override void ItemSelected(ActivityItem item)
    {
        if (selectedItem != null)
        {
            selectedItem.SetSelected(false);
        }
        selectedItem = item;

        if (item != null)
        {
            selectedItem.SetSelected(true);
            ShowDesc(item.data);
        }
        else
        {
            ActivityUI.singleton.infoPanel.UpdateText(string.Empty);
        }

        UpdateRewardBtn();
    }

    void OnDestroy()
    {
        // The hook is always removed, the trigger only while ME.isInGame is true.
        Logic.MsgM.RemoveDoneHook("MSG_NOTIFY_LEVEL_RANKING_INFO", gameObject.GetInstanceID().ToString());

        if (ME.isInGame)
        {
            ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
        }
    }
}
