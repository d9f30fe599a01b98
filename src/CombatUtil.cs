/// <summary>
/// 战斗中的小工具
/// </summary>
public static class CombatUtil
{
    // 战斗者用的模型
    public static int GetFighterModel(Logic.Property fighter)
    {
        return ModelM.GetModelID(fighter.GetRid());
    }
}
