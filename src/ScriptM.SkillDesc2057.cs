/*
 * Builds the display text for skill descriptions. Each SCRIPT_ method reads a format string from
 * skill_desc_dbase and passes it through ConvertToCSFormat. It computes numbers from the skill
 * level and, where needed, the caster's level, then fills the placeholders with string.Format.
 * Most values are a base plus a factor times skill_co (from the CALC_SKILL_POWER_CO formula) times
 * 0.01, and HP-based values also use CALC_LEVEL_MAX_HP for the level read from who. SCRIPT_2057
 * and SCRIPT_2060 pick hard-coded formulas by skill_id, while the other methods take their
 * coefficients from a desc_arg or damage_arg array. The methods share no state and each call is
 * independent.
 */
using System;
using Logic;
using Logic.LPC;

public partial class ScriptM
{
    /// <summary>
    /// Chooses a formula block by skill_id. Every block returns, so the first matching test wins
    /// and an id that no test matches falls through to string.Empty. Arguments are passed in the
    /// order the fixed_desc placeholders expect: strings for one-decimal values and ints for
    /// truncated ones.
    /// </summary>
    private static object SCRIPT_2057(Logic.Property who, int skill_id, int skill_level, Logic.Dbase skill_dbase, Logic.Dbase skill_desc_dbase)
    {
        // skill_co is the integer coefficient for this skill level. Nearly every value below adds
        // factor * skill_co * 0.01 to a base, so 25 * skill_co * 0.01 is 25.0 when skill_co is
        // 100.
        var skill_co = (int)(Formula<int>("CALC_SKILL_POWER_CO", new object[]{skill_level}));
        // skill_base is read only by the 20174, 20175 and 20177 blocks, where it is added to
        // skill_co * 0.01 before multiplying the damage cap.
        var skill_base = (float)(Formula<float>("SKILL_INCREASE_RATIO", new object[]{skill_level}));
        // The caster's level feeds CALC_LEVEL_MAX_HP. The resulting level_max_hp is the base for
        // every HP-scaled value in this method.
        var player_level = (int)(who.Query<int>("level"));
        var level_max_hp = (int)(Formula<int>("CALC_LEVEL_MAX_HP", new object[]{player_level}));
        
        var format_str = skill_desc_dbase.Query("fixed_desc").AsString;
        // The converted string is the composite format for every string.Format call below. Its
        // placeholders must line up with the arguments of whichever block runs.
        var format = Logic.GameUtil.ConvertToCSFormat(format_str);
		string v1;
		string v2;
		string v3;
		string v4;
		float v5;
		float v6;
		float v7;
		float v10;
		float v11;
		float v12;
        // For 20141 all three values use one formula, 5 * skill_co * 0.01, so skill_co 100 prints
        // "5.0" three times.
        if (skill_id == 20141)
        {
            v11 = (float)(0.0f);
			v5 = (float)(5 * skill_co * 0.01f);
			v6 = (float)(5 * skill_co * 0.01f);
			v7 = (float)(5 * skill_co * 0.01f);
			
            v1 = (string)(string.Empty);
			// F1 rounds to one decimal place with the current culture's separator. The string
			// form, not the float, is what string.Format receives.
			v1 = v5.ToString("F1");
			v2 = (string)(string.Empty);
			v2 = v6.ToString("F1");
			v3 = (string)(string.Empty);
			v3 = v7.ToString("F1");
            
            // Levels 1 to 4 return the plain description with three arguments and no appended
            // text.
            if (skill_level >= 1 && skill_level <= 4)
            {
                v11 = (float)(0.0f);
                return string.Format(format, v1,v2,v3);
            }
            
            // Levels 5-6, 7-8 and 9-10 set the tier to 1, 2 and 3. Any other level keeps 0 but
            // still reaches the appended format below.
            if (skill_level >= 5 && skill_level <= 6)
            {
                v11 = (float)(1.0f);
            }
            
            if (skill_level >= 7 && skill_level <= 8)
            {
                v11 = (float)(2.0f);
            }
            
            if (skill_level >= 9 && skill_level <= 10)
            {
                v11 = (float)(3.0f);
            }
            // L.SCRIPT_2057_1 is appended to the format and receives the tier as a fourth,
            // truncated int argument. For example, level 8 passes 2.
            return string.Format(format + L.SCRIPT_2057_1, v1,v2,v3,(int)(v11));
        }
        float v8;
        // Three ids share this block. It produces four values with the same tier scheme as 20141.
        // With skill_co 100, v5 = 2 + 5.0 = 7.0 and v6 = 3 + 10.0 = 13.0.
        if (skill_id == 20142 || skill_id == 20145 || skill_id == 29000)
        {
            v12 = (float)(0.0f);
			v5 = (float)(2.0f + 5 * skill_co * 0.01f);
			v6 = (float)(3.0f + 10 * skill_co * 0.01f);
			v7 = (float)(5 * skill_co * 0.01f);
			v8 = (float)(5 * skill_co * 0.01f);
			
            v1 = (string)(string.Empty);
			v1 = v5.ToString("F1");
			v2 = (string)(string.Empty);
			v2 = v6.ToString("F1");
			v3 = (string)(string.Empty);
			v3 = v7.ToString("F1");
			v4 = (string)(string.Empty);
			v4 = v8.ToString("F1");
            
            // As above, levels 1-4 return early with four arguments. Higher tiers add
            // L.SCRIPT_2057_2 and a fifth argument.
            if (skill_level >= 1 && skill_level <= 4)
            {
                v12 = (float)(0.0f);
                return string.Format(format, v1,v2,v3,v4);
            }
            
            if (skill_level >= 5 && skill_level <= 6)
            {
                v12 = (float)(1.0f);
            }
            
            if (skill_level >= 7 && skill_level <= 8)
            {
                v12 = (float)(2.0f);
            }
            
            if (skill_level >= 9 && skill_level <= 10)
            {
                v12 = (float)(3.0f);
            }
            return string.Format(format + L.SCRIPT_2057_2, v1,v2,v3,v4,(int)(v12));
        }
        // 20143 and 20144 follow the same tier scheme with three values and L.SCRIPT_2057_3. Only
        // the first value carries a 2.0 base.
        if (skill_id == 20143 || skill_id == 20144)
        {
            v10 = (float)(0.0f);
			v5 = (float)(2.0f + 5 * skill_co * 0.01f);
			v6 = (float)(5 * skill_co * 0.01f);
			v7 = (float)(5 * skill_co * 0.01f);
			
            v1 = (string)(string.Empty);
			v1 = v5.ToString("F1");
			v2 = (string)(string.Empty);
			v2 = v6.ToString("F1");
			v3 = (string)(string.Empty);
			v3 = v7.ToString("F1");
            
            if (skill_level >= 1 && skill_level <= 4)
            {
                v10 = (float)(0.0f);
                return string.Format(format, v1,v2,v3);
            }
            
            if (skill_level >= 5 && skill_level <= 6)
            {
                v10 = (float)(1.0f);
            }
            
            if (skill_level >= 7 && skill_level <= 8)
            {
                v10 = (float)(2.0f);
            }
            
            if (skill_level >= 9 && skill_level <= 10)
            {
                v10 = (float)(3.0f);
            }
            return string.Format(format + L.SCRIPT_2057_3, v1,v2,v3,(int)(v10));
        }
        if (skill_id == 20166)
        {
			// The first value is shown with one decimal. The second is 0.12 * skill_co percent of
			// level_max_hp: skill_co 100 and level_max_hp 10000 give 1200, passed as an int.
			v5 = (float)(10.0f + 25 * skill_co * 0.01f);
			v6 = (float)(0.12f * skill_co * level_max_hp / 100);
			
            v1 = (string)(string.Empty);
			v1 = v5.ToString("F1");
            
            return string.Format(format, v1,(int)(v6));
        }
        
