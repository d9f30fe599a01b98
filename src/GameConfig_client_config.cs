/*
 * Name/value config table of two string columns; Awake publishes this component through the static
 * instance field.
 */
using UnityEngine;


[SerializeField]
public class GameConfig_client_config : GameConfigBase {
	public static GameConfig_client_config instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "string name,string config_value";
		}
	}
}
