/*
 * Builds the tooltip text for inventory objects as lists of colour-tagged lines, one string per
 * line, with colours written as bracketed hex tags such as "[d9d9d9]". GetDesc and
 * GetItemDesc(Property) sort an object by kind: god, gem, book and devil equipment, normal
 * equipment, lord gifts, chips, recipe papers, lineage items, skill books, fruits, stones and
 * plain items. Each kind then goes to its own builder, which reads config rows, the object's dbase
 * and the current user's state, and formats localized strings from L. Cost figures and property
 * lists come from named ScriptM formulas. The one shared state is proItem: GetItemDesc(Property)
 * sets it, and GetItemDesc(int) later reads it to decide how to show the sell price.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Logic;

public class PropertyDescM
{
    /// <summary>
    /// Roman level suffixes indexed by level minus one; GetSkillBookDesc reads only the first four,
    /// for skill levels 1 to 4.
    /// </summary>
    public   static string[]                     levelEnDesc = { "I", "II", "III", "IV", "V" };

    /// <summary>
    /// Class ids that GetItemDesc(Property) sends to GetSpecialDesc instead of the generic item
    /// builder; membership is tested with List.Contains, so order and duplicates do not matter.
    /// </summary>
    static   List<int>                           specialClassID = new List<int>
    {
        // total gems
        52224, // saffir gem
        52278, // emerald gem
        52279, // ruby gem
        52280, // diamond gem
        // total
        52294, // ancient_chip_pack_1
        // normal
        52329, // normal chip pack
        // special
        52295, // chip pack of holy land
        // equip piece
        52313, // armour piece
        52314, // sword piece
        // book
        52330, // min chip of battle
        52331, // med chip of battle
        52332, // max chip of battle
        52333, // pet growth robot
        52334, // NR attr piece
        52335, // NR talent book
        52336, // NR racialatk book
        52337, // NR con attr potion
        52338, // NR skill book 1
        52339, // NR skill book 2
        52340, // NR learn skill book
        52341, // NR wash skill book
        52342, // NR elixir
        52343, // NR re refine book
        52344, // NR replace book
        52345, // NR steal book
        52346, // NR quick refine book
        52347, // NR pet junzi robot
        52368, // NR add spell limit to 120
        52370, // special
        52371, // special
        52373, // exchange4lineagepoint_drug
        52374, // exchange4lineagepoint_book
        52375, // stable permanent card
        52376, // speed permanent card
        52379, // spellbook work
        52380, // spellbook dex
        52381, // spellbook int
        52382, // spellbook str
        52383, // spellbook bomb
        52384, // chip of legend
        52386,
        52387,
        52388,
        52389,
        52390,
        52391,
        52392,
        52393,

        // lord gift
        57000, // small_lord_rage_medicine            
        57001, // middle_lord_rage_medicine           
        57002, // big_lord_rage_medicine              
        57003, // lord_rage_medicine_helmet           
        57004, // lord_rage_medicine_boots            
        57005, // lord_rage_medicine_cuff             
        57006, // lord_rage_medicine_necklace         
        57007, // lord_rage_medicine_ring             
        57008, // lord_rage_medicine_shoulder         
        57009, // small_golden_knight_grail           
        57010, // middle_golden_knight_grail          
        57011, // big_golden_knight_grail             
        57012, // golden_knight_grail_cap             
        57013, // golden_knight_grail_boots           
        57014, // golden_knight_grail_gauntlets       
        57015, // golden_knight_grail_amulet          
        57016, // golden_knight_grail_finger          
        57017, // golden_knight_grail_mantle          
        57018, // small_elementalmaster_ring          
        57019, // middle_elementalmaster_ring         
        57020, // big_elementalmaster_ring            
        57021, // elementalmaster_ring_tiara          
        57022, // elementalmaster_ring_shoes          
        57023, // elementalmaster_ring_gloves         
        57024, // elementalmaster_ring_necklace       
        57025, // elementalmaster_ring_onyx           
        57026, // elementalmaster_ring_cloak          
        57027, // excalibur                           
        57028, // excalibur_boots                     
        57029, // excalibur_gauntlets                 
        57030, // excalibur_jewelry                   
        57031, // excalibur_ring                      
        57032, // excalibur_cloak                     
        57033, // mightgod_ring_cap                   
        57034, // mightgod_ring_boots                 
        57035, // mightgod_ring_gauntlets             
        57036, // mightgod_ring_trinket               
        57037, // wing_of_might_ring                  
        57038, // cloak_of_might_god                  
        57039, // lord_rage_medicine_lord_shilds      
        57040, // speed up button                     
        57041, // awarakening_iron_piece
        52398, // nirvana miles_book
        52399, // gold miles stone
        52400, // gold miles stone
        52401, // gold miles stone
        52402, // kulou ball
        52404, // dare stone
        52405, // dare stone
        52406, // dare stone
        52407, // dare stone
        52408, // xunlian
        59995, // rainbow ball
    };

    /// <summary>
    /// Class ids whose special description ends with the PropertyDescM_82 sell line instead of
    /// PropertyDescM_34. Some ids here, such as 52296 to 52307 and 52369, are not in
    /// specialClassID. Those reach GetSpecialDesc only when it is called with them directly.
    /// </summary>
    static   List<int>                           specialSellClassID = new List<int>
    {
            52294, // acc
            52329, // normal chip pack
            52295, // chip pack of holy land
            52296,
            52297,
            52298,
            52299,
            52300,
            52301,
            52302,
            52303,
            52304,
            52305,
            52306,
            52307,
            52313, // equip chip
            52314,
            52330,
            52331,
            52332,
            52333,
            52334,
            52335,
            52336,
            52337,
            52338,
            52339,
            52340,
            52341,
            52342,
            52343,
            52344,
            52345,
            52346,
            52347,
            52368,
            52369,
            52370,
            52371,
            52373,
            52374,
            52375,
            52376,
            52379,
            52380,
            52381,
            52382,
            52383,
            52384,
            52386,
            52387,
            52388,
            52389,
            52390,
            52391,
            52392,
            52393,
            52398, // miles
            52399,
            52400,
            52401,
            52402,
            52404,
            52405,
            52406,
            52407,
            52408,
            57040,
            57041,
            59995,
    };

    // BLACKSMITH GEM
    public   static List<string> GetTotemDesc(string pos)
    {
        // Returns two lines at most: a header with tier colour, slot name and current rank, then
        // one upgrade-cost line while the rank is below 95.
        List<string> list = new List<string>();

        string slotName = Logic.EquipM.GetEquipNameByPos(pos);
        // The user's "totem" value maps equipment position to rank; a missing mapping or position
        // counts as rank 0.
        Logic.LPC.LPCValue xrank = ME.user.Query("totem");
        int rank = 0;
        if (xrank != null && xrank.IsMapping && xrank.AsMapping.ContainsKey(pos)) {
            rank = xrank.AsMapping[pos].AsInt;
        }
        // The tier name passed into every format comes from the current rank, not the next one.
        string tierName = ScriptM.Formula<string>("CALC_BAG_TOTEM_COLOR", new object[] { rank });

        int costMoney = 0;
        int costChip = 0;
        // The cost is asked for the next rank (rank + 1); keys missing from the returned mapping
        // leave money or chip at 0.
        Logic.LPC.LPCValue cost = ScriptM.Formula<Logic.LPC.LPCValue>("CALC_TOTEM_UPGRADE_COST", new object[] { ME.user, pos, rank + 1 });
        if (cost != null && cost.IsMapping) {
            if (cost.AsMapping.ContainsKey("money")) {
                costMoney = cost.AsMapping["money"].AsInt;
            }
            if (cost.AsMapping.ContainsKey("chip")) {
                costChip = cost.AsMapping["chip"].AsInt;
            }
        }

        list.Add(string.Format(L.PropertyDescM_1, tierName, slotName, rank));

        // At rank 95 or above no cost line is added, so the list has just the header.
        if (rank < 95)
        {
            // A zero chip cost picks the money-only format; otherwise both money and chip amounts
            // are shown, e.g. money 500 and chip 3 use PropertyDescM_3.
            if (costChip == 0)
            {
                list.Add(string.Format(L.PropertyDescM_2, tierName, costMoney));
            }
            else
            {
                list.Add(string.Format(L.PropertyDescM_3, tierName, costMoney, costChip));
            }
        }

        return list;
    }

    // MISC COMMON
    public   static List<string>                 GetDesc(Logic.Property ob, string rid)
    {
        // Delegates with no role, which makes equipment fall back to looking up the character from
        // rid.
        return GetDesc(null, ob, rid);
    }
    /// <summary>
    /// Dispatches on object kind and returns null when ob is null or matches no branch. The order
    /// of the tests matters: god, gem and book equipment are tested before generic equipment, so
    /// they get their own layouts even if IsEquipment would also accept them.
    /// </summary>
    public   static List<string>                 GetDesc(Logic.Property role, Logic.Property ob, string rid)
    {
        List<string> list = null;
        if (ob != null)
        {
            // gift equip
            if (Logic.PropertyM.IsGodEquip(ob))
            {
                list = GetGodEquipDesc(ob);
            }
            else if (Logic.PropertyM.IsGemEquip(ob))
            {
                list = GetGemEquipDesc(ob);
            }
            else if (Logic.PropertyM.IsBookEquip(ob))
            {
                list = GetBookEquipDesc(ob);
            }
            else if (Logic.PropertyM.IsEquipment(ob) || Logic.PropertyM.IsEquipment(ob.QueryAttrib("class_id")))
            {
                // With a role given, its level drives the level-requirement colour; without one,
                // the role is found from rid.
                if (role == null) {
                    list = GetEquipDesc(ob, rid);
                } else {
                    list = GetEquipDesc(role, ob, rid);
                }
            }
            else if (Logic.PropertyM.IsLordsGift(ob.GetClassID()))
            {
                list = GetLordGiftDesc(ob.GetClassID());
            }
            else if (Logic.PropertyM.IsChip(ob))
            {
                list = GetChipDesc(ob);
            }
            else if (Logic.PropertyM.IsDrug(ob) || Logic.PropertyM.IsItem(ob))
            {
                list = GetItemDesc(ob);
            }

        }
        return list;
    }
	/// <summary>
	/// Set by GetItemDesc(Property) and never cleared. A later direct call of GetItemDesc(int)
	/// therefore still sees the last item passed in.
	/// </summary>
	private static Logic.Property proItem = null;

	public   static List<string>                 GetItemDesc(Logic.Property item)
	{
		// Stored before anything else so the nested GetItemDesc(int) call can check IsSpecialItem
		// on this same object.
		proItem = item;
		List <string> list = null;
        if (item != null)
        {
            // Items whose own class_id reads 0 keep the id inside a nested "dbase" mapping, so
            // that mapping is used as a fallback.
            int iClassId = item.Query<int>("class_id");
            if (iClassId == 0 && item.Query("dbase") != null && item.Query("dbase").AsMapping["class_id"] != null)
            {
                iClassId = item.Query("dbase").AsMapping["class_id"].AsInt;
            }

            // The branches are checked in order, and the first match wins: two fixed class ids,
            // then specialClassID, then the skill-book and ex-skill-book flags, then fruit and
            // stone tests, then the generic builder.
            if (iClassId == 52510)
            {
                list = GetPaperDesc(item);
            }
            else if (iClassId == 52600)
            {
                list = GetLinageDesc(item);
            }
            else if (specialClassID.Contains(iClassId))
            {
                list = GetSpecialDesc(iClassId);
            }
            else if (item.Query("ios_skill_book") != null && item.Query("ios_skill_book").AsInt == 1)
            {
                // Cost display is on and the party-only mode is off, so the full skill-book layout
                // is built.
                list = GetSkillBookDesc(iClassId, (Logic.Dbase)item.dbase, false, true);
            }
            else if (item.Query("ios_ex_skill_book") != null && item.Query("ios_ex_skill_book").AsInt == 1)
            {
                list = GetPetExSkillDesc(iClassId, (Logic.Dbase)item.dbase, true);
            } else if (Logic.PropertyM.IsFruit(proItem)) {
				// Passes the fruit_type string, which GetFruitDesc matches against "dex", "str"
				// and "int".
				list = GetFruitDesc(iClassId, item.Query("fruit_type").AsString);
            }
            else if(Logic.PropertyM.IsStone(proItem))
            {
                // The stone amount held is passed in so the compose line can show amount against
                // requirement.
                list = PropertyDescM.GetStoneDesc(iClassId, proItem.GetAmount());
            }
            else
            {
                list = GetItemDesc(iClassId);
            }
        }
        return list;
    }
    /// <summary>
    /// Returns the entries of arr1 that have no partner in arr2 with the same first and second
    /// integer. Later elements are ignored. For example, arr1 [[5,10],[7,3]] and arr2 [[5,10]] give
    /// [[7,3]]. Each entry is expected to be an array of at least two values.
    /// </summary>
    private static Logic.LPC.LPCArray GetDifferent(Logic.LPC.LPCArray arr1, Logic.LPC.LPCArray arr2)
    {
        Logic.LPC.LPCArray arr = Logic.LPC.LPCValueFactory.CreateArray().AsArray;
        for (int i = 0; i < arr1.Count; i++)
        {
            Logic.LPC.LPCArray tmp1 = arr1[i].AsArray;
            bool find = false;
            for (int j = 0; j < arr2.Count; j++)
            {
                Logic.LPC.LPCArray tmp2 = arr2[j].AsArray;
                if (tmp1[0].AsInt == tmp2[0].AsInt && tmp1[1].AsInt == tmp2[1].AsInt)
                {
                    find = true;
                    break;
                }
            }

            if (!find)
            {
                arr.Add(arr1[i]);
            }
        }
        return arr;
    }

    // CHIP CHIP CHIP
    public static List<string> GetChipEquipDesc(Logic.LPC.LPCMapping v)
    {
        string level;
        List<string> list = new List<string>();

        int classId = v["class_id"].AsInt;
        Dictionary<string, string> headerDic = Logic.EquipM.GetDescTable(classId);
        string color = ColorLPC.GetNGUIColor(headerDic["color"]);
        list.Add(string.Format(L.PropertyDescM_42, color, headerDic["name"], headerDic["equip_type"]));

        // The requirement reduction is read from property 671 in the mapping's "Other" view props;
        // see GetLvLessen.
        int iLvLessen = GetLvLessen(v);
        int iNeedeLv = System.Convert.ToInt32(headerDic["level_request"]);
        string strColor = "[d9d9d9]";

        // The level line turns red when the user's level is below requirement plus reduction; e.g.
        // need 40 and reduction 5 shows red under level 45.
        if (ME.user.Query<int>("level") < (iNeedeLv + iLvLessen))
        {
            strColor = "[df624d]";
        }
        else
        {
            strColor = "[d9d9d9]";
        }
        // A zero reduction uses the single-number format; otherwise both base requirement and
        // reduction are printed.
        if (iLvLessen == 0)
        {
            level = string.Format(L.PropertyDescM_43, ColorLPC.GetNGUIColor(strColor), iNeedeLv);
        }
        else
        {
            level = string.Format(L.PropertyDescM_44, ColorLPC.GetNGUIColor(strColor), iNeedeLv, iLvLessen);
        }
        list.Add(level);

        Dictionary<string, string[]> d = Logic.EquipM.GetPropDescTable(v);
        string[] normal = d["normal"];
        // Base stats are joined onto one line, with PropertyDescM_46 between entries but not after
        // the last; e.g. three stats give "a, b, c"-style output with two separators.
        level = string.Format(L.PropertyDescM_45, "[d9d9d9]");
        int idx = 0;
        foreach (string a in normal)
        {
            idx++;
            level = level + "[d9d9d9]" + string.Format("{0}", a);
            if (idx < normal.Length)
            {
                level += L.PropertyDescM_46;
            }
        }
        list.Add(level);

        // Each of these lines is added only when the chip's class id belongs to a set part list
        // and the player does not own the pet named by the matching L.PetM key.
        if (BaggageContainerUI.diabloParts.Contains(classId) && !Logic.PetM.IsOwnPet(L.PetM_14))
        {
            list.Add(L.PropertyDescM_90);
        }
        if (BaggageContainerUI.mephistoParts.Contains(classId) && !Logic.PetM.IsOwnPet(L.PetM_15))
        {
            list.Add(L.PropertyDescM_136);
        }

        if (BaggageContainerUI.tairieParts.Contains(classId) && !Logic.PetM.IsOwnPet(L.PetM_17))
        {
            list.Add(L.PropertyDescM_149);
        }

        if (BaggageContainerUI.mechassaultParts.Contains(classId) && !Logic.PetM.IsOwnPet(L.PetM_18))
        {
            list.Add(L.PropertyDescM_148);
        }

        bool bAvailable = false;
        // Part N (index N-1) of bulkathosEquipID counts as available once the lord-pet step is at
        // least N. For example, step 2 unlocks the first two parts only.
        int step = Logic.ActivityM.GetLordPetStep();
        if (classId == BaggageM.bulkathosEquipID[0] && step >= 1 ||
            classId == BaggageM.bulkathosEquipID[1] && step >= 2 ||
            classId == BaggageM.bulkathosEquipID[2] && step >= 3 ||
            classId == BaggageM.bulkathosEquipID[3] && step >= 4)
        {
            bAvailable = true;
        }
        // A locked part with an entry in bulkathosParts gets that entry's text as an extra line.
        if (BaggageM.bulkathosParts.ContainsKey(classId) && !bAvailable)
        {
            list.Add(BaggageM.bulkathosParts[classId]);
        }

        int sellPrice = 0;

        Dbase d2 = PropertyM.QueryItemBase(classId);
        // The sell price defaults to 0 when the item base lacks "sell_price/money".
        sellPrice = d2.Query("sell_price/money", 0);
        int special = d2.Query("is_special_item", 0);

        // Items flagged is_special_item show the special sell line with no price.
        if (special == 1)
        {
            level = string.Format(L.PropertyDescM_48, "[d9d9d9]");
        }
        else
        {
            level = string.Format(L.PropertyDescM_49, "[d9d9d9]", sellPrice);
        }
        list.Add(level);

        // Only the "other" group is printed here; null or empty strings are skipped and the rest
        // get the header colour prefix.
        string[] otherarr = new string[] { "other" };
        foreach (string others in otherarr)
        {
            foreach (string other in d[others])
            {
                if (other == null || other == string.Empty)
                {
                    continue;
                }
                else
                {
                    list.Add(color + other);
                }
            }
        }
        // Bulkathos equipment gets its extra property lines last.
        if (BaggageM.bulkathosEquipID.Contains(classId))
        {
            list.AddRange(Logic.PropertyM.GetBulkathOtherProp(classId));
        }

        return list;
    }

    /// <summary>
    /// Builds three header lines and a blank line: name, owned versus needed amount for composing,
    /// and the decompose yield. After them comes a body that depends on the chip type. An unknown
    /// type leaves the body empty.
    /// </summary>
    public static List<string> GetChipDesc(Logic.Property ob)
    {
        List<string> list = new List<string>();
        int chipId = ob.Query<int>("equip_chip_id");
        IRow chipRow = GameConfig_equip_chip.instance.FindByKey("id", ob.Query<int>("equip_chip_id"));
        Logic.LPC.LPCValue extraData = ob.Query<Logic.LPC.LPCValue>("extra_data");
        string color = Logic.EquipChipM.GetColor(chipId);
        string cmpName = Logic.EquipChipM.GetCmpName(chipId);
        int cmpNeedAmount = Logic.EquipChipM.GetCmpNeedAmount(chipId);
        int dcmpAmount = Logic.EquipChipM.GetDcmpAmount(chipId);

        if (Logic.EquipChipM.GetType(chipId) == "equip")
        {
            // Equip and suit chips share one layout; both read the equipment snapshot stored in
            // extra_data.
            list = GetChipEquipDesc(extraData.AsMapping);
        }
        else if (Logic.EquipChipM.GetType(chipId) == "suit")
        {
            list = GetChipEquipDesc(extraData.AsMapping);
        }
        else if (Logic.EquipChipM.GetType(chipId) == "book")
        {
            // A book chip's "arg" column is an LPC string whose "id" key gives the book class.
            // That class's equipment row supplies the dbase, so the book can be described at its
            // max level.
            int bookClassId = Logic.LPC.LPCRestoreString.RestoreFromString(chipRow.Query<string>("arg")).AsMapping["id"].AsInt;
            Logic.LPC.LPCValue bookDbase = Logic.LPC.LPCRestoreString.RestoreFromString(GameConfig_equipment.instance.FindByKey("class_id", bookClassId).Query<string>("dbase"));
            // Equip type 23 is passed as a constant, and the joined multi-line string becomes one
            // list entry.
            list.Add(GetBookEquipMaxLevelDesc(bookDbase.AsMapping["book_prop"].AsString, bookDbase.AsMapping["max_level"].AsInt, cmpName, 23, bookDbase.AsMapping["color"].AsInt));
        }

        // The header is built in a separate list so it goes ahead of the body returned by the
        // branch above.
        List<string> result = new List<string>();
        result.Add(string.Format("{0}{1}", color, chipRow.Query<string>("name")));
        result.Add(string.Format(L.PropertyDescM_130, "[d9d9d9]", ob.Query<int>("amount"), cmpNeedAmount, cmpName));
        result.Add(string.Format(L.PropertyDescM_131, "[d9d9d9]", dcmpAmount));
        result.Add(string.Empty);
        result.AddRange(list);
        return result;
    }

    /// <summary>
    /// Returns four lines: a coloured name header, one line chosen by the fruit type, a fixed line
    /// and the apply description. Any type other than "dex", "str" or "int" gets the
    /// PropertyDescM_124 line.
    /// </summary>
    public static List<string> GetFruitDesc(int class_id, string type)
    {
        List<string> list = new List<string>();
        Dictionary<string, string> headerDic = Logic.ItemM.GetDescTable(class_id);
        string color = ColorLPC.GetNGUIColor(headerDic["color"]);
        list.Add(string.Format(color + L.PropertyDescM_120, headerDic["name"]));
        if (type == "dex")
        {
            list.Add(string.Format(L.PropertyDescM_121));
        }
        else if (type == "str")
        {
            list.Add(string.Format(L.PropertyDescM_122));
        }
        else if (type == "int")
        {
            list.Add(string.Format(L.PropertyDescM_123));
        }
        else
        {
            list.Add(string.Format(L.PropertyDescM_124));
        }
        list.Add(string.Format(L.PropertyDescM_125));
        list.Add(color + headerDic["apply_desc"]);
        return list;
    }

    // Gift
    private static List<string>                  GetLinageDesc(Logic.Property item)
    {
        Logic.Char rc = Logic.Rid.FindObjectByRid(PlayerSelector.singleton.selectedRid) as Logic.Char;
        if (null == rc) {
            rc = Logic.ME.user;
        }

        List<string> list = new List<string>();
        int classId = item.Query<int>("class_id");
        Dictionary<string, string> headerDic = Logic.ItemM.GetDescTable(classId);
        int lineageId = item.Query<int>("lineage_id");
        string name = Logic.LineageM.GetLineageName(lineageId);
        // Derived with integer division; e.g. max level 27 gives (27 - 2) / 5 - 1 = 4, and max
        // level 12 gives 1.
        int star = (Logic.LineageM.GetLineageMaxLevel(lineageId) - 2) / 5 - 1;

        // The skill colour table is indexed by rarity minus one, so rarity 1 maps to index 0.
        string color = Logic.SkillM.GetSkillColor(Logic.LineageM.GetLineageRarity(lineageId) - 1);
        list.Add(string.Format(L.PropertyDescM_7, color, name, headerDic["name"]));
        list.Add(string.Format(L.PropertyDescM_8, ColorLPC.GetNGUIColor(color), name, "[d9d9d9]"));
        int iPrice = 0;
        Dbase d2 = PropertyM.QueryItemBase(classId);
        iPrice = d2.Query("sell_price/money", 0);
        list.Add(string.Format(L.PropertyDescM_9, "[d9d9d9]", iPrice));

        // Properties are taken at the real level that matches the maximum level, so the tooltip
        // always shows the fully grown lineage.
        Logic.LPC.LPCValue lprop_effect = Logic.LineageM.GetLineageProperty(lineageId, Logic.LineageM.GetLineageRealLevel(Logic.LineageM.GetLineageMaxLevel(lineageId)));
        int idx = 0;
        foreach (Logic.LPC.LPCValue vv in lprop_effect.AsArray.Values)
        {
            string str = string.Empty;
            // The last property goes on its own line in the star colour; all earlier ones use the
            // rarity colour format.
            if (idx == lprop_effect.AsArray.Count - 1)
            {
                str = string.Format("\n{0}{1}", Logic.SkillM.GetSkillColor(star), Logic.PropM.GetPropDesc(vv.AsMapping["prop"]));
            }
            else
            {
                str = string.Format(L.PropertyDescM_10, color, Logic.PropM.GetPropDesc(vv.AsMapping["prop"]));
            }

            if (str != string.Empty)
            {
                list.Add(str);
            }
            idx++;
        }

        // Skill lines depend on the chosen character and the star value, so the same item can read
        // differently for different characters.
        List<string> skillDescList = Logic.SkillM.GetLineageSkillDesc(rc, star, Logic.LineageM.GetLineageSkill(lineageId));
        if (skillDescList != null && skillDescList.Count > 0)
        {
            list.AddRange(skillDescList);
        }

        return list;
    }



    /// <summary>
    /// Returns an empty list when the skill id has no ex-skill row, including the -1 that the dbase
    /// overload passes when "ex_skill_id" is missing.
    /// </summary>
    public static List<string> GetPetExSkillDesc(int iClassId, int skillId, bool showCost)
    {
        List<string> list = new List<string>();
        IRow skillRow = GameConfig_ios_ex_skills.instance.FindByKey("id", skillId);
        if (skillRow == null)
        {
            return list;
        }

        string color = ColorLPC.GetNGUIColor(skillRow.Query<int>("color"));
        string strSkillName = skillRow.Query<string>("name");
        int ingnoreTime = skillRow.Query<int>("upgrade_time");

        // The header reads the item's desc table twice, once for its name and once for its type.
        list.Add(string.Format(L.PropertyDescM_126, color, strSkillName, Logic.ItemM.GetDescTable(iClassId)["name"], Logic.ItemM.GetDescTable(iClassId)["item_type"]));
        list.Add(string.Format(L.PropertyDescM_15, "[d9d9d9]", string.Empty, strSkillName));
        // The upgrade-cost line is optional; the learn-point line is always added.
        if (showCost)
        {
            list.Add(string.Format(L.PropertyDescM_16, "[d9d9d9]", Logic.SkillM.GetExSkillUpgradeCost(skillId)));
        }
        list.Add(string.Format(L.PropertyDescM_17, "[d9d9d9]", Logic.SkillM.GetExSkillLearnPoint(skillId)));

        list.Add(string.Format("{0}{1}", color, strSkillName));
        // The same upgrade_time value fills two placeholders in the SkillM_58 format.
        list.Add(string.Format(L.SkillM_58, color, ingnoreTime, string.Empty, ingnoreTime));

        string strPropFormula = skillRow.Query<string>("prop");
        if (!string.IsNullOrEmpty(strPropFormula))
        {
            // The skill's "prop" column names a formula that is evaluated with upgrade_time, and
            // each returned entry that carries a "prop" becomes one bonus line.
            Logic.LPC.LPCValue address = ScriptM.Formula<Logic.LPC.LPCValue>(strPropFormula, new object[] { ingnoreTime });
            for (int i = 0; i < address.AsArray.Count; i++)
            {
                Logic.LPC.LPCValue value = address.AsArray[i].AsMapping["prop"];
                if (value == null) { continue; }
                string strAttri = Logic.PropM.GetPropDesc(value);
                list.Add(string.Format("{0}{1}{2}", color, L.SkillM_60, strAttri));
            }
        }

        return list;
    }

    public static List<string> GetPetExSkillDesc(int iClassId, Logic.Dbase dbaseTemp, bool showCost)
    {
        // A missing "ex_skill_id" leaves -1, which yields an empty list from the row lookup.
        int iSkillId = -1;
        if (dbaseTemp.Query("ex_skill_id") != null)
        {
            iSkillId = dbaseTemp.Query("ex_skill_id").AsInt;
        }
        return GetPetExSkillDesc(iClassId, iSkillId, showCost);
    }
    // Apply for learned skill
    public static List<string> GetSkillBookDesc(int iClassId, Logic.Dbase dbaseTemp, bool onlyGetPaty, bool showCost)
    {
        // Forwards with isVipShop false.
        return GetSkillBookDesc(iClassId, dbaseTemp, onlyGetPaty, showCost, false);
    }
    /// <summary>
    /// Builds a skill-book tooltip for the selected character, or the user if none is selected.
    /// Returns an empty list if the dbase lacks skill_id or skill_level. When onlyGetPaty is true
    /// it returns exactly two entries, the coloured name and the learn point as text, and skips the
    /// rest of the layout.
    /// </summary>
    public static List<string> GetSkillBookDesc(int iClassId, Logic.Dbase dbaseTemp, bool onlyGetPaty, bool showCost, bool isVipShop)
    {
        List<string> list = new List<string>();
        List<string> list2 = new List<string>();

        string rid = string.Empty;
        // Without a PlayerSelector the user's own rid is used. A rid that does not resolve to a
        // Char also falls back to the user.
        if (null == PlayerSelector.singleton) {
            rid = Logic.ME.GetRid();
        } else {
            rid = PlayerSelector.singleton.selectedRid;
        }
        Logic.Char rc = Logic.Rid.FindObjectByRid(rid) as Logic.Char;
        if (null == rc) {
            rc = Logic.ME.user;
        }

        int iSkillLevel = -1;
        int iSkillId = -1;
        if (dbaseTemp.Query("skill_level") != null)
        {
            iSkillLevel = dbaseTemp.Query("skill_level").AsInt;
        }
        if (dbaseTemp.Query("skill_id") != null)
        {
            iSkillId = dbaseTemp.Query("skill_id").AsInt;
        }
        if (iSkillId == -1 || iSkillLevel == -1)
        {
            return list;
        }
        // The skill's own description lines are built first and kept in list, then appended after
        // the header lines in list2.
        list = Logic.SkillM.GetSkillDesc (rc, iSkillId, iSkillLevel, iSkillLevel, false);
        string strSkillName = string.Empty;
        string strSkillDesc = string.Empty;
        Logic.Dbase dbase = SkillM.GetSkillInfo(iSkillId);
        string k1 = dbase.Query("name", string.Empty);
        // A skill-name override row, when present, replaces the composed "skill name + item name +
        // numeral" title.
        IRow row = GameConfig_moor_skill_desc.FindByKey(iSkillId);
        if (row != null)
        {
            strSkillName = row.Query<string>("skill_name");
            strSkillDesc = row.Query<string>("skill_desc");
        }
        // skillLevelDesc is indexed directly by the level, so the level must be a valid index
        // there.
        string level = Logic.SkillM.skillLevelDesc[iSkillLevel];
        string color = Logic.SkillM.GetSkillColor(iSkillLevel);

        int iExSkillPoint = 0;
        GetSkillLearnPoint(iSkillLevel, ref iExSkillPoint);
        Dictionary<string, string> headerDic = Logic.ItemM.GetDescTable(iClassId);
        string sNum = string.Empty;
        // Only levels 1 to 4 get a Roman numeral suffix; other levels get an empty suffix.
        if (iSkillLevel > 0 && iSkillLevel < 5)
        {
            sNum = levelEnDesc[iSkillLevel - 1];
        }

        if (onlyGetPaty)
        {
            if (!string.IsNullOrEmpty(strSkillName))
            {
                list2.Add(string.Format("{0}{1}", color, strSkillName));
            }
            else
            {
                list2.Add(string.Format("{0}{1}{2}{3}", color, k1, headerDic["name"], sNum));
            }
            list2.Add(iExSkillPoint.ToString());
            return list2;
        }

        // use skill type replace item type

        string attrib = SkillM.GetAttribDesc(iSkillId);
        // An empty attribute, or one equal to PropertyDescM_11, falls back to the item type from
        // the item table. Any other attribute is wrapped in PropertyDescM_12.
        if (string.IsNullOrEmpty(attrib) || attrib.Equals(L.PropertyDescM_11))
        {
            attrib = headerDic["item_type"];
        }
        else
        {
            attrib = string.Format(L.PropertyDescM_12, attrib);
        }

        if (!string.IsNullOrEmpty(strSkillName))
        {
            list2.Add(string.Format(L.PropertyDescM_13, color, strSkillName, attrib));
        }
        else if (isVipShop)
        {
            list2.Add(string.Format(L.PropertyDescM_14, "[8e8e8e]", k1, headerDic["name"], sNum, attrib, L.CALC_VIP_SHOP_GOODS_DESC_203));
        }
        else
        {
            list2.Add(string.Format(L.PropertyDescM_14, color, k1, headerDic["name"], sNum, attrib, string.Empty));
        }
        list2.Add(string.Format(L.PropertyDescM_15, "[d9d9d9]", level, k1));
        // The growth-point cost is shown only when costs are wanted and the target is a character
        // other than the user.
        if (showCost && !object.ReferenceEquals (rc, ME.user))
        {
            int cost = GetExpendGrowthPoint(iSkillLevel, rc);
            list2.Add(string.Format(L.PropertyDescM_16, "[d9d9d9]", cost));
        }
        list2.Add(string.Format(L.PropertyDescM_17, "[d9d9d9]", iExSkillPoint));
        if (!string.IsNullOrEmpty(strSkillDesc))
        {
            list2.Add(string.Format("{0}\n", strSkillDesc));
        }
        if (list != null && list.Count > 0)
        {
            list2.AddRange(list);
        }

        return list2;
    }

    /// <summary>
    /// Describes a recipe paper. Its header merges the paper's own item row with the row of the
    /// equipment it makes (equip_class_id), then come required materials, the result's stats, a
    /// rarity star line and suit information.
    /// </summary>
    private static List<string>                  GetPaperDesc(Logic.Property paper)
    {
        List<string> list = new List<string>();

        int classId = paper.Query<int>("class_id");
        Dictionary<string, string> headerDic = Logic.ItemM.GetDescTable(classId);
        Dictionary<string, string> paperDic = Logic.EquipM.GetDescTable(paper.Query<int>("equip_class_id"));

        int sellPrice = 0;

        Dbase d2 = PropertyM.QueryItemBase(classId);
        sellPrice = d2.Query("sell_price/money", 0);

        list.Add(string.Format(L.PropertyDescM_18, paperDic["color"], headerDic["name"], paperDic["name"], headerDic["item_type"], sellPrice));
        // The second argument to Query is passed as true. Material lines appear only when the
        // result is a non-empty array, each as "name xamount".
        Logic.LPC.LPCValue request = paper.Query("request_items", true);
        if (request != null && request.IsArray && request.AsArray.Count > 0)
        {
            list.Add(L.PropertyDescM_19);
            foreach (Logic.LPC.LPCValue v in request.AsArray.Values)
            {
                list.Add(string.Format("{0} x{1}", v.AsMapping["name"].AsString, v.AsMapping["amount"].AsInt));
            }
        }
        list.Add(string.Format(L.PropertyDescM_20, paperDic["name"]));

        string color = ColorLPC.GetNGUIColor(paperDic["color"]);
        list.Add(string.Format(L.PropertyDescM_21, color, paperDic["level_request"]));
        list.Add(string.Format(L.PropertyDescM_22, color, paperDic["equip_type"]));

        // "rarity" sets the number of ★ characters; e.g. 3 gives "★★★". Zero or less adds no line.
        int iUpgradeCount = paper.Query<int>("rarity");
        if (iUpgradeCount > 0)
        {
            list.Add(string.Format(L.PropertyDescM_23, color) + string.Empty.PadLeft(iUpgradeCount, '★'));
        }
        Dictionary<string, string[]> d = Logic.EquipM.GetPropDescTable(paper.dbase.QueryEntireDbase());
        foreach (string other in d["other"])
        {
            list.Add(color + other);
        }
        // The suit header always shows 0 equipped parts, e.g. "(0/5)", and every part is listed in
        // grey, because a paper is not worn.
        Logic.LPC.LPCValue suit = paper.Query("suit");
        if (suit != null && suit.IsMapping)
        {
            int iSuitId = suit.AsMapping["suit_id"].AsInt;
            List<int> mm = Logic.EquipM.GetAllSuitParts(iSuitId);
            list.Add("  ");
            list.Add(string.Format("{0}{1}(0/{2})", color, Logic.EquipM.GetSuitName(iSuitId), mm.Count));
            for (int i = 0; i < mm.Count; i++)
            {
                list.Add("[8e8e8e]" + Logic.EquipM.GetSuitPartName(mm[i]));
            }
            Logic.LPC.LPCValue props = paper.Query("suit_props");
            if (props != null && props.IsMapping)
            {
                list.Add("  ");
                // Suit tiers are keyed by the number of parts needed and are sorted ascending so
                // each tier can be compared with the tiers below it.
                List<int> suitSortList = new List<int>();
                foreach (int key in props.AsMapping.Keys)
                {
                    suitSortList.Add(key);
                }
                suitSortList.Sort();
                for (int k = 0; k < suitSortList.Count; k++)
                {
                    int iSort = suitSortList[k];
                    string c = "[8e8e8e]";
                    Logic.LPC.LPCValue v = props.AsMapping[iSort];
                    // The lowest tier lists all its properties.
                    if (k == 0)
                    {
                        for (int j = 0; j < v.AsArray.Count; j++)
                        {
                            list.Add(string.Format(L.PropertyDescM_24, iSort, Logic.PropM.GetPropDesc(v.AsArray[j]), c));
                        }
                    }
                    else
                    {
                        // Each higher tier has every lower tier's properties removed through
                        // GetDifferent, so only new bonuses appear. For example, tier 2 [[a,5]]
                        // and tier 4 [[a,5],[b,3]] print only [b,3] for tier 4.
                        Logic.LPC.LPCArray avv = v.AsArray;
                        for (int i = k - 1; i >= 0; i--)
                        {
                            Logic.LPC.LPCArray arr1 = avv;
                            Logic.LPC.LPCArray arr2 = props.AsMapping[suitSortList[i]].AsArray;
                            avv = GetDifferent(arr1, arr2);
                        }
                        for (int i = 0; i < avv.Count; i++)
                        {
                            list.Add(string.Format(L.PropertyDescM_25, iSort, Logic.PropM.GetPropDesc(avv[i]), c));
                        }
                    }
                }
            }
        }
        return list;
    }
    // SPECIAL
	public   static List<string>                 GetSpecialDesc(int iClassId, bool isShowType = true)
    {
        List<string> list = new List<string>();
        Dictionary<string, string> headerDic = Logic.ItemM.GetDescTable(iClassId);
        string color = ColorLPC.GetNGUIColor(headerDic["color"]);
        // isShowType false uses the shorter header without item type; the recursive 52329 call
        // below relies on that.
        if (isShowType) {
            list.Add(string.Format(L.PropertyDescM_26, color, headerDic["name"], headerDic["item_type"]));
        } else {
            list.Add(string.Format(L.PropertyDescM_103, color, headerDic["name"]));
        }

        if (iClassId == 52224)
        {
            list.Add(string.Format(L.PropertyDescM_27, color));
        }
        if (iClassId == 52278)
        {
            list.Add(string.Format(L.PropertyDescM_28, color));
        }
        if (iClassId == 52279)
        {
            list.Add(string.Format(L.PropertyDescM_29, color));
        }
        if (iClassId == 52280)
        {
            list.Add(string.Format(L.PropertyDescM_30, color));
        }

        if (iClassId == 52294)
        {
            list.Add(string.Format(L.PropertyDescM_81, "[d9d9d9]"));

        }
        if (iClassId == 52329)
        {
            list.Add(string.Format(L.PropertyDescM_91, "[d9d9d9]"));

        }
        if (iClassId == 52295)
        {
            list.Add(string.Format(L.PropertyDescM_83, "[d9d9d9]"));
        }
        if (iClassId == 52375)
        {
            list.Add(string.Format(L.PropertyDescM_133, "[d9d9d9]"));
        }
        if (iClassId == 52376)
        {
            list.Add(string.Format(L.PropertyDescM_134, "[d9d9d9]"));
        }
        if (iClassId == 52296 || iClassId == 52297 || iClassId == 52298)
        {
            list.Add(string.Format(L.PropertyDescM_84, "[d9d9d9]"));
        }
        if (iClassId == 52299 || iClassId == 52300 || iClassId == 52301)
        {
            list.Add(string.Format(L.PropertyDescM_85, "[d9d9d9]"));
        }
        if (iClassId == 52302 || iClassId == 52303 || iClassId == 52304)
        {
            list.Add(string.Format(L.PropertyDescM_86, "[d9d9d9]"));

        }
        if (iClassId == 52305 || iClassId == 52306 || iClassId == 52307)
        {
            list.Add(string.Format(L.PropertyDescM_87, "[d9d9d9]"));
        }

        if (iClassId == 52313)
        {
            list.Add(string.Format(L.PropertyDescM_88, "[d9d9d9]"));

        }

        if (iClassId == 52314)
        {
            list.Add(string.Format(L.PropertyDescM_89, "[d9d9d9]"));

        }
        if (iClassId == 52330 || iClassId == 52331 || iClassId == 52332)
        {
            list.Add(string.Format(L.PropertyDescM_97, "[d9d9d9]"));
        }
        if (iClassId == 52373 || iClassId == 52374)
        {
            list.Add(string.Format(L.PropertyDescM_132, "[d9d9d9]"));
        }

        if (iClassId == 52334 || iClassId == 52335 || iClassId == 52336 || iClassId == 52337 || iClassId == 52338 || 
            iClassId == 52339 || iClassId == 52340 || iClassId == 52341 || iClassId == 52342 || iClassId == 52369 || 
            iClassId == 52370 || iClassId == 52371 || iClassId == 52379 || iClassId == 52380 || iClassId == 52381 ||
            iClassId == 52382 || iClassId == 52383 || iClassId == 52384 ||

            iClassId == 57000 || iClassId == 57001 || iClassId == 57002 || iClassId == 57003 || iClassId == 57004 ||
            iClassId == 57005 || iClassId == 57006 || iClassId == 57007 || iClassId == 57008 || iClassId == 57009 ||
            iClassId == 57010 || iClassId == 57011 || iClassId == 57012 || iClassId == 57013 || iClassId == 57014 ||
            iClassId == 57015 || iClassId == 57016 || iClassId == 57017 || iClassId == 57018 || iClassId == 57019 ||
            iClassId == 57020 || iClassId == 57021 || iClassId == 57022 || iClassId == 57023 || iClassId == 57024 ||
            iClassId == 57025 || iClassId == 57026 || iClassId == 57027 || iClassId == 57028 || iClassId == 57029 ||
            iClassId == 57030 || iClassId == 57031 || iClassId == 57032 || iClassId == 57033 || iClassId == 57034 ||
            iClassId == 57035 || iClassId == 57036 || iClassId == 57037 || iClassId == 57038 || iClassId == 57039)
        {
            list.Add(string.Format(L.PropertyDescM_98, "[d9d9d9]"));
        }

        if (iClassId == 52333 || iClassId == 52368 || iClassId == 52398 || iClassId == 52408 || 
            iClassId == 57040 || iClassId == 57041)
        {
            list.Add(string.Format(L.PropertyDescM_99, "[d9d9d9]"));
        }
		if (iClassId == 52399 || iClassId == 52400 || iClassId == 52401)
        {
			list.Add(string.Format(L.PropertyDescM_137, "[d9d9d9]"));
        }
		if (iClassId == 52402 || iClassId == 59995)
        {
			list.Add(string.Format(L.PropertyDescM_138, "[d9d9d9]"));
        }
        if (iClassId == 52404)
        {
            list.Add(string.Format(L.PropertyDescM_139, "[d9d9d9]"));
        }
        if (iClassId == 52405)
        {
            list.Add(string.Format(L.PropertyDescM_140, "[d9d9d9]"));
        }
        if (iClassId == 52406)
        {
            list.Add(string.Format(L.PropertyDescM_141, "[d9d9d9]"));
        }
        if (iClassId == 52407)
        {
            list.Add(string.Format(L.PropertyDescM_142, "[d9d9d9]"));
        }

        if (iClassId == 52343 || iClassId == 52344 || iClassId == 52345 || iClassId == 52346 || iClassId == 52347)
        {
            list.Add(string.Format(L.PropertyDescM_100, "[d9d9d9]"));
        }

        // Items with a "race_origin" base value show their apply description here, inside
        // PropertyDescM_135, and get a fixed cost line of 100. They skip the plain apply line
        // further down.
        if (PropertyM.BasicQuery (iClassId, "race_origin") != null) {
            list.Add (string.Format (L.PropertyDescM_135, "[d9d9d9]", headerDic ["apply_desc"]));
        }
        if (iClassId == 52224 || iClassId == 52279)
        {
            list.Add(string.Format(L.PropertyDescM_31, "[d9d9d9]"));
        }
        if (iClassId == 52278)
        {
            list.Add(string.Format(L.PropertyDescM_32, "[d9d9d9]"));
        }
        if (iClassId == 52280)
        {
            list.Add(string.Format(L.PropertyDescM_33, "[d9d9d9]"));
        }

        if (PropertyM.BasicQuery(iClassId, "race_origin") != null)
        {
            list.Add(string.Format(L.PropertyDescM_16, "[d9d9d9]", 100));
        }
        
        // Ids in specialSellClassID get the PropertyDescM_82 sell line; all others get
        // PropertyDescM_34.
        if (specialSellClassID.Contains(iClassId))
        {
            list.Add(string.Format(L.PropertyDescM_82, "[d9d9d9]"));
        }
        else
        {
            list.Add(string.Format(L.PropertyDescM_34, "[d9d9d9]"));
        }

        if (PropertyM.BasicQuery(iClassId, "race_origin") == null)
        {
            list.Add(string.Format("{0}{1}", "[d9d9d9]", headerDic["apply_desc"]));
        }

        // Class 52294 also embeds the 52329 description. Its first line is extended with how many
        // 52294 items the user's baggage holds, and its other lines follow unchanged. This does
        // not recurse further, because only 52294 triggers it.
        if (iClassId == 52294)
        {
            List<string> strList = GetSpecialDesc(52329,false);
            int iAmount = ME.user.baggage.GetItemNumber(iClassId);
            list.Add("\n" + strList[0] + L.PropertyDescM_104 + iAmount +L.PropertyDescM_105);
            for (int i = 1; i < strList.Count; i++)
            {
                list.Add(strList[i]);
            }
            
        }
        
        return list;
    }
    // Stone
	public	 static List<string>				 GetStoneDesc(int iClassId, int amount)
	{
		List<string> list = new List<string>();
		IRow itemRow = GameConfig_item.FindByClassId(iClassId);
		Logic.LPC.LPCValue value = Logic.LPC.LPCRestoreString.RestoreFromString(itemRow.Query<string>("dbase"));

		string name = itemRow.Query<string>("name");
		string color = ColorLPC.GetNGUIColor(value.AsMapping["color"].AsInt);
		int petNum = 0;
		// The pet id comes from the first key present, in the order devil_stone, lords_stone,
		// elite_stone; if none is present it stays 0.
		if (value.AsMapping["devil_stone"] != null) {
			petNum = value.AsMapping["devil_stone"].AsInt;
		} else if (value.AsMapping["lords_stone"] != null){
			petNum = value.AsMapping["lords_stone"].AsInt;
		} else if (value.AsMapping["elite_stone"] != null){
			petNum = value.AsMapping["elite_stone"].AsInt;
		}
		
		IRow stoneRow = GameConfig_ios_pet.instance.FindByKey("id", petNum);
		string petname = stoneRow.Query<string>("name");
		
		list.Add(string.Format(L.PropertyDescM_103, color, name));
		list.Add(string.Format(L.PropertyDescM_106, "[d9d9d9]", amount.ToString(), value.AsMapping["compose_need"].AsInt, petname));
		list.Add(string.Format(L.PropertyDescM_107, "[d9d9d9]", value.AsMapping["decompose_gsp"].AsInt));
		
		list.Add(string.Empty);
		
		list.AddRange(GetStonePetDesc(petNum));
		return list;
	}
	
	/// <summary>
	/// Builds the pet block as separate lines, with name and style, power, short description, four
	/// base stats, talent group, lineages and initial skills. GetPetDesc builds the same content as
	/// one string with different format keys.
	/// </summary>
	public static List<string> GetStonePetDesc(int iPetID)
	{
		List<string> list = new List<string>();
		
		IRow stoneRow = GameConfig_ios_pet.instance.FindByKey("id", iPetID);
		IRow monsterRow = GameConfig_monster.instance.FindByKey("class_id", stoneRow.Query<int>("class_id"));

		string petname = stoneRow.Query<string>("name");
		string color = ColorLPC.GetNGUIColor(stoneRow.Query<int>("color"));
		
		Dbase talentRow = Logic.TalentM.GetTalentGroupInfo(monsterRow.Query<string>("race"));		
		string talentGroup = talentRow.Query<string>("name");
		
		string lineage = string.Empty;
		int petLineageID = 0;
		// Lineage names are appended with the PetStore_22 format per key, and the last character
		// of the joined text is then cut off. An empty lineage string skips this and leaves the
		// text empty.
		Logic.LPC.LPCValue lineageValue = Logic.LPC.LPCRestoreString.RestoreFromString(stoneRow.Query<string>("lineage"));
		if (lineageValue.AsString != string.Empty)
		{
			foreach (int i in lineageValue.AsMapping.Keys)
			{
				petLineageID = i;
				lineage += string.Format(L.PetStore_22, Logic.LineageM.GetLineageName(i));
			}
			lineage = lineage.Substring(0, lineage.Length - 1);
		}
		else
		{
			lineage = string.Empty;
		}
		
		List<int> skillNameList = new List<int>();
		List<int> skillLevelList = new List<int>();
		// Skill ids are collected first; the "init_skills" string is then parsed again for each id
		// to read its level, keeping both lists in the same order.
		foreach (int i in Logic.LPC.LPCRestoreString.RestoreFromString(stoneRow.Query<string>("init_skills")).AsMapping.Keys)
		{
			skillNameList.Add(i);
		}
		
		for (int i = 0; i < skillNameList.Count; i++)
		{
			int skillId = skillNameList[i];
			
			int skillLevel = Logic.LPC.LPCRestoreString.RestoreFromString(stoneRow.Query<string>("init_skills")).AsMapping[skillId].AsInt;
						
			skillLevelList.Add(skillLevel);
		}
		
		string skillDesc = string.Empty;
		list.Add(string.Format(L.PropertyDescM_108, color, petname, Logic.MonsterStyle.GetStyleCN(monsterRow.Query<int>("style"))));
		list.Add(string.Format(L.PropertyDescM_109, "[d9d9d9]", stoneRow.Query<int>("power_pet")));
		list.Add(string.Format(L.PropertyDescM_110, "[d9d9d9]", stoneRow.Query<string>("short_desc")));
		list.Add(string.Format(L.PropertyDescM_111, color, stoneRow.Query<int>("str"), stoneRow.Query<int>("int"), stoneRow.Query<int>("dex"), stoneRow.Query<int>("vit")));
		list.Add(string.Format(L.PropertyDescM_112, color, talentGroup));
		list.Add(string.Format(L.PropertyDescM_113, color, lineage));
		
		for (int i = 0; i < skillNameList.Count; i++)
		{
			// After every third skill a line break plus PropertyDescM_129 is inserted, and entries
			// are separated by "、". For example, four skills give "A、B、C、" then a break and "D".
			if (i % 3 == 0 && i != 0)
			{
				skillDesc += "\n" + L.PropertyDescM_129;
			}
			skillDesc += string.Format("{0}（{1}）", Logic.SkillM.GetSkillName(skillNameList[i]), Logic.SkillM.skillLevelDesc[skillLevelList[i]]);
			if (i < skillNameList.Count - 1)
			{
				skillDesc += "、";
			}
		}
		
		skillDesc = string.Format(L.PropertyDescM_114, color, skillDesc);
		// For these pet ids the built skill list is discarded and a formula's text is shown
		// instead.
		if (iPetID == 200) //one key skill
		{
			skillDesc = ScriptM.Formula<string>("CALC_STONE_DESC_2");
		}
		
		if (iPetID == 201) //one key skill
		{
			skillDesc = ScriptM.Formula<string>("CALC_STONE_DESC_3");
		}
		
		if (iPetID == 202) //one key skill
		{
			skillDesc = ScriptM.Formula<string>("CALC_STONE_DESC_5");
		}
		list.Add(skillDesc);

        return list;
	}
    
    // Pet
    public   static string                       GetPetDesc(int iPetID)
    {
       string desc = string.Empty;

        IRow  petClassRow = GameConfig_ios_pet.instance.FindByKey("id", iPetID);
        IRow petRow = GameConfig_monster.instance.FindByKey("class_id", petClassRow.Query<int>("class_id"));
        string petname = petClassRow.Query<string>("name");
        string color = ColorLPC.GetNGUIColor(petClassRow.Query<int>("color"));

        Dbase talentRow = Logic.TalentM.GetTalentGroupInfo(petRow.Query<string>("race"));
        string talentGroup = talentRow.Query<string>("name");

        string lineage=string.Empty;
        int petLineageID = 0;
        // An empty lineage string leaves the lineage text empty; otherwise each lineage name is
        // formatted and the final character of the joined text is dropped.
        Logic.LPC.LPCValue lineageValue = Logic.LPC.LPCRestoreString.RestoreFromString (petClassRow.Query<string>("lineage"));
        if (lineageValue.AsString != string.Empty) {
            foreach (int i in lineageValue.AsMapping.Keys) {
                petLineageID = i;
                lineage += string.Format (L.PetStore_22, Logic.LineageM.GetLineageName (i));
            }
            lineage = lineage.Substring (0, lineage.Length - 1);
        } else {
            lineage=string.Empty;
        }

        List<int> skillNameList = new List<int>();
        List<int> skillLevelList = new List<int>();
        foreach (int i in Logic.LPC.LPCRestoreString.RestoreFromString(petClassRow.Query<string>("init_skills")).AsMapping.Keys)
        {
            skillNameList.Add(i);
        }
        
        for (int i = 0; i < skillNameList.Count; i++)
        {
            int skillId = skillNameList[i];

            int skillLevel = Logic.LPC.LPCRestoreString.RestoreFromString(petClassRow.Query<string>("init_skills")).AsMapping[skillId].AsInt;
            
            skillLevelList.Add(skillLevel);
        }

        desc += string.Format(L.GetPetDesc_1, color, petname, Logic.MonsterStyle.GetStyleCN(petRow.Query<int>("style")));
        desc += string.Format(L.GetPetDesc_2, "[d9d9d9]", petClassRow.Query<int>("power_pet"));
        desc += string.Format(L.GetPetDesc_3, "[d9d9d9]", petClassRow.Query<string>("short_desc"));
        desc += string.Format(L.GetPetDesc_4, color, petClassRow.Query<int>("str"), petClassRow.Query<int>("int"), petClassRow.Query<int>("dex"), petClassRow.Query<int>("vit"));
        desc += string.Format(L.GetPetDesc_5, color, talentGroup);
        desc += string.Format(L.GetPetDesc_6, color, lineage);
        
        string skillDesc = string.Empty;
        for (int i = 0; i < skillNameList.Count; i++)
        {
            if (i % 3 == 0 && i != 0)
            {
                skillDesc += "\n" + L.PropertyDescM_129;
            }
            skillDesc += string.Format("{0}（{1}）", Logic.SkillM.GetSkillName(skillNameList[i]), Logic.SkillM.skillLevelDesc[skillLevelList[i]]);
            if (i < skillNameList.Count - 1)
            {
                skillDesc += "、";
            }
        }
        
        skillDesc = string.Format(L.PropertyDescM_114, color, skillDesc);
        if (iPetID == 200) //one key skill
        {
            skillDesc = ScriptM.Formula<string>("CALC_STONE_DESC_2");
        }
        
        if (iPetID == 201) //one key skill
        {
            skillDesc = ScriptM.Formula<string>("CALC_STONE_DESC_3");
        }
        
        if (iPetID == 202) //one key skill
        {
            skillDesc = ScriptM.Formula<string>("CALC_STONE_DESC_5");
        }
        desc += skillDesc;
        
        return desc;
    }
    // Item
    public   static List<string>                 GetItemDesc(int iClassId)
    {
        List<string> list = new List<string>();
        Dictionary<string, string> headerDic = Logic.ItemM.GetDescTable(iClassId);
        string color = ColorLPC.GetNGUIColor(headerDic["color"]);

        if (PropertyM.BasicQuery(iClassId, "oper_skill_extract") != null || PropertyM.BasicQuery(iClassId, "oper_skill_upgrade") != null) {
            if (!headerDic.ContainsKey("name")) {
                return null;
            }
            list.Add(JigsawM.GetJigsawSuitDesc(headerDic["name"]));
            return list;
        }
        
        list.Add(string.Format(L.PropertyDescM_35, color, headerDic["name"], headerDic["item_type"]));
        string strApp = string.Empty;

        // Exchange cards and runes keep their apply description for the end of the list and add a
        // level line only when level_request is above 0. Runes use a different format,
        // PropertyDescM_80.
        if (PropertyM.BasicQuery(iClassId, "exchange_card") != null)
        {
            strApp = headerDic["apply_desc"];

            int iLevel = PropertyM.BasicQuery(iClassId, "level_request").AsInt;
            if (iLevel > 0)
            {
                list.Add(string.Format(L.PropertyDescM_36, "[d9d9d9]", iLevel));
            }
        }
        else if (PropertyM.BasicQuery (iClassId, "is_rune") != null)
        {
            strApp = headerDic["apply_desc"];
            
            int iLevel = PropertyM.BasicQuery(iClassId, "level_request").AsInt;
            if (iLevel > 0)
            {
               list.Add(string.Format(L.PropertyDescM_80, "[d9d9d9]", iLevel));
            }
        }
        else if (PropertyM.BasicQuery (iClassId, "is_friendship") != null)
        {
            strApp = headerDic["apply_desc"];
            
            int iLevel = PropertyM.BasicQuery(iClassId, "friendship_level").AsInt;
            if (iLevel == 1)
            {
                list.Add(string.Format(L.PropertyDescM_143, "[d9d9d9]",iLevel));
                list.Add(string.Format(L.PropertyDescM_144, "[d9d9d9]",iLevel));
            }
            else if (iLevel == 2)
            {
                list.Add(string.Format(L.PropertyDescM_143, "[d9d9d9]",iLevel));
                list.Add(string.Format(L.PropertyDescM_145, "[d9d9d9]",iLevel));
            }
            else if (iLevel == 3)
            {
                list.Add(string.Format(L.PropertyDescM_143, "[d9d9d9]",iLevel));
                list.Add(string.Format(L.PropertyDescM_146, "[d9d9d9]",iLevel));
            }
            else
            {
                list.Add(string.Format(L.PropertyDescM_143, "[d9d9d9]",iLevel));
                list.Add(string.Format(L.PropertyDescM_147, "[d9d9d9]",iLevel));
            }
        }
        else
        {
            list.Add(string.Format(L.PropertyDescM_37, "[d9d9d9]", headerDic["apply_desc"]));
        }

        if (PropertyM.BasicQuery(iClassId, "oper_skill_upgrade") != null)
        {
            int iSkill = PropertyM.BasicQuery(iClassId, "oper_skill_upgrade").AsInt;
            // The growth-point cost is computed for the selected character only when a selector
            // exists and another character than the user is selected.
            if (PlayerSelector.singleton != null && PlayerSelector.singleton.selectedRid != Logic.ME.GetRid())
            {
                Logic.Property pet = Logic.Rid.FindObjectByRid(PlayerSelector.singleton.selectedRid);
                int iLearnPoint = GetExpendGrowthPoint(iSkill, pet);
                list.Add(string.Format(L.PropertyDescM_38, iLearnPoint));
            }
        }
    
        int price = 0;

        Dbase d = PropertyM.QueryItemBase(iClassId);
        price = d.Query("sell_price/money", 0);

        // Runes get no sell line. Other items show the special no-price line when the stored
        // proItem is special, and the price otherwise; the price defaults to 0 when the item base
        // has no "sell_price/money".
        if (PropertyM.BasicQuery(iClassId, "is_rune") == null)
        {
			if (proItem != null && Logic.PropertyM.IsSpecialItem(proItem)) {
				list.Add(string.Format(L.PropertyDescM_39, "[d9d9d9]"));
			} else {
        		list.Add (string.Format (L.PropertyDescM_40, "[d9d9d9]", price));
			}
        }
        if (!string.IsNullOrEmpty(strApp))
        {
            list.Add(strApp);
        }

        return list;
    }

    // Equip
    public   static List<string>                 GetEquipDesc(Logic.Property equip, string rid, bool inBlackSmith)
    {
        Logic.Char role = Logic.Rid.FindObjectByRid(rid) as Logic.Char;
        return GetEquipDesc(role, equip, rid, inBlackSmith);
    }
    /// <summary>
    /// Resolves the role from rid; a rid that is not a Char gives a null role.
    /// </summary>
    private static List<string>                  GetEquipDesc(Logic.Property equip, string rid)
    {
        Logic.Char role = Logic.Rid.FindObjectByRid(rid) as Logic.Char;
        return GetEquipDesc(role, equip, rid);
    }
    /// <summary>
    /// Forwards with inBlackSmith false.
    /// </summary>
    private static List<string>                  GetEquipDesc(Logic.Property role, Logic.Property equip, string rid)
    {
        return GetEquipDesc(role, equip, rid, false);
    }
    /// <summary>
    /// Builds the full equipment tooltip. Devil equipment is handed to GetDevilEquipDesc in its
    /// place. For other equipment the lines come in this order: header, level requirement, base
    /// stats, set-part notices, sell line, identify, enchant, refine, enchase, other props, suit
    /// block and bulkathos extras. role must be non-null for the level check.
    /// </summary>
    private static List<string>                  GetEquipDesc(Logic.Property role, Logic.Property equip, string rid, bool inBlackSmith)
    {
        string strTemp = string.Empty;
        List<string> list = new List<string>();

        ///////Check For Devil Equip///////////
        if (PropertyM.IsDevilEquip(equip)) {
            GetDevilEquipDesc(equip, rid, ref list);
            return list;
        }
        /////////////////////////////////////

        int classId = equip.Query<int>("class_id");
        // As in GetItemDesc, a zero class_id falls back to the class_id inside the nested "dbase"
        // mapping.
        if (classId == 0 && equip.Query("dbase") != null && equip.Query("dbase").AsMapping["class_id"] != null)
        {
            classId = equip.Query("dbase").AsMapping["class_id"].AsInt;
        }
        Dictionary <string, string> headerDic = Logic.EquipM.GetDescTable(classId);
        string color = ColorLPC.GetNGUIColor(headerDic["color"]);
        Dictionary<string, string[]> baseAttr = Logic.EquipM.GetPropDescTable(equip.dbase.QueryEntireDbase());
        string[] normalRow = baseAttr["normal"];

        // The header uses the equipment's own name rather than the table name, so a renamed item
        // shows its current name.
        list.Add(string.Format(L.PropertyDescM_42, color, equip.GetName(), headerDic["equip_type"]));

        int iLvLessen = GetLvLessen (equip.dbase.QueryEntireDbase ());
        int iNeedeLv = System.Convert.ToInt32(headerDic["level_request"]);
        string strColor = "[d9d9d9]";

        // Red when the role's level is below requirement plus reduction; e.g. requirement 30 and
        // reduction 0 is red at level 29.
        if (role.Query<int>("level") < (iNeedeLv + iLvLessen))
        {
            strColor = "[df624d]";
        }
        else
        {
            strColor = "[d9d9d9]";
        }

        if (iLvLessen == 0)
        {
            strTemp = string.Format(L.PropertyDescM_43, ColorLPC.GetNGUIColor(strColor), iNeedeLv);
        }
        else
        {
            strTemp = string.Format(L.PropertyDescM_44, ColorLPC.GetNGUIColor(strColor), iNeedeLv, iLvLessen);
        }

        list.Add(strTemp);

        strTemp = string.Format(L.PropertyDescM_45, "[d9d9d9]");

        int idx = 0;
        foreach (string a in normalRow)
        {
            idx++;
            strTemp = strTemp + "[d9d9d9]" + string.Format("{0}", a);
            if (idx < normalRow.Length)
            {
                strTemp += L.PropertyDescM_46;
            }
        }

        list.Add(strTemp);

        if (BaggageContainerUI.diabloParts.Contains(classId) && !Logic.PetM.IsOwnPet(L.PetM_14))
        {
            list.Add(L.PropertyDescM_90);
        }
        if (BaggageContainerUI.mephistoParts.Contains(classId) && !Logic.PetM.IsOwnPet(L.PetM_15))
        {
            list.Add(L.PropertyDescM_136);
        }

        if (BaggageContainerUI.tairieParts.Contains(classId) && !Logic.PetM.IsOwnPet(L.PetM_17))
        {
            list.Add(L.PropertyDescM_149);
        }

        if (BaggageContainerUI.mechassaultParts.Contains(classId) && !Logic.PetM.IsOwnPet(L.PetM_18))
        {
            list.Add(L.PropertyDescM_148);
        }

        // Same unlock rule as in GetChipEquipDesc: part index i is available at lord-pet step i +
        // 1 or higher.
        bool bAvailable = false;
        int step = Logic.ActivityM.GetLordPetStep();
        if (classId == BaggageM.bulkathosEquipID[0] && step >= 1 ||
            classId == BaggageM.bulkathosEquipID[1] && step >= 2 ||
            classId == BaggageM.bulkathosEquipID[2] && step >= 3 ||
                classId == BaggageM.bulkathosEquipID[3] && step >= 4)
        {
            bAvailable = true;
        }
        if (BaggageM.bulkathosParts.ContainsKey(classId) && !bAvailable)
        {
            list.Add(BaggageM.bulkathosParts[classId]);
        }

        // A positive blacksmith gem cost picks the "_1" sell formats, which also print that gem
        // cost.
        int BlackSmithGem = equip.QueryAttrib("blacksmith_gem_cost");
        int iDecompGem = 0;
        int sellPrice = 0;

        Dbase d2 = PropertyM.QueryItemBase(classId);
        sellPrice = d2.Query("sell_price/money", 0);

        if (BlackSmithGem > 0)
        {
            if (iDecompGem > 0)
            {
				strTemp = string.Format(L.PropertyDescM_47_1, "[d9d9d9]", iDecompGem, sellPrice, BlackSmithGem);
            }
            else
            {
				// Special items drop the money figure from the sell line.
				if (Logic.PropertyM.IsSpecialItem (equip)) {
					strTemp = string.Format (L.PropertyDescM_48_1, "[d9d9d9]", BlackSmithGem);
				} else {
                	strTemp = string.Format(L.PropertyDescM_49_1, "[d9d9d9]", sellPrice, BlackSmithGem);
				}
            }
        }
        else
        {
            if (iDecompGem > 0)
            {
                strTemp = string.Format(L.PropertyDescM_47, "[d9d9d9]", iDecompGem, sellPrice);
            }
            else
            {
				if (Logic.PropertyM.IsSpecialItem (equip)) {
					strTemp = string.Format (L.PropertyDescM_48, "[d9d9d9]");
				} else {
                	strTemp = string.Format(L.PropertyDescM_49, "[d9d9d9]", sellPrice);
				}
            }
        }

        list.Add(strTemp);

        // Identify entries are joined onto one purple line, and null or empty entries are skipped.
        if (baseAttr["identify"].Length > 0)
        {
            strTemp = "[7756d8]" + string.Format(L.PropertyDescM_92, "[7756d8]");
            foreach (string a in baseAttr["identify"])
            {
                if (a == null || a == string.Empty)
                {
                    continue;
                }
                else
                {
                    strTemp += a;
                }
            }
            list.Add(strTemp);
        }
        // Enchant entries are joined on one purple line, and every fourth entry (positions 4, 8,
        // …) starts a new line. That entry's first character is then dropped. The position comes
        // from IndexOf, which returns the first equal string, so a repeated entry takes the
        // position of its first copy.
        if (baseAttr["enchant"].Length > 0)
        {
            strTemp = string.Format("{0}{1}{0}", "[7756d8]", L.PropertyDescM_93);
            foreach (string a in baseAttr["enchant"])
            {
                if (string.IsNullOrEmpty(a))
                {
                    continue;
                }
                else
                {
                    int ii = baseAttr["enchant"].ToList().IndexOf(a);
                    if (ii > 0 && ii % 4 == 0)
                    {
                        list.Add(strTemp);
                        strTemp = string.Format("{0}{1}{0}", "[7756d8]", L.PropertyDescM_93);
                        strTemp += a.Substring(1);
                    }
                    else
                    {
                        strTemp += a;
                    }
                }
            }
            list.Add(strTemp);
        }

        int refine_level = equip.QueryAttrib("refine_level");
        // A refine level of 1 or more adds a line with the formula's attack bonus for that level.
        if (refine_level >= 1)
        {
            strTemp = "[7756d8]" + string.Format(L.PropertyDescM_94, "[7756d8]") + string.Format(L.PropertyDescM_96, ScriptM.Formula<int>("CALC_REFINE_EQUIP_ADD_ATT", new object[] { refine_level }));
            list.Add(strTemp);
        }

        // With no enchase entries, the blacksmith view still shows an empty socket header using
        // PropertyDescM_117.
        if (baseAttr["enchase"].Length > 0)
        {
            strTemp = "[7756d8]" + string.Format(L.PropertyDescM_95, "[7756d8]");
            foreach (string a in baseAttr["enchase"])
            {
                if (a == null || a == string.Empty)
                {
                    continue;
                }
                else
                {
                    strTemp += a;
                }
            }
            list.Add(strTemp);
        }
        else if (inBlackSmith){
			strTemp = "[7756d8]" + L.PropertyDescM_95 + L.PropertyDescM_117;
            list.Add (strTemp);
        }
        // Only the "other" group is printed, each non-empty line with the equipment colour prefix.
        string[] otherarr = new string[] { "other" };
        foreach (string others in otherarr)
        {
            foreach (string other in baseAttr[others])
            {
                if (other == null || other == string.Empty)
                {
                    continue;
                }
                else
                {
                    list.Add(color + other);
                }
            }
        }
        Logic.LPC.LPCValue suit = equip.Query("suit");
        if (suit != null && suit.IsMapping)
        {
            int iSuitId = suit.AsMapping["suit_id"].AsInt;
            List<int> mm = Logic.EquipM.GetAllSuitParts(iSuitId);
            // Equipped parts are counted on the selected character when rid differs from the
            // selector's rid, so the counts follow the character the player is looking at.
            if (rid != PlayerSelector.singleton.selectedRid)
            {
                role = Logic.Rid.FindObjectByRid(PlayerSelector.singleton.selectedRid) as Logic.Char;
            }
            List<int> eqSuit = Logic.EquipM.GetEquipedSuit((object)role as Logic.Container, iSuitId);
            list.Add("  ");
            // The header shows equipped against total parts, e.g. 3/5. Each part is green when
            // equipped and grey otherwise.
            list.Add(string.Format(L.PropertyDescM_50, "[b6ff83]", Logic.EquipM.GetSuitName(iSuitId), eqSuit.Count, mm.Count));

            for (int i = 0; i < mm.Count; i++)
            {
                if (eqSuit.Contains(mm[i]))
                {
                    list.Add("[b6ff83]" + Logic.EquipM.GetSuitPartName(mm[i]));
                }
                else
                {
                    list.Add("[8e8e8e]" + Logic.EquipM.GetSuitPartName(mm[i]));
                }
            }
            Logic.LPC.LPCValue props = equip.Query("suit_props");
            if (props != null && props.IsMapping)
            {
                list.Add("  ");
                List<int> suitSortList = new List<int>();
                foreach (int key in props.AsMapping.Keys)
                {
                    suitSortList.Add(key);
                }
                suitSortList.Sort();
                for (int k = 0; k < suitSortList.Count; k++)
                {
                    int iSort = suitSortList[k];
                    string c = "[8e8e8e]";
                    // A tier turns green once its part count is reached; e.g. with 3 parts
                    // equipped, tier 2 is green and tier 4 grey.
                    if (iSort <= eqSuit.Count)
                    {
                        c = "[b6ff83]";
                    }
                    Logic.LPC.LPCValue v = props.AsMapping[iSort];
                    if (k == 0)
                    {
                        for (int j = 0; j < v.AsArray.Count; j++)
                        {
                            list.Add(string.Format(L.PropertyDescM_51, iSort, Logic.PropM.GetPropDesc(v.AsArray[j]), c));
                        }
                    }
                    else
                    {
                        // As in GetPaperDesc, each higher tier shows only properties that no lower
                        // tier already lists.
                        Logic.LPC.LPCArray avv = v.AsArray;
                        for (int i = k - 1; i >= 0; i--)
                        {
                            Logic.LPC.LPCArray arr1 = avv;
                            Logic.LPC.LPCArray arr2 = props.AsMapping[suitSortList[i]].AsArray;
                            avv = GetDifferent(arr1, arr2);
                        }
                        for (int i = 0; i < avv.Count; i++)
                        {
                            list.Add(string.Format(L.PropertyDescM_52, iSort, Logic.PropM.GetPropDesc(avv[i]), c));
                        }
                    }
                }
            }
        }

        if (Logic.BaggageM.bulkathosEquipID.Contains(classId))
        {
            list.AddRange(Logic.PropertyM.GetBulkathOtherProp(classId));
        }
        return list;
    }
    // GodEquip
    private static List<string>                  GetGodEquipDesc(Logic.Property equip)
    {
        List<string> list = new List<string>();
        int iGodEquipId = equip.GetGodEquipId();
        IRow dataRow = MiracleM.GetOneGodEquipData(iGodEquipId);
        string name = dataRow.Query<string>("name");
        int iGodRank = dataRow.Query<int>("god_rank");
        int iGodFaith = dataRow.Query<int>("god_faith");
        string godName = MiracleM.GetGodName(iGodRank);

        string color = "[ffc75a]";
        list.Add(string.Format(L.PropertyDescM_53, color, name));
        list.Add(string.Format(L.PropertyDescM_54, color, godName, iGodFaith));
        list.Add(string.Empty);
        Logic.LPC.LPCValue props = equip.GetEquipProp();
        if (props != null && props.IsArray)
        {
            bool getStatusHead = false;
            int noSkillAttibNum = 0;
            foreach (Logic.LPC.LPCValue v in props.AsArray.Values)
            {
                bool bGodSkill = Logic.PropM.IsGodSkillProp(v);
                if (!bGodSkill)
                {
                    noSkillAttibNum++;
                    if (noSkillAttibNum == 1)
                    {
                        getStatusHead = true;
                        list.Add(string.Format(L.PropertyDescM_55, color));
                    }
                    list.Add(string.Format("{0}{1}", color, Logic.PropM.GetPropDesc(v)));
                }
            }
            if (getStatusHead)
            {
                getStatusHead = false;
                list.Add(string.Empty);
            }
            noSkillAttibNum = 0;
            foreach (Logic.LPC.LPCValue v in props.AsArray.Values)
            {
                bool bGodSkill = Logic.PropM.IsGodSkillProp(v);
                if (bGodSkill)
                {
                    noSkillAttibNum++;
                    if (noSkillAttibNum == 1)
                    {
                        getStatusHead = true;
                        list.Add(string.Format(L.PropertyDescM_56, color));
                    }
                    list.Add(string.Format("{0}{1}", color, Logic.PropM.GetPropDesc(v)));
                }
            }
            if (getStatusHead)
            {
                getStatusHead = false;
                list.Add(string.Empty);
            }
        }

        return list;
    }
	// LordsGift
	public static List<string>                 GetLordGiftDesc(int iClassId)
	{
		List<string> list = new List<string>();
		Dictionary<string, string> headerDic = Logic.ItemM.GetDescTable(iClassId);
		string color = ColorLPC.GetNGUIColor(headerDic["color"]);
		list.Add(string.Format(L.PropertyDescM_103, color, headerDic ["name"]));

		// 总共使用个数
		Logic.LPC.LPCValue used = ME.user.Query("lord_gift_used");
		// The count is read from the user's "lord_gift_used" mapping keyed by class id, and is 0
		// when the mapping or key is missing.
		int amount = used != null && used.IsMapping && used.AsMapping.ContainsKey(iClassId) ? used.AsMapping[iClassId].AsInt : 0;
		list.Add(string.Format(L.PropertyDescM_127, "[d9d9d9]", amount));
		list.Add(string.Format(L.PropertyDescM_128, "[d9d9d9]"));
		list.Add(string.Format(L.PropertyDescM_82, "[d9d9d9]"));
		list.Add(string.Format("{0}{1}", "[d9d9d9]", headerDic["apply_desc"]));
		return list;
	}
    // Gem
    private static List<string>                  GetGemEquipDesc(Logic.Property equip)
    {
        List<string> list = new List<string>();
        string name = equip.Query<string>("name");
        int iType = equip.Query<int>("equip_type");
        string sType = Logic.EquipM.GetStringEquipType(iType);
        int iColor = equip.Query<int>("color");
        string color = ColorLPC.GetNGUIColor(ColorLPC.GetColorString(iColor));
        string strNeedNum = equip.Query<string>("need_totem_num");
        string strNeedTotemRank = equip.Query<string>("need_totem_rank");

        list.Add(string.Format(L.PropertyDescM_57, color, name, sType));
        bool bHasTotemRank = false;
        // Non-numeric requirement strings go through GameUtil.atoi. The line turns red when too
        // few positions qualify; e.g. needing 3 positions at rank 5 with only 2 qualifying shows
        // red.
        int iHasTotemRank = GetTotemRankNum(GameUtil.atoi(strNeedTotemRank));
        if (iHasTotemRank >= GameUtil.atoi(strNeedNum))
        {
            bHasTotemRank = true;
        }
        string lacolor = color;
        if (!bHasTotemRank)
        {
            lacolor = "[df624d]";
        }
        list.Add(string.Format(L.PropertyDescM_58, lacolor, strNeedNum, strNeedTotemRank));
        Logic.LPC.LPCValue props = equip.GetEquipProp();
        if (props != null && props.IsArray)
        {
            foreach (Logic.LPC.LPCValue v in props.AsArray.Values)
            {
                list.Add(string.Format("{0}{1}", color, Logic.PropM.GetPropDesc(v)));
            }
        }
        return list;
    }
    // Book
	private static List<string> GetBookEquipDesc(Logic.Property equip)
	{
		List<string> list = new List<string>();
		string name = equip.Query<string>("name");
		int iType = equip.Query<int>("equip_type");
		string sType = Logic.EquipM.GetStringEquipType(iType);
		int iColor = equip.Query<int>("color");
		string color = ColorLPC.GetNGUIColor(ColorLPC.GetColorString(iColor));

		list.Add(string.Format(L.PropertyDescM_59, color, name, sType));

		int iBookLevelMax = equip.Query<int>("max_level");
		int iBookLv = equip.Query<int>("book_level");
		// Level lines appear only for a positive book level. The level/max line needs level ≤ max,
		// and the cost lines need level < max.
		if (iBookLv > 0)
		{
			if (iBookLv <= iBookLevelMax)
			{
				list.Add(string.Format(L.PropertyDescM_60, color, iBookLv, iBookLevelMax));
			}

			if (iBookLv < iBookLevelMax)
			{
				int costLineagePoint = 0;
				int costGem = 0;
				GetBookEquipUpgradeCost(iBookLv, ref costLineagePoint, ref costGem);
				// A positive gem cost splits the cost over two lines; otherwise only the
				// lineage-point cost is shown.
				if (costGem > 0)
				{
					list.Add(string.Format(L.PropertyDescM_61, color, costLineagePoint));
					list.Add(string.Format(L.PropertyDescM_62, color, costGem));
				}
				else
				{
					list.Add(string.Format(L.PropertyDescM_63, color, costLineagePoint));
				}
			}
		}

		string strPropFormula = equip.Query<string>("book_prop");
		// The book_prop formula gets the current level and returns entries with "level" and
		// "prop". An entry missing either key is skipped.
		Logic.LPC.LPCValue propArr = ScriptM.Formula<Logic.LPC.LPCValue>(strPropFormula, new object[] { iBookLv });

		List<string> extraPropList = new List<string>();
		for (int i = 0; i < propArr.AsArray.Count; i++)
		{
			Logic.LPC.LPCValue v = propArr.AsArray[i];
			if (v.AsMapping["level"] == null || v.AsMapping["prop"] == null) { continue; }
			int index = v.AsMapping["level"].AsInt;
			Logic.LPC.LPCValue vProp = v.AsMapping["prop"];
			string strAttri = Logic		.PropM.GetPropDesc(vProp);
			// Entries whose level has been reached are shown now; the rest are kept and appended
			// last.
			if (iBookLv >= index)
			{
				list.Add(color + L.PropertyDescM_64 + strAttri);
			}
			else
			{
				extraPropList.Add("[8e8e8e]" + string.Format(L.PropertyDescM_65, index, strAttri));
			}
		}

		List<string> vSkillList = new List<string>();
		// Lines containing the PropertyDescM_66 text are collected, and lines containing
		// PropertyDescM_67 are removed from the list. Each distinct collected line is then
		// appended once. If it appeared more than once, PropertyDescM_68 inside it is replaced by
		// the PropertyDescM_69 count format; e.g. a line found twice gets the count 2.
		vSkillList = list.FindAll(delegate(string str) {
			return str.IndexOf(L.PropertyDescM_66) > -1;
		});
		list.RemoveAll(delegate(string str) {
			return str.IndexOf(L.PropertyDescM_67) > -1;
		});

		List<string> vSkillListGroup = new List<string>();
		foreach (string skill in vSkillList) {
			if (vSkillListGroup.Contains(skill)) {
				continue;
			} else {
				List<string> findList = vSkillList.FindAll (delegate (string str) {
					return str.Equals (skill);
				});
				if (findList.Count () > 1) {
					string strNew = skill.Replace (L.PropertyDescM_68, string.Format (L.PropertyDescM_69, findList.Count ()));
					list.Add (strNew);
				} else {
					list.Add(skill);
				}
				vSkillListGroup.Add (skill);
			}

		}

		if (extraPropList.Count > 0)
		{
			list.AddRange(extraPropList);
		}
		return list;
	}
	
	/// <summary>
	/// Builds the same book layout as GetBookEquipDesc at a given maximum level, with only the
	/// bonuses reached at that level and no cost or locked lines. It returns everything as one
	/// string with a newline after each line.
	/// </summary>
	public static string GetBookEquipMaxLevelDesc(string book_prop, int iBookLvMax, string name, int iEquipType, int iColor)
	{
		List<string> list = new List<string>();
		string strTemp = string.Empty;

		string sType = Logic.EquipM.GetStringEquipType(iEquipType);
		string color = ColorLPC.GetNGUIColor(ColorLPC.GetColorString(iColor));

		list.Add(string.Format(L.PropertyDescM_59, color, name, sType));
		list.Add(string.Format(L.PropertyDescM_60, color, iBookLvMax, iBookLvMax));

		string strPropFormula = book_prop;
		Logic.LPC.LPCValue propArr = ScriptM.Formula<Logic.LPC.LPCValue>(strPropFormula, new object[] { iBookLvMax });
		
		for (int i = 0; i < propArr.AsArray.Count; i++)
		{
			Logic.LPC.LPCValue v = propArr.AsArray[i];
			if (v.AsMapping["level"] == null || v.AsMapping["prop"] == null) { continue; }
			int index = v.AsMapping["level"].AsInt;
			Logic.LPC.LPCValue vProp = v.AsMapping["prop"];
			string strAttri = Logic.PropM.GetPropDesc(vProp);
			if (iBookLvMax >= index)
			{
				list.Add(color + L.PropertyDescM_64 + strAttri);
			}
		}

		List<string> vSkillList = new List<string>();
		// Same grouping as in GetBookEquipDesc: repeated skill lines are merged into one line with
		// a count.
		vSkillList = list.FindAll(delegate(string str) {
			return str.IndexOf(L.PropertyDescM_66) > -1;
		});
		list.RemoveAll(delegate(string str) {
			return str.IndexOf(L.PropertyDescM_67) > -1;
		});
		
		List<string> vSkillListGroup = new List<string>();
		foreach (string skill in vSkillList) {
			if (vSkillListGroup.Contains(skill)) {
				continue;
			} else {
				List<string> findList = vSkillList.FindAll (delegate (string str) {
					return str.Equals (skill);
				});
				if (findList.Count () > 1) {
					string strNew = skill.Replace (L.PropertyDescM_68, string.Format (L.PropertyDescM_69, findList.Count ()));
					list.Add (strNew);
				} else {
					list.Add(skill);
				}
				vSkillListGroup.Add (skill);
			}
			
		}

		foreach (string v in list)
		{
			strTemp += v + "\n";
		}
		return strTemp;
	}

	/// <summary>
	/// Both outputs are reset to 0 first. The cost is for the next level (current + 1), and depends
	/// on the user's VIP rank; keys missing from the result stay 0.
	/// </summary>
	public static void GetBookEquipUpgradeCost(int iBookLvCur, ref int iCostLineagePoint, ref int iCostGem)
	{
		iCostLineagePoint = 0;
		iCostGem = 0;
		int iVipLevel = Logic.VipM.GetUserVipRankLevel();

        Logic.LPC.LPCValue cc = ScriptM.Formula<Logic.LPC.LPCValue>("CALC_BOOK_UPGRADE_COST", new object[] { iBookLvCur + 1, iVipLevel });

		if (cc != null && cc.IsMapping)
		{
			if (cc.AsMapping.ContainsKey("lineage_point"))
			{
				iCostLineagePoint = cc.AsMapping["lineage_point"].AsInt;
			}
			if (cc.AsMapping.ContainsKey("gem"))
			{
				iCostGem = cc.AsMapping["gem"].AsInt;
			}
		}
	}

	public static void GetBookEquipDownCost(int iBookLvCur, ref int iCostGem)
	{
        // Passes the current level, not the next one, to the degrade-cost formula.
        iCostGem = ScriptM.Formula<int>("CALC_BOOK_DEGRADE_COST", new object[] { iBookLvCur });
	}

	public static void GetSkillLearnPoint(int iBookLvCur, ref int iLearnPoint)
	{
        // Despite the parameter name, GetSkillBookDesc passes a skill level here.
        iLearnPoint = ScriptM.Formula<int>("CALC_SKILL_LEARN_POINT_BY_DECOMPOSE", new object[] { iBookLvCur });
	}

    /// <summary>
    /// GetSkillBookDesc passes a skill level here and GetItemDesc a skill id, each with the target
    /// character.
    /// </summary>
    public static int GetExpendGrowthPoint(int iBookLvCur, Logic.Property pet)
    {
        return ScriptM.Formula<int>("CALC_EXPEND_GROWTH_POINT", new object[] { iBookLvCur, pet });
    }
	
	/// <summary>
	/// Counts the equipment positions in EquipM.type2pos whose totem rank is at least iTotemRank.
	/// Positions missing from the user's "totem" mapping do not count, and with no mapping the
	/// result is 0.
	/// </summary>
	private static int GetTotemRankNum(int iTotemRank)
	{
		int iNum = 0;
		Logic.LPC.LPCValue totem = Logic.ME.user.Query("totem");
		if (totem != null && totem.IsMapping)
		{
			foreach (string v in Logic.EquipM.type2pos.Keys)
			{
				string pos = Logic.EquipM.type2pos[v] as string;
				if (totem.AsMapping.ContainsKey(pos))
				{
					int iRank = totem.AsMapping[pos].AsInt;
					if (iRank >= iTotemRank)
					{
						iNum++;
					}
				}
			}
		}
		return iNum;
	}

    /// <summary>
    /// Returns the user's totem rank at the given position, or 0 when the position or the "totem"
    /// mapping is missing.
    /// </summary>
    public static int GetTotemLevelByEquip(string pos)
    {
        Logic.LPC.LPCValue totem = Logic.ME.user.Query("totem");
        int iRank = 0;
        if (totem != null && totem.IsMapping && totem.AsMapping.ContainsKey(pos))
        {
            iRank = totem.AsMapping[pos].AsInt;
        }
        return iRank;
    }

    public static int GetTotemLevelByEquip(int equipType)
    {
        // The position is the one EquipM.SelectEquipPos picks for this equip type on the user.
        string pos = EquipM.SelectEquipPos(equipType, ME.user.GetRid());
        Logic.LPC.LPCValue totem = Logic.ME.user.Query("totem");
        int iRank = 0;
        if (totem != null && totem.IsMapping && totem.AsMapping.ContainsKey(pos)) {
            iRank = totem.AsMapping[pos].AsInt;
        }
        return iRank;
    }

    // AR-ARCHIEVE
    public   static List<string>                 ArchieveInfo(int classID)
    {
        List<string> list = new List<string>();
        Dictionary<string, string> headerDic = Logic.EquipM.GetDescTable(classID);
        string color = ColorLPC.GetNGUIColor(headerDic["color"]);

        list.Add(string.Format(L.PropertyDescM_70, color, headerDic["name"], headerDic["equip_type"]));
        list.Add(string.Format(L.PropertyDescM_71, "[d9d9d9]", System.Convert.ToInt32(headerDic["level_request"])));

        return list;
    }
    /// <summary>
    /// Scans the "Other" view props for an array whose first element is 671 and returns its second
    /// element. The last matching entry wins, and the result is 0 when there is none.
    /// </summary>
    private static int GetLvLessen(Logic.LPC.LPCMapping dbase)
    {
        int Used = 0;
        Logic.LPC.LPCMapping map = Logic.PropM.GatherViewProps(dbase, "Other");
        if (map != null && map["props"] != null)
        {
            Logic.LPC.LPCValue props = map["props"];
            if (props != null && props.IsArray)
            {
                foreach (Logic.LPC.LPCValue v in props.AsArray.Values)
                {
                    if (v != null && v.IsArray && v.AsArray.Count > 1 && v.AsArray[0].AsInt == 671)
                    {
                        if (v.AsArray[1] != null)
                        {
                            Used = v.AsArray[1].AsInt;
                        }
                    }
                }
            }
        }
        return Used;
    }
	public static  void GetDevilEquipUpgradeCost(int iCurLv, ref int iDevilMetal, ref int iCostGem)
	{
	}

	/// <summary>
	/// Appends devil equipment lines to list. The part-level array devil_sub is filled with sub_num
	/// zeros when missing. That array is passed to the equipment's devil_prop formula, and each
	/// returned property becomes one line per part, coloured when the part's level is positive and
	/// grey at 0.
	/// </summary>
	private static void GetDevilEquipDesc(Logic.Property devilEquip, string rid, ref List<string> list){
		int equipClassId = devilEquip.Query<int> ("class_id");
		Dictionary <string, string> headerDic = Logic.EquipM.GetDescTable(equipClassId);
		string color = ColorLPC.GetNGUIColor(headerDic["color"]);
		// These two class ids use the PropertyDescM_102 type label; all other devil equipment uses
		// PropertyDescM_101.
		if (equipClassId == 49300 || equipClassId == 49305){
			list.Add (string.Format (L.PropertyDescM_42, color, devilEquip.GetName (), L.PropertyDescM_102));
		} else {
			list.Add (string.Format (L.PropertyDescM_42, color, devilEquip.GetName (), L.PropertyDescM_101));
		}

		string devilPropFormula = devilEquip.Query<string> ("devil_prop");
		int sub_number = devilEquip.Query<int> ("sub_num"); //child part number
		Logic.LPC.LPCValue devilSub = devilEquip.Query<Logic.LPC.LPCValue>("devil_sub");
		if (devilSub == null) {

			devilSub = Logic.LPC.LPCValueFactory.CreateArray();
			Logic.LPC.LPCValue temp = Logic.LPC.LPCValueFactory.Create(0);
			for (int i=0; i<sub_number; i++) {
				devilSub.AsArray.Add(temp);
			}
		}
		Logic.LPC.LPCValue devilProps = ScriptM.Formula<Logic.LPC.LPCValue>(devilPropFormula, new object[] { devilSub.AsArray});

		string str = string.Empty;
		int offset = 0;
        // When the formula returns more entries than there are parts, entry 0 is a set-wide bonus
        // labelled with the lowest part level rounded down to tens. For example, levels 23, 47 and
        // 31 give 20. offset then shifts the later part entries by one.
        if (devilProps.AsArray.Count > sub_number)
        {
            int starNum = 10000;
            for (int j = 0; j < sub_number; j++)
            {
                if (devilSub.AsArray[j].AsInt < starNum)
                {
                    starNum = devilSub.AsArray[j].AsInt;
                }
            }
            str = color + L.PropertyDescM_118 + L.CALC_DEVIL_2 + ((starNum / 10) * 10).ToString() + L.PropertyDescM_119 + Logic.PropM.GetPropDesc(devilProps.AsArray[0].AsMapping["prop"]);
            list.Add(str);
            offset++;
        }

        // The main part's row comes from the main class of this equipment, and its property is
        // entry offset.
        int main_class_id = Logic.DevilEquipM.GetDevilEquipMain(devilEquip.GetClassID()); //equip_main
        IRow devilRow = Logic.DevilEquipM.GetDevilPartInfo(main_class_id);
		if (devilSub.AsArray[offset].AsInt > 0){
			str = color + L.PropertyDescM_118 + devilRow.Query<string>("name") + devilSub.AsArray[0].AsInt.ToString()+ L.PropertyDescM_119 + Logic.PropM.GetPropDesc (devilProps.AsArray[offset].AsMapping["prop"]);
		} else {
			str = "[8e8e8e]"+L.PropertyDescM_118 + devilRow.Query<string>("name") + L.PropertyDescM_119 + Logic.PropM.GetPropDesc (devilProps.AsArray[offset].AsMapping["prop"]);
		}
		list.Add (str);
		
		// The other parts take class ids from GetEquipDevilPart at index i-1 and properties from
		// entry i + offset, so part i lines up with its own level in devil_sub.
		Logic.LPC.LPCValue sub_class1 = Logic.DevilEquipM.GetEquipDevilPart(devilEquip.GetClassID());
		for (int i=1; i<sub_number; i++) {
			int sub_class = sub_class1.AsArray[i-1].AsInt;
			devilRow = Logic.DevilEquipM.GetDevilPartInfo(sub_class);
			if (devilSub.AsArray[i].AsInt > 0){
				str = color + L.PropertyDescM_118 + devilRow.Query<string>("name") + devilSub.AsArray[i].AsInt.ToString()+ L.PropertyDescM_119 + Logic.PropM.GetPropDesc (devilProps.AsArray[i+offset].AsMapping["prop"]);
			} else {
				str = "[8e8e8e]"+L.PropertyDescM_118  + devilRow.Query<string>("name") + L.PropertyDescM_119 + Logic.PropM.GetPropDesc (devilProps.AsArray[i+offset].AsMapping["prop"]);
			}
			list.Add (str);
		}
	}
}
