/*
 * Config table of eleven columns, step through bonus_para, where lose_script and bonus_script are
 * strings; Awake stores this component in the static instance.
 */
using UnityEngine;


[SerializeField]
public class GameConfig_human_invade : GameConfigBase {
	public static GameConfig_human_invade instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "int step,string name,string belong,int gang_level,int level,int icon,string combat,int gang_score,string lose_script,string bonus_script,string bonus_para";
		}
	}
}
