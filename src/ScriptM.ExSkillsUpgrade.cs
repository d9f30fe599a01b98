/*
 * Turns a skill level into arrays of attribute entries, and looks up upgrade amounts in fixed
 * tables, as static members of ScriptM. Each of the three ARMOR builders walks a series of tiers.
 * For every tier it adds a mapping with the tier's current cumulative value under a fixed marker
 * level, then works out the level at which that tier next rises and by how much. Of the candidates
 * from the earlier tiers only the nearest is kept, while the last two tiers always list their next
 * entry; these next entries follow the current ones in ascending level order. The remaining
 * methods sum per-level costs through SkillM.GetSkillExCost or index small int arrays by level,
 * and every call builds only its own locals.
 */
using System.Collections.Generic;
using Logic.LPC;
using SimpleJson;
using Random = UnityEngine.Random;
using System;
using Logic;

public partial class ScriptM
{
        /// <summary>
        /// Builds the YMHP cond array from eight tiers. Tiers one and two step every 5 levels,
        /// starting at 1 and 2. Tiers three to six step every 10, starting at 3, 4, 8 and 9. The
        /// two prop-639 tiers step every 10 from 5 and from 10. The marker "level" of each current
        /// entry is the skill level at which that tier first becomes nonzero. The third prop
        /// element is 20156 or 20901, depending on the tier. Every index stays inside its array for
        /// skill_level 0 through 30; at 31 the step lookup for tier one reads index 8 and throws
        /// IndexOutOfRangeException.
        /// </summary>
        static private object EX_SKILLS_PROP_YMHP_ARMOR(int skill_level)
        {
            // Running minimum over the next-level candidates of tiers one to six. A candidate is
            // kept only if it is below the current minimum, so after the last tier this holds the
            // nearest one, or int.MaxValue if none qualified.
            int min_level = int.MaxValue;
            // Levels whose next entries will be emitted. The two prop-639 candidates are added
            // directly when in range, and min_level joins at the end.
            List<int> tmp_level = new List<int>();
            // Candidate next entries keyed by the level they unlock. The keys fall in distinct
            // residues mod 10 (1 or 6, 2 or 7, 3, 4, 8, 9, 5, 0), so Add never meets a duplicate
            // key; entries beaten later by a smaller candidate stay here but are never read.
            Dictionary<int , LPCValue> dict = new Dictionary<int , LPCValue>();
            // Result: current-value entries first, in tier order (markers 1, 2, 3, 4, 8, 9, 5,
            // 10), then the next entries.
            LPCValue cond = LPCValueFactory.CreateArray();
            // Adding 4 makes c/5 step up at skill levels 1, 6, 11 … 26: skill_level 0 gives index
            // 0 (value 0, no entry), 1 gives index 1 (10), and 6 gives index 2 (20).
            int c = skill_level + 4;
            int[] v1 = new int[] { 0, 10, 20, 40, 60, 80, 100, 0 };
            int v = v1[c/5];
            
            // A value of 0 means the tier has not started, so no current entry is emitted.
            if(v > 0)
            {
                LPCValue prop = LPCValueFactory.CreateArray();
                prop.AsArray.Add(LPCValueFactory.Create(4699));
                prop.AsArray.Add(LPCValueFactory.Create(v));
                prop.AsArray.Add(LPCValueFactory.Create(20156));
                LPCValue pro = LPCValueFactory.CreateMapping();
                pro.AsMapping.Add("prop",prop);
                pro.AsMapping.Add("level", LPCValueFactory.Create(1));
                cond.AsArray.Add(pro);
            }
            
            // Level at which this tier next steps up: skill_level 0 gives 1, 1 gives 6, and 26
            // gives 31, which the <= 26 test then drops.
            int l = 1 +( c / 5) * 5;
            // Each entry is the rise from the previous total in v1 (10, 10, 20, 20, 20, 20), so vv
            // is what the next step adds, not the new total.
            int[] v2 = new int[] { 0, 10, 10, 20, 20, 20, 20, 0 };
            // (l + 4)/5 recovers the tier index of l; for example, l = 6 gives index 2 and vv =
            // 10.
            int vv = v2[(l + 4)/5];
            // min_level is still int.MaxValue here, so this candidate always qualifies while l is
            // within the cap of 26.
            if (l <= 26 && l < min_level && vv > 0)
            {
                min_level = l;
                LPCValue prop = LPCValueFactory.CreateArray();
                prop.AsArray.Add(LPCValueFactory.Create(4699));
                prop.AsArray.Add(LPCValueFactory.Create(vv));
                prop.AsArray.Add(LPCValueFactory.Create(20156));
                LPCValue pro = LPCValueFactory.CreateMapping();
                pro.AsMapping.Add("prop", prop);
                pro.AsMapping.Add("level", LPCValueFactory.Create(l));
                dict.Add(l, pro);
            }
             // Same pattern as tier one, shifted by one level: steps at 2, 7 … 27, with marker
             // level 2.
             int c2 = skill_level + 3;
            int[] v3 = new int[] { 0, 10, 20, 40, 60, 80, 100, 0 };
            int v4 = v3[c2 / 5];
            
