/*
 * Publishes this screen's infoPanel as the static descPanel on Awake. It also formats server times
 * given as seconds strings: each helper parses with GameUtil.atoi, converts with
 * GameUtil.GetServerTime and applies a fixed format.
 */
using System;
using UnityEngine;
using Logic;

/// <summary>
/// 好友界面：说明面板（descPanel），以及把服务器时间（秒）写成日期、时间的几个写法
/// </summary>
public class FriendUI : MonoBehaviour
{
    public static ScrollInfoPanel descPanel;

    public ScrollInfoPanel infoPanel;

    void Awake()
    {
        descPanel = infoPanel;
    }

    static DateTime Time(string seconds)
    {
        return GameUtil.GetServerTime(GameUtil.atoi(seconds));
    }

    public static string GetDate(string seconds)
    {
        return Time(seconds).ToString("yyyy-MM-dd");
    }

    public static string GetMD(string seconds)
    {
        return Time(seconds).ToString("MM-dd");
    }

    public static string GetHMS(string seconds)
    {
        return Time(seconds).ToString("HH:mm:ss");
    }
}
