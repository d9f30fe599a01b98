/*
 * Config table of id, name, icon, desc and floor; Awake assigns this component to the static
 * instance field.
 */
using UnityEngine;


[SerializeField]
public class GameConfig_ios_skill_book_types : GameConfigBase {
	public static GameConfig_ios_skill_book_types instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "int id,string name,int icon,string desc,int floor";
		}
	}
}