        float v9;
        int v14;
        if (skill_id == 20167 || skill_id == 20171)
        {
            // v9 scales with level_max_hp, and v10 is a flat cap equal to 125 * skill_co. The
            // smaller truncated value is shown. With level_max_hp 10000 and skill_co 100, v9 = 300
            // + 5000 = 5300 and v10 = 12500, so 5300 is shown.
            v9 = (float)(300.0f + 0.5f * level_max_hp * skill_co / 100);
            v10 = (float)(12500 * skill_co * 0.01f);
            v14 = Math.Min((int)(v9),(int)(v10));
            
            // v15 uses the same expression as v14, so the first two placeholders receive the same
            // number.
            int v15 = Math.Min((int)(v9),(int)(v10));
			
			// The third argument is 2 + 5 * skill_co * 0.01 truncated to int, giving 7 for
			// skill_co 100.
			v5 = (float)(2.0f + 5 * skill_co * 0.01f);
            
            return string.Format(format, v14,v15,(int)(v5));
        }
        
        if (skill_id == 20168 || skill_id == 20172)
        {
			// v5 is 300 + 10 * skill_co, and v6 is 0.18 * skill_co percent of level_max_hp. Both
			// are truncated when passed.
			v5 = (float)(300.0f + 1000 * skill_co * 0.01f);
			v6 = (float)(0.18f * level_max_hp * skill_co / 100);
            
            return string.Format(format, (int)(v5),(int)(v6));
        }
        
        if (skill_id == 20169)
        {
			// This percentage is capped at 100. With skill_co 150, 40 + 75 = 115 is clamped to
			// 100.0 before formatting.
			v5 = (float)(40.0f + 50 * skill_co * 0.01f);
            if (v5 >= 100.0f)
            {
                v5 = 100.0f;
            }
            
			// v6 is not capped and is shown as a truncated int, e.g. 4 + 15.0 = 19 for skill_co
			// 150.
			v6 = (float)(4.0f + 10 * skill_co * 0.01f);
			
            v1 = (string)(string.Empty);
			v1 = v5.ToString("F1");
            
            return string.Format(format, v1,(int)(v6));
        }
        
        if (skill_id == 20170)
        {
			// Same shape as 20166, but with a lower 5.0 base on the one-decimal value.
			v5 = (float)(5.0f + 25 * skill_co * 0.01f);
			v6 = (float)(0.12f * skill_co * level_max_hp / 100);
			
            v1 = (string)(string.Empty);
			v1 = v5.ToString("F1");
            return string.Format(format, v1,(int)(v6));
        }
        
        if (skill_id == 20173)
        {
			// Two one-decimal values and one int. v7 truncates, so 4 + 10 * skill_co * 0.01 with
			// skill_co 150 gives 19.0, shown as 19.
			v5 = (float)(15.0f + 25 * skill_co * 0.01f);
			v6 = (float)(10.0f + 25 * skill_co * 0.01f);
			v7 = (float)(4.0f + 10 * skill_co * 0.01f);
			
            v1 = (string)(string.Empty);
			v1 = v5.ToString("F1");
			v2 = (string)(string.Empty);
			v2 = v6.ToString("F1");
			
            return string.Format(format, v1,v2,(int)(v7));
        }
        
        if (skill_id == 20174)
        {
            // As with 20167, the shown damage is the smaller of an HP-scaled value and a cap. Here
            // the cap is 4000 * (skill_base + skill_co * 0.01), so it depends on both formulas.
            v9 = (float)(160.0f + 1.2f * level_max_hp * skill_co / 100);
            v10 = (float)(4000.0f * (skill_base + skill_co * 0.01f));
            v14 = Math.Min((int)(v9),(int)(v10));
            // v7 reuses the 0.12 HP scaling seen in 20166 and is passed truncated.
            v7 = (float)(0.12f * level_max_hp * skill_co / 100);
            
            return string.Format(format, v14,(int)(v7));
        }
        if (skill_id == 20175)
        {
            // Same min rule as 20174, with a 1.4 HP factor and a 5000 cap multiplier, followed by
            // one decimal value and one int.
            v9 = (float)(160.0f + 1.4f * level_max_hp * skill_co / 100);
            v10 = (float)(5000.0f * (skill_base + skill_co * 0.01f));
            v14 = Math.Min((int)(v9),(int)(v10));
			
			v5 = (float)(5.0f + 25 * skill_co * 0.01f);
			
            v1 = (string)(string.Empty);
			v1 = v5.ToString("F1");
			v6 = (float)(2.0f + 5 * skill_co * 0.01f);
			
            return string.Format(format, v14,v1,(int)(v6));
        }
        
        if (skill_id == 20176)
        {
			v5 = (float)(300.0f + 1000 * skill_co * 0.01f);
			v6 = (float)(0.5f * level_max_hp * skill_co / 100);
			
            return string.Format(format, (int)(v5),(int)(v6));
        }
        
        if (skill_id == 20177)
        {
            // Same min rule with a 1.6 HP factor and a 10000 cap multiplier. v5 and v6 are passed
            // as truncated ints.
            v9 = (float)(160.0f + 1.6f * level_max_hp * skill_co / 100);
            v10 = (float)(10000.0f * (skill_base + skill_co * 0.01f));
            v14 = Math.Min((int)(v9),(int)(v10));
			
			v5 = (float)(1.0f + 2 * skill_co * 0.01f);
			v6 = (float)(4.0f + 10 * skill_co * 0.01f);
			
            return string.Format(format, v14,(int)(v5),(int)(v6));
        }
        
