/*
 * Maps a player style number from 1 to 6 to its English or Chinese name, using two tables indexed
 * by that number.
 */
namespace Logic
{
    /// <summary>
    /// 玩家职业：1 吸血鬼 2 木乃伊 3 女巫 4 独眼巨人 5 武士之魂 6 狐仙
    /// </summary>
    public static class PlayerStyle
    {
        static readonly string[] en = { string.Empty, "Vampire", "Mummy", "Witch", "Cyclops", "SoulSamurai", "Fox" };
        static readonly string[] cn = { string.Empty, "吸血鬼", "木乃伊", "女巫", "独眼巨人", "武士之魂", "狐仙" };

        public static string DescEN(int style)
        {
            // Style 0, negative values and values of 7 or more give an empty string, while 3 gives
            // "Witch".
            return style > 0 && style < en.Length ? en[style] : string.Empty;
        }

        public static string DescCN(int style)
        {
            return style > 0 && style < cn.Length ? cn[style] : string.Empty;
        }
    }
}
