/*
 * Each private static method here builds one string by starting from string.Empty and appending a
 * fixed run of members of L in ascending suffix order, then returns that string typed as object.
 * Every method takes an int own, but only the suit 6 and suit 48 methods read it. Those two choose
 * one of three ten-piece runs: one for own equal to 0, one for own equal to 1, and one for own of
 * 2 or more. The methods hold no state of their own and do not call each other, so they can be
 * called in any order, and the result depends only on own and the current values of the L members.
 * Because each one starts from string.Empty, the returned object is always a non-null string, even
 * when no branch is taken.
 */
using LitJson;

public partial class ScriptM
{
	/// <summary>
	/// Concatenates the 23 members suffixed _1 through _23, in that order, and returns the result.
	/// own is never read, so any value, including a negative one, gives the same text.
	/// </summary>
	private static object CALC_JIGSAW_REWARD_SUIT_39(int own)
	{
		// Starting from string.Empty rather than null means a non-null string comes back. Each +=
		// below creates a new string, because C# strings are immutable.
		string result = string.Empty;
		// In C# string concatenation a null operand adds nothing, so a null member drops out of
		// the text instead of throwing.
		result += L.CALC_JIGSAW_REWARD_SUIT_39_1;
		result += L.CALC_JIGSAW_REWARD_SUIT_39_2;
		result += L.CALC_JIGSAW_REWARD_SUIT_39_3;
		result += L.CALC_JIGSAW_REWARD_SUIT_39_4;
		result += L.CALC_JIGSAW_REWARD_SUIT_39_5;
		result += L.CALC_JIGSAW_REWARD_SUIT_39_6;
		result += L.CALC_JIGSAW_REWARD_SUIT_39_7;
		result += L.CALC_JIGSAW_REWARD_SUIT_39_8;
		result += L.CALC_JIGSAW_REWARD_SUIT_39_9;
		result += L.CALC_JIGSAW_REWARD_SUIT_39_10;
		result += L.CALC_JIGSAW_REWARD_SUIT_39_11;
		result += L.CALC_JIGSAW_REWARD_SUIT_39_12;
		result += L.CALC_JIGSAW_REWARD_SUIT_39_13;
		result += L.CALC_JIGSAW_REWARD_SUIT_39_14;
		result += L.CALC_JIGSAW_REWARD_SUIT_39_15;
		result += L.CALC_JIGSAW_REWARD_SUIT_39_16;
		result += L.CALC_JIGSAW_REWARD_SUIT_39_17;
		result += L.CALC_JIGSAW_REWARD_SUIT_39_18;
		result += L.CALC_JIGSAW_REWARD_SUIT_39_19;
		result += L.CALC_JIGSAW_REWARD_SUIT_39_20;
		result += L.CALC_JIGSAW_REWARD_SUIT_39_21;
		result += L.CALC_JIGSAW_REWARD_SUIT_39_22;
		result += L.CALC_JIGSAW_REWARD_SUIT_39_23;
		// The string leaves through the object return type, so a caller that needs string members
		// must cast it back.
		return result;
	}
	
	/// <summary>
	/// Same pattern with three pieces: the result is _1, then _2, then _3. For example, pieces A, B
	/// and C give ABC.
	/// </summary>
	private static object CALC_JIGSAW_REWARD_SUIT_4(int own)
	{
		string result = string.Empty;
		result += L.CALC_JIGSAW_REWARD_SUIT_4_1;
		result += L.CALC_JIGSAW_REWARD_SUIT_4_2;
		result += L.CALC_JIGSAW_REWARD_SUIT_4_3;
		return result;
	}
	