        if (skill_id == 20178)
        {
			// Capped at 100: 20 + 50 * skill_co * 0.01 reaches the cap once skill_co is 160 or
			// more.
			v5 = (float)(20.0f + 50 * skill_co * 0.01f);
            if (v5 >= 100.0f)
            {
                v5 = 100.0f;
            }
            
            v1 = (string)(string.Empty);
			v1 = v5.ToString("F1");
            
			// v6 grows by 5 per point of skill_co and v7 is the usual HP share. Both are
			// truncated.
			v6 = (float)(200.0f + 500 * skill_co * 0.01f);
			v7 = (float)(0.12f * level_max_hp * skill_co / 100);
			
            return string.Format(format, v1,(int)(v6),(int)(v7));
        }
        
        if (skill_id == 20179)
        {
			// v5 and v6 use the same formula, so the first two placeholders show the same text.
			v5 = (float)(10.0f + 25 * skill_co * 0.01f);
			
            v1 = (string)(string.Empty);
			v1 = v5.ToString("F1");
			v6 = (float)(10.0f + 25 * skill_co * 0.01f);
			
            v2 = (string)(string.Empty);
			v2 = v6.ToString("F1");
			v7 = (float)(2.0f + 5 * skill_co * 0.01f);
			
            return string.Format(format, v1,v2,(int)(v7));
        }
        
        if (skill_id == 20180)
        {
			// Same shape as 20168 with a 0.16 HP factor.
			v5 = (float)(300.0f + 1000 * skill_co * 0.01f);
			v6 = (float)(0.16f * level_max_hp * skill_co / 100);
			
            return string.Format(format, (int)(v5),(int)(v6));
        }
        
        if (skill_id == 20181)
        {
			// Same layout as 20173, with a 15.0 base on both one-decimal values.
			v5 = (float)(15.0f + 25 * skill_co * 0.01f);
			
            v1 = (string)(string.Empty);
			v1 = v5.ToString("F1");
			v6 = (float)(15.0f + 25 * skill_co * 0.01f);
			
            v2 = (string)(string.Empty);
			v2 = v6.ToString("F1");
			v7 = (float)(4.0f + 10 * skill_co * 0.01f);
			
            return string.Format(format, v1,v2,(int)(v7));
        }
        
        if (skill_id == 23022)
        {
			// 23022 to 23024 each produce a single int: a flat base plus a share of level_max_hp.
			// For 23022 with level_max_hp 10000 and skill_co 100, that is 3000 + 0.3 * 10000 =
			// 6000.
			v5 = (float)(3000.0f + 0.3f * level_max_hp * skill_co / 100);
			
            return string.Format(format, (int)(v5));
        }
        
        if (skill_id == 23023)
        {
			v5 = (float)(2000.0f + 0.5f * level_max_hp * skill_co / 100);
			
            return string.Format(format, (int)(v5));
        }
        
        if (skill_id == 23024)
        {
			v5 = (float)(1500.0f + 0.5f * level_max_hp * skill_co / 100);
			
            return string.Format(format, (int)(v5));
        }
        
        if (skill_id == 20803)
        {
			// Capped at 100, which here needs skill_co of 200 or more since the factor is only 25.
			v5 = (float)(50.0f + 25 * skill_co * 0.01f);
            if (v5 >= 100.0f)
            {
                v5 = 100.0f;
            }
            
			v6 = (float)(15.0f + 25 * skill_co * 0.01f);
			
            v1 = (string)(string.Empty);
			v1 = v5.ToString("F1");
            
            v2 = (string)(string.Empty);
			v2 = v6.ToString("F1");
			
            return string.Format(format, v1,v2);
        }
        
        if (skill_id == 20805)
        {
			// A fixed 100.0 is shown first. Only the HP-scaled second value depends on skill_co.
			v5 = (float)(100.0f);
			
            v1 = (string)(string.Empty);
			v1 = v5.ToString("F1");
			v6 = (float)(0.6f * level_max_hp * skill_co / 100);
			
            return string.Format(format, v1,(int)(v6));
        }
        
        if (skill_id == 20807)
        {
			v5 = (float)(100.0f);
			
            v1 = (string)(string.Empty);
			v1 = v5.ToString("F1");
			// v6 is passed as a truncated int between the two strings, so the argument order is
			// string, int, string.
			v6 = (float)(1.0f + 2 * skill_co * 0.01f);
			v7 = (float)(20.0f + 50 * skill_co * 0.01f);
			
            v2 = (string)(string.Empty);
			v2 = v7.ToString("F1");
			
            return string.Format(format, v1,(int)(v6),v2);
        }
        
        if (skill_id == 20819)
        {
			// Only v5 is capped at 100. v6, v7 and v8 are shown with one decimal, and v9 is passed
			// as a truncated int.
			v5 = (float)(35.0f + 50 * skill_co * 0.01f);
            if (v5 >= 100.0f)
            {
                v5 = 100.0f;
            }
			v6 = (float)(25.0f + 25 * skill_co * 0.01f);
			v7 = (float)(6.0f + 15 * skill_co * 0.01f);
			v8 = (float)(10.0f + 25 * skill_co * 0.01f);
			v9 = (float)(3.0f + 2 * skill_co * 0.01f);
			
            v1 = (string)(string.Empty);
			v1 = v5.ToString("F1");
			
            v2 = (string)(string.Empty);
			v2 = v6.ToString("F1");
			
            v3 = (string)(string.Empty);
			v3 = v7.ToString("F1");
			
            v4 = (string)(string.Empty);
			v4 = v8.ToString("F1");
			
            return string.Format(format, v1,v2,v3,v4,(int)(v9));
        }
        // Any skill_id not handled above yields an empty string.
        return string.Empty;
    }
    
    /// <summary>
    /// Computes two HP-scaled ints from the first four desc_arg entries with the same shape: a1 *
    /// level_max_hp plus the truncated a2 * level_max_hp scaled by skill_co * 0.01.
    /// </summary>
    private static object SCRIPT_2058(Logic.Property who, int skill_id, int skill_level, Logic.Dbase skill_dbase, Logic.Dbase skill_desc_dbase)
    {
        var skill_co = (int)(Formula<int>("CALC_SKILL_POWER_CO", new object[]{skill_level}));
        var desc_arg = skill_desc_dbase.Query("desc_arg");
        
        var player_level = (int)(who.Query<int>("level"));
        var level_max_hp = (int)(Formula<int>("CALC_LEVEL_MAX_HP", new object[]{player_level}));
        
        var format_str = skill_desc_dbase.Query("fixed_desc").AsString;
        var format = Logic.GameUtil.ConvertToCSFormat(format_str);
		
        // Each entry may be stored as an int or a float. The conditional expression is typed float
        // either way, so the later arithmetic is floating point. desc_arg needs at least four
        // entries.
        var dmg_k1 = desc_arg.AsArray[0].IsInt ? desc_arg.AsArray[0].AsInt : desc_arg.AsArray[0].AsFloat;
        var dmg_k2 = desc_arg.AsArray[1].IsInt ? desc_arg.AsArray[1].AsInt : desc_arg.AsArray[1].AsFloat;
        
