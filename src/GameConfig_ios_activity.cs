/*
 * Config table of activity_name, chip_name and chip_icon strings; Awake stores this component in
 * the static instance.
 */
using UnityEngine;

[SerializeField]
public class GameConfig_ios_activity : GameConfigBase {
	public static GameConfig_ios_activity instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "string activity_name,string chip_name,string chip_icon";
		}
	}
}
