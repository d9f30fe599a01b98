/*
 * Answers skill questions for the UI from the skill, skill_desc, item and ios_ex_skills config
 * tables. Descriptions, costs and required levels come from scripts and formulas. Most lookups go
 * through GetSkillInfo, which wraps the skill row as a Dbase, and each field is read with a
 * default value. Levels are clamped into the level name and color tables. The ex-skill region
 * reads its own table by id and the pet's ex_skills mapping.
 */
using System;
using System.Collections.Generic;
using Logic.LPC;

namespace Logic
{
    /// <summary>
    /// 技能：skill、skill_desc 配置表；宠物的附加技能在 ios_ex_skills 表
    /// </summary>
    public static class SkillM
    {
        // 技能等级的叫法，下标就是等级
        public static string[] skillLevelDesc = { string.Empty, "E", "D", "C", "B", "A", "S" };

        /// <summary>
        /// These are bracketed hex color tags, indexed by the same levels as skillLevelDesc. Levels
        /// 0 and 1 are both white.
        /// </summary>
        static readonly string[] levelColor = { "[ffffff]", "[ffffff]", "[4fe34f]", "[3d9cff]", "[c04dff]", "[ff9c00]", "[ff3c3c]" };

        // 技能类型 → 技能编号
        public static Dictionary<string, int> findIdByType
        {
            // The whole skill table is scanned again on every read. When two rows share a
            // type_desc the later row wins, and a missing table gives an empty dictionary.
            get
            {
                Dictionary<string, int> ret = new Dictionary<string, int>();
                if (GameConfig_skill.instance != null)
                    foreach (IRow row in GameConfig_skill.instance.Values)
                        ret[row.Query<string>("type_desc")] = row.Query<int>("skill_id");
                return ret;
            }
        }

        public static Dbase GetSkillInfo(int skillId)
        {
            return PropertyM.ToDbase(GameConfig_skill.instance, GameConfig_skill.FindById(skillId));
        }

        public static string GetSkillName(int skillId) { return GetSkillInfo(skillId).Query("name", string.Empty); }

        public static int GetSkillRank(int skillId) { return GetSkillInfo(skillId).Query("rank", 0); }

        public static string GetSkillType(int skillId) { return GetSkillInfo(skillId).Query("type_desc", string.Empty); }

        public static string GetSkillColor(int level)
        {
            // Out-of-range levels are clamped, so level 10 uses index 6 and -1 uses index 0.
            return levelColor[Math.Max(0, Math.Min(level, levelColor.Length - 1))];
        }

        // 主动技能有冷却
        public static bool IsActiveSkill(int skillId) { return GetSkillInfo(skillId).Query("cooldown", 0) > 0; }

        // 战斗中可以发动的技能：对象学会的主动技能（与 PetM.GetActiveSkill 同）
        public static List<int> GetActivateSkills(Property ob) { return PetM.GetActiveSkill(ob); }

        // 特殊技能：不能升级的技能
        public static bool IsSpecialSkill(int skillId) { return GetSkillInfo(skillId).Query("skill_upper", 0) == 0; }

        public static bool IsSkillEnable(int skillId)
        {
            // All three must hold: the skill row exists, a user is present, and the user's level
            // reaches the level required for skill level 1.
            return GameConfig_skill.FindById(skillId) != null && ME.user != null && ME.user.Query<int>("level") >= GetRequireLevel(skillId, 1);
        }

        public static int GetRequireLevel(int skillId, int level)
        {
            // The required user level comes from the named formula, which takes the skill level
            // and the skill's rank.
            return ScriptM.Formula<int>("CALC_USER_LEVEL_BY_SKILL", level, GetSkillRank(skillId));
        }

        public static int GetSkillMaxLevel(int skillId) { return GetSkillInfo(skillId).Query("skill_upper", 0); }

        /// <summary>
        /// This is 6, the highest index in skillLevelDesc, which is "S".
        /// </summary>
        public static int GetPetSkillMaxLevel() { return skillLevelDesc.Length - 1; }

        // 升到某级用的道具、提炼技能的道具：基础数据里带 oper_skill_upgrade / oper_skill_extract 的道具
        static int FindOperItem(string oper, int level)
        {
            if (GameConfig_item.instance != null)
                foreach (IRow row in GameConfig_item.instance.Values)
                {
                    // Each item's base data is looked up by class_id and checked for the operation
                    // key.
                    LPCValue v = PropertyM.QueryItemBase(row.Query<int>("class_id")).Query(oper);
                    // A level of -1 accepts any value. The first matching item in table order
                    // wins, and 0 means no item was found.
                    if (v != null && (level < 0 || v.AsInt == level))
                        return row.Query<int>("class_id");
                }
            return 0;
        }

        public static int GetUpgradeSkillItem(int level) { return FindOperItem("oper_skill_upgrade", level); }

        public static int GetRefineSkillItem() { return FindOperItem("oper_skill_extract", -1); }

        public static string GetUpdateSkillItemName(int level) { return ItemM.GetItemName(GetUpgradeSkillItem(level)); }

        /// <summary>
        /// The numeric icon id is returned as text, and "0" when it is missing.
        /// </summary>
        public static string GetSkillBookIcon(int skillId) { return GetSkillInfo(skillId).Query("icon", 0).ToString(); }

