/*
 * Two-column config table of group and flag whose Awake stores this component in the static
 * instance.
 */
using UnityEngine;


[SerializeField]
public class GameConfig_billing : GameConfigBase {
	public static GameConfig_billing instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "string group,int flag";
		}
	}
}
