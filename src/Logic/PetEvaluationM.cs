/*
 * Tracks the pet-gift discount offer, held as an LPC mapping, and builds the purchase hint text
 * from it. FavourableEnable and GetHintContent both read the shared favourableInfo, so it must be
 * set before either reflects an offer. Gift cost and friendly value come from script formulas
 * keyed by the gift count.
 */
using Logic.LPC;

namespace Logic
{
    public class PetEvaluationM
    {
        public static readonly int maxDailyGiftTimes = 2; // 赠礼每日最大次数
        public static LPCValue favourableInfo; // 优惠活动信息
        public static bool needHint = true; // 是否需要弹出购买提示窗口

        /// <summary>
        /// 判断优惠活动是否开启
        /// </summary>
        public static bool FavourableEnable()
        {
            bool enabled = false;
            // 优惠活动开启，时间有效
            if (favourableInfo != null && favourableInfo.IsMapping && favourableInfo.AsMapping["type"] != null)
            {
                int type = favourableInfo.AsMapping["type"].AsInt;
                // Type 1 is open with no time window; any type other than 1 or 2 leaves the offer
                // disabled.
                if (type == 1) enabled = true; // 不限时间
                else if (type == 2)
                {
                    // Both bounds are exclusive: with start 100 and end 200, a server time of 100
                    // or 200 gives false and 150 gives true.
                    if (favourableInfo.AsMapping["start_time"] != null && favourableInfo.AsMapping["end_time"] != null
                        && Communicate.ServerTime > favourableInfo.AsMapping["start_time"].AsInt
                        && Communicate.ServerTime < favourableInfo.AsMapping["end_time"].AsInt)
                        enabled = true; // 限时
                }
            }

            return enabled;
        }

        public static string GetHintContent()
        {
            var hintInfo = string.Empty;

            hintInfo += L.PetEvaluationM_1;
            hintInfo += L.PetEvaluationM_2;
            hintInfo += L.PetEvaluationM_3;

            // Dates are appended only when both bounds exist; otherwise the hint is just the three
            // fixed lines.
            if (favourableInfo != null && favourableInfo.IsMapping && favourableInfo.AsMapping["start_time"] != null && favourableInfo.AsMapping["end_time"] != null)
            {
                string startTime = GameUtil.GetServerTime(favourableInfo.AsMapping["start_time"].AsInt).ToString("yyyy-MM-dd HH:mm");
                string endTime = GameUtil.GetServerTime(favourableInfo.AsMapping["end_time"].AsInt).ToString("yyyy-MM-dd HH:mm");

                hintInfo += string.Format(L.PetEvaluationM_4, startTime);
                hintInfo += string.Format(L.PetEvaluationM_5, endTime);
            }
            return hintInfo;
        }

        /// <summary>
        /// 根据赠礼次数获取消耗
        /// </summary>
        public static LPCValue GetGiftsCost(int times)
        {
            return ScriptM.Formula<LPCValue>("CALC_PET_GIFTS_COST_ACT", new object[] { times });
        }

        /// <summary>
        /// 根据赠礼次数获取生灵评价值
        /// </summary>
        public static int GetPetFriendyValue(int times)
        {
            return ScriptM.Formula<int>("CALC_PET_FRIENDLY_VALUE_ACT", new object[] { times });
        }
    }
}
