/*
 * Shows cost-ranking reward packets from the "CALC_RANK_REWARD" formula. When GetRankRewardCount
 * is above 0 the panel is in claiming mode: only packets with cnt > 0 are shown and the labels
 * name the reward type. Otherwise every packet is shown and label2 counts down using
 * getNextMonday5TimeSpan. Start builds everything and registers a trigger on "cost_top_bonus",
 * keyed by the instance ID, that rebuilds the panel and re-requests rank info; OnDestroy removes
 * it. Selecting a packet sets selectPacket and selectEnable, which drive the button and GetReward.
 */
using UnityEngine;
using System.Collections;
using Logic.LPC;

public class RankReward : ActivityPanel
{
    public UILabel labelTitle;
    public UILabel labelRank;
    public UILabel label1;
    public UILabel label2;
    /// <summary>
    /// The packet id, 1 to 6, sent by GetReward; 0 until a packet with one of those ids is
    /// selected.
    /// </summary>
    public int selectPacket = 0;
    /// <summary>
    /// True only when the selected packet's cnt is above 0; this alone enables the reward button.
    /// </summary>
    public bool selectEnable = false;

    public override void Init()
    {
        // The hint is hidden only when costTopIsHide is set and there is nothing to claim. Rank
        // info is requested each time Init runs.
        this.menuHint.gameObject.SetActive(!(Logic.ActivityM.costTopIsHide && Logic.ActivityM.GetRankRewardCount() == 0));
        Logic.Operation.CmdGetCostTopInfo.Go();
    }

    void Start()
    {
        Scheduler.Call(() =>
        {
            InitImage();
            InitLabel();
            UpdateHint();
            UpdateRewards();

            Logic.ME.user.dbase.RegisterTriggerField(this.gameObject.GetInstanceID().ToString(), new string[] { "cost_top_bonus" }, new Task((para, list) =>
            {
                InitLabel();
                UpdateHint();
                refreshRankInfo();
                UpdateRewards();
            }));
        });

    }

    /// <summary>
    /// Time.time % 60 truncates to 0 during the first second of every game-time minute, for example
    /// at 120.4 but not at 121.0. The countdown is therefore refreshed on each frame in that
    /// second, and only while there are no rewards to claim.
    /// </summary>
    void Update()
    {
        Scheduler.Call(() =>
        {
            //每分钟刷新一次
            if ((int)(Time.time % 60) == 0 && Logic.ActivityM.GetRankRewardCount() == 0)
            {
                UpdateTime();
            }
        });
    }

    /// <summary>
    /// Picks the coarsest unit that fits: 2 days 4 h shows days and hours, 3 h 10 m shows hours and
    /// minutes, and 7 m shows minutes. Under 5 minutes, the fixed RankRewardTime_1 text is shown.
    /// </summary>
    void UpdateTime()
    {
        System.TimeSpan timeSpan = Logic.GameUtil.getNextMonday5TimeSpan();
        if (timeSpan.Days >= 1)
        {
            label2.text = string.Format("[ffc75a]" + L.CrystalGift_4, timeSpan.Days, timeSpan.Hours);
        }
        else if (timeSpan.Hours >= 1)
        {
            label2.text = string.Format("[ffc75a]" + L.CrystalGift_5, timeSpan.Hours, timeSpan.Minutes);
        }
        else if (timeSpan.Minutes >= 5)
        {
            label2.text = string.Format("[ffc75a]" + L.CrystalGift_6, timeSpan.Minutes);
        }
        else
        {
            label2.text = "[ffc75a]" + L.RankRewardTime_1;
        }
    }

    /// <summary>
    /// getCostNames is indexed by the reward type in claiming mode and by the rank type otherwise.
    /// Only the non-claiming branch starts the countdown.
    /// </summary>
    void InitLabel()
    {
        labelTitle.text = string.Format(L.ACTIVITYUI_PANEL_20_3, "[e4751b]");
        if (Logic.ActivityM.GetRankRewardCount() > 0)
        {
            label1.text = string.Format(L.RankReward_4, "[ffc75a]", Logic.ActivityM.getCostNames().AsMapping[Logic.ActivityM.GetRewardType()].AsString);
            label2.text = string.Format(L.RankReward_5, "[ffc75a]");
        }
        else
        {
            label1.text = string.Format(L.RankReward_1, "[ffc75a]", Logic.ActivityM.getCostNames().AsMapping[Logic.ActivityM.GetRankType()].AsString);
            UpdateTime();
        }
        labelRank.text = string.Format(L.RankReward_3, "[df624d]");

    }

