/*
 * Builds display text and rule checks for items from the item config tables. Names come from
 * PropertyM.BasicQuery and GetDescTable. GetItemName adds lineage, skill or extra-skill text for
 * three specific class ids, read from an item's info mapping. CheckApply tests a source and target
 * against an item's apply bitmask in a fixed order. GetUpgradeRule turns the upgrade_rule field
 * into a list of ints.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Logic.LPC;

namespace Logic
{
    public class ItemM
    {
        public static string GetStringItemType(int itemType)
        {
            // Looks the type up by the item_type column, and the row's desc column is the display
            // text.
            IRow row = GameConfig_item_type.instance.FindByKey("item_type", itemType);
            if (row == null)
            {
                // An unmatched type still yields readable text rather than null, so callers such
                // as GetDescTable can show it directly.
                return string.Format("Unknown item type: {0}", itemType);
            }
            return row.Query<string>("desc");
        }

        public static string GetItemName(int classId)
        {
            // Evaluates the query up to twice; a class with no name entry gives an empty string.
            return PropertyM.BasicQuery(classId, "name") != null ? PropertyM.BasicQuery(classId, "name").AsString : string.Empty;
        }

        public static string GetItemName(LPCMapping itemInfo)
        {
            // Without a class_id there is nothing to name, so an empty string is returned before
            // any other key is read.
            if (itemInfo["class_id"] == null) return string.Empty;
            string result = string.Empty;


            int classID = itemInfo["class_id"].AsInt;
            // Class 52600 with a non-zero lineage_id is named through L.ItemM_1, with the lineage
            // name, the base name and an empty third argument; a zero lineage_id keeps the plain
            // name.
            if (classID == 52600)
            {
                int lineageID = itemInfo["lineage_id"].AsInt;
                if (lineageID != 0)
                {
                    result = string.Format(L.ItemM_1, LineageM.GetLineageName(lineageID), GetItemName(classID), string.Empty);
                }
                else
                {
                    result = GetItemName(classID);
                }
            }
            else if (classID == 54507)
            {
                string desc = string.Empty;
                Dictionary<string, string> itemDesc = GetDescTable(classID);
                int skillLevel = -1;
                int skillID = -1;
                // skill_id and skill_level both start at -1, so a missing key leaves -1 and falls
                // back to the plain item name.
                if (itemInfo != null)
                {
                    if (itemInfo["skill_level"] != null)
                    {
                        skillLevel = itemInfo["skill_level"].AsInt;
                    }
                    if (itemInfo["skill_id"] != null)
                    {
                        skillID = itemInfo["skill_id"].AsInt;
                    }
                }
                if (skillID == -1 || skillLevel == -1)
                {
                    return GetItemName(classID);
                }
                Dbase skillInfo = SkillM.GetSkillInfo(skillID);
                string skillName = skillInfo.Query("name", string.Empty);
                // The skill level is used directly as an index into SkillM.skillLevelDesc.
                string skillLevelName = SkillM.skillLevelDesc[skillLevel];
                // The format takes the base name from the description table, then the skill name
                // and the level text.
                desc = string.Format(L.ItemM_2, itemDesc["name"], skillName, skillLevelName);
                result = string.Format("{0}", desc);
            }
            else if (classID == 54508)
            {
                int exSkillID = -1;
                if (itemInfo != null && itemInfo["ex_skill_id"] != null)
                {
                    exSkillID = itemInfo["ex_skill_id"].AsInt;
                }
                if (exSkillID == -1)
                {
                    return GetItemName(classID);
                }
                // An unset ex_skill_id or one with no row in the extra-skill table falls back to
                // the plain item name.
                IRow skillRow = GameConfig_ios_ex_skills.instance.FindByKey("id", exSkillID);
                if (skillRow == null)
                {
                    return GetItemName(classID);
                }
                string color = ColorLPC.GetNGUIColor(skillRow.Query<int>("color"));
                string skillName = skillRow.Query<string>("name");
                // The result is a color tag, then the extra skill's name, then the item's base
                // name, with no separator. For example, a skill row with color 3 and name "Fury"
                // gives the tag for color 3 + "Fury" + base name.
                result = string.Format("{0}{1}{2}", color, skillName, GetDescTable(classID)["name"]);
            }
            else
            {
                result = GetItemName(classID);
            }

            return result;
        }

        /// <summary>
        /// Returns false when the class has no integer apply value. Bit 1024 allows everything
        /// before any other check. Without bit 2 nothing is allowed. Bit 2048 then allows
        /// everything. After that each relation needs its own bit: 16 for self, 32 for a monster
        /// with a non-empty owner, 64 for an ally and 256 for a non-ally. For example, apply 66
        /// (2|64) passes for an ally other than the source and fails for an enemy.
        /// </summary>
        public static bool CheckApply(int classId, Property source, Property target)
        {
            LPCValue v = PropertyM.BasicQuery(classId, "apply");
            if (v == null || !v.IsInt) return false;

            int apply = v.AsInt;

            if ((apply & 1024) == 1024) return true;

            if ((apply & 2) != 2) return false;

            if ((apply & 2048) == 2048) return true;

            // The checks run in sequence, so a target must pass every relation that applies to it.
            // An owned monster that is also an ally needs both bits 32 and 64.
            if (source == target && (apply & 16) != 16) return false;

            if (target is Monster && target.Query<string>("owner") != string.Empty && (apply & 32) != 32) return false;

            if (CombatM.IsAlly(source, target) && (apply & 64) != 64) return false;

            if (!CombatM.IsAlly(source, target) && (apply & 256) != 256) return false;

            return true;
        }

        /// <summary>
        /// Returns a table with the keys name, item_type, color and apply_desc for the class's base
        /// data.
        /// </summary>
        public static Dictionary<string, string> GetDescTable(int class_id)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();

            Dbase item = PropertyM.QueryItemBase(class_id);

            string name = item.Query("name", string.Empty);
            result.Add("name", name);

            int itemType = item.Query("item_type", 0);
            string stringItemType = string.Empty;
            // A positive item_type wins; otherwise a positive equip_type is described through
            // EquipM; with neither, the type text stays empty.
            if (itemType > 0)
            {
                stringItemType = GetStringItemType(itemType);
            }
            else
            {
                int equipType = item.Query("equip_type", 0);
                if (equipType > 0)
                {
                    stringItemType = EquipM.GetStringEquipType(equipType);
                }
            }
            result.Add("item_type", stringItemType);

            int color = item.Query("color", 0);
            string stringColor = ColorLPC.GetColorString(color);
            result.Add("color", stringColor);

            string desc = item.Query("desc", string.Empty);
            // "<br/>" becomes the two characters backslash and n, not a real line break.
            result.Add("apply_desc", desc.Replace("<br/>", "\\n"));

            return result;
        }

        /// <summary>
        /// Returns null when the class has no upgrade_rule. A single int becomes a one-element
        /// list. Anything else is read as a comma-separated string, so "3,5,8" gives [3, 5, 8]. A
        /// part that is not a number makes Convert.ToInt32 throw.
        /// </summary>
        public static List<int> GetUpgradeRule(int classID)
        {
            Dbase item = PropertyM.QueryItemBase(classID);
            LPCValue v = item.Query("upgrade_rule");

            if (v == null) return null;

            List<int> result = new List<int>();
            if (v.IsInt)
            {
                result.Add(v.AsInt);
                return result;
            }
            string[] ruleStrs = GameUtil.Explode(v.AsString, ",");
            foreach (string i in ruleStrs)
            {
                result.Add(System.Convert.ToInt32(i));
            }
            return result;
        }

        public static List<int> GetUpgradeRule(Property ob)
        {
            // Uses the object's class_id, so this gives the same list as calling the int overload
            // directly.
            return GetUpgradeRule(ob.Query<int>("class_id"));
        }

    }
}
