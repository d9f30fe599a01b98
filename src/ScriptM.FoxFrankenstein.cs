/*
 * Two static builders turn an integer skill level into an LPC array of mappings, each pairing a
 * "level" key with a "prop" array; a third method hands back a value from COST. Ordinary entries
 * are two-element arrays: a leading constant, then either an amount that grows with the skill
 * level once it reaches the entry's level, or the string "?" before that. Every fifth level a
 * five-element entry is built whose last element counts up from 1. Each of these is parked in the
 * local prop, so where it lands in the output, or whether it appears at all, depends on the skill
 * level. CALC_FOX_PROP adds its higher tiers only while a lineage maximum level from
 * Logic.LineageM is high enough, while CALC_FRANKENSTEIN_PROP always builds a fixed set up to
 * level 25.
 */
using Logic.LPC;

public partial class ScriptM
{
	/// <summary>
	/// Returns an LPC array in ascending level order: entries at levels 1 and 6, the level-10
	/// five-element entry when its rule allows, then two blocks per five levels up to 55. Each
	/// block runs only while GetLineageMaxLevel(161) is at least its top level. Zero or negative
	/// skill levels give "?" in every two-element entry, and every five-element entry is then
	/// appended in natural order. The declared return type is object, so callers get the LPC array
	/// without its static type.
	/// </summary>
	private static object CALC_FOX_PROP(int skill_level)
	{
		int skill;
		// Holds the newest five-element entry until it is appended or replaced; null means nothing
		// is waiting, which is what each "prop != null" check relies on.
		LPCValue prop = null;
		// all_buff is the value returned; all_buff_array is its array view, so appending there
		// fills the result.
		var all_buff = LPCValueFactory.CreateArray ();
		var all_buff_array = all_buff.AsArray;

		var buff = LPCValueFactory.CreateArray ();
		var buff_map = LPCValueFactory.CreateMapping ();
		// At skill_level 7 the second element is 7*60 = 420; at 0 or below it is the string "?".
		buff.AsArray.Add (LPCValueFactory.Create(3));
		if (skill_level > 0)
			buff.AsArray.Add(LPCValueFactory.Create(skill_level*60));
		else
			buff.AsArray.Add(LPCValueFactory.Create("?"));
		buff_map.AsMapping.Add ("level", LPCValueFactory.Create(1));
		buff_map.AsMapping.Add ("prop", buff);
		// Worked result for skill_level 12 with a lineage maximum of exactly 15: [3, 720] at level
		// 1, [2977, 140] at level 6, [13, 40] at level 11, then the level-10 and level-15 entries.
		all_buff_array.Add (buff_map);

		buff = LPCValueFactory.CreateArray ();
		buff_map = LPCValueFactory.CreateMapping ();
		buff.AsArray.Add (LPCValueFactory.Create(2977));
		// The test skill_level > 5 matches the entry's "level" of 6, so the amount starts at the
		// first skill level that reaches it; skill_level 8 gives (8-5)*20 = 60.
		if (skill_level > 5)
			buff.AsArray.Add(LPCValueFactory.Create((skill_level-5)*20));
		else
			buff.AsArray.Add(LPCValueFactory.Create("?"));
		buff_map.AsMapping.Add ("level", LPCValueFactory.Create(6));
		buff_map.AsMapping.Add ("prop", buff);
		all_buff_array.Add (buff_map);

		buff = LPCValueFactory.CreateArray ();
		buff_map = LPCValueFactory.CreateMapping ();
		// The five-element entries share their first four elements and differ only in the fifth,
		// which runs from 1 at level 10 to 10 at level 55.
		buff.AsArray.Add (LPCValueFactory.Create(4693));
		buff.AsArray.Add (LPCValueFactory.Create(200));
		buff.AsArray.Add (LPCValueFactory.Create(22324));
		buff.AsArray.Add (LPCValueFactory.Create(1));
		buff.AsArray.Add (LPCValueFactory.Create(1));
		buff_map.AsMapping.Add ("level", LPCValueFactory.Create(10));
		buff_map.AsMapping.Add ("prop", buff);
		// Parked rather than appended, so its position can depend on skill_level.
		prop = buff_map;

