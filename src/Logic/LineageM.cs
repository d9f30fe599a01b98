/*
 * Answers lineage questions for characters and the current user. Per-character levels are read
 * from each character's "lineage" mapping, and static data from the lineage config. Levels, costs
 * and property lists come from scripts evaluated through ScriptM. A one-shot table of recently
 * activated lineages, keyed by target rid, is filled by ActiveLineage and emptied entry by entry
 * by GetActiveLineage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Logic.LPC;

namespace Logic
{
    public class LineageM
    {
        /// <summary>
        /// Pending activation per target rid; a second activation for the same rid before it is
        /// read replaces the first.
        /// </summary>
        private static Dictionary<string, int> activeLineage = new Dictionary<string, int>();
        /// <summary>
        /// Offset between stored and displayed lineage levels, used by both GetLineageRealLevel
        /// overloads.
        /// </summary>
        public static int START_LEVEL = 2;

        public static void ActiveLineage(LPCMapping v)
        {
            string rid = v["target_id"].AsString;
            int lineageID = v["lineage_id"].AsInt;
            activeLineage[rid] = lineageID;
        }

        /// <summary>
        /// Reading an entry removes it, so a second call for the same rid returns 0.
        /// </summary>
        public static int GetActiveLineage(string rid)
        {
            if (activeLineage.ContainsKey(rid))
            {
                int value = activeLineage[rid];
                activeLineage.Remove(rid);
                return value;
            }
            return 0;
        }

        public static int GetLineagePoint()
        {
            return ME.user.Query<int>("lineage_point");
        }

        public static LPCValue GetLineage(string rid)
        {
            Char target = Rid.FindObjectByRid(rid) as Char;
            if (target == null) return null;
            return target.dbase.Query("lineage");
        }

        public static LPCValue GetLineage(Property owner)
        {
            if (owner == null) return null;
            return owner.dbase.Query("lineage");
        }

        public static int GetLearnLineageId(string rid)
        {
            Char target = Rid.FindObjectByRid(rid) as Char;
            if (target == null) return 0;
            return target.QueryAttrib("last_lineage_id");
        }

        public static int GetLearnLineageTimes(string rid)
        {
            Char target = Rid.FindObjectByRid(rid) as Char;
            if (target == null) return 0;
            return target.QueryAttrib("last_lineage_times");
        }

        public static int GetLineageLevel(string rid, int id)
        {
            Char target = Rid.FindObjectByRid(rid) as Char;
            // Gives 0 when the rid does not resolve to a Char, or when the lineage data is
            // missing, not a mapping, or lacks this id.
            if (target == null || target.dbase.Query("lineage") == null || !target.dbase.Query("lineage").IsMapping) return 0;
            if (target.dbase.Query("lineage").AsMapping.ContainsKey(id))
            {
                return target.dbase.Query("lineage").AsMapping[id].AsInt;
            }
            return 0;
        }

        public static int GetLineageRealLevel(string rid, int id)
        {
            int level = GetLineageLevel(rid, id);
            // Subtracts START_LEVEL and floors at zero, so a stored 5 shows as 3 and a stored 1
            // shows as 0.
            return Mathf.Max(0, level - START_LEVEL);
        }

        public static int GetLineageRealLevel(int level)
        {
            return Mathf.Max(0, level - START_LEVEL);
        }

        public static string GetLineageName(int id)
        {
            IRow row = GameConfig_lineage.FindById(id);
            if (row == null) return string.Empty;
            return row.Query<string>("name");
        }

        public static int GetLineageMaxLevel(int id)
        {
            IRow row = GameConfig_lineage.FindById(id);
            if (row == null) return 0;
            // The config max level is raised by the user's lineage_max_level_add_ attribute for
            // this id.
            return row.Query<int>("max_level") + ME.user.QueryAttrib(string.Format("lineage_max_level_add_{0}", id.ToString()));
        }

        public static int GetLineageIcon(int id)
        {
            IRow row = GameConfig_lineage.FindById(id);
            if (row == null) return 0;
            return row.Query<int>("icon");
        }

        public static int GetConstellation(int id)
        {
            IRow row = GameConfig_lineage.FindById(id);
            if (row == null) return 0;
            return row.Query<int>("constellation");
        }

        public static int GetLineageBackground(int id)
        {
            IRow row = GameConfig_lineage.FindById(id);
            if (row == null) return 0;
            return row.Query<int>("background");
        }

        public static int GetLineageCanExtract(int id)
        {
            IRow row = GameConfig_lineage.FindById(id);
            if (row == null) return 0;
            return row.Query<int>("can_extract");
        }

        public static int GetLineageSkill(int id)
        {
            IRow row = GameConfig_lineage.FindById(id);
            if (row == null) return 0;
            return row.Query<int>("skill");
        }

        public static LPCValue GetLineageProperty(int id, int level)
        {
            IRow row = GameConfig_lineage.FindById(id);
            // An unknown id gives an empty array, so callers iterating the result simply get no
            // entries.
            if (row == null) return LPCValueFactory.CreateArray();
            string script = row.Query<string>("prop");
            return ScriptM.Formula<LPCValue>(script, level);
        }

        public static int GetLineageNum(string rid)
        {
            return ScriptM.Formula<int>("CALC_MAX_LINEAGE_NUM", ME.user);
        }

        public static int GetLineageNumCost(int id, int level)
        {
            IRow row = GameConfig_lineage.FindById(id);
            if (row == null) return 0;

            string script = row.Query<string>("upgrade_require");
            int rarity = row.Query<int>("rarity");

            // The row's upgrade_require script gets the level and the lineage's rarity.
            return ScriptM.Formula<int>(script, level, rarity);
        }


        /// <summary>
        /// Each entry of the property list needs both level and prop; entries missing either are
        /// skipped. Entries the given level has reached get the gold tag and L.LineageM_1. The rest
        /// get the gray tag and L.LineageM_2 with the required level.
        /// </summary>
        public static List<string> GetLineageDesc(int lineageId, int level)
        {
            List<string> v = new List<string>();
            LPCValue desc = GetLineageProperty(lineageId, level);
            for (int i = 0; i < desc.AsArray.Count; i++)
            {
                LPCValue d = desc.AsArray[i];
                if (d.AsMapping["level"] == null || d.AsMapping["prop"] == null) continue;

                int propLevel = d.AsMapping["level"].AsInt;
                LPCValue prop = d.AsMapping["prop"];
                string propDesc = PropM.GetPropDesc(prop);

                if (level >= propLevel)
                {
                    v.Add("[ffc75a]" + L.LineageM_1 + propDesc);
                }
                else
                {
                    v.Add("[8e8e8e]" + string.Format(L.LineageM_2, propLevel, propDesc));
                }
            }
            return v;
        }

        public static List<string> GetLearnLineageDesc(int lineageId)
        {
            List<string> v = new List<string>();
            // Uses the maximum level so every property is listed; all lines are gray and empty
            // descriptions are dropped.
            LPCValue desc = GetLineageProperty(lineageId, GetLineageMaxLevel(lineageId));
            foreach (LPCValue value in desc.AsArray.Values)
            {
                string propDesc = PropM.GetPropDesc(value.AsMapping["prop"]);
                if (propDesc != string.Empty)
                {
                    v.Add("[8e8e8e]" + L.LineageM_3 + propDesc);
                }
            }
            return v;
        }

        public static int GetLearnLineageMaxTimes(string rid)
        {
            Char c = Rid.FindObjectByRid(rid) as Char;
            if (c == null) return 0;
            return ScriptM.Formula<int>("CALC_LEARN_LINEAGE_MAX_TIMES", c);
        }

        public static int GetLineageRarity(int id)
        {
            IRow row = GameConfig_lineage.FindById(id);
            if (row == null) return 0;
            return row.Query<int>("rarity");
        }

        public static LPCValue GetLineageSkillPoint(int id)
        {
            IRow row = GameConfig_lineage.FindById(id);
            if (row == null) return null;
            // The skill_keypoint column is a serialized value and is returned as restored, or null
            // when the id has no row.
            return LPCRestoreString.RestoreFromString(row.Query<string>("skill_keypoint"));
        }
    }
}
