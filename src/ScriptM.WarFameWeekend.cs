/*
 * Builds display data as LPC values for four features: a per-level table of a skill's effects, the
 * five war-fame ranking reward tiers, the weekend bonus box descriptions and the weekly rebate
 * packages. The war-fame packet builders read the player's rank, the first-place entry and the
 * tier bonus list from Logic.ActivityM, and join localized L strings into a desc text.
 * CALC_WAR_FAME_REWARD gathers that text for all tiers, and GetWarFameRealBonus returns it for one
 * tier without rank text. The weekly rebate builders share the static weekRebates array:
 * CALC_WEEK_REBATE replaces it first, then the setPacket calls append package mappings to it in
 * turn. The skill table and weekend box methods depend only on their arguments and the localized
 * strings.
 */
using Logic.LPC;
using System;

public partial class ScriptM
{
    /// <summary>
    /// Returns an array of {level, prop} mappings for skill levels 1 to 30. Plain entries at levels
    /// 1, 6, 11, 16, 21 and 26 carry [number, value], where value grows with skill_level above the
    /// entry's threshold and is "?" until then. Milestone entries at 10, 15, 20, 25 and 30 carry a
    /// fixed five-element prop whose last element counts 1 to 5. Where a milestone sits in the
    /// array depends on skill_level, through the pending value in ret.
    /// </summary>
    static object CALC_WAR_MAMMOTH_PROP(int skill_level)
    {
        // ret holds a milestone mapping that has been built but not yet appended; it is null when
        // nothing is pending.
        LPCValue ret = null;
            // v is the returned value and aa its array view; entries land in aa in the order they
            // are added, not sorted by level.
            LPCValue v = LPCValueFactory.CreateArray();
            LPCArray aa = v.AsArray;
            LPCValue prop = LPCValueFactory.CreateArray();
            LPCValue mp = LPCValueFactory.CreateMapping();
            prop.AsArray.Add(LPCValueFactory.Create(25));
            // The level-1 value is skill_level * 50 once the skill is above 0. For example,
            // skill_level 12 gives [25, 600]; 0 or below shows "?".
            if (skill_level > 0)
                prop.AsArray.Add(LPCValueFactory.Create(skill_level * 50));
            else
                prop.AsArray.Add(LPCValueFactory.Create("?"));
            // prop is positional: element 0 is a fixed number and element 1 is the computed value
            // or "?".
            mp.AsMapping.Add("level", LPCValueFactory.Create(1));
            mp.AsMapping.Add("prop", prop);
            aa.Add(mp);

            prop = LPCValueFactory.CreateArray();
            mp = LPCValueFactory.CreateMapping();
            prop.AsArray.Add(LPCValueFactory.Create(2865));
            // Only levels above 5 count here: skill_level 12 gives (12 - 5) * 40 = 280, and
            // skill_level 5 or less gives "?".
            if (skill_level > 5)
                prop.AsArray.Add(LPCValueFactory.Create((skill_level - 5) * 40));
            else
                prop.AsArray.Add(LPCValueFactory.Create("?"));
            mp.AsMapping.Add("level", LPCValueFactory.Create(6));
            mp.AsMapping.Add("prop", prop);
            aa.Add(mp);

            prop = LPCValueFactory.CreateArray();
            mp = LPCValueFactory.CreateMapping();
            prop.AsArray.Add(LPCValueFactory.Create(4693));
            prop.AsArray.Add(LPCValueFactory.Create(200));
            prop.AsArray.Add(LPCValueFactory.Create(22188));
            prop.AsArray.Add(LPCValueFactory.Create(1));
            prop.AsArray.Add(LPCValueFactory.Create(1));
            mp.AsMapping.Add("level", LPCValueFactory.Create(10));
            mp.AsMapping.Add("prop", prop);
            // The level-10 milestone is parked in ret instead of appended, so that it can be
            // placed after the level-11 entry.
            ret = mp;
            // Below 11 the milestone goes in at once, before the level-11 entry, which keeps
            // ascending order; at 11 or more it stays pending.
            if (skill_level < 11 && ret != null)
            {
                aa.Add(ret);
                ret = null;
            }

