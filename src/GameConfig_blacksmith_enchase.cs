/*
 * Config table of seven columns, id through sort, with string attribute and position fields; Awake
 * sets the static instance.
 */
using UnityEngine;


[SerializeField]
public class GameConfig_blacksmith_enchase : GameConfigBase {
	public static GameConfig_blacksmith_enchase instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "int id,string name,int color,string attribute,string position,string icon,int sort";
		}
	}
}
