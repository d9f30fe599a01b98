/*
 * Config table of five columns, id through price, whose Awake makes this component the static
 * instance.
 */
using UnityEngine;


[SerializeField]
public class GameConfig_attribute : GameConfigBase {
	public static GameConfig_attribute instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "int id,string name,int class_id,int buy_limit,int price";
		}
	}
}
