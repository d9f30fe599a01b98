/*
 * Three-column config table of equip_type, equip_type_name and name; Awake makes this component
 * the static instance.
 */
using UnityEngine;


[SerializeField]
public class GameConfig_equip_basic : GameConfigBase {
	public static GameConfig_equip_basic instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "int equip_type,string equip_type_name,string name";
		}
	}
}
