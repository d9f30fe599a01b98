/*
 * Keeps the client-side state of a tournament-style event in static fields filled elsewhere: the
 * schedule times, the current edition in ver, the fighter list, pets, level needs and bonus info.
 * GetTimeStep places Communicate.ServerTime into a phase of that schedule, and signUpRound decodes
 * the player's stored entry against ver. SortFightersTarget reorders fightersTarget by replacing
 * the old array. The remaining helpers read the player's level and rank from ME.user and map the
 * rank onto the QualifyingLevel names.
 */
using System;
using System.Collections.Generic;

namespace Logic
{
    public class QualifyingM
    {
        public static bool isShowDoor = false;

        public static int signUpTime;
        public static int round1StartTime;
        public static int round1EndTime;
        public static int round2StartTime;
        public static int round2EndTime;

        public static int ver; // 第几届比武大会

        /// <summary>
        /// Indexed by the player's rank, so a rank must lie in 0 to 15 or the lookup throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static string[] QualifyingLevel = new string[16]{
            L.QualifyingM_1,
            L.QualifyingM_2,
            L.QualifyingM_3,
            L.QualifyingM_4,
            L.QualifyingM_5,
            L.QualifyingM_6,
            L.QualifyingM_7,
            L.QualifyingM_8,
            L.QualifyingM_9,
            L.QualifyingM_10,
            L.QualifyingM_11,
            L.QualifyingM_12,
            L.QualifyingM_13,
            L.QualifyingM_14,
            L.QualifyingM_15,
            L.QualifyingM_16
        };
        public static int FightTimes = 0;
        public static LPC.LPCValue fightersTarget;

        public static string fighterType;

        public static int rewardPetId = 1;
        public static LPC.LPCValue petList;//===比武宠物===//
        public static int needLevel;//===开启打板需要的等级===//
        public static LPC.LPCValue bonusInfo;//===比武奖励信息===//

        /// <summary>
        /// The phases use mixed bounds. With signUpTime=100, round1StartTime=200,
        /// round1EndTime=300, round2StartTime=400 and round2EndTime=500, server time 100 gives End,
        /// 200 gives SignUp, 250 gives Round1, 300 and 400 give Rest, 450 gives Round2 and 500
        /// gives End. None is returned only when no range matches, which can happen when the five
        /// times are not ascending.
        /// </summary>
        public static QualifyingTimeStep GetTimeStep()
        {
            QualifyingTimeStep ts = QualifyingTimeStep.None;

            if (signUpTime >= Communicate.ServerTime || round2EndTime <= Communicate.ServerTime)
            {
                ts = QualifyingTimeStep.End; // 没有活动
            }
            else if (signUpTime < Communicate.ServerTime && Communicate.ServerTime <= round1StartTime)
            {
                ts = QualifyingTimeStep.SignUp; // 能报名
            }
            else if (round1StartTime < Communicate.ServerTime && Communicate.ServerTime < round1EndTime)
            {
                ts = QualifyingTimeStep.Round1; // 第一轮比武
            }
            else if (round1EndTime <= Communicate.ServerTime && Communicate.ServerTime <= round2StartTime)
            {
                ts = QualifyingTimeStep.Rest; // 休息
            }
            else if (round2StartTime < Communicate.ServerTime && Communicate.ServerTime < round2EndTime)
            {
                ts = QualifyingTimeStep.Round2; // 第二轮比武
            }

            return ts;
        }


        public static int signUpRound
        {
            get
            {
                // The stored value packs edition and round as edition*10+round: with r=53 and
                // ver=5 the result is 3, while ver=6 gives 0 because the entry belongs to another
                // edition.
                int r = ME.user.Query<int>("qualify/ver");
                if (ver != r / 10)
                {
                    return 0;
                }
                return r % 10;
            }
        }

        public static void SortFightersTarget()
        {
            List<LPC.LPCValue> list = new List<LPC.LPCValue>();
            for(int i = 0; i < fightersTarget.AsArray.Count; i++)
            {
                LPC.LPCValue user = fightersTarget.AsArray[i];
                // Records each fighter's original position in its own mapping so equal scores keep
                // their incoming order, since List.Sort by itself does not keep the order of ties.
                // This writes into the shared mappings of fightersTarget.
                user.AsMapping.Add("sort", LPC.LPCValueFactory.Create(i));

                list.Add(user);
            }

            // Orders by score from high to low; for scores 80, 95, 80 at positions 0, 1, 2 the
            // result is 95, then the 80 from position 0, then the 80 from position 2.
            list.Sort(
                delegate(LPC.LPCValue x, LPC.LPCValue y)
                {
                    int xscore = x.AsMapping["score"].AsInt;
                    int yscore = y.AsMapping["score"].AsInt;
                    if (xscore < yscore)
                    {
                        return 1;
                    }
                    else if (xscore > yscore)
                    {
                        return -1;
                    }
                    else
                    {
                        if (x.AsMapping["sort"].AsInt < y.AsMapping["sort"].AsInt)
                        {
                            return -1;
                        }
                        else
                        {
                            return 1;
                        }
                    }
                }
            );

            // Builds a fresh array and replaces fightersTarget, so holders of the previous array
            // keep the old order.
            LPC.LPCValue arr = LPC.LPCValueFactory.CreateArray();
            for (int i = 0; i < list.Count; i++)
            {
                arr.AsArray.Add(list[i]);
            }
            fightersTarget = arr;
        }

        public static bool IsLevelConform()
        {
            return ME.user.Query<int>("level") >= 30;
        }

        public static string GetUserQLevelStr()
        {
            return QualifyingLevel[GetUserQLevel()];
        }

        public static string GetQualityNameByLevel(int lvl)
        {
            return QualifyingLevel[lvl];
        }

        public static int GetUserQLevel()
        {
            return ME.user.Query<int>("qualify/rank");
        }

        public static bool CanGetReward()
        {
            // A reward is available only when bonusInfo is a mapping with a nonzero "ver" entry; a
            // missing key or zero both give false.
            if (bonusInfo != null && bonusInfo.IsMapping && bonusInfo.AsMapping.ContainsKey("ver"))
            {
                if (bonusInfo.AsMapping["ver"].AsInt != 0)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
