/*
 * Config table whose id column is a string, paired with an int num; Awake sets the static
 * instance.
 */
using UnityEngine;


[SerializeField]
public class GameConfig_gem_cost_config : GameConfigBase {
	public static GameConfig_gem_cost_config instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "string id,int num";
		}
	}
}
