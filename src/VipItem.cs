/*
 * Fills one VIP row from a table row and remembers its level; a click shows that level's info
 * through VipUI.
 */
using UnityEngine;

/// <summary>
/// VIP列表的一行：等级和要的积分；白金VIP那一行显示是否已达成；点了显示那一级的特权和礼包
/// </summary>
public class VipItem : MonoBehaviour
{
    public UILabel levelLabel;
    public UILabel scoreLabel;
    public GameObject reachedOb;
    int level;

    public void SetData(IRow row)
    {
        level = row.Query<int>("level");
        levelLabel.text = "VIP" + row.Query<int>("rank");
        scoreLabel.text = row.Query<int>("sum_score").ToString();
        // Reached when the player's total VIP cost is at least sum_score: 500 against 500 counts.
        reachedOb.SetActive(Logic.VipM.GetUserVipCost() >= row.Query<int>("sum_score"));
    }

    // 白金VIP：locked 还没达成，selected 选中
    public void SetplatinumData(bool locked, bool selected)
    {
        // A click on the platinum row passes level 0 to ShowVipInfo; the score label is left as it
        // was.
        level = 0;
        levelLabel.text = "VVIP";
        reachedOb.SetActive(!locked);
    }

    void OnClick()
    {
        VipUI.singleton.ShowVipInfo(level);
    }
}
