/*
 * Builds display text for two game screens from localized strings in L. The first method picks a
 * fixed sequence of lines for a numeric id, puts a color prefix on some of them and joins them
 * with newlines into one string. When the entry is disabled, that prefix is replaced by a fixed
 * tag and a per-id suffix fills the first line's placeholder. The second method builds an LPC
 * array of six mappings, each with a step, an icon and a description, in ascending step order. The
 * two methods share no state, and neither depends on being called in any order.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic.Quest;
using Logic;

public partial class ScriptM
{
	/// <summary>
	/// Returns one newline-joined string for the given id, boxed as object. The id selects a case
	/// from 1 to 32, and the color argument is the prefix put on the front of the marked lines. For
	/// example, id 2 with exchangeEnable true gives eight lines: header, DESC_22, DESC_23, DESC_92,
	/// then DESC_24 to DESC_27 each with the caller's color in front. Any id outside 1 to 32
	/// matches no case, so the list stays empty and the method returns an empty string.
	/// </summary>
	static object CALC_INS_EXCHANGE_DESC(int id, string color, bool exchangeEnable)
	{
		// Collects the lines in display order. The join at the end writes them in exactly this
		// order, so the order of the Add calls is the order on screen.
		List<string> desclist = new List<string>();
		// When the entry is disabled, the caller's color is discarded and every prefixed line gets
		// the same fixed tag instead. Lines added without the prefix are unaffected, so a disabled
		// entry mixes fixed-tag lines with lines that carry their own formatting.
		if(exchangeEnable == false)
		{
			color = "[8e8e8e]";
		}
		// Every case starts with a formatted header whose single placeholder gets string.Empty
		// when enabled, or a per-case suffix string when disabled. Several ids reuse the same
		// header and body strings and differ only in that suffix.
		switch (id)
		{
		// Case 1 is one of the longer layouts at eighteen lines. Unprefixed lines sit in the
		// middle (DESC_13) and at the end (DESC_16 to DESC_19), so a disabled entry is not
		// recolored uniformly from top to bottom.
		case 1:
			desclist.Add(color + string.Format(L.CALC_INS_EXCHANGE_DESC_1, exchangeEnable == true ? string.Empty : L.CALC_INS_EXCHANGE_DESC_2));
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_3);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_4);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_5);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_6);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_7);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_8);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_9);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_10);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_11);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_12);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_13);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_14);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_15);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_16);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_17);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_18);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_19);
			break;
		// Case 2, like cases 8 and 21, inserts DESC_92 after the two unprefixed lines. Here and in
		// case 8 it is added without the color prefix, while case 21 prefixes it.
		case 2:
			desclist.Add(color + string.Format(L.CALC_INS_EXCHANGE_DESC_20, exchangeEnable == true ? string.Empty : L.CALC_INS_EXCHANGE_DESC_21));
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_22);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_23);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_92);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_24);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_25);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_26);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_27);
			break;
		// Cases 3, 9, 17, 22 and 29 all use the DESC_28 header with DESC_30 to DESC_36. Only the
		// suffix for the disabled state differs: 29, 64, 151, 164 and 169 in that order. Changing
		// a shared string changes every one of these ids.
		case 3:
			desclist.Add(color + string.Format(L.CALC_INS_EXCHANGE_DESC_28, exchangeEnable == true ? string.Empty : L.CALC_INS_EXCHANGE_DESC_29));
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_30);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_31);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_32);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_33);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_34);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_35);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_36);
			break;
		// Cases 4, 10, 18, 23 and 30 share the DESC_37 header and the DESC_39 to DESC_45 body.
		// Their disabled suffixes are 38, 91, 151, 165 and 169, so case 30 shares its suffix with
		// case 29 and case 18 with case 17.
		case 4:
			desclist.Add(color + string.Format(L.CALC_INS_EXCHANGE_DESC_37, exchangeEnable == true ? string.Empty : L.CALC_INS_EXCHANGE_DESC_38));
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_39);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_40);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_41);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_42);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_43);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_44);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_45);
			break;
		// Cases 5, 11, 19, 24 and 32 share the DESC_46 header and the DESC_48 to DESC_54 body.
		// Their disabled suffixes are 47, 91, 150, 166 and 170.
		case 5:
			desclist.Add(color + string.Format(L.CALC_INS_EXCHANGE_DESC_46, exchangeEnable == true ? string.Empty : L.CALC_INS_EXCHANGE_DESC_47));
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_48);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_49);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_50);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_51);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_52);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_53);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_54);
			break;
		// Case 6 has seven lines. Its two unprefixed lines, DESC_57 and DESC_58, are reused by
		// case 14 under a different header.
		case 6:
			desclist.Add(color + string.Format(L.CALC_INS_EXCHANGE_DESC_55, exchangeEnable == true ? string.Empty : L.CALC_INS_EXCHANGE_DESC_56));
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_57);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_58);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_59);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_60);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_61);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_62);
			break;
		// Case 7 is built like case 1, with a nineteen-line sequence. DESC_76 and the final
		// DESC_79 to DESC_82 are added without the color, so they keep their own appearance when
		// disabled.
		case 7:
			desclist.Add(color + string.Format(L.CALC_INS_EXCHANGE_DESC_63, exchangeEnable == true ? string.Empty : L.CALC_INS_EXCHANGE_DESC_64));
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_65);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_66);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_67);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_68);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_69);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_70);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_71);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_72);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_73);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_74);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_75);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_76);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_77);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_78);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_79);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_80);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_81);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_82);
			break;
		case 8:
			// Case 8 uses DESC_64 as its disabled suffix, the same one as cases 7 and 9.
			desclist.Add(color + string.Format(L.CALC_INS_EXCHANGE_DESC_83, exchangeEnable == true ? string.Empty : L.CALC_INS_EXCHANGE_DESC_64));
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_84);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_85);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_92);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_86);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_87);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_88);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_89);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_90);
			break;
		case 9:
			// Case 9 repeats case 3 line for line. The only difference is the disabled suffix,
			// which is DESC_64 instead of DESC_29.
			desclist.Add(color + string.Format(L.CALC_INS_EXCHANGE_DESC_28, exchangeEnable == true ? string.Empty : L.CALC_INS_EXCHANGE_DESC_64));
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_30);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_31);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_32);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_33);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_34);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_35);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_36);
			break;
		case 10:
			// Cases 10 and 11 use the same suffix, DESC_91, so when disabled they show the same
			// trailing text.
			desclist.Add(color + string.Format(L.CALC_INS_EXCHANGE_DESC_37, exchangeEnable == true ? string.Empty : L.CALC_INS_EXCHANGE_DESC_91));
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_39);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_40);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_41);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_42);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_43);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_44);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_45);
			break;
		case 11:
			desclist.Add(color + string.Format(L.CALC_INS_EXCHANGE_DESC_46, exchangeEnable == true ? string.Empty : L.CALC_INS_EXCHANGE_DESC_91));
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_48);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_49);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_50);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_51);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_52);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_53);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_54);
			break;
		case 12:
			// Cases 12 to 15 all use DESC_149 as the disabled suffix, while each has its own
			// header and body.
			desclist.Add(color + string.Format(L.CALC_INS_EXCHANGE_DESC_93, exchangeEnable == true ? string.Empty : L.CALC_INS_EXCHANGE_DESC_149));
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_94);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_95);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_96);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_97);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_98);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_99);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_100);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_101);
			break;
		case 13:
			desclist.Add(color + string.Format(L.CALC_INS_EXCHANGE_DESC_102, exchangeEnable == true ? string.Empty : L.CALC_INS_EXCHANGE_DESC_149));
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_103);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_104);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_105);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_106);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_107);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_108);
			break;
		case 14:
			// Case 14 mixes a new header and body (DESC_137 to DESC_148) with the unprefixed
			// DESC_57 and DESC_58 lines from case 6. It yields fourteen lines in all.
			desclist.Add(color + string.Format(L.CALC_INS_EXCHANGE_DESC_137, exchangeEnable == true ? string.Empty : L.CALC_INS_EXCHANGE_DESC_149));
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_57);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_58);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_138);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_139);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_140);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_141);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_142);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_143);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_144);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_145);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_146);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_147);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_148);
			break;
		case 15:
			// Case 15 yields eighteen lines: the DESC_118 header, two unprefixed lines, then
			// fifteen prefixed lines from DESC_122 to DESC_136. DESC_119 is not used here.
			desclist.Add(color + string.Format(L.CALC_INS_EXCHANGE_DESC_118, exchangeEnable == true ? string.Empty : L.CALC_INS_EXCHANGE_DESC_149));
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_120);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_121);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_122);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_123);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_124);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_125);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_126);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_127);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_128);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_129);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_130);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_131);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_132);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_133);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_134);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_135);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_136);
			break;
		case 16:
			// Case 16 has its own strings from DESC_109 to DESC_117 and uses DESC_150 as its
			// suffix, as case 19 does.
			desclist.Add(color + string.Format(L.CALC_INS_EXCHANGE_DESC_109, exchangeEnable == true ? string.Empty : L.CALC_INS_EXCHANGE_DESC_150));
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_110);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_111);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_112);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_113);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_114);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_115);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_116);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_117);
			break;
		case 17:
			desclist.Add(color + string.Format(L.CALC_INS_EXCHANGE_DESC_28, exchangeEnable == true ? string.Empty : L.CALC_INS_EXCHANGE_DESC_151));
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_30);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_31);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_32);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_33);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_34);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_35);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_36);
			break;
		case 18:
			desclist.Add(color + string.Format(L.CALC_INS_EXCHANGE_DESC_37, exchangeEnable == true ? string.Empty : L.CALC_INS_EXCHANGE_DESC_151));
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_39);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_40);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_41);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_42);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_43);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_44);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_45);
			break;
		case 19:
			desclist.Add(color + string.Format(L.CALC_INS_EXCHANGE_DESC_46, exchangeEnable == true ? string.Empty : L.CALC_INS_EXCHANGE_DESC_150));
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_48);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_49);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_50);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_51);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_52);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_53);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_54);
			break;
		case 20:
			// Case 20 is the shortest layout. It has only the header and two unprefixed lines, so
			// when disabled only the header takes the fixed tag.
			desclist.Add(color + string.Format(L.CALC_INS_EXCHANGE_DESC_160, exchangeEnable == true ? string.Empty : L.CALC_INS_EXCHANGE_DESC_163));
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_161);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_162);
			break;
		case 21:
			// Case 21 uses DESC_159 as its suffix. It is the one case where DESC_92 gets the color
			// prefix.
			desclist.Add(color + string.Format(L.CALC_INS_EXCHANGE_DESC_152, exchangeEnable == true ? string.Empty : L.CALC_INS_EXCHANGE_DESC_159));
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_153);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_154);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_92);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_155);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_156);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_157);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_158);
			break;
		case 22:
			desclist.Add(color + string.Format(L.CALC_INS_EXCHANGE_DESC_28, exchangeEnable == true ? string.Empty : L.CALC_INS_EXCHANGE_DESC_164));
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_30);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_31);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_32);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_33);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_34);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_35);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_36);
			break;
		case 23:
			desclist.Add(color + string.Format(L.CALC_INS_EXCHANGE_DESC_37, exchangeEnable == true ? string.Empty : L.CALC_INS_EXCHANGE_DESC_165));
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_39);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_40);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_41);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_42);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_43);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_44);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_45);
			break;
		case 24:
			desclist.Add(color + string.Format(L.CALC_INS_EXCHANGE_DESC_46, exchangeEnable == true ? string.Empty : L.CALC_INS_EXCHANGE_DESC_166));
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_48);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_49);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_50);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_51);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_52);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_53);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_54);
			break;
		case 25:
			// Cases 25 to 28 all use DESC_167 as the disabled suffix, over their own header and
			// body strings.
			desclist.Add(color + string.Format(L.CALC_INS_EXCHANGE_DESC_171, exchangeEnable == true ? string.Empty : L.CALC_INS_EXCHANGE_DESC_167));
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_172);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_173);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_174);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_175);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_176);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_177);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_178);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_179);
			break;
		case 26:
			desclist.Add(color + string.Format(L.CALC_INS_EXCHANGE_DESC_180, exchangeEnable == true ? string.Empty : L.CALC_INS_EXCHANGE_DESC_167));
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_181);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_182);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_183);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_184);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_185);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_186);
			break;
		case 27:
			// Case 27 prefixes every line, including the second and third, which other cases leave
			// bare. A disabled case 27 is therefore tagged on all twelve lines.
			desclist.Add(color + string.Format(L.CALC_INS_EXCHANGE_DESC_214, exchangeEnable == true ? string.Empty : L.CALC_INS_EXCHANGE_DESC_167));
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_215);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_216);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_217);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_218);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_219);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_220);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_221);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_222);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_223);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_224);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_225);
			break;
		case 28:
			// Case 28 is the longest block at eighteen lines. Every line after the first three
			// carries the color prefix.
			desclist.Add(color + string.Format(L.CALC_INS_EXCHANGE_DESC_196, exchangeEnable == true ? string.Empty : L.CALC_INS_EXCHANGE_DESC_167));
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_197);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_198);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_199);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_200);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_201);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_202);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_203);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_204);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_205);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_206);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_207);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_208);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_209);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_210);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_211);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_212);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_213);
			break;
		case 29:
			desclist.Add(color + string.Format(L.CALC_INS_EXCHANGE_DESC_28, exchangeEnable == true ? string.Empty : L.CALC_INS_EXCHANGE_DESC_169));
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_30);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_31);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_32);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_33);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_34);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_35);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_36);
			break;
		case 30:
			desclist.Add(color + string.Format(L.CALC_INS_EXCHANGE_DESC_37, exchangeEnable == true ? string.Empty : L.CALC_INS_EXCHANGE_DESC_169));
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_39);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_40);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_41);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_42);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_43);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_44);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_45);
			break;
		case 31:
			// Case 31 uses DESC_168 as its suffix, alone among all cases. Its strings run from
			// DESC_187 to DESC_195.
			desclist.Add(color + string.Format(L.CALC_INS_EXCHANGE_DESC_187, exchangeEnable == true ? string.Empty : L.CALC_INS_EXCHANGE_DESC_168));
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_188);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_189);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_190);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_191);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_192);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_193);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_194);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_195);
			break;
		case 32:
			desclist.Add(color + string.Format(L.CALC_INS_EXCHANGE_DESC_46, exchangeEnable == true ? string.Empty : L.CALC_INS_EXCHANGE_DESC_170));
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_48);
			desclist.Add(L.CALC_INS_EXCHANGE_DESC_49);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_50);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_51);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_52);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_53);
			desclist.Add(color + L.CALC_INS_EXCHANGE_DESC_54);
			break;
		}

		// Starts empty, so an unmatched id returns string.Empty rather than null.
		string str = string.Empty;
		if(null != desclist && desclist.Count > 0)
		{
			// Joins the lines with a single newline between them and none after the last. For
			// example, ["A", "B", "C"] gives "A\nB\nC".
			foreach(string s in desclist)
			{
				// The test is on the text built so far, not on a loop index. Leading empty or null
				// entries are therefore dropped: ["", "A", "B"] gives "A\nB". Once the text is
				// non-empty, an empty entry still adds a newline: ["A", "", "B"] gives "A\n\nB".
				if(!string.IsNullOrEmpty(str))
				{
					str += "\n" + s;
				}
				else
				{
					// The first entry that makes the text non-empty is assigned, not appended, so
					// the result never starts with a newline.
					str = s;
				}
			}
		}
		// Returned as object, so a caller has to cast back to string to use it as text.
		return str;
	}

	/// <summary>
	/// Returns an LPC array of six mappings, boxed as object. Each mapping holds "step", "icon" and
	/// "desc", and the steps run 5, 10, 15, 20, 25 and 30 in array order. The first mapping has a
	/// "classId" integer in place of the "type" key that the other five carry. A reader that looks
	/// up "type" on every entry must therefore handle that key being absent on the first one.
	/// </summary>
	static object CALC_INVITE_FRIEND()
	{
		// This array is the result. Mappings are appended in the order built below, so array index
		// 0 holds step 5 and index 5 holds step 30.
		Logic.LPC.LPCValue v = Logic.LPC.LPCValueFactory.CreateArray();
		// The description for the first mapping only. The later mappings take their text directly
		// from single L strings.
		string desc = string.Empty;
		
		// Reads the current user's "level" attribute and evaluates the CALC_LEVEL_MAX_HP formula
		// for it. Nothing else in this method reads either value.
		int level = Logic.ME.user.QueryAttrib("level");
		int max_hp = Formula<int>("CALC_LEVEL_MAX_HP", level);

		// The seven parts are joined with no separator. Any spacing or line breaks in the first
		// mapping's text must already be inside the L strings.
		desc += L.CALC_INVITE_FRIEND_1;
		desc += L.CALC_INVITE_FRIEND_2;
		desc += L.CALC_INVITE_FRIEND_3;
		desc += L.CALC_INVITE_FRIEND_4;
		desc += L.CALC_INVITE_FRIEND_5;
		desc += L.CALC_INVITE_FRIEND_6;
		desc += L.CALC_INVITE_FRIEND_7;
		
		// The first mapping pairs step 5 with an integer classId and an icon given as a string.
		// The mappings that follow identify their reward only through "type" and "icon".
		Logic.LPC.LPCValue mp = Logic.LPC.LPCValueFactory.CreateMapping();  
		// Step values are stored as integers, and classId below is stored as an integer too, while
		// icon stays a string even though it is written in digits.
		mp.AsMapping.Add("step", Logic.LPC.LPCValueFactory.Create(5));
		mp.AsMapping.Add("classId", Logic.LPC.LPCValueFactory.Create(9308));
		mp.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("31011"));
		mp.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(desc));
		// The mapping is added to the array only after all four keys are in, so the array holds
		// the finished entry.
		v.AsArray.Add(mp);


		// A fresh mapping is created for each entry, so the keys of one entry do not carry over to
		// the next.
		mp = Logic.LPC.LPCValueFactory.CreateMapping();  
		// Steps go up by 5 from one entry to the next. Readers that rely on ascending order depend
		// on these blocks staying in this sequence.
		mp.AsMapping.Add("step", Logic.LPC.LPCValueFactory.Create(10));
		// Every entry from here on has the "type" value "item". Together with its icon name, this
		// is all that identifies the reward at that step.
		mp.AsMapping.Add("type", Logic.LPC.LPCValueFactory.Create("item"));
		mp.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("money"));
		mp.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(L.CALC_INVITE_FRIEND_8));
		v.AsArray.Add(mp);

		mp = Logic.LPC.LPCValueFactory.CreateMapping();  
		// Same layout as the step 10 entry. Only the step, the icon name and the L string for the
		// description differ.
		mp.AsMapping.Add("step", Logic.LPC.LPCValueFactory.Create(15));
		mp.AsMapping.Add("type", Logic.LPC.LPCValueFactory.Create("item"));
		mp.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("faith"));
		mp.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(L.CALC_INVITE_FRIEND_9));
		v.AsArray.Add(mp);

		mp = Logic.LPC.LPCValueFactory.CreateMapping();  
		// Step 20, built with the same four keys as steps 10 and 15.
		mp.AsMapping.Add("step", Logic.LPC.LPCValueFactory.Create(20));
		mp.AsMapping.Add("type", Logic.LPC.LPCValueFactory.Create("item"));
		mp.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("lineage_point"));
		mp.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(L.CALC_INVITE_FRIEND_10));
		v.AsArray.Add(mp);

		mp = Logic.LPC.LPCValueFactory.CreateMapping();  
		// Step 25 follows the same item layout.
		mp.AsMapping.Add("step", Logic.LPC.LPCValueFactory.Create(25));
		mp.AsMapping.Add("type", Logic.LPC.LPCValueFactory.Create("item"));
		mp.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("bsp"));
		mp.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(L.CALC_INVITE_FRIEND_11));
		v.AsArray.Add(mp);

		mp = Logic.LPC.LPCValueFactory.CreateMapping();  
		// Step 30 is the last and highest step. Its mapping ends up at array index 5.
		mp.AsMapping.Add("step", Logic.LPC.LPCValueFactory.Create(30));
		mp.AsMapping.Add("type", Logic.LPC.LPCValueFactory.Create("item"));
		mp.AsMapping.Add("icon", Logic.LPC.LPCValueFactory.Create("gsp"));
		mp.AsMapping.Add("desc", Logic.LPC.LPCValueFactory.Create(L.CALC_INVITE_FRIEND_12));
		v.AsArray.Add(mp);

		// Returns the array holding all six mappings. The method has no branches, so every call
		// returns the same layout, and only the L strings can change the text.
		return v;
	}

}
