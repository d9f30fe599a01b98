/*
 * Builds the player-facing description text for a set of skills by filling a per-skill format
 * template with numbers derived from the skill's level and its owner. The method first computes
 * values shared by most skills: the power coefficient from the skill level, the increase ratio, a
 * max-HP figure from the owner's level, and the minimum user level from the skill's rank. It then
 * picks one branch by skill id. Each branch turns those values, and sometimes entries from the
 * description record's desc_arg array or the owner's improvement data, into strings or numbers and
 * passes them to string.Format over the converted fixed_desc template. Ids with no branch produce
 * an empty string.
 */
using UnityEngine;
using System;
using Logic;
using Logic.LPC;

public partial class ScriptM
{
	/// <summary>
	/// Returns the formatted description as an object holding a string, or string.Empty when
	/// skill_id matches no branch. who supplies the level, improvement data and other fixed skill
	/// levels. skill_dbase supplies the rank. skill_desc_dbase supplies the template and the
	/// optional desc_arg numbers. Every branch returns immediately, so only the first id test that
	/// matches has any effect. skill_level feeds the power formula and, in a few branches, integer
	/// step counts.
	/// </summary>
	static object SCRIPT_2041( Logic.Property who, int skill_id, int skill_level, Logic.Dbase skill_dbase, Logic.Dbase skill_desc_dbase )
	{
		// Nearly every figure below scales this integer by 0.01f, so a coefficient of 150 acts as
		// a factor of 1.5. For example, 5f + 25f * 150 * 0.01f gives 42.5. It is computed once
		// here and reused by every branch.
		int skill_power_co = Formula<int>("CALC_SKILL_POWER_CO", skill_level );
		// Calc increase_ratio
		float increase_ratio = Formula<float>("SKILL_INCREASE_RATIO", skill_level );
		// The owner's "level" property is the only input to user_max_hp. Branches that scale by
		// max HP therefore use a formula value for that level rather than a value read from the
		// owner.
		int lvl = who.Query<int>("level");
		// Most HP-scaled figures multiply this value directly. For example, 0.3f * 5000 * 1.5
		// gives 2250 when the formula returns 5000 and the coefficient is 150.
		int user_max_hp = Formula<int>("CALC_LEVEL_MAX_HP", lvl );
		
		// The rank is combined with skill_level to get min_lvl. Only the branches for 20229, 20376
		// and 20372 use min_lvl, each as the level argument to CALC_LEVEL_MAX_HP in place of the
		// owner's level.
		int skill_rank = skill_dbase.Query("rank").AsInt;
		int min_lvl = Formula<int>("CALC_USER_LEVEL_BY_SKILL", skill_level, skill_rank );
		
		// Every branch uses the converted template as a composite format string. Each branch must
		// pass at least as many arguments as the highest placeholder index it contains, or
		// string.Format throws a FormatException. Extra arguments are ignored.
		string fixed_desc = skill_desc_dbase.Query("fixed_desc").AsString;
		string values_string_format = GameUtil.ConvertToCSFormat( fixed_desc );
		// desc_arg is read as an array only by the branches that take their coefficients from data
		// (20841, 20843, 20845, 20847 and 20898 to 20901). Those branches index fixed positions,
		// up to 11, so the array must hold enough entries for the branch that reads it.
		LPCValue desc_arg = skill_desc_dbase.Query("desc_arg");
		
		// These locals are declared without values and assigned inside each branch before use. A
		// branch that adds a new figure can reuse them, but must assign them before formatting.
		int count, count2;
		int first_int, min_int, fourth_int, fifth_int, third_int;
		float lowest, highest, lowest2, highest2;
		float value1, value2, value3, value4, value5, value6, value7;
		string percent1_string, percent2_string, percent3_string, percent4_string, percent5_string, count_string;
		// These two start at zero and are overwritten only in the 20872 branch, which reads
		// another skill's level from the owner.
		int other_skill_power_co = 0;
		int other_skill_level = 0;