            if(v4 > 0)
            {
                LPCValue prop = LPCValueFactory.CreateArray();
                prop.AsArray.Add(LPCValueFactory.Create(4699));
                prop.AsArray.Add(LPCValueFactory.Create(v4));
                prop.AsArray.Add(LPCValueFactory.Create(20901));
                LPCValue pro = LPCValueFactory.CreateMapping();
                pro.AsMapping.Add("prop",prop);
                pro.AsMapping.Add("level", LPCValueFactory.Create(2));
                cond.AsArray.Add(pro);
            }
            
            int l2 = 2 + (c2 / 5) * 5;
            int[] v5 = new int[] { 0, 10, 10, 20, 20, 20, 20, 0 };
            int vv2 = v5[(l2 + 3)/5];
            // Replaces tier one's candidate only if strictly lower. For example, skill_level 1
            // gives l = 6 and l2 = 2, so min_level becomes 2.
            if (l2 <= 27 && l2 < min_level && vv2 > 0)
            {
                min_level = l2;
                LPCValue prop = LPCValueFactory.CreateArray();
                prop.AsArray.Add(LPCValueFactory.Create(4699));
                prop.AsArray.Add(LPCValueFactory.Create(vv2));
                prop.AsArray.Add(LPCValueFactory.Create(20901));
                LPCValue pro = LPCValueFactory.CreateMapping();
                pro.AsMapping.Add("prop", prop);
                pro.AsMapping.Add("level", LPCValueFactory.Create(l2));
                dict.Add(l2, pro);
            }
            
            // Ten-level tier: adding 7 makes c3/10 step at 3, 13 and 23, giving totals 50, 120 and
            // 200, then the trailing 0.
            int c3 = skill_level + 7;
            int[] v6 = new int[] { 0, 50, 120, 200,0 };
            int v7 = v6[c3 / 10];
            
            if(v7 > 0)
            {
                LPCValue prop = LPCValueFactory.CreateArray();
                prop.AsArray.Add(LPCValueFactory.Create(4718));
                prop.AsArray.Add(LPCValueFactory.Create(v7));
                prop.AsArray.Add(LPCValueFactory.Create(20156));
                LPCValue pro = LPCValueFactory.CreateMapping();
                pro.AsMapping.Add("prop",prop);
                pro.AsMapping.Add("level", LPCValueFactory.Create(3));
                cond.AsArray.Add(pro);
            }
            
            // l3 comes out as 3 + (c3/10)*10, which is 3, 13, 23, or 33 at the top; 33 is dropped
            // by the <= 23 test.
            int l3 = (3 + (c3 / 10) * 10) == 32 ?32: 3 + (c3 / 10) * 10;
            int[] v8 = new int[] { 0, 50, 70, 80, 0 };
            // v8 holds the rises 50, 70 and 80; (l3 + 7)/10 maps 3, 13 and 23 to indexes 1, 2 and
            // 3.
            int vv3 = v8[(l3 + 7) / 10];
            if (l3 <=23 && l3 < min_level && vv3 > 0)
            {
                min_level = l3;
                LPCValue prop = LPCValueFactory.CreateArray();
                prop.AsArray.Add(LPCValueFactory.Create(4718));
                prop.AsArray.Add(LPCValueFactory.Create(vv3));
                prop.AsArray.Add(LPCValueFactory.Create(20156));
                LPCValue pro = LPCValueFactory.CreateMapping();
                pro.AsMapping.Add("prop", prop);
                pro.AsMapping.Add("level", LPCValueFactory.Create(l3));
                dict.Add(l3, pro);
            }
            
            // Steps at 4, 14 and 24, with totals 80, 180 and 300.
            int c4 = skill_level + 6;
            int[] v9 = new int[] { 0, 80, 180, 300, 0 };
            int v10 = v9[c4 / 10];
            
            if(v10 > 0)
            {
                LPCValue prop = LPCValueFactory.CreateArray();
                prop.AsArray.Add(LPCValueFactory.Create(4759));
                prop.AsArray.Add(LPCValueFactory.Create(v10));
                prop.AsArray.Add(LPCValueFactory.Create(20901));
                LPCValue pro = LPCValueFactory.CreateMapping();
                pro.AsMapping.Add("prop",prop);
                pro.AsMapping.Add("level", LPCValueFactory.Create(4));
                cond.AsArray.Add(pro);
            }
            
            int l4 = ( 4 + (c4 / 10) * 10) == 34 ? 34 : (4 + (c4 / 10) * 10);
            int[] v11 = new int[] { 0, 80, 100, 120, 0 };
            // (l4 + 10)/10 maps 4, 14 and 24 to indexes 1, 2 and 3, and maps 34 to the trailing 0.
            int vv4 = v11[(l4 + 10) / 10];
            if (l4 <= 24 && l4 < min_level && vv4 > 0)
            {
                min_level = l4;
                LPCValue prop = LPCValueFactory.CreateArray();
                prop.AsArray.Add(LPCValueFactory.Create(4759));
                prop.AsArray.Add(LPCValueFactory.Create(vv4));
                prop.AsArray.Add(LPCValueFactory.Create(20901));
                LPCValue pro = LPCValueFactory.CreateMapping();
                pro.AsMapping.Add("prop", prop);
                pro.AsMapping.Add("level", LPCValueFactory.Create(l4));
                dict.Add(l4, pro);
            }
            
            
            // Steps at 8, 18 and 28, with totals 500, 1200 and 2000.
            int c5 = skill_level + 2;
            int[] v12 = new int[] { 0, 500, 1200, 2000,0 };
            int v13 = v12[c5 / 10];
            
