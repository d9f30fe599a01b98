/*
 * Holds global option values and two helpers. Shortcuts turns the player's stored shortcut string
 * back into an LPC value. GetRawPlatformType maps any platform string onto a canonical name.
 */
using System;
using Logic.LPC;

namespace Logic
{
    /// <summary>
    /// 选项解析管理类。
    /// </summary>
	public static class OptionM
	{
		/// <summary>
		/// 玩家设置的快捷键。
		/// </summary>
		/// <param name="who">玩家。</param>
	    public static LPCValue Shortcuts(Property who)
		{
			var ret = who.Query("shortcuts", true);
			// A missing or non-string entry yields null without any parse attempt.
			if (ret == null || !ret.IsString)
			{
				return null;
			}

			return LPCRestoreString.RestoreFromString(ret.AsString);
		}

        /// <summary>
        /// 版本控制平台
        /// </summary>
        public static string platformType = string.Empty;

        /// <summary>
        /// 解析平台字符串
        /// </summary>
        public static string GetRawPlatformType(string platform)
        {
            // 默认平台的值
            if (string.IsNullOrEmpty(platform) || platform.Equals("wellevel", StringComparison.CurrentCultureIgnoreCase) || platform.Equals("qc", StringComparison.CurrentCultureIgnoreCase))
            {
                return "wellevel";
            }
            // 开放所有控制
            if (platform.Equals("all", StringComparison.CurrentCultureIgnoreCase) || platform.Equals("*", StringComparison.CurrentCultureIgnoreCase))
            {
                return "all";
            }

            // Any other name is only lower-cased with the current culture, so "QC" becomes
            // "wellevel" above but "Foo" becomes "foo" here.
            return platform.ToLower();
        }

        /// <summary>
        /// 语言包类型
        /// </summary>
        public static string localizeType = "cn";

        public static bool gappMode;

        public static int evocationMode;

        public static bool buyVigor;
	}
}