    public override void UpdateHint()
    {
        int rankRewardCount = Logic.ActivityM.GetRankRewardCount();
        if (rankRewardCount > 0)
        {
            UpdateMenuHint(rankRewardCount);
        }
        else
        {
            UpdateMenuHint(0);
        }
    }

    /// <summary>
    /// After rebuilding, the first packet with cnt &gt; 0 is selected, or items[0] if there is
    /// none. items must therefore be non-empty.
    /// </summary>
    void UpdateRewards()
    {
        InitReward();
        UpdateItems();
        bool bNotZero = false;
        foreach (var item in items)
        {
            if (item.data.AsMapping["cnt"].AsInt > 0)
            {
                ItemSelected(item);
                bNotZero = true;
                break;
            }
        }
        if (!bNotZero)
        {
            ItemSelected(items[0]);
        }
    }

    protected override LPCValue GetRewardData()
    {
        return ScriptM.Formula<LPCValue>("CALC_RANK_REWARD");
    }

    /// <summary>
    /// Hides every existing row, then reuses rows by index and instantiates extra ones from
    /// itemPrefab under the grid. If the formula returns null or a non-array, it returns before
    /// hiding, so earlier rows stay as they were.
    /// </summary>
    protected override void InitReward()
    {
        reward = GetRewardData();
        if (reward == null || !reward.IsArray)
            return;
        hideItems();
        for (int i = 0; i < reward.AsArray.Count; i++)
        {
            ActivityItem item = null;
            if (i > items.Count - 1)
            {
                GameObject go = GameObjectLoader.InstantiateLayer(itemPrefab, this.grid.transform);
                item = go.GetComponent<ActivityItem>();
                items.Add(item);
            }
            else
            {
                item = items[i];
            }
            LPCValue itemData = reward.AsArray[i];
            item.SetItem(itemData);
            item.itemSelected += new ActivityItem.ItemSelected(this.ItemSelected);

            // In claiming mode only packets with cnt > 0 stay visible; otherwise all are shown.
            if (Logic.ActivityM.GetRankRewardCount() > 0)
            {
                if (itemData.AsMapping["cnt"].AsInt > 0)
                {
                    item.gameObject.SetActive(true);
                }
                else
                {
                    item.gameObject.SetActive(false);
                }
            }
            else
            {
                item.gameObject.SetActive(true);
            }
        }
        // Repositions after the visibility changes so the grid lays out only the active rows.
        this.grid.Reposition();
    }

    void hideItems()
    {
        for (int i = 0; i < items.Count; i++)
        {
            ActivityItem item = items[i];
            item.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Rows that pass CheckRankRewardCount get the highlight effect, and the first one becomes
    /// selectedItem if none is selected. UpdateRewards then overrides the selection through
    /// ItemSelected.
    /// </summary>
    void UpdateItems()
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (Logic.ActivityM.CheckRankRewardCount(items[i].data))
            {
                if (selectedItem == null)
                {
                    selectedItem = items[i];
                }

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

    protected override void ItemSelected(ActivityItem item)
    {
        base.ItemSelected(item);
        // Only ids "1" to "6" change selectPacket; any other id keeps the previous packet.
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
        // GetFreePos(1) returning an empty string means the bag has no free slot, so
        // ChargeReward_1 is shown and nothing is sent.
        if (Logic.ME.user.baggage.GetFreePos(1) == string.Empty)
        {
            MessageM.ShowMessage(L.ChargeReward_1);
            return;
        }
        Logic.Operation.CmdGetCostTopBonus.Go(selectPacket);
    }

    /// <summary>
    /// Clears the cached rank info before re-requesting it, then starts a coroutine that only waits
    /// until the info is set again.
    /// </summary>
    protected void refreshRankInfo()
    {
        Logic.ActivityM.rankRewardInfo = null;
        Logic.Operation.CmdGetCostTopInfo.Go();
        Coroutine.DispatchService(getRankInfo(), this.gameObject);
    }

    IEnumerator getRankInfo()
    {
        // Checks again after each WaitForMSeconds(500) until rankRewardInfo is no longer null.
        while (Logic.ActivityM.rankRewardInfo == null)
        {
            yield return new WaitForMSeconds(500);
        }
    }

    void OnDestroy()
    {
        if (Logic.ME.isInGame)
        {
            Logic.ME.user.dbase.RemoveTriggerField(this.gameObject.GetInstanceID().ToString());
        }
    }
}
