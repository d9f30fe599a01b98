/*
 * Config table with an id, a pos and five string columns prop0 to prop4; Awake stores this
 * component in the static instance.
 */
using UnityEngine;


[SerializeField]
public class GameConfig_blacksmith_identify : GameConfigBase {
	public static GameConfig_blacksmith_identify instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "int id,string pos,string prop0,string prop1,string prop2,string prop3,string prop4";
		}
	}
}
