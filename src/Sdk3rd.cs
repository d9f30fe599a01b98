/*
 * Keeps a static handle that is set in Awake and stores the last login platform in PlayerPrefs;
 * Connect only logs, and events are only traced.
 */
using UnityEngine;

/// <summary>
/// 第三方帐号登录。渠道的原生SDK不在这里：没有它时 instance 为空、isLoad 为假，
/// 只记下玩家上次用哪个平台登录
/// </summary>
public class Sdk3rd : MonoBehaviour
{
    const string PLATFORM_KEY = "login_platform";

    public static Sdk3rd instance;
    public static bool isLoad;

    void Awake()
    {
        instance = this;
        isLoad = true;
    }

    public void Connect(GameObject sender, bool switchAccount)
    {
        App.log.To("Sdk3rd.cs", "third-party login: no native SDK");
        // Un-grays the sender so the login button can be pressed again.
        GrayCtr.StopGray(sender);
    }

    public void Logout()
    {
        // Stores an empty platform name, so no real platform matches afterwards.
        RecordLoginPlatform(string.Empty);
    }

    public static void RecordLoginPlatform(string platform)
    {
        PlayerPrefs.SetString(PLATFORM_KEY, platform);
    }

    public static bool CheckLoginPlatform(string platform)
    {
        return PlayerPrefs.GetString(PLATFORM_KEY, string.Empty) == platform;
    }

    public static void OnEvent(string name, string value)
    {
        App.log.Trace("Sdk3rd.cs", "event {0} {1}", name, value);
    }
}