        // The inner cast truncates dmg_k2 * level_max_hp before scaling. Example: k1 0.1, k2 0.2,
        // level_max_hp 10000 and skill_co 100 give 1000 + 2000 * 1.0 = 3000.
        var sid_damage = (int)(dmg_k1 * level_max_hp + (int)(dmg_k2 * level_max_hp) * skill_co * 0.01f);
        
		var dmg_b1 = desc_arg.AsArray[2].IsInt ? desc_arg.AsArray[2].AsInt : desc_arg.AsArray[2].AsFloat;
		var dmg_b2 = desc_arg.AsArray[3].IsInt ? desc_arg.AsArray[3].AsInt : desc_arg.AsArray[3].AsFloat;
        
        // able_paralyze_time uses the same expression with entries 2 and 3, so it is also a
        // multiple of level_max_hp.
        var able_paralyze_time = (int)(dmg_b1 * level_max_hp + (int)(dmg_b2 * level_max_hp) * skill_co * 0.01f);
        
        return string.Format(format, (int)(sid_damage),(int)(able_paralyze_time));
    }
    
    /// <summary>
    /// Reads six desc_arg entries as three coefficient pairs. The first pair gives HP-scaled damage
    /// exactly as in SCRIPT_2058, and the other two give one-decimal percentages.
    /// </summary>
    private static object SCRIPT_2059(Logic.Property who, int skill_id, int skill_level, Logic.Dbase skill_dbase, Logic.Dbase skill_desc_dbase)
    {
        var skill_co = (int)(Formula<int>("CALC_SKILL_POWER_CO", new object[]{skill_level}));
        var desc_arg = skill_desc_dbase.Query("desc_arg");
        
        var player_level = (int)(who.Query<int>("level"));
        var level_max_hp = (int)(Formula<int>("CALC_LEVEL_MAX_HP", new object[]{player_level}));
        
        var format_str = skill_desc_dbase.Query("fixed_desc").AsString;
        var format = Logic.GameUtil.ConvertToCSFormat(format_str);
		
        var dmg_k1 = desc_arg.AsArray[0].IsInt ? desc_arg.AsArray[0].AsInt : desc_arg.AsArray[0].AsFloat;
        var dmg_k2 = desc_arg.AsArray[1].IsInt ? desc_arg.AsArray[1].AsInt : desc_arg.AsArray[1].AsFloat;
        
        var sid_damage = (int)(dmg_k1 * level_max_hp + (int)(dmg_k2 * level_max_hp) * skill_co * 0.01f);
        
		var dmg_b1 = desc_arg.AsArray[2].IsInt ? desc_arg.AsArray[2].AsInt : desc_arg.AsArray[2].AsFloat;
		var dmg_b2 = desc_arg.AsArray[3].IsInt ? desc_arg.AsArray[3].AsInt : desc_arg.AsArray[3].AsFloat;
        
        // This value is neither HP-scaled nor capped: b1 + b2 * skill_co * 0.01, e.g. 10 + 20 *
        // 1.0 = 30.0 for skill_co 100.
        var percent_of_cur_defence = (float)(dmg_b1 + dmg_b2 * skill_co * 0.01f);
        var str_percent_of_cur_defence = (string)(string.Empty);
        str_percent_of_cur_defence = percent_of_cur_defence.ToString("F1");
        
		var dmg_c1 = desc_arg.AsArray[4].IsInt ? desc_arg.AsArray[4].AsInt : desc_arg.AsArray[4].AsFloat;
		var dmg_c2 = desc_arg.AsArray[5].IsInt ? desc_arg.AsArray[5].AsInt : desc_arg.AsArray[5].AsFloat;
		
        // Math.Min caps this at 25. With c1 5, c2 30 and skill_co 100, the sum is 35, which is
        // shown as "25.0".
        var up_value = (float)(Math.Min(25.0f, dmg_c1 + dmg_c2 * skill_co * 0.01f));
        var str_up_value = (string)(string.Empty);
        str_up_value = up_value.ToString("F1");
        
        return string.Format(format, (int)(sid_damage), str_percent_of_cur_defence, str_up_value);
    }
    
    /// <summary>
    /// Dispatches over a different set of skill ids in the same way as SCRIPT_2057. Each block
    /// returns directly, and an unmatched id ends in string.Empty.
    /// </summary>
    private static object SCRIPT_2060(Logic.Property who, int skill_id, int skill_level, Logic.Dbase skill_dbase, Logic.Dbase skill_desc_dbase)
    {
        int skill_co = (int)(Formula<int>("CALC_SKILL_POWER_CO", new object[]{skill_level}));
        
		var player_level = (int)(who.Query<int>("level"));
		var level_max_hp = (int)(Formula<int>("CALC_LEVEL_MAX_HP", new object[]{player_level}));

        var format_str = skill_desc_dbase.Query("fixed_desc").AsString;
        var format = Logic.GameUtil.ConvertToCSFormat(format_str);
		string v1;
		string v2;
		string v3;
		float v4;
		float v5;
		float v6;
        
		// v_cost_per stays 0 except in the 20860 block, where it is set by level tier.
		var v_cost_per = (float)(0.0f);
		
        if (skill_id == 20867)
        {
			// 1.0 * level_max_hp * skill_co / 100 is level_max_hp times skill_co percent, e.g.
			// 10000 at skill_co 100. The float math avoids integer division.
			v4 = (float)(1.0f * level_max_hp * skill_co / 100);
			v5 = (float)(5.0f + 50 * skill_co * 0.01f);
			
            v1 = (string)(string.Empty);
			v1 = v5.ToString("F1");
			v6 = (float)(25 * skill_co * 0.01f);
			
            v2 = (string)(string.Empty);
			v2 = v6.ToString("F1");
			
            return string.Format(format, (int)(v4), v1, v2);
        }
        
        if (skill_id == 20869)
        {
			v4 = (float)(45.0f + 25 * skill_co * 0.01f);
			
            v1 = (string)(string.Empty);
			v1 = v4.ToString("F1");
			v5 = (float)(10.0f + 25 * skill_co * 0.01f);
			
            v2 = (string)(string.Empty);
			v2 = v5.ToString("F1");
			v6 = (float)(100.0f + 250 * skill_co * 0.01f);
			
            return string.Format(format, v1, v2, (int)(v6));
        }
        
        if (skill_id == 20870)
        {
			v4 = (float)(1.0f * level_max_hp * skill_co / 100);
			v5 = (float)(30.0f + 50 * skill_co * 0.01f);
			
            v1 = (string)(string.Empty);
			v1 = v5.ToString("F1");
			
            return string.Format(format, (int)(v4), v1);
        }
        
