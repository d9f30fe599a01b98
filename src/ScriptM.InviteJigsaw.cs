/*
 * Supplies named formula functions on the partial ScriptM class. An invite count is bucketed into
 * a tier from 0 to 6, and the invite reward is wrapped as an LPC array holding one mapping. Jigsaw
 * pick costs are looked up in gems and in money, mostly from the suit's chip count as reported by
 * Logic.JigsawM.GetJigsawChipNum. The remaining functions build reward description strings for
 * single jigsaw suits by appending L members in a fixed order, most of them choosing one of three
 * member sets by the own argument. All functions except CALC_INVITE_NUM return object, so callers
 * get boxed numbers or strings.
 */
using Logic.LPC;
using LitJson;

public partial class ScriptM {
    /// <summary>
    /// Maps an invite count to a tier by testing ascending thresholds spaced five apart: below 5
    /// gives 0, each further band of five adds one, and 30 or more gives 6. For example 12 fails
    /// the num &lt; 5 and num &lt; 10 tests and passes num &lt; 15, returning 2; 29 returns 5.
    /// Negative counts pass the first test and return 0. The checks must stay in ascending order,
    /// because each one relies on the earlier ones having ruled out smaller values.
    /// </summary>
    static int CALC_INVITE_NUM(int num) {
        if (num < 5) {
            return 0;
        }

        if (num < 10) {
            return 1;
        }

        if (num < 15) {
            return 2;
        }

        if (num < 20) {
            return 3;
        }

        if( num < 25 ) {
            return 4;
        }

        if( num < 30 ) {
            return 5;
        }

        // Reached only when num is 30 or more, so the tier is capped at 6 however large the count
        // grows.
        return 6;
    }

    /// <summary>
    /// Builds the invite reward as an LPC array holding exactly one mapping whose type, icon and
    /// desc keys hold item, gem and the joined text, so callers receive a list shape even though
    /// there is a single entry.
    /// </summary>
    static object CALC_INVITE_REWARD() {
        LPCValue value = LPCValueFactory.CreateArray();
        // Text starts empty and the three L members are appended in the order 1, 2, 3; reordering
        // the lines changes the resulting description.
        string desc = string.Empty;
        desc += L.CALC_INVITE_REWARD_1;
        desc += L.CALC_INVITE_REWARD_2;
        desc += L.CALC_INVITE_REWARD_3;

        LPCValue map = LPCValueFactory.CreateMapping();
        // Each value goes through LPCValueFactory.Create, so the mapping holds LPC values rather
        // than raw C# strings.
        map.AsMapping.Add("type", LPCValueFactory.Create("item"));
        map.AsMapping.Add("icon", LPCValueFactory.Create("gem"));
        map.AsMapping.Add("desc", LPCValueFactory.Create(desc));
        // The mapping is filled before it is added, and the method returns the enclosing array,
        // not the mapping itself.
        value.AsArray.Add(map);
        return value;
    }

    /// <summary>
    /// Returns the gem price of a jigsaw pick. A few suit IDs are checked first and get fixed
    /// prices without any chip lookup: 39, 40, 41, 76, 77, 78, 93, 94 and 95 cost 200, and 66 costs
    /// 150. Every other suit is priced by its chip count through COST. For example, suit 66 returns
    /// 150 whatever its chip count is.
    /// </summary>
    static object CALC_JIGSAW_PICK_GEM_COST(int suitID, int own) {
        // These ID checks run before the chip lookup; moving them below it would make these suits
        // pay their chip-count tier instead of the fixed price.
        if (suitID == 39 || suitID == 40 || suitID == 41)
        {
            return 200;
        }
        
        if (suitID == 76 || suitID == 77 || suitID == 78)
        {
            return 200;
        }
        
        if (suitID == 93 || suitID == 94 || suitID == 95)
        {
            return 200;
        }

        if (suitID == 66)
        {
            return 150;
        }

        // Only reached for suits without a fixed price, so for these suits the price depends
        // solely on how many chips the puzzle has.
        int jigsaw = Logic.JigsawM.GetJigsawChipNum(suitID);

        // Chip counts of 9, 16, 25, 36, 64, 100 and 144 each select their own COST member; any
        // other count, such as 49, 81 or 0, falls to the default branch.
        switch (jigsaw)
        {
        case 9:
            return COST.JIGSAW_PICK_GEM_COST_9;
        case 16:
            return COST.JIGSAW_PICK_GEM_COST_16;
        case 25:
            return COST.JIGSAW_PICK_GEM_COST_25;
        case 36:
            return COST.JIGSAW_PICK_GEM_COST_36;
        case 64:
            return COST.JIGSAW_PICK_GEM_COST_64;
        case 100:
            return COST.JIGSAW_PICK_GEM_COST_100;
        case 144:
            return COST.JIGSAW_PICK_GEM_COST_144;
        // An unlisted chip count is charged the same price as the 144 case.
        default:
            return COST.JIGSAW_PICK_GEM_COST_144;
        }
    }