            if(v13 > 0)
            {
                LPCValue prop = LPCValueFactory.CreateArray();
                prop.AsArray.Add(LPCValueFactory.Create(4702));
                prop.AsArray.Add(LPCValueFactory.Create(v13));
                prop.AsArray.Add(LPCValueFactory.Create(20156));
                LPCValue pro = LPCValueFactory.CreateMapping();
                pro.AsMapping.Add("prop",prop);
                pro.AsMapping.Add("level", LPCValueFactory.Create(8));
                cond.AsArray.Add(pro);
            }
            
            // l5 is 8, 18, 28 or 38; v14 holds the rises 500, 700 and 800.
            int l5 = ( 8 + (c5 / 10) * 10) == 38 ? 38 : (8 + (c5 / 10) * 10);
            int[] v14 = new int[] { 0, 500, 700, 800, 0 };
            int vv5 = v14[(l5 + 2) / 10];
            if (l5 <= 28 && l5 < min_level && vv5 > 0)
            {
                min_level = l5;
                LPCValue prop = LPCValueFactory.CreateArray();
                prop.AsArray.Add(LPCValueFactory.Create(4702));
                prop.AsArray.Add(LPCValueFactory.Create(vv5));
                prop.AsArray.Add(LPCValueFactory.Create(20156));
                LPCValue pro = LPCValueFactory.CreateMapping();
                pro.AsMapping.Add("prop", prop);
                pro.AsMapping.Add("level", LPCValueFactory.Create(l5));
                dict.Add(l5, pro);
            }
            
            
            // Steps at 9, 19 and 29: totals 1500, 3600 and 6000, rises 1500, 2100 and 2400.
            int c6 = skill_level + 1;
            int[] v15 = new int[] { 0, 1500, 3600, 6000,0 };
            int v16 = v15[c6 / 10];
            
            if(v16 > 0)
            {
                LPCValue prop = LPCValueFactory.CreateArray();
                prop.AsArray.Add(LPCValueFactory.Create(4702));
                prop.AsArray.Add(LPCValueFactory.Create(v16));
                prop.AsArray.Add(LPCValueFactory.Create(20901));
                LPCValue pro = LPCValueFactory.CreateMapping();
                pro.AsMapping.Add("prop",prop);
                pro.AsMapping.Add("level", LPCValueFactory.Create(9));
                cond.AsArray.Add(pro);
            }
            
            int l6 = (9 + (c6 / 10) * 10);
            int[] v17 = new int[] { 0, 1500, 2100, 2400, 0 };
            int vv6 = v17[(l6 + 1) / 10];
            if (l6 <= 29 && l6 < min_level && vv6 > 0)
            {
                min_level = l6;
                LPCValue prop = LPCValueFactory.CreateArray();
                prop.AsArray.Add(LPCValueFactory.Create(4702));
                prop.AsArray.Add(LPCValueFactory.Create(vv6));
                prop.AsArray.Add(LPCValueFactory.Create(20901));
                LPCValue pro = LPCValueFactory.CreateMapping();
                pro.AsMapping.Add("prop", prop);
                pro.AsMapping.Add("level", LPCValueFactory.Create(l6));
                dict.Add(l6, pro);
            }
            
            // No table here: the value counts the 10-level steps passed since level 5, so it is 1
            // at 5, 2 at 15 and 3 at 25, and it keeps growing past 30.
            int v18 = (skill_level + 5) / 10;
            if(v18 > 0)
            {
                LPCValue prop = LPCValueFactory.CreateArray();
                prop.AsArray.Add(LPCValueFactory.Create(639));
                prop.AsArray.Add(LPCValueFactory.Create(v18));
                prop.AsArray.Add(LPCValueFactory.Create(20156));
                LPCValue pro = LPCValueFactory.CreateMapping();
                pro.AsMapping.Add("prop",prop);
                pro.AsMapping.Add("level", LPCValueFactory.Create(5));
                cond.AsArray.Add(pro);
            }
            // Next level of this tier, 5 + v18*10. Its entry always carries a rise of 1 and
            // bypasses min_level, so it is listed alongside the nearest table candidate. From
            // skill_level 25 upward l7 is 35 and nothing is added.
            int l7 = (5 + (skill_level + 5) / 10 * 10) == 35 ? 35 : (5 + (skill_level + 5) / 10 * 10);
            if (l7 <= 25)
            {
                LPCValue prop = LPCValueFactory.CreateArray();
                prop.AsArray.Add(LPCValueFactory.Create(639));
                prop.AsArray.Add(LPCValueFactory.Create(1));
                prop.AsArray.Add(LPCValueFactory.Create(20156));
                LPCValue pro = LPCValueFactory.CreateMapping();
                pro.AsMapping.Add("prop",prop);
                pro.AsMapping.Add("level", LPCValueFactory.Create(l7));
                tmp_level.Add((int)l7);
                dict.Add(l7,pro);
            }
           
