/*
 * Holds static online-reward state and two parameterless events; the Send methods notify
 * subscribers only when at least one is registered.
 */
using Logic.LPC;

public class OnlineRewardManager
{
    public static int onlineRewardTime = 0;
    public static int remainTime = 0;
    public static LPCValue onlineRewardInfo = null;
    public static bool isShow = true;
    public static event OnlineHook stateChange;
    public static event OnlineHook timeChange;

    public void UpdateOnlineRewardTime()
    {

    }

    public static void SendStateChangeEvent()
    {
        if (stateChange != null) stateChange();
    }

    public static void SendTimeChangeEvent()
    {
        if (timeChange != null) timeChange();
    }

    public delegate void OnlineHook();
}