        if (skill_id == 20860)
        {
			v4 = (float)(100.0f);
			
            v1 = (string)(string.Empty);
			v1 = v4.ToString("F1");
			v5 = (float)(500.0f + 0.5f * skill_co * level_max_hp / 100);
			
            // The extra HP share depends on level tier: 5-6 adds 0.2, 7-8 adds 0.45, and 9 or
            // above adds 0.7. Levels below 5 keep 0.
            if (skill_level >= 5 && skill_level <= 6)
			{
				v_cost_per = (float)(0.2f);
			}
			else if(skill_level >= 7 && skill_level <= 8)
			{
				v_cost_per = (float)(0.45f);
			}
			else if(skill_level >= 9)
			{
				v_cost_per = (float)(0.7f);
			}
			
			// v6 = 200 + (0.005 * skill_co + v_cost_per) * level_max_hp. At level 9 with skill_co
			// 100 and level_max_hp 10000, that is 200 + 1.2 * 10000 = 12200.
			v6 = (float)(200.0f + (0.5f * skill_co / 100 + v_cost_per) * level_max_hp);
			
            return string.Format(format, v1,(int)(v5),(int)(v6));
        }
        
        if (skill_id == 20027)
        {
			v4 = (float)(30.0f + 25 * skill_co * 0.01f);
            if (v4 >= 100.0f)
            {
                v4 = 100.0f;
            }
            
            v1 = (string)(string.Empty);
			v1 = v4.ToString("F1");
			v5 = (float)(100.0f);
			
            v2 = (string)(string.Empty);
			v2 = v5.ToString("F1");
			v6 = (float)(15.0f + 25 * skill_co * 0.01f);
			
            v3 = (string)(string.Empty);
			v3 = v6.ToString("F1");
			
            return string.Format(format, v1,v2,v3);
        }
        
        if (skill_id == 20030)
        {
			v4 = (float)(30.0f + 25 * skill_co * 0.01f);
            if (v4 >= 100.0f)
            {
                v4 = 100.0f;
            }
            
            v1 = (string)(string.Empty);
			v1 = v4.ToString("F1");
			// The percentage is capped at 100. The second value is a 500 base plus 0.25 * skill_co
			// percent of level_max_hp, truncated.
			v5 = (float)(500.0f + 0.25f * skill_co * level_max_hp / 100);
			
            return string.Format(format, v1,(int)(v5));
        }
        
        if (skill_id == 20031)
        {
			v4 = (float)(20.0f + 50 * skill_co * 0.01f);
            if (v4 >= 100.0f)
            {
                v4 = 100.0f;
            }
            
            v1 = (string)(string.Empty);
			v1 = v4.ToString("F1");
			v5 = (float)(800.0f + 0.6f * skill_co * level_max_hp / 100);
			
            return string.Format(format, v1,(int)(v5));
        }
        
        if (skill_id == 20032)
        {
			v4 = (float)(500.0f + 0.75f * skill_co * level_max_hp / 100);
			v5 = (float)(10000 * skill_co * 0.01f);
            // v5 becomes the smaller of the HP-based value and 100 * skill_co, with both truncated
            // first. The int result is stored back in a float and cast again when formatted.
            v5 = Math.Min((int)(v4),(int)(v5));
			
			v6 = (float)(5.0f + 25 * skill_co * 0.01f);
            // This percentage is capped at 30, not at 100 like the others.
            v6 = Math.Min(30.0f,v6);
            
            v1 = (string)(string.Empty);
			v1 = v6.ToString("F1");
            
            return string.Format(format, (int)(v5),v1);
        }
        
        if (skill_id == 20035)
        {
			v4 = (float)(1000.0f + 0.75f * skill_co * level_max_hp / 100);
			v5 = (float)(1500.0f + 0.8f * skill_co * level_max_hp / 100);
			v6 = (float)(100.0f);
			
            // The fixed 100 is passed as a float rather than an F1 string, so its text comes from
            // the matching placeholder in fixed_desc. v4 and v5 follow as ints.
            return string.Format(format, v6,(int)(v4),(int)(v5));
        }
        
        if (skill_id == 20040)
        {
			v4 = (float)(15.0f + 25 * skill_co * 0.01f);
            if (v4 >= 100.0f)
            {
                v4 = 100.0f;
            }
            
            v1 = (string)(string.Empty);
			v1 = v4.ToString("F1");
			v5 = (float)(1.0f + 2 * skill_co * 0.01f);
			
            return string.Format(format, v1,(int)(v5));
        }
        
        if (skill_id == 20043)
        {
			// v4 is 0.25 * skill_co percent of level_max_hp. The percentage v5 reaches its cap
			// only once skill_co is 667 or more, since 15 * 667 * 0.01 is just over 100.
			v4 = (float)(0.25f * skill_co * level_max_hp / 100);
			v5 = (float)(15 * skill_co * 0.01f);
			
            if (v5 >= 100.0f)
            {
                v5 = 100.0f;
            }
            
            v1 = (string)(string.Empty);
			v1 = v5.ToString("F1");
			
            return string.Format(format, (int)(v4), v1);
        }
        
        if (skill_id == 20378)
        {
			v4 = (float)(20.0f + 50 * skill_co * 0.01f);
            if (v4 >= 100.0f)
            {
                v4 = 100.0f;
            }
            
            v1 = (string)(string.Empty);
			v1 = v4.ToString("F1");
			v5 = (float)(40.0f + 50 * skill_co * 0.01f);
			
            v2 = (string)(string.Empty);
			v2 = v5.ToString("F1");
			
            return string.Format(format, v1, v2);
        }
        
        // Two ids share this block: a capped percentage and a flat value of 500 + 10 * skill_co.
        if (skill_id == 20426 || skill_id == 20457)
        {
			v4 = (float)(40.0f + 50 * skill_co * 0.01f);
            if (v4 >= 100.0f)
            {
                v4 = 100.0f;
            }
            
            v1 = (string)(string.Empty);
			v1 = v4.ToString("F1");
			v5 = (float)(500.0f + 1000 * skill_co * 0.01f);
			
            return string.Format(format, v1,(int)(v5));
        }
        
        if (skill_id == 20435)
        {
			v4 = (float)(60.0f + 25 * skill_co * 0.01f);
            if (v4 >= 100.0f)
            {
                v4 = 100.0f;
            }
            
            v1 = (string)(string.Empty);
			v1 = v4.ToString("F1");

			return string.Format(format, v1);
        }
        
        if (skill_id == 20187)
        {
			v4 = (float)(25.0f + 50 * skill_co * 0.01f);
            if (v4 >= 100.0f)
            {
                v4 = 100.0f;
            }
            
            v1 = (string)(string.Empty);
			v1 = v4.ToString("F1");
			
            return string.Format(format, v1);
        }
        
