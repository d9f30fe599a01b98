/*
 * Config table of eight columns, id through display_arg, with props and display_arg as strings;
 * Awake sets the static instance to this component.
 */
using UnityEngine;


[SerializeField]
public class GameConfig_equip_rare_template : GameConfigBase {
	public static GameConfig_equip_rare_template instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "int id,string name,int class_id,int icon,int prop_type,int level_request,string props,string display_arg";
		}
	}
}
