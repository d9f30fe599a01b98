/*
 * Models one pet offered for recruitment and turns its data into display text and server commands.
 * FillThePet builds it from a server LPC record and marks it valid; the int constructor builds it
 * from PetRecruitM tables alone and leaves it invalid. Both paths derive prices from the
 * CALC_RECRUIT_GEM and CALC_INIT_RECRUIT_GEM script formulas and compute a combat value. The
 * description methods format that state into colour-tagged string lists, and they also overwrite
 * the color field as they go. The action methods check the user's balance before sending an
 * Operation command, and UpdateThePet refills the same object when new data arrives.
 */
using System;
using System.Collections.Generic;

using Logic;
using Logic.LPC;

/// <summary>
/// 此类表示已招募的宠物
/// 目的是为了给PetRecruitUI提供服务
/// </summary>
public class RecruitedPet
{
	public bool isLineageFecthed = false;//是否已经获得传承宠物的数据
	
	private int id; //表示宠物id
	/// <summary>
	/// Template id from PetRecruitM.GetClassID(id); name, icon, level, style, bound equipment and
	/// the gift race are all looked up from it.
	/// </summary>
	private int petClassID; //模版id
	
	public int level = 1; //宠物表示等级
	/// <summary>
	/// Only the field matching petType is filled by either constructor; the other two stay -1.
	/// </summary>
	public int whiteSP = -1; //购买白色宠物的费用( 陨铁)
	public int blueSP = -1; //购买蓝色宠物的费用( 陨铁)
	public int glodSP = -1; //购买金色宠物的费用( 陨铁)
	public int goldGem = -1; //直接从钱庄支付的费用( 元宝)
	public int silverGem = -1; //招募时的扣款( 元宝)
	/// <summary>
	/// Stays 0 for pets built from an id alone. FillThePet caps it at the type's entry in
	/// refreshTimes.
	/// </summary>
	private int rtime = 0; //洗属性进度（次数/免费洗的总数）
	private int combatValue;
	private int starLv;//传承星级
	private string name;
	private int petIconId;//宠物icon
	private int petLineageIconId;
	
	/// <summary>
	/// Wraps the record's pet_info mapping under the key "dbase" so GetPetSkillDesc can build a
	/// Monster from it. It is null for pets built from an id and for records rejected by
	/// FillThePet.
	/// </summary>
	public LPCMapping dbase;
	public int petType; //宠物类型

	public int petStr;
	public int petVit;
	public int petInt;
	public int petDex;
	/// <summary>
	/// Despite the inline note, the code stores a RecruitedPetAttrib code from convert, e.g.
	/// STYLE_CAN gives ice (1), and any unlisted style gives unknown (12).
	/// </summary>
	public int petAttrib; //宠物类型 0：敏捷 1：防御 2：法术 3：物理
	public LPCValue petActiveCost;
	public int petLineage; //传承
	private int petGift; //天赋
	public int petGiftLv;
	
	/// <summary>
	/// Parallel to petSkillLvList: entry i of that list is the level of skill i here. Both are
	/// rebuilt together in FillThePet after sorting.
	/// </summary>
	public List<int> petSkillList = new List<int> ();
	public List<int> petSkillLvList = new List<int> ();
	public string color;
	/// <summary>
	/// Cleared only when FillThePet gets a non-null record whose pet_info is a non-empty mapping.
	/// </summary>
	public bool isInvalid = true;
	
	/// <summary>
	/// Each is the record's stat minus the table base for this id. The description methods show
	/// base and bonus separately and highlight a bonus of 5 or more.
	/// </summary>
	public int intAdded;
	public int strAdded;
	public int vitAdded;
	public int dexAdded;

    /// <summary>
    /// A null value leaves every default in place, so the pet stays invalid with id 0.
    /// </summary>
    public RecruitedPet(LPCValue lpcVlaue)//先加载简单的信息用于列表展示
	{
		FillThePet(lpcVlaue);
	}

    /// <summary>
    /// Uses tables only: no dbase, no skills and no stat bonuses, so the combat value comes from
    /// base stats, lineage rarity and the colour bonus.
    /// </summary>
    public RecruitedPet(int id)//细节显示时调用
	{
		this.id = id;
		isInvalid = true;
		petClassID = PetRecruitM.GetClassID(id);
		name = PetRecruitM.GetPetRecruitName(petClassID);
		petIconId = PetRecruitM.GetPetRecruitIcon(petClassID);
		petType = PetRecruitM.GetPetRecruitType(id);
		petActiveCost = PetRecruitM.GetPetActiveCost(id);
        level = PropertyM.QueryMonsterBase(petClassID).Query("level", 1);
        petAttrib = convert(GetThePetStyle());
        color = ColorLPC.GetColorString(petType);
		
		if (petType == FunctionID.PET_RECRUIT_WHITE) 
		{
            whiteSP = ScriptM.Formula<int>("CALC_RECRUIT_GEM", level, petType);
		}
		else if (petType == FunctionID.PET_RECRUIT_BLUE) 
		{
            blueSP = ScriptM.Formula<int>("CALC_RECRUIT_GEM", level, petType);
		}
		else if (petType == FunctionID.PET_RECRUIT_GOLD) 
		{
            glodSP = ScriptM.Formula<int>("CALC_RECRUIT_GEM", level, petType);
		}
        silverGem = ScriptM.Formula<int>("CALC_INIT_RECRUIT_GEM", level, petType);
        // goldGem is set equal to silverGem, the refresh price, not to the recruit price.
        goldGem = silverGem;

		if (petLineage != 0) 
		{
			starLv = PetRecruitM.GetPetRecruitStarLv(petLineage);
		}
		petLineageIconId = LineageM.GetLineageIcon(petLineage);
		
		petStr = PetRecruitM.GetPetRecruitStr(id);
		petVit = PetRecruitM.GetPetRecruitVit(id);
		petInt = PetRecruitM.GetPetRecruitInt(id);
		petDex = PetRecruitM.GetPetRecruitDex(id);
		combatValue = GetPetCommbatValue(petStr, petDex, petVit, petInt, petLineage, petSkillList, petSkillLvList, petGiftLv, ID);
	}
	
