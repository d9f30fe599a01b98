/*
 * Cache-enabled config table of 22 columns with a static FindById that looks a row up by status_id
 * through the instance published in Awake.
 */
using UnityEngine;

[SerializeField]
public class GameConfig_combat_status : GameConfigBase {
	public static GameConfig_combat_status instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "int status_id,int model_id,string animation_name,string effect_name,string hung_point,string hung_style,string effect_animation_name,int is_no_animation,string font,string texture,int replace,string closeup,int closeup_delay,int flyaway,string clear_effect,int clear_effect_len,string apply_effect,int apply_effect_len,string play_point,string status_type,string status_name,string status_icon";
		}
	}
	
	public override bool enableCache {
		get {
			return true;
		}
	}
	
	public static IRow FindById(int status)
	{
		// Before any Awake has run there is no instance, so the lookup returns null instead of
		// throwing.
		if(instance == null)
		{
			return null;
		}
		// The lookup column is status_id, the first column in desc, not a column named id.
		return instance.FindByKey("status_id", status);
	}
}
