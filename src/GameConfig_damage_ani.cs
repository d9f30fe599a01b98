/*
 * Config table of eleven columns, id and model through memo; Awake stores this component in the
 * static instance field.
 */
using UnityEngine;


[SerializeField]
public class GameConfig_damage_ani : GameConfigBase {
	public static GameConfig_damage_ani instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "int id,int model,string name,string damage,string die,string idle,int hp,int switch,int die_slowmotion,int damage_slowmotion,string memo";
		}
	}
}
