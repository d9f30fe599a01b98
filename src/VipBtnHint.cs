/*
 * Shows on the VIP button how many gifts, and from VIP 15 platinum rewards, are left to claim,
 * recomputing whenever charge_vip changes.
 */
using UnityEngine;
using Logic;

public class VipBtnHint : MonoBehaviour
{
    public static bool isShow=false;
    public GameObject hint;
    public UILabel numLabel;

    void Awake()
    {
        Scheduler.Call(() =>
        {
            CheckVipHint(null, null);
            ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new string[] { "charge_vip" }, new Task(CheckVipHint));
        });
    }

    void OnDestroy()
    {
        Scheduler.Call(() =>
        {
            if (ME.isInGame)
            {
                ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
            }
        });
    }

    void CheckVipHint(object para, object[] list)
    {
        // Shown first, then hidden again in the branches below when nothing is claimable.
        hint.SetActive(true);
        if (VipM.GetUserVipLevel() < 15)
        {
            // Below VIP 15 the count is level minus gifts claimed: level 7 with 5 gifts shows 2.
            int num = VipM.GetUserVipLevel() - VipM.GetUserGiftNum();
            if (num > 0)
            {
                isShow = true;
                numLabel.text = num.ToString();
            }
            else
            {
                isShow = false;
                hint.SetActive(false);
            }
        }
        else
        {
            // From VIP 15, unclaimed gifts up to 15 are added to one unit per full 10000 spent
            // above the platinum base, by integer division; with 15 gifts, 35000 spent and a 10000
            // base the label shows 2.
            int num = 15 - VipM.GetUserGiftNum();
            int score = VipM.GetUserPlatinumBonus();
            // A zero platinum bonus falls back to the total score for level 15.
            if (score == 0)
            {
                score = VipM.GetSumScoreByLevel(15);
            }
            int userscore = VipM.GetUserVipCost();
            int sum = (VipM.EnablePlatinum ? ((userscore - score) / 10000) : 0) + num;


            if (sum > 0)
            {
                isShow = true;
                numLabel.text = sum.ToString();
            }
            else
            {
                isShow = false;
                hint.SetActive(false);
            }
        }
    }
}