    /// <summary>
    /// Returns the money price of a pick. A times of 0 returns 0 before any chip lookup. Any other
    /// times, including a negative one, returns the chip-count tier price unchanged, so the price
    /// does not grow with times. The suit IDs that have fixed gem prices get no special money price
    /// here and use their chip count like any other suit.
    /// </summary>
    static object CALC_JIGSAW_PICK_MONEY_COST(int times, int suitID, int own) {
        // This guard runs first, so GetJigsawChipNum is not called at all when times is 0.
        if (times == 0) {
            return 0;
        }
        // Uses the same chip-count tiers as the gem price, but reads the money members of COST.
        int jigsaw = Logic.JigsawM.GetJigsawChipNum(suitID);
        switch (jigsaw)
        {
        case 9:
            return COST.JIGSAW_PICK_MONEY_COST_9;
        case 16:
            return COST.JIGSAW_PICK_MONEY_COST_16;
        case 25:
            return COST.JIGSAW_PICK_MONEY_COST_25;
        case 36:
            return COST.JIGSAW_PICK_MONEY_COST_36;
        case 64:
            return COST.JIGSAW_PICK_MONEY_COST_64;
        case 100:
            return COST.JIGSAW_PICK_MONEY_COST_100;
        case 144:
            return COST.JIGSAW_PICK_MONEY_COST_144;
        // Unlisted chip counts take the 144 price, matching the default of the gem price.
        default:
            return COST.JIGSAW_PICK_MONEY_COST_144;
        }
    }

    #region 拼图奖励
    /// <summary>
    /// Builds the suit 1 reward text from one of three member sets picked by own: 0 takes members 1
    /// to 10, 1 takes 11 to 20, and 2 or more takes 21 to 30. The conditions never overlap, so at
    /// most one set is appended. A negative own matches none of them and returns an empty string,
    /// while an own of 5 gives the same text as an own of 2.
    /// </summary>
    static object CALC_JIGSAW_REWARD_SUIT_1(int own) {
        // Starting from an empty string lets each branch append with += and makes the no-match
        // case return an empty string rather than null.
        string desc = string.Empty;
        if( own == 0) {
            desc += L.CALC_JIGSAW_REWARD_SUIT_1_1;
            desc += L.CALC_JIGSAW_REWARD_SUIT_1_2;
            desc += L.CALC_JIGSAW_REWARD_SUIT_1_3;
            desc += L.CALC_JIGSAW_REWARD_SUIT_1_4;
            desc += L.CALC_JIGSAW_REWARD_SUIT_1_5;
            desc += L.CALC_JIGSAW_REWARD_SUIT_1_6;
            desc += L.CALC_JIGSAW_REWARD_SUIT_1_7;
            desc += L.CALC_JIGSAW_REWARD_SUIT_1_8;
            desc += L.CALC_JIGSAW_REWARD_SUIT_1_9;
            desc += L.CALC_JIGSAW_REWARD_SUIT_1_10;
        }
        if( own == 1) {
            desc += L.CALC_JIGSAW_REWARD_SUIT_1_11;
            desc += L.CALC_JIGSAW_REWARD_SUIT_1_12;
            desc += L.CALC_JIGSAW_REWARD_SUIT_1_13;
            desc += L.CALC_JIGSAW_REWARD_SUIT_1_14;
            desc += L.CALC_JIGSAW_REWARD_SUIT_1_15;
            desc += L.CALC_JIGSAW_REWARD_SUIT_1_16;
            desc += L.CALC_JIGSAW_REWARD_SUIT_1_17;
            desc += L.CALC_JIGSAW_REWARD_SUIT_1_18;
            desc += L.CALC_JIGSAW_REWARD_SUIT_1_19;
            desc += L.CALC_JIGSAW_REWARD_SUIT_1_20;
        }
        // Uses >= rather than ==, so every own past 1 shares this last set.
        if(own >= 2) {
            desc += L.CALC_JIGSAW_REWARD_SUIT_1_21;
            desc += L.CALC_JIGSAW_REWARD_SUIT_1_22;
            desc += L.CALC_JIGSAW_REWARD_SUIT_1_23;
            desc += L.CALC_JIGSAW_REWARD_SUIT_1_24;
            desc += L.CALC_JIGSAW_REWARD_SUIT_1_25;
            desc += L.CALC_JIGSAW_REWARD_SUIT_1_26;
            desc += L.CALC_JIGSAW_REWARD_SUIT_1_27;
            desc += L.CALC_JIGSAW_REWARD_SUIT_1_28;
            desc += L.CALC_JIGSAW_REWARD_SUIT_1_29;
            desc += L.CALC_JIGSAW_REWARD_SUIT_1_30;
        }
            
