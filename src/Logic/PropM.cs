/*
 * Looks up property rows in the prop config table, formats property descriptions, and selects
 * equipment properties by display group or remould group. It also rebuilds an object's bonuses:
 * RefreshAffect deletes the whole affect tree and then runs every registered hook. CalcAllProps
 * adds a source's property values under affect/type/propId, for use by those hooks.
 */
using System.Collections.Generic;
using Logic.LPC;

namespace Logic
{
    /// <summary>
    /// 属性：一条属性是数组 ({属性编号, 数值, ...})，说明和作用方式在 prop 配置表
    /// </summary>
    public static class PropM
    {
        public delegate void RefreshAffectHook(Property who);

        /// <summary>
        /// Hooks are keyed by name, so registering under an existing name replaces the earlier
        /// hook.
        /// </summary>
        static Dictionary<string, RefreshAffectHook> refreshHooks = new Dictionary<string, RefreshAffectHook>();

        public static IRow GetPropInfo(int propId)
        {
            return GameConfig_prop.instance == null ? null : GameConfig_prop.instance.FindByKey("prop_id", propId);
        }

        // 属性说明：desc_arg 是格式串，{0}起依次填属性的数值
        public static string GetPropDesc(LPCValue prop)
        {
            if (prop == null || !prop.IsArray || prop.AsArray.Count == 0)
                return string.Empty;
            IRow row = GetPropInfo(prop.AsArray[0].AsInt);
            if (row == null)
                return string.Empty;
            int script = row.Query<int>("desc_script");
            if (script > 0)
                return ScriptM.Invoke(script, prop) as string ?? string.Empty;
            object[] values = new object[prop.AsArray.Count - 1];
            for (int i = 1; i < prop.AsArray.Count; i++)
                values[i - 1] = prop.AsArray[i].IsInt ? (object)prop.AsArray[i].AsInt : prop.AsArray[i].IsFloat ? (object)prop.AsArray[i].AsFloat : prop.AsArray[i].AsString;
            // A missing desc_arg yields an empty format string and therefore an empty description.
            return string.Format(GameUtil.ConvertToCSFormat(row.Query<string>("desc_arg") ?? string.Empty), values);
        }

        // 神器技能属性
        public static bool IsGodSkillProp(LPCValue prop)
        {
            // prop must be a non-empty array here, because no null or type check is made before
            // index 0 is read.
            IRow row = GetPropInfo(prop.AsArray[0].AsInt);
            return row != null && row.Query<int>("prop_type") == 2;
        }

        static LPCMapping Props(LPCValue props)
        {
            LPCMapping m = new LPCMapping();
            m["props"] = props;
            return m;
        }

        // 装备属性里属于某个显示分组的那些
        public static LPCMapping GatherViewProps(LPCMapping dbase, string groupName)
        {
            IRow group = GameConfig_view_prop.instance == null ? null : GameConfig_view_prop.instance.FindByKey("group_name", groupName);
            LPCValue prop = dbase["prop"];
            if (group == null || prop == null || !prop.IsArray)
                return null;
            // parts holds a string that is restored to an LPC array of property ids.
            LPCValue parts = LPCRestoreString.RestoreFromString(group.Query<string>("parts"));
            LPCValue ret = LPCValueFactory.CreateArray();
            // Results follow the order of the equipment's prop list, and a property is added once
            // for each matching id in parts.
            foreach (LPCValue p in prop.AsArray.Values)
                foreach (LPCValue id in parts.AsArray.Values)
                    if (id.AsInt == p.AsArray[0].AsInt)
                        ret.AsArray.Add(p);
            // The selected properties are returned wrapped in a mapping under "props", the same
            // shape as GetRemouldProps returns.
            return Props(ret);
        }

        // 改造（附魔、镶嵌）得到的属性，在 remould/分组 下
        public static LPCMapping GetRemouldProps(LPCMapping dbase, string groupName)
        {
            // The slash path reads a nested entry, so groupName "x" reads dbase["remould"]["x"]. A
            // missing entry gives null instead of an empty wrapper.
            LPCValue v = new Dbase(dbase).Query("remould/" + groupName);
            return v == null ? null : Props(v);
        }

        // 强化增加的属性
        public static LPCValue GetRefineProps(LPCMapping dbase)
        {
            return dbase["refine_prop"];
        }

        public static void RegisterRefreshAffectHook(string name, RefreshAffectHook hook)
        {
            refreshHooks[name] = hook;
        }

        // 清掉属性带来的加成，再由各个来源重新计算
        public static void RefreshAffect(Property who)
        {
            // The old totals are dropped first so the hooks add onto zero and do not stack on the
            // previous refresh.
            who.Delete("affect");
            // The hooks are copied first, so a hook that registers another hook does not break
            // this loop.
            foreach (RefreshAffectHook hook in new List<RefreshAffectHook>(refreshHooks.Values))
                hook(who);
        }

        // 属性的数值加到 affect/来源/属性编号 下
        public static void CalcAllProps(Property who, Property source, LPCValue props, string type)
        {
            if (props == null || !props.IsArray)
                return;
            foreach (LPCValue p in props.AsArray.Values)
            {
                string path = "affect/" + type + "/" + p.AsArray[0].AsInt;
                // Values accumulate: entries {7, 5} and {7, 3} with type "equip" leave
                // affect/equip/7 at 8. A missing or non-int value adds 0.
                who.Set(path, who.Query<int>(path) + (p.AsArray.Count > 1 && p.AsArray[1].IsInt ? p.AsArray[1].AsInt : 0));
            }
        }
    }
}