	/// <summary>
	/// Joins 22 pieces, _1 through _22, one += at a time. own is ignored.
	/// </summary>
	private static object CALC_JIGSAW_REWARD_SUIT_40(int own)
	{
		string result = string.Empty;
		result += L.CALC_JIGSAW_REWARD_SUIT_40_1;
		result += L.CALC_JIGSAW_REWARD_SUIT_40_2;
		result += L.CALC_JIGSAW_REWARD_SUIT_40_3;
		result += L.CALC_JIGSAW_REWARD_SUIT_40_4;
		result += L.CALC_JIGSAW_REWARD_SUIT_40_5;
		result += L.CALC_JIGSAW_REWARD_SUIT_40_6;
		result += L.CALC_JIGSAW_REWARD_SUIT_40_7;
		result += L.CALC_JIGSAW_REWARD_SUIT_40_8;
		result += L.CALC_JIGSAW_REWARD_SUIT_40_9;
		result += L.CALC_JIGSAW_REWARD_SUIT_40_10;
		result += L.CALC_JIGSAW_REWARD_SUIT_40_11;
		result += L.CALC_JIGSAW_REWARD_SUIT_40_12;
		result += L.CALC_JIGSAW_REWARD_SUIT_40_13;
		result += L.CALC_JIGSAW_REWARD_SUIT_40_14;
		result += L.CALC_JIGSAW_REWARD_SUIT_40_15;
		result += L.CALC_JIGSAW_REWARD_SUIT_40_16;
		result += L.CALC_JIGSAW_REWARD_SUIT_40_17;
		result += L.CALC_JIGSAW_REWARD_SUIT_40_18;
		result += L.CALC_JIGSAW_REWARD_SUIT_40_19;
		result += L.CALC_JIGSAW_REWARD_SUIT_40_20;
		result += L.CALC_JIGSAW_REWARD_SUIT_40_21;
		result += L.CALC_JIGSAW_REWARD_SUIT_40_22;
		return result;
	}
	
	/// <summary>
	/// Joins 22 pieces, _1 through _22. The order of the += lines is the order of the text, so
	/// swapping two lines swaps those two fragments in the result.
	/// </summary>
	private static object CALC_JIGSAW_REWARD_SUIT_41(int own)
	{
		string result = string.Empty;
		result += L.CALC_JIGSAW_REWARD_SUIT_41_1;
		result += L.CALC_JIGSAW_REWARD_SUIT_41_2;
		result += L.CALC_JIGSAW_REWARD_SUIT_41_3;
		result += L.CALC_JIGSAW_REWARD_SUIT_41_4;
		result += L.CALC_JIGSAW_REWARD_SUIT_41_5;
		result += L.CALC_JIGSAW_REWARD_SUIT_41_6;
		result += L.CALC_JIGSAW_REWARD_SUIT_41_7;
		result += L.CALC_JIGSAW_REWARD_SUIT_41_8;
		result += L.CALC_JIGSAW_REWARD_SUIT_41_9;
		result += L.CALC_JIGSAW_REWARD_SUIT_41_10;
		result += L.CALC_JIGSAW_REWARD_SUIT_41_11;
		result += L.CALC_JIGSAW_REWARD_SUIT_41_12;
		result += L.CALC_JIGSAW_REWARD_SUIT_41_13;
		result += L.CALC_JIGSAW_REWARD_SUIT_41_14;
		result += L.CALC_JIGSAW_REWARD_SUIT_41_15;
		result += L.CALC_JIGSAW_REWARD_SUIT_41_16;
		result += L.CALC_JIGSAW_REWARD_SUIT_41_17;
		result += L.CALC_JIGSAW_REWARD_SUIT_41_18;
		result += L.CALC_JIGSAW_REWARD_SUIT_41_19;
		result += L.CALC_JIGSAW_REWARD_SUIT_41_20;
		result += L.CALC_JIGSAW_REWARD_SUIT_41_21;
		result += L.CALC_JIGSAW_REWARD_SUIT_41_22;
		return result;
	}
	
	/// <summary>
	/// Four pieces, _1 to _4. The parameter is accepted but not read, giving the same signature as
	/// the two methods that do branch on it.
	/// </summary>
	private static object CALC_JIGSAW_REWARD_SUIT_42(int own)
	{
		string result = string.Empty;
		result += L.CALC_JIGSAW_REWARD_SUIT_42_1;
		result += L.CALC_JIGSAW_REWARD_SUIT_42_2;
		result += L.CALC_JIGSAW_REWARD_SUIT_42_3;
		result += L.CALC_JIGSAW_REWARD_SUIT_42_4;
		return result;
	}
	
	/// <summary>
	/// Seven pieces, _1 to _7, with no dependence on own.
	/// </summary>
	private static object CALC_JIGSAW_REWARD_SUIT_43(int own)
	{
		string result = string.Empty;
		result += L.CALC_JIGSAW_REWARD_SUIT_43_1;
		result += L.CALC_JIGSAW_REWARD_SUIT_43_2;
		result += L.CALC_JIGSAW_REWARD_SUIT_43_3;
		result += L.CALC_JIGSAW_REWARD_SUIT_43_4;
		result += L.CALC_JIGSAW_REWARD_SUIT_43_5;
		result += L.CALC_JIGSAW_REWARD_SUIT_43_6;
		result += L.CALC_JIGSAW_REWARD_SUIT_43_7;
		return result;
	}
	