		// Below 11 means at most 10, so the entry goes out now, right after level 6, and prop is
		// cleared so no later check adds it twice; otherwise it waits for the level-15 block.
		if (skill_level < 11 && prop != null)
		{
			all_buff_array.Add (prop);
			prop = null;
		}

		// GetLineageMaxLevel is called again for every block. If this block is skipped, a level-10
		// entry parked above is left out of the result.
		if (Logic.LineageM.GetLineageMaxLevel(161) >= 15) {
			buff = LPCValueFactory.CreateArray ();
			buff_map = LPCValueFactory.CreateMapping ();
			buff.AsArray.Add (LPCValueFactory.Create(13));
			if (skill_level > 10)
				buff.AsArray.Add(LPCValueFactory.Create((skill_level-10)*20));
			else
				buff.AsArray.Add(LPCValueFactory.Create("?"));
			buff_map.AsMapping.Add ("level", LPCValueFactory.Create(11));
			buff_map.AsMapping.Add ("prop", buff);
			all_buff_array.Add (buff_map);

			// Trace skill_level 12: the level-10 entry was parked because 12 is not below 11, and
			// since 12 is below 15 it lands here, after the level-11 entry. At 15 or more it is
			// never appended.
			if (skill_level < 15 && prop != null)
			{
				all_buff_array.Add (prop);
				prop = null;
			}

			buff = LPCValueFactory.CreateArray ();
			buff_map = LPCValueFactory.CreateMapping ();
			buff.AsArray.Add (LPCValueFactory.Create(4693));
			buff.AsArray.Add (LPCValueFactory.Create(200));
			buff.AsArray.Add (LPCValueFactory.Create(22324));
			buff.AsArray.Add (LPCValueFactory.Create(1));
			buff.AsArray.Add (LPCValueFactory.Create(2));
			buff_map.AsMapping.Add ("level", LPCValueFactory.Create(15));
			buff_map.AsMapping.Add ("prop", buff);
			// Overwrites prop, so a level-10 entry still parked here is discarded.
			prop = buff_map;

			// Same rule one tier up: skill_level 15 appends it here, while 16 to 19 park it until
			// after the level-16 entry.
			if (skill_level < 16 && prop != null)
			{
				all_buff_array.Add (prop);
				prop = null;
			}

		}

		// Gate for the levels 16 to 20; it needs a lineage maximum of at least 20.
		if (Logic.LineageM.GetLineageMaxLevel(161) >= 20) {
			buff = LPCValueFactory.CreateArray ();
			buff_map = LPCValueFactory.CreateMapping ();
			buff.AsArray.Add (LPCValueFactory.Create(520));
			if (skill_level > 15)
				buff.AsArray.Add(LPCValueFactory.Create((skill_level-15)*20));
			else
				buff.AsArray.Add(LPCValueFactory.Create("?"));
			buff_map.AsMapping.Add ("level", LPCValueFactory.Create(16));
			buff_map.AsMapping.Add ("prop", buff);
			all_buff_array.Add (buff_map);

			// Places a parked level-15 entry after level 16 for skill levels 16 to 19.
			if (skill_level < 20 && prop != null)
			{
				all_buff_array.Add (prop);
				prop = null;
			}

			buff = LPCValueFactory.CreateArray ();
			buff_map = LPCValueFactory.CreateMapping ();
			buff.AsArray.Add (LPCValueFactory.Create(4693));
			buff.AsArray.Add (LPCValueFactory.Create(200));
			buff.AsArray.Add (LPCValueFactory.Create(22324));
			buff.AsArray.Add (LPCValueFactory.Create(1));
			buff.AsArray.Add (LPCValueFactory.Create(3));
			buff_map.AsMapping.Add ("level", LPCValueFactory.Create(20));
			buff_map.AsMapping.Add ("prop", buff);
			prop = buff_map;

			if (skill_level < 21 && prop != null)
			{
				all_buff_array.Add (prop);
				prop = null;
			}

		}