            prop = LPCValueFactory.CreateArray();
            mp = LPCValueFactory.CreateMapping();
            prop.AsArray.Add(LPCValueFactory.Create(13));
            // skill_level 12 gives (12 - 10) * 40 = 80 here.
            if (skill_level > 10)
                prop.AsArray.Add(LPCValueFactory.Create((skill_level - 10) * 40));
            else
                prop.AsArray.Add(LPCValueFactory.Create("?"));
            mp.AsMapping.Add("level", LPCValueFactory.Create(11));
            mp.AsMapping.Add("prop", prop);
            aa.Add(mp);

            // A milestone still pending after the level-11 entry lands behind it when skill_level
            // is under 15. For example, skill_level 12 yields levels 1, 6, 11, 10, 15, 16 and
            // onward in that order.
            if (skill_level < 15 && ret != null)
            {
                aa.Add(ret);
                ret = null;
            }

            prop = LPCValueFactory.CreateArray();
            mp = LPCValueFactory.CreateMapping();
            prop.AsArray.Add(LPCValueFactory.Create(4693));
            prop.AsArray.Add(LPCValueFactory.Create(200));
            prop.AsArray.Add(LPCValueFactory.Create(22188));
            prop.AsArray.Add(LPCValueFactory.Create(1));
            prop.AsArray.Add(LPCValueFactory.Create(2));
            mp.AsMapping.Add("level", LPCValueFactory.Create(15));
            mp.AsMapping.Add("prop", prop);
            // ret is reassigned here to the level-15 milestone, replacing whatever it still held.
            ret = mp;
            // Same scheme as at level 10: appended now when skill_level is 15 or less, otherwise
            // held until after the level-16 entry, which it follows when skill_level is under 20.
            if (skill_level < 16 && ret != null)
            {
                aa.Add(ret);
                ret = null;
            }
            prop = LPCValueFactory.CreateArray();
            mp = LPCValueFactory.CreateMapping();
            prop.AsArray.Add(LPCValueFactory.Create(2795));
            if (skill_level > 15)
                prop.AsArray.Add(LPCValueFactory.Create((skill_level - 15) * 40));
            else
                prop.AsArray.Add(LPCValueFactory.Create("?"));
            mp.AsMapping.Add("level", LPCValueFactory.Create(16));
            mp.AsMapping.Add("prop", prop);
            aa.Add(mp);

            if (skill_level < 20 && ret != null)
            {
                aa.Add(ret);
                ret = null;
            }
            prop = LPCValueFactory.CreateArray();
            mp = LPCValueFactory.CreateMapping();
            prop.AsArray.Add(LPCValueFactory.Create(4693));
            prop.AsArray.Add(LPCValueFactory.Create(200));
            prop.AsArray.Add(LPCValueFactory.Create(22188));
            prop.AsArray.Add(LPCValueFactory.Create(1));
            prop.AsArray.Add(LPCValueFactory.Create(3));
            mp.AsMapping.Add("level", LPCValueFactory.Create(20));
            mp.AsMapping.Add("prop", prop);
            ret = mp;
            if (skill_level < 21 && ret != null)
            {
                aa.Add(ret);
                ret = null;
            }
            prop = LPCValueFactory.CreateArray();
            mp = LPCValueFactory.CreateMapping();
            prop.AsArray.Add(LPCValueFactory.Create(2767));
            // This entry uses a step of 80 per level above 20, so skill_level 23 gives 240.
            if (skill_level > 20)
                prop.AsArray.Add(LPCValueFactory.Create((skill_level - 20) * 80));
            else
                prop.AsArray.Add(LPCValueFactory.Create("?"));
            mp.AsMapping.Add("level", LPCValueFactory.Create(21));
            mp.AsMapping.Add("prop", prop);
            aa.Add(mp);

