/*
 * Keeps a number badge on an activity button in step with how many activity rewards and actions
 * are open to the player. Awake, through Scheduler.Call, runs CheckActivity once. It then re-runs
 * the count when any listed user database field changes, using a trigger keyed by this object's
 * instance ID, and when any of eight server messages completes, using hooks registered under the
 * name "ActivityBtnHint". OnDestroy removes that trigger and those hooks. CheckActivity adds up
 * counts from ActivityM and the user database, then shows the badge capped at 99 or hides it at
 * zero.
 */
using UnityEngine;

using Logic;

public class ActivityBtnHint : MonoBehaviour 
{
    public GameObject hint;
    public UILabel hintNum;
    /// <summary>
    /// Static, so it holds the outcome of the most recent CheckActivity run by any instance, and
    /// code without a reference to the button can read it.
    /// </summary>
    public static bool isShow = false;

    void Awake()
    {
        Scheduler.Call(delegate
        {
            CheckActivity();
            // Keyed by this GameObject's instance ID so that OnDestroy can remove exactly this
            // registration; a change to any field in the list re-runs the count.
            ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new string[] {
                "new_char_bonus", "fetch_new_char_bonus_time", "new_char_bonus_step", "op_activity", "charge_vip", "crystal_gift_gem", "crystal_gift_bonus", "gem_return_num",
                "qq_inv_num", "qq_inv_bonus", "task_pet", "mobile_auth", "sign_in", "sign_in_bonus", "daily_charge", "daily_charge_bonus",
                "vip_feedback_bonus", "abyss_firstkill_bonus", "gem_investment", "wanted_finish", "wanted_bonus", "login_bonus", "wr_bonus", "cost_top_bonus",
                "user_shop_point_bonus", "has_bind_account", "invitation_info", "level_rank_bonus", "ladder_rank_bonus"
            },
              new Task(new Task.taskFunc(delegate
            {
                CheckActivity();
            })));

            // Every hook is registered under the fixed name "ActivityBtnHint", and OnDestroy
            // removes each message by that same name.
            MsgM.RegisterDoneHook("msg_notify_gem_compensate_info", "ActivityBtnHint", (cmd, para) =>
            {
                CheckActivity();
            });

            MsgM.RegisterDoneHook("MSG_NOTIFY_ALL_USER_COMPENSATE_INFO", "ActivityBtnHint", (cmd, para) =>
            {
                CheckActivity();
            });

            MsgM.RegisterDoneHook("MSG_NOTIFY_USER_COMPENSATE_INFO", "ActivityBtnHint", (cmd, para) =>
            {
                CheckActivity();
            });

            MsgM.RegisterDoneHook("msg_notify_activity_status", "ActivityBtnHint", (cmd, para) =>
            {
                CheckActivity();
            });

            MsgM.RegisterDoneHook("msg_notify_activity_time", "ActivityBtnHint", (cmd, para) =>
            {
                CheckActivity();
            });

            MsgM.RegisterDoneHook("msg_update_abyss_firstkill_info", "ActivityBtnHint", (cmd, para) =>
            {
                CheckActivity();
            });

            MsgM.RegisterDoneHook("msg_op_activity_time", "ActivityBtnHint", (cmd, para) =>
            {
                CheckActivity();
            });

            MsgM.RegisterDoneHook("msg_notify_shop_point_activity_info", "ActivityBtnHint", (cmd, para) =>
            {
                CheckActivity();
            });
        });
    }

    void OnDestroy()
    {
        Scheduler.Call(delegate
        {
            // The user database trigger is only removed while in game, but the message hooks are
            // removed either way.
            if (ME.isInGame)
            {
                ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
            }

            MsgM.RemoveDoneHook("msg_notify_gem_compensate_info", "ActivityBtnHint");
            MsgM.RemoveDoneHook("msg_notify_activity_status", "ActivityBtnHint");
            MsgM.RemoveDoneHook("msg_notify_activity_time", "ActivityBtnHint");
            MsgM.RemoveDoneHook("msg_update_abyss_firstkill_info", "ActivityBtnHint");
            MsgM.RemoveDoneHook("MSG_NOTIFY_ALL_USER_COMPENSATE_INFO", "ActivityBtnHint");
            MsgM.RemoveDoneHook("MSG_NOTIFY_USER_COMPENSATE_INFO", "ActivityBtnHint");
            MsgM.RemoveDoneHook("msg_notify_shop_point_activity_info", "ActivityBtnHint");
            MsgM.RemoveDoneHook("msg_op_activity_time", "ActivityBtnHint");
        });
    }

    void CheckActivity()
    {
        var num = 0;
        // A value of 0 at charge_vip/fc_bonus adds one; 0 is also the default passed to Query.
        if (ME.user.dbase.Query("charge_vip/fc_bonus", 0) == 0)
        {
            num++;
        }

        //-----返利踢
        if ((Communicate.ServerTime >= ActivityM.GetRebateActivityStartTime() &&
            Communicate.ServerTime <= ActivityM.GetRebateActivityEndTime())
            || (Communicate.ServerTime >= ActivityM.GetRebateActivityStartTime() &&
                ActivityM.GetRebateActivityBonus() == false))
        {
            // Counts once while server time is inside the rebate window, and also at any time
            // after the start while the rebate bonus is still unclaimed.
            num++;
        }

        // 水晶控
        if ((Communicate.ServerTime >= ActivityM.CrystalGiftStartTime && Communicate.ServerTime <= ActivityM.CrystalGiftFinishTime) ||
            ActivityM.GetCrystalGiftNum() > 0)
        {
            // During the crystal gift window, or after it while gifts remain, the gift count
            // itself is added, so a count of 0 inside the window adds nothing.
            num += ActivityM.GetCrystalGiftNum();
        }

        if (Communicate.ServerTime <= ActivityM.wantedFinishTime)
        {
            // Wanted rewards count only up to and including wantedFinishTime.
            num += ActivityM.WantedRewardNum();
        }

        // Each compensation source adds at most one, however large its reward value.
        num += ActivityM.GetCompensationReward() > 0 ? 1 : 0;
        num += ActivityM.GetSysCompensationReward() > 0 ? 1 : 0;

        if (ActivityM.GetMidAutumnStatus() >= 0)          
        {
            num++;
        }

        if ((ActivityM.GetValentineEndTime() > Communicate.ServerTime && ActivityM.GetValentineStatus() >= 0) || 
            (ActivityM.GetValentineEndTime() < Communicate.ServerTime && ActivityM.GetValentineStatus() == 1))
        {
            // Before the end time any status of 0 or more counts; after it only status 1 counts.
            // At a server time exactly equal to the end time neither side holds.
            num++;
        }

        if (ActivityM.GetDailyChargeBonusNum() > 0)
        {
            num += ActivityM.GetDailyChargeBonusNum();
        }

        if (Communicate.ServerTime <= ActivityM.vipFeedbackFinishTime)
        {
            // Holiday rewards are counted only until vipFeedbackFinishTime.
            num += ActivityM.HolidayRewardNum();
        }

        num += ActivityM.GetMyAbyssBonusNum();

        // Each unfinished investment step can add up to four: an unclaimed gem rebate while its
        // day count is below 29, the same check for the rep rebate, an unclaimed rebate, and an
        // unclaimed final rebate once day 29 is reached. For example, an unclaimed step on day 10
        // adds 3.
        for (var i = 0; i < ActivityM.GetGemInvestStep(); i++)
        {
            if (ActivityM.IsInvestFinished(i) == false)
            {
                if (ActivityM.IsGetInvestRebate(1, i) == false
                    && ActivityM.GetGemFromStart(i) < 29)
                {
                    num++;
                }

                if (ActivityM.IsGetInvestRebate(2, i) == false
                    && ActivityM.GetRepFromStart(i) < 29)
                {
                    num++;
                }

                if (ActivityM.IsGetRabate(i) == false)
                {
                    num++;
                }

                if (ActivityM.IsGetFinalRebat(i) == false && ActivityM.GetGemInvestDays(0, i) >= 29)
                {
                    num++;
                }
            }
        }

        //第二届信用 免费寄售活动
        if (ActivityM.IsCreditActivityEnable() || ActivityM.GetCreditRewardCount() > 0)
        {
            // While the credit activity is on, or afterwards while rewards remain, the reward
            // count is added.
            num += ActivityM.GetCreditRewardCount();
        }

        if (ActivityM.GetWeekRebateCount() > 0)
        {
            num += ActivityM.GetWeekRebateCount();
        }

        if (ActivityM.GetRankRewardCount() > 0)
        {
            num += ActivityM.GetRankRewardCount();
        }

        if (ActivityM.GetRechargeRewardCanBonus())
        {
            num++;
        }

        // Only the S11 lord pet status adds one.
        if (ActivityM.curLordPetStatus == ActivityM.LordPetStatus.S11)
        {
            num++;
        }

        if (ActivityM.GetInvito() > 0)
        {
            num += ActivityM.GetInvito();
        }

        num += ActivityM.CanGetLevelRankBonus() ? 1 : 0;
        num += ActivityM.CanGetWarFameBonus() ? 1 : 0;

        // Counts one when comments are enabled and comment_flag is 0 or 1.
        if (ActivityM.commentEnable && ME.user.dbase.Query("comment_flag", 0) <= 1)
            num++;

        //OpActivity
        num += ActivityM.GetOpActivityHintNum();
        
        // A zero total clears isShow and hides the badge. Otherwise the value shown is capped, so
        // a total of 120 appears as "99".
        if (num == 0)
        {
            isShow = false;
            hint.SetActive(false);
        }
        else
        {
            isShow = true;
            num = Mathf.Min(num, 99);
            hint.SetActive(true);
            hintNum.text = num.ToString();
        }
    }
}