	public int ID
	{
		get { return id; }
	}
	public int PetClassID
	{
		get { return petClassID; }
	}
	public int Rtime
	{
		get { return rtime; }
	}
	public int CombatValue
	{
		get { return combatValue; }
	}
	public int StarLv
	{
		get { return starLv; }
	}
	public string Name
	{
		get { return name; }
	}
	public int PetIconId
	{
		get { return petIconId; }
	}
	public int PetLineageIconId
	{
		get { return petLineageIconId; }
        set { petLineageIconId = value; }
	}
	public int PetLineage
	{
		get { return petLineage; }
	}
	public int PetGiftIconId
	{
		get { return petGift; }
	}
	
	/// <summary>
	/// Shared by all instances and indexed by petType minus PET_RECRUIT_WHITE, so white maps to 15
	/// and the next two type values to 50 and 70.
	/// </summary>
	public static List<int> refreshTimes = new List<int> {15, 50, 70}; //刷新上限


	/// <summary>
	/// 获得已招募的宠物的描述
	/// </summary>
	public List<string> GetOldPetRecruitDes()
	{
		// The lines come out in this order: name header, combat and lineage, the four trait
		// segments joined on one line, one line per bound item, recruit price, then refresh price
		// with the rtime/cap progress.
		List<string> strList = new List<string> ();
		
		//类型 颜色 价格
		string petTypeEx = string.Empty;
		if (petType == FunctionID.PET_RECRUIT_WHITE)
		{
			petTypeEx = L.RecruitedPet_1;
			color = "[d9d9d9]";
		}
		else 
		{
			petTypeEx = L.RecruitedPet_2;
			color = "[46bfb8]";
		}

		// petTypeEx is always given a localized string above, so this branch runs only if that
		// string is empty.
		if (petTypeEx == string.Empty) 
		{
			strList.Add (string.Format("{0}{1}", color, name));
		}
		else 
		{
			strList.Add (string.Format(L.RecruitedPet_3, color, name, petTypeEx));
		}
		
		//战斗力 传承
		string lineageEx = GetLineageName(petLineage);
		if (string.IsNullOrEmpty(lineageEx))
		{
			strList.Add (string.Format(L.RecruitedPet_4,"[e4751b]", combatValue));
		}
		else 
		{
			strList.Add (string.Format(L.RecruitedPet_5,"[e4751b]", combatValue, string.Format(L.RecruitedPet_6, lineageEx)));
		}
		
		//性格
		string strPropDesc = string.Empty,intPropDesc = string.Empty, vitPropDesc = string.Empty, dexPropDesc = string.Empty;
		
		// The first argument is the base and the second the bonus. For example, petStr 23 and
		// strAdded 6 give 17 and 6 with the highlight tag, while strAdded 4 gives 19 and 4 with
		// the plain tag.
		if (strAdded >= 5)
		{
			strPropDesc = string.Format(L.RecruitedPet_7,"[ffc75a]", petStr - strAdded, strAdded);
		}
		else 
		{
			strPropDesc = string.Format(L.RecruitedPet_8,"[d9d9d9]", petStr - strAdded, strAdded);
		}
		if (intAdded >= 5)
		{
			intPropDesc = string.Format(L.RecruitedPet_9, "[ffc75a]", (petInt - intAdded), intAdded);
		}
		else 
		{
			intPropDesc = string.Format(L.RecruitedPet_10, "[d9d9d9]", (petInt - intAdded), intAdded);
		}
		if (vitAdded >= 5)
		{
			vitPropDesc = string.Format(L.RecruitedPet_11,"[ffc75a]",(petVit - vitAdded), vitAdded);
		}
		else 
		{
			vitPropDesc = string.Format(L.RecruitedPet_12,"[d9d9d9]",(petVit - vitAdded), vitAdded);
		}
		if (dexAdded >= 5)
		{
			dexPropDesc = string.Format(L.RecruitedPet_13,"[ffc75a]",(petDex - dexAdded), dexAdded);
		}
		else 
		{
			dexPropDesc = string.Format(L.RecruitedPet_14,"[d9d9d9]",(petDex - dexAdded), dexAdded);
		}
		strList.Add (string.Format("{0}{1}{2}{3}", strPropDesc, intPropDesc, vitPropDesc, dexPropDesc));
		
		//绑定装备
		List<string> itemNames = GetBindItemNames(petClassID);
		int count = itemNames.Count;
		for (int i = 0; i < count; ++i)
		{
			string itemName = itemNames[i];
			string itemDes = string.Empty;
			// The formula gives how many bound items count as active for this type and is
			// evaluated again on each pass. If it returns 2 and there are three items, the third
			// gets the grey tag.
			if (i < ScriptM.Formula<int>("CALC_ACTIVE_RECRUIT_EQUIP", petType)) 
			{
				itemDes = string.Format(L.RecruitedPet_15, "[e4751b]", itemName);
			}
			else 
			{
				itemDes = string.Format(L.RecruitedPet_16, "[8e8e8e]", itemName);
			}
			strList.Add (itemDes);
		}
		//明雷 暗雷
		strList.Add (string.Format(L.RecruitedPet_17, ScriptM.Formula<int>("CALC_RECRUIT_GEM", level, petType)));
		// The cap is shown next to rtime as refresh progress.
		int refreshTime = refreshTimes[petType - FunctionID.PET_RECRUIT_WHITE];
        strList.Add(string.Format(L.RecruitedPet_18, ScriptM.Formula<int>("CALC_INIT_RECRUIT_GEM", level, petType), rtime, refreshTime));
		
		return strList;
	}
	
