/*
 * Answers questions about pets: skill slot layouts, equipment positions, the fighter formation,
 * evaluation eligibility, star strings and recommendation text. Most methods read a pet Property's
 * dbase and skill table, config rows looked up by class_id, or formulas run through
 * ScriptM.Formula. GetPetSkills builds the ordered, padded skill list that GetPetSkillPosInfo
 * turns into slot entries. GetFightPets feeds IsFighter, which ExisitEvaluateable combines with
 * Evaluateable. Methods that touch ME.user read the current player's baggage and dbase directly.
 */
using System;
using System.Collections.Generic;
using Logic.LPC;
using UnityEngine;

namespace Logic
{
    /// <summary>
    /// 生灵系统管理类。
    /// 每个生灵只能存在一只。
    /// </summary>
    public class PetM
    {
        /// <summary>
        /// Slot index of the first pet skill; GetPetSkillPosInfo numbers slots from here, so skill
        /// i sits at 18 + i.
        /// </summary>
        public static readonly int petStartPos = 18; // 生灵技能开始格子
        /// <summary>
        /// GetPetSkills pads its list up to this length.
        /// </summary>
        public static readonly int maxSkillCount = 10; // 生灵技能最大个数
        public static readonly int maxActiveSkillConnt = 5; // 主动技能最大个数
        public static readonly int maxPassiveSkillCount = 10; // 被动技能最大个数
        public static readonly int maxDailyGiftTimes = 5; // 赠礼每日最大次数
        public static readonly int maxPetEvaluateLv = 10; // 生灵评级最大等级
        /// <summary>
        /// 可显示的生灵系
        /// </summary>
        public static readonly Dictionary<string, int> petGroup = new Dictionary<string, int>()
            {
                {L.PetM_14, 255}, //夜月 -
                {L.PetM_16, 199}, //莉安娜 -
                {L.PetM_15, 254}, //心羽 - 
            };

        public static List<int> bulkathosClassID = new List<int>()
            {
                9316,
                9317,
                9318,
            };


        /// <summary>
        /// 取得生灵颜色对应的技能格数
        /// </summary>
        public static int GetPetSkillCount(int color)
        {
            // Maps a color code to a skill slot count: 193 gives 6, 194 gives 8, 195 gives 10, and
            // 196 to 198 fall through to default with every other value, giving 3.
            switch (color)
            {
                case 193:
                    return 6;
                case 194:
                    return 8;
                case 195:
                    return 10;
                case 196:
                case 197:
                case 198:

                default:
                    return 3;
            }
        }

        /// <summary>
        /// 取得生灵颜色对应的类型文字
        /// </summary>
        public static string GetPetTypeByColor(int color)
        {
            // Uses the same three color codes as GetPetSkillCount; any other value gets the fourth
            // text.
            switch (color)
            {
                case 193:
                    return L.PetM_1;
                case 194:
                    return L.PetM_2;
                case 195:
                    return L.PetM_3;
                default:
                    return L.PetM_4;
            }
        }

        /// <summary>
        /// 取得生灵技能
        /// </summary>
        public static Dictionary<int, Dictionary<string, string>> GetPetSkillPosInfo(Char pet)
        {
            Dictionary<int, Dictionary<string, string>> skillPosInfo = new Dictionary<int, Dictionary<string, string>>();
            // A null pet gives null here, whereas GetPetSkills gives an empty list.
            if (pet == null)
            {
                return null;
            }

            // The list comes back already ordered and padded to at least maxSkillCount, so the
            // dictionary holds one entry per slot.
            List<int> allSkill = GetPetSkills(pet);
            for (int i = 0; i < allSkill.Count; i++)
            {
                var skillInfo = new Dictionary<string, string>();
                int index = petStartPos + i;

                string arrow = string.Empty;

                string skillId = string.Empty;
                // Padding values map to slot text: -1 gives an empty skill_id, 0 gives "0", and a
                // real id gives its digits.
                if (allSkill[i] >= 0)
                {
                    skillId = allSkill[i].ToString();
                }

                skillInfo.Add("skill_id", skillId);
                // arrow is always empty here; the key is still filled so every entry has both
                // keys.
                skillInfo.Add("arrow", arrow);
                skillPosInfo.Add(index, skillInfo);
            }
            return skillPosInfo;
        }

