/*
 * Two-string config table of name and dependence, with a static FindByName that returns the row
 * for a name, or null before Awake.
 */
using UnityEngine;


[SerializeField]
public class GameConfig_instance_dependence : GameConfigBase {
	public static GameConfig_instance_dependence instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "string name,string dependence";
		}
	}
	
	public static IRow FindByName(string name)
	{
		if(instance == null)
		{
			return null;
		}
		return instance.FindByKey("name", name);
	}
}
