/*
 * Filters a config table's rows down to those for the current platform and caches the result per
 * config type. The whole cache is dropped whenever OptionM.platformType differs from the value
 * seen on the previous call.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GameConfigPlatform
{
	
	private static Dictionary<System.Type, List<IRow>> platformData = new Dictionary<System.Type, List<IRow>>();
	private static string lastPlatformType = string.Empty;
	
	public static void ClearPlatformData()
	{
		platformData.Clear();
	}
	
	public static List<IRow> GetPlatformData( GameConfigBase obj )
	{
		// Rows cached under the old platform would be wrong for the new one, so every type's cache
		// is discarded.
		if(lastPlatformType != Logic.OptionM.platformType)
		{
			ClearPlatformData();
			lastPlatformType = Logic.OptionM.platformType;
		}
		List<IRow> rows = null;
		if(!platformData.TryGetValue(obj.GetType(), out rows))
		{
			rows = new List<IRow>();
			string platform = string.Empty;
			foreach(IRow row in obj.Values)
			{
				// Rows without a platform column are kept on every platform; otherwise the raw
				// platform must be "all" or match.
				if( !row.Contains("platform"))
				{
					rows.Add(row);
				}
				else
				{
					platform = Logic.OptionM.GetRawPlatformType(row.Query<string>("platform"));
					if(platform == "all" || platform == Logic.OptionM.platformType)
					{
						rows.Add(row);
					}
				}
			}
			platformData.Add(obj.GetType(), rows);
		}
		// A copy is returned, so callers can change their list without touching the cached rows.
		return new List<IRow>(rows);
	}
}
