using UnityEngine;


[SerializeField]
public class GameConfig_instance_group_final_bonus : GameConfigBase {
	public static GameConfig_instance_group_final_bonus instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		// Each Awake overwrites instance; it stays null until one has awoken.
		instance = this;
	}
	public override string desc {
		get {
			return "string group,string step,int bonus_script,string bonus_para";
		}
	}
}
