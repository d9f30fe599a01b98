/*
 * Holds the attribute names of four elemental resistances and the pet skill slot count for each of
 * four grades, rising from 3 to 10.
 */
using UnityEngine;

public class ResistAttrib
{
	public const string fireName = "fire_resist";
	public const string iceName = "ice_resist";
	public const string lightningName = "light_resist";
	public const string darkName = "dark_resist";
}

public class PetConfig
{
	public const int normalPetSkillCount = 3;
	public const int goodPetSkillCount = 6;
	public const int excellentPetSkillCount = 8;
	public const int elitePetSkillCount = 10;
}
