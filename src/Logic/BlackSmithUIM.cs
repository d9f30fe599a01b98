/*
 * Turns blacksmith config rows into display text for the enchant and enchase screens, and reads
 * the player's remaining gamble counts and free-gamble timers. Rows are looked up by id in the
 * enchant and enchase config tables. Stat strings from those rows are parsed into LPC arrays, and
 * each entry is described by PropM.GetPropDesc. Colors are NGUI tag strings ranked by their index
 * in the four-entry color list, and color2Char turns a tag into a localized level name.
 * GetBlacksmithDesc puts these pieces together as the lines of one tooltip.
 */
using System;
using System.Collections.Generic;

namespace Logic {
public class BlackSmithUIM {
    public static bool isOpen = true;
	public const int totemIdentified = 10;
	public const int totemEnchant = 20;
	public const int totemEnchase = 30;
	public const int totemRefine = 40;
	
	public static List<int> totem = new List<int>{
        totemIdentified, 
        totemEnchant, 
        totemEnchase, 
        totemRefine
    };
	
	public static List<int> totem2pos = new List<int>{
        totemIdentified, 
        15,
        totemEnchant,
        25, 
        totemEnchase
    };

	public const int smeltConsume = 10;
	public const int smeltGain = 1;
	public const int decomposeNum = 20;
	
	/// <summary>
	/// Four tags ordered from lowest to highest level. An index here is a color level, used by
	/// GetPropertyNextColor and by the top-level check in GetBlacksmithDesc.
	/// </summary>
	private static List<string> color = new List<string>{ "[d9d9d9]", "[46bfb8]", "[ffc75a]", "[e4751b]" };
	
	/// <summary>
	/// Both gray tags map to the same name because GetPropertyColor shows the lowest level as
	/// [8e8e8e]. A tag not listed here makes the indexer in GetColorLevel or GetEnchaseColorLevel
	/// throw KeyNotFoundException.
	/// </summary>
	private static Dictionary<string, object> color2Char = GameUtil.NewMapping(
		"[8e8e8e]", L.BlackSmithUIM_1, 
		"[d9d9d9]", L.BlackSmithUIM_1,
		"[46bfb8]", L.BlackSmithUIM_2,
		"[ffc75a]", L.BlackSmithUIM_3,
		"[e4751b]", L.BlackSmithUIM_4
	);
    
    public static Dictionary<string, object> decomposeColor2Char = GameUtil.NewMapping(
		"[46bfb8]", L.BlackSmith_21,
		"[ffc75a]", L.BlackSmith_22,
		"[e4751b]", L.BlackSmith_23
	);

	public static int GetMaxEnchantNum()
	{
		// Returns the row count of the loaded table, or 0 while the table instance is null.
		if (GameConfig_blacksmith_enchant.instance != null) {
            return GameConfig_blacksmith_enchant.instance.Count;
		}
		return 0;
	}
	
	public static int GetMaxEnchaseNum() 
	{
		if (GameConfig_blacksmith_enchase.instance != null) {
            return GameConfig_blacksmith_enchase.instance.Count;
		}
		return 0;
	}
    
    public static string GetPropertyName(int PropId)
    {
        // The table instance must already be loaded; only a missing row is handled, and it gives
        // an empty name.
        var row = GameConfig_blacksmith_enchant.instance.FindByKey("id", PropId);
        if (row == null) {
            return string.Empty;
        }
        return row.Query<string>("name");
    }
    
    public static string GetPropertyColor(int PropId)
    {
        var row = GameConfig_blacksmith_enchant.instance.FindByKey("id", PropId);
        if (row == null) {
            return color[0];
        }
        // The lowest configured color [d9d9d9] is shown as the darker [8e8e8e], and any other row
        // color passes through unchanged. A missing row still returns [d9d9d9].
        if (ColorLPC.GetNGUIColor(row.Query<int>("color")) == color[0]) {
            return "[8e8e8e]";
        }
        return ColorLPC.GetNGUIColor(row.Query<int>("color"));
    }
    
    public static string GetPropertyNextColor(int PropId)
    {
        var row = GameConfig_blacksmith_enchant.instance.FindByKey("id", PropId);
        if (row == null) {
            return color[0];
        }
        // IndexOf gives -1 for a tag outside the list, so the result falls to color[0]; Min keeps
        // the top level at itself. For example, [46bfb8] at index 1 gives [ffc75a], and [e4751b]
        // at index 3 stays [e4751b].
        var nextLevel =  Math.Min(color.IndexOf(ColorLPC.GetNGUIColor(row.Query<int>("color"))) + 1, color.Count-1);
        return color[nextLevel];
    }
    
