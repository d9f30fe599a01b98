/*
 * Equipment rules for users and pets: picking the carry position for a new item, gathering and
 * applying equipment properties, and building display text for properties, suits and rare
 * templates. Slot choice reads equip_bind rows through GetBindInfo and checks occupancy with
 * GetObEquipByPos, which looks up the owner's carried items keyed by position string. Init
 * registers RefreshEquipAffect with PropM under "equip", and that method passes GatherEquipProps
 * results to PropM.CalcAllProps. GetPropDescTable reads the Normal, Other and Runewords groups
 * through PropM.GatherViewProps and the remould groups through PropM.GetRemouldProps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Logic.LPC;

namespace Logic
{
	public class EquipM
	{
		#region Equipment position specify

		/// <summary>
		/// Position strings double as carry keys; gemEquipPos shares "0-0-13" with a pet slot, and
		/// devilEquipPos shares "0-0-15" with a pet slot and a pos2type entry.
		/// </summary>
		public static string bookEquipPos = "0-0-12";
		public static string devilEquipPos = "0-0-15";
		public static string gemEquipPos = "0-0-13";
		/// <summary>
		/// Pet slots in fill order; GetPetEquipPos only considers the first N, where N comes from
		/// the CALC_PET_EQUIP_POS_NUM formula.
		/// </summary>
		public static string[] petEquipPos = { "0-0-9", "0-0-10", "0-0-11", "0-0-13", "0-0-14", "0-0-6", "0-0-15" };

		/// <summary>
		/// Both maps are built from alternating key, value arguments.
		/// </summary>
		public static Dictionary<string, object> pos2type = GameUtil.NewMapping(
			"0-0-0", L.EquipM_1, "0-0-1", L.EquipM_2, "0-0-2", L.EquipM_3, "0-0-3", L.EquipM_4, "0-0-4",
			L.EquipM_5, "0-0-5", L.EquipM_6, "0-0-6", L.EquipM_7, "0-0-7", L.EquipM_8, "0-0-8", L.EquipM_9, "0-0-15", L.EquipM_10);

		public static Dictionary<string, object> type2pos = GameUtil.NewMapping(
			"weapon", "0-0-0", "head", "0-0-1", "clothes", "0-0-2", "amulet", "0-0-3", "bracers", "0-0-4",
			"belt", "0-0-5", "shoes", "0-0-6", "ring", "0-0-7", "treasure", "0-0-8");

		#endregion

		/// <summary>
		/// Until this runs, PropM has no "equip" hook and equipment props are not folded into
		/// affects.
		/// </summary>
		public static void Init()
		{
			// 装备属性
			PropM.RegisterRefreshAffectHook("equip", RefreshEquipAffect);
		}

		/// <summary>
		/// 是否有装备绑定的装备部位.
		/// </summary>
		public static bool IsEquippedPos(string pos)
		{
			// Returns true as soon as any equip_bind row uses pos, scanning the whole table on
			// each call.
			foreach (IRow row in GameConfig_equip_bind.instance.Values)
			{
				if (row.Query<string>("pos") == pos)
				{
					return true;
				}
			}

			return false;
		}

		public static string SelectEquipPos(int equipType, string targetRid)
		{
			// Picks the first free bind position for equipType on targetRid, and falls back to the
			// first bind position when every allowed slot is taken.
			string[] info = GetBindInfo(equipType);

			if (info == null || info.Length < 1)
			{
				return string.Empty;
			}

			// num is -1 for the user and 0 for a pet with no matching slots; neither limits the
			// loop, only a positive count does.
			int num = EquipEnableNum(targetRid, equipType);
			for (int i = 0; i < info.Length; i++)
			{
				// Example: info {a, b, c} with num 2 checks only a and b, and if both are occupied
				// the result is a.
				if (num > 0 && i >= num)
				{
					break;
				}

				string pos = info[i];
				Property obEquip = GetObEquipByPos(targetRid, pos);

				if (obEquip == null)
				{
					return pos;
				}
			}

			return info[0];
		}

		public static string GetPetEquipPos(int equipType, string rid)
		{
			// Returns a slot that already holds equipment with the same primary bind position so
			// the new item replaces it, otherwise the first empty slot, otherwise the first pet
			// slot.
			int equipNum = 0;
			Property property = Rid.FindObjectByRid(rid);
			if (property != null)
			{
				// If no object is found, equipNum stays 0, no slot is checked and the first pet
				// slot is returned.
				equipNum = ScriptM.Formula<int>("CALC_PET_EQUIP_POS_NUM", property);
			}

			int emptyPos = -1;
			for (int i = 0; i < petEquipPos.Length; i++)
			{
				if (i >= equipNum)
				{
					break;
				}

				// Matching compares only element 0 of each type's bind positions.
				Property obEquip = GetObEquipByPos(rid, petEquipPos[i]);

				if (obEquip == null)
				{
					if (emptyPos == -1)
					{
						emptyPos = i;
					}
				}
				else if (GetBindInfo(obEquip.Query<int>("equip_type"))[0] == GetBindInfo(equipType)[0])
				{
					return petEquipPos[i];
				}
			}

			// With no empty or matching slot inside the limit, the result falls back to index 0.
			if (emptyPos == -1)
			{
				emptyPos = 0;
			}

			return petEquipPos[emptyPos];
		}

		public static string GetEquipNameByPos(string pos)
		{
			IRow partRow = GameConfig_equip_part.instance.FindByKey("pos", pos);
			if (partRow == null)
			{
				return string.Empty;
			}
			return partRow.Query<string>("memo");	
		}

		private static int EquipEnableNum(string rid, int type)
		{
			// Returns -1 for the user or an unknown rid; otherwise returns how many entries of
			// PetM.GetPetEquip for the pet equal type.
			int ret = -1;
			if (rid == ME.user.GetRid())	// User
			{
				return ret;
			}

			Char obPet = Rid.FindObjectByRid(rid) as Char;
			if (obPet == null)
			{
				return ret;
			}

			ret = 0;

			List<int> equipTest = PetM.GetPetEquip(obPet);

			// 计算最多能携带几个type类型的装备
			foreach (int i in equipTest)
			{
				if (i == type)
				{
					ret++;
				}
			}
	
			return ret;
		}

		public static string[] GetBindInfo(int equipType)
		{
			// Keeps the positions of rows whose equip_kind is empty, in row order; returns null
			// only when no rows come back, and an empty array when every row has a kind.
			IRow[] rows = GameConfig_equip_bind.instance.FindAllByKey("equip_type", equipType);
			if (rows == null)
			{
				Debug.LogError("Missing equip_type data.");
				return null;
			}

			List<string> ret = new List<string>();
			foreach (IRow row in rows)
			{
				if (row.Query<string>("equip_kind") == string.Empty)
				{
					ret.Add(row.Query<string>("pos"));
				}
			}

			return ret.ToArray();
		}

		public static Property GetObEquipByPos(string rid, string pos)
		{
			// Returns null when the rid is not a container, has no carry map, or carries nothing
			// at pos.
			Container obEquip = Rid.FindObjectByRid(rid) as Container;
			if (obEquip == null)
			{
				return null;
			}

			SortedDictionary<string, Property> dict = obEquip.baggage.GetCarry();
			if (dict == null)
			{
				return null;
			}

			if (dict.ContainsKey(pos) == false)
			{
				return null;
			}

			return dict[pos];
		}

		public static Dictionary<string, string> GetDescTable(int classId)
		{
			// Missing fields default to an empty string or 0, and the color number is turned into
			// a color string.
			Dictionary<string, string> ret = new Dictionary<string, string>();

			Dbase dbase = PropertyM.QueryItemBase(classId);

			string name = dbase.Query("name", string.Empty);
			ret.Add("name", name);

			int equip_type = dbase.Query("equip_type", 0);
			string strWeaponType = GetStringEquipType(equip_type);
			ret.Add("equip_type", strWeaponType);

			int level = dbase.Query("level_request", 0);
			ret.Add("level_request", level.ToString());

			int colorNum = dbase.Query("color", 0);
			string strRareColor = ColorLPC.GetColorString(colorNum);
			ret.Add("color", strRareColor);

			return ret;
		}

		public static string GetRareTemplateField(int template_id, string field, string default_value)
		{
			// Returns default_value when no rare-template row has this id.
			IRow template = GetRareTemplateField(template_id, field);
			if (template == null)
			{
				return default_value;
			}

			return template.Query<string>(field);
		}

		public static int GetRareTemplateField(int template_id, string field, int default_value)
		{
			IRow template = GetRareTemplateField(template_id, field);
			if (template == null)
			{
				return default_value;
			}

			return template.Query<int>(field);
		}

		private static IRow GetRareTemplateField(int template_id, string field)
		{
			// The row is found by id alone; field plays no part in the lookup.
			return GameConfig_equip_rare_template.instance.FindByKey("id", template_id);
		}

		public static string GetStringEquipType(int equipType)
		{
			IRow row = GameConfig_equip_basic.instance.FindByKey("equip_type", equipType);

			if (row == null)
			{
				return string.Format("Unknown equip type: {0}", equipType);
			}

			return row.Query<string>("name");
		}

		public static string GetStringEquipTypeName(int equipType)
		{
			IRow row = GameConfig_equip_basic.instance.FindByKey("equip_type", equipType);

			if (row == null)
			{
				return string.Format("Unknown equip type: {0}", equipType);
			}

			return row.Query<string>("equip_type_name");
		}
		// 装备洗练面板用
		public static string[] GetPropPreviewDescTable(int rareTemplateId)
		{
			List<string> ret = new List<string>();
			
			IRow row = GetRareTemplateField(rareTemplateId, "props");
			if (row == null)
			{
				return ret.ToArray();
			}

			// props is stored as a serialized string and restored into an array; empty
			// descriptions are dropped.
			LPCValue props = LPCRestoreString.RestoreFromString(row.Query<string>("props"));
			foreach (LPCValue prop in props.AsArray.Values)
			{
				string propDesc = PropM.GetPropDesc(prop);
				if (propDesc != string.Empty)
				{
					ret.Add(propDesc);
				}
			}

			return ret.ToArray();
		}

		public static Dictionary<string, string[]> GetPropDescTable(LPCMapping dbase)
		{
			// Builds six arrays keyed normal, enchant, identify, enchase, other and runewords; the
			// three remould groups hold comma-prefixed pieces from GetRemouldPropDesc.
			Dictionary<string, string[]> ret = new Dictionary<string, string[]>();

			string[] normal = GetPropDesc(dbase, "Normal");
			ret.Add("normal", normal);
			
			string[] enchant = GetRemouldPropDesc(dbase, "Enchant");
			ret.Add("enchant", enchant);
			
			string[] identify = GetRemouldPropDesc(dbase, "Identify");
			ret.Add("identify", identify);

			string[] enchase = GetRemouldPropDesc(dbase, "Enchase");
			ret.Add("enchase", enchase);

			string[] other = GetPropDesc(dbase, "Other");
			ret.Add("other", other);

			string[] runewords = GetPropDesc(dbase, "Runewords");
			ret.Add("runewords", runewords);

			return ret;
		}

		// 根据不同的group_name得到不同的装备属性
		private static string[] GetPropDesc(LPCMapping dbase, string group_name)
		{
			List<string> ret = new List<string>();

			LPCMapping viewProps = PropM.GatherViewProps(dbase, group_name);
			if (viewProps == null)
			{
				return ret.ToArray();
			}

			LPCValue props = viewProps["props"];

			if (props == null)
			{
				return ret.ToArray();
			}
			
			int percent = 0;
			// percent is the equip_power improvement in thousandths, and stays 0 when improvement
			// or equip_power is absent.
			if(dbase["improvement"] != null && dbase["improvement"].AsMapping["equip_power"] != null) 
				percent = dbase["improvement"].AsMapping["equip_power"].AsInt;

			LPCValue prop  = dbase["prop"];

			// 正常属性，计算能量百分比加成
			if(group_name == "Normal")
			{
				if(percent > 0)
				{
					// 比较出能量加成的数值
					foreach(LPCValue baseprop in prop.AsArray.Values)
					{
						// A view prop is boosted when both its id and value equal a base prop's;
						// e.g. percent 200 and value 50 give 50 + 50 * 200 / 1000 = 60 with
						// integer division. The write goes through itemProp's array, so the
						// boosted value is what gets formatted below.
						foreach (LPCValue itemProp in props.AsArray.Values)
						{
                            if (baseprop.AsArray[0].AsInt == itemProp.AsArray[0].AsInt &&
                                baseprop.AsArray[1].AsInt == itemProp.AsArray[1].AsInt)
                            {
                                itemProp.AsArray[1].AsInt += itemProp.AsArray[1].AsInt * percent / 1000;
                            }
						}
					}

				}
			}

			if(group_name == "Normal")
			{
				foreach (LPCValue prop1 in props.AsArray.Values)
				{
					string strProp = string.Empty;
					string addPropValue = string.Empty;

					// When base_equip_prop exists, a prop whose id appears in it is shown with its
					// gain over the base; other props fall back to the plain description.
					if(dbase["base_equip_prop"] != null)
					{
						addPropValue = GetPropBaseValueDesc(dbase["base_equip_prop"], prop1);
					}
					
					// 显示物品基础属性加成

					if(addPropValue.Length > 0)
					{
						strProp = addPropValue;
					} else  {
						strProp = PropM.GetPropDesc(prop1);
					}
					
					if (strProp.Length > 0)
					{
						ret.Add(strProp);
					}
				}
			}
			else
			{
				foreach (LPCValue prop1 in props.AsArray.Values)
				{
					// Non-normal groups append the refine gain for the same prop id, such as
					// "（+5）", or nothing.
					string strProp = PropM.GetPropDesc(prop1);

					// 根据强化属性增加的部分，显示数值
					strProp += GetRefinePropDec(dbase, prop1.AsArray[0].AsInt);

					if (strProp.Length > 0)
					{
						ret.Add(strProp);
					}
				}
			}

			return ret.ToArray();
		}

		// 获得装备基础属性的文本信息
		private static string GetPropBaseValueDesc(LPCValue base_equip_props, LPCValue prop)
		{
			string strProp = string.Empty;

			// Returns empty when either input is not an array, so the caller uses the plain
			// description.
			if(base_equip_props == null || !base_equip_props.IsArray)
				return strProp;

			if(prop == null || !prop.IsArray)
				return strProp;
	
			int ncurPropID = prop.AsArray[0].AsInt;
			int ncurPropValue = prop.AsArray[1].AsInt;

			int naddPropValue = 0;
			
			foreach(LPCValue p in base_equip_props.AsArray.Values)
			{
				if(p.AsArray[0].AsInt == ncurPropID)
				{
					// The name text comes from the base prop p, and the gain is current minus
					// base; e.g. current 30 and base 25 give the base description followed by
					// （+5）, while a gain of 0 or less shows the base description alone.
					string strPropName = PropM.GetPropDesc(p);

					naddPropValue = ncurPropValue - p.AsArray[1].AsInt;
					if(naddPropValue > 0)
					{
						strProp = string.Format( "{0}（+{1}）" , strPropName, naddPropValue);
					} else {
						strProp = string.Format( "{0}" , strPropName);		
					}
 					
					break;
				}
			}

			return strProp;
		}

		private static void RefreshEquipAffect(Property who)
		{
			// For a user or monster, every item on carry page 0 contributes its apply_type 2 props
			// to the owner; an item with equip_type above 0 applies its apply_type 1 props to
			// itself.
			if (who is User || who is Monster)	// 用户和怪物
			{
				// The carried values are copied into a list before the loop runs.
				List<Property> allEquipment =
					new List<Property>((who as Container).baggage.GetPageCarry(0).Values);

				foreach (Property equipment in allEquipment)
				{
					// Each item's own affects are refreshed before its props are gathered and
					// applied to the owner.
					PropM.RefreshAffect(equipment);
					LPCValue props = GatherEquipProps(equipment, 2);
					if (props != null)
					{
						PropM.CalcAllProps(who, equipment, props, "equip");
					}
				}
			}
			else if (who is Item && who.Query("equip_type") != null &&
				who.Query<int>("equip_type") > 0)
			{
				LPCValue props = GatherEquipProps(who, 1);
				PropM.CalcAllProps(who, who, props, "equip");
			}
		}

		private static LPCValue GatherEquipProps(Property equipment, int applyType)
		{
			// Collects prop_ex entries first, then prop entries; an applyType of 0 or less keeps
			// every entry, otherwise only props whose config apply_type equals it.
			LPCValue props = LPCValueFactory.CreateArray();

			LPCValue additional_props = equipment.Query("prop_ex");
			if (additional_props != null && additional_props.IsMapping)
			{
				foreach (LPCValue prop in additional_props.AsMapping.Values)
				{
					if (applyType > 0)
					{
						IRow propInfo = PropM.GetPropInfo(prop.AsArray[0].AsInt);
						if (propInfo.Query<int>("apply_type") != applyType)
						{
							continue;
						}
					}

					props.AsArray.Append(prop.AsArray);
				}
			}

			additional_props = equipment.Query("prop");
			if (additional_props != null && additional_props.IsArray)
			{
				foreach (LPCValue prop in additional_props.AsArray.Values)
				{
					if (applyType > 0)
					{
						IRow propInfo = PropM.GetPropInfo(prop.AsArray[0].AsInt);
						if (propInfo.Query<int>("apply_type") != applyType)
						{
							continue;
						}
					}

					props.AsArray.Append(prop.AsArray);
				}
			}

			return props;
		}

		#region ==== Suit ====

		public static string GetSuitName(int suitId)
		{
			IRow row = GameConfig_suit.instance.FindByKey("suit_id", suitId);
			if (row == null)
			{
				return string.Empty;
			}
			return row.Query<string>("name");
		}

		public static string GetSuitPartName(int id)
		{
			IRow row = GameConfig_suit_sub_parts.instance.FindByKey("id", id);
			if (row == null)
			{
				return string.Empty;
			}
			return row.Query<string>("name");
		}

		public static List<int> GetAllSuitParts(int suitId)
		{
			List<int> ret = new List<int>();

			IRow row = GameConfig_suit.instance.FindByKey("suit_id", suitId);
			if (row == null)
			{
				return ret;
			}

			// sub_parts_id is a serialized array of part ids.
			LPCValue sub_parts_Id = LPCRestoreString.RestoreFromString(row.Query<string>("sub_parts_id"));
			for (int i = 0; i < sub_parts_Id.AsArray.Count; i++)
			{
				ret.Add(sub_parts_Id.AsArray[i].AsInt);
			}

			return ret;
		}

		public static List<int> GetEquipedSuit(Container role, int suitId)
		{
			// 获得穿戴的套装
			List<int> ret = new List<int>();

			if (role == null)
			{
				return ret;
			}

			// Only carry page 0 is scanned; items without a suit mapping are skipped, and each
			// matching item adds its part id, so duplicates are kept.
			Dictionary<string, Property> carry = role.baggage.GetPageCarry(0);

			foreach (Property p in carry.Values)
			{
				LPCValue v = p.Query("suit");
				if (v == null || !v.IsMapping)
				{
					continue;
				}
				else if (v.AsMapping["suit_id"].AsInt == suitId)		// 相同的套装ID
				{
					ret.Add(v.AsMapping["id"].AsInt);	// 穿戴的套装部件
				}
			}

			return ret;
		}

		#endregion

		#region ==== Remould ====
		private static string[] GetRemouldPropDesc(LPCMapping dbase, string group_name)
		{
			List<string> ret = new List<string>();

			LPCMapping viewProps = PropM.GetRemouldProps(dbase, group_name);
			if (viewProps == null)
			{
				return ret.ToArray();
			}

			LPCValue props = viewProps["props"];

			if (props == null)
			{
				return ret.ToArray();
			}

			foreach (LPCValue prop in props.AsArray.Values)
			{
				string strProp = PropM.GetPropDesc(prop);

				if(strProp.Length>0)
				{
					// Every description after the first gets a leading full-width comma, so the
					// pieces can be joined directly.
					if(ret.Count>=1)
					{
						strProp = "，" + strProp;
					}

					ret.Add(strProp);
				}
				
			}

			return ret.ToArray();
		}

		private static string GetRefinePropDec(LPCMapping dbase, int attType)
		{
			string ret = string.Empty;

			// Uses the first refine entry with attType: a nonzero value yields the text between
			// the first and any second '+' of its description, wrapped in full-width parentheses,
			// e.g. "X+5" gives "（+5）". A zero value, or no '+', leaves the result empty.
			LPCValue refine = PropM.GetRefineProps(dbase);

			if (refine != null)
			{
				foreach (LPCValue item in refine.AsArray.Values)
				{
					if (attType == item.AsArray[0].AsInt)
					{
						if (item.AsArray[1].AsInt != 0)
						{
							string propString = PropM.GetPropDesc(item);
							string[] strSplit = propString.Split('+');

							if(strSplit.Length >= 2)
							{
								ret = "（+"+ strSplit[1].ToString() + "）";
							}
						}
						break;
					}
				}
			}
			return ret;
		}
		#endregion

		/// <summary>
		/// get equipment name by its classID.
		/// </summary>
		/// <param name="classID">物品配置文件中,EquipmentID对应的class_id</param>
		/// <returns>相应的装备名字; 找不到时返回空字符串</returns>		
		public static string GetEquipmentName(int classID)
		{
			// Returns empty when the config table is not loaded or class_id has no row.
			if (GameConfig_equipment.instance != null)
			{
				IRow row = GameConfig_equipment.instance.FindByKey("class_id", classID);
				if (row != null)
				{
					return row.Query<string>("name");
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// 是否有糖果巨人详细信息中记录的装备 
		/// </summary>
		public static bool HasOwnEquip(int classID)
		{
			// Checks the class ids listed under task_pet.bulkathos.items on the user; any missing
			// level returns false.
			LPCValue task_pet = ME.user.Query("task_pet");
			if (task_pet == null
				|| !task_pet.IsMapping
				|| task_pet.AsMapping["bulkathos"] == null
				|| task_pet.AsMapping["bulkathos"].AsMapping["items"] == null)
			{
				return false;
			}
			LPCValue items = task_pet.AsMapping["bulkathos"].AsMapping["items"];
			for (int i = 0; i < items.AsArray.Count; i++)
			{
				if (items.AsArray[i].AsInt == classID)
				{
					return true;
				}
			}

			return false;
		}
	}
}