        /// <summary>
        /// 取得生灵装备装备栏数
        /// </summary>
        public static List<int> GetPetEquip(int classId)
        {
            List<int> posList = new List<int>();

            // Positions come from equip_type, an LPC array string stored per class_id; without a
            // row the list is empty.
            IRow row = GameConfig_pet_equip_type.instance.FindByKey("class_id", classId);

            if (row != null)
            {
                LPCValue eqType = LPCRestoreString.RestoreFromString(row.Query<string>("equip_type"));
                if (eqType.IsArray)
                {
                    foreach (LPCValue value in eqType.AsArray.Values)
                    {
                        // Non-integer elements are skipped, so an array of 1, a string and 3 gives
                        // 1 and 3.
                        if (value.IsInt)
                        {
                            posList.Add(value.AsInt);
                        }
                    }
                }
            }
            return posList;
        }

        /// <summary>
        /// 取得生灵装备装备栏数
        /// </summary>
        public static List<int> GetPetEquip(Property pet)
        {
            int classId = pet.GetClassID();
            List<int> posList = new List<int>();
            IRow row = GameConfig_pet_equip_type.instance.FindByKey("class_id", classId);
            // The formula result limits how many positions are kept for this pet.
            int count = ScriptM.Formula<int>("CALC_PET_EQUIP_POS_NUM", new object[]{pet});
            if (row != null)
            {
                LPCValue eqType = LPCRestoreString.RestoreFromString(row.Query<string>("equip_type"));
                if (eqType.IsArray)
                {
                    foreach (LPCValue value in eqType.AsArray.Values)
                    {
                        if (value.IsInt)
                        {
                            posList.Add(value.AsInt);
                            // Stops once count positions are in: with count 2 and equip_type 1, 2,
                            // 3 the result is 1, 2. A count of 0 or less never matches after the
                            // first add, so all positions are kept.
                            if (posList.Count == count)
                                break;
                        }
                    }
                }
            }
            return posList;
        }

        /// <summary>
        /// 计算生灵升级素材花费
        /// </summary>
        public static int CalcUpgradeCost(Property pet, int upgradeType)
        {
            var level = pet.Query<int>("level");
            // Integer division raises the multiplier every 10 levels, with a floor of 1. Level 25
            // gives 1; level 35 gives 25 / 10 = 2, so the input is 500 * 2^1.5 + 410, about
            // 1824.2.
            var variable = Math.Max((level - 10) / 10, 1);
            // The result of GameUtil.Fxn is truncated to int by the cast.
            return (int)GameUtil.Fxn(new object[]
                                     { 500f * (float)Math.Pow(variable, 1.5) + 410f, 1f });
        }

        /// <summary>
        /// 取得生灵天赋技能
        /// </summary>
        public static int GetTalent(Property pet)
        {
            // The talent is stored as a skill id under stunt; GetPetSkills treats 0 as no talent.
            return pet.Query<int>("stunt");
        }

        /// <summary>
        /// Splits the pet's skills with SkillM.IsActiveSkill; GetPassiveSkill returns the
        /// complement, and a null pet gives an empty list.
        /// </summary>
        public static List<int> GetActiveSkill(Property pet)
        {
            List<int> activeSkill = new List<int>();
            if (pet == null)
            {
                return activeSkill;
            }
            foreach (var skill in pet.skill.GetAllSkills().Keys)
            {
                if (SkillM.IsActiveSkill(skill))
                {
                    activeSkill.Add(skill);
                }
            }
            return activeSkill;
        }