		if (Logic.LineageM.GetLineageMaxLevel(161) >= 25) {
			buff = LPCValueFactory.CreateArray ();
			buff_map = LPCValueFactory.CreateMapping ();
			buff.AsArray.Add (LPCValueFactory.Create(2865));
			if (skill_level > 20)
				buff.AsArray.Add(LPCValueFactory.Create((skill_level-20)*20));
			else
				buff.AsArray.Add(LPCValueFactory.Create("?"));
			buff_map.AsMapping.Add ("level", LPCValueFactory.Create(21));
			buff_map.AsMapping.Add ("prop", buff);
			all_buff_array.Add (buff_map);

			if (skill_level < 25 && prop != null)
			{
				all_buff_array.Add (prop);
				prop = null;
			}

			buff = LPCValueFactory.CreateArray ();
			buff_map = LPCValueFactory.CreateMapping ();
			buff.AsArray.Add (LPCValueFactory.Create(4693));
			buff.AsArray.Add (LPCValueFactory.Create(200));
			buff.AsArray.Add (LPCValueFactory.Create(22324));
			buff.AsArray.Add (LPCValueFactory.Create(1));
			buff.AsArray.Add (LPCValueFactory.Create(4));
			buff_map.AsMapping.Add ("level", LPCValueFactory.Create(25));
			buff_map.AsMapping.Add ("prop", buff);
			prop = buff_map;

			if (skill_level < 26 && prop != null)
			{
				all_buff_array.Add (prop);
				prop = null;
			}

		}

		if (Logic.LineageM.GetLineageMaxLevel(161) >= 30) {
			buff = LPCValueFactory.CreateArray ();
			buff_map = LPCValueFactory.CreateMapping ();
			buff.AsArray.Add (LPCValueFactory.Create(2866));
			if (skill_level > 25)
				buff.AsArray.Add(LPCValueFactory.Create((skill_level-25)*20));
			else
				buff.AsArray.Add(LPCValueFactory.Create("?"));
			buff_map.AsMapping.Add ("level", LPCValueFactory.Create(26));
			buff_map.AsMapping.Add ("prop", buff);
			all_buff_array.Add (buff_map);

			if (skill_level < 30 && prop != null)
			{
				all_buff_array.Add (prop);
				prop = null;
			}

			buff = LPCValueFactory.CreateArray ();
			buff_map = LPCValueFactory.CreateMapping ();
			buff.AsArray.Add (LPCValueFactory.Create(4693));
			buff.AsArray.Add (LPCValueFactory.Create(200));
			buff.AsArray.Add (LPCValueFactory.Create(22324));
			buff.AsArray.Add (LPCValueFactory.Create(1));
			buff.AsArray.Add (LPCValueFactory.Create(5));
			buff_map.AsMapping.Add ("level", LPCValueFactory.Create(30));
			buff_map.AsMapping.Add ("prop", buff);
			prop = buff_map;

			if (skill_level < 31 && prop != null)
			{
				all_buff_array.Add (prop);
				prop = null;
			}

		}

