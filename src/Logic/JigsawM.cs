/*
 * Tracks jigsaw suit progress for the current user and reads suit settings from the jigsaw config
 * table. Chip ownership lives in one shared static BitArray. SetJigsawChipData loads it whole from
 * a byte buffer, UpdateJigsawChipData sets ranges in it, and GetJigsawChipDataByID cuts out each
 * suit's slice starting at the row's bit offset. GetUserSuitData unpacks per-suit counters (own,
 * daily flags, failure count) from the user's jigsaw_suit buffer. The own count then feeds chip
 * totals, progress, descriptions and equipment rewards. Cross-war suits are chained through
 * condition lists of prerequisite suit ids.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Logic.LPC;

namespace Logic
{
    public class JigsawM
    {
        /// <summary>
        /// Suit id groups for EnableSpringLastJigsaw and EnableAnnualLastJigsaw, where the last id
        /// in each array is the suit being unlocked.
        /// </summary>
        public static int[] springSuitID = new int[] { 43, 44, 45, 46 };
        public static int[] annualSuitID = new int[] { 63, 64, 65, 66 };

        /// <summary>
        /// Global chip ownership bits for all suits; each suit reads its own slice starting at its
        /// config "bit" offset.
        /// </summary>
        private static BitArray chipData;

        public static void SetJigsawChipData(LPCValue v)
        {
            // Anything other than a buffer resets the data to an empty array, so later reads see
            // every chip as not owned.
            if (v == null || !v.IsBuffer)
            {
                chipData = new BitArray(0);
                return;
            }
            chipData = new BitArray(v.AsBuffer.Length * 8);
            for (int i = 0; i < v.AsBuffer.Length; i++)
            {
                byte value = v.AsBuffer[i];
                for (int j = 0; j < 8; j++)
                {
                    // Bits are read most significant first. For example, byte 160 (10100000) at
                    // index 0 sets positions 0 and 2.
                    chipData.Set(i * 8 + j, ((value >> (7 - j)) & 1) == 1);
                }
            }
        }

        public static BitArray GetJigsawChipData()
        {
            return chipData;
        }

        /// <summary>
        /// Sets len bits starting at sub_id, all to true when digical is 1 and to false otherwise.
        /// The array first grows to sub_id + len if it is shorter, copying the old bits. For
        /// example, sub_id 10 and len 3 on a 12-bit array grow it to 13 bits and set bits 10 to 12.
        /// </summary>
        public static void UpdateJigsawChipData(LPCValue v)
        {
            if (chipData == null)
            {
                chipData = new BitArray(0);
            }

            int sub_id = v.AsMapping["sub_id"].AsInt;
            int len = v.AsMapping["len"].AsInt;
            int digical = v.AsMapping["digical"].AsInt;

            if (chipData.Count < sub_id + len)
            {
                BitArray newData = new BitArray(sub_id + len);
                for (int i = 0; i < chipData.Count; i++)
                {
                    newData[i] = chipData[i];
                }
                chipData = newData;
            }

            for (int i = 0; i < len; i++)
            {
                chipData.Set(sub_id + i, digical == 1);
            }
        }

        public static string GetJigsawRewardIcon(int suitID)
        {
            IRow row = GetJigsawSuitRow(suitID);
            if (row == null) return string.Empty;
            return row.Query<string>("icon");
        }

        /// <summary>
        /// Returns null when the suit has no row. Otherwise it returns a chipNum-long array where
        /// bit i mirrors global bit (offset + i). Positions past the end of the global data stay
        /// false.
        /// </summary>
        public static BitArray GetJigsawChipDataByID(int suitID)
        {
            IRow row = GetJigsawSuitRow(suitID);

            if (row == null) return null;

            int bit = row.Query<int>("bit");

            int chipNum = GetJigsawChipNum(suitID);

            BitArray result = new BitArray(chipNum);

            // When the global data does not reach the suit's offset, the all-false array is
            // returned as is.
            if (chipData == null || chipData.Length < bit) return result;

            for (int i = 0; i < chipNum; i++)
            {
                if (chipData.Length > bit + i)
                {
                    result[i] = chipData[bit + i];
                }
                else
                {
                    result[i] = false;
                }
            }
            return result;
        }

        public static string GetJigsawName(int suitID)
        {
            IRow row = GetJigsawSuitRow(suitID);
            if (row == null) return string.Empty;
            return row.Query<string>("name");
        }

        /// <summary>
        /// chip_num is stored as a serialized array. One element is a fixed count. With several
        /// elements, the user's own count picks the entry, clamped to the last one. For example,
        /// [9, 12, 16] gives 12 for own 1 and 16 for own 5.
        /// </summary>
        public static int GetJigsawChipNum(int suitID)
        {
            IRow row = GetJigsawSuitRow(suitID);
            if (row == null) return 0;

            LPCValue chip_num = LPCRestoreString.RestoreFromString(row.Query<string>("chip_num"));
            if (chip_num == null || !chip_num.IsArray) return 0;

            if (chip_num.AsArray.Count == 1) return chip_num.AsArray[0].AsInt;

            LPCMapping suitData = GetUserSuitData(suitID);

            if (suitData["own"].AsInt >= chip_num.AsArray.Count)
            {
                return chip_num.AsArray[chip_num.AsArray.Count - 1].AsInt;
            }

            return chip_num.AsArray[suitData["own"].AsInt].AsInt;

        }

        public static IRow GetJigsawSuitRow(int suitID)
        {
            return GameConfig_jigsaw.instance.FindByKey("suit", suitID);
        }

        public static IRow GetJigsawSuitRow(string suitName)
        {
            return GameConfig_jigsaw.FindBySuitName(suitName);
        }

        public static int GetJigsawSuitColor(int suitID)
        {
            IRow row = GameConfig_jigsaw.instance.FindByKey("suit", suitID);
            if (row == null) return 0;
            return row.Query<int>("color");
        }

        public static bool IsNational(int suitID)
        {
            IRow row = GameConfig_jigsaw.instance.FindByKey("suit", suitID);
            if (row == null) return false;
            return row.Query<string>("cost_attrib") == "national_chip";
        }

        public static bool IsChristmas(int suitID)
        {
            IRow row = GameConfig_jigsaw.instance.FindByKey("suit", suitID);
            if (row == null) return false;
            return row.Query<string>("cost_attrib") == "christmas_chip";
        }

        public static bool IsSpring(int suitID)
        {
            IRow row = GameConfig_jigsaw.instance.FindByKey("suit", suitID);
            if (row == null) return false;
            return row.Query<string>("cost_attrib") == "spring_chip";
        }

        public static bool IsFestival(int suitID)
        {
            IRow row = GameConfig_jigsaw.instance.FindByKey("suit", suitID);
            if (row == null) return false;
            return row.Query<string>("cost_attrib") == "ac_ins_chip";
        }

        public static bool IsCrossWar(int suitID)
        {
            IRow row = GameConfig_jigsaw.instance.FindByKey("suit", suitID);
            if (row == null) return false;
            return row.Query<string>("active_type") == "cross_war";
        }

        /// <summary>
        /// A suit whose own count equals its limit reports full progress without reading chip bits.
        /// Otherwise it counts set bits in the suit's slice, so 4 owned chips out of 9 gives "4/9".
        /// </summary>
        public static string GetJigsawProgress(int suitID)
        {
            int chip_num = GetJigsawChipNum(suitID);
            LPCMapping suitData = GetUserSuitData(suitID);
            if (suitData["own"].AsInt == GetJigsawLimit(suitID)) return string.Format("{0}/{0}", chip_num);

            List<int> own_chip_list = new List<int>();
            BitArray bitValue = GetJigsawChipDataByID(suitID);
            for (int i = 0; i < chip_num; i++)
            {
                if (bitValue.Get(i))
                {
                    own_chip_list.Add(i);
                }
            }
            return string.Format("{0}/{1}", own_chip_list == null ? 0 : own_chip_list.Count, chip_num);
        }
        /// <summary>
        /// Same counting as GetJigsawProgress, but as a fraction. It returns exactly 1f when own
        /// equals the limit, which is the value EnableSpringLastJigsaw and EnableAnnualLastJigsaw
        /// test for.
        /// </summary>
        public static float GetJigsawProgressPercent(int suitID)
        {
            float chip_num = GetJigsawChipNum(suitID)*1f;
            LPCMapping suitData = GetUserSuitData(suitID);
            if (suitData["own"].AsInt == GetJigsawLimit(suitID)) return 1f;

            List<int> own_chip_list = new List<int>();
            BitArray bitValue = GetJigsawChipDataByID(suitID);
            for (int i = 0; i < chip_num; i++)
            {
                if (bitValue.Get(i))
                {
                    own_chip_list.Add(i);
                }
            }
            float count = own_chip_list == null ? 0 : own_chip_list.Count;
            float percent = count / chip_num;
            return percent;
        }

        public static string GetJigsawSuitDesc(int suitID)
        {
            IRow row = GetJigsawSuitRow(suitID);

            if (row == null) return string.Empty;

            LPCMapping data = GetUserSuitData(suitID);

            string str = row.Query<string>("desc_script");

            if (string.IsNullOrEmpty(str)) return string.Empty;

            // The description script is evaluated with the user's own count for this suit.
            return ScriptM.Formula<string>(str, data["own"].AsInt);
        }

        public static string GetJigsawSuitDesc(string suitName)
        {
            IRow row = GetJigsawSuitRow(suitName);

            if (row == null) return string.Empty;

            // The suit id comes from the row matched by name, so user data is looked up the same
            // way as in the id overload.
            int suitID = row.Query<int>("suit");
            LPCMapping data = GetUserSuitData(suitID);

            string str = row.Query<string>("desc_script");

            if (string.IsNullOrEmpty(str)) return string.Empty;

            return ScriptM.Formula<string>(str, data["own"].AsInt);
        }

        /// <summary>
        /// Each suit takes 3 bytes in the jigsaw_suit buffer, with suit ids starting at 1. The
        /// first byte packs own (high 4 bits), daily_gem (bit 3) and daily_money (low 3 bits). The
        /// next two bytes are faild, big-endian. A missing or too short buffer gives all zeros.
        /// </summary>
        public static LPCMapping GetUserSuitData(int suitID)
        {
            LPCValue v = ME.user.dbase.Query("jigsaw_suit");

            LPCMapping result = LPCValueFactory.CreateMapping().AsMapping;
            if (v == null || !v.IsBuffer || v.AsBuffer.Length < suitID * 3)
            {
                result.Add("own", LPCValueFactory.Create(0));
                result.Add("daily_gem", LPCValueFactory.Create(0));
                result.Add("daily_money", LPCValueFactory.Create(0));
                result.Add("faild", LPCValueFactory.Create(0));
                return result;
            }

            // For example, suit 2 reads bytes 3 to 5. A first byte of 43 (0010 1011) gives own 2,
            // daily_gem 1 and daily_money 3.
            int index = (suitID - 1) * 3;
            int daily = v.AsBuffer[index];
            result.Add("own", LPCValueFactory.Create(daily >> 4));
            result.Add("daily_gem", LPCValueFactory.Create((daily >> 3) & 1));
            result.Add("daily_money", LPCValueFactory.Create(daily & 7));
            int faild = (int)(v.AsBuffer[index + 1] << 8 | v.AsBuffer[index + 2]);
            result.Add("faild", LPCValueFactory.Create(faild));

            return result;
        }

        /// <summary>
        /// Lists the indexes of chips in the suit that are not owned.
        /// </summary>
        public static List<int> GetDisableChipList(int id)
        {
            List<int> disableIDList = new List<int>();
            BitArray bitValue = GetJigsawChipDataByID(id);
            int chip_num = GetJigsawChipNum(id);

            for (int i = 0; i < chip_num; i++)
            {
                if (!bitValue.Get(i))
                {
                    disableIDList.Add(i);
                }
            }
            return disableIDList;
        }

        /// <summary>
        /// The stored jigsaw_ac time is returned as is when it lies after the server time;
        /// otherwise the suit's cd is added to it. A missing or non-int entry gives 0.
        /// </summary>
        public static int GetJigsawCDByID(int id)
        {
            LPCValue v = ME.user.Query("jigsaw_ac");
            if (v == null || !v.IsMapping || !v.AsMapping.ContainsKey(id) || !v.AsMapping[id].IsInt) return 0;
            if (v.AsMapping[id].AsInt > Communicate.ServerTime) return v.AsMapping[id].AsInt;
            return v.AsMapping[id].AsInt + GetJigsawCD(id);
        }

        public static int GetJigsawAC(int id)
        {
            LPCValue v = ME.user.Query("jigsaw_ac");
            if (v == null || !v.IsMapping || !v.AsMapping.ContainsKey(id) || !v.AsMapping[id].IsInt) return 0;
            return v.AsMapping[id].AsInt;
        }

        public static int GetJigsawCD(int id)
        {
            IRow row = GetJigsawSuitRow(id);
            if (row == null) return 0;
            return row.Query<int>("cd");
        }

        public static int GetJigsawLimit(int id)
        {
            IRow row = GetJigsawSuitRow(id);
            // A suit with no row reports a limit of 1.
            if (row == null) return 1;
            return row.Query<int>("limit");
        }

        public static int GetJigsawPickGemCost(int suitID, int own)
        {
            return ScriptM.Formula<int>("CALC_JIGSAW_PICK_GEM_COST", new object[] { suitID, own });
        }

        public static int GetJigsawPickMoneyCost(int times, int suitID, int own)
        {
            return ScriptM.Formula<int>("CALC_JIGSAW_PICK_MONEY_COST", new object[] { times, suitID, own });
        }

        public static List<IRow> GetActivityJigsawData(JigsawActivityType style)
        {
            List<IRow> list = new List<IRow>();
            string type = string.Empty;
            // CrossWar and Qualify share the "cross_war" rows; any other style keeps the empty
            // type.
            switch (style)
            {
                case JigsawActivityType.GangMedal:
                    type = "gang_medal";
                    break;
                case JigsawActivityType.Tournament:
                    type = "tournament";
                    break;
                case JigsawActivityType.CrossWar:
                case JigsawActivityType.Qualify:
                    type = "cross_war";
                    break;
                case JigsawActivityType.WorldCup:
                    type = "world_cup";
                    break;
            }
            if (GameConfig_jigsaw.instance.Values != null)
            {
                foreach (IRow row in GameConfig_jigsaw.instance.Values)
                {
                    if (row.Query<string>("active_type") == type)
                    {
                        list.Add(row);
                    }
                }
            }
            // For cross-war rows with a condition, a reached condition removes the prerequisite
            // suits it lists and keeps this row. An unreached condition removes this row. For
            // example, suit 5 with condition [4] hides suit 4 once 4 is complete, and hides itself
            // until then.
            if (type == "cross_war" && list.Count > 0)
            {
                List<int> removeID = new List<int>();
                foreach (IRow row in list)
                {
                    int suitID = row.Query<int>("suit");
                    if (!string.IsNullOrEmpty(row.Query<string>("condition")))
                    {
                        if (ReachCondition(row))
                        {
                            LPCValue v = LPCRestoreString.RestoreFromString(row.Query<string>("condition"));
                            for (int i = 0; i < v.AsArray.Count; i++)
                            {
                                removeID.Add(v.AsArray[i].AsInt);
                            }

                        }
                        else
                        {
                            removeID.Add(row.Query<int>("suit"));
                        }
                    }
                }
                if (removeID.Count > 0)
                {
                    list.RemoveAll(t => removeID.Contains(t.Query<int>("suit")));
                }
            }
            return list;
        }

        public static bool IsGetPetBonus(int suitId)
        {
            IRow row = GameConfig_jigsaw.instance.FindByKey("suit", suitId);
            if (row != null)
            {
                string bonusType = row.Query<string>("bonus_type");
                if (bonusType == "pet") return true;
            }
            return false;
        }

        public static bool EnableSpringLastJigsaw()
        {
            // The loop stops one short of the end, so only the earlier suits in the group must be
            // complete.
            for (int i = 0; i < JigsawM.springSuitID.Length - 1; i++)
            {
                if (GetJigsawProgressPercent(JigsawM.springSuitID[i]) != 1f)
                    return false;
            }
            return true;
        }

        public static bool EnableAnnualLastJigsaw()
        {
            for (int i = 0; i < JigsawM.annualSuitID.Length - 1; i++)
            {
                if (GetJigsawProgressPercent(JigsawM.annualSuitID[i]) != 1f)
                    return false;
            }
            return true;
        }

        public static bool IsEquip(int suitId)
        {
            IRow row = GameConfig_jigsaw.instance.FindByKey("suit", suitId);
            if (row != null)
            {
                string bonusType = row.Query<string>("bonus_type");
                return bonusType == "equip";
            }
            return false;
        }

        /// <summary>
        /// Returns 0 when the user owns none of the suit and -1 when the suit has no equip bonus or
        /// no usable check_arg. check_arg is either a mapping from style keys to arrays, whose key
        /// is converted by GetSwitchStyle and matched to the user's style, or a plain array.
        /// </summary>
        public static int GetEquipClassID(int suitId)
        {
            IRow row = GameConfig_jigsaw.instance.FindByKey("suit", suitId);
            if (row != null)
            {
                string bonusType = row.Query<string>("bonus_type");
                if (bonusType == "equip")
                {
                    string bonusArg = row.Query<string>("check_arg");
                    if (!string.IsNullOrEmpty(bonusArg))
                    {
                        LPCValue data = LPCRestoreString.RestoreFromString(bonusArg);
                        LPCMapping suitData = GetUserSuitData(suitId);
                        int own = suitData["own"].AsInt;

                        if (own==0) return 0;

                        if (own > 0)
                        {
                            LPCValue equipClassID = LPCValueFactory.CreateArray();
                            if (data.IsMapping && data.AsMapping.Count > 0)
                            {
                                foreach (int i in data.AsMapping.Keys)
                                {
                                    if (GetSwitchStyle(i) == ME.user.QueryAttrib("style") && data.AsMapping[i].IsArray)
                                    {
                                        equipClassID = data.AsMapping[i];
                                        break;
                                    }
                                }
                            }
                            else if (data.IsArray)
                            {
                                equipClassID = data;
                            }
                            if (equipClassID != null && equipClassID.AsArray.Count > 0)
                            {
                                // Owning n picks element n-1, and once own reaches the array
                                // length the last element is used. For example, [a, b, c] gives a
                                // for own 1 and c for own 3 or more.
                                if (own < equipClassID.AsArray.Count)
                                {
                                    return equipClassID.AsArray[suitData["own"].AsInt - 1].AsInt;
                                }
                                else
                                {
                                    return equipClassID.AsArray[equipClassID.AsArray.Count - 1].AsInt;
                                }
                            }

                        }
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Converts a style key from check_arg to the numbering compared with the user's style: 1
        /// to 1, 4 to 2, 2 to 3, 3 to 4, 5 to 5, and anything else to 0.
        /// </summary>
        private static int GetSwitchStyle(int style)
        {
            switch (style)
            {
                case 1:
                    return 1;
                case 4:
                    return 2;
                case 2:
                    return 3;
                case 3:
                    return 4;
                case 5:
                    return 5;
                default:
                    return 0;
            }
        }

        public static Property GetMyEquipByClassID(int classID)
        {
            // Searches only carry page 1 of the baggage and returns the first item with the class
            // id, or null.
            foreach (Property equip in ME.user.baggage.GetPageCarry(1).Values)
            {
                if (equip.GetClassID() == classID)
                {
                    return equip;
                }
            }
            return null;
        }

        public static bool IsDevilDress(int suitID)
        {
            IRow row = GameConfig_jigsaw.instance.FindByKey("suit", suitID);
            if (row != null)
            {
                string bonusType = row.Query<string>("active_type");
                return bonusType == "devil_dress";
            }
            return false;
        }

        public static LPCValue GetCondition(int suitID)
        {
            IRow row = GameConfig_jigsaw.instance.FindByKey("suit", suitID);
            if (row != null && !string.IsNullOrEmpty(row.Query<string>("condition")))
            {
                return LPCRestoreString.RestoreFromString(row.Query<string>("condition"));
            }
            return null;
        }

        /// <summary>
        /// A condition is an array of suit ids, and it is reached only when every listed suit has
        /// own equal to its limit. A condition that does not parse, or is not an array, counts as
        /// reached.
        /// </summary>
        private static bool ReachCondition(IRow row)
        {
            LPCValue data = LPCRestoreString.RestoreFromString(row.Query<string>("condition"));
            if (data == null) return true;
            if (data.IsArray)
            {
                for (int i = 0; i < data.AsArray.Count; i++)
                {
                    LPCValue v = data.AsArray[i];
                    LPCMapping suitData = GetUserSuitData(v.AsInt);
                    if (suitData["own"].AsInt != GetJigsawLimit(v.AsInt))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the first cross-war suit whose condition starts with suitID and is already
        /// reached, or 0 when none matches.
        /// </summary>
        public static int GetCrossWarNextSuitID(int suitID)
        {
            foreach (IRow row in GameConfig_jigsaw.instance.Values)
            {
                if (row.Query<string>("active_type") != "cross_war")
                {
                    continue;
                }
                else
                {
                    if (string.IsNullOrEmpty(row.Query<string>("condition")))
                    {
                        continue;
                    }
                    LPCValue v = LPCRestoreString.RestoreFromString(row.Query<string>("condition"));
                    if (ReachCondition(row) && v.AsArray[0].AsInt == suitID)
                    {
                        return row.Query<int>("suit");
                    }
                }
            }
            return 0;
        }
    }
}
