/*
 * Reads channel settings through TelveNo: is3rd is true only for the string "1", and GetConfig
 * returns a new empty dictionary when the config or the section is absent.
 */
using System.Collections.Generic;

/// <summary>
/// 发行渠道的设置：StreamingAssets/sdk/comm.ini 的各节；Is3rd=1 时用第三方帐号登录
/// </summary>
public static class SdkBase
{
    public static bool is3rd
    {
        get { return TelveNo.GetSetting("Is3rd", "0") == "1"; }
    }

    public static Dictionary<string, string> GetConfig(string section)
    {
        return TelveNo.config != null && TelveNo.config.ContainsKey(section) ? TelveNo.config[section] : new Dictionary<string, string>();
    }
}
