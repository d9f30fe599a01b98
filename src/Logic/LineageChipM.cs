/*
 * Reads lineage chip counts from the user's data and the shared robLineageTarget value, to work
 * out how many lineages can be combined and how many robs are left. The rob counters and cost
 * helpers all start from the rob_count stored in robLineageTarget.
 */
using Logic.LPC;

namespace Logic
{
    public class LineageChipM
    {
        /// <summary>
        /// Shared mapping that may hold target_list and rob_count; null or a missing key is read as
        /// no targets and zero robs.
        /// </summary>
        public static LPCValue robLineageTarget;
        public static LPCValue GetLineageChipData()
        {
            return ME.user.Query("lineage_chip");
        }

        public static LPCValue GetLineageByID(int id)
        {
            LPCValue v = GetLineageChipData();
            if (v == null || !v.IsMapping || !v.AsMapping.ContainsKey(id)) return null;
            return v.AsMapping[id];
        }

        /// <summary>
        /// Counts the array slots with a value above zero, so [1, 0, 3] counts as 2 chips.
        /// </summary>
        public static int GetLineageChipByID(int id)
        {
            LPCValue data = GetLineageByID(id);
            if (data == null || !data.IsArray || data.AsArray.Count == 0) return 0;

            int count = 0;
            for (int i = 0; i < data.AsArray.Count; i++)
            {
                if (data.AsArray[i].AsInt > 0)
                {
                    count++;
                }
            }
            return count;
        }

        public static int GetChipCombinCount()
        {
            int count = 0;
            // The formula result is an array indexed from lineage id 72. Entry i gives the count
            // needed for lineage 72 + i.
            LPCValue data = ScriptM.Formula<LPCValue>("CALC_DEVILBLOOD", ME.user.QueryAttrib("level"));
            for (int i = 0; i < data.AsArray.Count; i++)
            {
                LPCValue v = GetLineageByID(i + 72);
                int need = data.AsArray[i].AsMapping["count"].AsInt;
                if (v != null && v.IsArray && GetLineageChipByID(i + 72) >= need)
                {
                    count++;
                }
            }
            return count;
        }

        public static LPCValue GetRobTargetList()
        {
            if (robLineageTarget == null) return null;
            if (robLineageTarget.IsMapping && robLineageTarget.AsMapping.ContainsKey("target_list"))
            {
                return robLineageTarget.AsMapping["target_list"];
            }
            return null;
        }

        /// <summary>
        /// The base allowance by VIP rank level is 5 below 7, then 10, 15 and 20 for levels 7, 8
        /// and 9, and 30 from 10 up; robs already made are subtracted. For example, level 8 with 4
        /// robs leaves 11.
        /// </summary>
        public static int GetRobLeftCount()
        {
            int count = 0;
            int vipLevel = VipM.GetUserVipRankLevel();
            if (vipLevel < 7) count = 5;
            else if (vipLevel < 8) count = 10;
            else if (vipLevel < 9) count = 15;
            else if (vipLevel < 10) count = 20;
            else count = 30;

            return count - GetRobCount();
        }

        public static int GetRobCount()
        {
            if (robLineageTarget == null || !robLineageTarget.IsMapping || !robLineageTarget.AsMapping.ContainsKey("rob_count"))
            {
                return 0;
            }
            return robLineageTarget.AsMapping["rob_count"].AsInt;
        }

        public static int GetRobCountCost()
        {
            // Costs the next rob, hence rob_count plus one.
            int cur_count = GetRobCount() + 1;
            return COST.GetRobCountCost(cur_count);
        }

        public static int GetWillRobCountCost()
        {
            // Same computation as GetRobCountCost: the cost of rob number rob_count + 1.
            int cur_count = GetRobCount() + 1;
            return COST.GetRobCountCost(cur_count);
        }
    }
}
