/*
 * Sends the daily bonus fetch command only when the stored "last_daily_onekey_bonus" timestamp
 * falls on a different day from the server time; otherwise it shows an alert instead.
 */
using UnityEngine;
using Logic;

public class BonusReceiver
{
    public bool isOk = false;
    public bool IsOk
    {
        get
        {
            isOk = CheckIsOk();
            return isOk;
        }
    }

    public void ReceiveBonus()
    {
        if (IsOk)
        {
            Operation.CmdFetchDailyBonus.Go();
        }
        else
        {
            PopuTip();
        }
    }

    void PopuTip()
    {
        App.alart.Show(L.BonusReceiver_1);
    }

    bool CheckIsOk()
    {
        int timeStamp = ME.user.Query<int>("last_daily_onekey_bonus");
        return !GameUtil.IsSameDay(Communicate.ServerTime, timeStamp);
    }
}
