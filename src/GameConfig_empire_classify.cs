/*
 * Config table of seven columns, area_id through script_no, with a string father column; Awake
 * publishes this component as instance.
 */
using UnityEngine;


[SerializeField]
public class GameConfig_empire_classify : GameConfigBase {
	public static GameConfig_empire_classify instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "int area_id,string classify,string para,int icon,string father,int power,int script_no";
		}
	}
}
