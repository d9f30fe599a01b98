using UnityEngine;


/// <summary>
/// 8, 16, 32 and 64 are single bits. The DOUBLE_*_DEADLY values add the 8 bit to a base: 12 = 4 +
/// 8, 13 = 5 + 8, 14 = 6 + 8. DAMAGE_TYPE_CONDITION and DAMAGE_TYPE_DEADLY share value 4.
/// </summary>
public class DamageType
{
    /// <summary>
    /// 物理伤害
    /// </summary>
    public const int DAMAGE_TYPE_PHYSICAL = 1;

    /// <summary>
    /// 个人魔法伤害
    /// </summary>
    public const int DAMAGE_TYPE_MAGIC = 2;

    /// <summary>
    /// 受伤
    /// </summary>
    public const int DAMAGE_TYPE_WOUND = 3;

    /// <summary>
    /// 伤害状态
    /// </summary>
    public const int DAMAGE_TYPE_CONDITION = 4;

    /// <summary>
    /// 必杀
    /// </summary>
    public const int DAMAGE_TYPE_DEADLY = 4;
    /// <summary>
    /// 物理必杀
    /// </summary>
    public const int DAMAGE_TYPE_PHYSICAL_DEADLY = 5;
    /// <summary>
    /// 魔法必杀
    /// </summary>
    public const int DAMAGE_TYPE_MAGIC_DEADLY =6;
    
    /// <summary>
    /// 双倍伤害。
    /// </summary>
    public const int DAMAGE_TYPE_DOUBLE_DAMAGE = 8;

    /// <summary>
    /// 三倍伤害。
    /// </summary>
    public const int DAMAGE_TYPE_TREBLE_DAMAGE = 16;

    /// <summary>
    /// 多倍伤害。
    /// </summary>
    public const int DAMAGE_TYPE_MULTIPLE_DAMAGE = 32;

    /// <summary>
    /// 弱小的受击.
    /// </summary>
    public const int DAMAGE_TYPE_WEAK_ATTACK = 64;

    /// <summary>
    /// 双倍必杀.
    /// </summary>
    public const int DAMAGE_TYPE_DOUBLE_DEADLY = 12;

    /// <summary>
    /// 二倍的物理必杀
    /// </summary>
    public const int DAMAGE_TYPE_DOUBLE_PHYSICAL_DEADLY = 13;
    /// <summary>
    /// 二倍魔法必杀
    /// </summary>
    public const int DAMAGE_TYPE_DOUBLE_MAGIC_DEADLY = 14;


}
