/*
 * Caches leaderboard pages for four boards (ladder, level, pet, qualify), received as mappings
 * with a "type" string and a "data" array. UpdateData takes the first page of a board as the
 * cached array itself. Later pages are appended to it and the whole array is re-sorted, after
 * which that board's autoRefresh flag is cleared. Each board's index in autoRefresh follows the
 * order of the switch cases: 0 ladder, 1 level, 2 pet, 3 qualify.
 */
using System.Collections.Generic;
using System.Linq;

namespace Logic
{
    public class RankM
    {
        //自动刷新 - 天梯、等级、宠物、比武
        public static List<bool> autoRefresh = new List<bool> { false, false, false, false };
        //天梯、等级、宠物、比武，临时内存数据
        public static LPC.LPCArray ladderRankData; //天梯
        public static LPC.LPCArray levelRankData;   //等级
        public static LPC.LPCArray petRankData;     //宠物
        public static LPC.LPCArray qualifyRankData; //比武
        //我的排行
        public static int myLadderRank;
        public static int myLevelRank;
        public static int myQualifyRank;
        public static bool hasRankData = false;

        public static void UpdateData(LPC.LPCValue data)
        {
            // Non-mapping input, a missing or empty type and an unknown type all leave every cache
            // and flag unchanged.
            if (data == null || !data.IsMapping)
            {
                return;
            }

            if(data.AsMapping["type"] == null)
            {
                return;
            }

            string type = data.AsMapping["type"].AsString;
            if (string.IsNullOrEmpty(type))
            {
                return;
            }
            switch (type)
            {
                case "ladder":
                    if (data.AsMapping["data"] != null && data.AsMapping["data"].IsArray)
                    {
                        if (ladderRankData == null)
                        {
                            // The first page is kept by reference, so later appends write into the
                            // same array the incoming data held.
                            ladderRankData = data.AsMapping["data"].AsArray;
                        }
                        else
                        {
                            ladderRankData.Append(data.AsMapping["data"].AsArray);
                            // Rows are ordered ascending by their first element; if rows 1 to 20
                            // are cached and pages holding rows 41 to 60 and then 21 to 40 arrive,
                            // the merged array still reads from 1 upward.
                            GameUtil.SortLPCArray(ladderRankData, delegate(LPC.LPCValue x, LPC.LPCValue y) { return (x.AsArray[0].AsInt - y.AsArray[0].AsInt); });
                        }
                        // Cleared only when an array actually arrived, so a reply without usable
                        // data leaves the flag as it was.
                        autoRefresh[0] = false;
                    }
                    break;

                case "level":
                    if (data.AsMapping["data"] != null && data.AsMapping["data"].IsArray)
                    {
                        if (levelRankData == null)
                        {
                            levelRankData = data.AsMapping["data"].AsArray;
                        }

                        else
                        {
                            levelRankData.Append(data.AsMapping["data"].AsArray);
                            GameUtil.SortLPCArray(levelRankData, delegate(LPC.LPCValue x, LPC.LPCValue y) { return (x.AsArray[0].AsInt - y.AsArray[0].AsInt); });
                        }
                        autoRefresh[1] = false;
                    }
                    break;

                case "pet":
                    if (data.AsMapping["data"] != null && data.AsMapping["data"].IsArray)
                    {
                        if (petRankData == null)
                        {
                            petRankData = data.AsMapping["data"].AsArray;
                        }
                        else
                        {
                            petRankData.Append(data.AsMapping["data"].AsArray);
                            GameUtil.SortLPCArray(petRankData, delegate(LPC.LPCValue x, LPC.LPCValue y) { return (x.AsArray[0].AsInt - y.AsArray[0].AsInt); });
                        }
                        autoRefresh[2] = false;
                    }
                    break;

                case "qualify":
                    if (data.AsMapping["data"] != null && data.AsMapping["data"].IsArray)
                    {
                        if (qualifyRankData == null)
                        {
                            qualifyRankData = data.AsMapping["data"].AsArray;
                        }
                        else
                        {
                            qualifyRankData.Append(data.AsMapping["data"].AsArray);
                            GameUtil.SortLPCArray(qualifyRankData, delegate(LPC.LPCValue x, LPC.LPCValue y) { return (x.AsArray[0].AsInt - y.AsArray[0].AsInt); });
                        }

                        autoRefresh[3] = false;
                    }
                    break;
            }
        }
    }
}