            // Same counting for the 20901 variant, starting from level 10: 1 at 10, 2 at 20, 3 at
            // 30.
            int v19 = skill_level /10;
            if(v19 > 0)
            {
                LPCValue prop = LPCValueFactory.CreateArray();
                prop.AsArray.Add(LPCValueFactory.Create(639));
                prop.AsArray.Add(LPCValueFactory.Create(v19));
                prop.AsArray.Add(LPCValueFactory.Create(20901));
                LPCValue pro = LPCValueFactory.CreateMapping();
                pro.AsMapping.Add("prop",prop);
                pro.AsMapping.Add("level", LPCValueFactory.Create(10));
                cond.AsArray.Add(pro);
            }
            // valu is the next multiple of 10 above skill_level; up to 30, its +1 entry is always
            // listed.
            int valu = (10 + skill_level / 10 * 10) == 40 ? 40 : (10 + skill_level / 10 * 10);
            if (valu <= 30)
            {
                LPCValue prop = LPCValueFactory.CreateArray();
                prop.AsArray.Add(LPCValueFactory.Create(639));
                prop.AsArray.Add(LPCValueFactory.Create(1));
                prop.AsArray.Add(LPCValueFactory.Create(20901));
                LPCValue pro = LPCValueFactory.CreateMapping();
                pro.AsMapping.Add("prop",prop);
                pro.AsMapping.Add("level", LPCValueFactory.Create(valu));
                tmp_level.Add((int)valu);
                dict.Add(valu, pro);
            }
            // min_level stays int.MaxValue once every table candidate is past its cap, as at
            // skill_level 30.
            if (min_level != int.MaxValue)
            {
                tmp_level.Add((int)min_level);
            }
            // Sorting orders the next entries by unlock level. At skill_level 0 there are no
            // current entries, min_level ends at 1 and the 639 tiers add 5 and 10, giving next
            // entries 1, 5, 10. At skill_level 1, one current entry (marker 1, value 10) is
            // followed by next entries 2, 5, 10.
            tmp_level.Sort();
            for (int i = 0; i < tmp_level.Count; i++)
            {
                // Each level in tmp_level was added to dict in the same branch, so this lookup
                // always finds its key.
                cond.AsArray.Add(dict[tmp_level[i]]);
            }
            return cond;
        }
        
        
        
        
             /// <summary>
             /// YSCX builder: six tiers, each prop a two-element [id, value] array. Tiers one to
             /// four share the 5-level totals 300 to 3200 and step at levels 1, 2, 3 and 4 mod 5,
             /// so min_level picks whichever of them rises soonest. Tiers five and six (props 2795
             /// and 2997) step every 10 from levels 5 and 10, and always list their next entry. As
             /// in the YMHP builder, skill_level 31 makes the tier-one step lookup read index 8 and
             /// throw.
             /// </summary>
             static private object EX_SKILLS_PROP_YSCX_ARMOR(int skill_level)
        {
            int min_level = int.MaxValue;
            List<int> tmp_level = new List<int>();
            Dictionary<int , LPCValue> dict = new Dictionary<int , LPCValue>();
            LPCValue cond = LPCValueFactory.CreateArray();
            int v = skill_level + 4;
            int[] v1 = new int[] { 0, 300, 600, 1100, 1600, 2400, 3200,0 };
            // v/5 steps at skill levels 1, 6 … 26, and v2 holds the rises between consecutive
            // totals (300, 300, 500, 500, 800, 800).
            int value1 = v1[v / 5];
            
            if(value1 > 0)
            {
                LPCValue prop = LPCValueFactory.CreateArray();
                prop.AsArray.Add(LPCValueFactory.Create(2772));
                prop.AsArray.Add(LPCValueFactory.Create(value1));
                LPCValue pro = LPCValueFactory.CreateMapping();
                pro.AsMapping.Add("prop",prop);
                pro.AsMapping.Add("level", LPCValueFactory.Create(1));
                cond.AsArray.Add(pro);
            }
            
            // Tier-one candidate: 1, 6 … 26, or 31 past the cap.
            int level = 1 +( v / 5) * 5;
            int[] v2 = new int[] { 0, 300, 300, 500, 500, 800, 800,0 };
            int value2 = v2[(level + 4)/5];
            if (level <= 26 && level < min_level && value2 > 0)
            {
                min_level = level;
                LPCValue prop = LPCValueFactory.CreateArray();
                prop.AsArray.Add(LPCValueFactory.Create(2772));
                prop.AsArray.Add(LPCValueFactory.Create(value2));
                LPCValue pro = LPCValueFactory.CreateMapping();
                pro.AsMapping.Add("prop", prop);
                pro.AsMapping.Add("level", LPCValueFactory.Create(level));
                dict.Add(level, pro);
            }
           int v3 = skill_level + 3;
            int[] v4 = new int[] { 0, 300, 600, 1100, 1600, 2400, 3200,0 };
            int value3 = v4[v3 / 5];
            
            if(value3 > 0)
            {
                LPCValue prop = LPCValueFactory.CreateArray();
                prop.AsArray.Add(LPCValueFactory.Create(2773));
                prop.AsArray.Add(LPCValueFactory.Create(value3));
                LPCValue pro = LPCValueFactory.CreateMapping();
                pro.AsMapping.Add("prop",prop);
                pro.AsMapping.Add("level", LPCValueFactory.Create(2));
                cond.AsArray.Add(pro);
            }
            
            // Tier-two candidate at 2, 7 … 27; (level1 + 3)/5 maps these to indexes 1 through 6.
            int level1 = 2 + (v3 / 5) * 5;
            int[] v5 = new int[] { 0, 300, 300, 500, 500, 800, 800,0};
            int value4 = v5[(level1 + 3)/5];
            if (level1 <= 27 && level1 < min_level && value4 > 0)
            {
                min_level = level1;
                LPCValue prop = LPCValueFactory.CreateArray();
                prop.AsArray.Add(LPCValueFactory.Create(2773));
                prop.AsArray.Add(LPCValueFactory.Create(value4));
                LPCValue pro = LPCValueFactory.CreateMapping();
                pro.AsMapping.Add("prop", prop);
                pro.AsMapping.Add("level", LPCValueFactory.Create(level1));
                dict.Add(level1, pro);
            }
            
