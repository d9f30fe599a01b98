/*
 * Config table of ten columns with a static search for all rows matching both a model and a
 * status.
 */
using UnityEngine;

using System.Collections.Generic;
[SerializeField]
public class GameConfig_die_ani : GameConfigBase {
	public static GameConfig_die_ani instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "int id,string name,int model,int slowmotion,int replace,string animation,int status,int switch_model,string switch_texture, string effect";
		}
	}
	
	public static IRow[] FindByModelAndStatus(int model, int status)
	{
		if(instance == null)
		{
			return null;
		}
		// Linear scan over every row, so its cost grows with the table size.
		List<IRow> list = new List<IRow>();
		foreach(IRow row in instance.Values)
		{
			if(row.Query<int>("model") == model && row.Query<int>("status") == status)
			{
				list.Add(row);
			}
		}
		// No match gives null rather than an empty array, so callers must check for null before
		// iterating.
		return list.Count == 0 ? null : list.ToArray();
	}
}
