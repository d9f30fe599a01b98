/*
 * Holds a server-sent info value as static state and answers status questions from it. SetInfo
 * stores the value, and GetInfo hands it back only when it is a mapping. Each getter reads one key
 * and yields false or 0 when the info is absent, is not a mapping or lacks that key. The two Open
 * methods build a payment page address with SDKQQ.APP_ID and open it through Application.OpenURL.
 */
namespace Logic
{
    public class QQVipM
    {
        private static LPC.LPCValue QQVipInfo = null;
        public static void SetInfo(LPC.LPCValue v)
        {
            QQVipInfo = v;
        }
        public static LPC.LPCValue GetInfo()
        {
            // Null and non-mapping values are both rejected, so a non-null result can be indexed
            // through AsMapping directly.
            if (QQVipInfo == null || (QQVipInfo != null && !QQVipInfo.IsMapping))
            {
                return null;
            }
            return QQVipInfo;
        }
        public static bool GetIsVip()
        {
            if (GetInfo() != null && QQVipInfo.AsMapping.ContainsKey("is_yellow_vip"))
            {
                // A flag counts as set only when its integer value is exactly 1; 2 or any other
                // value reads as false.
                return QQVipInfo.AsMapping["is_yellow_vip"].AsInt == 1;
            }
            return false;
        }
        public static bool GetIsYearVip()
        {
            if (GetInfo() != null && QQVipInfo.AsMapping.ContainsKey("is_yellow_year_vip"))
            {
                return QQVipInfo.AsMapping["is_yellow_year_vip"].AsInt == 1;
            }
            return false;
        }
        public static bool GetIsHighVip()
        {
            if (GetInfo() != null && QQVipInfo.AsMapping.ContainsKey("is_yellow_high_vip"))
            {
                return QQVipInfo.AsMapping["is_yellow_high_vip"].AsInt == 1;
            }
            return false;
        }
        public static int GetLevel()
        {
            if (GetInfo() != null && QQVipInfo.AsMapping.ContainsKey("yellow_vip_level"))
            {
                return QQVipInfo.AsMapping["yellow_vip_level"].AsInt;
            }
            return 0;
        }

        public static void OpenQQVip()
        {
            string url = string.Format("http://pay.qq.com/qzone/index.shtml?aid=game{0}.op", SDKQQ.APP_ID);
            UnityEngine.Application.OpenURL(url);
        }

        public static void OpenQQYearVip()
        {
            string url = string.Format("http://pay.qq.com/qzone/index.shtml?aid=game{0}.yop&paytime=year", SDKQQ.APP_ID);
            UnityEngine.Application.OpenURL(url);
        }
    }
}
