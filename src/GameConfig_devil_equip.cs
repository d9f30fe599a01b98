/*
 * Config table of six columns, class_id through sub, including a string resonance_formula; Awake
 * publishes this component as the static instance.
 */
using UnityEngine;


[SerializeField]
public class GameConfig_devil_equip : GameConfigBase {
	public static GameConfig_devil_equip instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "int class_id,string name,int main,int resonance,string resonance_formula,string sub";
		}
	}
}
