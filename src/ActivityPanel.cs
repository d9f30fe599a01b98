/*
 * Base for one activity page in the activity window. Subclasses supply the reward array through
 * GetRewardData, and InitReward lays it out as ActivityItem entries in the grid, reusing entries
 * from earlier calls. Clicking an entry moves the selection and puts the reward's desc into
 * ActivityUI's info panel. The claim button calls GetReward only while it is not grayed, and
 * EnableRewardBtn grays or ungrays it. UpdateMenuHint needs menuHint to have been set by
 * ActivityUI.AddPage.
 */
using System.Collections.Generic;
using UnityEngine;
using Logic.LPC;

/// <summary>
/// 活动界面里一种活动的面板：奖励列表（items，按 GetRewardData 排在 grid 里）、选中的奖励、
/// 领奖按钮、菜单上的提示数字；各种活动重写取奖励数据、领奖和刷新
/// </summary>
public class ActivityPanel : MonoBehaviour
{
    public List<ActivityItem> items = new List<ActivityItem>();
    public ActivityItem selectedItem;
    public LPCValue reward;
    public UILabel menuHint;
    public UIGrid grid;
    public GameObject itemPrefab;
    public UITexture image;
    public CButton getRewardBtn;

    // 面板开着时领奖按钮领奖（InviteFriend、QQInvite 有自己的 Awake）；面板显示时刷新领奖按钮
    void OnEnable()
    {
        if (getRewardBtn != null)
        {
            // Removing the handler before adding it keeps it attached once, however many times the
            // panel is enabled.
            getRewardBtn.ClickHandler -= RewardClick;
            getRewardBtn.ClickHandler += RewardClick;
        }
        UpdateRewardBtn();
    }

    void RewardClick(GameObject sender)
    {
        if (!GrayCtr.IsGray(sender)) GetReward();
    }

    // 打开面板
    public virtual void Init()
    {
    }

    // 刷新菜单上的提示
    public virtual void UpdateHint()
    {
    }

    // 活动的宣传图：Textures/Activity/面板名
    protected virtual void InitImage()
    {
        if (image != null)
            ResourceCtr.DownLoad("Textures/Activity/" + GetType().Name, image);
    }

    protected virtual LPCValue GetRewardData()
    {
        return null;
    }

    // 按奖励数据排出奖励项，多的藏起来
    protected virtual void InitReward()
    {
        reward = GetRewardData();
        // A null or non-array reward counts as zero entries, so every existing entry is hidden.
        int count = reward != null && reward.IsArray ? reward.AsArray.Count : 0;
        for (int i = 0; i < count; i++)
        {
            // Entries are created only when the array is longer than on any earlier call. For
            // example, with 3 existing items and 5 rewards, indices 3 and 4 get new entries, and
            // each subscribes to ItemSelected once.
            if (i > items.Count - 1)
            {
                GameObject go = GameObjectLoader.InstantiateLayer(itemPrefab, grid.transform);
                items.Add(go.GetComponent<ActivityItem>());
                items[i].itemSelected += ItemSelected;
            }
            items[i].SetItem(reward.AsArray[i]);
            items[i].gameObject.SetActive(true);
        }
        for (int i = count; i < items.Count; i++)
            items[i].gameObject.SetActive(false);
        grid.Reposition();
    }

    protected virtual void GetReward()
    {
    }

    protected virtual void UpdateRewardBtn()
    {
    }

    protected virtual void ItemSelected(ActivityItem item)
    {
        // Passing null clears the old selection without showing a new description.
        if (selectedItem != null)
            selectedItem.SetSelected(false);
        selectedItem = item;
        if (item != null)
        {
            item.SetSelected(true);
            ShowDesc(item.data);
        }
    }

    protected void EnableRewardBtn(bool enable)
    {
        if (getRewardBtn != null)
            GrayCtr.SetGrayType(getRewardBtn.gameObject, !enable);
    }

    protected void ShowDesc(LPCValue data)
    {
        if (ActivityUI.singleton != null)
            ActivityUI.singleton.infoPanel.UpdateText(data != null && data.IsMapping && data.AsMapping["desc"] != null ? data.AsMapping["desc"].AsString : string.Empty);
    }

    // 菜单项（menuHint，ActivityUI 给的）上显示还能领几个奖励
    protected void UpdateMenuHint(int num)
    {
        menuHint.GetComponent<ActivityMenuHint>().ShowHint(num);
    }
}