        public static List<int> GetPassiveSkill(Property pet)
        {
            List<int> passiveSkill = new List<int>();
            if (pet == null)
            {
                return passiveSkill;
            }
            foreach (var skill in pet.skill.GetAllSkills().Keys)
            {
                if (!SkillM.IsActiveSkill(skill))
                {
                    passiveSkill.Add(skill);
                }
            }
            return passiveSkill;
        }

        /// <summary>
        /// 取得生灵技能列表
        /// </summary>
        public static List<int> GetPetSkills(Property pet)
        {
            List<int> allSkill = new List<int>();
            if (pet == null)
            {
                return allSkill;
            }
            
            foreach (var skill in pet.skill.GetAllSkills().Keys)
            {
                allSkill.Add(skill);
            }
            // Order: special skills first, then active before passive, then ascending id within
            // each group.
            allSkill.Sort(
                (int x, int y) =>
                {
                    if (SkillM.IsSpecialSkill(x))
                    {
                        return -1;
                    }
                    if (SkillM.IsSpecialSkill(y))
                    {
                        return 1;
                    }

                    if (SkillM.IsActiveSkill(x) && !SkillM.IsActiveSkill(y))
                    {
                        return -1;
                    }
                    if (!SkillM.IsActiveSkill(x) && SkillM.IsActiveSkill(y))
                    {
                        return 1;
                    }

                    if (x > y)
                    {
                        return 1;
                    }
                    else if (x < y)
                    {
                        return -1;
                    }
                    else
                    {
                        return 0;
                    }
                }
            );
            // The talent is inserted after sorting, so it sits at index 0, ahead of even special
            // skills.
            int talent = pet.Query<int>("stunt");
            if (talent != 0)
            {
                allSkill.Insert(0, talent); // 天赋技能放在最前
            }

            // Color sets how many entries are padded with 0 before -1 is used.
            int count = GetPetSkillCount(pet.Query<int>("color"));

            // Example: color 194 allows 8. A pet with 3 skills and no talent gets five 0 entries
            // to reach 8, then two -1 entries to reach 10. A list already at 10 or more is left as
            // is.
            while (allSkill.Count < maxSkillCount)
            {
                if (allSkill.Count < count)
                {
                    allSkill.Add(0);
                }
                else
                {
                    allSkill.Add(-1);
                }
            }
            return allSkill;
        }

        /// <summary>
        /// 取得生灵升级技能列表
        /// </summary>
        public static int[] UpgradeSkills(Property pet1, Property pet2)
        {
            // Collects each distinct non-empty need_attrib among pet1's skills; only the keys and
            // their count matter below.
            var allNeedAttrib = new Dictionary<string, bool>();
            foreach (var skill in pet1.skill.GetAllSkills().Keys)
            {
                Dbase skillInfo = SkillM.GetSkillInfo(skill);

                string needAttrib = skillInfo.Query("need_attrib", string.Empty);

                if (needAttrib.Length == 0)
                {
                    continue;
                }

                if (allNeedAttrib.ContainsKey(needAttrib))
                {
                    continue;
                }

                allNeedAttrib[needAttrib] = true;
            }

            List<int> upgradeSkills = new List<int>();
            foreach (var skill in pet2.skill.GetAllSkills().Keys)
            {
                Dbase skillInfo = SkillM.GetSkillInfo(skill);
                // Skills of rank 9 from pet2 are never offered.
                if (skillInfo.Query("rank", 0) == 9)
                {
                    continue;
                }

                string needAttrib = skillInfo.Query("need_attrib", string.Empty);

                if (needAttrib.Length != 0)
                {
                    // The attribute filter applies only once pet1 has two or more distinct
                    // attributes. With pet1 on a and b, a pet2 skill needing c is dropped; with
                    // pet1 on a alone, it is kept.
                    if (allNeedAttrib.Count >= 2 && !allNeedAttrib.ContainsKey(needAttrib))
                    {
                        continue;
                    }
                }

                upgradeSkills.Add(skill);
            }

            List<int> newSkills = new List<int>();
            foreach (var skill in upgradeSkills)
            {
                // A skill is kept only when pet2's GetSkill value exceeds pet1's for the same id.
                if (pet1.GetSkill(skill) >= pet2.GetSkill(skill))
                {
                    continue;
                }
                newSkills.Add(skill);
            }
            return newSkills.ToArray();
        }