	/// <summary>
	/// 获得宠物招募的描述
	/// </summary>
	public List<string> GetPetRecruitDes()
	{
		// Unlike the older description, the trait lines are joined with newlines in str, int, dex,
		// vit order, and a gold pet gets its own colour and type suffix.
		List<string> strList = new List<string> ();
		
		//类型 颜色
		string petTypeEx = L.RecruitedPet_19;
		if (petType == FunctionID.PET_RECRUIT_WHITE)
		{
			color = "[d9d9d9]";
		}
		else if (petType == FunctionID.PET_RECRUIT_BLUE)
		{
			color = "[46bfb8]";
			petTypeEx = L.RecruitedPet_20;
		}
		else if (petType == FunctionID.PET_RECRUIT_GOLD)
		{
			color = "[ffc75a]";
			petTypeEx = L.RecruitedPet_21;
		}
		//战斗力 传承
		string strRecommend = PetM.GetRecommendDesc(petClassID);
		strList.Add (string.Format(L.RecruitedPet_22, color, Name, converToStypeName(GetThePetStyle())));
		strList.Add (string.Format(L.RecruitedPet_23, "[d9d9d9]", PetRecruitM.GetPetInfo(id)) + strRecommend);
		
		//资质
		string strPropDesc = string.Empty,intPropDesc = string.Empty, vitPropDesc = string.Empty, dexPropDesc = string.Empty;
		if (strAdded >= 5)
		{
			strPropDesc = string.Format(L.RecruitedPet_24,"[ffc75a]", petStr - strAdded, strAdded);
		}
		else 
		{
			strPropDesc=string.Format(L.RecruitedPet_25,"[d9d9d9]",petStr - strAdded, strAdded);
		}
		if (intAdded >= 5)
		{
			intPropDesc = string.Format(L.RecruitedPet_26, "[ffc75a]", (petInt - intAdded), intAdded);
		}
		else 
		{
			intPropDesc = string.Format(L.RecruitedPet_27, "[d9d9d9]", (petInt - intAdded), intAdded);
		}
		if (dexAdded >= 5)
		{
			dexPropDesc = string.Format(L.RecruitedPet_28,"[ffc75a]", (petDex - dexAdded), dexAdded);
		}
		else 
		{
			dexPropDesc = string.Format(L.RecruitedPet_29,"[d9d9d9]", (petDex - dexAdded), dexAdded);
		}
		if (vitAdded >= 5)
		{
			vitPropDesc = string.Format(L.RecruitedPet_30,"[ffc75a]", (petVit - vitAdded), vitAdded);
		}
		else 
		{
			vitPropDesc = string.Format(L.RecruitedPet_31,"[d9d9d9]", (petVit - vitAdded), vitAdded);
		}
		strList.Add (string.Format("{0}\n{1}\n{2}\n{3}",
		                           strPropDesc,
		                           intPropDesc,
		                           dexPropDesc,
		                           vitPropDesc));
		
		//明雷 暗雷
        strList.Add(string.Format(L.RecruitedPet_32, "[df624d]", ScriptM.Formula<int>("CALC_RECRUIT_GEM", level, petType), petTypeEx));
        int refreshTime = refreshTimes[petType - FunctionID.PET_RECRUIT_WHITE];
		// In gappMode the refresh price is multiplied by 10000 and shown through a separate
		// template; otherwise the raw formula value is used.
		if(Logic.OptionM.gappMode) {
			strList.Add (string.Format(L.RecruitedPet_55, "[df624d]",
				                       ScriptM.Formula<int>("CALC_INIT_RECRUIT_GEM", level, petType) * 10000,
				                       rtime, refreshTime));
		}
		else {
			strList.Add (string.Format(L.RecruitedPet_33, "[df624d]",
				                       ScriptM.Formula<int>("CALC_INIT_RECRUIT_GEM", level, petType),
				                       rtime, refreshTime));
		}
		return strList;
	}

