/*
 * Config table of nine typed columns, step through desc; Awake publishes this component as the
 * static instance.
 */
using UnityEngine;


[SerializeField]
public class GameConfig_abyss_instance : GameConfigBase {
	public static GameConfig_abyss_instance instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "int step,string name,string belong,string title,int level,int icon,string texture,int pet,string desc";
		}
	}
}