            int v6 = skill_level + 2;
            int[] v7 = new int[] { 0, 300, 600, 1100, 1600, 2400, 3200,0 };
            int value5 = v7[v6 / 5];
            
            if(value5 > 0)
            {
                LPCValue prop = LPCValueFactory.CreateArray();
                prop.AsArray.Add(LPCValueFactory.Create(2774));
                prop.AsArray.Add(LPCValueFactory.Create(value5));
                LPCValue pro = LPCValueFactory.CreateMapping();
                pro.AsMapping.Add("prop",prop);
                pro.AsMapping.Add("level", LPCValueFactory.Create(3));
                cond.AsArray.Add(pro);
            }
            
            // Tier-three candidate at 3, 8 … 28; (level2 + 2)/5 maps these to indexes 1 through 6.
            int level2 = (3 + (v6 / 5) * 5) == 32 ?32: 3 + (v6 / 5) * 5;
            int[] v8 = new int[] { 0, 300, 300, 500, 500, 800, 800, 0 };
            int value6 = v8[(level2 + 2)/5];
            if (level2 <= 28 && level2 < min_level && value6 > 0)
            {
                min_level = level2;
                LPCValue prop = LPCValueFactory.CreateArray();
                prop.AsArray.Add(LPCValueFactory.Create(2774));
                prop.AsArray.Add(LPCValueFactory.Create(value6));
                LPCValue pro = LPCValueFactory.CreateMapping();
                pro.AsMapping.Add("prop", prop);
                pro.AsMapping.Add("level", LPCValueFactory.Create(level2));
                dict.Add(level2, pro);
            }
            
            int v9 = skill_level + 1;
            int[] v10 = new int[] { 0, 300, 600, 1100, 1600, 2400, 3200,0 };
            int value7 = v10[v9 / 5];
            
            if(value7 > 0)
            {
                LPCValue prop = LPCValueFactory.CreateArray();
                prop.AsArray.Add(LPCValueFactory.Create(2775));
                prop.AsArray.Add(LPCValueFactory.Create(value7));
                LPCValue pro = LPCValueFactory.CreateMapping();
                pro.AsMapping.Add("prop",prop);
                pro.AsMapping.Add("level", LPCValueFactory.Create(4));
                cond.AsArray.Add(pro);
            }
            
            // Tier-four candidate at 4, 9 … 29; 34 maps to index 7, the trailing 0.
            int level3 = ( 4 + (v9 / 5) * 5) == 34 ? 34 : (4 + (v9 / 5) * 5);
            int[] v11 = new int[] { 0, 300, 300, 500, 500, 800, 800,0 };
            int value8 = v11[(level3 + 1) / 5];
            if (level3 <= 29 && level3 < min_level && value8 > 0)
            {
                min_level = level3;
                LPCValue prop = LPCValueFactory.CreateArray();
                prop.AsArray.Add(LPCValueFactory.Create(2775));
                prop.AsArray.Add(LPCValueFactory.Create(value8));
                LPCValue pro = LPCValueFactory.CreateMapping();
                pro.AsMapping.Add("prop", prop);
                pro.AsMapping.Add("level", LPCValueFactory.Create(level3));
                dict.Add(level3, pro);
            }
           
            // Tier five: totals 300, 800 and 1600 at skill levels 5, 15 and 25.
            int v12 = skill_level + 5;
            int[] v13 = new int[] { 0, 300, 800, 1600 ,0};
            int value9 = v13[v12 / 10];
            
            if(value9 > 0)
            {
                LPCValue prop = LPCValueFactory.CreateArray();
                prop.AsArray.Add(LPCValueFactory.Create(2795));
                prop.AsArray.Add(LPCValueFactory.Create(value9));
                LPCValue pro = LPCValueFactory.CreateMapping();
                pro.AsMapping.Add("prop",prop);
                pro.AsMapping.Add("level", LPCValueFactory.Create(5));
                cond.AsArray.Add(pro);
            }
            
            // Next level 5, 15 or 25 (35 past the cap). This entry goes straight into tmp_level,
            // so it is listed even when a candidate from tiers one to four is nearer.
            int level4 = (5 + (v12 / 10) * 10) == 35 ? 35 : (5 + (v12 / 10) * 10);
            int[] v14 = new int[] { 0, 300, 500, 800, 0 };
            int value10 = v14[(level4 + 5) / 10];
            if (level4 <= 25 && value10 > 0)
            {
                LPCValue prop = LPCValueFactory.CreateArray();
                prop.AsArray.Add(LPCValueFactory.Create(2795));
                prop.AsArray.Add(LPCValueFactory.Create(value10));
                LPCValue pro = LPCValueFactory.CreateMapping();
                pro.AsMapping.Add("prop", prop);
                pro.AsMapping.Add("level", LPCValueFactory.Create(level4));
                tmp_level.Add((int)level4);
                dict.Add(level4, pro);
            }
            
