/*
 * Forwards login, registration and named events with string values to DataEyeSupport. The login id
 * joins account and role id with '@', as in "abc@1001".
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 运营数据统计：登录、注册和事件交给统计SDK（DataEye）
/// </summary>
public class DataAnalyzeSupport : MonoBehaviour
{
    public static void OnLoginOK(string account, string rid)
    {
        DataEyeSupport.Login(account + "@" + rid);
    }

    public static void OnRegisterOK(string account)
    {
        DataEyeSupport.Register(account);
    }

    public static void RecordEvent(string name, Dictionary<string, string> values)
    {
        DataEyeSupport.OnEvent(name, values);
    }
}
