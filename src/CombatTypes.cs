/*
 * Groups constants used by combat display code: equipment slot position strings, combat action
 * phase names, effect attach styles and points, effect display kinds, pet skill slot markers and
 * status clear/apply codes.
 */
using UnityEngine;

public class EquipAppearance
{
	//对于装备外形来说，body 对应着 防具栏，weapon 对应着 武器栏
	public const string WEAPON_EQUIP_POS = "0-0-0";
	public const string BODY_EQUIP_POS = "0-0-2";
}

public class CombatActionType
{
	public const string PREPARE = "prepare";
	public const string CLOSE_TO = "close_to";
	public const string ATTACK_START = "attack_start";
	public const string ATTACK_HIT = "attack_hit";
	public const string NORMAL = "normal";
	public const string BACK = "back";
	public const string BACK_END = "back_end";
}

public class HungStyle
{
	public const int SELF = 0;
	public const int TARGET = 1;
}

public class EffectShowType
{
	public const int NONE = 0;
	public const int EFFECT = 1;
	public const int CHANGE_MODEL = 2;
}

public class HungPoint
{
	public const string SHOUC = "shouc";
	public const string SITE_CENTER = "sideCenter";
	public const string BATTLEFIELD_CENTER = "battleFieldCenter";
	public const string STATIC = "static";
	public const string BONE = "bone";
}

public class PetSkillType
{
	/// <summary>
	/// Skill slot markers: 0 for an empty slot and -1 for a locked one, so neither value can serve
	/// as a skill id.
	/// </summary>
	public const int emptySkill = 0;
	public const int lockSkill = -1;
}

public class StatusType
{
	public const int CLEAR = 0;
	public const int APPLY = 1;
}
