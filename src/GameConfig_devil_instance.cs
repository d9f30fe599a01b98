/*
 * Config table of thirteen columns, step through round_name, most of them strings; Awake stores
 * this component in the static instance.
 */
using UnityEngine;


[SerializeField]
public class GameConfig_devil_instance : GameConfigBase {
	public static GameConfig_devil_instance instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "int step,string name,string belong,string title,int level,int icon,string texture,string mainline,int jigsaw,string function,string desc,string btn_name,string round_name";
		}
	}
}
