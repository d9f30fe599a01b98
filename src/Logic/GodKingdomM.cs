/*
 * Builds text and simple rules for the god kingdom feature: whether it is unlocked according to a
 * checkpoint entry, description strings for the god, fire, worship and challenge panels, and the
 * four rank header labels for each ranking style. Description methods concatenate localized L
 * strings; GetWorshipDesc and GetChallengeGodDesc always append GodDesc's summary of a godInfo
 * mapping, GetGodDesc appends it only when active, and GetGodFireDesc never does. GodDesc lists
 * rank and name, then optional level, score and a relative time produced by GetBeGodTime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Logic;
using Logic.LPC;

namespace Logic
{
    public static class GodKingdomM
    {
        public const int InitScore = 40;
        public const int SortNum = 19;
        public const int LAWLIMIT = 100;
        public const int Timing = 60;


        public static LPCValue GodRecordData = null;

        public static int[] GodSkillId = new int[]{23018, 23019, 23020, 23021, 23022, 23023, 23024, 23025};

        /// <summary>
        /// Looks up InstanceM.CheckPoints by the key L.GodKingdomM_1; enabled only when that entry
        /// exists and its value is neither 0 nor 2.
        /// </summary>
        public static bool isGodKingdomEnable()
        {
            var checkpoints = InstanceM.CheckPoints;
            string i = L.GodKingdomM_1;
            if (!checkpoints.ContainsKey(i) || checkpoints[i] == 2 || checkpoints[i] == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Negates the span returned by GameUtil.GetTimeSpan and picks a format by its largest
        /// positive unit. Example: 1 day 3 hours formats days 1 and hours 3; 45 minutes gives the
        /// fixed minutes-or-seconds text; a zero or negative span gives the last text.
        /// </summary>
        public static string GetBeGodTime(int beGodTime)
        {
            var counttime = GameUtil.GetTimeSpan(beGodTime);

            TimeSpan excuteTime = -counttime;
            if (excuteTime.Days > 0 || excuteTime.Hours > 0)
            {
                return String.Format(L.GodKingdomM_2, excuteTime.Days, excuteTime.Hours);
            }
            else if (excuteTime.Seconds > 0 || excuteTime.Minutes > 0)
            {
                return L.GodKingdomM_3;
            }
            else
            {
                return L.GodKingdomM_4;
            }
        }

        /// <summary>
        /// Active descriptions end with the god summary on a new line; inactive ones are fixed text
        /// only.
        /// </summary>
        public static string GetGodDesc(bool isActive, LPCValue godInfo)
        {
            string desc = string.Empty;
            if (isActive)
            {
                desc += L.GodKingdomM_5;
                desc += L.GodKingdomM_6;
                desc += "\n" + GodDesc(godInfo);
            }
            else
            {
                desc += L.GodKingdomM_7;
                desc += L.GodKingdomM_8;
                desc += L.GodKingdomM_9;
            }
            return desc;
        }

        /// <summary>
        /// Builds fixed text only, two strings when active and seven when not; no god information
        /// is included.
        /// </summary>
        public static string GetGodFireDesc(bool isActive)
        {
            string desc = string.Empty;
            if (isActive)
            {
                desc += L.GodKingdomM_10;
                desc += L.GodKingdomM_11;
            }
            else
            {
                desc += L.GodKingdomM_12;
                desc += L.GodKingdomM_13;
                desc += L.GodKingdomM_14;
                desc += L.GodKingdomM_15;
                desc += L.GodKingdomM_16;
                desc += L.GodKingdomM_17;
                desc += L.GodKingdomM_18;
            }

            return desc;
        }

        public static string GetWorshipDesc(bool isGod, LPCValue godInfo)
        {
            string desc = string.Empty;
            if (!isGod)
            {
                // Remaining worship is shown as 4 minus worship_times, so 1 use leaves 3; exactly
                // 4 switches to the fixed used-up text.
                int times = ME.user.QueryAttrib("worship_times");
                if (times != 4)
                    desc += string.Format(L.GodKingdomM_55, (4 - times));
                else
                    desc += L.GodKingdomM_51;
                desc += L.GodKingdomM_52;
                desc += L.GodKingdomM_53;
            }
            else
            {
                desc += L.GodKingdomM_50;
                desc += L.GodKingdomM_54;
            }
            desc += "\n" + GodDesc(godInfo);
            return desc;
        }

        /// <summary>
        /// The caller counts as the active god when the rid equals godInfo's "rid"; only the
        /// non-god branch formats the times argument.
        /// </summary>
        public static string GetChallengeGodDesc(string rid, int times, LPCValue godInfo)
        {
            string desc = string.Empty;
            bool bIsActive = false;
            if (godInfo != null && godInfo.AsMapping["rid"] != null
                && rid == godInfo.AsMapping["rid"].AsString)
            {
                bIsActive = true;
            }

            if (bIsActive)
            {
                desc += L.GodKingdomM_19;
                desc += L.GodKingdomM_20;
            }
            else
            {
                desc += String.Format(L.GodKingdomM_21, times);
                desc += L.GodKingdomM_22;
                desc += L.GodKingdomM_23;
            }
            desc += "\n" + GodDesc(godInfo);

            return desc;
        }

        /// <summary>
        /// Returns an empty string unless both rank and name are present; level, score and time are
        /// then appended only when each exists.
        /// </summary>
        private static string GodDesc(LPCValue godInfo)
        {
            string desc = string.Empty;

            if (godInfo != null && godInfo.AsMapping["rank"] != null && godInfo.AsMapping["name"] != null)
            {
                desc += string.Format(L.GodKingdomM_24, godInfo.AsMapping["rank"].AsString, godInfo.AsMapping["name"].AsString); //爵位
                if (godInfo.AsMapping["level"] != null)
                {
                    desc += string.Format(L.GodKingdomM_25, godInfo.AsMapping["level"].AsInt); //等级
                }
                if (godInfo.AsMapping["score"] != null)
                {
                    desc += string.Format(L.GodKingdomM_26, godInfo.AsMapping["score"].AsInt); //积分
                }
                if (godInfo.AsMapping["time"] != null)
                {
                    desc += string.Format(L.GodKingdomM_27, GetBeGodTime(godInfo.AsMapping["time"].AsInt));
                    //时间
                }
            }
            return desc;
        }

        /// <summary>
        /// 请求神国中排行需要的排行头
        /// </summary>
        /// <param name="style"></param>
        /// <returns></returns>
        public static List<string> GetRanks(int style)
        {
            List<string> ranks = new List<string>();
            switch (style)
            {
                case 1:
                    ranks.Add(L.GodKingdomM_28);
                    ranks.Add(L.GodKingdomM_29);
                    ranks.Add(L.GodKingdomM_30);
                    ranks.Add(L.GodKingdomM_31);
                    break;
                case 2:
                    ranks.Add(L.GodKingdomM_32);
                    ranks.Add(L.GodKingdomM_33);
                    ranks.Add(L.GodKingdomM_34);
                    ranks.Add(L.GodKingdomM_35);
                    break;
                case 3:
                    ranks.Add(L.GodKingdomM_36);
                    ranks.Add(L.GodKingdomM_37);
                    ranks.Add(L.GodKingdomM_38);
                    ranks.Add(L.GodKingdomM_39);
                    break;
                case 4:
                    ranks.Add(L.GodKingdomM_40);
                    ranks.Add(L.GodKingdomM_41);
                    ranks.Add(L.GodKingdomM_42);
                    ranks.Add(L.GodKingdomM_43);
                    break;
                case 5:
                    ranks.Add(L.GodKingdomM_44);
                    ranks.Add(L.GodKingdomM_45);
                    ranks.Add(L.GodKingdomM_46);
                    ranks.Add(L.GodKingdomM_47);
                    break;
                case 6:
                    ranks.Add(L.GodKingdomM_56);
                    ranks.Add(L.GodKingdomM_57);
                    ranks.Add(L.GodKingdomM_58);
                    ranks.Add(L.GodKingdomM_59);
                    break;
            }
            return ranks;
        }


        public static bool isWorshipOpen = false;
    }
}