    /// <summary>
    /// 获得宠物招募的描述 包含费用
    /// </summary>
    public List<string> GetPetRecruitDes(int cost, string costType) 
    {
        // Same lines as GetPetRecruitDes(), except the price line can carry an extra cost, and the
        // refresh line always uses the raw formula value.
        List<string> strList = new List<string>();

        //类型 颜色
        string petTypeEx = L.RecruitedPet_19;
        if (petType == FunctionID.PET_RECRUIT_WHITE)
        {
            color = "[d9d9d9]";
        }
        else if (petType == FunctionID.PET_RECRUIT_BLUE)
        {
            color = "[46bfb8]";
            petTypeEx = L.RecruitedPet_20;
        }
        else if (petType == FunctionID.PET_RECRUIT_GOLD)
        {
            color = "[ffc75a]";
            petTypeEx = L.RecruitedPet_21;
        }
        //战斗力 传承
        string strRecommend = PetM.GetRecommendDesc(petClassID);
        strList.Add(string.Format(L.RecruitedPet_22, color, Name, converToStypeName(GetThePetStyle())));
        strList.Add(string.Format(L.RecruitedPet_23, "[d9d9d9]", PetRecruitM.GetPetInfo(id), combatValue) + strRecommend);

        //资质
        string strPropDesc = string.Empty, intPropDesc = string.Empty, vitPropDesc = string.Empty, dexPropDesc = string.Empty;
        if (strAdded >= 5)
        {
            strPropDesc = string.Format(L.RecruitedPet_24, "[ffc75a]", petStr - strAdded, strAdded);
        }
        else
        {
            strPropDesc = string.Format(L.RecruitedPet_25, "[d9d9d9]", petStr - strAdded, strAdded);
        }
        if (intAdded >= 5)
        {
            intPropDesc = string.Format(L.RecruitedPet_26, "[ffc75a]", (petInt - intAdded), intAdded);
        }
        else
        {
            intPropDesc = string.Format(L.RecruitedPet_27, "[d9d9d9]", (petInt - intAdded), intAdded);
        }
        if (dexAdded >= 5)
        {
            dexPropDesc = string.Format(L.RecruitedPet_28, "[ffc75a]", (petDex - dexAdded), dexAdded);
        }
        else
        {
            dexPropDesc = string.Format(L.RecruitedPet_29, "[d9d9d9]", (petDex - dexAdded), dexAdded);
        }
        if (vitAdded >= 5)
        {
            vitPropDesc = string.Format(L.RecruitedPet_30, "[ffc75a]", (petVit - vitAdded), vitAdded);
        }
        else
        {
            vitPropDesc = string.Format(L.RecruitedPet_31, "[d9d9d9]", (petVit - vitAdded), vitAdded);
        }
        strList.Add(string.Format("{0}\n{1}\n{2}\n{3}",
                                   strPropDesc,
                                   intPropDesc,
                                   dexPropDesc,
                                   vitPropDesc));

        //明雷 暗雷
        if (cost > 0)
        {
            strList.Add(string.Format(L.RecruitedPet_56, "[df624d]", string.Format("{0}{1}", ScriptM.Formula<int>("CALC_RECRUIT_GEM", level, petType), petTypeEx), string.Format("{0}{1}{2}", L.BlackSmithUIM_18 ,cost, L.InstancePanel_Item_41)));
        }
        else
        {
            strList.Add(string.Format(L.RecruitedPet_56, "[df624d]", ScriptM.Formula<int>("CALC_RECRUIT_GEM", level, petType), petTypeEx));
        }
        
        int refreshTime = refreshTimes[petType - FunctionID.PET_RECRUIT_WHITE];
        strList.Add(string.Format(L.RecruitedPet_33, "[df624d]",
        						ScriptM.Formula<int>("CALC_INIT_RECRUIT_GEM", level, petType),
        						rtime, refreshTime));                           
        return strList;
    }
	
	/// <summary>
	/// 获得技能的描述
	/// </summary>
	public List<string> GetPetSkillDesc(int skillID)
	{
		List<string> actSkillDes = new List<string>();
		// Only pets filled from a server record have dbase, so a pet built from an id returns an
		// empty list.
		if (dbase == null)
		{
			return actSkillDes;
		}
		Monster pet = new Monster(dbase);
		// The temporary Monster takes the player's level, not the pet's, so the skill text is
		// computed at the player's level.
		pet.Set("level",ME.user.Query("level"));
		actSkillDes = SkillM.GetSkillDesc(pet, skillID);
		
		return actSkillDes;
	}

