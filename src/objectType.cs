/// <summary>
/// 物品放在容器的哪一页：技能书等道具都在背包（第1页）
/// </summary>
public static class objectType
{
    public const int book = 1;
}
