/// <summary>
/// 宠物头像框：按系别（MonsterStyle）选框的图
/// </summary>
public static class PetFrameM
{
    /// <summary>
    /// Frame style numbers run from 1 to 5.
    /// </summary>
    public const int STYLE_MIN = 1;
    public const int STYLE_KUANG = 2;
    public const int STYLE_CAN = 3;
    public const int STYLE_SHENG = 4;
    public const int STYLE_HUN = 5;

    /// <summary>
    /// Sprite names for the first four styles, paired with the STYLE_ constants by shared suffix.
    /// </summary>
    public const string SPRITE_MIN = "frame_min";
    public const string SPRITE_KUANG = "frame_kuang";
    public const string SPRITE_CAN = "frame_can";
    public const string SPRITE_SHENG = "frame_sheng";
}