        return desc;
    }

/// <summary>
/// Follows the suit 1 pattern with thirteen members per set: own 0 takes 1 to 13, own 1 takes 14 to
/// 26, and own 2 or more takes 27 to 39. A negative own appends nothing and yields an empty string.
/// </summary>
static object CALC_JIGSAW_REWARD_SUIT_10(int own) {
        string desc = string.Empty;
        if( own == 0) {
            desc += L.CALC_JIGSAW_REWARD_SUIT_10_1;
            desc += L.CALC_JIGSAW_REWARD_SUIT_10_2;
            desc += L.CALC_JIGSAW_REWARD_SUIT_10_3;
            desc += L.CALC_JIGSAW_REWARD_SUIT_10_4;
            desc += L.CALC_JIGSAW_REWARD_SUIT_10_5;
            desc += L.CALC_JIGSAW_REWARD_SUIT_10_6;
            desc += L.CALC_JIGSAW_REWARD_SUIT_10_7;
            desc += L.CALC_JIGSAW_REWARD_SUIT_10_8;
            desc += L.CALC_JIGSAW_REWARD_SUIT_10_9;
            desc += L.CALC_JIGSAW_REWARD_SUIT_10_10;
            desc += L.CALC_JIGSAW_REWARD_SUIT_10_11;
            desc += L.CALC_JIGSAW_REWARD_SUIT_10_12;
            desc += L.CALC_JIGSAW_REWARD_SUIT_10_13;
        }
        if( own == 1) {
            desc += L.CALC_JIGSAW_REWARD_SUIT_10_14;
            desc += L.CALC_JIGSAW_REWARD_SUIT_10_15;
            desc += L.CALC_JIGSAW_REWARD_SUIT_10_16;
            desc += L.CALC_JIGSAW_REWARD_SUIT_10_17;
            desc += L.CALC_JIGSAW_REWARD_SUIT_10_18;
            desc += L.CALC_JIGSAW_REWARD_SUIT_10_19;
            desc += L.CALC_JIGSAW_REWARD_SUIT_10_20;
            desc += L.CALC_JIGSAW_REWARD_SUIT_10_21;
            desc += L.CALC_JIGSAW_REWARD_SUIT_10_22;
            desc += L.CALC_JIGSAW_REWARD_SUIT_10_23;
            desc += L.CALC_JIGSAW_REWARD_SUIT_10_24;
            desc += L.CALC_JIGSAW_REWARD_SUIT_10_25;
            desc += L.CALC_JIGSAW_REWARD_SUIT_10_26;
        }
        // Every own from 2 upward shares this set, so there is no separate text for higher counts.
        if(own >= 2) {
            desc += L.CALC_JIGSAW_REWARD_SUIT_10_27;
            desc += L.CALC_JIGSAW_REWARD_SUIT_10_28;
            desc += L.CALC_JIGSAW_REWARD_SUIT_10_29;
            desc += L.CALC_JIGSAW_REWARD_SUIT_10_30;
            desc += L.CALC_JIGSAW_REWARD_SUIT_10_31;
            desc += L.CALC_JIGSAW_REWARD_SUIT_10_32;
            desc += L.CALC_JIGSAW_REWARD_SUIT_10_33;
            desc += L.CALC_JIGSAW_REWARD_SUIT_10_34;
            desc += L.CALC_JIGSAW_REWARD_SUIT_10_35;
            desc += L.CALC_JIGSAW_REWARD_SUIT_10_36;
            desc += L.CALC_JIGSAW_REWARD_SUIT_10_37;
            desc += L.CALC_JIGSAW_REWARD_SUIT_10_38;
            desc += L.CALC_JIGSAW_REWARD_SUIT_10_39;
        }
            
        return desc;
    }

/// <summary>
/// Same three-way split as suit 10, with thirteen members per set: 1 to 13 for own 0, 14 to 26 for
/// own 1, 27 to 39 for own 2 or more, and an empty string for a negative own.
/// </summary>
static object CALC_JIGSAW_REWARD_SUIT_11(int own) {
        string desc = string.Empty;
        if( own == 0) {
            desc += L.CALC_JIGSAW_REWARD_SUIT_11_1;
            desc += L.CALC_JIGSAW_REWARD_SUIT_11_2;
            desc += L.CALC_JIGSAW_REWARD_SUIT_11_3;
            desc += L.CALC_JIGSAW_REWARD_SUIT_11_4;
            desc += L.CALC_JIGSAW_REWARD_SUIT_11_5;
            desc += L.CALC_JIGSAW_REWARD_SUIT_11_6;
            desc += L.CALC_JIGSAW_REWARD_SUIT_11_7;
            desc += L.CALC_JIGSAW_REWARD_SUIT_11_8;
            desc += L.CALC_JIGSAW_REWARD_SUIT_11_9;
            desc += L.CALC_JIGSAW_REWARD_SUIT_11_10;
            desc += L.CALC_JIGSAW_REWARD_SUIT_11_11;
            desc += L.CALC_JIGSAW_REWARD_SUIT_11_12;
            desc += L.CALC_JIGSAW_REWARD_SUIT_11_13;
        }
        // Tested on its own rather than as an else branch; because own cannot equal both 0 and 1,
        // only one of the first two sets can be appended.
        if( own == 1) {
            desc += L.CALC_JIGSAW_REWARD_SUIT_11_14;
            desc += L.CALC_JIGSAW_REWARD_SUIT_11_15;
            desc += L.CALC_JIGSAW_REWARD_SUIT_11_16;
            desc += L.CALC_JIGSAW_REWARD_SUIT_11_17;
            desc += L.CALC_JIGSAW_REWARD_SUIT_11_18;
            desc += L.CALC_JIGSAW_REWARD_SUIT_11_19;
            desc += L.CALC_JIGSAW_REWARD_SUIT_11_20;
            desc += L.CALC_JIGSAW_REWARD_SUIT_11_21;
            desc += L.CALC_JIGSAW_REWARD_SUIT_11_22;
            desc += L.CALC_JIGSAW_REWARD_SUIT_11_23;
            desc += L.CALC_JIGSAW_REWARD_SUIT_11_24;
            desc += L.CALC_JIGSAW_REWARD_SUIT_11_25;
            desc += L.CALC_JIGSAW_REWARD_SUIT_11_26;
        }
        if(own >= 2) {
            desc += L.CALC_JIGSAW_REWARD_SUIT_11_27;
            desc += L.CALC_JIGSAW_REWARD_SUIT_11_28;
            desc += L.CALC_JIGSAW_REWARD_SUIT_11_29;
            desc += L.CALC_JIGSAW_REWARD_SUIT_11_30;
            desc += L.CALC_JIGSAW_REWARD_SUIT_11_31;
            desc += L.CALC_JIGSAW_REWARD_SUIT_11_32;
            desc += L.CALC_JIGSAW_REWARD_SUIT_11_33;
            desc += L.CALC_JIGSAW_REWARD_SUIT_11_34;
            desc += L.CALC_JIGSAW_REWARD_SUIT_11_35;
            desc += L.CALC_JIGSAW_REWARD_SUIT_11_36;
            desc += L.CALC_JIGSAW_REWARD_SUIT_11_37;
            desc += L.CALC_JIGSAW_REWARD_SUIT_11_38;
            desc += L.CALC_JIGSAW_REWARD_SUIT_11_39;
        }
            
