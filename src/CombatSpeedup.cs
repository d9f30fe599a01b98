/// <summary>
/// 战斗的加速：curr 是当前的倍数（慢镜头按它算时间比例），没有加速时为 1
/// </summary>
public static class CombatSpeedup
{
    public static float curr = 1f;
}