        if (skill_id == 20390)
        {
			v4 = (float)(20.0f + 50 * skill_co * 0.01f);
            if (v4 >= 100.0f)
            {
                v4 = 100.0f;
            }
            
            v1 = (string)(string.Empty);
			v1 = v4.ToString("F1");
			
            return string.Format(format, v1);
        }

        if (skill_id == 20397)
        {
			v4 = (float)(15.0f + 25 * skill_co * 0.01f);
			v5 = (float)(25.0f + 50 * skill_co * 0.01f);
            if (v5 >= 100.0f)
            {
                v5 = 100.0f;
            }
            
            v1 = (string)(string.Empty);
			v1 = v4.ToString("F1");
            
            v2 = (string)(string.Empty);
			v2 = v5.ToString("F1");
			v6 = (float)(250 * skill_co * 0.01f);
			
            // The arguments are reordered: the capped v5 string comes first, then v6 as an int,
            // then the uncapped v4 string.
            return string.Format(format, v2,(int)(v6),v1);
        }
        
        if (skill_id == 20382)
        {
			v4 = (float)(20.0f + 50 * skill_co * 0.01f);
            if (v4 >= 100.0f)
            {
                v4 = 100.0f;
            }
            
            v1 = (string)(string.Empty);
			v1 = v4.ToString("F1");
			v5 = (float)(50.0f + 50 * skill_co * 0.01f);
            
            v2 = (string)(string.Empty);
			v2 = v5.ToString("F1");
			
            return string.Format(format, v1,v2);
        }
        
        if (skill_id == 20420)
        {
			v4 = (float)(25.0f + 50 * skill_co * 0.01f);
            if (v4 >= 100.0f)
            {
                v4 = 100.0f;
            }
            
            v1 = (string)(string.Empty);
			v1 = v4.ToString("F1");

			return string.Format(format, v1);
        }
        
        if (skill_id == 20385)
        {
			v4 = (float)(35.0f + 50 * skill_co * 0.01f);
            if (v4 >= 100.0f)
            {
                v4 = 100.0f;
            }
            
            v1 = (string)(string.Empty);
			v1 = v4.ToString("F1");
			
            return string.Format(format, v1);
        }
        
        if (skill_id == 20401)
        {
			v4 = (float)(25.0f + 50 * skill_co * 0.01f);
            if (v4 >= 100.0f)
            {
                v4 = 100.0f;
            }
            
            v1 = (string)(string.Empty);
			v1 = v4.ToString("F1");

			return string.Format(format, v1);
        }
        
        if (skill_id == 20471)
        {
			v4 = (float)(10.0f + 50 * skill_co * 0.01f);
            if (v4 >= 100.0f)
            {
                v4 = 100.0f;
            }
            
            v1 = (string)(string.Empty);
			v1 = v4.ToString("F1");
			v5 = (float)(500 * skill_co * 0.01f);
			
            return string.Format(format, v1,(int)(v5));
        }

        if (skill_id == 20490)
        {
			v4 = (float)(10.0f + 50 * skill_co * 0.01f);
            if (v4 >= 100.0f)
            {
                v4 = 100.0f;
            }
            
            v1 = (string)(string.Empty);
			v1 = v4.ToString("F1");
			v5 = (float)(100.0f + 1000 * skill_co * 0.01f);
			
            return string.Format(format, v1,(int)(v5));
        }

        if (skill_id == 20044)
        {
			v4 = (float)(25.0f + 50 * skill_co * 0.01f);
            if (v4 >= 100.0f)
            {
                v4 = 100.0f;
            }
            
            v1 = (string)(string.Empty);
			v1 = v4.ToString("F1");
            
            return string.Format(format, v1);
        }
        
        if (skill_id == 20001)
        {
			v4 = (float)(5.0f + 25 * skill_co * 0.01f);
            if (v4 >= 100.0f)
            {
                v4 = 100.0f;
            }
            
            v1 = (string)(string.Empty);
			v1 = v4.ToString("F1");
			v5 = (float)(100.0f);
			
            v2 = (string)(string.Empty);
			v2 = v5.ToString("F1");
            
            // 20001 passes the fixed 100.0 before the capped percentage, the reverse of the order
            // in which they are computed.
            return string.Format(format, v2,v1);
        }
        
        if (skill_id == 20007)
        {
			v4 = (float)(20.0f + 25 * skill_co * 0.01f);
            if (v4 >= 100.0f)
            {
                v4 = 100.0f;
            }
            
            v1 = (string)(string.Empty);
			v1 = v4.ToString("F1");
			v5 = (float)(10.0f + 25 * skill_co * 0.01f);
			
            v2 = (string)(string.Empty);
			v2 = v5.ToString("F1");
            
            return string.Format(format, v1,v2);
        }
        
        if (skill_id == 20012)
        {
			v4 = (float)(100.0f);
			
            v1 = (string)(string.Empty);
			v1 = v4.ToString("F1");
			// The middle value has no base and is not capped: 40 * skill_co * 0.01, so 40.0 at
			// skill_co 100.
			v5 = (float)(40 * skill_co * 0.01f);
			
            v2 = (string)(string.Empty);
			v2 = v5.ToString("F1");
			v6 = (float)(5.0f + 25 * skill_co * 0.01f);
			
            v3 = (string)(string.Empty);
			v3 = v6.ToString("F1");
            
            return string.Format(format, v1,v2,v3);
        }
        
        if (skill_id == 20055)
        {
			v4 = (float)(100.0f);
			
            v1 = (string)(string.Empty);
			v1 = v4.ToString("F1");
			v5 = (float)(15.0f + 25 * skill_co * 0.01f);
			
            v2 = (string)(string.Empty);
			v2 = v5.ToString("F1");
            
            return string.Format(format, v1,v2);
        }
        
        if (skill_id == 20058)
        {
			v4 = (float)(100.0f);
			
            v1 = (string)(string.Empty);
			v1 = v4.ToString("F1");
			v5 = (float)(40 * skill_co * 0.01f);
			
            v2 = (string)(string.Empty);
			v2 = v5.ToString("F1");
			v6 = (float)(25.0f + 25 * skill_co * 0.01f);
			
            v3 = (string)(string.Empty);
			v3 = v6.ToString("F1");
            
            return string.Format(format, v1,v2,v3);
        }
        
        if (skill_id == 20048)
        {
			v4 = (float)(25.0f + 50 * skill_co * 0.01f);
            if (v4 >= 100.0f)
            {
                v4 = 100.0f;
            }
            
            v1 = (string)(string.Empty);
			v1 = v4.ToString("F1");
			// v5 is an int HP value between two one-decimal strings. Only the first string is
			// capped at 100.
			v5 = (float)(300.0f + 0.25f * level_max_hp * skill_co / 100);
			v6 = (float)(25.0f + 50 * skill_co * 0.01f);
			
            v2 = (string)(string.Empty);
			v2 = v6.ToString("F1");
            
            return string.Format(format, v1,(int)(v5),v2);
        }
        
