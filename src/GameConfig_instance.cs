/*
 * Config table of twelve columns with a static FindByName lookup on the name column. Three
 * instance methods each read a resource file under etc/game/temp and split its text on commas into
 * a fresh list of strings.
 */
using UnityEngine;

using System.Collections.Generic;
using Logic;

[SerializeField]
public class GameConfig_instance : GameConfigBase {
	public static GameConfig_instance instance;
	
	public override IRow NewRow()
	{
		return new IRow(this);
	}
	
	private void Awake(){
		instance = this;
	}
	public override string desc {
		get {
			return "string name,string original_name,string type,int map_level,int vigor,string dbase,string desc,int request_level,int sort,string category,string belong,string chapter_name";
		}
	}
	
	/*
	 * Get the chapters of Moor 莫尔开放
	 */
	public List<string> GetMoorBelongs()
	{
		// The file is read again on every call and a new list is returned, so callers may change
		// it without affecting later calls.
		List<string> ret = new List<string>(GameUtil.Explode(FileUtil2.ReadResourceFile("etc/game/temp/moor_instance_belong"), ","));
		return ret;
	}
	
	/*
	 * Get mainline base name 主线副本
	 */
	public List<string> GetMainLineBelongs()
	{
		List<string> ret = new List<string>(GameUtil.Explode(FileUtil2.ReadResourceFile("etc/game/temp/mainline_instance_belong"), ","));
		return ret;
	}
	
	/*
	 * Get elite base name 精英副本
	 */
	public List<string> GetEliteBelongs()
	{
		List<string> ret = new List<string>(GameUtil.Explode(FileUtil2.ReadResourceFile("etc/game/temp/elite_instance_belong"), ","));
		return ret;
	}
	
	/// <summary>
	/// Static, unlike the file readers above, and returns null before any Awake has run.
	/// </summary>
	public static IRow FindByName(string name)
	{
		if(instance == null)
		{
			return null;
		}
		return instance.FindByKey("name", name);
	}
	
}
