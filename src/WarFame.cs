/*
 * Shows the war-fame ladder reward panel: labels, a countdown to the activity end, and a reward
 * list built from the CALC_WAR_FAME_REWARD formula. Init sends CmdGetLadderRankingInfo, and the
 * done hook for the ranking-info message rebuilds the rewards. A trigger on the ladder_rank_bonus
 * field rebuilds the rewards, button, hint and labels. The reward button is enabled only when a
 * bonus is claimable and the selected item is the one at the bonus ID, and GetReward sends that
 * bonus ID. A coroutine refreshes the countdown until the end time and may then close the activity
 * UI.
 */
using UnityEngine;
using System.Collections;
using Logic.LPC;
using Logic;
using System.Collections.Generic;
using System;



public class WarFame : ActivityPanel
{
    public UILabel labelTitle;

    public UILabel labelRank;

    //当前名次
    public UILabel label1;

    //倒计时
    public UILabel label2;



    public override void Init()
    {
        // The hint shows while server time lies strictly between start and end, or whenever a
        // bonus can still be claimed.
        if ((ActivityM.warfameStartTime < Communicate.ServerTime && ActivityM.warfamekEndTime > Communicate.ServerTime) || ActivityM.CanGetWarFameBonus())
        {
            menuHint.gameObject.SetActive(true);
        }
        else
        {
            menuHint.gameObject.SetActive(false);
        }
        Operation.CmdGetLadderRankingInfo.Go();
    }

    void Start()
    {
        Scheduler.Call(delegate
        {
            InitImage();
            InitLabel();
            MsgM.RegisterDoneHook("MSG_NOTIFY_LADDER_RANKING_INFO", gameObject.GetInstanceID().ToString(), delegate(string cmd, LPCValue para)
            {
                InitReward();

            });
            ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new string[]
            {
                "ladder_rank_bonus"
            },
              new Task(delegate(object para, object[] list)
              {
                  InitReward();
                  UpdateRewardBtn();
                  UpdateHint();
                  InitLabel();
              })
            );//梯子更新
            Coroutine.DispatchService(_UpdateTime(), this.gameObject);
        });
    }

    public override void UpdateHint()
    {
        UpdateMenuHint(ActivityM.CanGetWarFameBonus() ? 1 : 0);
    }

    IEnumerator _UpdateTime()
    {
        // Loops only while the activity is running, refreshing the countdown and waiting
        // WaitForMSeconds(10) between passes.
        while (ActivityM.warfamekEndTime > Communicate.ServerTime)
        {
            UpdateTime();
            yield return new WaitForMSeconds(10);
        }
        // After the end, a player with no claimable bonus and a rank above 100 or below 0 is sent
        // back out of the activity UI. Rank 150 leaves, and rank 50 stays.
        if (!ActivityM.CanGetWarFameBonus())
        {
            if (ActivityM.GetWarFameRank() > 100 || ActivityM.GetWarFameRank() < 0)
            {
                if (ActivityUI.singleton != null)
                {
                    ActivityUI.singleton.ReturnBtnClick();
                }
            }
        }
    }

    void UpdateTime()
    {
        TimeSpan getResetTime = GameUtil.GetTimeSpan(ActivityM.warfamekEndTime);
        label2.text = ActivityM.GetActivityTimeStr(getResetTime);
    }
    /// <summary>
    /// 初始化文字
    /// </summary>
    void InitLabel()
    {
        // 活动标题

        labelTitle.text = "[ffc75a]" + L.ACTIVITYUI_MENU_27;
        // While a bonus is claimable, the countdown label gets fixed text instead of the remaining
        // time.
        if (ActivityM.CanGetWarFameBonus())
        {

            //当前名次
            label1.text = "[ffc75a]" + L.WarFame_4;
            //倒计时
            label2.text = "[ffc75a]" + L.WarFame_5;
        }
        else
        {

            //当前名次
            label1.text = "[ffc75a]" + L.WarFame_1;
            //倒计时
            UpdateTime();
        }

        labelRank.text = "[df624d]" + L.WarFame_3;

    }


    protected override LPCValue GetRewardData()
    {
        return ScriptM.Formula<LPCValue>("CALC_WAR_FAME_REWARD");
    }

    protected override void InitReward()
    {
        reward = GetRewardData();

        // A missing or non-array reward hides every item and leaves the selection as it was.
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
            //没活动根据服务器给的数字添加对应数量的道具
            if (i > items.Count - 1)
            {
                GameObject go = GameObjectLoader.InstantiateLayer(itemPrefab, grid.transform);
                items.Add(go.GetComponent<ActivityItem>());
                go.GetComponent<ActivityItem>().itemSelected += new ActivityItem.ItemSelected(ItemSelected);
            }
            item = items[i];

            //道具数据
            LPCValue value = reward.AsArray[i];
            item.SetItem(value);

            item.gameObject.SetActive(true);
        }

        //如果服务器数字道具 对应的要小等于 道具活动的数量 其余隐藏
        for (int i = reward.AsArray.Count; i < items.Count; i++)
        {
            items[i].gameObject.SetActive(false);
        }

        if (ActivityM.CanGetWarFameBonus())
        {
            // The bonus ID counts from 1, so ID 3 selects items[2] and puts the highlight effect
            // on it.
            int idx = ActivityM.GetWarFameBonusID();
            ItemSelected(items[idx - 1]);//默认选中可以购买的 【选择数据用来做购买按钮点击是否可用】
            //给可以领取的对象 加特效
            EffectHintTool.Get(items[idx - 1].gameObject).AttachEffectAsScale("EffectPrefabs/ef_ui_008_2", items[idx - 1].transform, new Vector3(0.5f, 0.5f, 0.5f));
        }
        else
        {
            ItemSelected(items[0]);
            //清空特效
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

        // IndexOf gives -1 for a null or unlisted selection, so the button stays off in that case.
        if (ActivityM.CanGetWarFameBonus() && ActivityM.GetWarFameBonusID() - 1 == items.IndexOf(selectedItem))
        {
            enable = true;
        }
        EnableRewardBtn(enable);

        if (!ActivityM.CanGetWarFameBonus())
        {
            foreach (ActivityItem item in items)
            {
                EffectHintTool.Get(item.gameObject).DetachEffect();
            }
        }
    }

    protected override void GetReward() //领取奖励
    {
        // The request uses the bonus ID from ActivityM, not the selection. UpdateRewardBtn only
        // enables the button when the two match.
        Operation.CmdGetLadderRankingBonus.Go(ActivityM.GetWarFameBonusID());
    }

    //选中item
    protected override void ItemSelected(ActivityItem item)
    {
        // Replaces the base selection handling. The old item is deselected before the new one is
        // marked, and a null item clears the info panel text.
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
        // Removes both registrations made in Start under the instance-ID key; the dbase trigger is
        // removed only while in game.
        MsgM.RemoveDoneHook("MSG_NOTIFY_LADDER_RANKING_INFO", gameObject.GetInstanceID().ToString());
        if (ME.isInGame)
        {
            ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
        }
    }
}