            // Tier six indexes directly by skill_level/10: 200 at 10, 500 at 20, 1000 at 30.
            int v15 = skill_level /10;
            int[] v16 = new int[] { 0, 200, 500, 1000, 0 };
            int value11 = v16[v15];
            
            if(value11 > 0)
            {
                LPCValue prop = LPCValueFactory.CreateArray();
                prop.AsArray.Add(LPCValueFactory.Create(2997));
                prop.AsArray.Add(LPCValueFactory.Create(value11));
                LPCValue pro = LPCValueFactory.CreateMapping();
                pro.AsMapping.Add("prop",prop);
                pro.AsMapping.Add("level", LPCValueFactory.Create(10));
                cond.AsArray.Add(pro);
            }
            
            // Next level 10, 20 or 30 (40 past the cap); level6/10 gives indexes 1 to 3, i.e.
            // rises 200, 300 and 500.
            int level6 = (10 + (skill_level / 10) * 10) == 40 ? 40 : (10 + (skill_level / 10) * 10);
            int[] v18 = new int[] { 0, 200, 300, 500, 0 };
            int value13 = v18[(level6)/10];
            if (level6 <= 30 && value13 > 0)
            {
                LPCValue prop = LPCValueFactory.CreateArray();
                prop.AsArray.Add(LPCValueFactory.Create(2997));
                prop.AsArray.Add(LPCValueFactory.Create(value13));
                LPCValue pro = LPCValueFactory.CreateMapping();
                pro.AsMapping.Add("prop", prop);
                pro.AsMapping.Add("level", LPCValueFactory.Create(level6));
                tmp_level.Add((int)level6);
                dict.Add(level6, pro);
            }
            if (min_level != int.MaxValue)
            {
                tmp_level.Add((int)min_level);
            }
            // Worked case, skill_level 7. Current entries are markers 1 (600), 2 (600), 3 (300), 4
            // (300) and 5 (300). Candidates 11, 12, 8 and 9 leave min_level at 8, tier five gives
            // 15 and tier six gives 10. The next entries therefore come out as level 8 (300), 10
            // (200) and 15 (500).
            tmp_level.Sort();
            for (int i = 0; i < tmp_level.Count; i++)
            {
                cond.AsArray.Add(dict[tmp_level[i]]);
            }
            return cond;
        }
        
        
        
        
        /// <summary>
        /// Same shifts, caps and ordering as the YSCX builder; only the prop ids and tables differ.
        /// Ids 25 and 26 use the totals 300 to 3200, and 2866 and 2865 use totals 100 to 900. 520
        /// has totals 500, 1200 and 2000 every 10 levels from 5, and 559 has 20, 50 and 100 at 10,
        /// 20 and 30.
        /// </summary>
        static private object EX_SKILLS_PROP_ZZTP_ARMOR(int skill_level)
        {
            int min_level = int.MaxValue;
            List<int> tmp_level = new List<int>();
            Dictionary<int , LPCValue> dict = new Dictionary<int , LPCValue>();
            LPCValue cond = LPCValueFactory.CreateArray();
            int v = skill_level + 4;
            int[] v1 = new int[] { 0, 300, 600, 1100, 1600, 2400, 3200,0 };
            int value1 = v1[v / 5];
            
            if(value1 > 0)
            {
                LPCValue prop = LPCValueFactory.CreateArray();
                prop.AsArray.Add(LPCValueFactory.Create(25));
                prop.AsArray.Add(LPCValueFactory.Create(value1));
                LPCValue pro = LPCValueFactory.CreateMapping();
                pro.AsMapping.Add("prop",prop);
                pro.AsMapping.Add("level", LPCValueFactory.Create(1));
                cond.AsArray.Add(pro);
            }
            
            int level = 1 +( v / 5) * 5;
            int[] v2 = new int[] { 0, 300, 300, 500, 500, 800, 800,0 };
            int value2 = v2[(level + 4)/5];
            if (level <= 26 && level < min_level && value2 > 0)
            {
                min_level = level;
                LPCValue prop = LPCValueFactory.CreateArray();
                prop.AsArray.Add(LPCValueFactory.Create(25));
                prop.AsArray.Add(LPCValueFactory.Create(value2));
                LPCValue pro = LPCValueFactory.CreateMapping();
                pro.AsMapping.Add("prop", prop);
                pro.AsMapping.Add("level", LPCValueFactory.Create(level));
                dict.Add(level, pro);
            }
           int v3 = skill_level + 3;
            int[] v4 = new int[] { 0, 300, 600, 1100, 1600, 2400, 3200,0 };
            int value3 = v4[v3 / 5];
            
            if(value3 > 0)
            {
                LPCValue prop = LPCValueFactory.CreateArray();
                prop.AsArray.Add(LPCValueFactory.Create(26));
                prop.AsArray.Add(LPCValueFactory.Create(value3));
                LPCValue pro = LPCValueFactory.CreateMapping();
                pro.AsMapping.Add("prop",prop);
                pro.AsMapping.Add("level", LPCValueFactory.Create(2));
                cond.AsArray.Add(pro);
            }
            
            int level1 = 2 + (v3 / 5) * 5;
            int[] v5 = new int[] { 0, 300, 300, 500, 500, 800, 800 ,0 };
            int value4 = v5[(level1 + 3)/5];
            if (level1 <= 27 && level1 < min_level && value4 > 0)
            {
                min_level = level1;
                LPCValue prop = LPCValueFactory.CreateArray();
                prop.AsArray.Add(LPCValueFactory.Create(26));
                prop.AsArray.Add(LPCValueFactory.Create(value4));
                LPCValue pro = LPCValueFactory.CreateMapping();
                pro.AsMapping.Add("prop", prop);
                pro.AsMapping.Add("level", LPCValueFactory.Create(level1));
                dict.Add(level1, pro);
            }
            
