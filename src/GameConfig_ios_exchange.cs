/*
 * Config table of sixteen columns, id through type, with cost, rate and limit counts as ints and
 * condition and bonus_script as strings; Awake sets instance.
 */
using UnityEngine;


[SerializeField]
public class GameConfig_ios_exchange : GameConfigBase {
	public static GameConfig_ios_exchange instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "int id,string name,string activity,string icon,int color,string attrib,int cost_num,int rate,int max_exchange_num,int limit_num,string limit_type,string condition,string bonus_script,string extra_data,string desc,string type";
		}
	}
}