        return desc;
    }

/// <summary>
/// Ten members per set, as in suit 1: own 0 appends 1 to 10, own 1 appends 11 to 20, own 2 or more
/// appends 21 to 30, and a negative own leaves the text empty.
/// </summary>
static object CALC_JIGSAW_REWARD_SUIT_12(int own) {
        string desc = string.Empty;
        if( own == 0) {
            desc += L.CALC_JIGSAW_REWARD_SUIT_12_1;
            desc += L.CALC_JIGSAW_REWARD_SUIT_12_2;
            desc += L.CALC_JIGSAW_REWARD_SUIT_12_3;
            desc += L.CALC_JIGSAW_REWARD_SUIT_12_4;
            desc += L.CALC_JIGSAW_REWARD_SUIT_12_5;
            desc += L.CALC_JIGSAW_REWARD_SUIT_12_6;
            desc += L.CALC_JIGSAW_REWARD_SUIT_12_7;
            desc += L.CALC_JIGSAW_REWARD_SUIT_12_8;
            desc += L.CALC_JIGSAW_REWARD_SUIT_12_9;
            desc += L.CALC_JIGSAW_REWARD_SUIT_12_10;
        }
        if( own == 1) {
            desc += L.CALC_JIGSAW_REWARD_SUIT_12_11;
            desc += L.CALC_JIGSAW_REWARD_SUIT_12_12;
            desc += L.CALC_JIGSAW_REWARD_SUIT_12_13;
            desc += L.CALC_JIGSAW_REWARD_SUIT_12_14;
            desc += L.CALC_JIGSAW_REWARD_SUIT_12_15;
            desc += L.CALC_JIGSAW_REWARD_SUIT_12_16;
            desc += L.CALC_JIGSAW_REWARD_SUIT_12_17;
            desc += L.CALC_JIGSAW_REWARD_SUIT_12_18;
            desc += L.CALC_JIGSAW_REWARD_SUIT_12_19;
            desc += L.CALC_JIGSAW_REWARD_SUIT_12_20;
        }
        if(own >= 2) {
            desc += L.CALC_JIGSAW_REWARD_SUIT_12_21;
            desc += L.CALC_JIGSAW_REWARD_SUIT_12_22;
            desc += L.CALC_JIGSAW_REWARD_SUIT_12_23;
            desc += L.CALC_JIGSAW_REWARD_SUIT_12_24;
            desc += L.CALC_JIGSAW_REWARD_SUIT_12_25;
            desc += L.CALC_JIGSAW_REWARD_SUIT_12_26;
            desc += L.CALC_JIGSAW_REWARD_SUIT_12_27;
            desc += L.CALC_JIGSAW_REWARD_SUIT_12_28;
            desc += L.CALC_JIGSAW_REWARD_SUIT_12_29;
            desc += L.CALC_JIGSAW_REWARD_SUIT_12_30;
        }
            
