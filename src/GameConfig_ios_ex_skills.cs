/*
 * Config table of ten columns, id through conflict, with prop, upgrade_request and conflict as
 * strings; Awake publishes this component as instance.
 */
using UnityEngine;

[SerializeField]
public class GameConfig_ios_ex_skills : GameConfigBase {
	public static GameConfig_ios_ex_skills instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "int id,string name,string desc,string prop,int icon,string upgrade_request,int upgrade_time,int color,int book_icon,string conflict";
		}
	}
}
