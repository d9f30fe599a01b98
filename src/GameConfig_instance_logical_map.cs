/*
 * Config table of rno, around_rno and instance_name; RestoreFromFile turns resource file lines
 * into a map from an int rno to a list of ints.
 */
using UnityEngine;
using System;

using System.Collections.Generic;
using Logic;

[SerializeField]
public class GameConfig_instance_logical_map : GameConfigBase {
	public static GameConfig_instance_logical_map instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "int rno,string around_rno,string instance_name";
		}
	}
	
	public Dictionary<int, List<int>> RestoreFromFile()
	{
		Dictionary<int, List<int>> dict = new Dictionary<int, List<int>>();
		string[] files = FileUtil2.ReadResourceLines("etc/game/temp/logic_maps");
		foreach(string text in files)
		{
			int idx = text.IndexOf(":");
		 	// Reading stops at the first line with no colon, and the lines after it are skipped.
		 	if(idx < 0) break;
			int rno = Convert.ToInt32(text.Substring(0, idx));
			string[] ss = GameUtil.Explode(text.Substring(idx + 1), ",");
			List<int> li = dict[rno] = new List<int>();
			foreach(string cs in ss)
			{
				// Every piece must parse as an int or Convert.ToInt32 throws; e.g. "4:5,6" maps 4
				// to [5, 6].
				li.Add(Convert.ToInt32(cs));
			}
		}
		return dict;
	}
}
