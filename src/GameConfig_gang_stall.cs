/*
 * Config table with id, property, icon and name, plus a static FindById that returns null until
 * Awake has published the instance.
 */
using UnityEngine;

[SerializeField]
public class GameConfig_gang_stall : GameConfigBase {
	
	public static GameConfig_gang_stall instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "int id,string property,int icon,string name";
		}
	}
	
	public static IRow FindById(int id)
	{
		if(instance == null)
		{
			return null;
		}
		return instance.FindByKey("id", id);
	}
}
