/*
 * Pet recruitment quality ids defined as the matching ColorLPC color codes, so one value serves
 * both.
 */
namespace Logic
{
    /// <summary>
    /// 功能编号：招募宠物的三种品质，和品质颜色（ColorLPC）同值
    /// </summary>
    public static class FunctionID
    {
        public const int PET_RECRUIT_WHITE = ColorLPC.NC_WHITE;
        public const int PET_RECRUIT_BLUE = ColorLPC.NC_BLUE;
        public const int PET_RECRUIT_GOLD = ColorLPC.NC_GOLD;
    }
}
