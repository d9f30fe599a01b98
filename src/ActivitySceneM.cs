/*
 * Static state for activity scenes. weekendData carries the weekend activity's end_time and an
 * extra_info/instances map, and weekendEnable is true only while that end time is later than the
 * server time. Bonus boxes are rows of the activity_box_bonus table, keyed by id. A box can be
 * opened once the user's weekend_cp reaches the row's cp_script_arg, and a claimed box is marked
 * by any value under weekend_box/<id>.
 */
using System;
using System.Collections.Generic;
using Logic;
using Logic.LPC;

/// <summary>
/// 活动场景（周末副本等）：活动时间由 msg_notify_activity_time 给出；
/// 宝箱在 activity_box_bonus 表，进度到 cp_script_arg 可开，领过的记在 weekend_box/编号
/// </summary>
public static class ActivitySceneM
{
    public enum ASType
    {
        Weekend,
        ChristmasEve,
    }

    public static class ActivityScene
    {
        public const ASType ChristmasEve = ASType.ChristmasEve;
    }

    public static ASType curASType = ASType.Weekend;
    public static LPCValue weekendData;

    public static bool weekendEnable
    {
        get { return weekendData != null && GetWeekendEndTime() > Communicate.ServerTime; }
    }

    // 世界地图的活动页总有可进的：周末副本的入口（不在周末时点了说未开，WorldActivityItem）和千里护送的一直列着
    public static bool ActivitySceneEnable
    {
        get { return true; }
    }

    public static int GetWeekendEndTime()
    {
        // With no weekend data the end time is 0, which makes weekendEnable false and hands
        // remaindTimeDesc a negative span.
        return weekendData == null ? 0 : Dbase.ExpressQuery("end_time", weekendData.AsMapping, 0);
    }

    // 活动副本的英文名 → 中文名
    public static Dictionary<string, object> weekendInstanceCn
    {
        get
        {
            Dictionary<string, object> ret = new Dictionary<string, object>();
            // Keys of the instances map become strings and its values are read as strings. A
            // missing or non-mapping entry gives an empty dictionary, and a new dictionary is
            // built on every read.
            LPCValue list = weekendData == null ? null : Dbase.ExpressQuery<LPCValue>("extra_info/instances", weekendData.AsMapping, null);
            if (list != null && list.IsMapping)
                foreach (object k in list.AsMapping.Keys)
                    ret[k.ToString()] = list.AsMapping[k].AsString;
            return ret;
        }
    }

    public static int GetWeekendCp()
    {
        return ME.user.Query<int>("weekend_cp");
    }

    public static string remaindTimeDesc()
    {
        return GameUtil.GetTimeDesc(GetWeekendEndTime() - Communicate.ServerTime);
    }

    static IRow Box(int id)
    {
        return GameConfig_activity_box_bonus.instance == null ? null : GameConfig_activity_box_bonus.instance.FindByKey("id", id);
    }

    public static bool CanOpenBonusBox(int id)
    {
        IRow row = Box(id);
        // A box id that is not in the table, or a table that is not loaded, can never be opened.
        return row != null && GetWeekendCp() >= row.Query<int>("cp_script_arg");
    }

    public static bool HasGetWeekendBonus(int id)
    {
        return ME.user.Query("weekend_box/" + id) != null;
    }

    public static bool CanGetBonusBox(int id)
    {
        return CanOpenBonusBox(id) && !HasGetWeekendBonus(id);
    }

    public static int GetBonusBoxCost(int id)
    {
        IRow row = Box(id);
        return row == null ? 0 : GameUtil.atoi(row.Query<string>("cost"));
    }

    public static int GetBonusBoxGemRate(int id)
    {
        IRow row = Box(id);
        return row == null ? 0 : row.Query<int>("gem_rate");
    }
}