	/// <summary>
	/// Seventeen pieces, _1 to _17, appended in ascending order.
	/// </summary>
	private static object CALC_JIGSAW_REWARD_SUIT_44(int own)
	{
		string result = string.Empty;
		result += L.CALC_JIGSAW_REWARD_SUIT_44_1;
		result += L.CALC_JIGSAW_REWARD_SUIT_44_2;
		result += L.CALC_JIGSAW_REWARD_SUIT_44_3;
		result += L.CALC_JIGSAW_REWARD_SUIT_44_4;
		result += L.CALC_JIGSAW_REWARD_SUIT_44_5;
		result += L.CALC_JIGSAW_REWARD_SUIT_44_6;
		result += L.CALC_JIGSAW_REWARD_SUIT_44_7;
		result += L.CALC_JIGSAW_REWARD_SUIT_44_8;
		result += L.CALC_JIGSAW_REWARD_SUIT_44_9;
		result += L.CALC_JIGSAW_REWARD_SUIT_44_10;
		result += L.CALC_JIGSAW_REWARD_SUIT_44_11;
		result += L.CALC_JIGSAW_REWARD_SUIT_44_12;
		result += L.CALC_JIGSAW_REWARD_SUIT_44_13;
		result += L.CALC_JIGSAW_REWARD_SUIT_44_14;
		result += L.CALC_JIGSAW_REWARD_SUIT_44_15;
		result += L.CALC_JIGSAW_REWARD_SUIT_44_16;
		result += L.CALC_JIGSAW_REWARD_SUIT_44_17;
		return result;
	}
	
	/// <summary>
	/// Seven pieces, _1 to _7. The suit 43, 46, 63, 65, 66 and 68 methods append runs of the same
	/// length, but each reads its own set of members.
	/// </summary>
	private static object CALC_JIGSAW_REWARD_SUIT_45(int own)
	{
		string result = string.Empty;
		result += L.CALC_JIGSAW_REWARD_SUIT_45_1;
		result += L.CALC_JIGSAW_REWARD_SUIT_45_2;
		result += L.CALC_JIGSAW_REWARD_SUIT_45_3;
		result += L.CALC_JIGSAW_REWARD_SUIT_45_4;
		result += L.CALC_JIGSAW_REWARD_SUIT_45_5;
		result += L.CALC_JIGSAW_REWARD_SUIT_45_6;
		result += L.CALC_JIGSAW_REWARD_SUIT_45_7;
		return result;
	}
	
	/// <summary>
	/// Seven pieces, _1 to _7. own has no effect.
	/// </summary>
	private static object CALC_JIGSAW_REWARD_SUIT_46(int own)
	{
		string result = string.Empty;
		result += L.CALC_JIGSAW_REWARD_SUIT_46_1;
		result += L.CALC_JIGSAW_REWARD_SUIT_46_2;
		result += L.CALC_JIGSAW_REWARD_SUIT_46_3;
		result += L.CALC_JIGSAW_REWARD_SUIT_46_4;
		result += L.CALC_JIGSAW_REWARD_SUIT_46_5;
		result += L.CALC_JIGSAW_REWARD_SUIT_46_6;
		result += L.CALC_JIGSAW_REWARD_SUIT_46_7;
		return result;
	}
	
	/// <summary>
	/// Three pieces, _1 to _3, the same length as the suit 4 and suit 5 methods.
	/// </summary>
	private static object CALC_JIGSAW_REWARD_SUIT_47(int own)
	{
		string result = string.Empty;
		result += L.CALC_JIGSAW_REWARD_SUIT_47_1;
		result += L.CALC_JIGSAW_REWARD_SUIT_47_2;
		result += L.CALC_JIGSAW_REWARD_SUIT_47_3;
		return result;
	}
	