            if (skill_level < 25 && ret != null)
            {
                aa.Add(ret);
                ret = null;
            }
            prop = LPCValueFactory.CreateArray();
            mp = LPCValueFactory.CreateMapping();
            prop.AsArray.Add(LPCValueFactory.Create(4693));
            prop.AsArray.Add(LPCValueFactory.Create(200));
            prop.AsArray.Add(LPCValueFactory.Create(22188));
            prop.AsArray.Add(LPCValueFactory.Create(1));
            prop.AsArray.Add(LPCValueFactory.Create(4));
            mp.AsMapping.Add("level", LPCValueFactory.Create(25));
            mp.AsMapping.Add("prop", prop);
            ret = mp;
            if (skill_level < 26 && ret != null)
            {
                aa.Add(ret);
                ret = null;
            }
            prop = LPCValueFactory.CreateArray();
            mp = LPCValueFactory.CreateMapping();
            prop.AsArray.Add(LPCValueFactory.Create(25));
            // The step returns to 50 per level above 25, so skill_level 28 gives 150.
            if (skill_level > 25)
                prop.AsArray.Add(LPCValueFactory.Create((skill_level - 25) * 50));
            else
                prop.AsArray.Add(LPCValueFactory.Create("?"));
            mp.AsMapping.Add("level", LPCValueFactory.Create(26));
            mp.AsMapping.Add("prop", prop);
            aa.Add(mp);

