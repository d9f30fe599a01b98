/*
 * Builds display data for the cross war screens as LPC arrays of mappings: stage descriptions,
 * reward totals, bet bonuses and a level-gated property list. CALC_CROSSWAR_DESC and
 * CALC_CROSSWAR_REWARD both find a stage in CrossWarM.LevelStage and index the same hard-coded
 * eleven-entry tables, so those tables must be changed together. CALC_CROSSWAR_REWARD and
 * CALC_CROSS_BET_BONUS share the same per-card bonus switch and the same gray-tinted suffix for
 * reward text. Every method here is static, reads no field of the class and returns a newly
 * created array as object.
 */
using Logic;
using Logic.LPC;
using XFace;

public partial class ScriptM
{
#region Script/crosswar/scripts/calc.ls
	private static string rank;
	
	////////////////////////////////////////////////////////////
	static private object CALC_CROSSWAR_DESC(bool isFinal, string levelStage)
	{
		string stage = null;
		// Only an empty string triggers a lookup of the current user's stage; any other value,
		// including null, is used as given.
		if(levelStage == string.Empty)
		{
			// The stage is derived from the user's "level" attribute through GetSafeLevelStage,
			// and the resolved name also fills the heading line below.
			string currentLevelStage = CrossWarM.GetSafeLevelStage(Logic.ME.user.QueryAttrib("level"));
			stage = currentLevelStage;
		}
		else
		{
			stage = levelStage;
		}		
		// The position in CrossWarM.LevelStage picks a column in every table below, so it must
		// fall within 0..10 because each table has eleven entries.
		int index = CrossWarM.LevelStage.IndexOf(stage);

		// Regular-round rows for ranks 1, 2 and 3 as score, prestige and exp. Entries from index 6
		// onward repeat index 6, so the later stages pay the same. For index 2, rank 1 gets
		// 480000, 750 and 16 exp. These tables duplicate those in CALC_CROSSWAR_REWARD and must
		// match them.
		var score = new int[] { 480000, 480000, 480000, 480000, 480000, 480000, 480000, 480000, 480000, 480000, 480000 }[index];
		var prestige = new int[] { 750, 750, 750, 750, 750, 750, 750, 750, 750, 750, 750 }[index];
		var exp = new int[] { 4, 10, 16, 21, 24, 30, 36, 36, 36, 36, 36 }[index];
		var score2 = new int[] { 300000, 300000, 300000, 300000, 300000, 300000, 300000, 300000, 300000, 300000, 300000 }[index];
		var prestige2 = new int[] { 450, 450, 450, 450, 450, 450, 450, 450, 450, 450, 450 }[index];
		var exp2 = new int[] { 3, 9, 15, 20, 23, 28, 34, 34, 34, 34, 34 }[index];
		var score3 = new int[] { 150000, 150000, 150000, 150000, 150000, 150000, 150000, 150000, 150000, 150000, 150000 }[index];
		var prestige3 = new int[] { 300, 300, 300, 300, 300, 300, 300, 300, 300, 300, 300 }[index];
		var exp3 = new int[] { 2, 8, 14, 19, 22, 26, 32, 32, 32, 32, 32 }[index];
		// fScore is the per-win score for regular rounds; it doubles from 22500 to 45000 at index
		// 3.
		var fScore = new int[] { 22500, 22500, 22500, 45000, 45000, 45000, 45000, 45000, 45000, 45000, 45000 }[index];
		// Final-round rows for ranks 1 through 6. For index 0, rank 1 shows 2000000, 1430 prestige
		// and 14 exp, while rank 6 shows 630000, 380 and 4.
		var fStar = new int[] { 2000000, 2620000, 3300000, 3660000, 4030000, 4410000, 4800000, 4800000, 4800000, 4800000, 4800000 }[index];
		var fPrestige = new int[] { 1430, 2160, 2970, 3420, 3900, 4410, 4950, 4950, 4950, 4950, 4950 }[index];
		var fExp = new int[] { 14, 20, 26, 29, 32, 35, 40, 40, 40, 40, 40 }[index];
		var fStar2 = new int[] { 1730000, 2300000, 2930000, 3260000, 3610000, 3960000, 4330000, 4330000, 4330000, 4330000, 4330000 }[index];
		var fPrestige2 = new int[] { 1220, 1910, 2690, 3120, 3580, 4070, 4590, 4590, 4590, 4590, 4590 }[index];
		var fExp2 = new int[] { 12, 18, 24, 27, 30, 33, 37, 37, 37, 37, 37 }[index];
		var fStar3 = new int[] { 1450000, 1970000, 2550000, 2860000, 3180000, 3510000, 3850000, 3850000, 3850000, 3850000, 3850000 }[index];
		var fPrestige3 = new int[] { 1010, 1660, 2410, 2820, 3260, 3730, 4230, 4230, 4230, 4230, 4230 }[index];
		var fExp3 = new int[] { 10, 16, 22, 25, 28, 31, 34, 34, 34, 34, 34 }[index];
		var fStar4 = new int[] { 1180000, 1650000, 2180000, 2460000, 2760000, 3060000, 3380000, 3380000, 3380000, 3380000, 3380000 }[index];
		var fPrestige4 = new int[] { 800, 1410, 2130, 2520, 2940, 3390, 3870, 3870, 3870, 3870, 3870 }[index];
		var fExp4 = new int[] { 8, 14, 20, 23, 26, 29, 31, 31, 31, 31, 31 }[index];
		var fStar5 = new int[] { 900000, 1320000, 1800000, 2060000, 2330000, 2610000, 2900000, 2900000, 2900000, 2900000, 2900000 }[index];
		var fPrestige5 = new int[] { 590, 1160, 1850, 2220, 2620, 3050, 3510, 3510, 3510, 3510, 3510 }[index];
		var fExp5 = new int[] { 6, 12, 18, 21, 24, 27, 28, 28, 28, 28, 28 }[index];
		var fStar6 = new int[] { 630000, 1000000, 1430000, 1660000, 1910000, 2160000, 2430000, 2430000, 2430000, 2430000, 2430000 }[index];
		var fPrestige6 = new int[] { 380, 910, 1570, 1920, 2300, 2710, 3150, 3150, 3150, 3150, 3150 }[index];
		var fExp6 = new int[] { 4, 10, 16, 19, 22, 25, 25, 25, 25, 25, 25 }[index];		
		
