/*
 * Gives lookup of status definitions from the GameConfig_status table, by numeric status id or by
 * string alias, and writes a unit's current status. The static constructor fills two dictionaries
 * once, and every lookup reads them. The string overloads first map the alias to its id.
 * UpdateStatus stores the value on the Property and then raises eventStatusUpdated so listeners
 * see the new status.
 */
using System.Collections.Generic;
using Logic;
using Logic.LPC;

namespace Logic
{
	public class StatusM
	{
		public delegate void StatusUpdatedHook(Property who);
		public static event StatusUpdatedHook eventStatusUpdated;
		private static Dictionary<string, int> statusAlias = new Dictionary<string, int>();
		private static Dictionary<int, IRow> datas = new Dictionary<int, IRow>();

		/// <summary>
		/// If the table is absent both maps stay empty, so every lookup misses. When aliases or ids
		/// repeat, the later row overwrites the earlier one.
		/// </summary>
		static StatusM()
		{
            if (GameConfig_status.instance == null) return;

			foreach (IRow row in GameConfig_status.instance.Values)
			{
				statusAlias[row.Query<string>("alias")] = row.Query<int>("status");
				datas[row.Query<int>("status")] = row;
			}
		}

		public static bool CheckStatusDimension(int status, int dimension)
		{
			return CheckStatusDimension(status, dimension, false);
		}

		public static bool CheckStatusDimension(string status, int dimension)
		{
			return CheckStatusDimension(status, dimension, false);
		}

		/// <summary>
		/// Without excludeShare, any shared bit counts: a dimension of 3 matches a row dimension of
		/// 1. With excludeShare, the values must be equal, so the same pair fails.
		/// </summary>
		public static bool CheckStatusDimension(int status, int dimension, bool excludeShare)
		{
			IRow info = StatusM.GetStatusInfo(status);
			if (info == null)
			{
				return false;
			}

			if (!excludeShare)
				return (dimension & info.Query<int>("dimension")) != 0;
			else
				return info.Query<int>("dimension") == dimension;
		}

		public static bool CheckStatusDimension(string status, int dimension, bool excludeShare)
		{
			IRow info = StatusM.GetStatusInfo(status);
			if (info == null)
			{
				return false;
			}

			if (!excludeShare)
				return (dimension & info.Query<int>("dimension")) != 0;
			else
				return info.Query<int>("dimension") == dimension;
		}

		public static IRow GetStatusInfo(int status)
		{
			IRow row = null;

            if (!datas.ContainsKey(status)) return null;

			row = datas[status];

			return row;
		}

		public static IRow GetStatusInfo(string status)
		{
            if (!statusAlias.ContainsKey(status)) return null;

			return StatusM.GetStatusInfo(statusAlias[status]);
		}

		/// <summary>
		/// Returns the internal dictionary itself, so any change a caller makes alters later
		/// lookups.
		/// </summary>
		public static Dictionary<int, IRow> GetAllStatusInfo()
		{
			return datas;
		}

		/// <summary>
		/// An unknown alias yields 0, which QueryCondition then uses as an ordinary key.
		/// </summary>
		public static int GetStatusIndex(string status)
		{
			if (!statusAlias.ContainsKey(status)) return 0;

			return StatusM.statusAlias[status];
		}

		public static string GetStatusAlias(int status)
		{
			return StatusM.GetStatusInfo(status).Query<string>("alias");
		}

		public static string GetStatusAlias(string status)
		{
			return status;
		}

		public static string GetStatusMemo(int status)
		{
			return StatusM.GetStatusInfo(status).Query<string>("memo");
		}

		public static string GetStatusMemo(string status)
		{
			return StatusM.GetStatusInfo(status).Query<string>("memo");
		}

		public static void UpdateStatus(Property who, LPCValue status)
		{
			who.dbase.Set("status", status);

			if (eventStatusUpdated != null)
			{
				eventStatusUpdated(who);
			}
		}

		public static LPCValue QueryCondition(Property who, string status)
		{
			int index = StatusM.GetStatusIndex(status);

			LPCValue cond = who.Query("condition");
			// "condition" is a mapping keyed by numeric status id, not by alias.
			if (cond == null || !cond.IsMapping || !cond.AsMapping.ContainsKey(index))
			{
				return null;
			}

			return cond.AsMapping[index];
		}
	}
}
