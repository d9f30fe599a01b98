/*
 * Config table with sub_id, name, icon, prop and formula columns; Awake sets the static instance
 * to this component.
 */
using UnityEngine;


[SerializeField]
public class GameConfig_devil_equip_sub : GameConfigBase {
	public static GameConfig_devil_equip_sub instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "int sub_id,string name,int icon,int prop,string formula";
		}
	}
}
