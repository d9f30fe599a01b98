/*
 * Holds editor-side text fields for a config table and parses a column description string into one
 * name/type dictionary per comma-separated column.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic;

[ExecuteInEditMode]
public class GameConfigEditorTempData : MonoBehaviour
{
	public string csv;
	public string columns;
	public string sortColumn;
	public string sortType;
	
	// to get # field from desc
	public static List<Dictionary<string,string>> GetDesc(string desc)
	{
		List<Dictionary<string,string>> arr = new List<Dictionary<string,string>>();
		
		string[] ll = GameUtil.Explode(desc, ","); 
		foreach(string n in ll)
		{
			Dictionary<string, string> kv = new Dictionary<string, string>();
			// Trimming first lets entries with a leading space parse; e.g. "int step" yields type
			// "int" and name "step".
			string[] l = GameUtil.Explode(n.Trim(), " ");
			kv["name"] = l[1].Trim();
			kv["type"] = l[0].Trim();
			arr.Add(kv);
		}
		return arr;
	}
}