		// The result array; the two entries are appended in order, so callers can rely on the rank
		// list coming first.
		Logic.LPC.LPCValue dataResultPath = LPCValueFactory.CreateArray();

		Logic.LPC.LPCValue record;
		string info;
		{
			// Each format call appends one line, so the text reads as the stage heading followed
			// by the ranks in ascending order.
			if(isFinal)
			{
				info = string.Empty;
				info += string.Format(L.CALC_CROSSWAR_DESC_1, stage);
				info += string.Format(L.CALC_CROSSWAR_DESC_2, fStar, fPrestige, fExp);
				info += string.Format(L.CALC_CROSSWAR_DESC_3, fStar2, fPrestige2, fExp2);
				info += string.Format(L.CALC_CROSSWAR_DESC_4, fStar3, fPrestige3, fExp3);
				info += string.Format(L.CALC_CROSSWAR_DESC_5, fStar4, fPrestige4, fExp4);
				info += string.Format(L.CALC_CROSSWAR_DESC_6, fStar5, fPrestige5, fExp5);
				info += string.Format(L.CALC_CROSSWAR_DESC_7, fStar6, fPrestige6, fExp6);
			}
			else
			{
				info = string.Empty;
				info += string.Format(L.CALC_CROSSWAR_DESC_1, stage);
				info += string.Format(L.CALC_CROSSWAR_DESC_8, score, prestige, exp);
				info += string.Format(L.CALC_CROSSWAR_DESC_9, score2, prestige2, exp2);
				info += string.Format(L.CALC_CROSSWAR_DESC_10, score3, prestige3, exp3);
			}
			// Both entries use the same three keys; only the icon and desc differ.
			record = LPCValueFactory.CreateMapping();			
			record.AsMapping.Add("type", LPCValueFactory.Create("item"));
			record.AsMapping.Add("icon", LPCValueFactory.Create("tournament_1"));
			record.AsMapping.Add("desc", LPCValueFactory.Create(info));
			dataResultPath.AsArray.Add(record);				
		}
		{
			// The final round has no per-win bonus, so the second entry holds fixed text instead
			// of the fScore line.
			if(isFinal)
			{
				info = L.CALC_CROSSWAR_DESC_13;
			}
			else
			{
				info = string.Empty;
				info += string.Format(L.CALC_CROSSWAR_DESC_11, stage);
				info += string.Format(L.CALC_CROSSWAR_DESC_12, fScore);
			}			
			record = LPCValueFactory.CreateMapping();
			record.AsMapping.Add("type", LPCValueFactory.Create("item"));
			record.AsMapping.Add("icon", LPCValueFactory.Create("tournament_2"));
			record.AsMapping.Add("desc", LPCValueFactory.Create(info));
			dataResultPath.AsArray.Add(record);				
		}
		return dataResultPath;
	}
	
