using System;
using System.Collections.Generic;
using UnityEngine;
using Logic.LPC;

namespace Logic
{
    /// <summary>
    /// 常用函数
    /// </summary>
    public static class GameUtil
    {
        // 毫秒计时
        public static int Tick
        {
            get { return (int)(Time.realtimeSinceStartup * 1000); }
        }

        // 从现在到服务器时间t还有多久
        public static TimeSpan GetTimeSpan(int t)
        {
            return TimeSpan.FromSeconds(t - Communicate.ServerTime);
        }

        // 服务器时间（秒）对应的本地时间
        public static DateTime GetServerTime(int t)
        {
            return DateTimeOffset.FromUnixTimeSeconds(t).LocalDateTime;
        }

        // 今天某点钟的服务器时间（秒）
        public static int GetTodayTime(int hour)
        {
            return GetSeconds(GetServerTime(Communicate.ServerTime).Date.AddHours(hour));
        }

        public static int GetYestodayTime(int hour)
        {
            return GetTodayTime(hour) - 24 * 3600;
        }

        // 上次领取的时间是否在最近一次hour点刷新之后
        public static bool IsGetReward(int lastTime, int hour)
        {
            int reset = Communicate.ServerTime >= GetTodayTime(hour) ? GetTodayTime(hour) : GetYestodayTime(hour);
            return lastTime >= reset;
        }

        public static DateTime TimeToDate(string time)
        {
            return DateTime.Parse(time, System.Globalization.CultureInfo.InvariantCulture);
        }

        // 本地时间对应的服务器时间（秒）
        public static int GetSeconds(DateTime time)
        {
            return (int)new DateTimeOffset(time).ToUnixTimeSeconds();
        }

        // 键, 值, 键, 值 ...
        public static Dictionary<string, object> NewMapping(params object[] args)
        {
            Dictionary<string, object> m = new Dictionary<string, object>();
            for (int i = 0; i + 1 < args.Length; i += 2) m[(string)args[i]] = args[i + 1];
            return m;
        }

        // LPC的格式串（%d %s %f ...）改成C#的（{0} {1} ...）
        public static string ConvertToCSFormat(string format)
        {
            int n = 0;
            return System.Text.RegularExpressions.Regex.Replace(format.Replace("{", "{{").Replace("}", "}}"), @"%[-+ 0#]*\d*(\.\d+)?[a-zA-Z]", m => "{" + n++ + "}");
        }

        // 向下取整，但不小于min
        public static int FormulaFloor(float v, int min)
        {
            return Math.Max((int)Math.Floor(v), min);
        }

        // 符号：-1、0或1
        public static int Sig(int v)
        {
            return Math.Sign(v);
        }

        // 按分隔符拆开，丢掉空段
        public static string[] Explode(string s, string sep)
        {
            return s.Split(new string[] { sep }, StringSplitOptions.RemoveEmptyEntries);
        }

        // 宠物栏满了
        public static bool CheckPetFull()
        {
            return ME.user.baggage.GetFreePos(AliasM.GetInt("POS_PET_GROUP")) == string.Empty;
        }

        public static int atoi(string s)
        {
            int v;
            return int.TryParse(s, out v) ? v : 0;
        }

        // 容器位置：页-行-列，一页只用一行
        public static string MakePos(int page, int index)
        {
            return page + "-0-" + index;
        }

        public static List<LPCValue> SortLPCArray(LPCArray arr, Comparison<LPCValue> cmp)
        {
            arr.Values.Sort(cmp);
            return arr.Values;
        }

        public static int StringCompare(string x, string y)
        {
            return string.CompareOrdinal(x, y);
        }

        // 取整到第二个参数的倍数
        public static float Fxn(object[] args)
        {
            float v = System.Convert.ToSingle(args[0]), unit = System.Convert.ToSingle(args[1]);
            return Mathf.Floor(v / unit) * unit;
        }

        static readonly string[] weekStr = { "日", "一", "二", "三", "四", "五", "六" };

        public static string GetWeekStr(int t)
        {
            return weekStr[(int)GetServerTime(t).DayOfWeek];
        }
    }
}
