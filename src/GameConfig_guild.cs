/*
 * Config table of thirteen columns, id through skill_desc, including the int columns str, int, dex
 * and vit; Awake sets the static instance.
 */
using UnityEngine;


[SerializeField]
public class GameConfig_guild : GameConfigBase {
	public static GameConfig_guild instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "int id,int group_id,int rno,string name,string icon,int icon_size,string style,string race,int str,int int,int dex,int vit,string skill_desc";
		}
	}
}
