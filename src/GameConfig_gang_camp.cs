/*
 * Config table of six columns, id through desc_script, with a string prop; Awake makes this
 * component the static instance.
 */
using UnityEngine;


[SerializeField]
public class GameConfig_gang_camp : GameConfigBase {
	public static GameConfig_gang_camp instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "int id,string name,int icon,int max_level,string prop,string desc_script";
		}
	}
}
