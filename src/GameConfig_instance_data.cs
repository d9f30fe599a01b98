/*
 * Config table of ten columns with a static FindByClassId that queries class_id, returning null
 * when no component has run Awake yet.
 */
using UnityEngine;


[SerializeField]
public class GameConfig_instance_data : GameConfigBase {
	public static GameConfig_instance_data instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "int class_id,int level,string instance_name,string normal,string unusual,string steal,string skin,string collect,int sort_weight,string dbase";
		}
	}
	
	public static IRow FindByClassId(int classId)
	{
		if(instance == null)
		{
			return null;
		}
		// The lookup goes through the published instance, so it reflects whichever component woke
		// last.
		return instance.FindByKey("class_id", classId);
	}
}
