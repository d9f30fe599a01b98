	/*
	 * Computes game formula values as boxed ints or LPC arrays and mappings: two skill tables of
	 * per-level stat entries, daily ladder rewards keyed by rank, a learn cap based on lineage, a
	 * max-HP curve, and the level-ranking reward packets. The two skill tables use the same
	 * scheme. A local tag holds each milestone entry, and the skill level decides whether that
	 * entry is listed in order, moved after the next stat entry, or dropped. The ranking packets
	 * read shared ActivityM state (end time, rank info, bonus array, own rank) and
	 * Communicate.ServerTime, so they reflect those values at call time. GetLevelRankRealBonus
	 * returns one of the same five packets that CALC_LEVEL_RANK_REWARD lists.
	 */
	using Logic.LPC;
	using UnityEngine;
	using System;

	public partial class ScriptM
	{
		// 计算幻神属性
		private static object CALC_KYLIN_PROP(int skill_level)
		{
			// Returns an LPC array of mappings, each giving a level and a prop array that starts
			// with a fixed number. The stat entries at levels 1, 6, 11, ... 36 hold a value that
			// grows with skill_level, or "?" while skill_level is below that level. The milestone
			// entries at 10, 15, ... 35 are fixed five-number arrays held in tag. A held entry is
			// listed in level order while skill_level is at most its level. Once skill_level
			// passes it, the entry comes right after the next stat entry. Once skill_level reaches
			// its level plus five, it is left out.
			LPCValue tag = null;
			LPCValue level_prop = LPCValueFactory.CreateArray();
			LPCArray levelList = level_prop.AsArray;
			
			LPCValue prop_data = LPCValueFactory.CreateArray();
			LPCValue prop_item = LPCValueFactory.CreateMapping();
			// For skill_level 4 the level 1 value is 4*50 = 200; zero or a negative skill_level
			// gives "?" instead.
			prop_data.AsArray.Add(LPCValueFactory.Create(3));
			if (skill_level>0)
			{
				prop_data.AsArray.Add(LPCValueFactory.Create(skill_level*50));
			}
			else
			{
				prop_data.AsArray.Add(LPCValueFactory.Create("?"));
			}
			// Every entry in both tables uses exactly the keys "level" and "prop".
			prop_item.AsMapping.Add("level", LPCValueFactory.Create(1));
			prop_item.AsMapping.Add("prop", prop_data);

			// The level 1 and level 6 entries never wait on a held entry, so they are always the
			// first two in the list.
			levelList.Add(prop_item);
			
			prop_data = LPCValueFactory.CreateArray();
			prop_item = LPCValueFactory.CreateMapping();
			// Later stat entries count only the levels above their threshold: skill_level 8 gives
			// (8-5)*20 = 60 here, and skill_level 5 gives "?".
			prop_data.AsArray.Add(LPCValueFactory.Create(2977));
			if (skill_level > 5)
			{
				prop_data.AsArray.Add(LPCValueFactory.Create((skill_level-5) * 20));
			}
			else
			{
				prop_data.AsArray.Add(LPCValueFactory.Create("?"));
			}
			prop_item.AsMapping.Add("level", LPCValueFactory.Create(6));
			prop_item.AsMapping.Add("prop", prop_data);
			levelList.Add(prop_item);
			
			prop_data = LPCValueFactory.CreateArray();
			prop_item = LPCValueFactory.CreateMapping();
			// Milestone entries share their first four numbers; the last one counts up from 1 at
			// level 10 to 7 at level 40.
			prop_data.AsArray.Add(LPCValueFactory.Create(4693));
			prop_data.AsArray.Add(LPCValueFactory.Create(200));
			prop_data.AsArray.Add(LPCValueFactory.Create(22206));
			prop_data.AsArray.Add(LPCValueFactory.Create(1));
			prop_data.AsArray.Add(LPCValueFactory.Create(1));
			prop_item.AsMapping.Add("level", LPCValueFactory.Create(10));
			prop_item.AsMapping.Add("prop", prop_data);
			// The milestone goes into tag, not the list, so that the checks below can place it in
			// order, after the level 11 entry, or not at all.
			tag = prop_item;

			// With skill_level at most 10, the level 10 entry goes in before level 11; clearing
			// tag stops the later check from adding it twice.
			if (skill_level < 11 && tag != null)
			{
				levelList.Add(tag);
				tag = null;
			}

			prop_data = LPCValueFactory.CreateArray();
			prop_item = LPCValueFactory.CreateMapping();
			prop_data.AsArray.Add(LPCValueFactory.Create(496));
			if (skill_level > 10)
			{
				prop_data.AsArray.Add(LPCValueFactory.Create((skill_level-10) * 50));
			}
			else
			{
				prop_data.AsArray.Add(LPCValueFactory.Create("?"));
			}
			prop_item.AsMapping.Add("level", LPCValueFactory.Create(11));
			prop_item.AsMapping.Add("prop", prop_data);
			levelList.Add(prop_item);
			// Second chance for the held entry: with skill_level 11 to 14 the level 10 entry lands
			// after level 11. At 15 or more tag stays set and is overwritten below, so the entry
			// is dropped.
			if (skill_level < 15 && tag != null)
			{
				levelList.Add(tag);
				tag = null;
			}
			
			prop_data = LPCValueFactory.CreateArray();
			prop_item = LPCValueFactory.CreateMapping();
			prop_data.AsArray.Add(LPCValueFactory.Create(4693));
			prop_data.AsArray.Add(LPCValueFactory.Create(200));
			prop_data.AsArray.Add(LPCValueFactory.Create(22206));
			prop_data.AsArray.Add(LPCValueFactory.Create(1));
			prop_data.AsArray.Add(LPCValueFactory.Create(2));
			prop_item.AsMapping.Add("level", LPCValueFactory.Create(15));
			prop_item.AsMapping.Add("prop", prop_data);
			// Assigning tag here discards any entry still held from the previous milestone, which
			// is how passed milestones drop out.
			tag = prop_item;
			if (skill_level < 16 && tag != null)
			{
				levelList.Add(tag);
				tag = null;
			}

			prop_data = LPCValueFactory.CreateArray();
			prop_item = LPCValueFactory.CreateMapping();
			prop_data.AsArray.Add(LPCValueFactory.Create(13));
			if (skill_level > 15)
			{
				prop_data.AsArray.Add(LPCValueFactory.Create((skill_level-15) * 30));
			}
			else
			{
				prop_data.AsArray.Add(LPCValueFactory.Create("?"));
			}
			prop_item.AsMapping.Add("level", LPCValueFactory.Create(16));
			prop_item.AsMapping.Add("prop", prop_data);
			levelList.Add(prop_item);
			if (skill_level < 20 && tag != null)
			{
				levelList.Add(tag);
				tag = null;
			}

			prop_data = LPCValueFactory.CreateArray();
			prop_item = LPCValueFactory.CreateMapping();
			prop_data.AsArray.Add(LPCValueFactory.Create(4693));
			prop_data.AsArray.Add(LPCValueFactory.Create(200));
			prop_data.AsArray.Add(LPCValueFactory.Create(22206));
			prop_data.AsArray.Add(LPCValueFactory.Create(1));
			prop_data.AsArray.Add(LPCValueFactory.Create(3));
			prop_item.AsMapping.Add("level", LPCValueFactory.Create(20));
			prop_item.AsMapping.Add("prop", prop_data);
			tag = prop_item;
			if (skill_level < 21 && tag != null)
			{
				levelList.Add(tag);
				tag = null;
			}

			prop_data = LPCValueFactory.CreateArray();
			prop_item = LPCValueFactory.CreateMapping();
			prop_data.AsArray.Add(LPCValueFactory.Create(2787));
			if (skill_level > 20)
			{
				prop_data.AsArray.Add(LPCValueFactory.Create((skill_level-20) * 50));
			}
			else
			{
				prop_data.AsArray.Add(LPCValueFactory.Create("?"));
			}
			prop_item.AsMapping.Add("level", LPCValueFactory.Create(21));
			prop_item.AsMapping.Add("prop", prop_data);
			levelList.Add(prop_item);
			if (skill_level < 25 && tag != null)
			{
				levelList.Add(tag);
				tag = null;
			}
			
			prop_data = LPCValueFactory.CreateArray();
			prop_item = LPCValueFactory.CreateMapping();
			prop_data.AsArray.Add(LPCValueFactory.Create(4693));
			prop_data.AsArray.Add(LPCValueFactory.Create(200));
			prop_data.AsArray.Add(LPCValueFactory.Create(22206));
			prop_data.AsArray.Add(LPCValueFactory.Create(1));
			prop_data.AsArray.Add(LPCValueFactory.Create(4));
			prop_item.AsMapping.Add("level", LPCValueFactory.Create(25));
			prop_item.AsMapping.Add("prop", prop_data);
			tag = prop_item;
			if (skill_level < 26 && tag != null)
			{
				levelList.Add(tag);
				tag = null;
			}
			
			prop_data = LPCValueFactory.CreateArray();
			prop_item = LPCValueFactory.CreateMapping();
			prop_data.AsArray.Add(LPCValueFactory.Create(10));
			if (skill_level > 25)
			{
				prop_data.AsArray.Add(LPCValueFactory.Create((skill_level-25) * 30));
			}
			else
			{
				prop_data.AsArray.Add(LPCValueFactory.Create("?"));
			}
			prop_item.AsMapping.Add("level", LPCValueFactory.Create(26));
			prop_item.AsMapping.Add("prop", prop_data);
			levelList.Add(prop_item);
			if (skill_level < 30 && tag != null)
			{
				levelList.Add(tag);
				tag = null;
			}

			prop_data = LPCValueFactory.CreateArray();
			prop_item = LPCValueFactory.CreateMapping();
			prop_data.AsArray.Add(LPCValueFactory.Create(4693));
			prop_data.AsArray.Add(LPCValueFactory.Create(200));
			prop_data.AsArray.Add(LPCValueFactory.Create(22206));
			prop_data.AsArray.Add(LPCValueFactory.Create(1));
			prop_data.AsArray.Add(LPCValueFactory.Create(5));
			prop_item.AsMapping.Add("level", LPCValueFactory.Create(30));
			prop_item.AsMapping.Add("prop", prop_data);
			tag = prop_item;
			if (skill_level < 31 && tag != null)
			{
				levelList.Add(tag);
				tag = null;
			}

			prop_data = LPCValueFactory.CreateArray();
			prop_item = LPCValueFactory.CreateMapping();
			prop_data.AsArray.Add(LPCValueFactory.Create(2768));
			if (skill_level > 30)
			{
				// Slope 45 per level: skill_level 33 gives (33-30)*45 = 135.
				prop_data.AsArray.Add(LPCValueFactory.Create((skill_level - 30) * 45));
			}
			else
			{
				prop_data.AsArray.Add(LPCValueFactory.Create("?"));
			}
			prop_item.AsMapping.Add("level", LPCValueFactory.Create(31));
			prop_item.AsMapping.Add("prop", prop_data);
			levelList.Add(prop_item);
			if (skill_level < 35 && tag != null)
			{
				levelList.Add(tag);
				tag = null;
			}

			prop_data = LPCValueFactory.CreateArray();
			prop_item = LPCValueFactory.CreateMapping();
			prop_data.AsArray.Add(LPCValueFactory.Create(4693));
			prop_data.AsArray.Add(LPCValueFactory.Create(200));
			prop_data.AsArray.Add(LPCValueFactory.Create(22206));
			prop_data.AsArray.Add(LPCValueFactory.Create(1));
			prop_data.AsArray.Add(LPCValueFactory.Create(6));
			prop_item.AsMapping.Add("level", LPCValueFactory.Create(35));
			prop_item.AsMapping.Add("prop", prop_data);
			tag = prop_item;
			if (skill_level < 36 && tag != null)
			{
				levelList.Add(tag);
				tag = null;
			}

			prop_data = LPCValueFactory.CreateArray();
			prop_item = LPCValueFactory.CreateMapping();
			prop_data.AsArray.Add(LPCValueFactory.Create(497));
			if (skill_level > 35)
			{
				prop_data.AsArray.Add(LPCValueFactory.Create((skill_level - 35) * 20));
			}
			else
			{
				prop_data.AsArray.Add(LPCValueFactory.Create("?"));
			}
			prop_item.AsMapping.Add("level", LPCValueFactory.Create(36));
			prop_item.AsMapping.Add("prop", prop_data);
			levelList.Add(prop_item);
			if (skill_level < 40 && tag != null)
			{
				levelList.Add(tag);
				tag = null;
			}
			
			prop_data = LPCValueFactory.CreateArray();
			prop_item = LPCValueFactory.CreateMapping();
			prop_data.AsArray.Add(LPCValueFactory.Create(4693));
			prop_data.AsArray.Add(LPCValueFactory.Create(200));
			prop_data.AsArray.Add(LPCValueFactory.Create(22206));
			prop_data.AsArray.Add(LPCValueFactory.Create(1));
			prop_data.AsArray.Add(LPCValueFactory.Create(7));
			prop_item.AsMapping.Add("level", LPCValueFactory.Create(40));
			prop_item.AsMapping.Add("prop", prop_data);
			// The level 40 entry is added directly rather than through tag, so it is always last.
			// A level 35 entry still held when skill_level is 40 or more is never added.
			levelList.Add(prop_item);

			// Worked order for skill_level 12: levels 1, 6, 11, 10, 15, 16, 20, 21, 25, 26, 30,
			// 31, 35, 36, 40. Level 11 holds (12-10)*50 = 100, and the stat entries from 16 up
			// hold "?".
			return level_prop;
		}

		/// <summary>
		/// Maps a ladder rank to a daily gem amount: explicit values from 250 at rank 1 to 100 at
		/// rank 9, then flat bands from 90 (ranks 10–40) to 20 (ranks 401–600). Any rank not
		/// matched, including 0, negatives and ranks above 600, falls through to 10.
		/// </summary>
		private static object CALC_LADDER_DAILY_GEM_BOUNS( int rank )
		{
			if ( rank == 1 ) { return 250; } // 钻石
			if ( rank == 2 ) { return 200; } // 钻石
			if ( rank == 3 ) { return 150; } // 钻石
			if ( rank == 4 ) { return 140; } // 钻石
			if ( rank == 5 ) { return 130; } // 钻石
			if ( rank == 6 ) { return 120; } // 钻石
			if ( rank == 7 ) { return 110; } // 钻石
			if ( rank == 8 ) { return 110; } // 钻石
			if ( rank == 9 ) { return 100; } // 钻石
			if ( rank >= 10 && rank <= 40 ) { return 90; } // 钻石
			if ( rank >= 41 && rank <= 70 ) { return 80; } // 钻石
			if ( rank >= 71 && rank <= 110 ) { return 70; } // 钻石
			if ( rank >= 111 && rank <= 200 ) { return 60; } // 钻石
			if ( rank >= 201 && rank <= 300 ) { return 50; } // 钻石
			if ( rank >= 301 && rank <= 400 ) { return 40; } // 钻石
			if ( rank >= 401 && rank <= 600 ) { return 20; } // 钻石
			
			return 10;	// 钻石
		}
		
		/// <summary>
		/// Rank 1 gets 300000. Ranks 2–4 lose 20000 per rank (rank 3: 240000 - 60000 = 180000), and
		/// ranks 5–10 lose 10000 per rank (rank 5: 150000, rank 10: 100000). Flat bands follow from
		/// 80000 down to 30000. Ranks outside 1–1000, including 0 and negatives, get 20000.
		/// </summary>
		private static object CALC_LADDER_DAILY_MONEY_BOUNS( int rank )
		{
			if ( rank == 1 ) { return 300000; }
			if ( rank <= 4 && rank >= 2 ) { return 240000 - rank * 20000; }
			if ( rank <= 10 && rank >= 5 ) { return 200000 - rank * 10000; }
			if ( rank <= 50 && rank >= 11 ) { return 80000; }
			if ( rank <= 100 && rank >= 51 ) { return 70000; }
			if ( rank <= 200 && rank >= 101 ) { return 60000; }
			if ( rank <= 300 && rank >= 201 ) { return 50000; }
			if ( rank <= 500 && rank >= 301 ) { return 40000; }
			if ( rank <= 1000 && rank >= 501 ) { return 30000; }
				
			return 20000;
		}
		
		/// <summary>
		/// Uses the same band edges as the money table. Rank 1 gets 2000, ranks 2–4 give 1200 -
		/// 100*rank (1000 to 800), ranks 5–10 give 1000 - 50*rank (750 to 500), then bands step
		/// from 450 down to 200. Ranks outside 1–1000 get 100.
		/// </summary>
		private static object CALC_LADDER_DAILY_REP_BOUNS( int rank )
		{
			if ( rank == 1 ) { return 2000; }
			if ( rank <= 4 && rank >= 2 ) { return 1200 - rank * 100; }
			if ( rank <= 10 && rank >= 5 ) { return 1000 - rank * 50; }
			if ( rank <= 50 && rank >= 11 ) { return 450; }
			if ( rank <= 100 && rank >= 51 ) { return 400; }
			if ( rank <= 200 && rank >= 101 ) { return 350; }
			if ( rank <= 300 && rank >= 201 ) { return 300; }
			if ( rank <= 500 && rank >= 301 ) { return 250; }
			if ( rank <= 1000 && rank >= 501 ) { return 200; }

			return 100;
		}
		
		/// <summary>
		/// The required learning level equals the skill level unchanged, returned as a boxed int.
		/// </summary>
		private static object CALC_LEARN_LEVEL_BY_SKILL(int skill_level)
		{
			int req = skill_level;
			return req;
		}	

		/// <summary>
		/// The cap follows the number of keys in the character's lineage mapping, found by its rid.
		/// A value that is not a mapping, or an empty one, gives 0; one key gives 3, two give 5,
		/// and three or more give 7.
		/// </summary>
		private static object CALC_LEARN_LINEAGE_MAX_TIMES( Logic.Property pro )
		{
			LPCValue val = LineageM.GetLineage( pro.GetRid() );
			if( !val.IsMapping || val.AsMapping.Count == 0 )
			{
				return 0;
			}

			if( val.AsMapping.Count == 1 )
			{
				return 3;
			}
			else if( val.AsMapping.Count == 2 )
			{
				return 5;
			}
			else if( val.AsMapping.Count >= 3 )
			{
				return 7;
			}	
			return 7;
		}
		
		// 计算法师属性
		private static object CALC_LEGENDARY_MAGE_PROP( int skill_level )
		{
			// Uses the same layout and held-entry rules as CALC_KYLIN_PROP, with its own numbers.
			// Stat entries sit at levels 1, 6, 11, 16, 21, 26 and 31, and held milestones run from
			// 10 to 30. A level 35 entry is always appended last. The level 1 and level 31 entries
			// share the leading number 26, and the milestones use 22088 where the other table uses
			// 22206.
			LPCValue tag = null;
			LPCValue level_prop = LPCValueFactory.CreateArray();
			LPCArray levelList = level_prop.AsArray;

			LPCValue prop_data = LPCValueFactory.CreateArray();
			LPCValue prop_item = LPCValueFactory.CreateMapping();
			prop_data.AsArray.Add(LPCValueFactory.Create(26));
			if (skill_level>0)
			{
				prop_data.AsArray.Add(LPCValueFactory.Create(skill_level * 40));
			}
			else
			{
				prop_data.AsArray.Add(LPCValueFactory.Create("?"));
			}
			prop_item.AsMapping.Add("level", LPCValueFactory.Create(1));
			prop_item.AsMapping.Add("prop", prop_data);
			
			levelList.Add(prop_item);
			
			prop_data = LPCValueFactory.CreateArray();
			prop_item = LPCValueFactory.CreateMapping();
			prop_data.AsArray.Add(LPCValueFactory.Create(2774));
			if (skill_level > 5)
			{
				prop_data.AsArray.Add(LPCValueFactory.Create((skill_level-5) * 50));
			}
			else
			{
				prop_data.AsArray.Add(LPCValueFactory.Create("?"));
			}
			prop_item.AsMapping.Add("level", LPCValueFactory.Create(6));
			prop_item.AsMapping.Add("prop", prop_data);
			levelList.Add(prop_item);
			
			prop_data = LPCValueFactory.CreateArray();
			prop_item = LPCValueFactory.CreateMapping();
			prop_data.AsArray.Add(LPCValueFactory.Create(4693));
			prop_data.AsArray.Add(LPCValueFactory.Create(200));
			prop_data.AsArray.Add(LPCValueFactory.Create(22088));
			prop_data.AsArray.Add(LPCValueFactory.Create(1));
			prop_data.AsArray.Add(LPCValueFactory.Create(1));
			prop_item.AsMapping.Add("level", LPCValueFactory.Create(10));
			prop_item.AsMapping.Add("prop", prop_data);
			tag = prop_item;

			if (skill_level < 11 && tag != null)
			{
				levelList.Add(tag);
				tag = null;
			}

			prop_data = LPCValueFactory.CreateArray();
			prop_item = LPCValueFactory.CreateMapping();
			prop_data.AsArray.Add(LPCValueFactory.Create(2866));
			if (skill_level > 10)
			{
				prop_data.AsArray.Add(LPCValueFactory.Create((skill_level-10) * 30));
			}
			else
			{
				prop_data.AsArray.Add(LPCValueFactory.Create("?"));
			}
			prop_item.AsMapping.Add("level", LPCValueFactory.Create(11));
			prop_item.AsMapping.Add("prop", prop_data);
			levelList.Add(prop_item);
			if (skill_level < 15 && tag != null)
			{
				levelList.Add(tag);
				tag = null;
			}
			
			prop_data = LPCValueFactory.CreateArray();
			prop_item = LPCValueFactory.CreateMapping();
			prop_data.AsArray.Add(LPCValueFactory.Create(4693));
			prop_data.AsArray.Add(LPCValueFactory.Create(200));
			prop_data.AsArray.Add(LPCValueFactory.Create(22088));
			prop_data.AsArray.Add(LPCValueFactory.Create(1));
			prop_data.AsArray.Add(LPCValueFactory.Create(2));
			prop_item.AsMapping.Add("level", LPCValueFactory.Create(15));
			prop_item.AsMapping.Add("prop", prop_data);
			tag = prop_item;
			if (skill_level < 16 && tag != null)
			{
				levelList.Add(tag);
				tag = null;
			}

			prop_data = LPCValueFactory.CreateArray();
			prop_item = LPCValueFactory.CreateMapping();
			prop_data.AsArray.Add(LPCValueFactory.Create(2995));
			if (skill_level > 15)
			{
				prop_data.AsArray.Add(LPCValueFactory.Create((skill_level-15) * 50));
			}
			else
			{
				prop_data.AsArray.Add(LPCValueFactory.Create("?"));
			}
			prop_item.AsMapping.Add("level", LPCValueFactory.Create(16));
			prop_item.AsMapping.Add("prop", prop_data);
			levelList.Add(prop_item);
			if (skill_level < 20 && tag != null)
			{
				levelList.Add(tag);
				tag = null;
			}

			prop_data = LPCValueFactory.CreateArray();
			prop_item = LPCValueFactory.CreateMapping();
			prop_data.AsArray.Add(LPCValueFactory.Create(4693));
			prop_data.AsArray.Add(LPCValueFactory.Create(200));
			prop_data.AsArray.Add(LPCValueFactory.Create(22088));
			prop_data.AsArray.Add(LPCValueFactory.Create(1));
			prop_data.AsArray.Add(LPCValueFactory.Create(3));
			prop_item.AsMapping.Add("level", LPCValueFactory.Create(20));
			prop_item.AsMapping.Add("prop", prop_data);
			tag = prop_item;

			if (skill_level < 21 && tag != null)
			{
				levelList.Add(tag);
				tag = null;
			}

			prop_data = LPCValueFactory.CreateArray();
			prop_item = LPCValueFactory.CreateMapping();
			prop_data.AsArray.Add(LPCValueFactory.Create(4));
			if (skill_level > 20)
			{
				// This table's steepest slope: skill_level 23 gives (23-20)*80 = 240.
				prop_data.AsArray.Add(LPCValueFactory.Create((skill_level-20) * 80));
			}
			else
			{
				prop_data.AsArray.Add(LPCValueFactory.Create("?"));
			}
			prop_item.AsMapping.Add("level", LPCValueFactory.Create(21));
			prop_item.AsMapping.Add("prop", prop_data);
			levelList.Add(prop_item);
			if (skill_level < 25 && tag != null)
			{
				levelList.Add(tag);
				tag = null;
			}

			prop_data = LPCValueFactory.CreateArray();
			prop_item = LPCValueFactory.CreateMapping();
			prop_data.AsArray.Add(LPCValueFactory.Create(4693));
			prop_data.AsArray.Add(LPCValueFactory.Create(200));
			prop_data.AsArray.Add(LPCValueFactory.Create(22088));
			prop_data.AsArray.Add(LPCValueFactory.Create(1));
			prop_data.AsArray.Add(LPCValueFactory.Create(4));
			prop_item.AsMapping.Add("level", LPCValueFactory.Create(25));
			prop_item.AsMapping.Add("prop", prop_data);
			tag = prop_item;

			if (skill_level < 26 && tag != null)
			{
				levelList.Add(tag);
				tag = null;
			}

			prop_data = LPCValueFactory.CreateArray();
			prop_item = LPCValueFactory.CreateMapping();
			prop_data.AsArray.Add(LPCValueFactory.Create(2788));
			if (skill_level > 25)
			{
				prop_data.AsArray.Add(LPCValueFactory.Create((skill_level-25) * 20));
			}
			else
			{
				prop_data.AsArray.Add(LPCValueFactory.Create("?"));
			}
			prop_item.AsMapping.Add("level", LPCValueFactory.Create(26));
			prop_item.AsMapping.Add("prop", prop_data);
			levelList.Add(prop_item);
			if (skill_level < 30 && tag != null)
			{
				levelList.Add(tag);
				tag = null;
			}

			prop_data = LPCValueFactory.CreateArray();
			prop_item = LPCValueFactory.CreateMapping();
			prop_data.AsArray.Add(LPCValueFactory.Create(4693));
			prop_data.AsArray.Add(LPCValueFactory.Create(200));
			prop_data.AsArray.Add(LPCValueFactory.Create(22088));
			prop_data.AsArray.Add(LPCValueFactory.Create(1));
			prop_data.AsArray.Add(LPCValueFactory.Create(5));
			prop_item.AsMapping.Add("level", LPCValueFactory.Create(30));
			prop_item.AsMapping.Add("prop", prop_data);
			tag = prop_item;
	
			if (skill_level < 31 && tag != null)
			{
				levelList.Add(tag);
				tag = null;
			}
						
			prop_data = LPCValueFactory.CreateArray();
			prop_item = LPCValueFactory.CreateMapping();
			prop_data.AsArray.Add(LPCValueFactory.Create(26));
			if (skill_level > 30)
			{
				prop_data.AsArray.Add(LPCValueFactory.Create((skill_level-30) * 40));
			}
			else
			{
				prop_data.AsArray.Add(LPCValueFactory.Create("?"));
			}
			prop_item.AsMapping.Add("level", LPCValueFactory.Create(31));
			prop_item.AsMapping.Add("prop", prop_data);
			levelList.Add(prop_item);
			// With skill_level 35 or more the level 30 entry is still in tag here and is never
			// added, because the level 35 entry below bypasses tag.
			if (skill_level < 35 && tag != null)
			{
				levelList.Add(tag);
				tag = null;
			}
			
			prop_data = LPCValueFactory.CreateArray();
			prop_item = LPCValueFactory.CreateMapping();
			prop_data.AsArray.Add(LPCValueFactory.Create(4693));
			prop_data.AsArray.Add(LPCValueFactory.Create(200));
			prop_data.AsArray.Add(LPCValueFactory.Create(22088));
			prop_data.AsArray.Add(LPCValueFactory.Create(1));
			prop_data.AsArray.Add(LPCValueFactory.Create(6));
			prop_item.AsMapping.Add("level", LPCValueFactory.Create(35));
			prop_item.AsMapping.Add("prop", prop_data);
			levelList.Add(prop_item);

			// For skill_level 0 every entry appears in ascending order, 1 through 35, and every
			// stat value is "?".
			return level_prop;
		}		

		/// <summary>
		/// Starts at 1000 for level 1 and multiplies by 1.4774 every ten levels. Level 11 gives
		/// 1477, and level 21 gives 1000 * 2.1827 = 2182 after the int cast truncates.
		/// </summary>
		private static object CALC_LEVEL_MAX_HP(int level)
		{
			int req = (int)(1000 * Math.Pow(1.4774, 0.1 * (level-1)));
			return req;
		}

		// 计算等级排行奖励信息
		private static object CALC_LEVEL_RANK_REWARD()
		{
			// Lists five description packets in tier order: rank 1, then ranks 2–10, 11–20, 21–50
			// and 51–100.
			LPCValue data = LPCValueFactory.CreateArray();
			// This comparison only sets the showRank flag. Inside the builders that flag chooses
			// between two equal icon values, so both branches produce the same packets.
			if (ActivityM.levelRankEndTime > Communicate.ServerTime)
			{
				data.AsArray.Add(GetLevelRankPacket1(true));
				data.AsArray.Add(GetLevelRankPacket2(true));
				data.AsArray.Add(GetLevelRankPacket3(true));
				data.AsArray.Add(GetLevelRankPacket4(true));
				data.AsArray.Add(GetLevelRankPacket5(true));
			}
			else
			{
				data.AsArray.Add(GetLevelRankPacket1(false));
				data.AsArray.Add(GetLevelRankPacket2(false));
				data.AsArray.Add(GetLevelRankPacket3(false));
				data.AsArray.Add(GetLevelRankPacket4(false));
				data.AsArray.Add(GetLevelRankPacket5(false));
			}

			return data;
		}
		
		/// <summary>
		/// Builds the rank 1 tier, headed "V". When levelRankInfo has entries, it shows the top
		/// entry's name and level, using L.CALC_LEVEL_RANK_REWARD_8 in place of the name if it
		/// matches the local user's. Without rank info it uses L.CALC_LEVEL_RANK_REWARD_9 only when
		/// the player's own rank is below 1; otherwise the slot stays empty.
		/// </summary>
		private static LPCValue GetLevelRankPacket1(bool showRank = true)
		{
			LPCValue packet = LPCValueFactory.CreateMapping();
			// Both choices are 40720, so the icon is the same whatever showRank is.
			packet.AsMapping.Add("icon", LPCValueFactory.Create(showRank ? 40720 : 40720));
			
			string d = string.Format(L.CALC_LEVEL_RANK_REWARD_1 ,"V") + "\n";
			string n = string.Empty;
			if (ActivityM.levelRankInfo != null && ActivityM.levelRankInfo.IsArray && ActivityM.levelRankInfo.AsArray.Count > 0)
			{
				// The match is an exact string comparison with ME.user.GetName(), and the entry's
				// "level" field is read as an int for the format below.
				string name = ActivityM.levelRankInfo.AsArray[0].AsMapping["user_name"].AsString;
				
				if (name == ME.user.GetName())
				{
					name = L.CALC_LEVEL_RANK_REWARD_8;
				}
				n = string.Format(L.CALC_LEVEL_RANK_REWARD_6, name, ActivityM.levelRankInfo.AsArray[0].AsMapping["level"].AsInt);
			}
			else if (ActivityM.GetLevelRank() < 1)
			{
				n = L.CALC_LEVEL_RANK_REWARD_9;
			}
			d += string.Format(L.CALC_LEVEL_RANK_REWARD_2, 1, n) + "\n";
			d += L.CALC_LEVEL_RANK_REWARD_3 + "\n";
			// Reads bonus index 0. The five builders read indices 0 to 4 in tier order, so
			// levelRankBonus is expected to hold at least five entries in that order.
			d += ActivityM.GetBonusDescByLPCValue(ActivityM.levelRankBonus.AsArray[0]);
			packet.AsMapping.Add("desc", LPCValueFactory.Create(d));
			return packet;
		}
		
		/// <summary>
		/// Builds the ranks 2–10 tier, headed "IV". Unlike the rank 1 tier, it shows the player's
		/// own rank via L.CALC_LEVLE_RANK_REWARD_7 when that rank is positive, and
		/// L.CALC_LEVEL_RANK_REWARD_9 otherwise.
		/// </summary>
		private static LPCValue GetLevelRankPacket2(bool showRank = true)
		{
			LPCValue packet = LPCValueFactory.CreateMapping();
			packet.AsMapping.Add("icon", LPCValueFactory.Create(showRank ? 40720 : 40720));
			
			string d = string.Format(L.CALC_LEVEL_RANK_REWARD_1 ,"IV") + "\n";
			string n = string.Empty;
			if (ActivityM.GetLevelRank() > 0)
			{
				n = string.Format( L.CALC_LEVLE_RANK_REWARD_7, ActivityM.GetLevelRank() );
			}
			else
			{
				n = L.CALC_LEVEL_RANK_REWARD_9;
			}
			
			// The rank range goes in as a string where the rank 1 tier passes the int 1; both fill
			// the same format slot.
			d += string.Format(L.CALC_LEVEL_RANK_REWARD_2, "2-10", n) + "\n";
			d += L.CALC_LEVEL_RANK_REWARD_3 + "\n";
			d += ActivityM.GetBonusDescByLPCValue(ActivityM.levelRankBonus.AsArray[1]);
			packet.AsMapping.Add("desc", LPCValueFactory.Create(d));
			return packet;
		}
		
		/// <summary>
		/// Builds the ranks 11–20 tier, headed "III", the same way as the 2–10 tier but reading
		/// bonus index 2.
		/// </summary>
		private static LPCValue GetLevelRankPacket3(bool showRank = true)
		{
			LPCValue packet = LPCValueFactory.CreateMapping();
			packet.AsMapping.Add("icon", LPCValueFactory.Create(showRank ? 40720 : 40720));
			
			string d = string.Format(L.CALC_LEVEL_RANK_REWARD_1 ,"III") + "\n";
			string n = string.Empty;
			if (ActivityM.GetLevelRank() > 0)
			{
				n = string.Format( L.CALC_LEVLE_RANK_REWARD_7, ActivityM.GetLevelRank() );
			}
			else
			{
				n = L.CALC_LEVEL_RANK_REWARD_9;
			}
			
			d += string.Format(L.CALC_LEVEL_RANK_REWARD_2, "11-20", n) + "\n";
			d += L.CALC_LEVEL_RANK_REWARD_3 + "\n";
			d += ActivityM.GetBonusDescByLPCValue(ActivityM.levelRankBonus.AsArray[2]);
			packet.AsMapping.Add("desc", LPCValueFactory.Create(d));
			return packet;
		}
		
		/// <summary>
		/// Builds the ranks 21–50 tier, headed "II", reading bonus index 3.
		/// </summary>
		private static LPCValue GetLevelRankPacket4(bool showRank = true)
		{
			LPCValue packet = LPCValueFactory.CreateMapping();
			packet.AsMapping.Add("icon", LPCValueFactory.Create(showRank ? 40720 : 40720));
			
			string d = string.Format(L.CALC_LEVEL_RANK_REWARD_1 ,"II") + "\n";
			string n = string.Empty;
			if (ActivityM.GetLevelRank() > 0)
			{
				n = string.Format( L.CALC_LEVLE_RANK_REWARD_7, ActivityM.GetLevelRank() );
			}
			else
			{
				n = L.CALC_LEVEL_RANK_REWARD_9;
			}
			
			d += string.Format(L.CALC_LEVEL_RANK_REWARD_2, "21-50", n) + "\n";
			d += L.CALC_LEVEL_RANK_REWARD_3 + "\n";
			d += ActivityM.GetBonusDescByLPCValue(ActivityM.levelRankBonus.AsArray[3]);
			packet.AsMapping.Add("desc", LPCValueFactory.Create(d));
			return packet;
		}
		
		private static LPCValue GetLevelRankPacket5(bool showRank = true)
		{
			LPCValue packet = LPCValueFactory.CreateMapping();
			packet.AsMapping.Add("icon", LPCValueFactory.Create(showRank ? 40720 : 40720));
			
			string d = string.Format(L.CALC_LEVEL_RANK_REWARD_1 ,"I") + "\n";
			string n = string.Empty;
			if (ActivityM.GetLevelRank() > 0)
			{
				n = string.Format( L.CALC_LEVLE_RANK_REWARD_7, ActivityM.GetLevelRank() );
			}
			else
			{
				n = L.CALC_LEVEL_RANK_REWARD_9;
			}
			
			d += string.Format(L.CALC_LEVEL_RANK_REWARD_2, "51-100", n) + "\n";
			d += L.CALC_LEVEL_RANK_REWARD_3 + "\n";
			d += ActivityM.GetBonusDescByLPCValue(ActivityM.levelRankBonus.AsArray[4]);
			packet.AsMapping.Add("desc", LPCValueFactory.Create(d));
			return packet;
		}
		
		// 计算等级排行奖励
		private static LPCValue GetLevelRankRealBonus()
		{
			// Ids 1 to 5 select packets 1 to 5, and so bonus indices 0 to 4, each built with
			// showRank false. Any other id, such as 0 or 6, returns null, so callers get no packet
			// in that case.
			int id = ActivityM.GetLevelRankBonusID();

			switch (id)
			{
			case 1:
				return GetLevelRankPacket1(false);
			case 2:
				return GetLevelRankPacket2(false);
			case 3:
				return GetLevelRankPacket3(false);
			case 4:
				return GetLevelRankPacket4(false);
			case 5:
				return GetLevelRankPacket5(false);
			}

			return null;
		}
	}
