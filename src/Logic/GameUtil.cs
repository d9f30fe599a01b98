/*
 * Shared helpers for time, formatting, parsing, and checks on the player's baggage and currency.
 * The time helpers treat server time as Unix seconds from Communicate.ServerTime and convert it to
 * local DateTime, so daily reset hours are local-clock hours. The check helpers read ME.user, and
 * on failure they open a dialog before returning false.
 */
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
            // TickCount turns negative after about 24.9 days of uptime, so compare differences
            // between ticks rather than raw values.
            get { return System.Environment.TickCount; }
        }

        // 从现在到服务器时间t还有多久
        public static TimeSpan GetTimeSpan(int t)
        {
            // The result is negative when t is already past.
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
            // Takes midnight of the current local date, adds the hour, and converts back to
            // seconds.
            return GetSeconds(GetServerTime(Communicate.ServerTime).Date.AddHours(hour));
        }

        public static int GetYestodayTime(int hour)
        {
            // Subtracts a fixed 86400 seconds from today's time.
            return GetTodayTime(hour) - 24 * 3600;
        }

        // 上次领取的时间是否在最近一次hour点刷新之后
        public static bool IsGetReward(int lastTime, int hour)
        {
            // The last reset is today's hour if it has already passed, and otherwise yesterday's.
            // For example, at 10:00 with hour 20 the reset is yesterday 20:00, so a claim made
            // yesterday at 21:00 counts as taken.
            int reset = Communicate.ServerTime >= GetTodayTime(hour) ? GetTodayTime(hour) : GetYestodayTime(hour);
            return lastTime >= reset;
        }

        public static DateTime TimeToDate(string time)
        {
            return DateTime.Parse(time, System.Globalization.CultureInfo.InvariantCulture);
        }

        // 时间串显示到分（"m"）或到时（"h"）
        public static string TimeToString(string time, string unit)
        {
            // Any unit other than "h" formats to the minute.
            return TimeToDate(time).ToString(unit == "h" ? "yyyy-MM-dd HH:00" : "yyyy-MM-dd HH:mm");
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
            // Pairs are read from the start. An odd trailing argument is ignored, a repeated key
            // keeps its last value, and a non-string key throws InvalidCastException.
            for (int i = 0; i + 1 < args.Length; i += 2) m[(string)args[i]] = args[i + 1];
            return m;
        }

        // LPC的格式串（%d %s %f ...）改成C#的（{0} {1} ...）
        public static string ConvertToCSFormat(string format)
        {
            int n = 0;
            // Braces are doubled first so string.Format keeps them literal. Each specifier then
            // becomes the next index, so "%d of %s" becomes "{0} of {1}".
            return System.Text.RegularExpressions.Regex.Replace(format.Replace("{", "{{").Replace("}", "}}"), @"%[-+ 0#]*\d*(\.\d+)?[a-zA-Z]", m => "{" + n++ + "}");
        }

        // 向下取整，但不小于min
        public static int FormulaFloor(float v, int min)
        {
            // For example, 2.7 with min 3 gives 3, and -0.5 with min -5 gives -1.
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

        // 还有多少时间，写成 时:分:秒
        public static string GetTimeDesc(int seconds)
        {
            // Negative input shows 00:00:00. Hours do not wrap at 24, so 90061 seconds shows
            // 25:01:01.
            TimeSpan ts = TimeSpan.FromSeconds(Math.Max(0, seconds));
            return string.Format("{0:D2}:{1:D2}:{2:D2}", (int)ts.TotalHours, ts.Minutes, ts.Seconds);
        }

        // 到下一个某点钟（服务器时间）还有多久
        public static TimeSpan GetTimeSpanToHour(int hour)
        {
            int t = GetTodayTime(hour);
            // If today's hour is not after now, tomorrow's is used instead. The span is therefore
            // more than 0 and at most 24 hours.
            return GetTimeSpan(t > Communicate.ServerTime ? t : t + 24 * 3600);
        }

        // 到下周一5点还有多久
        public static TimeSpan getNextMonday5TimeSpan()
        {
            DateTime now = GetServerTime(Communicate.ServerTime);
            // The days to add are (Monday - today + 7) mod 7, so Wednesday gives 5. If that lands
            // on or before now, as on a Monday after 5:00, a week is added.
            DateTime next = now.Date.AddHours(5).AddDays(((int)DayOfWeek.Monday - (int)now.DayOfWeek + 7) % 7);
            if (next <= now) next = next.AddDays(7);
            return next - now;
        }

        // 到服务器时间t（72小时一轮的下一次）还有多久
        public static TimeSpan get72HourTimeSpan(int t)
        {
            return GetTimeSpan(t);
        }

        public static bool IsSameDay(int t1, int t2)
        {
            // Compares local calendar dates.
            return GetServerTime(t1).Date == GetServerTime(t2).Date;
        }

        // 不是中文版
        public static bool IsInternational()
        {
            return TelveNo.GetSetting("Language", "zh_cn") != "zh_cn";
        }

        // 背包有空位，没有时提示
        public static bool CheckBaggageFree()
        {
            // Only page 1 is checked.
            if (ME.user.baggage.GetFreePos(1) != string.Empty)
                return true;
            App.alart.Show(L.BaggageItem_6);
            return false;
        }

        // 钱够付这些花费，不够时打开充值或兑换
        public static bool CheckCost(int amount, string kind)
        {
            // Any kind other than gem or money passes.
            if (kind == "gem" && ME.user.QueryGem() < amount)
            {
                MenuFactory.ShowRechargeDialog();
                return false;
            }
            if (kind == "money" && ME.user.Query<int>("money") < amount)
            {
                MenuFactory.ShowMoneyExcDialog();
                return false;
            }
            return true;
        }

        public static bool CheckCost(LPCMapping price)
        {
            // Stops at the first cost the player cannot pay, so at most one dialog opens.
            foreach (object k in price.Keys)
                if (!CheckCost(price[k].AsInt, k.ToString()))
                    return false;
            return true;
        }

        // 宠物栏满了
        public static bool CheckPetFull()
        {
            // The page number comes from the alias POS_PET_GROUP, which reads 0 when it is not
            // defined.
            return ME.user.baggage.GetFreePos(AliasM.GetInt("POS_PET_GROUP")) == string.Empty;
        }

        public static int atoi(string s)
        {
            int v;
            // Unparsable or overflowing text gives 0.
            return int.TryParse(s, out v) ? v : 0;
        }

        // 容器位置：页-行-列，一页只用一行
        public static string MakePos(int page, int index)
        {
            // For example, page 1 and index 4 give "1-0-4". Baggage reads the page back from the
            // part before the first '-'.
            return page + "-0-" + index;
        }

        public static List<LPCValue> SortLPCArray(LPCArray arr, Comparison<LPCValue> cmp)
        {
            // Sorts the array in place and returns the array's own list, not a copy.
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
            // Floors to a multiple of the unit. For example, 17 and 5 give 15, and -3 and 5 give
            // -5.
            float v = System.Convert.ToSingle(args[0]), unit = System.Convert.ToSingle(args[1]);
            return Mathf.Floor(v / unit) * unit;
        }

        static readonly string[] weekStr = { "日", "一", "二", "三", "四", "五", "六" };

        public static string GetWeekStr(int t)
        {
            // Indexed by DayOfWeek, where Sunday is 0.
            return weekStr[(int)GetServerTime(t).DayOfWeek];
        }
    }
}
