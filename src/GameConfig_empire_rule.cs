/*
 * Config table of twelve columns starting with area_id and rule_id, with check and bonus text as
 * strings; Awake sets the static instance.
 */
using UnityEngine;


[SerializeField]
public class GameConfig_empire_rule : GameConfigBase {
	public static GameConfig_empire_rule instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "int area_id,int rule_id,string name,int complete,string classify,string check_rule,string check_para,int power,string extra_data,int bonus_script,string bonus_para,string bonus_desc";
		}
	}
}