        public static string GetAttribDesc(int skillId)
        {
            LPCValue attrib = GetSkillInfo(skillId).Query("attrib");
            if (attrib == null || !attrib.IsArray)
                return string.Empty;
            List<string> names = new List<string>();
            foreach (LPCValue a in attrib.AsArray.Values)
                names.Add(a.AsString);
            // Attribute names are joined with slashes, so ({"fire", "wind"}) becomes "fire/wind".
            return string.Join("/", names.ToArray());
        }

        public static Dictionary<int, int> GetBasicSkillTable(int skillId)
        {
            Dictionary<int, int> ret = new Dictionary<int, int>();
            LPCValue v = GetSkillInfo(skillId).Query("basic_skills");
            if (v != null && v.IsMapping)
                foreach (object k in v.AsMapping.Keys)
                    ret[Convert.ToInt32(k)] = v.AsMapping[k].AsInt;
            return ret;
        }

        // 技能说明：skill_desc 表的说明脚本，没有脚本时用固定说明
        public static List<string> GetSkillDesc(Char ob, int skillId, int level, int showLevel, bool onlyName)
        {
            List<string> ret = new List<string>();
            Dbase info = GetSkillInfo(skillId);
            // The first line is the color tag, the name and the level letter for showLevel.
            // showLevel may differ from the level used for the effect text.
            ret.Add(GetSkillColor(showLevel) + info.Query("name", string.Empty) + " " + skillLevelDesc[Math.Max(0, Math.Min(showLevel, skillLevelDesc.Length - 1))]);
            if (onlyName)
                return ret;
            Dbase desc = PropertyM.ToDbase(GameConfig_skill_desc.instance, GameConfig_skill_desc.instance == null ? null : GameConfig_skill_desc.instance.FindByKey("skill_id", skillId));
            int script = desc.Query("script_desc", 0);
            // The second line is the script's result, or null if the script returns something
            // other than a string. Without a script it is fixed_desc.
            ret.Add(script > 0 ? ScriptM.Invoke(script, ob, skillId, level, info, desc) as string : desc.Query("fixed_desc", string.Empty));
            return ret;
        }

        public static List<string> GetSkillDesc(Char ob, int skillId)
        {
            int level = ob.GetSkill(skillId);
            // The skill's current learned level is used both for display and for the effect.
            return GetSkillDesc(ob, skillId, level, level, false);
        }

        public static string GetSkillEffectDesc(Char ob, int skillId, int level)
        {
            List<string> desc = GetSkillDesc(ob, skillId, level, level, false);
            // With onlyName false the list has two entries, and the last one is the effect text.
            return desc[desc.Count - 1];
        }

        public static List<string> GetLineageSkillDesc(Char ob, int star, int skillId)
        {
            // star is passed as the skill level, and a skillId of 0 or less gives an empty list.
            return skillId <= 0 ? new List<string>() : GetSkillDesc(ob, skillId, star, star, false);
        }

        public static string[] GetPropDescList(Char ob, int skillId)
        {
            List<string> ret = new List<string>();
            LPCValue props = GetSkillInfo(skillId).Query("prop");
            if (props != null && props.IsArray)
                foreach (LPCValue p in props.AsArray.Values)
                    ret.Add(PropM.GetPropDesc(p));
            return ret.ToArray();
        }

        #region 附加技能
        static IRow ExSkill(int id)
        {
            // Returns null when the table is not loaded or the id is unknown. The getters below
            // turn that into 0, an empty string, an empty list or white.
            return GameConfig_ios_ex_skills.instance == null ? null : GameConfig_ios_ex_skills.instance.FindByKey("id", id);
        }

        public static int GetExSkillIcon(int id) { IRow row = ExSkill(id); return row == null ? 0 : row.Query<int>("icon"); }

        public static string GetExSkillName(int id) { IRow row = ExSkill(id); return row == null ? string.Empty : row.Query<string>("name"); }

        public static string GetExSkillColor(int id) { IRow row = ExSkill(id); return ColorLPC.GetNGUIColor(row == null ? ColorLPC.NC_WHITE : row.Query<int>("color")); }

        public static List<int> GetExSkillConflictID(int id)
        {
            List<int> ret = new List<int>();
            IRow row = ExSkill(id);
            // conflict is a string that is restored to an LPC array of conflicting ex-skill ids.
            string conflict = row == null ? string.Empty : row.Query<string>("conflict");
            if (!string.IsNullOrEmpty(conflict))
                foreach (LPCValue v in LPCRestoreString.RestoreFromString(conflict).AsArray.Values)
                    ret.Add(v.AsInt);
            return ret;
        }

        // 升级花费：upgrade_request 是按等级算花费的公式
        public static int GetSkillExCost(int id, int level)
        {
            IRow row = ExSkill(id);
            // upgrade_request names a formula evaluated with the level. A negative level or an
            // unknown id costs 0.
            return row == null || level < 0 ? 0 : ScriptM.Formula<int>(row.Query<string>("upgrade_request"), level);
        }

        /// <summary>
        /// Returns the cost at level 0.
        /// </summary>
        public static int GetExSkillUpgradeCost(int id) { return GetSkillExCost(id, 0); }

        public static int GetExSkillLearnPoint(int id) { IRow row = ExSkill(id); return row == null ? 0 : row.Query<int>("upgrade_time"); }

        public static List<int> GetPetExSkillID(Property pet)
        {
            List<int> ret = new List<int>();
            LPCValue v = pet.Query("ex_skills");
            if (v != null && v.IsMapping)
                foreach (var k in v.AsMapping.Keys)
                    ret.Add(Convert.ToInt32(k));
            return ret;
        }
        #endregion
    }
}
