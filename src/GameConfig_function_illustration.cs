/*
 * Config table of function_id, rno, desc and icon, declared with spaces after commas; Awake stores
 * this component in instance.
 */
using UnityEngine;


[SerializeField]
public class GameConfig_function_illustration : GameConfigBase {
	public static GameConfig_function_illustration instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "int function_id, int rno, string desc, string icon";
		}
	}
}
