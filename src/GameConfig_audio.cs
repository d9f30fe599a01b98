/*
 * Config table with name, resource and type columns; Awake assigns this component to the static
 * instance.
 */
using UnityEngine;


[SerializeField]
public class GameConfig_audio : GameConfigBase {
	public static GameConfig_audio instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "string name,string resource,int type";
		}
	}
}
