/*
 * Answers daily-task and activity-reward questions for the current user by combining config rows
 * with per-user arrays stored under daily_task. Those arrays are indexed by id minus one, and an
 * array too short for an id reads as not fetched or zero. A task is complete when it is active and
 * its finish count, capped at the row's request, reaches that request. Visibility depends on a
 * prerequisite task's completion and, for two tasks, on level. TaskNames maps task ids to UI
 * paths, with empty strings for ids that have none.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Logic;
using Logic.LPC;

namespace Logic
{
/// <summary>
/// 主要方法为获取
/// 
/// </summary>
public static class DailyTaskM
{
    //任务名（CS+".inc"）
    public static Dictionary<int, string> TaskNames = new Dictionary<int, string>()
    {
        {1,"Bank/ui_BankUI"},
        {2,"Reputation/Reputation"},
        {3,"Evocation/EvocationUI"},
        {4,"pathing/WorldMapUI"},
        {5,"pathing/WorldMapUI"},
        {6,"pathing/WorldMapUI"},
        {7,"SkillBookUI/SkillBookUI"},
        {8,"SkillBookUI/SkillBookUI"},
        {9,"Talent/TalentUI"},
        {10,"miracle/Miracle2"},
        {11,"lineage/Lineage"},
        {12,"pathing/WorldMapUI"},
        {13,"Baggage/Baggage"},
        {14,"PetStore/PetSacrificeUI"},
        {15,"PetStore/PetSacrificeUI"},
        {16,""},
        {17,""},
        {18,""},
        {19,""},
        {20,"AlliesGamble/AlliesGambleUI"},
        {21,"FriendUI/FriendsUI"},
        {22,"DevilBlood/DevilBlood"},
        {23,""},
        {24,""},
        {25,""},
        {26,""},
        {27,"AlliesGamble/HumanInvade"},
        {28,"Tournament/TournamentUI"},
        {29,"pathing/WorldMapUI"},
        {30,"pathing/WorldMapUI"},
        {31,"pathing/WorldMapUI"},
        {32,"PetStore/PetEvaluation"},
        {33,"PetStore/PetEvaluation"},
        {34,"Activity/ActivityUI"},
        {35,"Baggage/Baggage"},
        {36,"BlackSmith/EnchantMat"},
        {37,"BlackSmith/EnchantMat"}
    };
    //获取日常活跃度
    public static int GetDailyActivity()
    {
        return ME.user.Query<int>("daily_activity");
    }

    //活跃度列表
    public static List<IRow> GetAllActivity()
    {
        return new List<IRow>(GameConfig_daily_task_activity.instance.Values); ;
    }

    //根据ID获取配置项
    public static IRow GetActivityByID(int id)
    {
        return GameConfig_daily_task_activity.instance.FindByKey("id", id); ;
    }

    //判断该项是否会高亮（活跃度，等级，VIP等级）
    public static bool IsActivityLight(int activityId)
    {
        IRow row = GetActivityByID(activityId);
        int activity = row.Query<int>("activity");
        int level = ME.user.Query<int>("level");
        int vipLevel = VipM.GetUserVipRankLevel();
        // Thresholds: 30 and 50 light up unconditionally, 80 needs level 35, 120 level 40, 160
        // level 50, and 200 level 50 plus VIP rank 3; any other activity value never lights.
        if (activity == 30 || activity == 50) 
        {
            return true;
        }
        if (activity == 80 && level >= 35)
        {
            return true;
        }
        if (activity == 120 && level >= 40)
        {
            return true;
        }
        if (activity == 160 && level >= 50)
        {
            return true;
        }
        if (activity == 200 && level >= 50 && vipLevel >=3)
        {
            return true;
        }
        return false;
    }
    //判断是否有活跃度要求限制
    public static string GetActivityLevel(IRow row)
    {
        // Returns the requirement label matching the thresholds in IsActivityLight; for 200 it
        // shows VIP3 until VIP rank 3 is reached and LV.50 after that.
        if (row == null) return String.Empty;
        int activity = row.Query<int>("activity");
        int vipLevel = VipM.GetUserVipRankLevel();
        if (activity == 30 || activity == 50)
        {
            return String.Empty;
        }
        if (activity == 80) return "LV.35";
        if (activity == 120) return "LV.40";
        if (activity == 160) return "LV.50";
        if (activity == 200)
        {
            if (vipLevel >= 3) return "LV.50";
            return "VIP3";
        }
        return String.Empty;
    }
    //判断任务活跃度是否足够
    public static bool IsActivityEnough(int activityId)
    {
        IRow row = GetActivityByID(activityId);
        int needActivity = row.Query<int>("activity");
        // Enough when today's activity total is at least the row's requirement, e.g. 80 needed
        // with 95 earned is true.
        return needActivity <= GetDailyActivity();
    }

    //判断活跃度奖励是否已领取
    public static bool IsActivityBonusFetched(int id)
    {
        LPCValue bonusInfo = ME.user.Query("daily_task/activity_bonus");
        // Ids are 1-based into activity_bonus, so id 3 reads element 2; missing data or a short
        // array counts as not fetched.
        if (bonusInfo == null || !bonusInfo.IsArray || bonusInfo.AsArray.Count < id)
            return false;
        return bonusInfo.AsArray[id - 1].AsInt == 1;
    }

    //获取每日任务列表
    public static List<IRow> GetAllDailyTask()
    {
        return new List<IRow>(GameConfig_daily_task_item.instance.Values);
    }

    //根据任务ID，获取该配置项
    public static IRow GetTaskByID(int id)
    {
        return GameConfig_daily_task_item.instance.FindByKey("id", id);
    }

    //判断任务是否开启
    public static bool IsTaskActive(int taskID)
    {
        LPCValue taskInfo = ME.user.Query("daily_task/ac");
        // With no ac data at all every task is treated as active; once the data exists, a task is
        // active only when its 1-based entry equals 1.
        if (taskInfo == null)return true;
        if (taskInfo != null && taskInfo.IsArray && taskInfo.AsArray.Count >= taskID && taskInfo.AsArray[taskID - 1].AsInt == 1)
            return true;
        return false;      
    }

    //获取任务完成次数
    public static int GetTaskCompletedNum(int taskID)
    {
        LPCValue taskInfo = ME.user.Query("daily_task/finish");
        if (taskInfo == null || !taskInfo.IsArray || taskInfo.AsArray.Count < taskID)
            return 0;
        IRow row = GetTaskByID(taskID);
        int req = row.Query<int>("request");
        int value = taskInfo.AsArray[taskID - 1].AsInt;
        // The count is capped at the task's request, e.g. 7 finishes against a request of 5
        // returns 5.
        return value > req ? req : value;
    }

    //任务是否显示
    public static bool CheckTaskShow(int taskID)
    {
        IRow row = GetTaskByID(taskID);
        int haveDoneTaskID = row.Query<int>("foreDone");

        // Tasks 23 and 24 are hidden below level 30 whatever their prerequisite.
        if (taskID == 23 || taskID == 24)
        {
            if (ME.user.Query<int>("level") < 30)
            {
                return false;
            }
        }

        // A foreDone of 0 means no prerequisite; otherwise that task must be complete, so an
        // inactive prerequisite also hides this task.
        if (haveDoneTaskID == 0)
        {
            return true;
        }

        return IsTaskCompleted(haveDoneTaskID);
    }

    //每日任务是否领取
    public static bool IsTaskBonusFetched(int id)
    {
        LPCValue taskInfo = ME.user.Query("daily_task/bonus");
        if (taskInfo == null || !taskInfo.IsArray || taskInfo.AsArray.Count < id)
            return false;
        return taskInfo.AsArray[id - 1].AsInt == 1;
    }

    //判断任务的领取时间是否到达
    public static bool CheckIsTimeOver(int taskID)
    {
        IRow row = GetTaskByID(taskID);
        int time = row.Query<int>("time_over");
        DateTime time_now = GameUtil.GetServerTime(Communicate.ServerTime);
        // time_over is compared with seconds since midnight of server time; 0 or less means no
        // deadline.
        if (time > 0)
        {
            // During the first 1800 seconds of the day (00:00 to 00:30) a task with a deadline is
            // closed.
            if (time_now.TimeOfDay.TotalSeconds < 1800)
            {
                return false;
            }
            // A deadline later than 00:30 that has passed closes the task, e.g. time_over 72000
            // (20:00) at 21:00 (75600) returns false; deadlines of 1800 or less stay open after
            // 00:30.
            if (time < time_now.TimeOfDay.TotalSeconds && time > 1800)
            {
                return false;
            }
        }
        return true;
    }
    //判断任务完成情况
    public static bool IsTaskCompleted(int taskID)
    {
        IRow row = GetTaskByID(taskID);
        if (row == null) return false;
        if (!IsTaskActive(taskID)) return false;
        int hasComplete = GetTaskCompletedNum(taskID);
        int reqComplete = row.Query<int>("request");
        // Completion needs the row to exist, the task to be active, and the capped finish count to
        // reach request.
        if (hasComplete >= reqComplete) return true;
        return false;
    }

    //获取当前武魂基数
    public static int GetLineageBaseValue(int stepId)
    { 
        IRow row = GameConfig_lineage_instance.instance.FindByKey("step", stepId);
        // A step with no config row falls back to a base of 1000.
        if (row == null) return 1000;
        return row.Query<int>("lineage_base");
    }

    //获取当前天使祝福基数
    public static int GetMiracleBaseValue(int stepId)
    {
        IRow row = GameConfig_miracle_instance.instance.FindByKey("step", stepId);
        // A step with no config row falls back to a base of 1000.
        if (row == null) return 1000;
        return row.Query<int>("faith_base");
    }
}
}
