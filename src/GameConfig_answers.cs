/*
 * Config table with two static lookups that share one result list: GetAllByKey orders matching
 * rows by their sort column, and GetAllByValue keeps rows whose column text contains a substring.
 */
using UnityEngine;

using System.Collections.Generic;

[SerializeField]
public class GameConfig_answers : GameConfigBase {
	public static GameConfig_answers instance;
	
	/// <summary>
	/// Both lookups clear and refill this list, so a list returned earlier changes on the next call
	/// of either.
	/// </summary>
	private static List<IRow> list = new List<IRow>();
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "int sort,string type,string title,string desc";
		}
	}
	
	public static List<IRow> GetAllByKey(string key, string v)
	{
		list.Clear();
		if(instance.FindAllByKey(key, v) == null)
		{
			return list;
		}
		foreach(IRow row in instance.FindAllByKey(key, v))
		{
			list.Add(row);
		}
		// Sorts ascending by the int sort column; e.g. sorts 3, 1, 2 come out as 1, 2, 3.
		list.Sort((x, y) => {
			if(x.Query<int>("sort") < y.Query<int>("sort"))
			{
				return -1;
			}
			else if(x.Query<int>("sort") > y.Query<int>("sort"))
			{
				return 1;
			}
			return 0;
		});
		return list;
	}
	
	public static List<IRow> GetAllByValue(string key, string v)
	{
		list.Clear();
		// A null or empty search returns the empty list instead of matching every row.
		if(string.IsNullOrEmpty(v))
		{
			return list;
		}
		foreach(IRow row in instance.Values)
		{
			if(!string.IsNullOrEmpty(row.Query<string>(key)) && row.Query<string>(key).Contains(v))
			{
				list.Add(row);
			}
		}
		return list;
	}
}
