/*
 * Cache-enabled config table of 18 columns with a static FindByClassId that looks a row up by
 * class_id through the instance set in Awake.
 */
using UnityEngine;


[SerializeField]
public class GameConfig_equipment : GameConfigBase {
	public static GameConfig_equipment instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "int class_id,int icon,string name,int rank,int step,string unit,int action,int equip_type,int base_type,int level_request,string sell_price,string buy_price,string skills,string dbase,int apply_desc_script,int short_desc_script,string desc,int ksort";
		}
	}
	
	public override bool enableCache {
		get {
			return true;
		}
	}
	
	public static IRow FindByClassId(int classID)
	{
		if(instance == null)
		{
			// Returns null instead of throwing when no component has woken yet.
			return null;
		}
		return instance.FindByKey("class_id", classID);
	}
}
