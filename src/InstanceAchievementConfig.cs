/*
 * Defines the category keys for instance achievements: monster, item and achievement.
 */
using UnityEngine;
public class InstanceAchievementConfig
{
	//怪物的分类
	public const string monsterClassify = "monster";

	//物品的分类
	public const string itemsClassify = "item";
	
	//成就的分类
	public const string achievementClassify = "achievement";

}
