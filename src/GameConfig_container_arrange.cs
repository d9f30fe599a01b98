/*
 * Two-column config table of int type and string page; Awake makes this component the static
 * instance.
 */
using UnityEngine;


[SerializeField]
public class GameConfig_container_arrange : GameConfigBase {
	public static GameConfig_container_arrange instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "int type,string page";
		}
	}
}