		if (Logic.LineageM.GetLineageMaxLevel(161) >= 35) {
			buff = LPCValueFactory.CreateArray ();
			buff_map = LPCValueFactory.CreateMapping ();
			buff.AsArray.Add (LPCValueFactory.Create(2796));
			if (skill_level > 30)
				buff.AsArray.Add(LPCValueFactory.Create((skill_level-30)*20));
			else
				buff.AsArray.Add(LPCValueFactory.Create("?"));
			buff_map.AsMapping.Add ("level", LPCValueFactory.Create(31));
			buff_map.AsMapping.Add ("prop", buff);
			all_buff_array.Add (buff_map);

			if (skill_level < 35 && prop != null)
			{
				all_buff_array.Add (prop);
				prop = null;
			}

			buff = LPCValueFactory.CreateArray ();
			buff_map = LPCValueFactory.CreateMapping ();
			buff.AsArray.Add (LPCValueFactory.Create(4693));
			buff.AsArray.Add (LPCValueFactory.Create(200));
			buff.AsArray.Add (LPCValueFactory.Create(22324));
			buff.AsArray.Add (LPCValueFactory.Create(1));
			buff.AsArray.Add (LPCValueFactory.Create(6));
			buff_map.AsMapping.Add ("level", LPCValueFactory.Create(35));
			buff_map.AsMapping.Add ("prop", buff);
			prop = buff_map;

			if (skill_level < 36 && prop != null)
			{
				all_buff_array.Add (prop);
				prop = null;
			}

		}

		if (Logic.LineageM.GetLineageMaxLevel(161) >= 40) {
			buff = LPCValueFactory.CreateArray ();
			buff_map = LPCValueFactory.CreateMapping ();
			buff.AsArray.Add (LPCValueFactory.Create(2795));
			if (skill_level > 35)
				buff.AsArray.Add(LPCValueFactory.Create((skill_level-35)*20));
			else
				buff.AsArray.Add(LPCValueFactory.Create("?"));
			buff_map.AsMapping.Add ("level", LPCValueFactory.Create(36));
			buff_map.AsMapping.Add ("prop", buff);
			all_buff_array.Add (buff_map);

			if (skill_level < 40 && prop != null)
			{
				all_buff_array.Add (prop);
				prop = null;
			}

			buff = LPCValueFactory.CreateArray ();
			buff_map = LPCValueFactory.CreateMapping ();
			buff.AsArray.Add (LPCValueFactory.Create(4693));
			buff.AsArray.Add (LPCValueFactory.Create(200));
			buff.AsArray.Add (LPCValueFactory.Create(22324));
			buff.AsArray.Add (LPCValueFactory.Create(1));
			buff.AsArray.Add (LPCValueFactory.Create(7));
			buff_map.AsMapping.Add ("level", LPCValueFactory.Create(40));
			buff_map.AsMapping.Add ("prop", buff);
			prop = buff_map;

			if (skill_level < 41 && prop != null)
			{
				all_buff_array.Add (prop);
				prop = null;
			}

		}

		// The level-41 entry reuses the leading 3 of the level-1 entry with a step of 120;
		// skill_level 43 gives (43-40)*120 = 360.
		if (Logic.LineageM.GetLineageMaxLevel(161) >= 45) {
			buff = LPCValueFactory.CreateArray ();
			buff_map = LPCValueFactory.CreateMapping ();
			buff.AsArray.Add (LPCValueFactory.Create(3));
			if (skill_level > 40)
				buff.AsArray.Add(LPCValueFactory.Create((skill_level-40)*120));
			else
				buff.AsArray.Add(LPCValueFactory.Create("?"));
			buff_map.AsMapping.Add ("level", LPCValueFactory.Create(41));
			buff_map.AsMapping.Add ("prop", buff);
			all_buff_array.Add (buff_map);

			if (skill_level < 45 && prop != null)
			{
				all_buff_array.Add (prop);
				prop = null;
			}

			buff = LPCValueFactory.CreateArray ();
			buff_map = LPCValueFactory.CreateMapping ();
			buff.AsArray.Add (LPCValueFactory.Create(4693));
			buff.AsArray.Add (LPCValueFactory.Create(200));
			buff.AsArray.Add (LPCValueFactory.Create(22324));
			buff.AsArray.Add (LPCValueFactory.Create(1));
			buff.AsArray.Add (LPCValueFactory.Create(8));
			buff_map.AsMapping.Add ("level", LPCValueFactory.Create(45));
			buff_map.AsMapping.Add ("prop", buff);
			prop = buff_map;

			if (skill_level < 46 && prop != null)
			{
				all_buff_array.Add (prop);
				prop = null;
			}

		}

