/*
 * Config table with equip_type, pos, equip_kind and four int script columns; Awake stores this
 * component in the static instance.
 */
using UnityEngine;


[SerializeField]
public class GameConfig_equip_bind : GameConfigBase {
	public static GameConfig_equip_bind instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "int equip_type,string pos,string equip_kind,int bind_script,int equipped_script,int release_script,int unequipped_script";
		}
	}
}
