/*
 * Takes a card code typed into input and redeems it with CmdInputBillingCard, while rewardBtn
 * opens the page configured under MediaCardURL. Update keeps the panel's reward button enabled
 * only while the trimmed input is non-empty.
 */
using System;
using UnityEngine;
using Logic;

/// <summary>
/// 媒体点卡奖励
/// </summary>
public class MediaCardReward : ActivityPanel
{
    private const int CARD_TYPE = 1;
    public CButton rewardBtn;
    public UIInput input;

    void Start()
    {
        Scheduler.Call(delegate()
        {

            rewardBtn.ClickHandler += delegate(GameObject sender)
            {
                Application.OpenURL(LocalConfigM.GetConfigValue("MediaCardURL"));
            };

            InitImage();
            InitReward();
        });
    }

    void Update()
    {
        Scheduler.Call(delegate()
        {
            if (string.IsNullOrEmpty(input.text.Trim()))
            {
                EnableRewardBtn(false);
            }
            else
            {
                EnableRewardBtn(true);
            }
        });
    }

    protected override Logic.LPC.LPCValue GetRewardData()
    {
        return ScriptM.Formula<Logic.LPC.LPCValue>("CALC_MEDIA_CARD_REWARD");
    }

    protected override void GetReward()
    {
        string cardPwd = input.text.Trim();

        if (string.IsNullOrEmpty(cardPwd))
        {
            MessageM.ShowMessage(L.MediaCardReward_1);
            return;
        }

        // The field is cleared before sending, so a second click finds it empty and is rejected.
        input.text = string.Empty;
        Logic.Operation.CmdInputBillingCard.Go(cardPwd, CARD_TYPE);

        NewBie.RecordNewbieOp("GetActivityReward", "MediaCard");
    }

    public override void Init()
    {
        // The menu hint is always hidden for this panel.
        menuHint.gameObject.SetActive(false);
    }
}
