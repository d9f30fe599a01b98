/*
 * Keeps the sacrifice discount offer in favourableInfo and derives from it whether the offer is
 * on, its cost and the hint text. All three read the same static mapping.
 */
using Logic.LPC;

namespace Logic
{
    public class PetSacrificeM
    {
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
                // Type 1 needs no dates; type 2 needs the server time strictly between start_time
                // and end_time; other types stay off.
                if (type == 1) enabled = true; // 不限时间
                else if (type == 2)
                {
                    if (favourableInfo.AsMapping["start_time"] != null && favourableInfo.AsMapping["end_time"] != null
                        && Communicate.ServerTime > favourableInfo.AsMapping["start_time"].AsInt
                        && Communicate.ServerTime < favourableInfo.AsMapping["end_time"].AsInt)
                        enabled = true; // 限时
                }
            }

            return enabled;
        }

        public static int GetFavourableCost()
        {
            // Returns 0 when there is no offer or no cost key, so the hint then shows a cost of 0.
            if (favourableInfo != null && favourableInfo.IsMapping && favourableInfo.AsMapping["cost"] != null)
            {
                return favourableInfo.AsMapping["cost"].AsInt;
            }
            else
                return 0;
        }

        /// <summary>
        /// The cost line is always present, even when the offer has no dates.
        /// </summary>
        public static string GetHintContent()
        {
            var hintInfo = string.Empty;
            hintInfo += L.PetSacrificeM_1;
            hintInfo += string.Format(L.PetSacrificeM_2, GetFavourableCost());
            // Start and end are only added as a pair, formatted to the minute after conversion by
            // GameUtil.GetServerTime.
            if (favourableInfo != null && favourableInfo.IsMapping && favourableInfo.AsMapping["start_time"] != null && favourableInfo.AsMapping["end_time"] != null)
            {
                string startTime = string.Format("{0:yyyy-MM-dd HH:mm}", GameUtil.GetServerTime(favourableInfo.AsMapping["start_time"].AsInt));
                string endTime = string.Format("{0:yyyy-MM-dd HH:mm}", GameUtil.GetServerTime(favourableInfo.AsMapping["end_time"].AsInt));

                hintInfo += L.PetSacrificeM_3 + startTime;
                hintInfo += L.PetSacrificeM_4 + endTime;
            }

            return hintInfo;
        }
    }
}