        /// <summary>
        /// 取得当前玩家拥有的生灵Rid
        /// </summary>
        public static List<string> GetPetsRid()
        {
            List<string> petList = new List<string>();
            // The pet page number comes from the POS_PET_GROUP alias, and each slot position is
            // built from the page and the index.
            int page = AliasM.GetInt("POS_PET_GROUP");

            int count = ME.user.baggage.GetPageSize(page);
            if (count == 0)
            {
                return petList;
            }
            for (int i = 0; i < count; i++)
            {
                var pos = GameUtil.MakePos(page, i);
                Property pet = ME.user.baggage.GetCarryByPos(pos);
                // Empty slots are skipped, so the list is compact and its indices do not match
                // slot positions.
                if (pet == null)
                {
                    continue;
                }
                petList.Add(pet.GetRid());
            }
            return petList;
        }

                /// <summary>
        /// 取得当前出战生灵
        /// </summary>
        public static List<string> GetFightPets()
        {
            List<string> pets = new List<string>();
            var fighters = ME.user.dbase.Query("formation");
            // No formation gives an empty list, not one padded to GetMaxFighters.
            if (fighters == null) return pets;

            foreach (LPCValue item in fighters.AsArray.Values)
            {
                // Entries whose object cannot be found become empty strings, so each index still
                // matches its formation slot.
                if (Rid.FindObjectByRid(item.AsString) != null)
                {
                    pets.Add(item.AsString);
                }
                else
                {
                    pets.Add(string.Empty);
                }
            }

            var maxFighters = GetMaxFighters();
            // Pads to 8 entries; a formation longer than that is not trimmed.
            while (pets.Count < maxFighters)
            {
                pets.Add(string.Empty);
            }

            return pets;
        }

        /// <summary>
        /// 是否出战生灵
        /// </summary>
        public static bool IsFighter(string rid)
        {
            // Rebuilds the fighter list on each call; an empty rid matches whenever any slot is
            // empty.
            return GetFightPets().Contains(rid);
        }

        /// <summary>
        /// 取得最大出战生灵数
        /// </summary>
        public static int GetMaxFighters()
        {
            return 8;
        }

        /// <summary>
        /// 计算生灵综合能力
        /// </summary>
        public static int CalcPetFightValue(Property pet)
        {
            // Sum of the base and growth formulas, both evaluated for the same pet.
            int value = ScriptM.Formula<int>("CALC_PET_FIGHT_VALUE", new object[] { pet })
                + ScriptM.Formula<int>("CALC_PET_GROWTH_FIGHT_VALUE", new object[] { pet });
            return value;
        }

        /// <summary>
        /// 计算当前生灵主动技能数
        /// </summary>
        public static int GetPetActivitySkillCount(Property pet)
        {
            int count = ScriptM.Formula<int>("CALC_PET_ACTIVITY_SKILL_COUNT", new object[] { pet });
            return count;
        }

        /// <summary>
        /// 计算当前生灵被动技能数
        /// </summary>
        public static int GetPetPassiveSkillCount(Property pet)
        {
            int count = ScriptM.Formula<int>("CALC_PET_PASSIVE_SKILL_COUNT", new object[] { pet });
            return count;
        }

        /// <summary>
        /// 通过生灵评级数，获得星星字符串
        /// </summary>
        public static string GetStarNum(int evaluateLv)
        {
            string starStr = string.Empty;
            // The string length equals the number of rows in the evaluation table, with evaluateLv
            // filled stars first. With 10 rows, level 3 gives 3 filled and 7 hollow; level 0 or
            // less gives all hollow.
            for (int index = 0; index < GameConfig_pet_evaluate.instance.Count; index++)
            {
                if (index < evaluateLv)
                {
                    starStr = starStr + '★';
                }
                else
                {
                    starStr = starStr + '☆';
                }
            }
            return starStr;
        }