    public List<string> GetPetGiftDesc()
    {
        // The talent text comes from the template's race attribute, not from petGift.
        string str_type = PropertyM.BasicQuery(PetClassID, "race").AsString;
        
		return TalentM.GetTalentGroupDesc(str_type);
    }

	/// <summary>
	///传承描述信息
	/// </summary>
	public List<string> GetPetLinegaeDesc()
	{
		// Returns null, not an empty list, when there is no lineage, so callers must check for
		// null.
		if(petLineage <= 0)
		{
			return null;
		}
		
		List<string> list = new List<string>();
		//-------获得传承名字、
		list.Add(string.Format(L.RecruitedPet_34,"[ffc75a]",LineageM.GetLineageName(petLineage)));
		
		//-------获得传承属性-----
		LPCValue propList = LineageM.GetLineageProperty(petLineage, LineageM.GetLineageRealLevel(LineageM.GetLineageMaxLevel(petLineage)));
		// Integer arithmetic, so a max level of 22 gives (20)/5-1 = 3, and a max level of 7 gives
		// 0. The value picks both the last property's colour and the skill text tier.
		int combineLevel = (LineageM.GetLineageMaxLevel(petLineage) - 2) / 5 - 1;
		string propColor = SkillM.GetSkillColor(LineageM.GetLineageRarity(petLineage) - 1);
		int propCount = 0;
		foreach (LPCValue prop in propList.AsArray.Values)
		{
			string propEx = string.Empty;
			// The last property is put on its own line, with the rarity colour plus a colour
			// chosen by combineLevel. Every earlier property uses the CombineLineage_5 template.
			if (propCount == propList.AsArray.Count - 1)
			{
				propEx = string.Format("\n{2}{0}{1}", SkillM.GetSkillColor(combineLevel),
				                            PropM.GetPropDesc(prop.AsMapping["prop"]), propColor);
			}
			else 
			{
				propEx = string.Format(L.CombineLineage_5,"[ffc75a]", PropM.GetPropDesc(prop.AsMapping["prop"]));
			}
			if (propEx != string.Empty)
			{
				list.Add(propEx);
			}
			propCount ++;
		}
		
		//------获得传承技能-----
		Logic.Char ch = Rid.FindObjectByRid(PlayerSelector.singleton.selectedRid) as Logic.Char;
		if (ch == null)
		{
			ch = ME.user;
		}
		List<string> skillList = SkillM.GetLineageSkillDesc(ch, combineLevel, 
                                                             LineageM.GetLineageSkill(PetLineage));
		if (skillList != null && skillList.Count > 0)
		{
			list.AddRange(skillList);
		}
		
		return list;
	}
	
	/// <summary>
	/// 获得宠物适合的条件
	/// </summary>
	public List<string> GetPetRecruitCond()
	{
		// Shows the raw totals for the four stats, without the base/bonus split used by the other
		// descriptions.
		List<string> strList = new List<string> ();
		
		//类型 颜色
		if (petType == FunctionID.PET_RECRUIT_WHITE) 
		{
			color = "[d9d9d9]";
		}
		else 
		{
			color = "[46bfb8]";
		}
		string strRecommend = PetM.GetRecommendDesc(petClassID);
		strList.Add (string.Format(L.RecruitedPet_35, color, Name, converToStypeName(GetThePetStyle())));
		strList.Add(string.Format(L.RecruitedPet_36,"[d9d9d9]",PetRecruitM.GetPetInfo(id)) + strRecommend);
		strList.Add (string.Format(L.RecruitedPet_37, petStr));
		strList.Add (string.Format(L.RecruitedPet_38, petInt));
		strList.Add (string.Format(L.RecruitedPet_39, petDex));
		strList.Add (string.Format(L.RecruitedPet_40, petVit));
		strList.Add (string.Format(L.RecruitedPet_41, "[df624d]",PetRecruitM.GetPetRecruitedInfo(id)));
		
		return strList;
	}
	
	/// <summary>
	/// One localized equipment type per id, in the order PetM returns them; that order decides
	/// which items GetOldPetRecruitDes marks as active.
	/// </summary>
	private List<string> GetBindItemNames(int classId)
	{
		List<string> strList = new List<string> ();
		
		//绑定装备
		List<int> ids = PetM.GetPetEquip(classId);
		foreach (int tId in ids)
		{
			strList.Add (EquipM.GetStringEquipType(tId));
		}
		
		return strList;
	}
	
	//获得传承的名字
	string GetLineageName (int lineageID)
	{
		return LineageM.GetLineageName(lineageID);
	}
	
