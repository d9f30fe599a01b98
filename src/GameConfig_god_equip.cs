/*
 * Config table of nine columns, id through prop, including god_rank, god_faith and a string
 * upgrade_request; Awake publishes this component as instance.
 */
using UnityEngine;


[SerializeField]
public class GameConfig_god_equip : GameConfigBase {
	public static GameConfig_god_equip instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "int id,string name,int icon,int equipindex,int god_rank,int god_faith,int max_level,string upgrade_request,string prop";
		}
	}
}
