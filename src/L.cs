/*
 * Color tables for text and UI. NGUIColor holds [rrggbb] rich-text tags, with [-] to close one.
 * ColorHex holds the same colors as 0xRRGGBB values and converts them to Unity Color. ColorLPC
 * holds integer color codes 193–208 and their "#n" string forms. An integer code reaches a tag in
 * two steps, GetColorString then GetNGUIColor(string), and several codes collapse to one string on
 * the way.
 */
using UnityEngine;
using Logic;

public class NGUIColor
{
	public const string WHITE = "[d9d9d9]";
	public const string BLUE = "[46bfb8]";
	public const string YELLOW = "[ffc75a]";
	public const string RED = "[df624d]";
	public const string VIOLET = "[7756d8]";
	public const string GRAY = "[8e8e8e]";
	public const string DARKGOLDEN = "[e4751b]";
	public const string GREEN = "[b6ff83]";
	public const string PINK = "[d64fb1]";
	/// <summary>
	/// PURPLE and VIOLET share one value.
	/// </summary>
	public const string PURPLE = "[7756d8]";
	public const string END = "[-]";
}
public class ColorHex
{
	public const uint white = 0xd9d9d9; //[d9d9d9]
	public const uint blue = 0x46bfb8; //[46bfb8]
	public const uint yellow = 0xffc75a; //[ffc75a]
	public const uint red = 0xdf624d; //[df624d]
	public const uint violet = 0x7756d8; //[7756d8]
	public const uint gray = 0x8e8e8e; //[8e8e8e]
	public const uint darkGolden = 0xe4751b; //[e4751b]
	public const uint green = 0xb6ff83; //[b6ff83]
	public const uint pink = 0xd64fb1;//[d64fb1]

	public static Color GetColor(uint rgb) {
		// Divides and masks out each byte: 0xdf624d gives r 223, g 98 and b 77, each then scaled
		// by 1/255 (223 becomes about 0.875). Alpha is always 1.
		uint r = ((rgb / 65536) & 0xff);
		uint g = ((rgb / 256) & 0xff);
		uint b = (rgb & 0xff);
		return new Color(r / (float)255, g / (float)255, b / (float)255, 1f);
	}

	/// <summary>
	/// Only five codes are mapped, gold to yellow; any other code, such as green or gray, is logged
	/// and returns white.
	/// </summary>
	public static uint LPCColorToRGB(int lpcColor) {
		if (lpcColor == ColorLPC.NC_WHITE)
			return white;
		if (lpcColor == ColorLPC.NC_BLUE)
			return blue;
		if (lpcColor == ColorLPC.NC_RED)
			return red;
		if (lpcColor == ColorLPC.NC_GOLD)
			return yellow;
		if (lpcColor == ColorLPC.NC_DARKGOLDENROD)
			return darkGolden;

		App.log.Print("undefine color");
		return white;
	}
}

public class ColorLPC
{
	public const int NC_WHITE = 193;
	public const int NC_BLUE = 194;
	public const int NC_GOLD = 195;
	public const int NC_GREEN = 196;
	public const int NC_DARKGOLDENROD = 197;
	public const int NC_GRAY = 198;
	public const int NC_RED = 199;
	public const int NC_CYAN = 200;
	public const int NC_PURPLE = 201;
	public const int NC_TIANQING = 202;
	public const int NC_NRED = 203;
	public const int NC_NBLUE = 204;
	public const int NC_NGREEN = 205;
	public const int NC_NGOLD = 206;
	public const int NC_NWHITE = 207;
	public const int NC_NGRAY = 208;

	// 品质
	public const int WHITE = NC_WHITE;
	/// <summary>
	/// Quality levels reuse the color codes, so a quality value can go straight to
	/// GetNGUIColor(int).
	/// </summary>
	public const int GREEN = NC_GREEN;
	public const int BLUE = NC_BLUE;
	public const int GOLD = NC_GOLD;
	public const int ORANGE = NC_DARKGOLDENROD;

	/// <summary>
	/// "#8" is shared by green, cyan, tianqing and ngreen, and each N-variant reuses its base
	/// color's string, so the mapping back to a tag is many-to-one.
	/// </summary>
	public const string STR_NC_WHITE = "#1";
	public const string STR_NC_BLUE = "#2";
	public const string STR_NC_GOLD = "#3";
	public const string STR_NC_GREEN = "#8";
	public const string STR_NC_DARKGOLDENROD = "#7";
	public const string STR_NC_GRAY = "#6";
	public const string STR_NC_RED = "#4";
	public const string STR_NC_CYAN = "#8";
	public const string STR_NC_PURPLE = "#5";
	public const string STR_NC_TIANQING = "#8";
	public const string STR_NC_NRED = "#4";
	public const string STR_NC_NBLUE = "#2";
	public const string STR_NC_NGREEN = "#8";
	public const string STR_NC_NGOLD = "#3";
	public const string STR_NC_NWHITE = "#1";
	public const string STR_NC_NGRAY = "#6";

	public static string GetNGUIColor(string color) {
		// Covers all eight distinct strings; null or any other string gives WHITE.
		switch (color) {
		case STR_NC_WHITE:
			return NGUIColor.WHITE;
		case STR_NC_BLUE:
			return NGUIColor.BLUE;
		case STR_NC_GOLD:
			return NGUIColor.YELLOW;
		case STR_NC_GREEN:
			return NGUIColor.GREEN;
		case STR_NC_DARKGOLDENROD:
			return NGUIColor.DARKGOLDEN;
		case STR_NC_GRAY:
			return NGUIColor.GRAY;
		case STR_NC_RED:
			return NGUIColor.RED;
		case STR_NC_PURPLE:
			return NGUIColor.PURPLE;
		default:
			return NGUIColor.WHITE;
		}
	}

	public static string GetNGUIColor(int color) {
		// For example, NC_CYAN (200) becomes "#8" and then GREEN, while an unlisted int becomes
		// "#1" and then WHITE.
		return GetNGUIColor(GetColorString(color));
	}

	public static string GetColorString(int color) {
		switch (color) {
		case NC_WHITE:
			return STR_NC_WHITE;
		case NC_BLUE:
			return STR_NC_BLUE;
		case NC_GOLD:
			return STR_NC_GOLD;
		case NC_GREEN:
			return STR_NC_GREEN;
		case NC_DARKGOLDENROD:
			return STR_NC_DARKGOLDENROD;
		case NC_GRAY:
			return STR_NC_GRAY;
		case NC_RED:
			return STR_NC_RED;
		case NC_CYAN:
			return STR_NC_CYAN;
		case NC_PURPLE:
			return STR_NC_PURPLE;
		case NC_TIANQING:
			return STR_NC_TIANQING;
		case NC_NRED:
			return STR_NC_NRED;
		case NC_NBLUE:
			return STR_NC_NBLUE;
		case NC_NGREEN:
			return STR_NC_NGREEN;
		case NC_NGOLD:
			return STR_NC_NGOLD;
		case NC_NWHITE:
			return STR_NC_NWHITE;
		case NC_NGRAY:
			return STR_NC_NGRAY;
		default:
			return STR_NC_WHITE;
		}
	}
}