	/// <summary>
    /// 根据lpc 解析 更新宠物属性
    /// </summary>
	private void FillThePet (LPCValue lpcVlaue)
	{
		if (lpcVlaue != null) 
		{
			isInvalid = false;
			// The id is read before pet_info is checked, so a rejected record still keeps its id
			// while isInvalid is true.
			id = lpcVlaue.AsMapping["id"].AsInt; 
			
			LPCValue petInfo = lpcVlaue.AsMapping["pet_info"];
			if (petInfo == null || !petInfo.IsMapping || petInfo.AsMapping.Count <= 0) //有个别宠物没有宠物信息，因此设为无效以过滤
			{
				isInvalid = true;
				return;
			}
			petClassID = PetRecruitM.GetClassID(id);
			name = PetRecruitM.GetPetRecruitName(petClassID);
			petIconId = PetRecruitM.GetPetRecruitIcon (petClassID);
			
			petType = PetRecruitM.GetPetRecruitType(id);
			dbase = LPCValueFactory.CreateMapping().AsMapping;
            dbase.Add("dbase", petInfo);
            // The template level is also written into pet_info as "level", so the Monster built
            // from dbase carries it.
            level = PropertyM.QueryMonsterBase(petClassID).Query("level", 1);
            petInfo.AsMapping.Add("level", LPCValueFactory.Create(level));
            petAttrib = convert(GetThePetStyle());
			petStr = petInfo.AsMapping["str"].AsInt;
			petVit = petInfo.AsMapping["vit"].AsInt;
			petInt = petInfo.AsMapping["int"].AsInt;
			petDex = petInfo.AsMapping["dex"].AsInt;
			rtime = petInfo.AsMapping["rtimes"].AsInt;
			// A type of 0 has no cap entry and forces rtime to 0. Other types clamp it, e.g. a
			// value of 60 with a cap of 50 becomes 50.
			if (petType == 0) 
			{
				rtime = 0;
			}
			else 
			{
				rtime = rtime < refreshTimes[petType - FunctionID.PET_RECRUIT_WHITE] 
								? rtime 
								: refreshTimes[petType - FunctionID.PET_RECRUIT_WHITE];//有错误数据
			}
			// For example, a record str of 23 against a table base of 17 gives strAdded 6.
			strAdded = petStr - PetRecruitM.GetPetRecruitStr(id); 
			intAdded = petInt - PetRecruitM.GetPetRecruitInt(id);
			vitAdded = petVit - PetRecruitM.GetPetRecruitVit (id);
            dexAdded = petDex - PetRecruitM.GetPetRecruitDex(id);
			color = ColorLPC.GetColorString(petType);
			
			if (petType == FunctionID.PET_RECRUIT_WHITE) 
			{
                whiteSP = ScriptM.Formula<int>("CALC_RECRUIT_GEM", level, petType);
			}
			else if (petType == FunctionID.PET_RECRUIT_BLUE) 
			{
                blueSP = ScriptM.Formula<int>("CALC_RECRUIT_GEM", level, petType);
			}
			else if (petType == FunctionID.PET_RECRUIT_GOLD) 
			{
                glodSP = ScriptM.Formula<int>("CALC_RECRUIT_GEM", level, petType);
			}
			silverGem = ScriptM.Formula<int>("CALC_INIT_RECRUIT_GEM", level, petType);
			goldGem = silverGem;
			
			// Only the first key is taken. If the lineage mapping is empty, petLineage keeps its
			// previous value, which is 0 on the first fill.
			foreach (int k in petInfo.AsMapping["lineage"].AsMapping.Keys) 
			{
				petLineage = k; //只有一条
				break;
			}
			
			if (petLineage != 0) 
			{
				starLv = PetRecruitM.GetPetRecruitStarLv(petLineage);
		    }
		    
		    petLineageIconId = LineageM.GetLineageIcon(petLineage);
			
			// If "stunt" is missing, the previous petGift value is kept.
			petGift = petInfo.AsMapping["stunt"] != null 
					? petInfo.AsMapping["stunt"].AsInt 
					: petGift;
			petGiftLv = 1;
			
			// Clearing first lets UpdateThePet refill the object without duplicating skills.
			petSkillList.Clear ();
			petSkillLvList.Clear ();
			
			foreach (int k in petInfo.AsMapping["skills"].AsMapping.Keys) 
			{
				petSkillList.Add (k);
			}
			// The list is sorted before levels are read, so petSkillLvList is built in the same
			// order and both lists stay aligned.
			petSkillList.Sort (CompareSkill);
			
			foreach (int skillId in petSkillList) 
			{
				petSkillLvList.Add (petInfo.AsMapping["skills"].AsMapping[skillId].AsInt);
			}
			// petGiftLv ends at 0, so the gift term adds nothing to the combat value of a parsed
			// record.
			petGiftLv = 0;

			combatValue = GetPetCommbatValue(petStr, petDex, petVit, petInt, petLineage, petSkillList, petSkillLvList, petGiftLv, ID);
		}
	}