	/// <summary>
	/// Totals score, prestige and exp from the bet cards in data plus a stage rank reward, then
	/// emits one record per positive total. The rank parameter hides the static rank field inside
	/// this method.
	/// </summary>
	static private object CALC_CROSSWAR_REWARD(bool isFinal, bool bCompetitor, string levelStage, int rank, int winNum
		, Logic.LPC.LPCValue data)
	{
		Logic.LPC.LPCValue dataResultPath = LPCValueFactory.CreateArray();
		
		Logic.LPC.LPCValue record;
		// The prefix is a color tag; desc is passed as the second format argument of every reward
		// line.
		string desc = "[8e8e8e]" + L.CALC_CROSSWAR_REWARD_1;
		int score = 0;
		int prestige = 0;
		int exp = 0;
		// Null or non-array data just skips the card bonus, leaving only the stage reward.
		if(data != null && data.IsArray)
		{
			for(int i=0; i< data.AsArray.Count; ++i)
			{
				int card = data.AsArray[i].AsInt;
				// Each card adds a fixed amount; 8, 4, 2 and 1 have their own values and any other
				// value takes the default. For data [1, 8, 3]: score 999999 + 240000 + 150000 =
				// 1389999 and exp 5 + 3 + 2 = 10.
				switch(card)
				{
				  case 8:
					score += 240000;
					exp += 3;
					break; 
				  case 4:
					score += 300000;
					exp += 3;
					break; 
				  case 2:
					score += 540000;
					exp += 4;
					break; 
				  case 1:
					score += 999999;
					exp += 5;
					break; 
				  default:
					score += 150000;
					exp += 2;
					break; 
				}
			}
		}
		// With no stage the whole stage reward is skipped, and prestige, which only this block
		// adds to, stays zero.
		if(levelStage != string.Empty && levelStage != null)
		{
			int index = CrossWarM.LevelStage.IndexOf(levelStage);
			// Final rounds pay only ranks 1 to 6; any other rank adds nothing from the stage
			// tables.
			if(isFinal)
			{
				var fStar = new int[] { 2000000, 2620000, 3300000, 3660000, 4030000, 4410000, 4800000, 4800000, 4800000, 4800000, 4800000 }[index];
				var fPrestige = new int[] { 1430, 2160, 2970, 3420, 3900, 4410, 4950, 4950, 4950, 4950, 4950 }[index];
				var fExp = new int[] { 14, 20, 26, 29, 32, 35, 40, 40, 40, 40, 40 }[index];
				var fStar2 = new int[] { 1730000, 2300000, 2930000, 3260000, 3610000, 3960000, 4330000, 4330000, 4330000, 4330000, 4330000 }[index];
				var fPrestige2 = new int[] { 1220, 1910, 2690, 3120, 3580, 4070, 4590, 4590, 4590, 4590, 4590 }[index];
				var fExp2 = new int[] { 12, 18, 24, 27, 30, 33, 37, 37, 37, 37, 37 }[index];
				var fStar3 = new int[] { 1450000, 1970000, 2550000, 2860000, 3180000, 3510000, 3850000, 3850000, 3850000, 3850000, 3850000 }[index];
				var fPrestige3 = new int[] { 1010, 1660, 2410, 2820, 3260, 3730, 4230, 4230, 4230, 4230, 4230 }[index];
				var fExp3 = new int[] { 10, 16, 22, 25, 28, 31, 34, 34, 34, 34, 34 }[index];
				var fStar4 = new int[] { 1180000, 1650000, 2180000, 2460000, 2760000, 3060000, 3380000, 3380000, 3380000, 3380000, 3380000 }[index];
				var fPrestige4 = new int[] { 800, 1410, 2130, 2520, 2940, 3390, 3870, 3870, 3870, 3870, 3870 }[index];
				var fExp4 = new int[] { 8, 14, 20, 23, 26, 29, 31, 31, 31, 31, 31 }[index];
				var fStar5 = new int[] { 900000, 1320000, 1800000, 2060000, 2330000, 2610000, 2900000, 2900000, 2900000, 2900000, 2900000 }[index];
				var fPrestige5 = new int[] { 590, 1160, 1850, 2220, 2620, 3050, 3510, 3510, 3510, 3510, 3510 }[index];
				var fExp5 = new int[] { 6, 12, 18, 21, 24, 27, 28, 28, 28, 28, 28 }[index];
				var fStar6 = new int[] { 630000, 1000000, 1430000, 1660000, 1910000, 2160000, 2430000, 2430000, 2430000, 2430000, 2430000 }[index];
				var fPrestige6 = new int[] { 380, 910, 1570, 1920, 2300, 2710, 3150, 3150, 3150, 3150, 3150 }[index];
				var fExp6 = new int[] { 4, 10, 16, 19, 22, 25, 25, 25, 25, 25, 25 }[index];	
				if(rank == 1)
				{
					score += fStar;
					prestige += fPrestige;
					exp += fExp;
				}
				else if(rank == 2)
				{
					score += fStar2;
					prestige += fPrestige2;
					exp += fExp2;
				}
				else if(rank == 3)
				{
					score += fStar3;
					prestige += fPrestige3;
					exp += fExp3;
				}
				else if(rank == 4)
				{
					score += fStar4;
					prestige += fPrestige4;
					exp += fExp4;
				}
				else if(rank == 5)
				{
					score += fStar5;
					prestige += fPrestige5;
					exp += fExp5;
				}
				else if(rank == 6)
				{
					score += fStar6;
					prestige += fPrestige6;
					exp += fExp6;
				}				
			}
			else
			{
				var score1 = new int[] { 480000, 480000, 480000, 480000, 480000, 480000, 480000, 480000, 480000, 480000, 480000 }[index];
				var prestige1 = new int[] { 750, 750, 750, 750, 750, 750, 750, 750, 750, 750, 750 }[index];
				var exp1 = new int[] { 4, 10, 16, 21, 24, 30, 36, 36, 36, 36, 36 }[index];
				var score2 = new int[] { 300000, 300000, 300000, 300000, 300000, 300000, 300000, 300000, 300000, 300000, 300000 }[index];
				var prestige2 = new int[] { 450, 450, 450, 450, 450, 450, 450, 450, 450, 450, 450 }[index];
				var exp2 = new int[] { 3, 9, 15, 20, 23, 28, 34, 34, 34, 34, 34 }[index];
				var score3 = new int[] { 150000, 150000, 150000, 150000, 150000, 150000, 150000, 150000, 150000, 150000, 150000 }[index];
				var prestige3 = new int[] { 300, 300, 300, 300, 300, 300, 300, 300, 300, 300, 300 }[index];
				var exp3 = new int[] { 2, 8, 14, 19, 22, 26, 32, 32, 32, 32, 32 }[index];
				var fScore = new int[] { 22500, 22500, 22500, 45000, 45000, 45000, 45000, 45000, 45000, 45000, 45000 }[index];
				// Ranks 1 and 2 have their own rows and every other rank, including 0 or negative,
				// gets the rank-3 row. Each adds winNum times fScore. For index 3, rank 2, winNum
				// 4: score 300000 + 4 * 45000 = 480000, prestige 450, exp 20.
				if(rank == 1)
				{
					score += score1 + winNum * fScore;
					prestige += prestige1;
					exp += exp1;
				}
				else if(rank == 2)
				{
					score += score2 + winNum * fScore;
					prestige += prestige2;
					exp += exp2;
				}
				else
				{
					score += score3 + winNum * fScore;
					prestige += prestige3;
					exp += exp3;
				}
			}
		}		
		// Records appear in money, rep, tournament_1 order, and a total of zero or less yields no
		// record, so the result can be empty.
		if(score > 0)
		{
			record = LPCValueFactory.CreateMapping();			
			record.AsMapping.Add("type", LPCValueFactory.Create("item"));
			record.AsMapping.Add("icon", LPCValueFactory.Create("money"));
			// CALC_CROSSWAR_REWARD_2 takes the amount then the suffix; the same suffix string is
			// reused for all three lines.
			record.AsMapping.Add("desc", LPCValueFactory.Create(string.Format(L.CALC_CROSSWAR_REWARD_2, score, desc)));
			dataResultPath.AsArray.Add(record);		
		}
		if(prestige > 0)
		{
			record = LPCValueFactory.CreateMapping();			
			record.AsMapping.Add("type",
				LPCValueFactory.Create("item"));
			record.AsMapping.Add("icon",
				LPCValueFactory.Create("rep"));
			record.AsMapping.Add("desc",
				LPCValueFactory.Create(string.Format(L.CALC_CROSSWAR_REWARD_3, prestige, desc)));
			dataResultPath.AsArray.Add(record);
		}
		if(exp > 0)
		{
			record = LPCValueFactory.CreateMapping();			
			record.AsMapping.Add("type",
				LPCValueFactory.Create("item"));
			record.AsMapping.Add("icon",
				LPCValueFactory.Create("tournament_1"));
			record.AsMapping.Add("desc",
				LPCValueFactory.Create(string.Format(L.CALC_CROSSWAR_REWARD_4, exp, desc)));
			dataResultPath.AsArray.Add(record);
		}

		return dataResultPath;
	}

