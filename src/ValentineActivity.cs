/*
 * Shows the Valentine activity panel: a countdown prompt, a one-time purchase button and a reward
 * button, all driven by ActivityM.GetValentineStatus() and the end time compared with
 * Communicate.ServerTime. Start wires the buy click and a hook on activity-time notifications that
 * refreshes the hint and the reward button, and OnDestroy removes that hook by the same name pair.
 * Buying goes through a confirmation dialog and sends CmdFetchValentineBonus with 0, while
 * claiming sends it with 1 after a free-bag-slot check. Update rewrites the prompt every frame.
 */
using UnityEngine;
using Logic;
using Logic.LPC;
using System;

public class ValentineActivity : ActivityPanel{

    public GameObject buyBtn;
    public UILabel prompt;

    /// <summary>
    /// Read from ActivityM on every access, so each comparison uses the current end time.
    /// </summary>
    private int endTime{
        get{
            return ActivityM.GetValentineEndTime();
        }
    }

	// Use this for initialization
	void Start () {
        Scheduler.Call(delegate
        {
            InitReward();
            InitImage();

            buyBtn.GetComponent<CButton>().ClickHandler += BuyBtnClicked;
            // The hook is keyed by the fixed name "valentineActivity", and OnDestroy must remove
            // it with the same pair.
            MsgM.RegisterDoneHook("msg_notify_activity_time", "valentineActivity", delegate(string cmd, LPCValue para)
            {
                UpdateHint();
                UpdateRewardBtn();
            });
        });
	}
    void OnDestroy()
    {
        MsgM.RemoveDoneHook("msg_notify_activity_time", "valentineActivity");
    }

    void BuyBtnClicked(GameObject sender)
    {
        // An ended activity stops here before the gem check, so an expired panel never opens a
        // charge or buy dialog.
        if (endTime < Communicate.ServerTime)
        {
            //活动已结束
            MessageM.ShowMessage(string.Format(L.ValentineActivity_10, "[d9d9d9]"));
            return;
        }
        else if (ME.user.QueryGem() < COST.VALENTINE_DAY)
        {
            // With too few gems, the dialog's confirm callback opens the charge screen instead of
            // buying.
            MenuFactory.ShowBoolDialog(string.Empty, L.ValentineActivity_11, delegate(GameObject dialog)
            {
                VipUI.Charge();
            });
        }
        else {
            MenuFactory.ShowBoolDialog(string.Empty, string.Format(L.ValentineActivity_2, COST.VALENTINE_DAY), delegate(GameObject dialog)
            {
                Operation.CmdFetchValentineBonus.Go(0);
            });
        }
    }

    void Update()
    {


        // Status 0 shows a countdown whose units shrink with the remaining time: 1 day 3 hours
        // formats days and hours, and 45 minutes 10 seconds formats minutes and seconds. Any other
        // status shows the bought text.
        if (endTime > Communicate.ServerTime)
        {
            int curStatus = ActivityM.GetValentineStatus();
            //购买
            if (curStatus == 0)
            {
                TimeSpan time = GameUtil.GetTimeSpan(endTime);
                if (time.Days >= 1)
                {
                    prompt.text = string.Format(L.ValentineActivity_3, "[ffc75a]", time.Days, time.Hours);
                }
                else if (time.Hours >= 1)
                {
                    prompt.text = string.Format(L.ValentineActivity_8, "[ffc75a]", time.Hours, time.Minutes);
                }
                else if (time.Seconds >= 0)
                {
                    prompt.text = string.Format(L.ValentineActivity_9, "[ffc75a]", time.Minutes, time.Seconds);
                }
            }
            else {
                prompt.text = "[ffc75a]" + L.ValentineActivity_5;
            }
        }
        else {
            prompt.text = string.Format(L.ValentineActivity_10, "[ffc75a]");
        }

    }
    protected override void UpdateRewardBtn()
    {
        if (ActivityM.GetValentineStatus() == 1)//已购买
        {
            EnableRewardBtn(true);
        }
        else
        {
            EnableRewardBtn(false);
        }

        // Any non-zero status locks the buy button. Its text changes, the click handler is
        // unsubscribed and the button is grayed, so repeat clicks do nothing.
        if (ActivityM.GetValentineStatus() != 0)
        {
            HasChargeShow();
            buyBtn.GetComponentInChildren<UILabel>().text = L.ValentineActivity_4;//已购买
            buyBtn.GetComponent<CButton>().ClickHandler -= BuyBtnClicked;
            GrayCtr.StartGray(buyBtn);
        }
        else {
            buyBtn.GetComponentInChildren<UILabel>().text = L.ValentineActivity_7;
        }
    }

    public override void UpdateHint()
    {
        // Any status of 0 or above gives a hint count of 1, and below 0 gives 0.
        if (ActivityM.GetValentineStatus() >= 0)
        {
            UpdateMenuHint(1);
        }
        else {
            UpdateMenuHint(0);
        }
    }
    void HasChargeShow()
    {
        prompt.text = "[ffc75a]" + L.ValentineActivity_5;
    }
    protected override LPCValue GetRewardData()
    {
        return ScriptM.Formula<LPCValue>("CALC_VALENTINE_ACTIVITY_REWARD");
    }

    protected override void GetReward()
    {
        //背包已经满
        if (ME.user.baggage.GetFreePos(1) == string.Empty)
        {
            MessageM.ShowMessage(L.ValentineActivity_6);
            return;
        }

        Operation.CmdFetchValentineBonus.Go(1);
        NewBie.RecordNewbieOp("GetActivityReward", "Valentine");
    }

    public override void Init()
    {
        // The hint shows while the activity runs with status 0 or above. After the end it shows
        // only with status 1, the state in which UpdateRewardBtn enables claiming.
        if ((ActivityM.GetValentineEndTime() >= Communicate.ServerTime && ActivityM.GetValentineStatus() >= 0) ||
            (ActivityM.GetValentineEndTime() < Communicate.ServerTime && ActivityM.GetValentineStatus() == 1))
        {
            menuHint.gameObject.SetActive(true);
        }
        else
        {
            menuHint.gameObject.SetActive(false);
        }
    }
}
