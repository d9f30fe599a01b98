/*
 * Maps UI screen names to help-function ids and NPC button keys to labels, and serves the
 * illustration rows for one function id from the function_illustration config table. The rows for
 * the most recently requested id are kept in one shared list, which is loaded and sorted by rno on
 * demand. GetDesc and GetImgInfo both read through GetInfo, so they work from the same cached
 * rows.
 */
using System;
using System.Collections.Generic;
using Logic.LPC;

namespace Logic
{
    public static class HelpDialogUIM
    {
        public static int firstFlag = 0;
        /// <summary>
        /// Screen names mapped to the function_id values passed to GetInfo.
        /// </summary>
        public static Dictionary<string, int> name2ID = new Dictionary<string, int>()
        {
            { "NewTalentUI",  1 },
            { "TalentFarm", 2 },
            { "PetSacrificeUI", 3 },
            { "DevilBlood", 4 },
            { "SkillBookLottery", 5 },
            { "SkillBookExpand", 6 },
            { "PetEvaluation", 7 },
            { "DemonCity", 8 },
            { "BlackSmithUI", 9 },
            { "DailyTaskUI", 10 },
            { "VipUI", 11 },
            { "FriendUI", 12 },
            { "Bank", 13 },
            { "WorldMapHell", 14 },
            { "GroupUI", 15 },
            { "Evocation", 16 },
            { "EvocationNew", 17 },
            { "RankUI", 18 },
            { "GodKingdomUI", 19},
            { "MysticalShop", 20},
            { "EnchantMatUI", 21},
            { "Arena", 22},
        };

        /// <summary>
        /// The labels are read from L once, when the class is initialised.
        /// </summary>
        public static Dictionary<string, string> name2NpcBtn = new Dictionary<string, string>()
        {
            { "Bank", L.NpcBtn_1 },
            { "Shop", L.NpcBtn_2 },
            { "Recruit", L.NpcBtn_3 },
            { "Evocation", L.NpcBtn_4 },
            { "Arena", L.NpcBtn_5 },
            { "Group", L.NpcBtn_6 },
            { "Tournament", L.NpcBtn_7},
            { "GodKing", L.NpcBtn_8},
            { "Rank", L.NpcBtn_9},
            { "EnchantMat", L.NpcBtn_10},
        };

        /// <summary>
        /// The id whose rows are currently held in info.
        /// </summary>
        private static int functionID = 0;
        private static List<IRow> info = new List<IRow>();
        /// <summary>
        /// Clears the list and refills it with every row for the id, in ascending rno order; rows
        /// with equal rno compare as 0.
        /// </summary>
        private static void SetInfo(int id)
        {
            info.Clear();
            functionID = id;
            foreach (IRow row in GameConfig_function_illustration.instance.FindAllByKey("function_id", id))
            {
                info.Add(row);
            }
            info.Sort(delegate(IRow x, IRow y)
            {
                if (x.Query<int>("rno") < y.Query<int>("rno"))
                {
                    return -1;
                }
                else if (x.Query<int>("rno") > y.Query<int>("rno"))
                {
                    return 1;
                }
                return 0;
            }
            );
        }

        /// <summary>
        /// Returns the shared list itself. A later call with a different id clears and refills that
        /// same list, so a caller still holding it will see its contents replaced.
        /// </summary>
        public static List<IRow> GetInfo(int id)
        {
            if (functionID != id)
            {
                SetInfo(id);
            }
            return info;
        }

        public static List<string> GetDesc(int id)
        {
            List<string> descList = new List<string>();
            foreach (IRow row in GetInfo(id))
            {
                descList.Add(row.Query<string>("desc"));
            }
            return descList;
        }

        public static LPCValue GetImgInfo(int id)
        {
            LPCValue result = LPCValueFactory.CreateArray();
            LPCValue iconValues = null;
            foreach (IRow row in GetInfo(id))
            {
                // Each row's icon string is parsed into an LPC value. Rows that parse to null are
                // skipped, so the result can have fewer entries than there are rows.
                iconValues = LPCRestoreString.RestoreFromString(row.Query<string>("icon"));
                if (iconValues != null)
                {
                    result.AsArray.Add(iconValues);
                }
            }
            return result;
        }
    }
}
