/*
 * Cache-enabled config table of 22 columns with a static FindByClassId that returns the row whose
 * class_id matches.
 */
using UnityEngine;


[SerializeField]
public class GameConfig_drug : GameConfigBase {
	public static GameConfig_drug instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "int class_id,int icon,string name,int item_type,int drug_type,string unit,int action,int apply,int combined,int max_amount,string sell_price,string buy_price,int rank,int apply_script,string apply_arg,int apply_desc_script,int drug_effect,string dbase,int short_desc_script,string desc,int level_request,int ksort";
		}
	}
	
	public override bool enableCache {
		get {
			return true;
		}
	}
	
	public static IRow FindByClassId(int classID)
	{
		// Returns null, not an exception, when no component has run Awake yet.
		if(instance == null)
		{
			return null;
		}
		return instance.FindByKey("class_id", classID);
	}
}