            int v6 = skill_level + 2;
            // Tiers three and four use the smaller totals; v8 and v11 again hold the rises between
            // them (100, 100, 150, 150, 200, 200).
            int[] v7 = new int[] { 0, 100, 200, 350, 500, 700, 900,0 };
            int value5 = v7[v6 / 5];
            
            if(value5 > 0)
            {
                LPCValue prop = LPCValueFactory.CreateArray();
                prop.AsArray.Add(LPCValueFactory.Create(2866));
                prop.AsArray.Add(LPCValueFactory.Create(value5));
                LPCValue pro = LPCValueFactory.CreateMapping();
                pro.AsMapping.Add("prop",prop);
                pro.AsMapping.Add("level", LPCValueFactory.Create(3));
                cond.AsArray.Add(pro);
            }
            
            int level2 = (3 + (v6 / 5) * 5) == 32 ?32: 3 + (v6 / 5) * 5;
            int[] v8 = new int[] { 0, 100, 100, 150, 150, 200, 200 ,0};
            int value6 = v8[(level2 + 2)/5];
            if (level2 <= 28 && level2 < min_level && value6 > 0)
            {
                min_level = level2;
                LPCValue prop = LPCValueFactory.CreateArray();
                prop.AsArray.Add(LPCValueFactory.Create(2866));
                prop.AsArray.Add(LPCValueFactory.Create(value6));
                LPCValue pro = LPCValueFactory.CreateMapping();
                pro.AsMapping.Add("prop", prop);
                pro.AsMapping.Add("level", LPCValueFactory.Create(level2));
                dict.Add(level2, pro);
            }
            
            int v9 = skill_level + 1;
            int[] v10 = new int[] { 0, 100, 200, 350, 500, 700, 900, 0 };
            int value7 = v10[v9 / 5];
            
            if(value7 > 0)
            {
                LPCValue prop = LPCValueFactory.CreateArray();
                prop.AsArray.Add(LPCValueFactory.Create(2865));
                prop.AsArray.Add(LPCValueFactory.Create(value7));
                LPCValue pro = LPCValueFactory.CreateMapping();
                pro.AsMapping.Add("prop",prop);
                pro.AsMapping.Add("level", LPCValueFactory.Create(4));
                cond.AsArray.Add(pro);
            }
            
            int level3 = ( 4 + (v9 / 5) * 5) == 34 ? 34 : (4 + (v9 / 5) * 5);
            int[] v11 = new int[] { 0, 100, 100, 150, 150, 200, 200 ,0};
            int value8 = v11[(level3 + 1) / 5];
            if (level3 <= 29 && level3 < min_level && value8 > 0)
            {
                min_level = level3;
                LPCValue prop = LPCValueFactory.CreateArray();
                prop.AsArray.Add(LPCValueFactory.Create(2865));
                prop.AsArray.Add(LPCValueFactory.Create(value8));
                LPCValue pro = LPCValueFactory.CreateMapping();
                pro.AsMapping.Add("prop", prop);
                pro.AsMapping.Add("level", LPCValueFactory.Create(level3));
                dict.Add(level3, pro);
            }
           
            int v12 = skill_level + 5;
            int[] v13 = new int[] { 0, 500, 1200, 2000,0 };
            int value9 = v13[v12 / 10];
            
            if(value9 > 0)
            {
                LPCValue prop = LPCValueFactory.CreateArray();
                prop.AsArray.Add(LPCValueFactory.Create(520));
                prop.AsArray.Add(LPCValueFactory.Create(value9));
                LPCValue pro = LPCValueFactory.CreateMapping();
                pro.AsMapping.Add("prop",prop);
                pro.AsMapping.Add("level", LPCValueFactory.Create(5));
                cond.AsArray.Add(pro);
            }
            
            int level4 = (5 + (v12 / 10) * 10) == 35 ? 35 : (5 + (v12 / 10) * 10);
            int[] v14 = new int[] { 0, 500, 700, 800, 0 };
            int value10 = v14[(level4 + 5) / 10];
            if (level4 <= 25 && value10 > 0)
            {
                LPCValue prop = LPCValueFactory.CreateArray();
                prop.AsArray.Add(LPCValueFactory.Create(520));
                prop.AsArray.Add(LPCValueFactory.Create(value10));
                LPCValue pro = LPCValueFactory.CreateMapping();
                pro.AsMapping.Add("prop", prop);
                pro.AsMapping.Add("level", LPCValueFactory.Create(level4));
                tmp_level.Add((int)level4);
                dict.Add(level4, pro);
            }
            
            int v15 = skill_level /10;
            // v18 below holds the matching rises 20, 30 and 50.
            int[] v16 = new int[] { 0, 20, 50, 100,0 };
            int value11 = v16[v15];
            
            if(value11 > 0)
            {
                LPCValue prop = LPCValueFactory.CreateArray();
                prop.AsArray.Add(LPCValueFactory.Create(559));
                prop.AsArray.Add(LPCValueFactory.Create(value11));
                LPCValue pro = LPCValueFactory.CreateMapping();
                pro.AsMapping.Add("prop",prop);
                pro.AsMapping.Add("level", LPCValueFactory.Create(10));
                cond.AsArray.Add(pro);
            }
            