    /// <summary>
    /// 计算战斗力
    /// </summary>
    public static int GetPetCommbatValue(int str, int dex, int vit, int Int, int lineage, List<int> skillList, List<int> skillLvList, int giftLv, int id)
    {
        // Sum of four terms. Example: stats 20+15+18+12 give 650; lineage rarity 3 gives 300; one
        // skill of rank 2 at level 3 gives 2*100*130/100 = 260; a blue id adds 2000; the total is
        // 3210.
        int commabatbase = (str + dex + vit + Int) * 10;
        int lineageBase = LineageM.GetLineageRarity(lineage) * 100;
        int skillBase = 0;
        for (int i = 0; i < skillList.Count; ++i)
        {
            int rank = SkillM.GetSkillInfo(skillList[i]).Query("rank", 0);
            // Skills with rank 0 or no rank entry add nothing.
            if (rank > 0)
            {
                skillBase += rank * 100 * (100 + skillLvList[i] * 10) / 100;
            }
        }
        //天赋
        skillBase += giftLv * 100;
        int colorBase = 0;
        // The colour bonus is looked up again from the id, not from a stored petType; white and
        // other types add 0.
        if (PetRecruitM.GetPetRecruitType(id) == FunctionID.PET_RECRUIT_BLUE)
        {
            colorBase = 2000;
        }
        else if (PetRecruitM.GetPetRecruitType(id) == FunctionID.PET_RECRUIT_GOLD)
        {
            colorBase = 5000;
        }
        return commabatbase + lineageBase + skillBase + colorBase;
    }
	
	
	/// <summary>
	/// Turns a template style into a RecruitedPetAttrib code, with unknown for unlisted styles such
	/// as STYLE_MIN.
	/// </summary>
	int convert (int type)
	{
		if (type == (int)PetFrameM.STYLE_CAN) 
		{
			return RecruitedPetAttrib.ice;
		}
		else if (type == (int)PetFrameM.STYLE_HUN)
		{
			return RecruitedPetAttrib.dark;
		}
		
		else if (type == (int)PetFrameM.STYLE_SHENG) 
		{
			return RecruitedPetAttrib.thunder;
		}
		else if (type == (int)PetFrameM.STYLE_KUANG) 
		{
			return RecruitedPetAttrib.fire;
		}
		return RecruitedPetAttrib.unknown;
	}
	
	/// <summary>
	/// Localized style name, or an empty string for styles outside the four listed.
	/// </summary>
	string converToStypeName(int type)
	{
		if (type == (int)PetFrameM.STYLE_CAN) 
		{
			return L.RecruitedPet_42;
		}
		else if (type == (int)PetFrameM.STYLE_HUN)
		{
			return L.RecruitedPet_43;
		}
		
		else if (type == (int)PetFrameM.STYLE_SHENG) 
		{
			return L.RecruitedPet_44;
		}
		else if (type == (int)PetFrameM.STYLE_KUANG) 
		{
			return L.RecruitedPet_45;
		}
		return string.Empty;
	}
	
	/// <summary>
	/// 招募宠物
	/// </summary>
	public void RecruitThePet()
	{
		// The balance field is chosen by type, and any type other than white or blue reads "gsp".
		int currency = 0;
		if (petType == FunctionID.PET_RECRUIT_WHITE) 
		{
			currency = ME.user.Query<int>("sp");
		}
		else if (petType == FunctionID.PET_RECRUIT_BLUE)
		{
			currency = ME.user.Query<int>("bsp");
		}
		else 
		{
			currency = ME.user.Query<int>("gsp");
		}
        // When the balance is short, an alert is shown and no command is sent.
        if (currency < ScriptM.Formula<int>("CALC_RECRUIT_GEM", level, petType))
		{
			App.alart.Show(L.RecruitedPet_46);
			return;
		}
		Operation.CmdRecruitPet.Go(ID);
	}
	
	/// <summary>
	/// 传承提取
	/// </summary>
	public void QuenchThePet ()
	{
		// Only runs when the pet has a lineage icon.
		if (CanQuench()) 
		{
			int currency = 0;
			int cost = GetQuenchCost(petType);
			string moneyType = string.Empty;
			
			if (petType == FunctionID.PET_RECRUIT_WHITE)
			{
				// For a type outside the three listed, currency stays 0 and moneyType stays empty.
				currency = ME.user.Query<int>("sp");
				moneyType = L.RecruitedPet_47;
			}
			else if (petType == FunctionID.PET_RECRUIT_BLUE) 
			{
				currency = ME.user.Query<int>("bsp");
				moneyType = L.RecruitedPet_48;
			}
			else if (petType == FunctionID.PET_RECRUIT_GOLD)
			{
				currency = ME.user.Query<int>("gsp");
				moneyType = L.RecruitedPet_49;
			}
			MenuFactory.ShowBoolDialogAltSound(string.Empty,
			                                   string.Format(L.RecruitedPet_50, GetLineageName(petLineage), cost, moneyType),
			                                   delegate(UnityEngine.GameObject dialog) {
			                                       // The balance read when the dialog opened is passed
			                                       // in, so DoQuench compares against that value, not
			                                       // the balance at confirm time.
			                                       DoQuench(cost, currency, moneyType);
			                                   },
			                                   string.Empty);
		}
	}
	
	/// <summary>
	/// The parameter hides the field of the same name, but level still comes from this pet. The
	/// rate is applied to the recruit price and truncated, e.g. 300 at a rate of 0.5 gives 150.
	/// </summary>
	public int GetQuenchCost (int petType)
	{
        float costRate = 0f;
		if (petType == Logic.FunctionID.PET_RECRUIT_WHITE) 
		{
            costRate = COST.WHITE_PET_QUENCH_RATE;
		}
		else if (petType == Logic.FunctionID.PET_RECRUIT_BLUE)
		{
            costRate = COST.BLUE_PET_QUENCH_RATE;
		}
		else 
		{
            costRate = COST.GOLD_PET_QUENCH_RATE;
		}
        return (int)(ScriptM.Formula<int>("CALC_RECRUIT_GEM", level, petType) * costRate);
	}

