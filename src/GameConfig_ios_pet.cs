/*
 * Config table of seventeen columns, id through power_pet, with the int columns int, str, dex and
 * vit; several desc entries carry a leading space, which GetDesc trims.
 */
using UnityEngine;

[SerializeField]
public class GameConfig_ios_pet : GameConfigBase {
	public static GameConfig_ios_pet instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "int id,int class_id, string name, int color,int int,int str,int dex,int vit,string lineage, string init_skills, string cond_desc,string short_desc,int list_id,string special_desc, string moor_activate_cost, int is_upgrade_pet, int power_pet";
		}
	}
}