	/// <summary>
	/// Picks one of three ten-piece runs by own: 0 selects _1 to _10, 1 selects _11 to _20, and 2
	/// or more selects _21 to _30.
	/// </summary>
	private static object CALC_JIGSAW_REWARD_SUIT_48(int own)
	{
		string result = string.Empty;
		// The three tests are separate ifs rather than else-ifs, but their conditions cannot
		// overlap, so at most one run is appended. For own = 3, the first two tests fail and only
		// the last passes, so the text is _21 through _30.
		if (own == 0)
		{
			result += L.CALC_JIGSAW_REWARD_SUIT_48_1;
			result += L.CALC_JIGSAW_REWARD_SUIT_48_2;
			result += L.CALC_JIGSAW_REWARD_SUIT_48_3;
			result += L.CALC_JIGSAW_REWARD_SUIT_48_4;
			result += L.CALC_JIGSAW_REWARD_SUIT_48_5;
			result += L.CALC_JIGSAW_REWARD_SUIT_48_6;
			result += L.CALC_JIGSAW_REWARD_SUIT_48_7;
			result += L.CALC_JIGSAW_REWARD_SUIT_48_8;
			result += L.CALC_JIGSAW_REWARD_SUIT_48_9;
			result += L.CALC_JIGSAW_REWARD_SUIT_48_10;
		}
		// own == 1 selects the middle run, _11 through _20. Since own == 0 has already been tested
		// and the conditions are exclusive, the two runs are never joined together.
		if (own == 1)
		{
			result += L.CALC_JIGSAW_REWARD_SUIT_48_11;
			result += L.CALC_JIGSAW_REWARD_SUIT_48_12;
			result += L.CALC_JIGSAW_REWARD_SUIT_48_13;
			result += L.CALC_JIGSAW_REWARD_SUIT_48_14;
			result += L.CALC_JIGSAW_REWARD_SUIT_48_15;
			result += L.CALC_JIGSAW_REWARD_SUIT_48_16;
			result += L.CALC_JIGSAW_REWARD_SUIT_48_17;
			result += L.CALC_JIGSAW_REWARD_SUIT_48_18;
			result += L.CALC_JIGSAW_REWARD_SUIT_48_19;
			result += L.CALC_JIGSAW_REWARD_SUIT_48_20;
		}
		// Every value from 2 up to int.MaxValue lands here, so own = 2 and own = 500 both produce
		// the same text.
		if (own >= 2)
		{
			result += L.CALC_JIGSAW_REWARD_SUIT_48_21;
			result += L.CALC_JIGSAW_REWARD_SUIT_48_22;
			result += L.CALC_JIGSAW_REWARD_SUIT_48_23;
			result += L.CALC_JIGSAW_REWARD_SUIT_48_24;
			result += L.CALC_JIGSAW_REWARD_SUIT_48_25;
			result += L.CALC_JIGSAW_REWARD_SUIT_48_26;
			result += L.CALC_JIGSAW_REWARD_SUIT_48_27;
			result += L.CALC_JIGSAW_REWARD_SUIT_48_28;
			result += L.CALC_JIGSAW_REWARD_SUIT_48_29;
			result += L.CALC_JIGSAW_REWARD_SUIT_48_30;
		}
		// A negative own matches none of the three tests, so the method returns the empty string
		// it started with.
		return result;
	}
	
	/// <summary>
	/// Four pieces, _1 to _4. The suit 42 and suit 50 through 53 methods have the same four-piece
	/// shape.
	/// </summary>
	private static object CALC_JIGSAW_REWARD_SUIT_49(int own)
	{
		string result = string.Empty;
		result += L.CALC_JIGSAW_REWARD_SUIT_49_1;
		result += L.CALC_JIGSAW_REWARD_SUIT_49_2;
		result += L.CALC_JIGSAW_REWARD_SUIT_49_3;
		result += L.CALC_JIGSAW_REWARD_SUIT_49_4;
		return result;
	}
	
	/// <summary>
	/// Three pieces, _1 to _3, independent of own.
	/// </summary>
	private static object CALC_JIGSAW_REWARD_SUIT_5(int own)
	{
		string result = string.Empty;
		result += L.CALC_JIGSAW_REWARD_SUIT_5_1;
		result += L.CALC_JIGSAW_REWARD_SUIT_5_2;
		result += L.CALC_JIGSAW_REWARD_SUIT_5_3;
		return result;
	}
	
	/// <summary>
	/// Four pieces, _1 to _4, concatenated in order.
	/// </summary>
	private static object CALC_JIGSAW_REWARD_SUIT_50(int own)
	{
		string result = string.Empty;
		result += L.CALC_JIGSAW_REWARD_SUIT_50_1;
		result += L.CALC_JIGSAW_REWARD_SUIT_50_2;
		result += L.CALC_JIGSAW_REWARD_SUIT_50_3;
		result += L.CALC_JIGSAW_REWARD_SUIT_50_4;
		return result;
	}
	
	/// <summary>
	/// Four pieces, _1 to _4. own is not read.
	/// </summary>
	private static object CALC_JIGSAW_REWARD_SUIT_51(int own)
	{
		string result = string.Empty;
		result += L.CALC_JIGSAW_REWARD_SUIT_51_1;
		result += L.CALC_JIGSAW_REWARD_SUIT_51_2;
		result += L.CALC_JIGSAW_REWARD_SUIT_51_3;
		result += L.CALC_JIGSAW_REWARD_SUIT_51_4;
		return result;
	}
	
