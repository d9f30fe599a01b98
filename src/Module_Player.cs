/// <summary>
/// 玩家模块：职业的编号（与 Logic.PlayerStyle 一致：1 吸血鬼 2 木乃伊 3 女巫 4 独眼巨人 5 武士之魂 6 狐仙）
/// </summary>
public class Module_Player
{
    public enum STYLE
    {
        NORMAL = 1,
        MUMM = 2,
        WITCH = 3,
        CYCLOPS = 4,
        SOULSAMURAI = 5,
        FOX = 6,
    }
}
