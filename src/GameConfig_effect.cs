/*
 * Cache-enabled config table of 28 columns with two static id lookups: FindById returns the row
 * FindByKey gives, and FindAllById returns the array FindAllByKey gives.
 */
using UnityEngine;


[SerializeField]
public class GameConfig_effect : GameConfigBase {
	public static GameConfig_effect instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "int id,string skill_name,int nextscene,int xuetong,string miracle,int name_delay,string attrib_detail,string deadly_ani,string action,string effect_name,string specify_sequence,string default_sequence,string repeat_stage,string hung_point,int hung_style,int need_rotate,string animation,int is_decide_end,int effect_type,string closeup,string background_effect,int background_effect_len,string shake,string para,string damage_ani,int reset_model,string die_name,string switch_texture";
		}
	}
	
	public override bool enableCache {
		get {
			return true;
		}
	}
	
	public static IRow FindById(int id)
	{
		// Both lookups return null while no component has run Awake, so callers must handle null
		// from either.
		if(instance == null)
		{
			return null;
		}
		return instance.FindByKey("id", id);
	}
	
	public static IRow[] FindAllById(int id)
	{
		if(instance == null)
		{
			return null;
		}
		return instance.FindAllByKey("id", id);
	}
}
