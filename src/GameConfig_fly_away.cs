/*
 * Config table of 19 columns pairing animation-name strings with int lengths, plus a static
 * FindById that queries the id column.
 */
using UnityEngine;

[SerializeField]
public class GameConfig_fly_away : GameConfigBase {
	public static GameConfig_fly_away instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "int id,int slow_delay,string slow_speed,string slow_duration,string out_ani1,string out_ani2,string out_ani3,string stop1_ani,string stop2_ani,string back_ani,string back_end_ani,int out_len1,int out_len2,int out_len3,int stop1_len,int stop2_len,int back_len,int back_end_len,int offset";
		}
	}
	
	public static IRow FindById(int id)
	{
		// Null when Awake has not run, so a missing component does not throw here.
		if(instance == null)
		{
			return null;
		}
		return instance.FindByKey("id", id);
	}
}
