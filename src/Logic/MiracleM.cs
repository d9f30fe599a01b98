/*
 * Read-only lookups over the miracle and god_equip config tables and over the player's own data.
 * When a table instance is null or a row is missing, lookups return an empty array, null, an empty
 * string or 0 instead, so callers get a default rather than a null dereference.
 */
using System.Collections.Generic;
using Logic.LPC;

namespace Logic
{
    /// <summary>
    /// 神迹：诸神在 miracle 表（按rank），神器在 god_equip 表；玩家的神迹在 miracle/rank 下
    /// </summary>
    public static class MiracleM
    {
        public static IRow[] GodData
        {
            // Builds a fresh array on each call, empty when the table instance is null.
            get { return GameConfig_miracle.instance == null ? new IRow[0] : GameConfig_miracle.instance.Values.ToArray(); }
        }

        public static IRow GetOneGodData(int rank)
        {
            return GameConfig_miracle.instance == null ? null : GameConfig_miracle.instance.FindByKey("rank", rank);
        }

        public static string GetGodName(int rank)
        {
            IRow row = GetOneGodData(rank);
            return row == null ? string.Empty : row.Query<string>("name");
        }

        public static int GetGodIcon(int rank)
        {
            IRow row = GetOneGodData(rank);
            return row == null ? 0 : row.Query<int>("icon");
        }

        public static int GetRarity(int rank)
        {
            IRow row = GetOneGodData(rank);
            return row == null ? 0 : row.Query<int>("rarity");
        }

        public static IRow GetGodEquipFromId(int godEquipId)
        {
            return GameConfig_god_equip.instance == null ? null : GameConfig_god_equip.instance.FindByKey("id", godEquipId);
        }

        /// <summary>
        /// Same lookup as GetGodEquipFromId under a second name.
        /// </summary>
        public static IRow GetOneGodEquipData(int godEquipId)
        {
            return GetGodEquipFromId(godEquipId);
        }

        public static int GetGodEquipIcon(int godEquipId)
        {
            IRow row = GetGodEquipFromId(godEquipId);
            return row == null ? 0 : row.Query<int>("icon");
        }

        // 玩家身上这件神器的rid
        public static string GetEquipRID(int godEquipId)
        {
            // The first carried item whose god equip id matches wins; none gives an empty string.
            foreach (Property ob in ME.user.baggage.GetCarry().Values)
                if (ob.GetGodEquipId() == godEquipId)
                    return ob.GetRid();
            return string.Empty;
        }

        // 神迹激活活动开着：miracle_time 中记着可激活的神迹（神迹id:([start_time])，MainMenuItem 这样读）
        public static bool MiracleActivityEnable()
        {
            Logic.LPC.LPCValue v = ME.user == null ? null : ME.user.Query("miracle_time");
            // True only for a non-empty mapping; a missing user, a missing field or any
            // non-mapping value counts as closed.
            return v != null && v.IsMapping && v.AsMapping.Count != 0;
        }
    }
}