	/// <summary>
	/// Four pieces, _1 to _4, with no branch.
	/// </summary>
	private static object CALC_JIGSAW_REWARD_SUIT_52(int own)
	{
		string result = string.Empty;
		result += L.CALC_JIGSAW_REWARD_SUIT_52_1;
		result += L.CALC_JIGSAW_REWARD_SUIT_52_2;
		result += L.CALC_JIGSAW_REWARD_SUIT_52_3;
		result += L.CALC_JIGSAW_REWARD_SUIT_52_4;
		return result;
	}
	
	/// <summary>
	/// Four pieces, _1 to _4, appended one after another.
	/// </summary>
	private static object CALC_JIGSAW_REWARD_SUIT_53(int own)
	{
		string result = string.Empty;
		result += L.CALC_JIGSAW_REWARD_SUIT_53_1;
		result += L.CALC_JIGSAW_REWARD_SUIT_53_2;
		result += L.CALC_JIGSAW_REWARD_SUIT_53_3;
		result += L.CALC_JIGSAW_REWARD_SUIT_53_4;
		return result;
	}
	
	/// <summary>
	/// Ten pieces, _1 to _10, with no branch. The suit 55 through 58 and suit 69 methods also
	/// append ten members each.
	/// </summary>
	private static object CALC_JIGSAW_REWARD_SUIT_54(int own)
	{
		string result = string.Empty;
		result += L.CALC_JIGSAW_REWARD_SUIT_54_1;
		result += L.CALC_JIGSAW_REWARD_SUIT_54_2;
		result += L.CALC_JIGSAW_REWARD_SUIT_54_3;
		result += L.CALC_JIGSAW_REWARD_SUIT_54_4;
		result += L.CALC_JIGSAW_REWARD_SUIT_54_5;
		result += L.CALC_JIGSAW_REWARD_SUIT_54_6;
		result += L.CALC_JIGSAW_REWARD_SUIT_54_7;
		result += L.CALC_JIGSAW_REWARD_SUIT_54_8;
		result += L.CALC_JIGSAW_REWARD_SUIT_54_9;
		result += L.CALC_JIGSAW_REWARD_SUIT_54_10;
		return result;
	}
	
	/// <summary>
	/// Ten pieces, _1 to _10. own is ignored, unlike in the ten-per-branch suit 6 and suit 48
	/// methods.
	/// </summary>
	private static object CALC_JIGSAW_REWARD_SUIT_55(int own)
	{
		string result = string.Empty;
		result += L.CALC_JIGSAW_REWARD_SUIT_55_1;
		result += L.CALC_JIGSAW_REWARD_SUIT_55_2;
		result += L.CALC_JIGSAW_REWARD_SUIT_55_3;
		result += L.CALC_JIGSAW_REWARD_SUIT_55_4;
		result += L.CALC_JIGSAW_REWARD_SUIT_55_5;
		result += L.CALC_JIGSAW_REWARD_SUIT_55_6;
		result += L.CALC_JIGSAW_REWARD_SUIT_55_7;
		result += L.CALC_JIGSAW_REWARD_SUIT_55_8;
		result += L.CALC_JIGSAW_REWARD_SUIT_55_9;
		result += L.CALC_JIGSAW_REWARD_SUIT_55_10;
		return result;
	}
	
	/// <summary>
	/// Ten pieces, _1 to _10, in ascending suffix order.
	/// </summary>
	private static object CALC_JIGSAW_REWARD_SUIT_56(int own)
	{
		string result = string.Empty;
		result += L.CALC_JIGSAW_REWARD_SUIT_56_1;
		result += L.CALC_JIGSAW_REWARD_SUIT_56_2;
		result += L.CALC_JIGSAW_REWARD_SUIT_56_3;
		result += L.CALC_JIGSAW_REWARD_SUIT_56_4;
		result += L.CALC_JIGSAW_REWARD_SUIT_56_5;
		result += L.CALC_JIGSAW_REWARD_SUIT_56_6;
		result += L.CALC_JIGSAW_REWARD_SUIT_56_7;
		result += L.CALC_JIGSAW_REWARD_SUIT_56_8;
		result += L.CALC_JIGSAW_REWARD_SUIT_56_9;
		result += L.CALC_JIGSAW_REWARD_SUIT_56_10;
		return result;
	}
	