        if (skill_id == 20059)
        {
			v4 = (float)(25.0f + 50 * skill_co * 0.01f);
            if (v4 >= 100.0f)
            {
                v4 = 100.0f;
            }
            
            v1 = (string)(string.Empty);
			v1 = v4.ToString("F1");
            
            return string.Format(format, v1);
        }
        
        if (skill_id == 20068)
        {
			v4 = (float)(5.0f + 50 * skill_co * 0.01f);
            if (v4 >= 100.0f)
            {
                v4 = 100.0f;
            }
            
            v1 = (string)(string.Empty);
			v1 = v4.ToString("F1");
			// The second value rises by 3.5 per point of skill_co and is truncated, e.g. 200 + 350
			// = 550 at skill_co 100.
			v5 = (float)(200.0f + 350 * skill_co * 0.01f);
			
            return string.Format(format, v1,(int)(v5));
        }
        
        if (skill_id == 20079)
        {
			v4 = (float)(40.0f + 50 * skill_co * 0.01f);
            if (v4 >= 100.0f)
            {
                v4 = 100.0f;
            }
            
            v1 = (string)(string.Empty);
			v1 = v4.ToString("F1");

			return string.Format(format, v1);
        }
        
        if (skill_id == 35335)
        {
			// Only the second percentage is capped. v4 is shown uncapped even though both use
			// one-decimal formatting.
			v4 = (float)(25.0f + 25 * skill_co * 0.01f);
			v5 = (float)(40.0f + 50 * skill_co * 0.01f);
            if (v5 >= 100.0f)
            {
                v5 = 100.0f;
            }
            
            v1 = (string)(string.Empty);
			v1 = v4.ToString("F1");
            
            v2 = (string)(string.Empty);
			v2 = v5.ToString("F1");
			
            return string.Format(format, v1,v2);
        }
        
        if (skill_id == 35359)
        {
			v4 = (float)(60.0f + 50 * skill_co * 0.01f);
            if (v4 >= 100.0f)
            {
                v4 = 100.0f;
            }
            
            v1 = (string)(string.Empty);
			v1 = v4.ToString("F1");
			// (0.1 + 0.0025 * skill_co) * level_max_hp: skill_co 100 and level_max_hp 10000 give
			// 0.35 * 10000 = 3500.
			v5 = (0.1f + 0.25f * skill_co / 100) * level_max_hp;
			
            return string.Format(format, v1,(int)(v5));
        }
        
        if (skill_id == 35383)
        {
			v4 = (float)(30.0f + 50 * skill_co * 0.01f);
            if (v4 >= 100.0f)
            {
                v4 = 100.0f;
            }
            
            v1 = (string)(string.Empty);
			v1 = v4.ToString("F1");

			return string.Format(format, v1);
        }
        
        if (skill_id == 35384)
        {
			v4 = (float)(35.0f + 50 * skill_co * 0.01f);
            if (v4 >= 100.0f)
            {
                v4 = 100.0f;
            }
            
            v1 = (string)(string.Empty);
			v1 = v4.ToString("F1");

            return string.Format(format, v1);
        }
        
        if (skill_id == 35386)
        {
			v4 = (float)(50.0f + 50 * skill_co * 0.01f);
            if (v4 >= 100.0f)
            {
                v4 = 100.0f;
            }
            
            v1 = (string)(string.Empty);
			v1 = v4.ToString("F1");
			v5 = (float)(15.0f + 50 * skill_co * 0.01f);
			
            v2 = (string)(string.Empty);
			v2 = v5.ToString("F1");
			
            return string.Format(format, v1,v2);
        }
        
        if (skill_id == 20146)
        {
			v4 = (float)(35.0f + 50 * skill_co * 0.01f);
            if (v4 >= 100.0f)
            {
                v4 = 100.0f;
            }
            
            v1 = (string)(string.Empty);
			v1 = v4.ToString("F1");
			v5 = (float)(25.0f + 25 * skill_co * 0.01f);
			
            v2 = (string)(string.Empty);
			v2 = v5.ToString("F1");
			v6 = (float)(6.0f + 15 * skill_co * 0.01f);
			
            v3 = (string)(string.Empty);
			v3 = v6.ToString("F1");
			
            return string.Format(format, v1,v2,v3);
        }
        
        if (skill_id == 35405)
        {
			v4 = (float)(50.0f + 50 * skill_co * 0.01f);
            if (v4 >= 100.0f)
            {
                v4 = 100.0f;
            }
            
            v1 = (string)(string.Empty);
			v1 = v4.ToString("F1");
			v5 = (float)(10.0f + 25 * skill_co * 0.01f);
			
            v2 = (string)(string.Empty);
			v2 = v5.ToString("F1");
			
            return string.Format(format, v1,v2);
        }
        
        if (skill_id == 35407)
        {
			v4 = (float)(5.0f + 15 * skill_co * 0.01f);
            if (v4 >= 100.0f)
            {
                v4 = 100.0f;
            }
            
            v1 = (string)(string.Empty);
			v1 = v4.ToString("F1");
			// Multiplying by 0.01 gives the same result as dividing by 100 in the other blocks:
			// 0.4 * 10000 * 100 * 0.01 = 4000, plus the 500 base.
			v5 = (float)(500.0f + 0.4f * level_max_hp * skill_co * 0.01f);
			return string.Format(format, v1,(int)(v5));
        }
        // Any skill_id without a block returns an empty string.
        return string.Empty;
    }
    
    /// <summary>
    /// Turns four desc_arg pairs into two capped percentages and two effect values, each computed
    /// as first + second * skill_co * 0.01. desc_arg needs at least eight entries.
    /// </summary>
    private static object SCRIPT_2061(Logic.Property who, int skill_id, int skill_level, Logic.Dbase skill_dbase, Logic.Dbase skill_desc_dbase)
    {
        var skill_co = (int)(Formula<int>("CALC_SKILL_POWER_CO", new object[]{skill_level}));
        var desc_arg = skill_desc_dbase.Query("desc_arg");
        
        var format_str = skill_desc_dbase.Query("fixed_desc").AsString;
        var format = Logic.GameUtil.ConvertToCSFormat(format_str);
		
        var per_a1 = desc_arg.AsArray[0].IsInt ? desc_arg.AsArray[0].AsInt : desc_arg.AsArray[0].AsFloat;
        var per_a2 = desc_arg.AsArray[1].IsInt ? desc_arg.AsArray[1].AsInt : desc_arg.AsArray[1].AsFloat;
        var per_value1 = (float)(per_a1 + per_a2 * skill_co * 0.01f);
        // The first percentage is clamped at 100. With a1 60, a2 50 and skill_co 100, the sum of
        // 110 becomes 100.0.
        if(per_value1 >= 100.0f)
        {
            per_value1 = 100.0f;
        }
        
