namespace Logic
{
    /// <summary>
    /// 物品的使用标志（物品基础数据 apply 的位）：APPLY_FIGHT 是战斗中可以使用（ItemM.CheckApply 也先查这一位）
    /// </summary>
    public enum APPLY_FLAG
    {
        APPLY_FIGHT = 2,
    }
}
