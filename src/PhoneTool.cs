/*
 * Static helpers that read device facts, start and stop TalkingData tracking, log login steps to
 * App.log and queue model loads. OnDevice, OnTDStart and OnTDEnd only forward to TalkingData.
 * LoadModel hands the path to the ResourceCtr queue, so the model arrives through its hook on a
 * later frame.
 */
using UnityEngine;

/// <summary>
/// 手机相关：设备信息、统计（TalkingData）的开始和结束、模型的载入
/// </summary>
public static class PhoneTool
{
    // 内存够大的机器显示高画质特效
    public static bool IsHigh
    {
        // systemMemorySize is in megabytes, so a 1024 MB device counts as high, and showUIEffect
        // follows the same test.
        get { return SystemInfo.systemMemorySize >= 1024; }
    }

    public static bool showUIEffect
    {
        get { return IsHigh; }
    }

    public static string getDeviceId()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }

    public static string GetBundleName()
    {
        return Application.bundleIdentifier;
    }

    // 以设备作为统计的帐号
    public static void OnDevice()
    {
        // The value returned by TDGAAccount.SetAccount is kept in App.account.
        App.account = TDGAAccount.SetAccount(getDeviceId());
    }

    public static void OnTDStart()
    {
        TalkingDataGA.OnStart(GetBundleName());
    }

    public static void OnTDEnd()
    {
        TalkingDataGA.OnEnd();
    }

    // 登录过程中的一步，记到日志
    public static void OnLogin(string step)
    {
        App.log.To("PhoneTool.cs", step);
    }

    public static void LoadModel(string name, ResourceCtr.DownLoadHook hook)
    {
        // Model names are relative to Models/, e.g. "orc" becomes "Models/orc", and loading uses
        // the NORMAL priority with no delay.
        ResourceCtr.DownLoad("Models/" + name, hook);
    }
}