        var str_per_value = (string)(string.Empty);
        str_per_value = per_value1.ToString("F1");
        
        var effect_ba1 = desc_arg.AsArray[2].IsInt ? desc_arg.AsArray[2].AsInt : desc_arg.AsArray[2].AsFloat;
        var effect_ba2 = desc_arg.AsArray[3].IsInt ? desc_arg.AsArray[3].AsInt : desc_arg.AsArray[3].AsFloat;
        // effect_a is not capped and is passed as a truncated int, unlike effect_b, which keeps
        // one decimal.
        var effect_a = (float)(effect_ba1 + effect_ba2 * skill_co * 0.01f);
        
        var per_b1 = desc_arg.AsArray[4].IsInt ? desc_arg.AsArray[4].AsInt : desc_arg.AsArray[4].AsFloat;
        var per_b2 = desc_arg.AsArray[5].IsInt ? desc_arg.AsArray[5].AsInt : desc_arg.AsArray[5].AsFloat;
        var per_value2 = (float)(per_b1 + per_b2 * skill_co * 0.01f);
        // The second percentage is clamped at 100 in the same way as the first.
        if(per_value2 >= 100.0f)
        {
            per_value2 = 100.0f;
        }
        
        var str_per_value2 = (string)(string.Empty);
        str_per_value2 = per_value2.ToString("F1");
        
        var effect_bb1 = desc_arg.AsArray[6].IsInt ? desc_arg.AsArray[6].AsInt : desc_arg.AsArray[6].AsFloat;
        var effect_bb2 = desc_arg.AsArray[7].IsInt ? desc_arg.AsArray[7].AsInt : desc_arg.AsArray[7].AsFloat;
        var effect_b = (float)(effect_bb1 + effect_bb2 * skill_co * 0.01f);
        var str_effect_b = (string)(string.Empty);
        str_effect_b = effect_b.ToString("F1");
        
        // Placeholder order alternates between percentage and effect: first percentage, effect_a,
        // second percentage, effect_b.
        return string.Format(format, str_per_value,(int)(effect_a),str_per_value2,str_effect_b);
    }
    
    /// <summary>
    /// Reads damage_arg and damage_desc instead of desc_arg and fixed_desc. The value grows with
    /// skill_level directly, not with skill_co or level_max_hp.
    /// </summary>
    private static object SCRIPT_2062(Logic.Property who, int skill_id, int skill_level, Logic.Dbase skill_dbase, Logic.Dbase skill_desc_dbase)
    {
        var desc_arg = skill_desc_dbase.Query("damage_arg");
        
		var format_str = skill_desc_dbase.Query("damage_desc").AsString;
		var format = Logic.GameUtil.ConvertToCSFormat(format_str);
		
        var dmg_k1 = desc_arg.AsArray[0].IsInt ? desc_arg.AsArray[0].AsInt : desc_arg.AsArray[0].AsFloat;
        var dmg_k2 = desc_arg.AsArray[1].IsInt ? desc_arg.AsArray[1].AsInt : desc_arg.AsArray[1].AsFloat;

        var dmg_k3 = desc_arg.AsArray[2].IsInt ? desc_arg.AsArray[2].AsInt : desc_arg.AsArray[2].AsFloat;

		// The value is quadratic in skill_level - 1. With k1 100, k2 20 and k3 5, level 3 gives
		// 100 + 40 + 20 = 160, and level 1 gives k1 alone.
		var dmg_value = (float)(dmg_k1 + dmg_k2 * (skill_level - 1) + dmg_k3 * (skill_level - 1) * (skill_level - 1));
        var str_dmg_value = (string)(string.Empty);
        // F0 rounds to a whole number instead of truncating, so 160.6 is shown as "161".
        str_dmg_value = dmg_value.ToString("F0");
        
		return string.Format(format, str_dmg_value);
    }
    
    /// <summary>
    /// Produces a single uncapped one-decimal percentage from the first two desc_arg entries, e.g.
    /// 10 + 20 * skill_co * 0.01.
    /// </summary>
    private static object SCRIPT_2063(Logic.Property who, int skill_id, int skill_level, Logic.Dbase skill_dbase, Logic.Dbase skill_desc_dbase)
    {
        var skill_co = (int)(Formula<int>("CALC_SKILL_POWER_CO", new object[]{skill_level}));
        var desc_arg = skill_desc_dbase.Query("desc_arg");
        
        var format_str = skill_desc_dbase.Query("fixed_desc").AsString;
        var format = Logic.GameUtil.ConvertToCSFormat(format_str);
		
        var per_param1 = desc_arg.AsArray[0].IsInt ? desc_arg.AsArray[0].AsInt : desc_arg.AsArray[0].AsFloat;
        var per_param2 = desc_arg.AsArray[1].IsInt ? desc_arg.AsArray[1].AsInt : desc_arg.AsArray[1].AsFloat;
        var per_value = (float)(per_param1 + per_param2 * skill_co * 0.01f);
        var str_per_value = (string)(string.Empty);
        str_per_value = per_value.ToString("F1");
        
        return string.Format(format, str_per_value);
    }
    
    /// <summary>
    /// Also reads damage_arg and damage_desc, but unlike SCRIPT_2062 it scales with skill_co and
    /// level_max_hp.
    /// </summary>
    private static object SCRIPT_2064(Logic.Property who, int skill_id, int skill_level, Logic.Dbase skill_dbase, Logic.Dbase skill_desc_dbase)
    {
        var skill_co = (int)(Formula<int>("CALC_SKILL_POWER_CO", new object[]{skill_level}));
        var desc_arg = skill_desc_dbase.Query("damage_arg");
        
        var player_level = (int)(who.Query<int>("level"));
        var level_max_hp = (int)(Formula<int>("CALC_LEVEL_MAX_HP", new object[]{player_level}));
        
        var format_str = skill_desc_dbase.Query("damage_desc").AsString;
        var format = Logic.GameUtil.ConvertToCSFormat(format_str);
        
        var dmg_a1 = desc_arg.AsArray[0].IsInt ? desc_arg.AsArray[0].AsInt : desc_arg.AsArray[0].AsFloat;
        var dmg_a2 = desc_arg.AsArray[1].IsInt ? desc_arg.AsArray[1].AsInt : desc_arg.AsArray[1].AsFloat;
        
		// The coefficient sum multiplies the whole level_max_hp: a1 0.1, a2 0.2, skill_co 100 and
		// level_max_hp 10000 give 0.3 * 10000 = 3000, then F0 rounds it.
		var dmg_value = (float)((dmg_a1 + dmg_a2 * skill_co * 0.01f) * level_max_hp);
        var str_dmg_value = (string)(string.Empty);
        str_dmg_value = dmg_value.ToString("F0");
        
		return string.Format(format, str_dmg_value);
    }
}