    public static string GetColorLevel(int PropId)
    {
        return color2Char[GetPropertyColor(PropId)].ToString();
    }
    public static string GetColorNextLevel(int PropId)
    {
        return color2Char[GetPropertyNextColor(PropId)].ToString();
    }

    public static string GetPropertyIcon(int PropId)
    {
        var row = GameConfig_blacksmith_enchant.instance.FindByKey("id", PropId);
        if (row == null) {
            return string.Empty;
        }
        return row.Query<string>("icon");
    }

	public static int GetValidEnchantCount(Logic.LPC.LPCArray v)
	{
        // Counts only entries that are non-empty arrays; scalars and empty arrays count as empty
        // slots. For example, [[1,2], [], 0] gives 1.
        int n = v.Count;
        int enchantNum = 0;
        
        for (int i = 0; i < n; i++) {
            var val = v[i];
            if (val.IsArray && val.AsArray.Count > 0) {
                enchantNum++;
            }
        }

		return enchantNum;
	}

    public static Logic.LPC.LPCValue GetPropertyAttack(int PropId, int totalNum)
    {
        var row = GameConfig_blacksmith_enchant.instance.FindByKey("id", PropId);
        if (row == null) {
            return null;
        }
        // Parses the row's attack text into an LPC value on each call, and returns null when the
        // id has no row.
        return LPC.LPCRestoreString.RestoreFromString(row.Query<string>("attack"));
    }

    /// <summary>
    /// Builds one block of attack text scaled by totalNum. The defense and assist versions follow
    /// the same steps with their own header label.
    /// </summary>
    public static string GetPropertyAttackDasc(int PropId, int totalNum = 1) {
        var val = GetPropertyAttack(PropId, totalNum);
        if (val == null || !val.IsArray) {
            return string.Empty;
        }
        var dasc = string.Empty;
        for (var i = 0; i < val.AsArray.Count; i++) {
            if (i > 0) {
                dasc += L.BlackSmithUIM_11;
            }
            // Before the fourth entry, the extra BlackSmithUIM_29 text is appended after the
            // separator.
            if (i == 3) {
                dasc += L.BlackSmithUIM_29;
            }
            // Multiplies each entry's second element, read as an int, by totalNum in the parsed
            // value before describing it. For example, a value of 5 with totalNum 3 is shown as
            // 15.
            val.AsArray[i].AsArray[1].AsInt *= totalNum;
            dasc += PropM.GetPropDesc(val.AsArray[i]);
        }
        if (!string.IsNullOrEmpty(dasc)) {
            // Wraps the entries with the gray tag, a label formatted from BlackSmithUIM_28 when
            // totalNum exceeds 1 or from BlackSmithUIM_7 otherwise, and the property's color. An
            // empty result stays empty.
            dasc = string.Format(L.BlackSmithUIM_22, color[0], L.BlackSmithUIM_6, 
                                 string.Format(totalNum > 1 ? L.BlackSmithUIM_28 : L.BlackSmithUIM_7, L.BlackSmithUIM_8), 
                                 GetPropertyColor(PropId),
                                 dasc);
        }
        return dasc;
    }

    public static Logic.LPC.LPCValue GetPropertyDefense(int PropId, int totalNum)
    {
        var row = GameConfig_blacksmith_enchant.instance.FindByKey("id", PropId);
        if (row == null) {
            return null;
        }
        return LPC.LPCRestoreString.RestoreFromString(row.Query<string>("defense"));
    }
    
    public static string GetPropertyDefenseDasc(int PropId, int totalNum = 1) {
        var val = GetPropertyDefense(PropId, totalNum);
        if (val == null || !val.IsArray) {
            return string.Empty;
        }
        var dasc = string.Empty;
        for (var i = 0; i < val.AsArray.Count; i++) {
            if (i > 0) {
                dasc += L.BlackSmithUIM_11;
            }
            if (i == 3) {
                dasc += L.BlackSmithUIM_29;
            }
            // This uses the same scaling as the attack block, with the value read as an int only.
            val.AsArray[i].AsArray[1].AsInt *= totalNum;
            dasc += PropM.GetPropDesc(val.AsArray[i]);
        }
        if (!string.IsNullOrEmpty(dasc)) {
            dasc = string.Format(L.BlackSmithUIM_22, color[0], L.BlackSmithUIM_6, 
                                 string.Format(totalNum > 1 ? L.BlackSmithUIM_28 : L.BlackSmithUIM_7, L.BlackSmithUIM_9), 
                                 GetPropertyColor(PropId),
                                 dasc);
        }
        return dasc;
    }

    public static Logic.LPC.LPCValue GetPropertyAssist(int PropId, int totalNum)
    {
        var row = GameConfig_blacksmith_enchant.instance.FindByKey("id", PropId);
        if (row == null) {
            return null;
        }
        return LPC.LPCRestoreString.RestoreFromString(row.Query<string>("assist"));
    }
    