    /// <summary>
    /// Same value as the recruit price shown in the descriptions.
    /// </summary>
    public int GetCost ()
    {
        return ScriptM.Formula<int>("CALC_RECRUIT_GEM", level, petType);
    }
	
	private void DoQuench (int cost, int currency, string moneyType)
	{
		// Checks run in order: enough currency, then a free baggage position from GetFreePos(1),
		// then a positive id. The first failure shows its alert and stops.
		if (currency < cost) 
		{
			App.alart.Show(string.Format(L.RecruitedPet_51, moneyType));
			return;
		}
		string freePos = ME.user.baggage.GetFreePos(1);
		if (string.IsNullOrEmpty(freePos))
		{
			App.alart.Show(L.RecruitedPet_52);
			return;
		}
		
		if(ID <= 0)
		{
			App.alart.Show(L.RecruitedPet_53);
			return;
		}
		
		Operation.CmdLineageExtract.Go(ID);
		SoundPlay.Play("ef_btn_029");
	}
	/// <summary>
	/// 刷新
	/// </summary>
	public virtual void RefreshThePet (int onlyAttrib)
	{
		// Compares the gem balance with the refresh price. When short, it opens the recharge
		// dialog instead of sending; onlyAttrib is passed to the command unchanged.
		if (ME.user.QueryGem() < ScriptM.Formula<int>("CALC_INIT_RECRUIT_GEM", level, petType)) 
		{
			MenuFactory.ShowRechargeDialog();
			return;
		}
        Operation.CmdInitPet.Go(ID, onlyAttrib);
	}
	
	public bool CanRefresh ()
	{
        // Same check as RefreshThePet, with no UI.
        if (ME.user.QueryGem() < ScriptM.Formula<int>("CALC_INIT_RECRUIT_GEM", level, petType)) 
		{	
			return false;
		}
		return true;
	}

	/// <summary>
	/// 获得宠物信息 来自服务器的请求
	/// </summary>
	public virtual void FetchThePetInfo()
	{
		// Only sends the request; this object changes only when UpdateThePet is later called with
		// a record.
		Operation.CmdFetchPetData.Go(id);	
	}
	
	/// <summary>
	/// 更新宠物信息 来自服务器的返回和请求
	/// </summary>
	public virtual void UpdateThePet(LPCValue v)
	{
		// A null value is ignored and leaves the current state unchanged.
		if (v != null)
		{
			FillThePet (v);
		}
	}
	
	/// <summary>
	/// 查询宠物模版的style
	/// </summary>
	public int GetThePetStyle()
	{
        // Reads the template on every call; no value is cached.
        int style = PropertyM.QueryMonsterBase(petClassID).Query("style").AsInt;
		return style;
	}
	
	//宠物是否已经发起
	public bool IsRecruitedPet()
	{
        // Scans every position on baggage page 2 and matches by template id, so any carried pet of
        // the same class counts.
        for (int i = 0, size = ME.user.baggage.GetPageSize(2); i < size; ++i)
		{
            string pos = GameUtil.MakePos(2, i);
			Property pet = ME.user.baggage.GetCarryByPos(pos);
			if (pet != null)
			{
				if (pet.GetClassID().Equals(PetClassID))
				{
					return true;
				}
			}
		}
		return false;
	}
	
	public bool CanQuench()
	{
		// Depends on the lineage icon id, which FillThePet sets and the public setter can
		// overwrite.
		if (PetLineageIconId <= 0)
		{
			return false;
		}
		return true;
	}

    //参照方式 先比较主动技能，再比较品级，最后比较技能编号
    private int CompareSkill(int x, int y)
    {
        // Active skills sort first, then lower rank, then lower id. For example, an active rank-3
        // skill 50 comes before a passive rank-1 skill 10, and two passive rank-1 skills 12 and 10
        // sort as 10, 12.
        if(SkillM.IsActiveSkill(x) && !SkillM.IsActiveSkill(y))
        {
            return -1;
        }
        else if(SkillM.IsActiveSkill(y) && !SkillM.IsActiveSkill(x))
        {
            return 1;
        }
        
        if(SkillM.GetSkillRank(x) > SkillM.GetSkillRank(y))
        {
            return 1;
        }
        else if(SkillM.GetSkillRank(x) < SkillM.GetSkillRank(y))
        {
            return -1;
        }
        else
        {
            if(x > y)
            {
                return 1;
            }
            else if(x < y)
            {
                return -1;
            }
            return 0;
        }
    }
}

/// <summary>
/// Codes returned by convert and stored in RecruitedPet.petAttrib.
/// </summary>
public class RecruitedPetAttrib
{
	public const int dark = 0; 
	public const int ice = 1; 
	public const int thunder = 2;
	public const int fire = 3; 
	public const int unknown = 12;
}
