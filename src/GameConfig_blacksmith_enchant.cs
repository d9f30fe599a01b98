/*
 * Config table of seven columns, id through icon, with attack, defense and assist as strings;
 * Awake publishes the component as instance.
 */
using UnityEngine;


[SerializeField]
public class GameConfig_blacksmith_enchant : GameConfigBase {
	public static GameConfig_blacksmith_enchant instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "int id,string name,int color,string attack,string defense,string assist,string icon";
		}
	}
}