		// Each branch below computes its figures and returns straight away. Text figures are built
		// with ToString("F1"), which rounds to one decimal place using the current culture's
		// decimal separator. Integer figures are cast with (int), which truncates toward zero.
		if( skill_id == 20949 )
		{
			value1 = 5f + 25f * skill_power_co * 0.01f;
			// Only the first figure is capped at 100. The other two use the same formula without a
			// cap, so a coefficient of 400 shows 100.0 in slot 0 but 105.0 in slots 1 and 2.
			if( value1 >= 100f )
			{
				value1 = 100f;
			}
			percent1_string = value1.ToString("F1");
			value2 = 5f + 25f * skill_power_co * 0.01f;
			percent2_string = value2.ToString("F1");
			value3 = 5f + 25f * skill_power_co * 0.01f;
			percent3_string = value3.ToString("F1");
			return string.Format( values_string_format, percent1_string, percent2_string, percent3_string );
		}
		else if( skill_id == 20582 )
		{
			// When the improvement data is absent, the strength bonus stays 0 and is still
			// formatted into slot 1, so the template always receives two arguments.
			int add_attrib_int = 0;
			// The presence of this key gates all four bonus sources and the extra "str" term. If
			// it is null, none of the lookups below run.
			LPCValue value = who.Query("improvement/add_attrib_int_for_str");
			if( value != null )
			{
				LPCValue skill_int_add;
				skill_int_add = who.Query("improvement/skill_str_add");
				// Each source is a mapping with "skill_id" and a two-entry "value" array. A source
				// is skipped when the mapping is missing or has no "value" entry. When it is
				// present, both array positions 0 and 1 are read.
				if( skill_int_add != null && skill_int_add.AsMapping["value"] != null )
				{
					int skill_id_tmp = skill_int_add.AsMapping["skill_id"].AsInt;
					int int_value1 = skill_int_add.AsMapping["value"].AsArray[0].AsInt;
					int int_value2 = skill_int_add.AsMapping["value"].AsArray[1].AsInt;
					// The bonus scales with the owner's fixed level in the referenced skill,
					// converted to a power coefficient by the same formula used for this skill at
					// the top.
					int svalue1 = who.GetFixedSkill( skill_id_tmp ) ;
					int skill_power_co_tmp = Formula<int>("CALC_SKILL_POWER_CO", svalue1  );
					// This uses integer arithmetic, so the result truncates. A second value of 7
					// with a coefficient of 150 gives 7 * 150 / 100 = 10, not 10.5. The flat first
					// value is then added unscaled.
					int_value2 = int_value2 * skill_power_co_tmp / 100;
					add_attrib_int = add_attrib_int + int_value1 + int_value2;
				}
				// This block repeats the same lookup and accumulation for a second improvement
				// key. Its contribution adds to the running total, so the four sources stack.
				skill_int_add = who.Query("improvement/annihilate_skill_str_add");
				if( skill_int_add!= null && skill_int_add.AsMapping["value"] != null )
				{
					int skill_id_tmp = skill_int_add.AsMapping["skill_id"].AsInt;
					int int_value1 = skill_int_add.AsMapping["value"].AsArray[0].AsInt;
					int int_value2 = skill_int_add.AsMapping["value"].AsArray[1].AsInt;
					int svalue1 = who.GetFixedSkill( skill_id_tmp ) ;
					int skill_power_co_tmp = Formula<int>("CALC_SKILL_POWER_CO", svalue1  ) ;
					int_value2 = int_value2 * skill_power_co_tmp / 100;
					add_attrib_int = add_attrib_int + int_value1 + int_value2;
				}
				// This block is the third source, accumulated in the same way.
				skill_int_add = who.Query("improvement/domain_skill_str_add");
				if( skill_int_add!= null && skill_int_add.AsMapping["value"] != null )
				{
					int skill_id_tmp = skill_int_add.AsMapping["skill_id"].AsInt;
					int int_value1 = skill_int_add.AsMapping["value"].AsArray[0].AsInt;
					int int_value2 = skill_int_add.AsMapping["value"].AsArray[1].AsInt;
					int svalue1 = who.GetFixedSkill( skill_id_tmp ) ;
					int skill_power_co_tmp = Formula<int>("CALC_SKILL_POWER_CO", svalue1  ) ;
					int_value2 = int_value2 * skill_power_co_tmp / 100;
					add_attrib_int = add_attrib_int + int_value1 + int_value2;
				}
				// This block is the fourth source. It is followed by the optional "str" term,
				// which is added only when "improvement/str" is set.
				skill_int_add = who.Query("improvement/rule_skill_str_add");
				if( skill_int_add!= null && skill_int_add.AsMapping["value"] != null )
				{
					int skill_id_tmp = skill_int_add.AsMapping["skill_id"].AsInt;
					int int_value1 = skill_int_add.AsMapping["value"].AsArray[0].AsInt;
					int int_value2 = skill_int_add.AsMapping["value"].AsArray[1].AsInt;
					int svalue1 = who.GetFixedSkill( skill_id_tmp ) ;
					int skill_power_co_tmp = Formula<int>("CALC_SKILL_POWER_CO", svalue1  ) ;
					int_value2 = int_value2 * skill_power_co_tmp / 100;
					add_attrib_int = add_attrib_int + int_value1 + int_value2;
				}
				if( who.Query("improvement/str" ) != null )
				{
					add_attrib_int += Formula<int>("CALC_EXTRA_PET_DIMENSIONS", who, "str" );
				}
			}
			// The chance figure is independent of the bonus above. 40f * co * 0.01f reaches the
			// cap of 100 once the coefficient is 250 or more.
			value1 = 0f + 40f * skill_power_co * 0.01f;
			if( value1 >= 100f )
			{
				value1 = 100f;
			}
			percent1_string = value1.ToString("F1");
			// The integer bonus is passed as a number, not a preformatted string, so any format in
			// placeholder {1} of the template applies to it.
			return string.Format( values_string_format, percent1_string, add_attrib_int );
		}
		else if( skill_id == 20948 )
		{
			// The first figure falls as the coefficient rises, so the cap at 100 can only trigger
			// when the coefficient is negative.
			value1 = 40f - 10f * skill_power_co * 0.01f;
			if( value1 >= 100f )
			{
				value1 = 100f;
			}
			percent1_string = value1.ToString("F1");
			value2 = 5f + 10f * skill_power_co * 0.01f;
			percent2_string = value2.ToString("F1");
			return string.Format( values_string_format, percent1_string, percent2_string );
		}
		else if( skill_id == 20947 )
		{
			value1 = 80f + 20f * skill_power_co * 0.01f;
			// The value is truncated to an int. A coefficient of 150 gives 80 + 30 = 110.
			return string.Format( values_string_format, (int)value1 );
		}
		else if( skill_id == 20946 )
		{
			value1 = 25f + 50f * skill_power_co * 0.01f;
			if( value1 >= 100f )
			{
				value1 = 100f;
			}
			percent1_string = value1.ToString("F1");
			// The second figure is passed as a truncated integer while the first and third are
			// text. 110 is a fixed figure and does not depend on the level.
			value2 = 200f + 800f * skill_power_co * 0.01f;
			value3 = 110f;
			percent3_string = value3.ToString("F1");
			return string.Format( values_string_format, percent1_string, (int)value2, percent3_string );
		}
		else if( skill_id == 20945 )
		{
			// This is the smaller of an HP-scaled figure and a flat cap that scales with the
			// coefficient. With a coefficient of 100 and max HP of 5000, value1 is 5600 and value2
			// is 6000, so 5600 is shown.
			value1 = 600f + 1f * skill_power_co * 0.01f * user_max_hp;
			value2 = 6000f * skill_power_co * 0.01f;
			if( value1 < value2 )
			{
				value3 = value1;
			}
			else
			{
				value3 = value2;
			}
			// At a coefficient of 150, 1 + 1.5 gives 2.5, which the (int) cast shows as 2.
			value4 = 1f + 1f * skill_power_co * 0.01f;
			return string.Format( values_string_format, (int)value3, (int)value4 );
		}
		else if( skill_id == 20944 )
		{
			// The coefficient scales the HP fraction before multiplying. At a coefficient of 100
			// and HP of 5000, the result is (0.4 + 1.3) * 5000 = 8500.
			value1 = (0.4f + 1.3f * skill_power_co * 0.01f) * user_max_hp;
			value2 = 1f + 2f * skill_power_co * 0.01f;
			return string.Format( values_string_format, (int)value1, (int)value2 );
		}
		else if( skill_id == 20954 )
		{
			value1 = 10f + 25f * skill_power_co * 0.01f;
			value2 = 1f + 2f * skill_power_co * 0.01f;
			value3 = 1f + 1f * skill_power_co * 0.01f;
			return string.Format( values_string_format, (int)value1, (int)value2, (int)value3 );
		}
		else if( skill_id == 20943 )
		{
			value1 = 25f + 50f * skill_power_co * 0.01f;
			if( value1 >= 100f )
			{
				value1 = 100f;
			}
			percent1_string = value1.ToString("F1");
			return string.Format( values_string_format, percent1_string );
		}
		else if( skill_id == 20942 )
		{
			value1 = 10f + 25f * skill_power_co * 0.01f;
			if( value1 >= 100f )
			{
				value1 = 100f;
			}
			percent1_string = value1.ToString("F1");
			value2 = 35f + 25f * skill_power_co * 0.01f;
			if( value2 >= 100f )
			{
				value2 = 100f;
			}
			percent2_string = value2.ToString("F1");
			return string.Format( values_string_format, percent1_string, percent2_string );
		}
		else if( skill_id == 20941 )
		{
			value1 = 50f + 10f * skill_power_co * 0.01f;
			if( value1 >= 100f )
			{
				value1 = 100f;
			}
			percent1_string = value1.ToString("F1");
			return string.Format( values_string_format, percent1_string );
		}
		else if( skill_id == 20940 )
		{
			value1 = 60f + 25f * skill_power_co * 0.01f;
			if( value1 >= 100f )
			{
				value1 = 100f;
			}
			percent1_string = value1.ToString("F1");
			value2 = 15f + 25f * skill_power_co * 0.01f;
			percent2_string = value2.ToString("F1");
			value3 = 5f + 25f * skill_power_co * 0.01f;
			percent3_string = value3.ToString("F1");
			value4 = 200f + 350f * skill_power_co * 0.01f;
			return string.Format( values_string_format, percent1_string, percent2_string, percent3_string, (int)value4 );
		}
		else if( skill_id == 20904 )
		{
			// This step count comes from skill_level, not the coefficient, using integer division
			// that truncates toward zero. Level 3 or 4 gives 2, level 5 gives 3, level 2 gives 2,
			// and level 1 gives (-2)/2 = -1, so the count is 1.
			count = 2 + (skill_level - 3) / 2;
			value2 = 4f + 10f * skill_power_co * 0.01f;
			value3 = 400f + 2000 * skill_power_co * 0.01f;
			value4 = (0.3f + 1.2f * skill_power_co * 0.01f) * user_max_hp;
			percent2_string = value2.ToString("F1");
			return string.Format( values_string_format, count, percent2_string, (int)value3, (int)value4 );
		}
		else if( skill_id == 20369 )
		{
			value1 = 100f;
			percent1_string = value1.ToString("F1");
			// Slot 1 is capped at 100 through Math.Min, while slot 2 uses the same formula
			// uncapped. At a coefficient of 200, they show 100.0 and 125.0.
			value2 = System.Math.Min( 25f + 50f * skill_power_co * 0.01f, 100f );
			percent2_string = value2.ToString("F1");
			value3 = 25f + 50f * skill_power_co * 0.01f;
			percent3_string = value3.ToString("F1");
			return string.Format( values_string_format, percent1_string, percent2_string, percent3_string );
		}
		else if( skill_id == 35460 )
		{
			value1 = 100f;
			percent1_string = value1.ToString("F1");
			value3 = 500f + 0.5f * user_max_hp * skill_power_co * 0.01f;
			return string.Format( values_string_format, percent1_string, (int)value3 );
		}
		else if( skill_id == 20580 )
		{
			value2 = 1.2f * user_max_hp * skill_power_co * 0.01f;
			value3 = 0.6f * user_max_hp * skill_power_co * 0.01f;
			return string.Format( values_string_format, (int)value2, (int)value3 );
		}
		else if( skill_id == 20581 )
		{
			// One extra step of 3 is added for every full 200 points of coefficient. At 250, count
			// is (int)1.25 = 1 and the figure is 2 + 12.5 + 3 = 17.5.
			count = (int)(skill_power_co * 0.5f / 100f);
			value1 = 2f + 5f * skill_power_co * 0.01f + 3f * count;
			percent1_string = value1.ToString("F1");
			return string.Format( values_string_format, percent1_string );
		}
		else if( skill_id == 20583 )
		{
			value1 = 0.3f * user_max_hp * skill_power_co * 0.01f;
			return string.Format( values_string_format, (int)value1 );
		}
		else if( skill_id == 20584 )
		{
			// This figure uses the same stepped formula as 20581.
			count = (int)(skill_power_co * 0.5f / 100f);
			value1 = 2f + 5f * skill_power_co * 0.01f + 3f * count;
			percent1_string = value1.ToString("F1");
			return string.Format( values_string_format, percent1_string );
		}
		else if( skill_id == 20586 )
		{
			value1 = 10f + 20 * skill_power_co * 0.01f;
			if( value1 >= 100f )
			{
				value1 = 100f;
			}
			percent1_string = value1.ToString("F1");
			value2 = 0.5f * user_max_hp * skill_power_co * 0.01f;
			return string.Format( values_string_format, percent1_string, (int)value2 );
		}
		else if( skill_id == 20916 )
		{
			value1 = 100f;
			percent1_string = value1.ToString("F1");
			value2 = 20f + 25 * skill_power_co * 0.01f;
			percent2_string = value2.ToString("F1");
			value3 = 20f + 30 * skill_power_co * 0.01f;
			percent3_string = value3.ToString("F1");
			return string.Format( values_string_format, percent1_string, percent2_string, percent3_string );
		}
		else if( skill_id == 20914 )
		{
			value1 = 20f + 25 * skill_power_co * 0.01f;
			percent1_string = value1.ToString("F1");
			value2 = 10f + 25 * skill_power_co * 0.01f;
			percent2_string = value2.ToString("F1");
			value3 = 10f + 25 * skill_power_co * 0.01f;
			percent3_string = value3.ToString("F1");
			return string.Format( values_string_format, percent1_string, percent2_string, percent3_string );
		}
		else if( skill_id == 20912 )
		{
			// The shown value is the smaller of the HP-scaled figure and the coefficient-scaled
			// cap. With HP 4000 and a coefficient of 100, this is min(8500, 20000), so 8500. It
			// goes into slot 2, after the two text figures.
			value1 = System.Math.Min( 500f + 2 * user_max_hp * skill_power_co * 0.01f, 20000 * skill_power_co * 0.01f );
			value2 = 5f + 10 * skill_power_co * 0.01f;
			percent2_string = value2.ToString("F1");
			value3 = 10f + 25 * skill_power_co * 0.01f;
			percent3_string = value3.ToString("F1");
			return string.Format( values_string_format, percent2_string, percent3_string, (int)value1 );
		}
		else if( skill_id == 20577 )
		{
			// FloorToInt takes whole steps of the doubled coefficient, and the shown value counts
			// down from 7. A coefficient of 150 gives a floor of 3 and shows 4. Nothing here stops
			// it going below zero for very large coefficients.
			count = Mathf.FloorToInt( 2f * skill_power_co * 0.01f );
			value2 = 7 - count;
			value3 = 0.8f * user_max_hp * skill_power_co * 0.01f;
			return string.Format( values_string_format, (int)value2, (int)value3 );
		}
		else if( skill_id == 20578 )
		{
			value1 = 20f + 25 * skill_power_co * 0.01f;
			percent1_string = value1.ToString("F1");
			// The fraction is computed in double and then narrowed to float before the HP
			// multiply, so the result can differ slightly from an all-float computation.
			value2 = (float)(0.05 + 0.15 * skill_power_co * 0.01f) * user_max_hp;
			value3 = (float)(0.02 + 0.1 * skill_power_co * 0.01f) * user_max_hp;
			return string.Format( values_string_format, percent1_string, (int)value2, (int)value3 );
		}
		else if( skill_id == 35448 )
		{
			// Like 20912, the shown value is the smaller of the two, but here the cap has a flat
			// 3000 base added to its coefficient term.
			value1 = System.Math.Min( 500f + 2 * user_max_hp * skill_power_co * 0.01f, 3000f + 5000 * skill_power_co * 0.01f );
			value2 = 5f * skill_power_co * 0.01f;
			percent2_string = value2.ToString("F1");
			value3 = (0.25f + 0.5f * skill_power_co * 0.01f) * user_max_hp;
			return string.Format( values_string_format, (int)value1, percent2_string, (int)value3 );
		}
		else if( skill_id == 20894 )
		{
			value1 = 100f;
			percent1_string = value1.ToString("F1");
			value2 = 35f + 25 * skill_power_co * 0.01f;
			percent2_string = value2.ToString("F1");
			value3 = 15f + 25 * skill_power_co * 0.01f;
			percent3_string = value3.ToString("F1");
			return string.Format( values_string_format, percent1_string, percent2_string, percent3_string );
		}
		else if( skill_id == 35417 )
		{
			// With no base term, the figure is 0.0 at a coefficient of 0 and 5.0 at 100.
			value1 = 5 * skill_power_co * 0.01f;
			percent1_string = value1.ToString("F1");
			value2 = (0.35f + 1 * skill_power_co * 0.01f) * user_max_hp;
			return string.Format( values_string_format, percent1_string, (int)value2 );
		}
		else if( skill_id == 35419 )
		{
			value1 = 100f;
			value2 = 0.25f * skill_power_co * 0.01f * user_max_hp;
			// value1 is passed as a raw float rather than "F1" text, so it prints as 100 unless
			// the template's placeholder gives a format.
			return string.Format( values_string_format, value1, (int)value2 );
		}
		else if( skill_id == 35422 )
		{
			value2 = 100f;
			value1 = 100f + 1500 * skill_power_co * 0.01f;
			return string.Format( values_string_format, value2, (int)value1 );
		}
		else if( skill_id == 35423 )
		{
			// The double term 1d makes the whole sum double before it is cast back to float.
			value1 = (float)(0.15f + 1d * skill_power_co * 0.01f) * user_max_hp;
			return string.Format( values_string_format, (int)value1 );
		}
		else if( skill_id == 35424 )
		{
			value6 = 100f;
			value1 = (float)(200d + 0.5 * skill_power_co * 0.01f * user_max_hp);
			value2 = 7500 * skill_power_co * 0.01f;
			// The HP-based figure is capped by a coefficient-scaled limit. The second figure is
			// clamped to at most 25 and then formatted as text.
			value3 = System.Math.Min( value1, value2 );
			value4 = 5f + 25 * skill_power_co * 0.01f;
			value5 = System.Math.Min( 25f, value4 );
			percent2_string = value5.ToString("F1");
			return string.Format( values_string_format, value6, (int)value3, percent2_string );
		}
		else if( skill_id == 35425 )
		{
			// increase_ratio is added to the scaled coefficient before the HP factor, so a ratio
			// of 0.2 with a coefficient of 100 multiplies 0.8 * 1.2 * HP.
			value1 = (float)(200d + 0.8 * (skill_power_co * 0.01f + increase_ratio) * user_max_hp);
			value2 = (float)(200d + 0.5 * (skill_power_co * 0.01f + increase_ratio) * user_max_hp);
			return string.Format( values_string_format, (int)value1, (int)value2 );
		}
		else if( skill_id == 35432 )
		{
			value3 = 100f;
			value1 = 1f + 2 * skill_power_co * 0.01f;
			value2 = 10f + 25 * skill_power_co * 0.01f;
			percent2_string = value2.ToString("F1");
			// The same text figure fills both placeholders 2 and 3, so the template receives four
			// arguments from three computed values.
			return string.Format( values_string_format, value3, (int)value1, percent2_string, percent2_string );
		}
		else if( skill_id == 35433 )
		{
			value1 = 20f + 25 * skill_power_co * 0.01f;
			percent1_string = value1.ToString("F1");
			// The owner's fixed level in skill 20871 goes through the same power formula as
			// skill_level at the top, and it drives the middle figure.
			int m_skill_id = who.skill.GetFixedSkill( 20871 );
			int m_skill_power_co = Formula<int>("CALC_SKILL_POWER_CO", m_skill_id );
			value3 = 20f + 25 * m_skill_power_co * 0.01f;
			percent3_string = value3.ToString("F1");
			value2 = 30f + 25 * skill_power_co * 0.01f;
			percent2_string = value2.ToString("F1");
			// The argument order places the 20871-based figure in slot 1 and this skill's 30-based
			// figure in slot 2, which differs from the order the values are computed in.
			return string.Format( values_string_format, percent1_string, percent3_string, percent2_string );
		}
		else if( skill_id == 35434 )
		{
			// This is the smaller of an HP-scaled figure and a flat 1000 plus a term that includes
			// increase_ratio. The other cap branches follow the same min-of-two pattern.
			lowest = (float)(300d + 1.5 * skill_power_co * 0.01f * user_max_hp);
			highest = 1000f + 5000f * (skill_power_co * 0.01f + increase_ratio);
			value1 = System.Math.Min( lowest, highest );
			value2 = 1f + 2 * skill_power_co * 0.01f;
			return string.Format( values_string_format, (int)value1, (int)value2 );
		}
		else if( skill_id == 35437 )
		{
			value1 = 15f + 25 * skill_power_co * 0.01f;
			percent1_string = value1.ToString("F1");
			value2 = 45f + 25 * skill_power_co * 0.01f;
			percent2_string = value2.ToString("F1");
			return string.Format( values_string_format, percent1_string, percent2_string );
		}
		else if( skill_id == 20841 || skill_id == 20843 )
		{
			// Each desc_arg entry may be stored as an int or a float. IsInt picks the matching
			// accessor, and both are widened to float so that later arithmetic is uniform.
			float arg0 = desc_arg.AsArray[0].IsInt ? desc_arg.AsArray[0].AsInt : desc_arg.AsArray[0].AsFloat;
			float arg1 = desc_arg.AsArray[1].IsInt ? desc_arg.AsArray[1].AsInt : desc_arg.AsArray[1].AsFloat;
			// Every figure here follows the pattern base + per-coefficient * co * 0.01f, with the
			// pairs of entries read from desc_arg. Entries 0 and 1 give the first figure,
			// truncated to an int.
			value1 = arg0 + arg1 * skill_power_co * 0.01f;
			first_int = (int)value1;
			percent1_string = first_int.ToString();
			float arg2 = desc_arg.AsArray[2].IsInt ? desc_arg.AsArray[2].AsInt : desc_arg.AsArray[2].AsFloat;
			float arg3 = desc_arg.AsArray[3].IsInt ? desc_arg.AsArray[3].AsInt : desc_arg.AsArray[3].AsFloat;
			value2 = arg2 + arg3 * skill_power_co * 0.01f;
			percent2_string = value2.ToString("F1");
			float arg4 = desc_arg.AsArray[4].IsInt ? desc_arg.AsArray[4].AsInt : desc_arg.AsArray[4].AsFloat;
			float arg5 = desc_arg.AsArray[5].IsInt ? desc_arg.AsArray[5].AsInt : desc_arg.AsArray[5].AsFloat;
			// The third figure is HP-scaled from entries 4 and 5, then limited by the
			// coefficient-only figure from entries 6 and 7.
			value3 = arg4 + arg5 * skill_power_co * 0.01f * user_max_hp;
			float arg6 = desc_arg.AsArray[6].IsInt ? desc_arg.AsArray[6].AsInt : desc_arg.AsArray[6].AsFloat;
			float arg7 = desc_arg.AsArray[7].IsInt ? desc_arg.AsArray[7].AsInt : desc_arg.AsArray[7].AsFloat;
			value4 = arg6 + arg7 * skill_power_co * 0.01f;
			// Both sides are truncated to int before Math.Min. For example, with entries 200, 0.5
			// and 0, 3000 and a coefficient of 100, HP of 5000 gives min(2700, 3000) = 2700.
			value5 = System.Math.Min( (int)value3, (int)value4 );
			min_int = (int)value5;
			percent3_string = min_int.ToString();
			float arg8 = desc_arg.AsArray[8].IsInt ? desc_arg.AsArray[8].AsInt : desc_arg.AsArray[8].AsFloat;
			float arg9 = desc_arg.AsArray[9].IsInt ? desc_arg.AsArray[9].AsInt : desc_arg.AsArray[9].AsFloat;
			value6 = arg8 + arg9 * skill_power_co * 0.01f;
			fourth_int = (int)value6;
			percent4_string = fourth_int.ToString();
			float arg10 = desc_arg.AsArray[10].IsInt ? desc_arg.AsArray[10].AsInt : desc_arg.AsArray[10].AsFloat;
			float arg11 = desc_arg.AsArray[11].IsInt ? desc_arg.AsArray[11].AsInt : desc_arg.AsArray[11].AsFloat;
			value7 = arg10 + arg11 * skill_power_co * 0.01f * user_max_hp;
			fifth_int = (int)value7;
			percent5_string = fifth_int.ToString();
			// The capped figure is passed twice, so placeholders 2 and 3 show the same number. Six
			// arguments are supplied in total.
			return string.Format( values_string_format, percent1_string, percent2_string, percent3_string, percent3_string, percent4_string, percent5_string );
		}
		else if( skill_id == 20847 )
		{
			float arg0 = desc_arg.AsArray[0].IsInt ? desc_arg.AsArray[0].AsInt : desc_arg.AsArray[0].AsFloat;
			float arg1 = desc_arg.AsArray[1].IsInt ? desc_arg.AsArray[1].AsInt : desc_arg.AsArray[1].AsFloat;
			value1 = arg0 + arg1 * skill_power_co * 0.01f;
			first_int = (int)value1;
			percent1_string = first_int.ToString();
			float arg2 = desc_arg.AsArray[2].IsInt ? desc_arg.AsArray[2].AsInt : desc_arg.AsArray[2].AsFloat;
			float arg3 = desc_arg.AsArray[3].IsInt ? desc_arg.AsArray[3].AsInt : desc_arg.AsArray[3].AsFloat;
			value2 = arg2 + arg3 * skill_power_co * 0.01f;
			percent2_string = value2.ToString("F1");
			float arg4 = desc_arg.AsArray[4].IsInt ? desc_arg.AsArray[4].AsInt : desc_arg.AsArray[4].AsFloat;
			float arg5 = desc_arg.AsArray[5].IsInt ? desc_arg.AsArray[5].AsInt : desc_arg.AsArray[5].AsFloat;
			value3 = arg4 + arg5 * skill_power_co * 0.01f;
			float arg6 = desc_arg.AsArray[6].IsInt ? desc_arg.AsArray[6].AsInt : desc_arg.AsArray[6].AsFloat;
			float arg7 = desc_arg.AsArray[7].IsInt ? desc_arg.AsArray[7].AsInt : desc_arg.AsArray[7].AsFloat;
			value4 = arg6 + arg7 * skill_power_co * 0.01f;
			// Unlike 20841, the two candidates here are compared as floats without truncation, and
			// neither is scaled by HP.
			value5 = System.Math.Min( value3, value4 );
			// The "F" format uses the culture's default number of decimal digits rather than the
			// one digit used elsewhere, so this slot can show a different precision from slot 1.
			percent3_string = value5.ToString("F");
			float arg8 = desc_arg.AsArray[8].IsInt ? desc_arg.AsArray[8].AsInt : desc_arg.AsArray[8].AsFloat;
			float arg9 = desc_arg.AsArray[9].IsInt ? desc_arg.AsArray[9].AsInt : desc_arg.AsArray[9].AsFloat;
			value6 = arg8 + arg9 * skill_power_co * 0.01f;
			fourth_int = (int)value6;
			percent4_string = fourth_int.ToString();
			float arg10 = desc_arg.AsArray[10].IsInt ? desc_arg.AsArray[10].AsInt : desc_arg.AsArray[10].AsFloat;
			float arg11 = desc_arg.AsArray[11].IsInt ? desc_arg.AsArray[11].AsInt : desc_arg.AsArray[11].AsFloat;
			value7 = arg10 + arg11 * skill_power_co * 0.01f * user_max_hp;
			fifth_int = (int)value7;
			percent5_string = fifth_int.ToString();
			return string.Format( values_string_format, percent1_string, percent2_string, percent3_string, percent3_string, percent4_string, percent5_string );
		}
		else if( skill_id == 20845 )
		{
			float arg0 = desc_arg.AsArray[0].IsInt ? desc_arg.AsArray[0].AsInt : desc_arg.AsArray[0].AsFloat;
			float arg1 = desc_arg.AsArray[1].IsInt ? desc_arg.AsArray[1].AsInt : desc_arg.AsArray[1].AsFloat;
			value1 = arg0 + arg1 * skill_power_co * 0.01f;
			first_int = (int)value1;
			percent1_string = first_int.ToString();
			float arg2 = desc_arg.AsArray[2].IsInt ? desc_arg.AsArray[2].AsInt : desc_arg.AsArray[2].AsFloat;
			float arg3 = desc_arg.AsArray[3].IsInt ? desc_arg.AsArray[3].AsInt : desc_arg.AsArray[3].AsFloat;
			value2 = arg2 + arg3 * skill_power_co * 0.01f;
			percent2_string = value2.ToString("F1");
			// Entries 4 to 7 of desc_arg are not read in this branch. The capped third figure
			// comes from fixed constants instead, with increase_ratio feeding only the cap.
			lowest = 160f + 1.4f * user_max_hp * skill_power_co / 100f;
			highest = 5000f * (increase_ratio + skill_power_co * 0.01f);
			value3 = System.Math.Min( lowest, highest );
			third_int = (int)value3;
			count_string = third_int.ToString();
			// value1 is reused here for a new figure after its first result has already been
			// stored in percent1_string.
			value1 = 5f + 25 * skill_power_co * 0.01f;
			percent3_string = value1.ToString("F1");
			float arg8 = desc_arg.AsArray[8].IsInt ? desc_arg.AsArray[8].AsInt : desc_arg.AsArray[8].AsFloat;
			float arg9 = desc_arg.AsArray[9].IsInt ? desc_arg.AsArray[9].AsInt : desc_arg.AsArray[9].AsFloat;
			value6 = arg8 + arg9 * skill_power_co * 0.01f;
			fourth_int = (int)value6;
			percent4_string = fourth_int.ToString();
			float arg10 = desc_arg.AsArray[10].IsInt ? desc_arg.AsArray[10].AsInt : desc_arg.AsArray[10].AsFloat;
			float arg11 = desc_arg.AsArray[11].IsInt ? desc_arg.AsArray[11].AsInt : desc_arg.AsArray[11].AsFloat;
			value7 = arg10 + arg11 * skill_power_co * 0.01f * user_max_hp;
			fifth_int = (int)value7;
			percent5_string = fifth_int.ToString();
			// count_string holds the truncated capped figure for slot 2, and percent3_string holds
			// the text figure for slot 3.
			return string.Format( values_string_format, percent1_string, percent2_string, count_string, percent3_string, percent4_string, percent5_string );
		}
		else if( skill_id == 20357 || skill_id == 20424 )
		{
			// The base of 160 plus HP share and the 5000 cap both include increase_ratio. Each
			// side is truncated to int before Math.Min picks the smaller.
			lowest = (float)(160d + 1.4 * (increase_ratio + skill_power_co * 0.01f) * user_max_hp);
			highest = 5000f * (increase_ratio + skill_power_co * 0.01f);
			count = System.Math.Min( (int)lowest, (int)highest );
			return string.Format( values_string_format, count );
		}
		else if( skill_id == 20229 )
		{
			// Max HP is taken at min_lvl, the level derived from skill level and rank, not at the
			// owner's level. This means the figure does not change with the owner's level.
			value1 = (0.15f + 0.25f * skill_power_co * 0.01f) * Formula<int>("CALC_LEVEL_MAX_HP", min_lvl );
			value2 = 30f + (increase_ratio + skill_power_co * 0.01f) * 100f;
			percent2_string = value2.ToString("F1");
			value3 = 100f + 250 * skill_power_co * 0.01f;
			return string.Format( values_string_format, (int)value1, percent2_string, (int)value3 );
		}
		else if( skill_id == 20371 )
		{
			lowest = 150f + skill_power_co * 0.01f * user_max_hp;
			highest = 2000 * skill_power_co * 0.01f + 100f;
			count = System.Math.Min( (int)lowest, (int)highest );
			return string.Format( values_string_format, count );
		}
		else if( skill_id == 20376 )
		{
			value1 = 50f + 50f * (skill_power_co * 0.01f + increase_ratio);
			percent1_string = value1.ToString("F1");
			value2 = (0.6f + 2f * (skill_power_co * 0.01f + increase_ratio)) * Formula<int>("CALC_LEVEL_MAX_HP", min_lvl );
			return string.Format( values_string_format, percent1_string, (int)value2 );
		}
		else if( skill_id == 20384 )
		{
			value1 = 200f + 750 * skill_power_co * 0.01f;
			// SKILL_DAMAGE_RATIO is a float per skill level. It is scaled by 100 and added to 120
			// before being formatted with one decimal place.
			value2 = 120f + Formula<float>("SKILL_DAMAGE_RATIO", skill_level ) * 100f;
			percent2_string = value2.ToString("F1");
			return string.Format( values_string_format, (int)value1, percent2_string );
		}
		else if( skill_id == 20372 )
		{
			value1 = (0.65f + 0.5f * (skill_power_co * 0.01f + increase_ratio)) * Formula<int>("CALC_LEVEL_MAX_HP", min_lvl );
			return string.Format( values_string_format, (int)value1 );
		}
		else if( skill_id == 20373 || skill_id == 20226 || skill_id == 20469 )
		{
			// The formula is shared by three ids. The flat 200 is added after truncation, so 0.5 *
			// 1.2 * 5000 = 3000 gives 3200.
			value1 = 0.5f * (increase_ratio + skill_power_co * 0.01f) * user_max_hp;
			count = 200 + (int)value1;
			return string.Format( values_string_format, count );
		}
		else if( skill_id == 20050 || skill_id == 10015 )
		{
			// Despite its name, lowest first holds the coefficient cap and then the smaller of the
			// two values. highest ends up as the second figure clamped to 25.
			value1 = 200f + 0.5f * skill_power_co * 0.01f * user_max_hp;
			lowest = 7500 * skill_power_co * 0.01f;
			lowest = System.Math.Min( value1, lowest );
			value2 = 5f + 25 * skill_power_co * 0.01f;
			highest = System.Math.Min( 25f, value2 );
			percent2_string = highest.ToString("F1");
			return string.Format( values_string_format, (int)lowest, percent2_string );
		}
		else if( skill_id == 10016 )
		{
			// Only the HP-scaled second figure includes increase_ratio. The flat 400-based first
			// figure does not.
			value1 = 400f + 2000 * skill_power_co * 0.01f;
			value2 = (0.3f + 1.2f * (skill_power_co * 0.01f + increase_ratio)) * user_max_hp;
			return string.Format( values_string_format, (int)value1, (int)value2 );
		}
		else if( skill_id == 20054 )
		{
			value1 = 4f + 10 * skill_power_co * 0.01f;
			percent1_string = value1.ToString("F1");
			value2 = 400f + 2000 * skill_power_co * 0.01f;
			value3 = (0.3f + 1.2f * (skill_power_co * 0.01f + increase_ratio)) * user_max_hp;
			return string.Format( values_string_format, percent1_string, (int)value2, (int)value3 );
		}
		else if( skill_id == 20421 )
		{
			value1 = 300f + 0.7f * (increase_ratio + skill_power_co * 0.01f) * user_max_hp;
			value2 = 5f + 25 * skill_power_co * 0.01f;
			percent2_string = value2.ToString("F1");
			return string.Format( values_string_format, (int)value1, percent2_string );
		}
		else if( skill_id == 20433 )
		{
			// Both candidates include increase_ratio, so a ratio of 0 with a coefficient of 0
			// gives min(200, 0) = 0.
			lowest = 200f + 1f * (increase_ratio + skill_power_co * 0.01f) * user_max_hp;
			highest = 4000f * (increase_ratio + skill_power_co * 0.01f);
			count = System.Math.Min( (int)lowest, (int)highest );
			value2 = 15f + 50 * skill_power_co * 0.01f;
			percent2_string = value2.ToString("F1");
			return string.Format( values_string_format, count, percent2_string );
		}
		else if( skill_id == 20436 )
		{
			lowest = (float)(300d + 1.5 * skill_power_co * 0.01f * user_max_hp);
			highest = 1000f + 5000f * (increase_ratio + skill_power_co * 0.01f);
			count = System.Math.Min( (int)lowest, (int)highest );
			value1 = 1f + 2 * skill_power_co * 0.01f;
			return string.Format( values_string_format, count, (int)value1 );
		}
		else if( skill_id == 20437 )
		{
			lowest = (float)(200d + 0.5 * skill_power_co * 0.01f * user_max_hp);
			highest = 7500 * skill_power_co * 0.01f;
			count = System.Math.Min( (int)lowest, (int)highest );
			lowest = 25f;
			highest = 5f + 25 * skill_power_co * 0.01f;
			// Both sides are truncated to int before the minimum, so the figure is always a whole
			// number. At a coefficient of 30, 5 + 7.5 = 12.5 becomes 12 and shows as 12.0.
			value2 = System.Math.Min( (int)lowest, (int)highest );
			percent2_string = value2.ToString("F1");
			return string.Format( values_string_format, count, percent2_string );
		}
		else if( skill_id == 20452 )
		{
			lowest = (float)(300d + 0.6 * skill_power_co * 0.01f * user_max_hp);
			highest = 10000 * skill_power_co * 0.01f;
			count = System.Math.Min( (int)lowest, (int)highest );
			lowest = 25f;
			highest = 5f + 25 * skill_power_co * 0.01f;
			value2 = System.Math.Min( (int)lowest, (int)highest );
			percent2_string = value2.ToString("F1");
			return string.Format( values_string_format, count, percent2_string );
		}
		else if( skill_id == 20063 || skill_id == 10022 )
		{
			value1 = 70f + 25 * skill_power_co * 0.01f;
			value2 = 2f * skill_power_co * 0.01f;
			// The count falls by one for every 50 points of coefficient and is held at no less
			// than 1. A coefficient of 150 gives 5 - 3 = 2, and 300 gives 5 - 6 = -1, so it shows
			// 1.
			count = System.Math.Max( 1, 5 - (int)value2 );
			return string.Format( values_string_format, count, (int)value1 );
		}
		else if( skill_id == 23011 )
		{
			value1 = 2500f + 0.3f * skill_power_co * 0.01f * user_max_hp;
			value2 = 1500f + 0.5f * skill_power_co * 0.01f * user_max_hp;
			return string.Format( values_string_format, (int)value1, (int)value2 );
		}
		else if( skill_id == 23008 )
		{
			value1 = 20f + 15 * skill_power_co * 0.01f;
			percent1_string = value1.ToString("F1");
			value2 = 1000f + 0.15f * skill_power_co * 0.01f * user_max_hp;
			return string.Format( values_string_format, percent1_string, (int)value2 );
		}
		else if( skill_id == 23005 )
		{
			value1 = 20f + 15f * skill_power_co * 0.01f;
			percent1_string = value1.ToString("F1");
			value2 = 500f + 0.1f * skill_power_co * 0.01f * user_max_hp;
			return string.Format( values_string_format, percent1_string, (int)value2 );
		}
		else if( skill_id == 23003 )
		{
			value1 = 1500f + 0.25f * skill_power_co * 0.01f * user_max_hp;
			return string.Format( values_string_format, (int)value1 );
		}
		else if( skill_id == 23012 )
		{
			value1 = 1500f + 0.2f * skill_power_co * 0.01f * user_max_hp;
			value2 = 1f + 2f * skill_power_co * 0.01f;
			return string.Format( values_string_format, (int)value1, (int)value2 );
		}
		else if( skill_id == 35343 )
		{
			// Half of max HP is truncated to an int before being scaled by the coefficient, so an
			// HP of 4001 contributes 2000, not 2000.5. The 0.2 share is not truncated.
			value1 = 0.2f * user_max_hp + (int)(0.5f * user_max_hp) * skill_power_co * 0.01f;
			value2 = 0.75f * (increase_ratio + skill_power_co * 0.01f) * user_max_hp;
			// Here the flat 300 is added after truncating the increase-ratio-scaled HP share.
			count = 300 + (int)value2;
			return string.Format( values_string_format, (int)value1, count );
		}
		else if( skill_id == 35358 )
		{
			value1 = 0.2f * user_max_hp + (int)(0.75f * user_max_hp) * skill_power_co * 0.01f;
			value2 = 0.75f * (increase_ratio + skill_power_co * 0.01f) * user_max_hp;
			count = 300 + (int)value2;
			return string.Format( values_string_format, (int)value1, count );
		}
		else if( skill_id == 35387 )
		{
			value1 = 400f + 2000 * skill_power_co * 0.01f;
			value2 = (0.3f + 1.2f * (increase_ratio + skill_power_co * 0.01f)) * user_max_hp;
			return string.Format( values_string_format, (int)value1, (int)value2 );
		}
		else if( skill_id == 20013 )
		{
			// This figure follows the same flat-plus-truncated-share form with a 0.4 HP factor.
			value1 = 0.4f * (increase_ratio + skill_power_co * 0.01f) * user_max_hp;
			count = 300 + (int)value1;
			return string.Format( values_string_format, count );
		}
		else if( skill_id == 20016 )
		{
			value1 = 30f + 50f * skill_power_co * 0.01f;
			percent1_string = value1.ToString("F1");
			// The result is the minimum of an HP-based figure and a coefficient cap, both scaled
			// by increase_ratio plus the coefficient.
			lowest = 200f + (increase_ratio + skill_power_co * 0.01f) * user_max_hp;
			highest = 10000f * (increase_ratio + skill_power_co * 0.01f);
			count = System.Math.Min( (int)lowest, (int)highest );
			return string.Format( values_string_format, percent1_string, count );
		}
		else if( skill_id == 20070 )
		{
			value1 = 400f + 0.5f * skill_power_co * 0.01f * user_max_hp;
			return string.Format( values_string_format, (int)value1 );
		}
		else if( skill_id == 20074 )
		{
			value1 = 600f + 0.6f * skill_power_co * 0.01f * user_max_hp;
			return string.Format( values_string_format, (int)value1 );
		}
		else if( skill_id == 20085 )
		{
			value1 = 10 * skill_power_co * 0.01f;
			percent1_string = value1.ToString("F1");
			// One tenth of HP is truncated to an int before the coefficient multiply, as in 35343.
			value2 = (int)(0.1f * user_max_hp) * skill_power_co * 0.01f;
			return string.Format( values_string_format, percent1_string, (int)value2 );
		}
		else if( skill_id == 35352 )
		{
			value1 = 0.75f * (increase_ratio + skill_power_co * 0.01f) * user_max_hp;
			count = 300 + (int)value1;
			return string.Format( values_string_format, count );
		}
		else if( skill_id == 20465 )
		{
			lowest = (float)(160d + 0.75 * (increase_ratio + skill_power_co * 0.01f) * user_max_hp);
			highest = 3000f * (increase_ratio + skill_power_co * 0.01f);
			count = System.Math.Min( (int)lowest, (int)highest );
			value2 = 1f + 2 * skill_power_co * 0.01f;
			return string.Format( values_string_format, count, (int)value2 );
		}
		else if( skill_id == 20467 )
		{
			lowest = (float)(300d + 1.5 * (increase_ratio + skill_power_co * 0.01f) * user_max_hp);
			highest = 1000f + 5000f * (increase_ratio + skill_power_co * 0.01f);
			count = System.Math.Min( (int)lowest, (int)highest );
			return string.Format( values_string_format, count );
		}
		else if( skill_id == 35365 )
		{
			lowest = (float)(200d + 0.5 * skill_power_co * 0.01f * user_max_hp);
			highest = 7500 * skill_power_co * 0.01f;
			count = System.Math.Min( (int)lowest, (int)highest );
			lowest = 25f;
			highest = 5f + 25 * skill_power_co * 0.01f;
			value2 = System.Math.Min( (int)lowest, (int)highest );
			percent2_string = value2.ToString("F1");
			return string.Format( values_string_format, count, percent2_string );
		}
		else if( skill_id == 35366 )
		{
			value1 = 0.2f * user_max_hp + (int)(0.5f * user_max_hp) * skill_power_co * 0.01f;
			value2 = 15f + 25 * skill_power_co * 0.01f;
			percent1_string = value2.ToString("F1");
			// Slot 1 keeps the unclamped figure while slot 2 is clamped to 25. At a coefficient of
			// 60, they show 30.0 and 25.0.
			value2 = System.Math.Min( 25f, value2 );
			percent2_string = value2.ToString("F1");
			return string.Format( values_string_format, (int)value1, percent1_string, percent2_string );
		}
		else if( skill_id == 20493 )
		{
			value1 = 5f + 25 * skill_power_co * 0.01f;
			percent1_string = value1.ToString("F1");
			value2 = 0.35f * user_max_hp * skill_power_co * 0.01f;
			value3 = 0.35f * user_max_hp * skill_power_co * 0.01f;
			return string.Format( values_string_format, percent1_string, (int)value2, (int)value3 );
		}
		else if( skill_id == 35367 )
		{
			value2 = 25f + 50 * skill_power_co * 0.01f;
			percent1_string = value2.ToString("F1");
			// value2 is reused: its first result is already stored as text before it is
			// overwritten with the HP share.
			value2 = 0.45f * (increase_ratio + skill_power_co * 0.01f) * user_max_hp;
			count = 300 + (int)value2;
			return string.Format( values_string_format, percent1_string, count );
		}
		else if( skill_id == 35412 )
		{
			value2 = 0.75f * (increase_ratio + skill_power_co * 0.01f) * user_max_hp;
			count = 300 + (int)value2;
			return string.Format( values_string_format, count );
		}
		else if( skill_id == 20071 )
		{
			value2 = 100f;
			percent1_string = value2.ToString("F1");
			// The flat 500 is added after truncating the HP share. Slot 0 is a fixed 100.0.
			value3 = 0.15f * skill_power_co * 0.01f * user_max_hp;
			count = 500 + (int)value3;
			return string.Format( values_string_format, percent1_string, count );
		}
		else if( skill_id == 35382 )
		{
			value2 = (float)(0.15 * user_max_hp + 0.35 * skill_power_co * 0.01f * user_max_hp);
			value3 = 1f + 2 * skill_power_co * 0.01f;
			return string.Format( values_string_format, (int)value2, (int)value3 );
		}
		else if( skill_id == 20498 )
		{
			// Two independent capped figures are computed. In each, the HP-based side omits
			// increase_ratio and the cap includes it.
			lowest = (float)(160d + 1d * skill_power_co * 0.01f * user_max_hp);
			highest = 4500f * (increase_ratio + skill_power_co * 0.01f);
			count = System.Math.Min( (int)lowest, (int)highest );
			lowest2 = (float)(160d + 1.2 * skill_power_co * 0.01f * user_max_hp);
			highest2 = 10000f * (increase_ratio + skill_power_co * 0.01f);
			count2 = System.Math.Min( (int)lowest2, (int)highest2 );
			return string.Format( values_string_format, count, count2 );
		}
		else if( skill_id == 20499 )
		{
			value2 = (float)(500d + 1.2 * skill_power_co * 0.01f * user_max_hp);
			value3 = 1f + 2 * skill_power_co * 0.01f;
			return string.Format( values_string_format, (int)value2, (int)value3 );
		}
		else if( skill_id == 35390 )
		{
			// This follows the same clamp pattern as 35366, with an HP-scaled first figure that
			// includes increase_ratio.
			value1 = (0.3f + 1.5f * (skill_power_co * 0.01f + increase_ratio)) * user_max_hp;
			value2 = 15f + 25 * skill_power_co * 0.01f;
			percent1_string = value2.ToString("F1");
			value2 = System.Math.Min( 25f, value2 );
			percent2_string = value2.ToString("F1");
			return string.Format( values_string_format, (int)value1, percent1_string, percent2_string );
		}
		else if( skill_id == 20154 )
		{
			lowest = (float)(300d + 0.6 * skill_power_co * 0.01f * user_max_hp);
			highest = 10000 * skill_power_co * 0.01f;
			count = System.Math.Min( (int)lowest, (int)highest );
			lowest = 25f;
			highest = 5f + 25 * skill_power_co * 0.01f;
			value2 = System.Math.Min( (int)lowest, (int)highest );
			percent2_string = value2.ToString("F1");
			return string.Format( values_string_format, count, percent2_string );
		}
		else if( skill_id == 20157 )
		{
			lowest = (float)(160d + 0.8 * skill_power_co * 0.01f * user_max_hp);
			highest = 2500f * (increase_ratio + skill_power_co * 0.01f);
			count = System.Math.Min( (int)lowest, (int)highest );
			lowest2 = (float)(160d + 1d * skill_power_co * 0.01f * user_max_hp);
			highest2 = 7500f * (increase_ratio + skill_power_co * 0.01f);
			count2 = System.Math.Min( (int)lowest2, (int)highest2 );
			return string.Format( values_string_format, count, count2 );
		}
		else if( skill_id == 20160 )
		{
			value1 = 100f;
			percent1_string = value1.ToString("F1");
			value2 = 25f + 50f * skill_power_co * 0.01f;
			percent2_string = value2.ToString("F1");
			// The third figure has no flat base, so it is 0 at a coefficient of 0.
			value3 = 0.3f * skill_power_co * 0.01f * user_max_hp;
			return string.Format( values_string_format, percent1_string, percent2_string, (int)value3 );
		}
		else if( skill_id == 20159 )
		{
			// Here the HP term uses a factor of 2, and the cap has a flat base of 3000.
			lowest = 500f + 2 * skill_power_co * 0.01f * user_max_hp;
			highest = 3000f + 5000 * skill_power_co * 0.01f;
			count = System.Math.Min( (int)lowest, (int)highest );
			return string.Format( values_string_format, count );
		}
		else if( skill_id == 20151 )
		{
			lowest = 160f + skill_power_co * 0.01f * user_max_hp;
			highest = 6000f * (increase_ratio + skill_power_co * 0.01f);
			count = System.Math.Min( (int)lowest, (int)highest );
			// These two figures match the 20384 branch and are placed after the capped count.
			value1 = 200f + 750 * skill_power_co * 0.01f;
			value2 = 120f + Formula<float>("SKILL_DAMAGE_RATIO", skill_level ) * 100f;
			percent2_string = value2.ToString("F1");
			return string.Format( values_string_format, count, (int)value1, percent2_string );
		}
		else if( skill_id == 35393 )
		{
			value1 = (0.15f + 0.3f * skill_power_co * 0.01f) * user_max_hp;
			value2 = 0.2f * skill_power_co * 0.01f * user_max_hp;
			return string.Format( values_string_format, (int)value1, (int)value2 );
		}
		else if( skill_id == 20148 )
		{
			value1 = 100f;
			percent1_string = value1.ToString("F1");
			value2 = 500f + 0.5f * skill_power_co * 0.01f * user_max_hp;
			value3 = 5f + 25 * skill_power_co * 0.01f;
			percent2_string = value3.ToString("F1");
			return string.Format( values_string_format, percent1_string, (int)value2, percent2_string );
		}
		else if( skill_id == 35396 )
		{
			lowest = (float)(300d + 0.6 * skill_power_co * 0.01f * user_max_hp);
			highest = 10000 * skill_power_co * 0.01f;
			count = System.Math.Min( (int)lowest, (int)highest );
			lowest = 25f;
			highest = 5f + 25 * skill_power_co * 0.01f;
			value2 = System.Math.Min( (int)lowest, (int)highest );
			percent2_string = value2.ToString("F1");
			return string.Format( values_string_format, count, percent2_string );
		}
		else if( skill_id == 20806 )
		{
			value1 = 100f;
			percent1_string = value1.ToString("F1");
			value2 = 25f + 50 * skill_power_co * 0.01f;
			percent2_string = value2.ToString("F1");
			// The flat 200 is added after truncation, as in the 20373 branch.
			value3 = 0.5f * (increase_ratio + skill_power_co * 0.01f) * user_max_hp;
			count = 200 + (int)value3;
			return string.Format( values_string_format, percent1_string, percent2_string, count );
		}
		else if( skill_id == 20817 )
		{
			// The HP-based side has a flat 300 base. The cap has no base, so at low coefficients
			// the cap is usually the smaller value.
			lowest = 300f + skill_power_co * 0.01f * user_max_hp;
			highest = 2500 * skill_power_co * 0.01f;
			count = System.Math.Min( (int)lowest, (int)highest );
			value2 = 1f + 2 * skill_power_co * 0.01f;
			return string.Format( values_string_format, count, (int)value2 );
		}
		else if( skill_id == 35408 )
		{
			value1 = (0.15f + 1f * skill_power_co * 0.01f) * user_max_hp;
			return string.Format( values_string_format, (int)value1 );
		}
		else if( skill_id == 24002 )
		{
			value1 = 300f + 0.7f * (increase_ratio + skill_power_co * 0.01f) * user_max_hp;
			return string.Format( values_string_format, (int)value1 );
		}
		else if( skill_id == 24003 )
		{
			// The cap has a flat 3000 base added to its coefficient term. Each side is truncated
			// before the minimum.
			lowest = 500f + skill_power_co * 0.01f * user_max_hp * 2.5f;
			highest = 20000 * skill_power_co * 0.01f + 3000f;
			count = System.Math.Min( (int)lowest, (int)highest );
			return string.Format( values_string_format, count );
		}
		else if( skill_id == 24004 )
		{
			value2 = 500f + 0.12f * skill_power_co * 0.01f * user_max_hp;
			return string.Format( values_string_format, (int)value2 );
		}
		else if( skill_id == 24005 )
		{
			// lowest holds a percent-style figure that is shown truncated in slot 2. highest and
			// lowest2 are the HP figure and its cap, which are combined into count.
			lowest = 10f + skill_power_co * 0.01f * 25f;
			highest = 200f + skill_power_co * 0.01f * user_max_hp * 0.5f;
			lowest2 = 7500 * skill_power_co * 0.01f;
			highest2 = 5f + 25 * skill_power_co * 0.01f;
			count = System.Math.Min( (int)highest, (int)lowest2 );
			// The second figure is truncated and then held at no more than 25.
			count2 = System.Math.Min( 25, (int)highest2 );
			return string.Format( values_string_format, count, count2, (int)lowest );
		}
		else if( skill_id == 35411 )
		{
			value1 = 4f + 10 * skill_power_co * 0.01f;
			percent1_string = value1.ToString("F1");
			value2 = 400f + 2000 * skill_power_co * 0.01f;
			value3 = (0.3f + 1.2f * (skill_power_co * 0.01f + increase_ratio)) * user_max_hp;
			return string.Format( values_string_format, percent1_string, (int)value2, (int)value3 );
		}
		else if( skill_id == 20558 )
		{
			// This is computed in double and truncated. HP of 5000 with a coefficient of 100 gives
			// 7500.
			count = (int)(1.5 * user_max_hp * skill_power_co / 100d);
			value1 = 10f + 50 * skill_power_co * 0.01f;
			percent1_string = value1.ToString("F1");
			value2 = 10f + 25 * skill_power_co * 0.01f;
			percent2_string = value2.ToString("F1");
			return string.Format( values_string_format, count, percent1_string, percent2_string );
		}
		else if( skill_id == 20872 )
		{
			// The owner's fixed level in skill 20871 is converted to its own coefficient, which
			// adds to this skill's figure.
			other_skill_level = who.skill.GetFixedSkill( 20871 );
			other_skill_power_co = Formula<int>("CALC_SKILL_POWER_CO", other_skill_level );
			// The combined figure is the sum of two 20 + 50 terms, one per coefficient. With both
			// coefficients at 100, it is 70 + 70 = 140.0, with no cap.
			value1 = 20f + 50f * skill_power_co * 0.01f + 20f + 50f * other_skill_power_co * 0.01f;
			percent1_string = value1.ToString("F1");
			value2 = 15f + 25f * skill_power_co * 0.01f;
			percent2_string = value2.ToString("F1");
			return string.Format( values_string_format, percent1_string, percent2_string );
		}
		else if( skill_id == 20873 )
		{
			value1 = 20f + 25f * skill_power_co * 0.01f;
			percent1_string = value1.ToString("F1");
			value2 = 0.4f * skill_power_co * 0.01f * user_max_hp;
			return string.Format( values_string_format, percent1_string, (int)value2 );
		}
		else if( skill_id == 20879 )
		{
			value1 = 10f + 50f * skill_power_co * 0.01f;
			percent1_string = value1.ToString("F1");
			value2 = 20f + 25f * skill_power_co * 0.01f;
			percent2_string = value2.ToString("F1");
			value3 = 1.2f * skill_power_co * 0.01f * user_max_hp;
			return string.Format( values_string_format, percent1_string, percent2_string, (int)value3 );
		}
		else if( skill_id == 20880 )
		{
			value1 = 25f + 25f * skill_power_co * 0.01f;
			percent1_string = value1.ToString("F1");
			value2 = 25f + 25f * skill_power_co * 0.01f;
			percent2_string = value2.ToString("F1");
			count = 3;
			// Extra steps come from skill level using integer division, kept between 0 and 3.
			// Level 9 gives 3 extra steps for a total of 6, level 11 still gives 6, and level 3 or
			// below gives 3.
			count += System.Math.Min( 3, System.Math.Max( (skill_level - 3) / 2, 0 ) );
			return string.Format( values_string_format, percent1_string, percent2_string, count );
		}
		else if( skill_id == 20881 )
		{
			lowest = (float)(500d + 1d * skill_power_co * 0.01f * user_max_hp);
			highest = 6000f * (increase_ratio + skill_power_co * 0.01f);
			count = System.Math.Min( (int)lowest, (int)highest );
			lowest2 = (float)(500d + 1.5 * skill_power_co * 0.01f * user_max_hp);
			highest2 = 15000f * (increase_ratio + skill_power_co * 0.01f);
			count2 = System.Math.Min( (int)lowest2, (int)highest2 );
			// The third figure is a plain HP share without a cap, unlike the two capped counts
			// before it.
			value3 = 0.5f * skill_power_co * 0.01f * user_max_hp;
			return string.Format( values_string_format, count, count2, (int)value3 );
		}
		else if( skill_id == 20882 )
		{
			lowest = (float)(300d + 0.8 * (increase_ratio + skill_power_co * 0.01f) * user_max_hp);
			highest = 5000f * (increase_ratio + skill_power_co * 0.01f);
			count = System.Math.Min( (int)lowest, (int)highest );
			return string.Format( values_string_format, count );
		}
		else if( skill_id == 20883 )
		{
			value1 = 5f + 25 * skill_power_co * 0.01f;
			percent1_string = value1.ToString("F1");
			value2 = 0.3f * skill_power_co * 0.01f * user_max_hp;
			value3 = 10f + 50 * skill_power_co * 0.01f;
			percent3_string = value3.ToString("F1");
			value4 = 0.8f * skill_power_co * 0.01f * user_max_hp;
			value5 = 20f + 50 * skill_power_co * 0.01f;
			percent5_string = value5.ToString("F1");
			value6 = 1.2f * skill_power_co * 0.01f * user_max_hp;
			// Text and integer figures alternate across six placeholders: percentages go in even
			// slots, and truncated HP shares go in odd slots.
			return string.Format( values_string_format, percent1_string, (int)value2, percent3_string, (int)value4, percent5_string, (int)value6 );
		}
		else if( skill_id == 35438 )
		{
			lowest = 55f + 25 * skill_power_co * 0.01f;
			highest = 25f + 25 * skill_power_co * 0.01f;
			// Both figures are passed as raw floats, so the template's own placeholder format
			// decides their decimals. For example, 55 + 37.5 gives 92.5.
			return string.Format( values_string_format, lowest, highest );
		}
		else if( skill_id == 35439 )
		{
			lowest = (float)((0.15 + 0.35 * skill_power_co * 0.01f) * user_max_hp);
			value2 = 1f + 2 * skill_power_co * 0.01f;
			// The first figure is passed as an untruncated float, unlike the second, which is cast
			// to int.
			return string.Format( values_string_format, lowest, (int)value2 );
		}
		else if( skill_id == 35440 )
		{
			lowest = 15f + 50 * skill_power_co * 0.01f;
			return string.Format( values_string_format, lowest );
		}
		else if( skill_id == 35441 )
		{
			lowest = (float)((0.3 + 0.5 * skill_power_co * 0.01f) * user_max_hp);
			return string.Format( values_string_format, lowest );
		}
		else if( skill_id == 20898 )
		{
			float arg0 = desc_arg.AsArray[0].IsInt ? desc_arg.AsArray[0].AsInt : desc_arg.AsArray[0].AsFloat;
			float arg1 = desc_arg.AsArray[1].IsInt ? desc_arg.AsArray[1].AsInt : desc_arg.AsArray[1].AsFloat;
			value1 = arg0 + arg1 * skill_power_co * 0.01f;
			percent1_string = value1.ToString("F1");
			float arg2 = desc_arg.AsArray[2].IsInt ? desc_arg.AsArray[2].AsInt : desc_arg.AsArray[2].AsFloat;
			float arg3 = desc_arg.AsArray[3].IsInt ? desc_arg.AsArray[3].AsInt : desc_arg.AsArray[3].AsFloat;
			// The base and per-coefficient entries are added first and then multiplied by max HP.
			// Entries 2 and 3 are HP fractions, not flat amounts.
			value2 = (arg2 + arg3 * skill_power_co * 0.01f) * user_max_hp;
			float arg4 = desc_arg.AsArray[4].IsInt ? desc_arg.AsArray[4].AsInt : desc_arg.AsArray[4].AsFloat;
			float arg5 = desc_arg.AsArray[5].IsInt ? desc_arg.AsArray[5].AsInt : desc_arg.AsArray[5].AsFloat;
			value3 = arg4 + arg5 * skill_power_co * 0.01f;
			float arg6 = desc_arg.AsArray[6].IsInt ? desc_arg.AsArray[6].AsInt : desc_arg.AsArray[6].AsFloat;
			float arg7 = desc_arg.AsArray[7].IsInt ? desc_arg.AsArray[7].AsInt : desc_arg.AsArray[7].AsFloat;
			value4 = (arg6 + arg7 * skill_power_co * 0.01f) * user_max_hp;
			return string.Format( values_string_format, percent1_string, (int)value2, (int)value3, (int)value4 );
		}
		else if( skill_id == 20899 )
		{
			float arg0 = desc_arg.AsArray[0].IsInt ? desc_arg.AsArray[0].AsInt : desc_arg.AsArray[0].AsFloat;
			float arg1 = desc_arg.AsArray[1].IsInt ? desc_arg.AsArray[1].AsInt : desc_arg.AsArray[1].AsFloat;
			lowest = (arg0 + arg1 * skill_power_co * 0.01f) * user_max_hp;
			highest = 20000f * (skill_power_co * 0.01f);
			// Both sides are truncated to int before Math.Min, and the int result is stored back
			// into a float. The cap is 20000 times the scaled coefficient.
			value1 = System.Math.Min( (int)lowest, (int)highest );
			float arg2 = desc_arg.AsArray[2].IsInt ? desc_arg.AsArray[2].AsInt : desc_arg.AsArray[2].AsFloat;
			float arg3 = desc_arg.AsArray[3].IsInt ? desc_arg.AsArray[3].AsInt : desc_arg.AsArray[3].AsFloat;
			value2 = arg2 + arg3 * skill_power_co * 0.01f;
			float arg4 = desc_arg.AsArray[4].IsInt ? desc_arg.AsArray[4].AsInt : desc_arg.AsArray[4].AsFloat;
			float arg5 = desc_arg.AsArray[5].IsInt ? desc_arg.AsArray[5].AsInt : desc_arg.AsArray[5].AsFloat;
			value3 = (arg4 + arg5 * skill_power_co * 0.01f) * user_max_hp;
			return string.Format( values_string_format, (int)value1, (int)value2, (int)value3 );
		}
		else if( skill_id == 20900 )
		{
			float arg0 = desc_arg.AsArray[0].IsInt ? desc_arg.AsArray[0].AsInt : desc_arg.AsArray[0].AsFloat;
			float arg1 = desc_arg.AsArray[1].IsInt ? desc_arg.AsArray[1].AsInt : desc_arg.AsArray[1].AsFloat;
			value1 = arg0 + arg1 * skill_power_co * 0.01f;
			percent1_string = value1.ToString("F1");
			float arg2 = desc_arg.AsArray[2].IsInt ? desc_arg.AsArray[2].AsInt : desc_arg.AsArray[2].AsFloat;
			float arg3 = desc_arg.AsArray[3].IsInt ? desc_arg.AsArray[3].AsInt : desc_arg.AsArray[3].AsFloat;
			value2 = arg2 + arg3 * skill_power_co * 0.01f;
			float arg4 = desc_arg.AsArray[4].IsInt ? desc_arg.AsArray[4].AsInt : desc_arg.AsArray[4].AsFloat;
			float arg5 = desc_arg.AsArray[5].IsInt ? desc_arg.AsArray[5].AsInt : desc_arg.AsArray[5].AsFloat;
			value3 = (arg4 + arg5 * skill_power_co * 0.01f) * user_max_hp;
			return string.Format( values_string_format, percent1_string, (int)value2, (int)value3 );
		}
		else if( skill_id == 20901 )
		{
			float arg0 = desc_arg.AsArray[0].IsInt ? desc_arg.AsArray[0].AsInt : desc_arg.AsArray[0].AsFloat;
			float arg1 = desc_arg.AsArray[1].IsInt ? desc_arg.AsArray[1].AsInt : desc_arg.AsArray[1].AsFloat;
			value1 = arg0 + arg1 * skill_power_co * 0.01f;
			percent1_string = value1.ToString("F1");
			float arg2 = desc_arg.AsArray[2].IsInt ? desc_arg.AsArray[2].AsInt : desc_arg.AsArray[2].AsFloat;
			float arg3 = desc_arg.AsArray[3].IsInt ? desc_arg.AsArray[3].AsInt : desc_arg.AsArray[3].AsFloat;
			value2 = arg2 + arg3 * skill_power_co * 0.01f;
			float arg4 = desc_arg.AsArray[4].IsInt ? desc_arg.AsArray[4].AsInt : desc_arg.AsArray[4].AsFloat;
			float arg5 = desc_arg.AsArray[5].IsInt ? desc_arg.AsArray[5].AsInt : desc_arg.AsArray[5].AsFloat;
			value3 = arg4 + arg5 * skill_power_co * 0.01f;
			float arg6 = desc_arg.AsArray[6].IsInt ? desc_arg.AsArray[6].AsInt : desc_arg.AsArray[6].AsFloat;
			float arg7 = desc_arg.AsArray[7].IsInt ? desc_arg.AsArray[7].AsInt : desc_arg.AsArray[7].AsFloat;
			value4 = (arg6 + arg7 * skill_power_co * 0.01f) * user_max_hp;
			return string.Format( values_string_format, percent1_string, (int)value2, (int)value3, (int)value4 );
		}
		else if( skill_id == 20905 )
		{
			value1 = 100f;
			percent1_string = value1.ToString("F1");
			value2 = 1f + 2f * skill_power_co * 0.01f;
			value3 = 1f + 1f * skill_power_co * 0.01f;
			return string.Format( values_string_format, percent1_string, (int)value2, (int)value3 );
		}
		else if( skill_id == 35446 )
		{
			value1 = 100f;
			percent1_string = value1.ToString("F1");
			value2 = 1f + 2 * skill_power_co * 0.01f;
			value3 = 20f + 50f * skill_power_co * 0.01f;
			percent3_string = value3.ToString("F1");
			return string.Format( values_string_format, percent1_string, (int)value2, percent3_string );
		}
		else if( skill_id == 35476 )
		{
			value1 = 20f + 40f * skill_power_co * 0.01f;
			percent1_string = value1.ToString("F1");
			value2 = 1f + 2 * skill_power_co * 0.01f;
			value3 = 20f + 40f * skill_power_co * 0.01f;
			percent3_string = value3.ToString("F1");
			return string.Format( values_string_format, percent1_string, (int)value2, percent3_string );
		}
		else if( skill_id == 35453 )
		{
			lowest = (float)((0.4 + 1d * skill_power_co * 0.01f) * user_max_hp);
			return string.Format( values_string_format, (int)lowest );
		}
		else if( skill_id == 20917 )
		{
			value1 = 5f + 25f * skill_power_co * 0.01f;
			percent1_string = value1.ToString("F1");
			value2 = 20f + 25f * skill_power_co * 0.01f;
			percent2_string = value2.ToString("F1");
			value3 = 0.4f * skill_power_co * 0.01f * user_max_hp;
			return string.Format( values_string_format, percent1_string, percent2_string, (int)value3 );
		}
		else if( skill_id == 20921 )
		{
			value1 = 20f + 10f * skill_power_co * 0.01f;
			percent1_string = value1.ToString("F1");
			value2 = 5f * skill_power_co * 0.01f;
			percent2_string = value2.ToString("F1");
			value3 = (0.25f + 0.5f * skill_power_co * 0.01f) * user_max_hp;
			return string.Format( values_string_format, percent1_string, percent2_string, (int)value3 );
		}
		else if( skill_id == 29018 )
		{
			value1 = 0.7f * (increase_ratio + skill_power_co * 0.01f) * user_max_hp;
			count = 300 + (int)value1;
			return string.Format( values_string_format, count );
		}
		else if( skill_id == 20924 )
		{
			value1 = 5f + 25f * skill_power_co * 0.01f;
			percent1_string = value1.ToString("F1");
			value2 = 20f * skill_power_co * 0.01f;
			percent2_string = value2.ToString("F1");
			value3 = 1f + 2f * skill_power_co * 0.01f;
			return string.Format( values_string_format, percent1_string, percent2_string, (int)value3 );
		}
		else if( skill_id == 20925 )
		{
			value1 = 5f + 25 * skill_power_co * 0.01f;
			percent1_string = value1.ToString("F1");
			return string.Format( values_string_format, percent1_string );
		}
		else if( skill_id == 20926 )
		{
			value1 = 15f + 25f * skill_power_co * 0.01f;
			percent1_string = value1.ToString("F1");
			value2 = 10f + 10f * skill_power_co * 0.01f;
			percent2_string = value2.ToString("F1");
			return string.Format( values_string_format, percent1_string, percent2_string );
		}
		else if( skill_id == 20928 )
		{
			value1 = 5f + 10f * skill_power_co * 0.01f;
			percent1_string = value1.ToString("F1");
			value2 = 10f + 25f * skill_power_co * 0.01f;
			percent2_string = value2.ToString("F1");
			// The conditional picks the smaller of the HP-scaled figure and the coefficient cap,
			// which gives the same result as the Math.Min used in the 20912 branch.
			value3 = 500f + 2f * skill_power_co * 0.01f * user_max_hp > 20000f * skill_power_co * 0.01f ? 20000f * skill_power_co * 0.01f : 500f + 2f * skill_power_co * 0.01f * user_max_hp;
			return string.Format( values_string_format, percent1_string, percent2_string, (int)value3 );
		}
		else if( skill_id == 35470 )
		{
			lowest = (float)((0.25 + 0.5 * skill_power_co * 0.01f) * user_max_hp);
			return string.Format( values_string_format, (int)lowest );
		}
		else if( skill_id == 35471 )
		{
			value1 = 0.75f * (increase_ratio + skill_power_co * 0.01f) * user_max_hp;
			count = 300 + (int)value1;
			return string.Format( values_string_format, count );
		}
		else if( skill_id == 35472 )
		{
			value1 = 0.75f * (increase_ratio + skill_power_co * 0.01f) * user_max_hp;
			// This figure uses the same formula as 35471 but with a flat base of 400 instead of
			// 300.
			count = 400 + (int)value1;
			return string.Format( values_string_format, count );
		}
		else if( skill_id == 20951 )
		{
			value1 = 15f + 25f * skill_power_co * 0.01f;
			if( value1 >= 100f )
			{
				value1 = 100f;
			}
			percent1_string = value1.ToString("F1");
			value2 = 5f + 10f * skill_power_co * 0.01f;
			percent2_string = value2.ToString("F1");
			value3 = 10f + 15f * skill_power_co * 0.01f;
			percent3_string = value3.ToString("F1");
			return string.Format( values_string_format, percent1_string, percent2_string, percent3_string );
		}
		else if( skill_id == 35474 )
		{
			value1 = 100f;
			percent1_string = value1.ToString("F1");
			value2 = 20f + 50f * skill_power_co * 0.01f;
			// Only the second figure is capped. The first is always a fixed 100.0.
			if( value2 >= 100f )
			{
				value2 = 100f;
			}
			percent2_string = value2.ToString("F1");
			return string.Format( values_string_format, percent1_string, percent2_string );
		}
		// This is reached only when no id test matched, so any unlisted skill gets an empty
		// description string rather than an error.
		return string.Empty;
	}
}