	///////////////////////////////////////////////////////////////

	static private object CALC_CROSS_BET_BONUS(Logic.LPC.LPCValue data, Logic.LPC.LPCValue rewardData = null)
	{
		// Turns bet cards alone into money and tournament_1 records. Unlike CALC_CROSSWAR_REWARD
		// it adds a "num" key with the raw total and never yields prestige.
		Logic.LPC.LPCValue dataResultPath = LPCValueFactory.CreateArray();

		int score = 0;
		int exp = 0;
		// data is read with no null or array check, so callers must pass an array; an empty array
		// gives zero totals and an empty result.
		for(int i=0; i< data.AsArray.Count; ++i)
		{
			int card = data.AsArray[i].AsInt;
			// Same card table as CALC_CROSSWAR_REWARD; keep both in step.
			switch(card)
			{
			  case 8:
				score += 240000;
				exp += 3;
				break; 
			  case 4:
				score += 300000;
				exp += 3;
				break; 
			  case 2:
				score += 540000;
				exp += 4;
				break; 
			  case 1:
				score += 999999;
				exp += 5;
				break; 
			  default:
				score += 150000;
				exp += 2;
				break; 
			}
		}
		string desc = "[8e8e8e]" + L.CALC_CROSSWAR_REWARD_1;
		// When rewardData has a "stage" of "none" the gray suffix is dropped, so each line shows
		// only the amount.
		if(rewardData != null && rewardData.AsMapping["stage"] != null && rewardData.AsMapping["stage"].AsString == "none")
		{
			desc = string.Empty;
		}
		Logic.LPC.LPCValue record = null;
		if(score > 0)
		{
			record = LPCValueFactory.CreateMapping();			
			record.AsMapping.Add("type", LPCValueFactory.Create("item"));
			record.AsMapping.Add("icon", LPCValueFactory.Create("money"));
			record.AsMapping.Add("num", LPCValueFactory.Create(score));
			record.AsMapping.Add("desc", LPCValueFactory.Create(string.Format(L.CALC_CROSSWAR_REWARD_2, score, desc)));
			dataResultPath.AsArray.Add(record);		
		}
		if(exp > 0)
		{
			record = LPCValueFactory.CreateMapping();			
			record.AsMapping.Add("type",
				LPCValueFactory.Create("item"));
			record.AsMapping.Add("icon",
				LPCValueFactory.Create("tournament_1"));
			record.AsMapping.Add("num",
				LPCValueFactory.Create(exp));
			record.AsMapping.Add("desc",
				LPCValueFactory.Create(string.Format(L.CALC_CROSSWAR_REWARD_4, exp, desc)));
			dataResultPath.AsArray.Add(record);
		}

