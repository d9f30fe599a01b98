/*
 * Two-column config table of pos and memo strings; Awake assigns this component to the static
 * instance.
 */
using UnityEngine;


[SerializeField]
public class GameConfig_equip_part : GameConfigBase {
	public static GameConfig_equip_part instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "string pos,string memo";
		}
	}
}