		// Reuses 2977 from the level-6 entry with a step of 40; skill_level 48 gives (48-45)*40 =
		// 120.
		if (Logic.LineageM.GetLineageMaxLevel(161) >= 50) {
			buff = LPCValueFactory.CreateArray ();
			buff_map = LPCValueFactory.CreateMapping ();
			buff.AsArray.Add (LPCValueFactory.Create(2977));
			if (skill_level > 45)
				buff.AsArray.Add(LPCValueFactory.Create((skill_level-45)*40));
			else
				buff.AsArray.Add(LPCValueFactory.Create("?"));
			buff_map.AsMapping.Add ("level", LPCValueFactory.Create(46));
			buff_map.AsMapping.Add ("prop", buff);
			all_buff_array.Add (buff_map);

			// A level-45 entry parked for skill levels 46 to 49 is placed after the level-46
			// entry.
			if (skill_level < 50 && prop != null)
			{
				all_buff_array.Add (prop);
				prop = null;
			}

			buff = LPCValueFactory.CreateArray ();
			buff_map = LPCValueFactory.CreateMapping ();
			buff.AsArray.Add (LPCValueFactory.Create(4693));
			buff.AsArray.Add (LPCValueFactory.Create(200));
			buff.AsArray.Add (LPCValueFactory.Create(22324));
			buff.AsArray.Add (LPCValueFactory.Create(1));
			buff.AsArray.Add (LPCValueFactory.Create(9));
			buff_map.AsMapping.Add ("level", LPCValueFactory.Create(50));
			buff_map.AsMapping.Add ("prop", buff);
			prop = buff_map;

			if (skill_level < 51 && prop != null)
			{
				all_buff_array.Add (prop);
				prop = null;
			}

		}

		if (Logic.LineageM.GetLineageMaxLevel(161) >= 55) {
			buff = LPCValueFactory.CreateArray ();
			buff_map = LPCValueFactory.CreateMapping ();
			buff.AsArray.Add (LPCValueFactory.Create(2997));
			if (skill_level > 50)
				buff.AsArray.Add(LPCValueFactory.Create((skill_level-50)*40));
			else
				buff.AsArray.Add(LPCValueFactory.Create("?"));
			buff_map.AsMapping.Add ("level", LPCValueFactory.Create(51));
			buff_map.AsMapping.Add ("prop", buff);
			all_buff_array.Add (buff_map);

			// A parked level-50 entry is placed only for skill levels 51 to 54.
			if (skill_level < 55 && prop != null)
			{
				all_buff_array.Add (prop);
				prop = null;
			}

			buff = LPCValueFactory.CreateArray ();
			buff_map = LPCValueFactory.CreateMapping ();
			buff.AsArray.Add (LPCValueFactory.Create(4693));
			buff.AsArray.Add (LPCValueFactory.Create(200));
			buff.AsArray.Add (LPCValueFactory.Create(22324));
			buff.AsArray.Add (LPCValueFactory.Create(1));
			buff.AsArray.Add (LPCValueFactory.Create(10));
			buff_map.AsMapping.Add ("level", LPCValueFactory.Create(55));
			buff_map.AsMapping.Add ("prop", buff);
			// With no later block to place a parked entry, the level-55 entry is appended
			// directly. With skill_level 60, the level-50 entry still held in prop is never added,
			// and this entry ends the list.
			all_buff_array.Add (buff_map);
		}

		// When every gate fails, the array holds the level-1 and level-6 entries, plus the
		// level-10 entry only if skill_level is at most 10.
		return all_buff;
	}

