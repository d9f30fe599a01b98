/*
 * Config table of five columns, id through gem_rate; Awake stores this component in the static
 * instance field.
 */
using UnityEngine;


[SerializeField]
public class GameConfig_activity_box_bonus : GameConfigBase {
	public static GameConfig_activity_box_bonus instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "int id,string activity_name,int cp_script_arg,string cost,int gem_rate";
		}
	}
}
