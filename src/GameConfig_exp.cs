/*
 * Two-int config table of level and exp; Awake publishes this component through the static
 * instance.
 */
using UnityEngine;


[SerializeField]
public class GameConfig_exp : GameConfigBase {
	public static GameConfig_exp instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "int level,int exp";
		}
	}
}