        return desc;
    }

/// <summary>
/// Same ten-member layout as suit 12: 1 to 10 for own 0, 11 to 20 for own 1, 21 to 30 for own 2 or
/// more, and an empty string for a negative own.
/// </summary>
static object CALC_JIGSAW_REWARD_SUIT_13(int own) {
        string desc = string.Empty;
        if( own == 0) {
            desc += L.CALC_JIGSAW_REWARD_SUIT_13_1;
            desc += L.CALC_JIGSAW_REWARD_SUIT_13_2;
            desc += L.CALC_JIGSAW_REWARD_SUIT_13_3;
            desc += L.CALC_JIGSAW_REWARD_SUIT_13_4;
            desc += L.CALC_JIGSAW_REWARD_SUIT_13_5;
            desc += L.CALC_JIGSAW_REWARD_SUIT_13_6;
            desc += L.CALC_JIGSAW_REWARD_SUIT_13_7;
            desc += L.CALC_JIGSAW_REWARD_SUIT_13_8;
            desc += L.CALC_JIGSAW_REWARD_SUIT_13_9;
            desc += L.CALC_JIGSAW_REWARD_SUIT_13_10;
        }
        if( own == 1) {
            desc += L.CALC_JIGSAW_REWARD_SUIT_13_11;
            desc += L.CALC_JIGSAW_REWARD_SUIT_13_12;
            desc += L.CALC_JIGSAW_REWARD_SUIT_13_13;
            desc += L.CALC_JIGSAW_REWARD_SUIT_13_14;
            desc += L.CALC_JIGSAW_REWARD_SUIT_13_15;
            desc += L.CALC_JIGSAW_REWARD_SUIT_13_16;
            desc += L.CALC_JIGSAW_REWARD_SUIT_13_17;
            desc += L.CALC_JIGSAW_REWARD_SUIT_13_18;
            desc += L.CALC_JIGSAW_REWARD_SUIT_13_19;
            desc += L.CALC_JIGSAW_REWARD_SUIT_13_20;
        }
        if(own >= 2) {
            desc += L.CALC_JIGSAW_REWARD_SUIT_13_21;
            desc += L.CALC_JIGSAW_REWARD_SUIT_13_22;
            desc += L.CALC_JIGSAW_REWARD_SUIT_13_23;
            desc += L.CALC_JIGSAW_REWARD_SUIT_13_24;
            desc += L.CALC_JIGSAW_REWARD_SUIT_13_25;
            desc += L.CALC_JIGSAW_REWARD_SUIT_13_26;
            desc += L.CALC_JIGSAW_REWARD_SUIT_13_27;
            desc += L.CALC_JIGSAW_REWARD_SUIT_13_28;
            desc += L.CALC_JIGSAW_REWARD_SUIT_13_29;
            desc += L.CALC_JIGSAW_REWARD_SUIT_13_30;
        }
            
        return desc;
    }

/// <summary>
/// Thirteen members per set: own 0 appends 1 to 13, own 1 appends 14 to 26, own 2 or more appends
/// 27 to 39, and a negative own returns an empty string.
/// </summary>
static object CALC_JIGSAW_REWARD_SUIT_14(int own) {
        string desc = string.Empty;
        if( own == 0) {
            desc += L.CALC_JIGSAW_REWARD_SUIT_14_1;
            desc += L.CALC_JIGSAW_REWARD_SUIT_14_2;
            desc += L.CALC_JIGSAW_REWARD_SUIT_14_3;
            desc += L.CALC_JIGSAW_REWARD_SUIT_14_4;
            desc += L.CALC_JIGSAW_REWARD_SUIT_14_5;
            desc += L.CALC_JIGSAW_REWARD_SUIT_14_6;
            desc += L.CALC_JIGSAW_REWARD_SUIT_14_7;
            desc += L.CALC_JIGSAW_REWARD_SUIT_14_8;
            desc += L.CALC_JIGSAW_REWARD_SUIT_14_9;
            desc += L.CALC_JIGSAW_REWARD_SUIT_14_10;
            desc += L.CALC_JIGSAW_REWARD_SUIT_14_11;
            desc += L.CALC_JIGSAW_REWARD_SUIT_14_12;
            desc += L.CALC_JIGSAW_REWARD_SUIT_14_13;
        }
        if( own == 1) {
            desc += L.CALC_JIGSAW_REWARD_SUIT_14_14;
            desc += L.CALC_JIGSAW_REWARD_SUIT_14_15;
            desc += L.CALC_JIGSAW_REWARD_SUIT_14_16;
            desc += L.CALC_JIGSAW_REWARD_SUIT_14_17;
            desc += L.CALC_JIGSAW_REWARD_SUIT_14_18;
            desc += L.CALC_JIGSAW_REWARD_SUIT_14_19;
            desc += L.CALC_JIGSAW_REWARD_SUIT_14_20;
            desc += L.CALC_JIGSAW_REWARD_SUIT_14_21;
            desc += L.CALC_JIGSAW_REWARD_SUIT_14_22;
            desc += L.CALC_JIGSAW_REWARD_SUIT_14_23;
            desc += L.CALC_JIGSAW_REWARD_SUIT_14_24;
            desc += L.CALC_JIGSAW_REWARD_SUIT_14_25;
            desc += L.CALC_JIGSAW_REWARD_SUIT_14_26;
        }
        if(own >= 2) {
            desc += L.CALC_JIGSAW_REWARD_SUIT_14_27;
            desc += L.CALC_JIGSAW_REWARD_SUIT_14_28;
            desc += L.CALC_JIGSAW_REWARD_SUIT_14_29;
            desc += L.CALC_JIGSAW_REWARD_SUIT_14_30;
            desc += L.CALC_JIGSAW_REWARD_SUIT_14_31;
            desc += L.CALC_JIGSAW_REWARD_SUIT_14_32;
            desc += L.CALC_JIGSAW_REWARD_SUIT_14_33;
            desc += L.CALC_JIGSAW_REWARD_SUIT_14_34;
            desc += L.CALC_JIGSAW_REWARD_SUIT_14_35;
            desc += L.CALC_JIGSAW_REWARD_SUIT_14_36;
            desc += L.CALC_JIGSAW_REWARD_SUIT_14_37;
            desc += L.CALC_JIGSAW_REWARD_SUIT_14_38;
            desc += L.CALC_JIGSAW_REWARD_SUIT_14_39;
        }
            
