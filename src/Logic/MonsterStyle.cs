/*
 * Maps a style number to its display name: 1 to 5 select L.BaggageItem_1 to L.BaggageItem_5, and
 * 0, negatives or 6 and above give an empty string.
 */
namespace Logic
{
    /// <summary>
    /// 宠物的系别，和 PetFrameM 的头像框一一对应；系别的名字即技能的属性名（BaggageItem.attribName，技能的 attrib）
    /// </summary>
    public static class MonsterStyle
    {
        public static string GetStyleCN(int style)
        {
            string[] cn = { string.Empty, L.BaggageItem_1, L.BaggageItem_2, L.BaggageItem_3, L.BaggageItem_4, L.BaggageItem_5 };
            return style > 0 && style < cn.Length ? cn[style] : string.Empty;
        }
    }
}
