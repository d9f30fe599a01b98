/*
 * Config table of ten columns, id through time_over; several desc entries carry a leading space,
 * which GetDesc trims before splitting type from name.
 */
using UnityEngine;


[SerializeField]
public class GameConfig_daily_task_item : GameConfigBase {
	public static GameConfig_daily_task_item instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "int id,string name,int request, string task, int is_active, string desc, string item_desc, int foreDone, int kendraDone, int time_over";
		}
	}
}
