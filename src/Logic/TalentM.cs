/*
 * Reads talent groups from talent_desc, talents from talent, and the player's levels and
 * experience under talents/id. From these it builds descriptions, completion percentages and
 * upgrade costs. Groups are matched by name without regard to case. GetTalentByGroupID selects the
 * talents whose step equals the given id. Rows treats a table that is not loaded as empty.
 */
using System.Collections.Generic;

namespace Logic
{
    /// <summary>
    /// 天赋：talent 表一行一个天赋（step 是所属的天赋类型），talent_desc 表是种族的天赋组；
    /// 玩家的天赋等级和经验在 talents/编号 下，升级的花费是 COST 的
    /// </summary>
    public static class TalentM
    {
        static List<IRow> Rows(GameConfigBase table)
        {
            // A null table gives a new empty list on each call, so callers can loop without
            // checking.
            return table == null ? new List<IRow>() : table.Values;
        }

        static IRow Group(string group)
        {
            foreach (IRow row in Rows(GameConfig_talent_desc.instance))
                if (string.Equals(row.Query<string>("group"), group, System.StringComparison.OrdinalIgnoreCase))
                    return row;
            return null;
        }

        // 天赋组（种族）名 → 中文名
        public static Dictionary<string, string> groupNames
        {
            get
            {
                Dictionary<string, string> ret = new Dictionary<string, string>();
                foreach (IRow row in Rows(GameConfig_talent_desc.instance))
                    ret[row.Query<string>("group").ToLower()] = row.Query<string>("name");
                return ret;
            }
        }

        public static Dbase GetTalentGroupInfo(string group)
        {
            return PropertyM.ToDbase(GameConfig_talent_desc.instance, Group(group));
        }

        public static int GetTypeID(string group)
        {
            IRow row = Group(group);
            return row == null ? 0 : row.Query<int>("id");
        }

        // 名字和说明（desc_script 是公式名）
        public static List<string> GetTalentGroupDesc(string group)
        {
            List<string> ret = new List<string>();
            IRow row = Group(group);
            if (row == null)
                return ret;
            ret.Add(row.Query<string>("name"));
            if (!string.IsNullOrEmpty(row.Query<string>("desc_script")))
                ret.Add(ScriptM.Formula<string>(row.Query<string>("desc_script")));
            return ret;
        }

        public static List<IRow> GetTalentByGroupID(int groupId)
        {
            List<IRow> ret = new List<IRow>();
            foreach (IRow row in Rows(GameConfig_talent.instance))
                if (row.Query<int>("step") == groupId)
                    ret.Add(row);
            return ret;
        }

        public static int GetTalentLevel(int id)
        {
            // ME.user must be set, and a talent with no entry reads as level 0.
            return ME.user.Query<int>("talents/" + id + "/level");
        }

        public static int GetTalentExp(int id)
        {
            return ME.user.Query<int>("talents/" + id + "/exp");
        }

        public static List<string> GetTalentDesc(int id)
        {
            List<string> ret = new List<string>();
            IRow row = GameConfig_talent.instance == null ? null : GameConfig_talent.instance.FindByKey("id", id);
            if (row == null)
                return ret;
            // For example, this gives "Name Lv.2/5" for level 2 of a talent capped at 5.
            ret.Add(row.Query<string>("name") + " Lv." + GetTalentLevel(id) + "/" + row.Query<int>("max_level"));
            if (!string.IsNullOrEmpty(row.Query<string>("desc_script")))
                ret.Add(ScriptM.Formula<string>(row.Query<string>("desc_script"), GetTalentLevel(id)));
            return ret;
        }

        public static List<string> GetTalentTypeDesc(int groupId)
        {
            List<string> ret = new List<string>();
            foreach (IRow row in GetTalentByGroupID(groupId))
                ret.Add(row.Query<string>("name") + " Lv." + GetTalentLevel(row.Query<int>("id")));
            return ret;
        }

        // 这一类天赋完成的百分比
        public static int GetTalentTypeComplete(int groupId)
        {
            int have = 0, max = 0;
            foreach (IRow row in GetTalentByGroupID(groupId))
            {
                have += GetTalentLevel(row.Query<int>("id"));
                max += row.Query<int>("max_level");
            }
            // The result is rounded down: levels 3 and 2 out of 5 and 5 give 5 * 100 / 10 = 50. A
            // group with no max levels gives 0 instead of dividing by zero.
            return max == 0 ? 0 : have * 100 / max;
        }

        // 普通升级的天赋点（COST，不分天赋类型）
        public static int GetTalentCost()
        {
            // COST is always asked with 0, so every talent type gets the same cost.
            return COST.GetNormalUpgradeTalentCost(0);
        }

        // 快速升级的钻石（COST）：按快速升级过的次数 talent_fast_times 和 VIP
        public static int GetTalentGemCost()
        {
            // The cost depends on how many fast upgrades have been done and on the player's VIP
            // rank.
            return COST.GetFastUpgradeTalentCost(ME.user.Query<int>("talent_fast_times"), VipM.GetUserVipRankLevel());
        }
    }
}
