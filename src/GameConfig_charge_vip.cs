/*
 * Config table whose seven columns begin with string platform, the column GameConfigPlatform
 * checks on each row; Awake sets the static instance.
 */
using UnityEngine;

[SerializeField]
public class GameConfig_charge_vip : GameConfigBase {
	public static GameConfig_charge_vip instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "string platform,int level,int sum_score,int rank,string privilege_desc,string gift_desc, string privilege";
		}
	}
}