        return desc;
    }

/// <summary>
/// Same thirteen-member layout as suit 14: 1 to 13, 14 to 26 and 27 to 39 for own 0, 1 and 2 or
/// more, and nothing for a negative own.
/// </summary>
static object CALC_JIGSAW_REWARD_SUIT_15(int own) {
        string desc = string.Empty;
        if( own == 0) {
            desc += L.CALC_JIGSAW_REWARD_SUIT_15_1;
            desc += L.CALC_JIGSAW_REWARD_SUIT_15_2;
            desc += L.CALC_JIGSAW_REWARD_SUIT_15_3;
            desc += L.CALC_JIGSAW_REWARD_SUIT_15_4;
            desc += L.CALC_JIGSAW_REWARD_SUIT_15_5;
            desc += L.CALC_JIGSAW_REWARD_SUIT_15_6;
            desc += L.CALC_JIGSAW_REWARD_SUIT_15_7;
            desc += L.CALC_JIGSAW_REWARD_SUIT_15_8;
            desc += L.CALC_JIGSAW_REWARD_SUIT_15_9;
            desc += L.CALC_JIGSAW_REWARD_SUIT_15_10;
            desc += L.CALC_JIGSAW_REWARD_SUIT_15_11;
            desc += L.CALC_JIGSAW_REWARD_SUIT_15_12;
            desc += L.CALC_JIGSAW_REWARD_SUIT_15_13;
        }
        if( own == 1) {
            desc += L.CALC_JIGSAW_REWARD_SUIT_15_14;
            desc += L.CALC_JIGSAW_REWARD_SUIT_15_15;
            desc += L.CALC_JIGSAW_REWARD_SUIT_15_16;
            desc += L.CALC_JIGSAW_REWARD_SUIT_15_17;
            desc += L.CALC_JIGSAW_REWARD_SUIT_15_18;
            desc += L.CALC_JIGSAW_REWARD_SUIT_15_19;
            desc += L.CALC_JIGSAW_REWARD_SUIT_15_20;
            desc += L.CALC_JIGSAW_REWARD_SUIT_15_21;
            desc += L.CALC_JIGSAW_REWARD_SUIT_15_22;
            desc += L.CALC_JIGSAW_REWARD_SUIT_15_23;
            desc += L.CALC_JIGSAW_REWARD_SUIT_15_24;
            desc += L.CALC_JIGSAW_REWARD_SUIT_15_25;
            desc += L.CALC_JIGSAW_REWARD_SUIT_15_26;
        }
        if(own >= 2) {
            desc += L.CALC_JIGSAW_REWARD_SUIT_15_27;
            desc += L.CALC_JIGSAW_REWARD_SUIT_15_28;
            desc += L.CALC_JIGSAW_REWARD_SUIT_15_29;
            desc += L.CALC_JIGSAW_REWARD_SUIT_15_30;
            desc += L.CALC_JIGSAW_REWARD_SUIT_15_31;
            desc += L.CALC_JIGSAW_REWARD_SUIT_15_32;
            desc += L.CALC_JIGSAW_REWARD_SUIT_15_33;
            desc += L.CALC_JIGSAW_REWARD_SUIT_15_34;
            desc += L.CALC_JIGSAW_REWARD_SUIT_15_35;
            desc += L.CALC_JIGSAW_REWARD_SUIT_15_36;
            desc += L.CALC_JIGSAW_REWARD_SUIT_15_37;
            desc += L.CALC_JIGSAW_REWARD_SUIT_15_38;
            desc += L.CALC_JIGSAW_REWARD_SUIT_15_39;
        }
            
