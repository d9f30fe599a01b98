/*
 * Config table of type, field, formula and args that overrides enableCache to true; Awake
 * publishes the component as the static instance.
 */
using UnityEngine;


[SerializeField]
public class GameConfig_attrib_formula : GameConfigBase {
	public static GameConfig_attrib_formula instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "int type,string field,string formula,int args";
		}
	}
	public override bool enableCache {
		get {
			return true;
		}
	}
}