	/// <summary>
	/// Ten pieces, _1 to _10. The same text comes back for every own.
	/// </summary>
	private static object CALC_JIGSAW_REWARD_SUIT_57(int own)
	{
		string result = string.Empty;
		result += L.CALC_JIGSAW_REWARD_SUIT_57_1;
		result += L.CALC_JIGSAW_REWARD_SUIT_57_2;
		result += L.CALC_JIGSAW_REWARD_SUIT_57_3;
		result += L.CALC_JIGSAW_REWARD_SUIT_57_4;
		result += L.CALC_JIGSAW_REWARD_SUIT_57_5;
		result += L.CALC_JIGSAW_REWARD_SUIT_57_6;
		result += L.CALC_JIGSAW_REWARD_SUIT_57_7;
		result += L.CALC_JIGSAW_REWARD_SUIT_57_8;
		result += L.CALC_JIGSAW_REWARD_SUIT_57_9;
		result += L.CALC_JIGSAW_REWARD_SUIT_57_10;
		return result;
	}
	
	/// <summary>
	/// Ten pieces, _1 to _10, appended one at a time.
	/// </summary>
	private static object CALC_JIGSAW_REWARD_SUIT_58(int own)
	{
		string result = string.Empty;
		result += L.CALC_JIGSAW_REWARD_SUIT_58_1;
		result += L.CALC_JIGSAW_REWARD_SUIT_58_2;
		result += L.CALC_JIGSAW_REWARD_SUIT_58_3;
		result += L.CALC_JIGSAW_REWARD_SUIT_58_4;
		result += L.CALC_JIGSAW_REWARD_SUIT_58_5;
		result += L.CALC_JIGSAW_REWARD_SUIT_58_6;
		result += L.CALC_JIGSAW_REWARD_SUIT_58_7;
		result += L.CALC_JIGSAW_REWARD_SUIT_58_8;
		result += L.CALC_JIGSAW_REWARD_SUIT_58_9;
		result += L.CALC_JIGSAW_REWARD_SUIT_58_10;
		return result;
	}
	
	/// <summary>
	/// Twelve pieces, _1 to _12, joined in order.
	/// </summary>
	private static object CALC_JIGSAW_REWARD_SUIT_59(int own)
	{
		string result = string.Empty;
		result += L.CALC_JIGSAW_REWARD_SUIT_59_1;
		result += L.CALC_JIGSAW_REWARD_SUIT_59_2;
		result += L.CALC_JIGSAW_REWARD_SUIT_59_3;
		result += L.CALC_JIGSAW_REWARD_SUIT_59_4;
		result += L.CALC_JIGSAW_REWARD_SUIT_59_5;
		result += L.CALC_JIGSAW_REWARD_SUIT_59_6;
		result += L.CALC_JIGSAW_REWARD_SUIT_59_7;
		result += L.CALC_JIGSAW_REWARD_SUIT_59_8;
		result += L.CALC_JIGSAW_REWARD_SUIT_59_9;
		result += L.CALC_JIGSAW_REWARD_SUIT_59_10;
		result += L.CALC_JIGSAW_REWARD_SUIT_59_11;
		result += L.CALC_JIGSAW_REWARD_SUIT_59_12;
		return result;
	}
	
