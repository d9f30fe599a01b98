using UnityEngine;

/// <summary>
/// VIP列表的一行：等级和要的积分；白金VIP那一行显示是否已达成
/// </summary>
public class VipItem : MonoBehaviour
{
    public UILabel levelLabel;
    public UILabel scoreLabel;
    public GameObject reachedOb;

    public void SetData(IRow row)
    {
        levelLabel.text = "VIP" + row.Query<int>("rank");
        scoreLabel.text = row.Query<int>("sum_score").ToString();
        reachedOb.SetActive(Logic.VipM.GetUserVipCost() >= row.Query<int>("sum_score"));
    }

    // 白金VIP：locked 还没达成，selected 选中
    public void SetplatinumData(bool locked, bool selected)
    {
        levelLabel.text = "VVIP";
        reachedOb.SetActive(!locked);
    }
}
