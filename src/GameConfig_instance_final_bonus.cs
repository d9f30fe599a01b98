/*
 * Config table of six columns with a static FindById, plus RestoreFromFile, which turns the lines
 * of a resource file into a map from int id to string pieces.
 */
using UnityEngine;
using System;

using System.Collections.Generic;
using Logic;

[SerializeField]
public class GameConfig_instance_final_bonus : GameConfigBase {
	public static GameConfig_instance_final_bonus instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "int id,string instance,string step,int bonus_script,string bonus_para,string desc";
		}
	}
	
	public Dictionary<int, string[]> RestoreFromFile()
	{
		Dictionary<int, string[]> dict = new Dictionary<int, string[]>();
		string[] files = FileUtil2.ReadResourceLines("etc/game/temp/instance_names");
		foreach(string text in files)
		{
			// Each line is an id, a colon, then a comma list; e.g. "7:a,b" maps 7 to the pieces of
			// "a,b".
			int idx = text.IndexOf(":");
		 	// The first line without a colon ends the read, so any lines after it are ignored.
		 	if(idx < 0) break;
			int id = Convert.ToInt32(text.Substring(0, idx));
			string[] ss = GameUtil.Explode(text.Substring(idx + 1), ",");
			// A repeated id keeps the pieces from its last line.
			dict[id] = ss;
		}
		return dict;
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