    public static string GetPropertyAssistDasc(int PropId, int totalNum = 1) {
        var val = GetPropertyAssist(PropId, totalNum);
        if (val == null || !val.IsArray) {
            return string.Empty;
        }
        var dasc = string.Empty;
        for (var i = 0; i < val.AsArray.Count; i++) {
            if (i > 0) {
                dasc += L.BlackSmithUIM_11;
            }
            if (i == 3) {
                dasc += L.BlackSmithUIM_29;
            }
            // Assist values may be ints or floats, and each is scaled in its own type. Any other
            // kind is described unscaled.
            if (val.AsArray[i].AsArray[1].IsInt) {
                val.AsArray[i].AsArray[1].AsInt *= totalNum;
            } else if (val.AsArray[i].AsArray[1].IsFloat) {
                val.AsArray[i].AsArray[1].AsFloat *= totalNum;
            }
            dasc += PropM.GetPropDesc(val.AsArray[i]);
        }
        if (!string.IsNullOrEmpty(dasc)) {
            dasc = string.Format(L.BlackSmithUIM_22, color[0], L.BlackSmithUIM_6, 
                                 string.Format(totalNum > 1 ? L.BlackSmithUIM_28 : L.BlackSmithUIM_7, L.BlackSmithUIM_10), 
                                 GetPropertyColor(PropId),
                                 dasc);
        }
        return dasc;
    }

    public static string GetEnchaseName(int id) {
        var row = GameConfig_blacksmith_enchase.instance.FindByKey("id", id);
        if (row == null) {
            return string.Empty;
        }
        return row.Query<string>("name");
    }
    
    public static string GetEnchaseColor(int id) {
        var row = GameConfig_blacksmith_enchase.instance.FindByKey("id", id);
        if (row == null) {
            // A missing enchase row falls back to color[1], not to the gray used for enchant rows.
            return color[1];
        }
        return ColorLPC.GetNGUIColor(row.Query<int>("color"));
    }
    
    public static string GetEnchaseColorLevel(int id) {
        return color2Char[GetEnchaseColor(id)].ToString();
    }
    
    public static int GetEnchaseSort(int id) {
        var row = GameConfig_blacksmith_enchase.instance.FindByKey("id", id);
        if (row == null) {
            // A missing row sorts as 0.
            return 0;
        }
        return row.Query<int>("sort");
    }

    public static string GetEnchaseIcon(int id) {
        var row = GameConfig_blacksmith_enchase.instance.FindByKey("id", id);
        if (row == null) {
            return string.Empty;
        }
        return row.Query<string>("icon");
    }
    
    public static Logic.LPC.LPCValue GetEnchaseProp(int id)
    {
        var row = GameConfig_blacksmith_enchase.instance.FindByKey("id", id);
        if (row == null) {
            return null;
        }
        return LPC.LPCRestoreString.RestoreFromString(row.Query<string>("attribute"));
    }

    public static string GetEnchasePropDasc(int id, bool isRewardDialog = false) {
        var val = GetEnchaseProp(id);
        if (val == null || !val.IsArray) {
            return string.Empty;
        }
        var dasc = string.Empty;
        for (var i = 0; i < val.AsArray.Count; i++) {
            if (i > 0) {
                dasc += L.BlackSmithUIM_11;
            }
            dasc += PropM.GetPropDesc(val.AsArray[i]);
        }
        if (!string.IsNullOrEmpty(dasc)) {
            // Unlike the enchant blocks, these entries are not scaled and get no extra text before
            // the fourth. Reward dialogs use the BlackSmithUIM_25 format, while other views join
            // the color, the label and the entries.
            dasc = isRewardDialog ? string.Format(L.BlackSmithUIM_25, GetEnchaseColor(id), dasc) : string.Format("{0}{1}{2}", GetEnchaseColor(id), L.BlackSmithUIM_6, dasc);
        }
        return dasc;
    }
    
    public static Logic.LPC.LPCValue GetEnchasePos(int id) {
        var row = GameConfig_blacksmith_enchase.instance.FindByKey("id", id);
        if (row == null) {
            return null;
        }
        return LPC.LPCRestoreString.RestoreFromString(row.Query<string>("position"));
    }
    
