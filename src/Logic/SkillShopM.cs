/*
 * Reads the current player's skill shop and bookshelf state and builds the text shown for a shelf
 * floor. Skill book slots come from the player's flat "book_store" array. Costs and the number of
 * expandable layers come from ScriptM formulas, and layer state comes from "library_floor" and
 * "extend_library_bonus" on ME.user. GetSkillGroupDesc calls HasExpand to decide whether a floor
 * is drawn as enabled. Every method is static, and the class keeps no state beyond its constant
 * tables.
 */
using System;
using System.Collections.Generic;
using Logic.LPC;

namespace Logic
{
    public class SkillShopM
    {

        public const int EXPAND_SKILL_LEVEL = 3;
        public const int EACH_LAYER_SKILL_NUM = 4;
        public const int SKILL_BOOK_LAYER_NUM = 6;
        public const int INIT_CAN_SEE_LAYER = 5;
        /// <summary>
        /// One required level per layer: six entries, matching SKILL_BOOK_LAYER_NUM.
        /// </summary>
        public static int[] needLevel = new int[] { 60, 65, 70, 75, 80, 85 };
        /// <summary>
        /// levelEnDesc and skillBookColor both hold seven entries, so an index valid for one is
        /// valid for the other.
        /// </summary>
        public static string[] levelEnDesc = new string[]{"I","II","III","IV","V","VI","VII"};
        public static string[] skillBookColor = new string[] { "[46bfb8]", "[46bfb8]", "[46bfb8]", "[46bfb8]", "[ffc75a]", "[ffc75a]", "[ffc75a]" };

        public static System.Collections.Generic.List<IRow> GetSkillBookTypes()
        {
            System.Collections.Generic.List<IRow> ret = new System.Collections.Generic.List<IRow>();
            // Copies the table rows into a new list, so callers can change the list without
            // touching the config table.
            foreach(IRow skillBook in GameConfig_ios_skill_book_types.instance.Values)
            {
                ret.Add(skillBook);
            }

            return ret;
        }
        /// <summary>
        /// "book_store" is a flat array of pairs [id0, level0, id1, level1, ...]. Slot index 2, for
        /// example, reads elements 4 and 5 and needs at least six elements. A missing, short or
        /// non-int store gives 0.
        /// </summary>
        public static int GetSkillBookID(int index)
        {
            LPCValue book_store = ME.user.Query("book_store");

            if (book_store == null) return 0;
            if (!book_store.IsArray) return 0;
            if (book_store.AsArray.Count < (index + 1) * 2) return 0;
            if (!book_store.AsArray[index * 2].IsInt) return 0;

            return book_store.AsArray[index * 2].AsInt;
        }
        /// <summary>
        /// Uses the same pair layout as GetSkillBookID, with the level at position index * 2 + 1.
        /// </summary>
        public static int GetSkillBookLevel(int index)
        {
            LPCValue book_store = ME.user.Query("book_store");

            if (book_store == null) return 0;
            if (!book_store.IsArray) return 0;
            if (book_store.AsArray.Count < (index + 1) * 2) return 0;
            if (!book_store.AsArray[index * 2 + 1].IsInt) return 0;

            return book_store.AsArray[index * 2 + 1].AsInt;
        }
        public static int GetSkillBookMoneyCost()
        {
            return ScriptM.Formula<int>("CALC_SKILL_BOOK_GAMBLE_MONEY_COST");
        }
        public static int GetSkillBookGemCost()
        {
            return ScriptM.Formula<int>("CALC_SKILL_BOOK_GAMBLE_GEM_COST");
        }
        public static int GetSkillTypeId(int id)
        {
            // Returns the "sort" column of the skill book row, or 0 when the id has no row.
            IRow skillBaseInfo = GameConfig_ios_skill_books.FindById(id);
            if (skillBaseInfo == null) return 0;

            return skillBaseInfo.Query<int>("sort");
        }
        public static string GetSkillGroupDesc(IRow data)
        {
            string desc = string.Empty;

            if (data == null) return desc;

            bool isEnable = true;
            int layer = data.Query<int>("floor");
            string strLevelDesc = string.Empty;

            // Floors 0 and 1 are always enabled. For floor 3, HasExpand(1) needs library_floor of
            // at least 2, so floor n needs library_floor of at least n - 1.
            if (layer >= 2)
            {
                
                isEnable = HasExpand(layer - 2);
                
                strLevelDesc = string.Format(L.SkillShopM_1, SkillBookExpand.SkillM_LAYER_NUM[layer - 2]);
            }
            else
            {
                // Lower floors take their label from the first four characters of the row's name.
                strLevelDesc = data.Query<string>("name").Substring(0, 4);
            }

            // The first tag is used when the floor is enabled and the second when it is not. A
            // disabled floor also gets the L.SkillShopM_2 suffix.
            desc += string.Format("{0}{1}{2}", isEnable ? "[ffc75a]" : "[8e8e8e]", strLevelDesc, isEnable ? string.Empty : L.SkillShopM_2);

            
            desc += string.Format(L.SkillShopM_3, "[d9d9d9]");

            desc += string.Format(L.SkillShopM_4, data.Query<string>("desc"), isEnable ? "[ffc75a]" : "[8e8e8e]");

            return desc;
        }


        /// <summary>
        /// 可拓展的书架层
        /// </summary>
        public static bool CanExpand(int index)
        {
            // The formula maps player level to a count of layers that can be expanded. index is
            // 0-based, so a count of 3 allows indexes 0 to 2 and rejects index 3. A count of 0
            // allows none.
            int floor = ScriptM.Formula<int>("CALC_SCALABLE_LAYERS", (int)ME.user.QueryAttrib("level"));

            if (floor != 0 && floor >= (index + 1))
                return true;

            return false;
        }
        /// <summary>
        /// 已拓展的书架层
        /// </summary>
        public static bool HasExpand(int index)
        {
            // Uses the same 0-based index rule as CanExpand, but compares against the layers
            // already expanded.
            int libraryFloor = ME.user.QueryAttrib("library_floor");

            if (libraryFloor != 0 && libraryFloor >= (index + 1))
                return true;
            
            return false;
        }
        /// <summary>
        /// 是否领取过拓展书架层的奖励
        /// </summary>
        public static bool HasGetLayerBonus(int index)
        {
            // The bonus array lists 1-based floor numbers already rewarded. Entries that are not
            // ints are skipped, and a missing or non-array value means no bonus was taken.
            LPCValue bonus = ME.user.Query("extend_library_bonus");

            if (bonus != null && bonus.IsArray)
            {
                for (int i = 0; i < bonus.AsArray.Count; i++)
                {
                    if (bonus.AsArray[i].IsInt)
                    {
                        int floor = bonus.AsArray[i].AsInt;
                        if (floor == (index + 1))
                            return true;
                    }
                }
            }
            return false;
        }
    }
}