	/// <summary>
	/// Same three-way choice as the suit 48 method, over this suit's own members: own 0 gives _1 to
	/// _10, own 1 gives _11 to _20, own 2 or above gives _21 to _30, and a negative own gives an
	/// empty string.
	/// </summary>
	private static object CALC_JIGSAW_REWARD_SUIT_6(int own)
	{
		string result = string.Empty;
		// Exactly 0 picks the first ten members. The later tests also run, but they cannot match
		// once own is 0.
		if (own == 0)
		{
			result += L.CALC_JIGSAW_REWARD_SUIT_6_1;
			result += L.CALC_JIGSAW_REWARD_SUIT_6_2;
			result += L.CALC_JIGSAW_REWARD_SUIT_6_3;
			result += L.CALC_JIGSAW_REWARD_SUIT_6_4;
			result += L.CALC_JIGSAW_REWARD_SUIT_6_5;
			result += L.CALC_JIGSAW_REWARD_SUIT_6_6;
			result += L.CALC_JIGSAW_REWARD_SUIT_6_7;
			result += L.CALC_JIGSAW_REWARD_SUIT_6_8;
			result += L.CALC_JIGSAW_REWARD_SUIT_6_9;
			result += L.CALC_JIGSAW_REWARD_SUIT_6_10;
		}
		// own == 1 picks _11 to _20. Each branch appends ten members, so the suffix ranges do not
		// overlap.
		if (own == 1)
		{
			result += L.CALC_JIGSAW_REWARD_SUIT_6_11;
			result += L.CALC_JIGSAW_REWARD_SUIT_6_12;
			result += L.CALC_JIGSAW_REWARD_SUIT_6_13;
			result += L.CALC_JIGSAW_REWARD_SUIT_6_14;
			result += L.CALC_JIGSAW_REWARD_SUIT_6_15;
			result += L.CALC_JIGSAW_REWARD_SUIT_6_16;
			result += L.CALC_JIGSAW_REWARD_SUIT_6_17;
			result += L.CALC_JIGSAW_REWARD_SUIT_6_18;
			result += L.CALC_JIGSAW_REWARD_SUIT_6_19;
			result += L.CALC_JIGSAW_REWARD_SUIT_6_20;
		}
		// Any own of 2 or more, up to int.MaxValue, gets the last run. For own = 7, only this
		// block runs.
		if (own >= 2)
		{
			result += L.CALC_JIGSAW_REWARD_SUIT_6_21;
			result += L.CALC_JIGSAW_REWARD_SUIT_6_22;
			result += L.CALC_JIGSAW_REWARD_SUIT_6_23;
			result += L.CALC_JIGSAW_REWARD_SUIT_6_24;
			result += L.CALC_JIGSAW_REWARD_SUIT_6_25;
			result += L.CALC_JIGSAW_REWARD_SUIT_6_26;
			result += L.CALC_JIGSAW_REWARD_SUIT_6_27;
			result += L.CALC_JIGSAW_REWARD_SUIT_6_28;
			result += L.CALC_JIGSAW_REWARD_SUIT_6_29;
			result += L.CALC_JIGSAW_REWARD_SUIT_6_30;
		}
		// If no branch matched, which happens only for negative own, the result is still the empty
		// starting string rather than null.
		return result;
	}
	
	/// <summary>
	/// Six pieces, _1 to _6, the same length as the suit 62 method.
	/// </summary>
	private static object CALC_JIGSAW_REWARD_SUIT_60(int own)
	{
		string result = string.Empty;
		result += L.CALC_JIGSAW_REWARD_SUIT_60_1;
		result += L.CALC_JIGSAW_REWARD_SUIT_60_2;
		result += L.CALC_JIGSAW_REWARD_SUIT_60_3;
		result += L.CALC_JIGSAW_REWARD_SUIT_60_4;
		result += L.CALC_JIGSAW_REWARD_SUIT_60_5;
		result += L.CALC_JIGSAW_REWARD_SUIT_60_6;
		return result;
	}
	
	/// <summary>
	/// Five pieces, _1 to _5. own has no effect.
	/// </summary>
	private static object CALC_JIGSAW_REWARD_SUIT_61(int own)
	{
		string result = string.Empty;
		result += L.CALC_JIGSAW_REWARD_SUIT_61_1;
		result += L.CALC_JIGSAW_REWARD_SUIT_61_2;
		result += L.CALC_JIGSAW_REWARD_SUIT_61_3;
		result += L.CALC_JIGSAW_REWARD_SUIT_61_4;
		result += L.CALC_JIGSAW_REWARD_SUIT_61_5;
		return result;
	}
	
	/// <summary>
	/// Six pieces, _1 to _6, in ascending order.
	/// </summary>
	private static object CALC_JIGSAW_REWARD_SUIT_62(int own)
	{
		string result = string.Empty;
		result += L.CALC_JIGSAW_REWARD_SUIT_62_1;
		result += L.CALC_JIGSAW_REWARD_SUIT_62_2;
		result += L.CALC_JIGSAW_REWARD_SUIT_62_3;
		result += L.CALC_JIGSAW_REWARD_SUIT_62_4;
		result += L.CALC_JIGSAW_REWARD_SUIT_62_5;
		result += L.CALC_JIGSAW_REWARD_SUIT_62_6;
		return result;
	}
	
	/// <summary>
	/// Seven pieces, _1 to _7, appended one after another.
	/// </summary>
	private static object CALC_JIGSAW_REWARD_SUIT_63(int own)
	{
		string result = string.Empty;
		result += L.CALC_JIGSAW_REWARD_SUIT_63_1;
		result += L.CALC_JIGSAW_REWARD_SUIT_63_2;
		result += L.CALC_JIGSAW_REWARD_SUIT_63_3;
		result += L.CALC_JIGSAW_REWARD_SUIT_63_4;
		result += L.CALC_JIGSAW_REWARD_SUIT_63_5;
		result += L.CALC_JIGSAW_REWARD_SUIT_63_6;
		result += L.CALC_JIGSAW_REWARD_SUIT_63_7;
		return result;
	}
	
