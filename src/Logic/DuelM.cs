/*
 * Reads duel progress from duelInfo, a static mapping kept with the open window and top data,
 * returning 0 or null when the mapping or a key is absent. The open check compares server time
 * against startTime and endTime.
 */
using UnityEngine;
using Logic;
using Logic.LPC;
using Logic.SpellAction;

namespace Logic
{
/// <summary>
/// 主要方法为获取
/// </summary>
public class DuelM
{
    //最大层数
    public static int MAX_STEP = 100;

    public static LPCValue duelInfo;
    public static int startTime;
    public static int endTime;
    public static LPCValue topInfo;

    public static int bonusStep;

    //已挑战次数
    public static int GetFightTime()
    {
        // Fight count comes from the user's dbase, defaulting to 0.
        return ME.user.dbase.Query("duel_fight_time", 0);
    }

    //当前累计挑战层数
    public static int GetDeulStep()
    {
        if (duelInfo == null || !duelInfo.IsMapping || !duelInfo.AsMapping.ContainsKey("step"))
            return 0;
        // Adds one to the stored step, so stored 4 is reported as 5; a missing key gives 0.
        return duelInfo.AsMapping["step"].AsInt + 1;
    }

    //已领奖励数
    public static int GetDeulBonus()
    {
        if (duelInfo == null || !duelInfo.IsMapping || !duelInfo.AsMapping.ContainsKey("bonused"))
            return 0;
        // Adds one the same way, so a stored 0 reads as 1.
        return duelInfo.AsMapping["bonused"].AsInt + 1;
    }

    //胜利数
    public static int GetDuelWin()
    {
        if (duelInfo == null || !duelInfo.IsMapping || !duelInfo.AsMapping.ContainsKey("win"))
            return 0;
        return duelInfo.AsMapping["win"].AsInt;
    }

    //失败数
    public static int GetDuelLose()
    {
        if (duelInfo == null || !duelInfo.IsMapping || !duelInfo.AsMapping.ContainsKey("lose"))
            return 0;
        return duelInfo.AsMapping["lose"].AsInt;
    }

    //目标数组
    public static LPCValue GetDuelTarget()
    {
        if (duelInfo == null || !duelInfo.IsMapping || !duelInfo.AsMapping.ContainsKey("targets"))
            return null;
        return duelInfo.AsMapping["targets"];
    }

    public static bool IsDuelOpen()
    {
        // Open strictly between startTime and endTime; at either bound it reports closed.
        if (startTime < Communicate.ServerTime && endTime > Communicate.ServerTime)
        {
            return true;
        }
        return false;
    }
}
}