        /// <summary>
        /// 通过生灵等级，获得星星字符串
        /// </summary>
        public static string GetRecommendStar(int recommendLv)
        {
            string starStr = string.Empty;
            // One filled star per level and no hollow ones; 0 or less gives an empty string.
            for (int index = 0; index < recommendLv; index++)
            {
                starStr = starStr + '★';
            }
            return starStr;
        }

        /// <summary>
        /// 获得生灵推荐等级
        /// </summary>
        public static int GetPetRecommend(int classID)
        {
            IRow petInfoRow = GameConfig_monster.instance.FindByKey("class_id", classID);
            if (petInfoRow != null)
            {
                return petInfoRow.Query<int>("recommend");
            }
            // 0 stands for a missing monster row, and GetRecommendDesc turns it into an empty
            // string.
            return 0;
        }


        /// <summary>
        /// 获得生灵推荐等级介绍文字
        /// </summary>
        public static string GetRecommendDesc(int classID)
        {
            int recommend = GetPetRecommend(classID);
            if (recommend > 0)
            {
                return string.Format(L.PetM_5, GetRecommendStar(recommend));
            }
            return string.Empty;
        }

        /// <summary>
        /// 是否拥有此生灵
        /// </summary>
        public static bool IsOwnPet(string petName)
        {
            // Two checks run. A name in petGroup matches if its number is in the player's
            // limit_pets array. Then every name, listed or not, is matched against pet names on
            // baggage page 2.
            if (PetM.petGroup.ContainsKey(petName))
            {
                int petNumber = PetM.petGroup[petName];
                LPCValue lpcValue = ME.user.Query("limit_pets");
                if (lpcValue != null && lpcValue.IsArray)
                {
                    foreach (LPCValue lpcValue1 in lpcValue.AsArray.Values)
                    {
                        if (lpcValue1.AsInt == petNumber) return true;
                    }
                }
            }
            // 客户端主角生灵检查
            foreach (Property pet in ME.user.baggage.GetPageCarry(2).Values)
            {
                if (pet.GetName() == petName)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 计算生灵评级
        /// </summary>
        public static bool Evaluateable(string rid)
        {
            // Evaluation needs a rid and a finished DevilInstitute moor; otherwise the pet is
            // never evaluable.
            if (string.IsNullOrEmpty(rid) || !InstanceM.isFinishMoor("DevilInstitute")) return false;
            Monster pet = Rid.FindObjectByRid(rid) as Monster;
            if (pet == null) return false;
            // Without evaluate_level the pet counts as level 0, so the next rank looked up is 1.
            int level = 0;
            if (pet != null && pet.Query("evaluate_level") != null)
            {
                level = pet.QueryAttrib("evaluate_level");
            }
            int cost = ScriptM.Formula<int>("CALC_PET_EVALUATION_COST", new object[] { level + 1 });
            // The player's oracle_friendly must cover the formula cost for level + 1.
            if (ME.user.QueryAttrib("oracle_friendly") < cost) return false;
            IRow rowEvaluate = GameConfig_pet_evaluate.instance.FindByKey("rank", level + 1);
            
            // If no table row exists for level + 1, the result is false.
            if (rowEvaluate != null)
            {
                int minMax = rowEvaluate.Query<int>("high_property");  //评级变化所需最小属性值中的最大值
                int minMin = rowEvaluate.Query<int>("low_property");  //评级变化所需最小属性值中的最小值
                int minStar = rowEvaluate.Query<int>("skill_score");    //评级变化所需技能评分

                List<string> attribs = new List<string>() { "str", "int", "dex", "vit" };
                int max = 0;
                // min starts at 200, so if all four values exceed 200, min stays 200.
                int min = 200;
                foreach (string attrib in attribs)
                {
                    // Each stat is the sum of two formulas; totals of 120, 80, 95 and 100 give max
                    // 120 and min 80.
                    int val = ScriptM.Formula<int>("CALC_PET_DIMENSIONS", new object[] { pet, attrib });
                    val += ScriptM.Formula<int>("CALC_PET_OTHER_DIMENSIONS", new object[] { pet, attrib });
                    if (val > max)
                        max = val;
                    if (val < min)
                        min = val;
                }
                int score = 0;
                LPCValue skills = pet.Query("skills");
                if (skills != null && skills.IsMapping)
                {
                    foreach (LPCValue skill in skills.AsMapping.Values)
                    {
                        // A skill entry counts either as a positive integer or as the level field
                        // of a mapping.
                        if(skill.AsInt > 0)
                        {
                            score += skill.AsInt;
                        }
                        else if (skill.IsMapping && skill.AsMapping["level"] != null)
                        {
                            score += skill.AsMapping["level"].AsInt;
                        }
                    }
                }
                // All three thresholds must be met: high_property ≤ max, low_property ≤ min, and
                // skill_score ≤ the summed score.
                if (minMax <= max && minMin <= min && minStar <= score)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 是否存在生灵可评级
        /// </summary>
        public static bool ExisitEvaluateable()
        {
            foreach (Property pet in ME.user.baggage.GetPageCarry(2).Values)
            {
                // Only pets on baggage page 2 that are in the formation are considered; the first
                // evaluable one ends the scan.
                if (PetM.IsFighter(pet.GetRid()) && PetM.Evaluateable(pet.GetRid())) return true;
            }
            return false;
        }

        /// <summary>
        /// 得到生灵推荐技能
        /// </summary>
        /// <param name="classID">生灵的class_id</param>
        /// <param name="learnedSkills">生灵已经学会的技能列表</param>
        public static string PetSkillRecommendDesc(int classID, List<string> learnedSkills)
        {
            IRow descRow = GameConfig_pet_skill_recommend_desc.instance.FindByKey("class_id", classID);
            if (descRow != null)
            {
                string desc = descRow.Query<string>("desc");
                if (!string.IsNullOrEmpty(desc))
                {
                    // These replacements run in a fixed order before learned skills are marked.
                    desc = desc.Replace(L.PetM_6, L.PetM_7); // 强化 变为 强
                    desc = desc.Replace(L.PetM_8, string.Format(L.PetM_9, "[8e8e8e]")); // 协助的颜色改为灰色
                    desc = desc.Replace(L.PetM_10, string.Format(L.PetM_11, "[8e8e8e]")); // 娴熟的颜色改为灰色
                    desc = desc.Replace(L.PetM_12, L.PetM_13); // 雄 胸
                    // A null or empty learnedSkills returns the description with only the
                    // replacements applied; empty skill names are skipped.
                    if (learnedSkills != null && learnedSkills.Count > 0)
                    {
                        foreach (var skill in learnedSkills)
                        {
                            if (!string.IsNullOrEmpty(skill))
                            {
                                if (desc.IndexOf(skill) > -1) desc = desc.Replace(skill, string.Format("[-]{0}", skill));
                                if (desc.IndexOf(skill) > -1) desc = desc.Replace(skill, string.Format("[-]{0}", skill));
                                if (desc.IndexOf(skill) > -1) desc = desc.Replace(skill, string.Format("[-]{0}", skill));
                                if (desc.IndexOf(skill) > -1) desc = desc.Replace(skill, string.Format("[-]{0}", skill));
                                if (desc.IndexOf(skill) > -1) desc = desc.Replace(skill, string.Format("[-]{0}", skill));
                            }
                        }
                    }

                    return desc;
                }
            }

            // A missing row or an empty desc both give an empty string.
            return string.Empty;
        }
    }
}