		return dataResultPath;
	}
	
	
	
	/////////////////////////////////////////////////////////////////////////////////////////////
	static private object CALC_CRYPT_LORD_PROP(int skill_level)
	{
		// Builds a list of mappings, each with a "level" threshold and a "prop" array. Two-element
		// props pair a fixed id with a value that grows with skill_level past the threshold, or
		// hold "?" until then. Five-element props at levels 10, 15, 20, 25, 30 and 35 differ only
		// in their last element.
		Logic.LPC.LPCValue ret = null;
		Logic.LPC.LPCValue data = LPCValueFactory.CreateArray();
		Logic.LPC.LPCArray arr = data.AsArray;
		{
			Logic.LPC.LPCValue tmp = LPCValueFactory.CreateArray();

			Logic.LPC.LPCValue record = LPCValueFactory.CreateMapping();
			tmp.AsArray.Add(LPCValueFactory.Create(496));
			// The level-1 value multiplies skill_level directly: skill_level 3 gives 150, and zero
			// or negative gives "?".
			if(skill_level > 0)
			{
				tmp.AsArray.Add(LPCValueFactory.Create(skill_level * 50));
			}
			else
			{
				tmp.AsArray.Add(LPCValueFactory.Create("?"));
			}
			record.AsMapping.Add("level", LPCValueFactory.Create(1));
			record.AsMapping.Add("prop", tmp);
			arr.Add(record);
		}
		{
			Logic.LPC.LPCValue tmp = LPCValueFactory.CreateArray();
			Logic.LPC.LPCValue record = LPCValueFactory.CreateMapping();
			tmp.AsArray.Add(LPCValueFactory.Create(13));
			if( skill_level > 5)
			{
				// Each later scaling entry subtracts its threshold minus one before multiplying;
				// skill_level 8 gives (8 - 5) * 30 = 90.
				tmp.AsArray.Add(LPCValueFactory.Create((skill_level - 5) * 30));
			}
			else
			{
				tmp.AsArray.Add(LPCValueFactory.Create("?"));
			}
			record.AsMapping.Add("level", LPCValueFactory.Create(6));
			record.AsMapping.Add("prop", tmp);
			arr.Add(record);
		}
		{
			Logic.LPC.LPCValue tmp = LPCValueFactory.CreateArray();
			Logic.LPC.LPCValue record = LPCValueFactory.CreateMapping();
			tmp.AsArray.Add(LPCValueFactory.Create(4693));
			tmp.AsArray.Add(LPCValueFactory.Create(200));
			tmp.AsArray.Add(LPCValueFactory.Create(22178));
			tmp.AsArray.Add(LPCValueFactory.Create(1));
			tmp.AsArray.Add(LPCValueFactory.Create(1));
			record.AsMapping.Add("level", LPCValueFactory.Create(10));
			record.AsMapping.Add("prop", tmp);
			// ret holds a five-element record not yet added. While skill_level is below the
			// following threshold it goes in at once, keeping level order; otherwise it waits
			// until after the next scaling entry.
			ret = record;
		}
		if(skill_level < 11 && ret != null)
		{
			arr.Add(ret);
			ret = null;
		}
		{
			Logic.LPC.LPCValue tmp = LPCValueFactory.CreateArray();
			Logic.LPC.LPCValue record = LPCValueFactory.CreateMapping();
			tmp.AsArray.Add(LPCValueFactory.Create(2775));
			if( skill_level > 10)
			{
			   tmp.AsArray.Add(LPCValueFactory.Create((skill_level - 10) * 40));
			}
			else
			{
				tmp.AsArray.Add(LPCValueFactory.Create("?"));
			}
			record.AsMapping.Add("level", LPCValueFactory.Create(11));
			record.AsMapping.Add("prop", tmp);
			arr.Add(record);
		}
		// A pending level-10 record is inserted after the level-11 entry when skill_level is 11 to
		// 14.
		if(skill_level < 15 && ret != null)
		{
			arr.Add(ret);
			ret = null;
		}
		{
			Logic.LPC.LPCValue tmp = LPCValueFactory.CreateArray();
			Logic.LPC.LPCValue record = LPCValueFactory.CreateMapping();
			tmp.AsArray.Add(LPCValueFactory.Create(4693));
			tmp.AsArray.Add(LPCValueFactory.Create(200));
			tmp.AsArray.Add(LPCValueFactory.Create(22178));
			tmp.AsArray.Add(LPCValueFactory.Create(1));
			tmp.AsArray.Add(LPCValueFactory.Create(2));
			record.AsMapping.Add("level", LPCValueFactory.Create(15));
			record.AsMapping.Add("prop", tmp);
			// Assigning ret here replaces any record still pending, so once skill_level reaches 15
			// the level-10 record never enters the list. Trace for 16: level 11 is added, level 10
			// is replaced, level 16 is added, then level 15 follows it.
			ret = record;
		}
		if(skill_level < 16 && ret != null)
		{
			arr.Add(ret);
			ret = null;
		}
		{
			Logic.LPC.LPCValue tmp = LPCValueFactory.CreateArray();
			Logic.LPC.LPCValue record = LPCValueFactory.CreateMapping();
			tmp.AsArray.Add(LPCValueFactory.Create(25));
			if( skill_level > 15)
			{
			   tmp.AsArray.Add(LPCValueFactory.Create((skill_level - 15) * 40));
			}
			else
			{
				tmp.AsArray.Add(LPCValueFactory.Create("?"));
			}
			record.AsMapping.Add("level", LPCValueFactory.Create(16));
			record.AsMapping.Add("prop", tmp);
			arr.Add(record);
		}
		if(skill_level < 20 && ret != null)
		{
			arr.Add(ret);
			ret = null;
		}
		{
			Logic.LPC.LPCValue tmp = LPCValueFactory.CreateArray();
			Logic.LPC.LPCValue record = LPCValueFactory.CreateMapping();
			tmp.AsArray.Add(LPCValueFactory.Create(4693));
			tmp.AsArray.Add(LPCValueFactory.Create(200));
			tmp.AsArray.Add(LPCValueFactory.Create(22178));
			tmp.AsArray.Add(LPCValueFactory.Create(1));
			tmp.AsArray.Add(LPCValueFactory.Create(3));
			record.AsMapping.Add("level", LPCValueFactory.Create(20));
			record.AsMapping.Add("prop", tmp);
			ret = record;
		}
		if(skill_level < 21 && ret != null)
		{
			arr.Add(ret);
			ret = null;
		}
		{
			Logic.LPC.LPCValue tmp = LPCValueFactory.CreateArray();
			Logic.LPC.LPCValue record = LPCValueFactory.CreateMapping();
			tmp.AsArray.Add(LPCValueFactory.Create(2865));
			// For skill_level 23 this gives (23 - 20) * 30 = 90, while the level-11 entry gives
			// (23 - 10) * 40 = 520.
			if( skill_level > 20)
			{
			   tmp.AsArray.Add(LPCValueFactory.Create((skill_level - 20) * 30));
			}
			else
			{
				tmp.AsArray.Add(LPCValueFactory.Create("?"));
			}
			record.AsMapping.Add("level", LPCValueFactory.Create(21));
			record.AsMapping.Add("prop", tmp);
			arr.Add(record);
		}
		if(skill_level < 25 && ret != null)
		{
			arr.Add(ret);
			ret = null;
		}
		{
			Logic.LPC.LPCValue tmp = LPCValueFactory.CreateArray();
			Logic.LPC.LPCValue record = LPCValueFactory.CreateMapping();
			tmp.AsArray.Add(LPCValueFactory.Create(4693));
			tmp.AsArray.Add(LPCValueFactory.Create(200));
			tmp.AsArray.Add(LPCValueFactory.Create(22178));
			tmp.AsArray.Add(LPCValueFactory.Create(1));
			tmp.AsArray.Add(LPCValueFactory.Create(4));
			record.AsMapping.Add("level", LPCValueFactory.Create(25));
			record.AsMapping.Add("prop", tmp);
			ret = record;
		}
		if(skill_level < 26 && ret != null)
		{
			arr.Add(ret);
			ret = null;
		}
		{
			Logic.LPC.LPCValue tmp = LPCValueFactory.CreateArray();
			Logic.LPC.LPCValue record = LPCValueFactory.CreateMapping();
			tmp.AsArray.Add(LPCValueFactory.Create(2795));
			if( skill_level > 25)
			{
			   tmp.AsArray.Add(LPCValueFactory.Create((skill_level - 25) * 30));
			}
			else
			{
				tmp.AsArray.Add(LPCValueFactory.Create("?"));
			}
			record.AsMapping.Add("level", LPCValueFactory.Create(26));
			record.AsMapping.Add("prop", tmp);
			arr.Add(record);
		}
		if(skill_level < 30 && ret != null)
		{
			arr.Add(ret);
			ret = null;
		}
		{
			Logic.LPC.LPCValue tmp = LPCValueFactory.CreateArray();
			Logic.LPC.LPCValue record = LPCValueFactory.CreateMapping();
			tmp.AsArray.Add(LPCValueFactory.Create(4693));
			tmp.AsArray.Add(LPCValueFactory.Create(200));
			tmp.AsArray.Add(LPCValueFactory.Create(22178));
			tmp.AsArray.Add(LPCValueFactory.Create(1));
			tmp.AsArray.Add(LPCValueFactory.Create(5));
			record.AsMapping.Add("level", LPCValueFactory.Create(30));
			record.AsMapping.Add("prop", tmp);
			ret = record;
		}
		if(skill_level < 31 && ret != null)
		{
			arr.Add(ret);
			ret = null;
		}
		{
			Logic.LPC.LPCValue tmp = LPCValueFactory.CreateArray();
			Logic.LPC.LPCValue record = LPCValueFactory.CreateMapping();
			tmp.AsArray.Add(LPCValueFactory.Create(2811));
			if( skill_level > 30)
			{
			   // The multiplier here is 600, so skill_level 32 gives 1200.
			   tmp.AsArray.Add(LPCValueFactory.Create((skill_level - 30) * 600));
			}
			else
			{
				tmp.AsArray.Add(LPCValueFactory.Create("?"));
			}
			record.AsMapping.Add("level", LPCValueFactory.Create(31));
			record.AsMapping.Add("prop", tmp);
			arr.Add(record);
		}
		if(skill_level < 35 && ret != null)
		{
			arr.Add(ret);
			ret = null;
		}
		{
			Logic.LPC.LPCValue tmp = LPCValueFactory.CreateArray();
			Logic.LPC.LPCValue record = LPCValueFactory.CreateMapping();
			tmp.AsArray.Add(LPCValueFactory.Create(4693));
			tmp.AsArray.Add(LPCValueFactory.Create(200));
			tmp.AsArray.Add(LPCValueFactory.Create(22178));
			tmp.AsArray.Add(LPCValueFactory.Create(1));
			tmp.AsArray.Add(LPCValueFactory.Create(6));
			record.AsMapping.Add("level", LPCValueFactory.Create(35));
			record.AsMapping.Add("prop", tmp);
			// The level-35 record is added directly with no pending step, so it is always last;
			// for skill_level 35 or more the pending level-30 record is left out.
			arr.Add(record);
		}

		return data;
	}
#endregion
}
