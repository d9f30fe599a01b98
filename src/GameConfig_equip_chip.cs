/*
 * Cache-enabled config table of six columns, id through type, where compose_script and
 * decompose_script are strings; Awake publishes this component as instance.
 */
using UnityEngine;


[SerializeField]
public class GameConfig_equip_chip : GameConfigBase {
	public static GameConfig_equip_chip instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "int id,string name,string arg,string compose_script,string decompose_script,string type";
		}
	}
	public override bool enableCache {
		get {
			return true;
		}
	}
}