            // Last chance for the level-25 milestone to be appended after the level-26 entry, when
            // skill_level is under 30.
            if (skill_level < 30 && ret != null)
            {
                aa.Add(ret);
                ret = null;
            }
            prop = LPCValueFactory.CreateArray();
            mp = LPCValueFactory.CreateMapping();
            prop.AsArray.Add(LPCValueFactory.Create(4693));
            prop.AsArray.Add(LPCValueFactory.Create(200));
            prop.AsArray.Add(LPCValueFactory.Create(22188));
            prop.AsArray.Add(LPCValueFactory.Create(1));
            prop.AsArray.Add(LPCValueFactory.Create(5));
            mp.AsMapping.Add("level", LPCValueFactory.Create(30));
            mp.AsMapping.Add("prop", prop);
            // The level-30 milestone is appended directly without going through ret, so it always
            // ends the array.
            aa.Add(mp);
            return v;
    }
    static object CALC_WAR_FAME_REWARD()
    {           
        LPCValue v;
        v = LPCValueFactory.CreateArray();
            if (Logic.ActivityM.warfamekEndTime > Logic.Communicate.ServerTime)
            {
                v.AsArray.Add(GetWarFamePacket1());
                v.AsArray.Add(GetWarFamePacket2());
                v.AsArray.Add(GetWarFamePacket3());
                v.AsArray.Add(GetWarFamePacket4());
                v.AsArray.Add(GetWarFamePacket5());
            }
            else
            {
                v.AsArray.Add(GetWarFamePacket1());
                v.AsArray.Add(GetWarFamePacket2());
                v.AsArray.Add(GetWarFamePacket3());
                v.AsArray.Add(GetWarFamePacket4());
                v.AsArray.Add(GetWarFamePacket5());
            }
            return v;
    }
    /// <summary>
    /// Builds the {icon, desc} mapping for the top tier, rank 1, labelled "V". When showRank is
    /// true, the text also names the current first-place holder from ActivityM.warfameInfo, or a
    /// fallback text. GetWarFameRealBonus passes false, which leaves that part empty. The desc ends
    /// with the text for bonus entry 0.
    /// </summary>
    static LPCValue GetWarFamePacket1(bool showRank=true)
        {
            LPCValue ret = LPCValueFactory.CreateMapping();
            ret.AsMapping.Add("icon", LPCValueFactory.Create(showRank?40720:40720));
            // desc is assembled line by line, each part ending in a newline except the bonus text
            // appended last.
            string desc = string.Format(L.CALC_WAR_FAME_REWARD_1, "V") + "\n";
            string rankattacker = string.Empty;
            // Only a non-empty array in warfameInfo yields a holder; its first element is read as
            // a mapping with name and level keys.
            if(Logic.ActivityM.warfameInfo!=null
                &&Logic.ActivityM.warfameInfo.IsArray
                &&Logic.ActivityM.warfameInfo.AsArray.Count>0)
            {
                string name = Logic.ActivityM.warfameInfo.AsArray[0].AsMapping["name"].AsString;
                // When the holder is the local user, the name is swapped for the localized
                // CALC_WAR_FAME_REWARD_8 text.
                if(name == Logic.ME.user.GetName())
                    name = L.CALC_WAR_FAME_REWARD_8;
                rankattacker = string.Format(L.CALC_WAR_FAME_REWARD_6, name,Logic.ActivityM.warfameInfo.AsArray[0].AsMapping["level"].AsInt);
            }
            string rank = string.Empty;
            // rank is filled only when no holder was found. It is the user's own rank when
            // GetWarFameRank returns something other than -1, and the no-rank text otherwise.
            if (string.IsNullOrEmpty(rankattacker))
            {
                if(Logic.ActivityM.GetWarFameRank()!=-1)
                    rank = string.Format(L.CALC_LEVLE_RANK_REWARD_7,Logic.ActivityM.GetWarFameRank());
                else
                    rank = L.CALC_LEVEL_RANK_REWARD_9;
            }
            string rank1 = string.Empty;
            if (showRank)
            {
                // With a holder, REWARD_10 gets the holder text plus, when rank is non-empty,
                // PropertyDescM_46 followed by rank. Without a holder, REWARD_11 gets the no-rank
                // text.
                if (rankattacker != string.Empty)
                {
                    rank1 = string.Format(L.CALC_WAR_FAME_REWARD_10,
                        rankattacker,
                        string.IsNullOrEmpty(rank) ? string.Empty : (L.PropertyDescM_46 + rank));
                }
                else
                {
                    rank1 = string.Format(L.CALC_WAR_FAME_REWARD_11,L.CALC_LEVEL_RANK_REWARD_9);
                }
            }                
            // The tier line passes the integer 1 and rank1, which stays empty when showRank is
            // false.
            desc += string.Format(L.CALC_WAR_FAME_REWARD_2, 1, rank1) + "\n";
            desc += L.CALC_WAR_FAME_REWARD_3 + "\n";
            // GetWarFameBonus(0) returns null when the bonus list is missing or too short, and
            // that result is passed on to GetBonusDescByLPCValue as is.
            desc += Logic. ActivityM. GetBonusDescByLPCValue(GetWarFameBonus(0));
            ret.AsMapping.Add("desc", LPCValueFactory.Create(desc));
            return ret;
        }
    /// <summary>
    /// Builds the tier IV packet for ranks 2-10 from bonus entry 1. Unlike packet 1 it names no
    /// holder. With showRank, the rank part is the user's own rank from GetWarFameRank, or the
    /// no-rank text when that returns -1, and both are wrapped in REWARD_11.
    /// </summary>
    static LPCValue GetWarFamePacket2(bool showRank=true)
        {
            LPCValue ret = LPCValueFactory.CreateMapping();
            ret.AsMapping.Add("icon", LPCValueFactory.Create(showRank?40720:40720));
            string desc = string.Format(L.CALC_WAR_FAME_REWARD_1, "IV") + "\n";
            string rank = string.Empty;
            if (showRank)
            {
                if (Logic.ActivityM.GetWarFameRank() != -1)
                    rank = string.Format(L.CALC_WAR_FAME_REWARD_11, (string.Format(L.CALC_LEVLE_RANK_REWARD_7, Logic.ActivityM.GetWarFameRank())));
                else
                    rank = string.Format(L.CALC_WAR_FAME_REWARD_11, (L.CALC_LEVEL_RANK_REWARD_9));
            }               
            // The rank range is passed as a string, while packet 1 passes the integer 1, so
            // REWARD_2 receives either type as its first argument.
            desc += string.Format(L.CALC_WAR_FAME_REWARD_2, "2-10", rank) + "\n";
            desc += L.CALC_WAR_FAME_REWARD_3 + "\n";
            desc += Logic.ActivityM.GetBonusDescByLPCValue(GetWarFameBonus(1));
            ret.AsMapping.Add("desc", LPCValueFactory.Create(desc));
            return ret;
        }
    /// <summary>
    /// Same layout as packet 2 for tier III, ranks 11-20 and bonus entry 2; only the label, the
    /// rank range and the bonus index differ.
    /// </summary>
    static LPCValue GetWarFamePacket3(bool showRank=true)
        {
            LPCValue ret = LPCValueFactory.CreateMapping();
            ret.AsMapping.Add("icon", LPCValueFactory.Create(showRank ? 40720 : 40720));
            string desc = string.Format(L.CALC_WAR_FAME_REWARD_1, "III") + "\n";
            string rank = string.Empty;
            if (showRank)
            {
                if (Logic.ActivityM.GetWarFameRank() != -1)
                    rank = string.Format(L.CALC_WAR_FAME_REWARD_11, (string.Format(L.CALC_LEVLE_RANK_REWARD_7, Logic.ActivityM.GetWarFameRank())));
                else
                    rank = string.Format(L.CALC_WAR_FAME_REWARD_11, (L.CALC_LEVEL_RANK_REWARD_9));
            }   
            desc += string.Format(L.CALC_WAR_FAME_REWARD_2, "11-20", rank) + "\n";            
            desc += L.CALC_WAR_FAME_REWARD_3 + "\n";
            desc += Logic.ActivityM.GetBonusDescByLPCValue(GetWarFameBonus(2));
            ret.AsMapping.Add("desc", LPCValueFactory.Create(desc));
            return ret;
        }
    /// <summary>
    /// Tier II, ranks 21-50 and bonus entry 3, otherwise as packet 2.
    /// </summary>
    static LPCValue GetWarFamePacket4(bool showRank=true)
        {
            LPCValue ret = LPCValueFactory.CreateMapping();
            ret.AsMapping.Add("icon", LPCValueFactory.Create(showRank ? 40720 : 40720));
            string desc = string.Format(L.CALC_WAR_FAME_REWARD_1, "II") + "\n";
            string rank = string.Empty;
            if (showRank)
            {
                if (Logic.ActivityM.GetWarFameRank() != -1)
                    rank = string.Format(L.CALC_WAR_FAME_REWARD_11, (string.Format(L.CALC_LEVLE_RANK_REWARD_7, Logic.ActivityM.GetWarFameRank())));
                else
                    rank = string.Format(L.CALC_WAR_FAME_REWARD_11, (L.CALC_LEVEL_RANK_REWARD_9));
            }   
            desc += string.Format(L.CALC_WAR_FAME_REWARD_2, "21-50", rank) + "\n";
            desc += L.CALC_WAR_FAME_REWARD_3 + "\n";
            desc += Logic.ActivityM.GetBonusDescByLPCValue(GetWarFameBonus(3));
            ret.AsMapping.Add("desc", LPCValueFactory.Create(desc));
            return ret;
        }
    /// <summary>
    /// Tier I, ranks 51-100 and bonus entry 4, otherwise as packet 2.
    /// </summary>
    static LPCValue GetWarFamePacket5(bool showRank=true)
        {
            LPCValue ret = LPCValueFactory.CreateMapping();
            ret.AsMapping.Add("icon", LPCValueFactory.Create(showRank ? 40720 : 40720));
            string desc = string.Format(L.CALC_WAR_FAME_REWARD_1, "I") + "\n";
            string rank = string.Empty;
            if (showRank)
            {
                if (Logic.ActivityM.GetWarFameRank() != -1)
                    rank = string.Format(L.CALC_WAR_FAME_REWARD_11, (string.Format(L.CALC_LEVLE_RANK_REWARD_7, Logic.ActivityM.GetWarFameRank())));
                else
                    rank = string.Format(L.CALC_WAR_FAME_REWARD_11, (L.CALC_LEVEL_RANK_REWARD_9));
            }   
            desc += string.Format(L.CALC_WAR_FAME_REWARD_2, "51-100", rank) + "\n";
            desc += L.CALC_WAR_FAME_REWARD_3 + "\n";
            desc += Logic.ActivityM.GetBonusDescByLPCValue(GetWarFameBonus(4));
            ret.AsMapping.Add("desc", LPCValueFactory.Create(desc));
            return ret;
        }
        /// <summary>
        /// Returns element index of ActivityM.warfameBonus. It returns null when that value is
        /// null, is not an array, or has no more than index elements. For example, with a
        /// three-element list, packets 4 and 5 (indexes 3 and 4) get null.
        /// </summary>
        static LPCValue GetWarFameBonus(int index)
        {
            if (Logic.ActivityM.warfameBonus == null 
                || !Logic.ActivityM.warfameBonus.IsArray 
                || Logic.ActivityM.warfameBonus.AsArray.Count <= index)
                return null;
            return Logic.ActivityM.warfameBonus.AsArray[index];
        }
    /// <summary>
    /// Returns the single packet matching ActivityM.GetWarFameBonusID, 1 for tier V through 5 for
    /// tier I, built without rank text. Any other id gives null.
    /// </summary>
    static LPCValue GetWarFameRealBonus()
        {
            int id = Logic.ActivityM.GetWarFameBonusID();
            switch(id)
            {
                case 1:return GetWarFamePacket1(false);
                case 2:return GetWarFamePacket2(false);
                case 3:return GetWarFamePacket3(false);
                case 4:return GetWarFamePacket4(false);
                case 5:return GetWarFamePacket5(false);
                default:return null;
            }
        }
        
  
        /// <summary>
        /// Concatenates three localized strings describing one of twelve weekend bonus boxes in one
        /// of three states: not enabled, enabled but not finished, and finished. isFinish is read
        /// only when enable is true. The string numbers follow (boxId - 1) * 9 + state * 3 + 1 to +
        /// 3, with state 0, 1 or 2 in that order. For example, boxId 3, enabled and unfinished,
        /// gives 22, 23 and 24.
        /// </summary>
        static object CALC_WEEKEND_BONUS_BOX_DESC(int boxId,bool enable,bool isFinish)
        {
            string desc = string.Empty;
            // The blocks are separate ifs, not else-ifs, but a boxId can match only one of them; a
            // value outside 1 to 12 matches none.
            if(boxId==1)
            {
                if(!enable)
                {
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_1);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_2);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_3);
                }else if(enable && !isFinish)
                {
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_4);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_5);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_6);
                }else
                {
                    // Reached only when enable and isFinish are both true.
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_7);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_8);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_9);
                }
            }
            if(boxId==2)
            {
                if(!enable)
                {
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_10);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_11);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_12);
                }else if(enable && !isFinish)
                {
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_13);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_14);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_15);
                }else
                {
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_16);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_17);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_18);
                }
            }
            if(boxId==3)
            {
                if(!enable)
                {
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_19);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_20);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_21);
                }else if(enable && !isFinish)
                {
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_22);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_23);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_24);
                }else
                {
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_25);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_26);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_27);
                }
            }
            if(boxId==4)
            {
                if(!enable)
                {
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_28);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_29);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_30);
                }else if(enable && !isFinish)
                {
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_31);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_32);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_33);
                }else
                {
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_34);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_35);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_36);
                }
            }
            if(boxId==5)
            {
                if(!enable)
                {
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_37);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_38);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_39);
                }else if(enable && !isFinish)
                {
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_40);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_41);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_42);
                }else
                {
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_43);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_44);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_45);
                }
            }
            if(boxId==6)
            {
                if(!enable)
                {
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_46);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_47);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_48);
                }else if(enable && !isFinish)
                {
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_49);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_50);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_51);
                }else
                {
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_52);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_53);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_54);
                }
            }
            if(boxId==7)
            {
                if(!enable)
                {
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_55);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_56);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_57);
                }else if(enable && !isFinish)
                {
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_58);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_59);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_60);
                }else
                {
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_61);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_62);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_63);
                }
            }
            if(boxId==8)
            {
                if(!enable)
                {
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_64);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_65);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_66);
                }else if(enable && !isFinish)
                {
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_67);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_68);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_69);
                }else
                {
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_70);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_71);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_72);
                }
            }
            if(boxId==9)
            {
                if(!enable)
                {
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_73);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_74);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_75);
                }else if(enable && !isFinish)
                {
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_76);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_77);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_78);
                }else
                {
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_79);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_80);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_81);
                }
            }
            if(boxId==10)
            {
                if(!enable)
                {
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_82);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_83);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_84);
                }else if(enable && !isFinish)
                {
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_85);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_86);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_87);
                }else
                {
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_88);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_89);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_90);
                }
            }
            if(boxId==11)
            {
                if(!enable)
                {
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_91);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_92);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_93);
                }else if(enable && !isFinish)
                {
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_94);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_95);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_96);
                }else
                {
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_97);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_98);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_99);
                }
            }
            if(boxId==12)
            {
                if(!enable)
                {
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_100);
                    desc +=( L.CALC_WEEKEND_BONUS_BOX_DESC_101);
                    desc +=( L.CALC_WEEKEND_BONUS_BOX_DESC_102);
                }else if(enable && !isFinish)
                {
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_103);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_104);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_105);
                }else
                {
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_106);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_107);
                    desc += (L.CALC_WEEKEND_BONUS_BOX_DESC_108);
                }
            }
            // The strings are joined without separators, so any spacing or line breaks must come
            // from the localized texts themselves; an unmatched boxId returns an empty string.
            return desc;
        }
	/*Week Rebate Package ShowPacketInfo*/
		static object CALC_WEEK_REBATE()
		{
			// weekRebates is a static field shared with the setPacket methods. It is replaced with
			// a fresh array on every call, so nothing accumulates across calls. It must be set
			// before any setPacket runs, because those methods add to it.
			weekRebates = LPCValueFactory.CreateArray();
			// Packages appear in the returned array in the order their setPacket calls run.
			setPacket1();
            setPacket2();
            setPacket3();
            setPacket4();
            setPacket5();
            setPacket6();
            return weekRebates;
		}
		/// <summary>
		/// Appends the mapping for rebate package 1: a string id and icon, a four-line desc, the
		/// count from GetWeekRebatePackage(1), and a fixed diamonds value of 100.
		/// </summary>
		static void setPacket1()
		{
			LPCValue v = LPCValueFactory.CreateMapping();
			int cnt = Logic.ActivityM.GetWeekRebatePackage(1);
			// id and icon are stored as strings here, whereas the war-fame packets store icon as
			// an integer.
			v.AsMapping.Add("id", LPCValueFactory.Create("1"));
     		v.AsMapping.Add("icon", LPCValueFactory.Create("40720"));
			// The count line takes one of two color tags depending on whether cnt is above 0. For
			// example, cnt 2 uses [ffc75a], and cnt 0 or below uses [8e8e8e].
			string strCnt = string.Format(L.CALC_WEEK_REBATE_P1_NAME, cnt>0?"[ffc75a]":"[8e8e8e]", cnt);
			// GetWeekRebateDiamonds takes no package number, so the packages show the same diamond
			// total; its color tag follows the same above-zero rule as the count.
			int de = Logic.ActivityM.GetWeekRebateDiamonds();
			string DESP1 = string.Format(L.CALC_WEEK_REBATE_P1_NEED, de>0?"[d9d9d9]":"[8e8e8e]", de);
			string DESP2 =L.CALC_WEEK_REBATE_P1_EXPLAIN;
			string DESP3 =L.CALC_WEEK_REBATE_P1_ITEM1;
			// The four parts are joined with newlines in the order count, diamonds needed,
			// explanation and item.
			string desc = strCnt + "\n" + DESP1 + "\n" + DESP2 + "\n" + DESP3;
			v.AsMapping.Add("desc", LPCValueFactory.Create(desc));
			v.AsMapping.Add("cnt", LPCValueFactory.Create(cnt));
			// diamonds is a fixed per-package value (100 here, 500 for package 2, 1000 for package
			// 3), separate from the player's total in de.
			v.AsMapping.Add("diamonds", LPCValueFactory.Create(100));
			// Appends to the shared array, so weekRebates must already exist; CALC_WEEK_REBATE
			// creates it.
			weekRebates.AsArray.Add(v);
		}
		/// <summary>
		/// Same as setPacket1 for package 2, with its own localized texts and 500 diamonds.
		/// </summary>
		static void setPacket2()
		{
			LPCValue v = LPCValueFactory.CreateMapping();
			int cnt = Logic.ActivityM.GetWeekRebatePackage(2);
			v.AsMapping.Add("id", LPCValueFactory.Create("2"));
			v.AsMapping.Add("icon", LPCValueFactory.Create("40720"));
			string strCnt = string.Format(L.CALC_WEEK_REBATE_P2_NAME, cnt>0?"[ffc75a]":"[8e8e8e]", cnt);
			int de = Logic.ActivityM.GetWeekRebateDiamonds();
			string DESP1 = string.Format(L.CALC_WEEK_REBATE_P2_NEED, de>0?"[d9d9d9]":"[8e8e8e]", de);
			string DESP2 =L.CALC_WEEK_REBATE_P2_EXPLAIN;
			string DESP3 =L.CALC_WEEK_REBATE_P2_ITEM1;
			string desc = strCnt + "\n" + DESP1 + "\n" + DESP2 + "\n" + DESP3;
			v.AsMapping.Add("desc", LPCValueFactory.Create(desc));
			v.AsMapping.Add("cnt", LPCValueFactory.Create(cnt));
			v.AsMapping.Add("diamonds", LPCValueFactory.Create(500));
			weekRebates.AsArray.Add(v);
		}
		/// <summary>
		/// Same as setPacket1 for package 3, with its own localized texts and 1000 diamonds.
		/// </summary>
		static void setPacket3()
		{
			LPCValue v = LPCValueFactory.CreateMapping();
			int cnt = Logic.ActivityM.GetWeekRebatePackage(3);
			v.AsMapping.Add("id", LPCValueFactory.Create("3"));
			v.AsMapping.Add("icon", LPCValueFactory.Create("40720"));
			string strCnt = string.Format(L.CALC_WEEK_REBATE_P3_NAME, cnt>0?"[ffc75a]":"[8e8e8e]", cnt);
			int de = Logic.ActivityM.GetWeekRebateDiamonds();
			string DESP1 = string.Format(L.CALC_WEEK_REBATE_P3_NEED, de>0?"[d9d9d9]":"[8e8e8e]", de);
			string DESP2 =L.CALC_WEEK_REBATE_P3_EXPLAIN;
			string DESP3 =L.CALC_WEEK_REBATE_P3_ITEM1;
			string desc = strCnt + "\n" + DESP1 + "\n" + DESP2 + "\n" + DESP3;
			v.AsMapping.Add("desc", LPCValueFactory.Create(desc));
			v.AsMapping.Add("cnt", LPCValueFactory.Create(cnt));
			// This fixed value does not depend on cnt or de, so it is stored even when the count
			// is zero.
			v.AsMapping.Add("diamonds", LPCValueFactory.Create(1000));
			weekRebates.AsArray.Add(v);
		}
}
