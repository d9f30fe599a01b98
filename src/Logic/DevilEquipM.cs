/*
 * Reads the devil-equipment config tables to describe an equipment's parts and resonance. Equip
 * finds a devil_equip row by class_id, and GetDevilPartInfo finds a part row by sub_id. Both
 * return null when the table instance is absent, and callers turn that into 0 or an empty result.
 * The text comes from PropDesc, which computes a property value for a level with the row's formula
 * and asks PropM to format it.
 */
using System.Collections.Generic;
using Logic.LPC;

namespace Logic
{
    /// <summary>
    /// 魔装：devil_equip 表一件魔装的主部件（main）和副部件（sub 数组）、共鸣公式；
    /// devil_equip_sub 表一个部件的属性编号和按等级算数值的公式
    /// </summary>
    public static class DevilEquipM
    {
        static IRow Equip(int classId)
        {
            return GameConfig_devil_equip.instance == null ? null : GameConfig_devil_equip.instance.FindByKey("class_id", classId);
        }

        public static int GetDevilEquipMain(int classId)
        {
            IRow row = Equip(classId);
            return row == null ? 0 : row.Query<int>("main");
        }

        public static LPCValue GetEquipDevilPart(int classId)
        {
            IRow row = Equip(classId);
            // sub is stored as a string and restored into an LPC value. A missing row or an empty
            // string gives an empty array.
            return row == null || string.IsNullOrEmpty(row.Query<string>("sub")) ? LPCValueFactory.CreateArray() : LPCRestoreString.RestoreFromString(row.Query<string>("sub"));
        }

        // 副部件的个数（DevilEquip 按它用 equip6/7/8）
        public static int GetDevilEquipPartNum(int classId)
        {
            return Equip(classId) == null ? 0 : GetEquipDevilPart(classId).AsArray.Count;
        }

        public static IRow GetDevilPartInfo(int subId)
        {
            return GameConfig_devil_equip_sub.instance == null ? null : GameConfig_devil_equip_sub.instance.FindByKey("sub_id", subId);
        }

        static string PropDesc(int propId, string formula, int level)
        {
            // Builds the two-element array [property id, value] that PropM.GetPropDesc takes. With
            // no formula the value is the level itself, so level 3 gives value 3.
            LPCValue prop = LPCValueFactory.CreateArray();
            prop.AsArray.Add(LPCValueFactory.Create(propId));
            prop.AsArray.Add(LPCValueFactory.Create(string.IsNullOrEmpty(formula) ? level : ScriptM.Formula<int>(formula, level)));
            return PropM.GetPropDesc(prop);
        }

        // 部件名、当前等级的属性、满级的属性
        public static List<string> GetDevilPartDesc(int subId, int level, int maxLevel)
        {
            // An unknown part gives an empty list. The first line shows the name and progress, so
            // level 2 of 5 reads "<name> 2/5".
            List<string> ret = new List<string>();
            IRow row = GetDevilPartInfo(subId);
            if (row == null)
                return ret;
            ret.Add(row.Query<string>("name") + " " + level + "/" + maxLevel);
            // Level 0 skips the current-value line, and a maxed part skips the max-level line. The
            // result therefore has one to three lines.
            if (level > 0)
                ret.Add(PropDesc(row.Query<int>("prop"), row.Query<string>("formula"), level));
            if (level < maxLevel)
                ret.Add(PropDesc(row.Query<int>("prop"), row.Query<string>("formula"), maxLevel));
            return ret;
        }

        // 所有部件都到了同一等级时的共鸣属性
        public static List<string> GetDevilResonanceDesc(string rid, int maxLevel)
        {
            List<string> ret = new List<string>();
            // The object is found by rid. It must have a devil_equip row and a devil_sub array of
            // part levels, or the result is empty.
            Property ob = Rid.FindObjectByRid(rid);
            IRow row = ob == null ? null : Equip(ob.GetClassID());
            LPCValue sub = ob == null ? null : ob.Query("devil_sub");
            if (row == null || sub == null || !sub.IsArray)
                return ret;
            // The resonance level is the lowest part level, capped at maxLevel. For example, parts
            // at 3, 5 and 4 with max 10 give 3. An empty devil_sub leaves the level at maxLevel.
            // No line is added when the level is 0 or below.
            int level = maxLevel;
            foreach (LPCValue v in sub.AsArray.Values)
                level = System.Math.Min(level, v.AsInt);
            if (level > 0)
                ret.Add(PropDesc(row.Query<int>("resonance"), row.Query<string>("resonance_formula"), level));
            return ret;
        }
    }
}