    public static string GetEnchasePosDasc(int id, bool isRewardDialog = false) {
        var val = GetEnchasePos(id);
        if (val == null) {
            return string.Empty;
        }
        var dasc = string.Empty;
        
        // An array holds position keys, each turned into a name through EquipM.pos2type and joined
        // with BlackSmithUIM_18; every key must exist there. Any non-array value yields a fixed
        // text instead.
        if (val.IsArray) {
            for (var i = 0; i < val.AsArray.Count; i++) {
                if (i > 0) {
                    dasc += L.BlackSmithUIM_18;
                }
                dasc += isRewardDialog ? EquipM.pos2type[val.AsArray[i].AsString].ToString() : EquipM.pos2type[val.AsArray[i].AsString].ToString();
            }
            if (!string.IsNullOrEmpty(dasc)) {
                dasc = isRewardDialog ? string.Format(L.BlackSmithUIM_23, dasc) : string.Format(L.BlackSmithUIM_20, dasc);
            }
        } else {
            dasc = isRewardDialog ? L.BlackSmithUIM_24 : L.BlackSmithUIM_21;
        }
        return dasc;
    }

    public static int GetGemGambleTime() {
        var vip = VipM.GetUserVipRankLevel();
		// Remaining gem gambles are the formula's maximum for the VIP level minus the count stored
		// under "gem" in enchant_gamble_time. For example, a maximum of 5 with 2 used gives 3. No
		// lower bound is applied, so more stored uses than the maximum gives a negative number.
		var total = ScriptM.Formula<int>("CALC_ENCHANT_GAMBLE_MAX_NUM", vip, "gem");
        var val = ME.user.Query("enchant_gamble_time");
        if (val != null && val.IsMapping && val.AsMapping.ContainsKey("gem")) {
            total -= val.AsMapping["gem"].AsInt;
        }
        return total;
    }

    public static int GetFreeGambleTime() {
        var vip = VipM.GetUserVipRankLevel();
		// This is the same calculation as GetGemGambleTime, using the "free" key for both the
		// formula and the stored count.
		var total = ScriptM.Formula<int>("CALC_ENCHANT_GAMBLE_MAX_NUM", vip, "free");
        var val = ME.user.Query("enchant_gamble_time");
        if (val != null && val.IsMapping && val.AsMapping.ContainsKey("free")) {
            total -= val.AsMapping["free"].AsInt;
        }
        return total;
    }
    
    public static bool GetGemFreeGamble() { 
        // The free gamble is available once the stored time is at or before server time. For
        // example, a stored time of 1000 gives false at server time 999 and true at 1000.
        if (ME.user.Query<int>("gem_buy_enchant_free_time") > Communicate.ServerTime) {
            return false;
        }
        return true;
    }
    
    public static bool GetMoneyFreeGamble() {
        // This follows the same rule as GetGemFreeGamble, using the money timer field.
        if (ME.user.Query<int>("money_buy_enchant_free_time") > Communicate.ServerTime) {
            return false;
        }
        return true;
    }
    
    public static List<string> GetBlacksmithDesc(int propId, string bagType) {
        var dasc = new List<string>();
        // A non-positive id, or a bagType other than "enchant" or "enchase", returns an empty
        // list.
        if (propId > 0) {
            if (bagType == "enchant") {
                dasc.Add(string.Format(L.BlackSmithUIM_5, GetPropertyColor(propId), GetPropertyName(propId), GetColorLevel(propId)));
                // The next-level line is left out at the top color [e4751b], where there is no
                // higher level to show.
                if (GetPropertyColor(propId) != color[3]) {
                    dasc.Add(string.Format("{0}{1}{2}", color[0], L.BlackSmithUIM_13, (string.Format(L.BlackSmithUIM_15, GetColorNextLevel(propId)))));
                }   
                // Each stat block is added even when it is an empty string, such as when the row
                // has no parsable array for that stat.
                dasc.Add(GetPropertyAttackDasc(propId, 1));
                dasc.Add(GetPropertyDefenseDasc(propId, 1));
                dasc.Add(GetPropertyAssistDasc(propId, 1));
            } else if (bagType == "enchase") {
                dasc.Add(string.Format(L.BlackSmithUIM_26, GetEnchaseColor(propId), GetEnchaseName(propId), GetEnchaseColorLevel(propId)));
                dasc.Add(string.Format("{0}{1}{2}", color[0], L.BlackSmithUIM_16, GetEnchasePosDasc(propId)));
                dasc.Add(string.Format("{0}{1}{2}", color[0], L.BlackSmithUIM_17, (string.Format(L.BlackSmith_13, 20))));
                dasc.Add(GetEnchasePropDasc(propId));
            }
        }
        return dasc;
    }

    public static int GetMyEnchantNum(int enchantID) {
        var times = 0;
        var myTimesStr = ME.user.Query("blacksmith_enchant");
        // Per-enchant counts live in the user's blacksmith_enchant mapping, keyed by enchant id.
        // An id that is not present counts as 0.
        if (myTimesStr != null && myTimesStr.IsMapping && myTimesStr.AsMapping.ContainsKey(enchantID)) {
            times = myTimesStr.AsMapping[enchantID].AsInt;
        }
        return times;
    }
}
}