	/// <summary>
	/// Nine pieces, _1 to _9, with no branch on own.
	/// </summary>
	private static object CALC_JIGSAW_REWARD_SUIT_64(int own)
	{
		string result = string.Empty;
		result += L.CALC_JIGSAW_REWARD_SUIT_64_1;
		result += L.CALC_JIGSAW_REWARD_SUIT_64_2;
		result += L.CALC_JIGSAW_REWARD_SUIT_64_3;
		result += L.CALC_JIGSAW_REWARD_SUIT_64_4;
		result += L.CALC_JIGSAW_REWARD_SUIT_64_5;
		result += L.CALC_JIGSAW_REWARD_SUIT_64_6;
		result += L.CALC_JIGSAW_REWARD_SUIT_64_7;
		result += L.CALC_JIGSAW_REWARD_SUIT_64_8;
		result += L.CALC_JIGSAW_REWARD_SUIT_64_9;
		return result;
	}
	
	/// <summary>
	/// Seven pieces, _1 to _7.
	/// </summary>
	private static object CALC_JIGSAW_REWARD_SUIT_65(int own)
	{
		string result = string.Empty;
		result += L.CALC_JIGSAW_REWARD_SUIT_65_1;
		result += L.CALC_JIGSAW_REWARD_SUIT_65_2;
		result += L.CALC_JIGSAW_REWARD_SUIT_65_3;
		result += L.CALC_JIGSAW_REWARD_SUIT_65_4;
		result += L.CALC_JIGSAW_REWARD_SUIT_65_5;
		result += L.CALC_JIGSAW_REWARD_SUIT_65_6;
		result += L.CALC_JIGSAW_REWARD_SUIT_65_7;
		return result;
	}
	
	/// <summary>
	/// Seven pieces, _1 to _7. The same text comes back for every own.
	/// </summary>
	private static object CALC_JIGSAW_REWARD_SUIT_66(int own)
	{
		string result = string.Empty;
		result += L.CALC_JIGSAW_REWARD_SUIT_66_1;
		result += L.CALC_JIGSAW_REWARD_SUIT_66_2;
		result += L.CALC_JIGSAW_REWARD_SUIT_66_3;
		result += L.CALC_JIGSAW_REWARD_SUIT_66_4;
		result += L.CALC_JIGSAW_REWARD_SUIT_66_5;
		result += L.CALC_JIGSAW_REWARD_SUIT_66_6;
		result += L.CALC_JIGSAW_REWARD_SUIT_66_7;
		return result;
	}
	
	/// <summary>
	/// Seven pieces, _1 to _7, concatenated in suffix order.
	/// </summary>
	private static object CALC_JIGSAW_REWARD_SUIT_68(int own)
	{
		string result = string.Empty;
		result += L.CALC_JIGSAW_REWARD_SUIT_68_1;
		result += L.CALC_JIGSAW_REWARD_SUIT_68_2;
		result += L.CALC_JIGSAW_REWARD_SUIT_68_3;
		result += L.CALC_JIGSAW_REWARD_SUIT_68_4;
		result += L.CALC_JIGSAW_REWARD_SUIT_68_5;
		result += L.CALC_JIGSAW_REWARD_SUIT_68_6;
		result += L.CALC_JIGSAW_REWARD_SUIT_68_7;
		return result;
	}
	
	/// <summary>
	/// Ten pieces, _1 to _10. own is not read.
	/// </summary>
	private static object CALC_JIGSAW_REWARD_SUIT_69(int own)
	{
		string result = string.Empty;
		result += L.CALC_JIGSAW_REWARD_SUIT_69_1;
		result += L.CALC_JIGSAW_REWARD_SUIT_69_2;
		result += L.CALC_JIGSAW_REWARD_SUIT_69_3;
		result += L.CALC_JIGSAW_REWARD_SUIT_69_4;
		result += L.CALC_JIGSAW_REWARD_SUIT_69_5;
		result += L.CALC_JIGSAW_REWARD_SUIT_69_6;
		result += L.CALC_JIGSAW_REWARD_SUIT_69_7;
		result += L.CALC_JIGSAW_REWARD_SUIT_69_8;
		result += L.CALC_JIGSAW_REWARD_SUIT_69_9;
		result += L.CALC_JIGSAW_REWARD_SUIT_69_10;
		// As in every method here, the joined string goes back as object, and it is empty only if
		// every appended member is empty or null.
		return result;
	}
}