	// 弗兰肯狐增益
	private static object CALC_FRANKENSTEIN_PROP(int skill_level)
	{
		// Uses the same parking rule as CALC_FOX_PROP but has no lineage gate, so it builds up to
		// nine entries ending at level 25. prop holds the latest five-element entry until it is
		// appended or overwritten.
		LPCValue prop = null;
		var all_buff = LPCValueFactory.CreateArray ();
		var all_buff_array = all_buff.AsArray;

		var buff = LPCValueFactory.CreateArray ();
		var buff_map = LPCValueFactory.CreateMapping ();
		// skill_level 4 gives 4*80 = 320.
		buff.AsArray.Add (LPCValueFactory.Create(3));
		if (skill_level > 0)
			buff.AsArray.Add(LPCValueFactory.Create(skill_level*80));
		else
			buff.AsArray.Add(LPCValueFactory.Create("?"));
		buff_map.AsMapping.Add ("level", LPCValueFactory.Create(1));
		buff_map.AsMapping.Add ("prop", buff);
		all_buff_array.Add (buff_map);

		buff = LPCValueFactory.CreateArray ();
		buff_map = LPCValueFactory.CreateMapping ();
		// skill_level 9 gives (9-5)*40 = 160; at 5 or below the amount is "?".
		buff.AsArray.Add (LPCValueFactory.Create(2774));
		if (skill_level > 5)
			buff.AsArray.Add(LPCValueFactory.Create((skill_level-5)*40));
		else
			buff.AsArray.Add(LPCValueFactory.Create("?"));
		buff_map.AsMapping.Add ("level", LPCValueFactory.Create(6));
		buff_map.AsMapping.Add ("prop", buff);
		all_buff_array.Add (buff_map);

		buff = LPCValueFactory.CreateArray ();
		buff_map = LPCValueFactory.CreateMapping ();
		buff.AsArray.Add (LPCValueFactory.Create(4693));
		buff.AsArray.Add (LPCValueFactory.Create(200));
		// The five-element entries here carry 22130 in the third slot, and their fifth element
		// counts 1 to 4.
		buff.AsArray.Add (LPCValueFactory.Create(22130));
		buff.AsArray.Add (LPCValueFactory.Create(1));
		buff.AsArray.Add (LPCValueFactory.Create(1));
		buff_map.AsMapping.Add ("level", LPCValueFactory.Create(10));
		buff_map.AsMapping.Add ("prop", buff);
		prop = buff_map;

		// Appended now for skill_level 10 or below; otherwise parked until after the level-11
		// entry.
		if (skill_level < 11 && prop != null)
		{
			all_buff_array.Add (prop);
			prop = null;
		}

		buff = LPCValueFactory.CreateArray ();
		buff_map = LPCValueFactory.CreateMapping ();
		buff.AsArray.Add (LPCValueFactory.Create(520));
		// skill_level 12 gives (12-10)*30 = 60.
		if (skill_level > 10)
			buff.AsArray.Add(LPCValueFactory.Create((skill_level-10)*30));
		else
			buff.AsArray.Add(LPCValueFactory.Create("?"));
		buff_map.AsMapping.Add ("level", LPCValueFactory.Create(11));
		buff_map.AsMapping.Add ("prop", buff);
		all_buff_array.Add (buff_map);

		// Trace skill_level 13: the level-10 entry lands here, after level 11. At 15 or above it
		// is skipped and then overwritten by the next assignment to prop.
		if (skill_level < 15 && prop != null)
		{
			all_buff_array.Add (prop);
			prop = null;
		}

		buff = LPCValueFactory.CreateArray ();
		buff_map = LPCValueFactory.CreateMapping ();
		buff.AsArray.Add (LPCValueFactory.Create(4693));
		buff.AsArray.Add (LPCValueFactory.Create(200));
		buff.AsArray.Add (LPCValueFactory.Create(22130));
		buff.AsArray.Add (LPCValueFactory.Create(1));
		buff.AsArray.Add (LPCValueFactory.Create(2));
		buff_map.AsMapping.Add ("level", LPCValueFactory.Create(15));
		buff_map.AsMapping.Add ("prop", buff);
		prop = buff_map;

