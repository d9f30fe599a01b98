/*
 * Drives a seven-day task screen: a row of day tiles, a grid of task groups for the chosen day, a
 * grid of reward items, and an info panel with return and claim buttons. Awake builds the panel
 * and registers a data trigger, and Start picks the reported day or a day already chosen.
 * ClickDayDetail is the hub: it swaps the highlight, rebuilds the task groups (ShowTaskTitle) and
 * rewards (SetRewardItem), then refreshes claim state (UpdateItems). selectedDetailID, a
 * zero-based day index, is the shared state every refresh reads, and any change to the user's
 * seven_days_bonus_data reruns UpdateItems. Reward and group items are pooled and reused across
 * days.
 */
using System.Collections.Generic;
using Logic;
using Logic.LPC;
using static Logic.Operation;

/// <summary>
/// 七日任务界面
/// </summary>
public class SevenDaysTaskUI : UnityEngine.MonoBehaviour
{
    public ScrollInfoPanel infoPanel;
    public UnityEngine.GameObject taskGroupItem;
    public UIGrid groupGrid;
    public UnityEngine.GameObject itemPrefab;
    public UIGrid rewardGrid;
    /// <summary>
    /// Pool of reward items reused across days; items beyond the current day's reward count stay in
    /// the list but are hidden.
    /// </summary>
    private List<ActivityItem> items = new List<ActivityItem>();
    public ActivityItem selectedItem;
    public List<UnityEngine.GameObject> details;
    public UILabel title;
    public UnityEngine.Texture returnTex;
    public UnityEngine.Texture rewardTex;
    public UILabel typeName;
    public UILabel typeComplete;

    /// <summary>
    /// Claim button returned by the panel; it stays null until Awake's scheduled setup runs, which
    /// EnableRewardBtn guards against.
    /// </summary>
    private UnityEngine.GameObject rewardBtn;
    List<SDTGroupItem> groupItems = new List<SDTGroupItem>();
    public static SevenDaysTaskUI singleton;
    /// <summary>
    /// Zero-based index into details for the chosen day, or -1 before any day is picked; server
    /// calls and the reward formula get this value plus one.
    /// </summary>
    private int selectedDetailID = -1;
    /// <summary>
    /// Last result of the reward formula, expected to be an array of item data.
    /// </summary>
    private LPCValue reward;

    /// <summary>
    /// Icon names per day tile, read by position, so SetDetailsIcon needs details to have no more
    /// entries than this array.
    /// </summary>
    private static string[] DetailsName =
    {
        "rep_gem_2", "rep_gem_3", "rep_gem_1", "rep_gem_12", "rep_gem_11", "rep_gem_10", "rep_gem_9"
    };