        return desc;
    }

/// <summary>
/// Does not branch on own and appends members 1 to 7 in order, so the text is the same for every
/// own value, including negative ones.
/// </summary>
static object CALC_JIGSAW_REWARD_SUIT_16(int own) {
        string desc = string.Empty;
        desc += L.CALC_JIGSAW_REWARD_SUIT_16_1;
            desc += L.CALC_JIGSAW_REWARD_SUIT_16_2;
            desc += L.CALC_JIGSAW_REWARD_SUIT_16_3;
            desc += L.CALC_JIGSAW_REWARD_SUIT_16_4;
            desc += L.CALC_JIGSAW_REWARD_SUIT_16_5;
            desc += L.CALC_JIGSAW_REWARD_SUIT_16_6;
            desc += L.CALC_JIGSAW_REWARD_SUIT_16_7;
        return desc;
    }

/// <summary>
/// Does not branch on own and appends seventeen members in a fixed order. Member 13 is used as a
/// format string filled with a number derived from the user's level: the level goes to the
/// CALC_LEVEL_MAX_HP formula, and 35 percent of that result, truncated, is inserted.
/// </summary>
static object CALC_JIGSAW_REWARD_SUIT_17(int own) {
        string desc = string.Empty;
        // Read on every call, so the text follows the user's level at the moment it is built.
        int level = Logic.ME.user.Query<int>("level");
        int hp = Formula<int>("CALC_LEVEL_MAX_HP", level);
        // 0.35 makes the product a double, and the int cast truncates toward zero: a formula
        // result of 1000 gives 350, 999 gives 349.65 and then 349, and 2 gives 0.
        int reward = (int)(0.35 * hp);
        desc += L.CALC_JIGSAW_REWARD_SUIT_17_1;
        desc += L.CALC_JIGSAW_REWARD_SUIT_17_2;
        desc += L.CALC_JIGSAW_REWARD_SUIT_17_3;
        desc += L.CALC_JIGSAW_REWARD_SUIT_17_4;
        desc += L.CALC_JIGSAW_REWARD_SUIT_17_5;
        desc += L.CALC_JIGSAW_REWARD_SUIT_17_6;
        desc += L.CALC_JIGSAW_REWARD_SUIT_17_7;
        desc += L.CALC_JIGSAW_REWARD_SUIT_17_8;
        desc += L.CALC_JIGSAW_REWARD_SUIT_17_9;
        desc += L.CALC_JIGSAW_REWARD_SUIT_17_10;
        desc += L.CALC_JIGSAW_REWARD_SUIT_17_11;
        desc += L.CALC_JIGSAW_REWARD_SUIT_17_12;
        // string.Format inserts reward at placeholder {0} of this member; if the member referred
        // to an index above 0 such as {1}, Format would throw a FormatException.
        desc += string.Format(L.CALC_JIGSAW_REWARD_SUIT_17_13, reward);
        desc += L.CALC_JIGSAW_REWARD_SUIT_17_14;
        desc += L.CALC_JIGSAW_REWARD_SUIT_17_15;
        desc += L.CALC_JIGSAW_REWARD_SUIT_17_16;
        desc += L.CALC_JIGSAW_REWARD_SUIT_17_17;
        return desc;
    }

/// <summary>
/// Does not branch on own and always appends members 1 to 7 in order.
/// </summary>
static object CALC_JIGSAW_REWARD_SUIT_18(int own) {
        string desc = string.Empty;
        desc += L.CALC_JIGSAW_REWARD_SUIT_18_1;
            desc += L.CALC_JIGSAW_REWARD_SUIT_18_2;
            desc += L.CALC_JIGSAW_REWARD_SUIT_18_3;
            desc += L.CALC_JIGSAW_REWARD_SUIT_18_4;
            desc += L.CALC_JIGSAW_REWARD_SUIT_18_5;
            desc += L.CALC_JIGSAW_REWARD_SUIT_18_6;
            desc += L.CALC_JIGSAW_REWARD_SUIT_18_7;
        return desc;
    }

/// <summary>
/// Does not branch on own; the text is always members 1, 2 and 3 joined in that order.
/// </summary>
static object CALC_JIGSAW_REWARD_SUIT_19(int own) {
        string desc = string.Empty;
        desc += L.CALC_JIGSAW_REWARD_SUIT_19_1;
            desc += L.CALC_JIGSAW_REWARD_SUIT_19_2;
            desc += L.CALC_JIGSAW_REWARD_SUIT_19_3;
        return desc;
    }

/// <summary>
/// Ten members per set, as in suit 1: own 0 appends 1 to 10, own 1 appends 11 to 20, own 2 or more
/// appends 21 to 30, and a negative own returns an empty string.
/// </summary>
static object CALC_JIGSAW_REWARD_SUIT_2(int own) {
        string desc = string.Empty;
        if( own == 0) {
            desc += L.CALC_JIGSAW_REWARD_SUIT_2_1;
            desc += L.CALC_JIGSAW_REWARD_SUIT_2_2;
            desc += L.CALC_JIGSAW_REWARD_SUIT_2_3;
            desc += L.CALC_JIGSAW_REWARD_SUIT_2_4;
            desc += L.CALC_JIGSAW_REWARD_SUIT_2_5;
            desc += L.CALC_JIGSAW_REWARD_SUIT_2_6;
            desc += L.CALC_JIGSAW_REWARD_SUIT_2_7;
            desc += L.CALC_JIGSAW_REWARD_SUIT_2_8;
            desc += L.CALC_JIGSAW_REWARD_SUIT_2_9;
            desc += L.CALC_JIGSAW_REWARD_SUIT_2_10;
        }
        if( own == 1) {
            desc += L.CALC_JIGSAW_REWARD_SUIT_2_11;
            desc += L.CALC_JIGSAW_REWARD_SUIT_2_12;
            desc += L.CALC_JIGSAW_REWARD_SUIT_2_13;
            desc += L.CALC_JIGSAW_REWARD_SUIT_2_14;
            desc += L.CALC_JIGSAW_REWARD_SUIT_2_15;
            desc += L.CALC_JIGSAW_REWARD_SUIT_2_16;
            desc += L.CALC_JIGSAW_REWARD_SUIT_2_17;
            desc += L.CALC_JIGSAW_REWARD_SUIT_2_18;
            desc += L.CALC_JIGSAW_REWARD_SUIT_2_19;
            desc += L.CALC_JIGSAW_REWARD_SUIT_2_20;
        }
        if(own >= 2) {
            desc += L.CALC_JIGSAW_REWARD_SUIT_2_21;
            desc += L.CALC_JIGSAW_REWARD_SUIT_2_22;
            desc += L.CALC_JIGSAW_REWARD_SUIT_2_23;
            desc += L.CALC_JIGSAW_REWARD_SUIT_2_24;
            desc += L.CALC_JIGSAW_REWARD_SUIT_2_25;
            desc += L.CALC_JIGSAW_REWARD_SUIT_2_26;
            desc += L.CALC_JIGSAW_REWARD_SUIT_2_27;
            desc += L.CALC_JIGSAW_REWARD_SUIT_2_28;
            desc += L.CALC_JIGSAW_REWARD_SUIT_2_29;
            desc += L.CALC_JIGSAW_REWARD_SUIT_2_30;
        }
            
