namespace Logic
{
    /// <summary>
    /// 宠物的系别，和 PetFrameM 的头像框一一对应
    /// </summary>
    public static class MonsterStyle
    {
        static readonly string[] cn = { string.Empty, "敏", "狂", "残", "圣", "魂" };

        public static string GetStyleCN(int style)
        {
            return style > 0 && style < cn.Length ? cn[style] : string.Empty;
        }
    }
}
