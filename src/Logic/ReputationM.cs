/*
 * Reads the player's reputation values from ME.user and looks up per-level data in
 * GameConfig_rep_config rows keyed by "level". The real level is derived from the raw reputation
 * against the "rep" thresholds, while the stored "rep_level" is the level the player holds.
 * GetReputationInfo compares the two to colour a level's display lines. The highest level is
 * cached after first use.
 */
namespace Logic
{
    using System;
    using System.Collections.Generic;

    public class ReputationM
    {
        /// <summary>
        /// Zero means not yet computed; a table with no rows keeps it at 0, so the scan reruns on
        /// each call.
        /// </summary>
        private static int MAX_LEVEL = 0;

        public static int GetReputation()
        {
            return ME.user.QueryAttrib("rep");
        }

        public static int GetReputationLastLevel()
        {
            return ME.user.Query<int>("last_rep_level");
        }

        public static int GetReputationLevel()
        {
            return ME.user.Query<int>("rep_level");
        }

        public static int GetSalaryTime()
        {
            return ME.user.Query<int>("salary_time");
        }

        public static IRow[] GetReputationData()
        {
            return new List<IRow>(GameConfig_rep_config.instance.Values).ToArray();
        }

        public static int GetReputationExp(int level)
        {
            int reputationMaxLevel = GetReputationMaxLevel();
            // Levels above the maximum are clamped, so asking for level 12 when the table ends at
            // 10 returns level 10's value; a level with no row returns 0.
            if (level > reputationMaxLevel)
            {
                level = reputationMaxLevel;
            }
            IRow row = GameConfig_rep_config.instance.FindByKey("level", level);
            if (row != null)
            {
                return row.Query<int>("rep");
            }
            return 0;
        }

        public static int GetReputationSalary(int level)
        {
            int reputationMaxLevel = GetReputationMaxLevel();
            if (level > reputationMaxLevel)
            {
                level = reputationMaxLevel;
            }
            IRow row = GameConfig_rep_config.instance.FindByKey("level", level);
            if (row != null)
            {
                return row.Query<int>("salary");
            }
            return 0;
        }

        public static int GetReputationRealLevel()
        {
            int reputation = GetReputation();
            IRow[] rowArray = GetReputationData();
            // Assumes rows come in ascending level order with rising thresholds. With levels 1, 2,
            // 3 at rep 0, 100, 300, a reputation of 150 first falls short at level 3 and yields 2.
            // A reputation at or above the last threshold yields the last level; an empty table
            // throws.
            for (int i = 0; i < rowArray.Length; i++)
            {
                IRow row = rowArray[i];
                if (reputation < row.Query<int>("rep"))
                {
                    return (row.Query<int>("level") - 1);
                }
            }
            return rowArray[rowArray.Length - 1].Query<int>("level");
        }

        public static string GetReputationDesc(int level)
        {
            IRow row = GameConfig_rep_config.instance.FindByKey("level", level);
            if (row != null)
            {
                return row.Query<string>("desc");
            }
            return string.Empty;
        }

        public static string GetReputationIcon(int level)
        {
            IRow row = GameConfig_rep_config.instance.FindByKey("level", level);
            if (row != null)
            {
                return row.Query<string>("icon");
            }
            return string.Empty;
        }

        public static int GetReputationMaxLevel()
        {
            if (MAX_LEVEL == 0)
            {
                foreach (IRow row in GetReputationData())
                {
                    if (MAX_LEVEL < row.Query<int>("level"))
                    {
                        MAX_LEVEL = row.Query<int>("level");
                    }
                }
            }
            return MAX_LEVEL;
        }

        public static List<string> GetReputationInfo(int level)
        {
            List<string> list = new List<string>();
            string item = string.Empty;
            int reputationRealLevel = GetReputationRealLevel();
            // Lines are bright when the level is already held, or when it is exactly the next
            // level and the real level is above the held one; otherwise they are dim.
            string str2 = ((level <= GetReputationLevel()) || ((reputationRealLevel > GetReputationLevel()) && (level == (GetReputationLevel() + 1)))) ? "[d9d9d9]" : "[8e8e8e]";
            string str3 = (level > GetReputationLevel()) ? "[8e8e8e]" : "[d9d9d9]";
            item = string.Format(L.ReputationM_1, str2, level);
            list.Add(item);
            item = string.Format(L.ReputationM_2, str2, GetReputation(), GetReputationExp(level));
            list.Add(item);
            string str4 = string.Empty;
            if (level > GetReputationLevel())
            {
                str4 = L.ReputationM_3;
            }
            item = GetReputationDesc(level);
            // Splits on the two characters backslash and n as written in the config text, not on a
            // newline. Split always returns at least one part, so the first part always gets the
            // level prefix and the rest are shown in the highlight colour.
            string[] strArray = item.Split(new string[] { @"\n" }, StringSplitOptions.None);
            if (strArray.Length > 0)
            {
                strArray[0] = str2 + L.ReputationM_4 + strArray[0] + str3 + str4;
                for (int i = 1; i < strArray.Length; i++)
                {
                    strArray[i] = "[ffc75a]" + strArray[i];
                }
                list.AddRange(strArray);
            }

            return list;
        }
    }
}