    void Awake()
    {
        // The whole setup runs later through the scheduler, so singleton, infoPanel and rewardBtn
        // are not yet set when Awake returns.
        Scheduler.Call(() =>
                            {
                                singleton = this;
                                title.text = L.SevenDaysTaskUI_1;
                                var prefab = ResourceLoader<UnityEngine.GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
                                var infoPanelGo = GameObjectLoader.InstantiateLayer(prefab, transform.FindChild("Panel"));
                                infoPanel = infoPanelGo.GetComponent<ScrollInfoPanel>();
                                var background = ResourceLoader<UnityEngine.GameObject, DefaultParser>.RawObject("prefabs/Background");
                                GameObjectLoader.InstantiateLayer(background, transform.FindChild("Panel"));
                                // The return button closes the full-screen UI; the claim button
                                // added next is the one EnableRewardBtn turns on and off as index
                                // 1.
                                infoPanel.AddButton(returnTex, (index) => { FullScreenUICtr.Close(); });
                                rewardBtn = infoPanel.AddButton(rewardTex,
                                                                (index) =>
                                                                {
                                                                    // Sends the one-based day, e.g. tile index 2 claims
                                                                    // day 3; with no day selected this sends 0.
                                                                    CmdGetSevenDaysTaskBonus.Go(selectedDetailID + 1);
                                                                });

                                // Keyed by this object's instance id so OnDestroy can remove
                                // exactly this registration.
                                ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(),
                                                                   new[] { "seven_days_bonus_data" },
                                                                   new Task((para, list) =>
                                                                   {
                                                                       UpdateItems();
                                                                   }));

                                ShowDaysInfo();

                            });
    }

    void OnDestroy()
    {
        Scheduler.Call(() =>
                   {
                       // Removal is skipped once the game session has ended.
                       if (ME.isInGame)
                       {
                           ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
                       }
                   });
    }

    void Start()
    {
        Scheduler.Call(() =>
                   {
                       // Defaults to the day the status call reports, but a day chosen before this
                       // runs takes precedence.
                       int day = ActivityM.GetSevenDaysStatus();
                       if (selectedDetailID >= 0) day = selectedDetailID;
                       
                       // An out-of-range value, e.g. 7 with seven tiles, leaves no day selected.
                       if (day < details.Count)
                       {
                           ClickDayDetail(details[day]);
                       }
		               SetDetailsIcon();
                       ShowDaysInfo();

                       var hasReceivedReward = ActivityM.HasGetSevenDaysBounus(selectedDetailID);
                       var isTheDayComplete = ActivityM.IsTheDayTaskFinish(selectedDetailID);

                       EnableRewardBtn(isTheDayComplete && !hasReceivedReward);
                   });
    }

    /// <summary>
    /// 设置天数详情的图片
    /// </summary>
    private void SetDetailsIcon()
    {
        if (details != null)
        {
            for (int i = 0; i < details.Count; i++)
            {
                var detail = details[i];
                if (detail != null)
                {
                    var icon = U3DUtil.FindChild(detail, "Panel/Icon");
                    // Tile i takes its icon name from DetailsName[i]; the texture arrives
                    // asynchronously.
                    var url = TextureLoader.GetItemIconTexture(DetailsName[i]);

                    if (icon != null && icon.GetComponent<UITexture>() != null)
                    {
                        var its = icon.GetComponent<UITexture>();
                        ResourceCtr.DownLoad(url, texture =>
                        {
                            // The download can finish after the texture component is destroyed;
                            // Unity's overloaded null check catches that and drops the texture.
                            if (its == null)
                            {
                                return;
                            }
                            its.mainTexture = texture as UnityEngine.Texture;
                        });
                    }
                }
            }
        }
    }

    private void ShowDaysInfo()
    {
        // Seven labels, one per tile by index, matching DetailsName.
        var describe = new[]
                 {
                     L.SevenDaysTaskUI_2,
                     L.SevenDaysTaskUI_3,
                     L.SevenDaysTaskUI_4,
                     L.SevenDaysTaskUI_5,
                     L.SevenDaysTaskUI_6,
                     L.SevenDaysTaskUI_7,
                     L.SevenDaysTaskUI_8
                 };

        if (details != null && details.Count > 0)
        {
            for (int i = 0; i < details.Count; i++)
            {
                var detailGo = details[i];
                UILabel detailLabel =
                    U3DUtil.FindChild(detailGo, "Panel/Name").GetComponent<UILabel>();
                if (detailLabel != null)
                {
                    detailLabel.text = describe[i];
                }

                if (detailGo.GetComponent<CButton>() != null)
                {
                    // Tapping a tile passes the tile object to ClickDayDetail, which maps it back
                    // to its index.
                    detailGo.GetComponent<CButton>().ClickHandler += (sender) =>
                    {
                        ClickDayDetail(sender);
                    };
                }

                // The first tile is never grayed; later tiles gray when EnableShowDay reports the
                // day as not open.
                if (i != 0 && !ActivityM.EnableShowDay(i))
                {
                    GrayCtr.StartGray(detailGo);
                }
            }
        }
    }

    private void ClickDayDetail(UnityEngine.GameObject detail)
    {
        // Stays -1 if the object is not one of details.
        int selectedIndex = -1;

        for (int i = 0; i < details.Count; i++)
        {
            if (details[i] == detail)
            {
                selectedIndex = i;
                break;
            }
        }

        // Re-clicking the current day does nothing, so the pooled grids are left untouched.
        if (selectedIndex == selectedDetailID)
        {
            return;
        }

        // Hide the old tile's highlight before showing the new one.
        if (selectedDetailID >= 0)
        {
            var oldSelectedGo = details[selectedDetailID];
            var hideOb = U3DUtil.FindChild(oldSelectedGo, "Panel/SelectedOb");
            if (hideOb != null)
            {
                hideOb.SetActive(false);
            }
        }

        var newSelectedHideOb = U3DUtil.FindChild(detail, "Panel/SelectedOb");
        if (newSelectedHideOb != null)
        {
            newSelectedHideOb.SetActive(true);
        }

        selectedDetailID = selectedIndex;

        // Clearing the group selection lets ShowTaskTitle select the first group of the new day;
        // clearing the reward selection lets UpdateItems auto-pick one.
        if (SDTGroupItem.selectedItem != null)
        {
            SDTGroupItem.selectedItem.SetSelected(false);
            SDTGroupItem.selectedItem = null;
        }

        if (selectedItem != null)
        {
            selectedItem.SetSelected(false);
            selectedItem = null;
        }

        // The index must be set before these three refreshes, and rewards must be rebuilt before
        // UpdateItems marks them.
        ShowTaskTitle(selectedDetailID);
        SetRewardItem(selectedDetailID + 1);
        UpdateItems();
    }

    private LPCValue GetRewardData(int dayNum)
    {
        // The script formula receives the one-based day number.
        return ScriptM.Formula<LPCValue>("CALC_SEVENDAYSTASK_REWARD",
                        new object[]
                            {
                                dayNum
                            });
    }

    private void SetRewardItem(int dayNum)
    {
        reward = GetRewardData(dayNum);
        // A missing or non-array result leaves the previous day's rewards on screen.
        if (reward == null || !reward.IsArray)
        {
            return;
        }

        // Every pooled item is hidden first; only the first reward.Count items are shown again
        // below.
        if (items != null && items.Count > 0)
        {
            foreach (var item in items)
            {
                item.gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < reward.AsArray.Count; i++)
        {
            var data = reward.AsArray[i];
            ActivityItem item = null;
            
            // Pooled items are reused by position and created only when the pool is too short,
            // e.g. going from 3 rewards to 5 reuses 3 and creates 2.
            if (items != null && items.Count > i && items[i] != null)
            {
                item = items[i];
            }
            else
            {
                var itemGo = GameObjectLoader.InstantiateLayer(itemPrefab, rewardGrid.transform);
                itemGo.SetActive(true);

                item = itemGo.GetComponent<ActivityItem>();
                items.Add(item);
            }
            item.SetItem(data);
            item.gameObject.SetActive(true);
            item.itemSelected += ItemSelected;
        }

        rewardGrid.Reposition();
    }

    private void UpdateItems()
    {
        // All states are read once for the selected day; index is the day the status call reports.
        var hasGetBonus = ActivityM.HasGetSevenDaysBounus(selectedDetailID);
        var isTheDayComplete = ActivityM.IsTheDayTaskFinish(selectedDetailID);
        var index = ActivityM.GetSevenDaysStatus();
        for (int i = 0; i < items.Count; i++)
        {
            // Claimed rewards are marked completed; otherwise the mark is cleared.
            if (hasGetBonus)
            {
                items[i].SetCompleted(true);
            }
            else
            {
                items[i].SetCompleted(false);
            }

            // Highlight only when the day is finished, not yet claimed and not beyond the reported
            // day. The first item becomes selectedItem without SetSelected, so its description
            // shows but not its marker.
            if (isTheDayComplete && !hasGetBonus && selectedDetailID <= index)
            {
                if (selectedItem == null)
                {
                    selectedItem = items[i];
                }
                EffectHintTool.Get(items[i].gameObject).AttachEffectAsScale("EffectPrefabs/ef_ui_008_2", items[i].transform,new UnityEngine.Vector3(0.5f,0.5f,0.5f));
            }
            else
            {
                if (selectedDetailID != 0 && !ActivityM.EnableShowDay(selectedDetailID))
                {
                    EffectHintTool.Get(items[i].gameObject).DetachEffect();
                }
                else
                {
                    EffectHintTool.Get(items[i].gameObject).DetachEffect();
                }
            }   
        }

        // activeInHierarchy skips a selection that belongs to a hidden pooled item.
        if (selectedItem != null && selectedItem.gameObject.activeInHierarchy)
        {
            infoPanel.UpdateText(selectedItem.data.AsMapping["desc"].AsString);
        }

        // The claim button follows the same finished-and-unclaimed rule, further gated in
        // EnableRewardBtn.
        EnableRewardBtn(isTheDayComplete && !hasGetBonus);
    }

    private void ItemSelected(ActivityItem item)
    {
        // Only one reward item carries the selected marker at a time.
        if (selectedItem != null)
        {
            selectedItem.SetSelected(false);
        }
        selectedItem = item;

        if (item != null)
        {
            selectedItem.SetSelected(true);
            infoPanel.UpdateText(item.data.AsMapping["desc"].AsString);
        }
        else
        {
            // A null item clears the description.
            infoPanel.UpdateText(string.Empty);
        }
    }

    private void EnableRewardBtn(bool enabled)
    {
        // This can run before Awake's scheduled setup has created the button.
        if (rewardBtn == null)
        {
            return;
        }

        // Even a claimable day stays disabled if it is not day 0 and EnableShowDay rejects it.
        if (enabled && (selectedDetailID == 0 || ActivityM.EnableShowDay(selectedDetailID)))
        {
            infoPanel.EnableButton(1, true, false);
            EffectHintTool.Get(rewardBtn).AttachEffect("EffectPrefabs/ef_ui_008_1", rewardBtn.transform, new UnityEngine.Vector3(-162.5f, 49.5f, 0));
        }
        else
        {
            // The effect is only detached when the button already has an EffectHintTool component.
            if (rewardBtn.GetComponent<EffectHintTool>() != null)
            {
                EffectHintTool.Get(rewardBtn).DetachEffect();
            }
            infoPanel.EnableButton(1, false, false);
        }
    }

    private void ShowTaskTitle(int dayNum)
    {
        // gridNum starts at -1 so the first matching row gets pool slot 0; groupNum ends as the
        // number of rows for the day.
        int gridNum = -1;
        int groupNum = 0;
        // Rows are matched by a one-based day field, so dayNum 0 matches day 1.
        foreach (var row in GameConfig_seven_days_task.instance.Values)
        {
            if (row.Query<int>("day") == dayNum + 1)
            {
                gridNum++;
            }
            else
            {
                continue;
            }

            if (row != null)
            {
                SDTGroupItem groupItem = null;

                // Pooled group items are reused by position and created only when the pool is
                // short.
                if (groupItems == null || groupItems.Count < gridNum + 1)
                {
                    var itemGo = GameObjectLoader.InstantiateLayer(taskGroupItem, groupGrid.transform);
                    itemGo.SetActive(true);
                    groupItem = itemGo.GetComponent<SDTGroupItem>();
                    groupItems.Add(groupItem);
                }
                else
                {
                    groupItem = groupItems[gridNum];
                }

                groupItem.SetData(row.Query<string>("name"), row.Query<int>("id"), dayNum);
                groupNum++;
            }
        }

        // Requires at least one group item in the pool; the first group is selected when none is.
        if (SDTGroupItem.selectedItem == null)
        {
            SDTGroupItem.selectedItem = groupItems[0];
            SDTGroupItem.selectedItem.SetSelected(true);
        }

        // Example: the new day has 3 rows and the pool holds 5, so slots 0 to 2 show and slots 3
        // and 4 hide.
        for (int i = 0; i < groupItems.Count; i++)
        {
            groupItems[i].gameObject.SetActive(i < groupNum);
        }
        groupGrid.Reposition();
    }

}