        return desc;
    }

/// <summary>
/// Thirteen members per set: own 0 appends 1 to 13, own 1 appends 14 to 26, and own 2 or more
/// appends 27 to 39; a negative own matches no branch.
/// </summary>
static object CALC_JIGSAW_REWARD_SUIT_20(int own) {
        string desc = string.Empty;
        if( own == 0) {
            desc += L.CALC_JIGSAW_REWARD_SUIT_20_1;
            desc += L.CALC_JIGSAW_REWARD_SUIT_20_2;
            desc += L.CALC_JIGSAW_REWARD_SUIT_20_3;
            desc += L.CALC_JIGSAW_REWARD_SUIT_20_4;
            desc += L.CALC_JIGSAW_REWARD_SUIT_20_5;
            desc += L.CALC_JIGSAW_REWARD_SUIT_20_6;
            desc += L.CALC_JIGSAW_REWARD_SUIT_20_7;
            desc += L.CALC_JIGSAW_REWARD_SUIT_20_8;
            desc += L.CALC_JIGSAW_REWARD_SUIT_20_9;
            desc += L.CALC_JIGSAW_REWARD_SUIT_20_10;
            desc += L.CALC_JIGSAW_REWARD_SUIT_20_11;
            desc += L.CALC_JIGSAW_REWARD_SUIT_20_12;
            desc += L.CALC_JIGSAW_REWARD_SUIT_20_13;
        }
        if( own == 1) {
            desc += L.CALC_JIGSAW_REWARD_SUIT_20_14;
            desc += L.CALC_JIGSAW_REWARD_SUIT_20_15;
            desc += L.CALC_JIGSAW_REWARD_SUIT_20_16;
            desc += L.CALC_JIGSAW_REWARD_SUIT_20_17;
            desc += L.CALC_JIGSAW_REWARD_SUIT_20_18;
            desc += L.CALC_JIGSAW_REWARD_SUIT_20_19;
            desc += L.CALC_JIGSAW_REWARD_SUIT_20_20;
            desc += L.CALC_JIGSAW_REWARD_SUIT_20_21;
            desc += L.CALC_JIGSAW_REWARD_SUIT_20_22;
            desc += L.CALC_JIGSAW_REWARD_SUIT_20_23;
            desc += L.CALC_JIGSAW_REWARD_SUIT_20_24;
            desc += L.CALC_JIGSAW_REWARD_SUIT_20_25;
            desc += L.CALC_JIGSAW_REWARD_SUIT_20_26;
        }
        if(own >= 2) {
            desc += L.CALC_JIGSAW_REWARD_SUIT_20_27;
            desc += L.CALC_JIGSAW_REWARD_SUIT_20_28;
            desc += L.CALC_JIGSAW_REWARD_SUIT_20_29;
            desc += L.CALC_JIGSAW_REWARD_SUIT_20_30;
            desc += L.CALC_JIGSAW_REWARD_SUIT_20_31;
            desc += L.CALC_JIGSAW_REWARD_SUIT_20_32;
            desc += L.CALC_JIGSAW_REWARD_SUIT_20_33;
            desc += L.CALC_JIGSAW_REWARD_SUIT_20_34;
            desc += L.CALC_JIGSAW_REWARD_SUIT_20_35;
            desc += L.CALC_JIGSAW_REWARD_SUIT_20_36;
            desc += L.CALC_JIGSAW_REWARD_SUIT_20_37;
            desc += L.CALC_JIGSAW_REWARD_SUIT_20_38;
            desc += L.CALC_JIGSAW_REWARD_SUIT_20_39;
        }
            
        // When own was negative, nothing was appended and the empty starting string is returned.
        return desc;
    }

    #endregion
}