            int level6 = (10 + (skill_level / 10) * 10) == 40 ? 40 : (10 + (skill_level / 10) * 10);
            int[] v18 = new int[] { 0, 20, 30, 50, 0 };
            int value13 = v18[(level6)/10];
            if (level6 <= 30 && value13 > 0)
            {
                LPCValue prop = LPCValueFactory.CreateArray();
                prop.AsArray.Add(LPCValueFactory.Create(559));
                prop.AsArray.Add(LPCValueFactory.Create(value13));
                LPCValue pro = LPCValueFactory.CreateMapping();
                pro.AsMapping.Add("prop", prop);
                pro.AsMapping.Add("level", LPCValueFactory.Create(level6));
                tmp_level.Add((int)level6);
                dict.Add(level6, pro);
            }
            if (min_level != int.MaxValue)
            {
                tmp_level.Add((int)min_level);
            }
            // At skill_level 0 the next entries are level 1 (prop 25, 300), level 5 (prop 520,
            // 500) and level 10 (prop 559, 20).
            tmp_level.Sort();
            for (int i = 0; i < tmp_level.Count; i++)
            {
                cond.AsArray.Add(dict[tmp_level[i]]);
            }
            return cond;
        }
        /// <summary>
        /// Sums costs over every key of the mapping stored at "ex_skills", treating each value as
        /// the level reached in that skill. Returns a boxed 0 when the key is absent or its value
        /// is not a mapping.
        /// </summary>
        static private object EX_SKILLS_UPGRADE_ALL_COST(Logic.Property pet)
	{
		int cost = 0;
		LPCValue ex_skills = pet.Query("ex_skills");
		if(ex_skills == null || !ex_skills.IsMapping)
			return cost;
		
		foreach(int k in ex_skills.AsMapping.Keys)
		{
			// A level of 0 contributes nothing.
			if(ex_skills.AsMapping[k].AsInt == 0)
				continue;
			
			// For level n the loop passes n-1, n-2 … down to -1 to GetSkillExCost, making n+1
			// calls; level 2 asks for 1, 0 and -1. A negative level runs no iterations.
			for(int i = ex_skills.AsMapping[k].AsInt; i >= 0; i--)
				cost += SkillM.GetSkillExCost(k,i - 1);
		}
		return cost;
	}
        /// <summary>
        /// Valid levels are 0 through 29, and level/10 picks the bracket (50, 100, 200). Every
        /// fifth level (4, 9, 14 …) gets ten times that, so 4 gives 500, 13 gives 100 and 24 gives
        /// 2000; any other level returns 0.
        /// </summary>
        static private object EX_SKILLS_UPGRADE_REQUEST_FIRST(int level)
	{
		int[] v1_3 = new int[]{50,100,200};
		if(level >= 30 || level < 0)
			return 0;
		else if((level + 1) % 5 == 0)
			return 10 * v1_3[level/10];
		else
			return v1_3[level/10];
	}
        
        
        
        
        /// <summary>
        /// Levels 0 through 49, bracket level/10. Fifth levels read v2_4 (29 gives 1000, 49 gives
        /// 2000) and the rest read v1_3 (47 gives 400); anything outside returns 0.
        /// </summary>
        static private object EX_SKILLS_UPGRADE_REQUEST_FOUR(int level)
	{
		int[] v1_3 = new int[]{50,100,200 ,300,400};
		int[] v2_4 = new int[]{200,500, 1000,1500,2000 };
		if(level >= 50 || level < 0)
			return 0;
		else if((level + 1) % 5 == 0)
			return v2_4[level/10];
		else
			return v1_3[level/10];
	}

          
          
        /// <summary>
        /// Same shape over 0 through 29, with the fifth-level amounts in v2_3: 9 gives 200, 19
        /// gives 500 and 18 gives 100.
        /// </summary>
        static private object EX_SKILLS_UPGRADE_REQUEST_SECOND(int level)
	{
		int[] v1_2 = new int[]{50,100,200};
		int[] v2_3 = new int[]{200,500,1000 };
		if(level >= 30 || level < 0)
			return 0;
		else if((level + 1) % 5 == 0)
			return v2_3[level/10];
		else
			return v1_2[level/10];
	}
        /// <summary>
        /// Same shape over 0 through 49: 39 gives 2500, 44 gives 3000 and 40 gives 400.
        /// </summary>
        static private object EX_SKILLS_UPGRADE_REQUEST_THREE(int level)
	{
		int[] v1_2 = new int[]{50,100,200,300,400};
		int[] v2_3 = new int[]{500,1000,2000,2500,3000};
		if(level >= 50 || level < 0)
			return 0;
		else if((level + 1) % 5 == 0)
			return v2_3[level/10];
		else
			return v1_2[level/10];
	}
        
	/// <summary>
	/// Indexes the table directly, so only target_level 0 through 10 is valid. 0 and 1 give 0, 2
	/// gives 75000 and 10 gives 3600000; any other value throws IndexOutOfRangeException.
	/// </summary>
	static private object GANG_LEVEL_UP_EXP(int target_level)
	{
		int[] v1 = new int[] {0,0,75000,100000,150000,200000,400000,600000,1000000,1800000,3600000};
		
		return v1[target_level];
        } 
}
