/*
 * Serves the strategy or help menu. It pages through the strategy_list table four rows at a time
 * and filters the strategy_title and guild tables by a parent id to list titles and their content
 * rows. A static flag holds whether the help dialog is shown.
 */
using System.Collections.Generic;

namespace Logic
{
    public class SystemMenuM
    {
        const int MAX_PAGE_SIZE = 4;

        static bool _IsShowHelpDialog = false;
        public static bool IsShowHelpDialog
        {
            get { return _IsShowHelpDialog; }
            set { _IsShowHelpDialog = value; }
        }

        public static int MaxDirectoryPage
        {
            // Uses integer division: 9 rows give 2, and pages 0 to 2 then hold 4, 4 and 1 rows.
            get { return GameConfig_strategy_list.instance.Count / MAX_PAGE_SIZE; }
        }

        /// <summary>
        /// page is 0-based. Page 1 skips the first four rows in the table's enumeration order and
        /// returns the next four, or fewer at the end. Returns null if the table is not loaded.
        /// </summary>
        public static List<IRow> GetCurDirectory(int page)
        {
            if (GameConfig_strategy_list.instance == null) return null;

            List<IRow> directorys = new List<IRow>();

            int nBeginIndex = page * MAX_PAGE_SIZE;
            int nEndIndex = nBeginIndex + MAX_PAGE_SIZE;

            int nIndex = 0;
            foreach(IRow row in GameConfig_strategy_list.instance.Values)
            {
                if (nIndex < nBeginIndex)
                {
                    nIndex++;
                    continue; 
                }

                if (nIndex >= nEndIndex)
                {
                    break;
                }

                directorys.Add(row);
                nIndex++;
            }

            return directorys;
        }

        public static List<IRow> GetAllTitle(int listID)
        {
            if (GameConfig_strategy_title.instance == null) return null;

            List<IRow> rows = new List<IRow>();
            foreach(IRow row in GameConfig_strategy_title.instance.Values)
            {
                if (row.Query<int>("list_id") != listID) continue;

                rows.Add(row);
            }

            return rows;
        }

        /// <summary>
        /// Content rows come from the guild table and are matched on "group_id", the same key
        /// GetTitleName uses to find a title.
        /// </summary>
        public static List<IRow> GetAllContent(int titleID)
        {
            if (GameConfig_guild.instance == null) return null;

            List<IRow> rows = new List<IRow>();
            foreach(IRow row in GameConfig_guild.instance.Values)
            {
                if (row.Query<int>("group_id") != titleID) continue;

                rows.Add(row);
            }
            return rows;
        }

        public static string GetTitleName(int titleID)
        {
            // Returns the name of the single row FindByKey finds, or an empty string when no title
            // matches.
            IRow row = GameConfig_strategy_title.instance.FindByKey("group_id", titleID);
            if (row != null)
                return row.Query<string>("name");

            return string.Empty;
        }
    }
}