		// skill_level 15 appends the level-15 entry here; 16 to 19 place it after the level-16
		// entry.
		if (skill_level < 16 && prop != null)
		{
			all_buff_array.Add (prop);
			prop = null;
		}

		buff = LPCValueFactory.CreateArray ();
		buff_map = LPCValueFactory.CreateMapping ();
		buff.AsArray.Add (LPCValueFactory.Create(2865));
		if (skill_level > 15)
			buff.AsArray.Add(LPCValueFactory.Create((skill_level-15)*30));
		else
			buff.AsArray.Add(LPCValueFactory.Create("?"));
		buff_map.AsMapping.Add ("level", LPCValueFactory.Create(16));
		buff_map.AsMapping.Add ("prop", buff);
		all_buff_array.Add (buff_map);

		// Places a parked level-15 entry after level 16 while skill_level is below 20.
		if (skill_level < 20 && prop != null)
		{
			all_buff_array.Add (prop);
			prop = null;
		}

		buff = LPCValueFactory.CreateArray ();
		buff_map = LPCValueFactory.CreateMapping ();
		buff.AsArray.Add (LPCValueFactory.Create(4693));
		buff.AsArray.Add (LPCValueFactory.Create(200));
		buff.AsArray.Add (LPCValueFactory.Create(22130));
		buff.AsArray.Add (LPCValueFactory.Create(1));
		buff.AsArray.Add (LPCValueFactory.Create(3));
		buff_map.AsMapping.Add ("level", LPCValueFactory.Create(20));
		buff_map.AsMapping.Add ("prop", buff);
		prop = buff_map;

		// skill_level 20 appends it here; 21 to 24 place it after the level-21 entry.
		if (skill_level < 21 && prop != null)
		{
			all_buff_array.Add (prop);
			prop = null;
		}

		buff = LPCValueFactory.CreateArray ();
		buff_map = LPCValueFactory.CreateMapping ();
		// The step rises to 40 from level 21; skill_level 23 gives (23-20)*40 = 120.
		buff.AsArray.Add (LPCValueFactory.Create(2795));
		if (skill_level > 20)
			buff.AsArray.Add(LPCValueFactory.Create((skill_level-20)*40));
		else
			buff.AsArray.Add(LPCValueFactory.Create("?"));
		buff_map.AsMapping.Add ("level", LPCValueFactory.Create(21));
		buff_map.AsMapping.Add ("prop", buff);
		all_buff_array.Add (buff_map);

		// At skill_level 25 or more, the parked level-20 entry is never added.
		if (skill_level < 25 && prop != null)
		{
			all_buff_array.Add (prop);
			prop = null;
		}

		buff = LPCValueFactory.CreateArray ();
		buff_map = LPCValueFactory.CreateMapping ();
		buff.AsArray.Add (LPCValueFactory.Create(4693));
		buff.AsArray.Add (LPCValueFactory.Create(200));
		buff.AsArray.Add (LPCValueFactory.Create(22130));
		buff.AsArray.Add (LPCValueFactory.Create(1));
		buff.AsArray.Add (LPCValueFactory.Create(4));
		buff_map.AsMapping.Add ("level", LPCValueFactory.Create(25));
		buff_map.AsMapping.Add ("prop", buff);
		// The level-25 entry is appended unconditionally, so it is the last element for every
		// skill level.
		all_buff_array.Add (buff_map);

		return all_buff;
	}

	/// <summary>
	/// Takes no skill level and returns COST.PET_COMPOSE_COST as object.
	/// </summary>
	private static object CALC_GEM_COST_FOR_COMPOSE_PET()
	{
		return COST.PET_COMPOSE_COST;
	}
	
}
