/*
 * Names the integer codes for item quality colors, so logic can compare qualities without literal
 * numbers.
 */
namespace Logic
{
    /// <summary>
    /// 道具品质的颜色代码（与ColorLPC的NC_*相同）
    /// </summary>
    public static class COLOR_CODE
    {
        public const int white = 193;
        public const int blue = 194;
        public const int golden = 195;
        public const int green = 196;
        public const int orange = 197;
        public const int fire = 199;
    }
}
