/*
 * Computes an object's effective attribute as its own value plus the bonuses stored per source
 * under affect. Also looks up a monster's name and style in the monster base data by class id.
 */
namespace Logic
{
    /// <summary>
    /// 属性值和怪物的基础属性
    /// </summary>
    public static class AttribM
    {
        // 自身的值加上装备等带来的加成（affect/来源/属性）
        public static int GetAttribValue(Property ob, string attrib)
        {
            int v = ob.QueryAttrib(attrib);
            LPCValueAffects(ob, attrib, ref v);
            return v;
        }

        /// <summary>
        /// affect maps each source to a mapping of attribute to bonus. Non-mapping sources and
        /// non-integer bonuses are skipped. For example, base 10 with sources {atk:3} and {atk:2}
        /// gives 15.
        /// </summary>
        static void LPCValueAffects(Property ob, string attrib, ref int v)
        {
            LPC.LPCValue affect = ob.Query("affect");
            if (affect == null || !affect.IsMapping)
                return;
            foreach (LPC.LPCValue source in affect.AsMapping.Values)
                if (source.IsMapping && source.AsMapping[attrib] != null && source.AsMapping[attrib].IsInt)
                    v += source.AsMapping[attrib].AsInt;
        }

        public static string GetMonsterName(int classId)
        {
            // Falls back to an empty string, or to 0 for style, when the base entry lacks the
            // field.
            return PropertyM.QueryMonsterBase(classId).Query("name", string.Empty);
        }

        public static int GetMonsterStyle(int classId)
        {
            return PropertyM.QueryMonsterBase(classId).Query("style", 0);
        }
    }
}
