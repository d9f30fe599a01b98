/*
 * Three-column config table of id, activity and icon; Awake assigns this component to the static
 * instance.
 */
using UnityEngine;


[SerializeField]
public class GameConfig_daily_task_activity : GameConfigBase {
	public static GameConfig_daily_task_activity instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "int id,int activity,string icon";
		}
	}
}
