/*
 * Three-string config table of en, cn and icon; Awake sets this component as the static instance.
 */
using UnityEngine;


[SerializeField]
public class GameConfig_instance_name : GameConfigBase {
	public static GameConfig_instance_name instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "string en,string cn,string icon";
		}
	}
}
