/*
 * Client-side static store for cross-server tournament state. Server message handlers feed LPC
 * values into the setters, and UI code reads derived answers from the getters. The state covers
 * the current stage and its timeouts, the previous champion, the group grouping, group champions,
 * the player's own team, fight details, per-group fight records, and the final bracket. The final
 * bracket is two parallel structures: a schedule list of team rids per level stage, and a list of
 * rounds whose entries are indexes into that schedule, with the last round being the current one.
 * A disconnect clears only the team and stage fields. NotifyFestivalMessage shows a one-time stage
 * hint, deferring itself through login and scene-load events until the player is in the city.
 */
using System;
using System.Collections.Generic;

namespace Logic
{
	/*
	 * Example:
	 * cross_status: ({
	 *  stage: "vote",
	 *  timeout: ([ "normal1": 1435067677, "normal2": 1435072377, "normal3": 1435072377, "normal4": 1435072377, "normal5":
	     1435081252, "normal6": 1435081252, "normal7": 1435081252, "normal8": 1435081252, "normal9":
	     1435083577, "normal10": 1435083577, "normal11": 1435083577,]),
	 * })
	 */

	public class CrossWarM
	{
		public static int LimitLevel = 50;
		public static int LimitArenaRank = 100;
		/// <summary>
		/// Upper level bounds, indexed in parallel with LevelStage and GroupStep. A level maps to
		/// the first index whose bound is at least that level: for example, 70 fails 59 and 69 and
		/// stops at 79, giving index 2. Because 95 repeats, level 95 always stops at index 6, so
		/// later indexes are never reached by level.
		/// </summary>
		public static List<int> Level = new List<int>() {59, 69, 79, 84, 89, 94, 95, 95, 95, 95, 95};
		/// <summary>
		/// Level-stage names used as the keys and "type" values in server data (team "type",
		/// finalSchedule and finalResult keys, groupChampion keys). Position i lines up with
		/// Level[i] and GroupStep[i].
		/// </summary>
		public static List<string> LevelStage = new List<string>() { L.CrossWarM_4, L.CrossWarM_5, L.CrossWarM_6,
			L.CrossWarM_7, L.CrossWarM_8, L.CrossWarM_9, L.CrossWarM_10, L.CrossWarM_11, L.CrossWarM_12, L.CrossWarM_13, L.CrossWarM_14 };
		/// <summary>
		/// Stage names that IsGroupStage treats as group stages. GetMyTeamGroup maps a LevelStage
		/// index to the entry at the same index.
		/// </summary>
		public static List<string> GroupStep = new List<string>(){ "group1", "group2", "group3", "group4", "group5",
			"group6", "group7", "group8", "group9", "group10", "group11" };
		/// <summary>
		/// Only stored and returned; nothing in this class reads it.
		/// </summary>
		private static int crossTime = 0;   // time get from server
		/// <summary>
		/// Mapping with a "stage" string and a "timeout" mapping of key to time, shaped like the
		/// example above.
		/// </summary>
		private static Logic.LPC.LPCValue stageType = null;
		private static Logic.LPC.LPCValue lastChampion = null;

		/// <summary>
		/// Mapping whose "group" entry is read by GetGroupName and IsHighGroup.
		/// </summary>
		private static Logic.LPC.LPCValue groupDesc = null;
		/// <summary>
		/// Mapping of level stage to a mapping of group to an array of team rids.
		/// </summary>
		private static Logic.LPC.LPCValue groupChampion = null;
		private static Logic.LPC.LPCArray myTeamInfo = null;

		/// <summary>
		/// Mapping of team rid to team mapping. Undefined entries are pruned on set.
		/// </summary>
		private static Logic.LPC.LPCValue myServerTeamsData = null;
		/// <summary>
		/// The team in myServerTeamsData whose "team_member" list contains the player's rid, or
		/// null.
		/// </summary>
		private static Logic.LPC.LPCMapping myTeamData = null;

		// group and final
		private static string preDataType = string.Empty;
		/// <summary>
		/// Shape depends on preDataType. After a group payload it maps team rid to team; after a
		/// final payload it maps level-stage type to a mapping of team rid to team.
		/// </summary>
		private static Logic.LPC.LPCValue crossGroup = null;
		/// <summary>
		/// Mapping read for "dist1", "result" (per-bout outcomes), "next" and "type".
		/// </summary>
		private static Logic.LPC.LPCValue crossFightingDetail = null;
		/// <summary>
		/// Level stage mapped to an array of team rids. A team's position in that array is its
		/// index in finalResult.
		/// </summary>
		private static Logic.LPC.LPCValue finalSchedule = null;
		/// <summary>
		/// Level stage mapped to an array of rounds. Each round is an array of schedule indexes of
		/// the teams still in, and the last round is the current one.
		/// </summary>
		private static Logic.LPC.LPCValue finalResult = null;
		/// <summary>
		/// Level stage mapped to a mapping with "type" (round phase) and "timeout".
		/// </summary>
		private static Logic.LPC.LPCValue finalRoundStage = null;
		/// <summary>
		/// Holds the player's bet choice. A non-empty value makes CanBetOn refuse.
		/// </summary>
		private static string crossBetOn = null;

		/// <summary>
		/// Level stage to group to an array of records of the form [rid1, rid2, winning side 1 or
		/// 2, dieout].
		/// </summary>
		public static Logic.LPC.LPCMapping crossRecord = null;
		public static bool hasHint = false;

		/// <summary>
		/// On disconnect, only team and stage data are reset. Grouping, final data, records and
		/// hasHint keep their values.
		/// </summary>
		static CrossWarM()
		{
			MsgM.eventDisconnect += () => {
				myServerTeamsData = null;
				myTeamData = null;
				stageType = null;
				lastChampion = null;
			};
		}

		public static void SetCrossTime(int time)
		{
			crossTime = time;
		}

		public static int GetCrossTime()
		{
			return crossTime;
		}

		/// <summary>
		/// Outside the vote and sign_up stages, a request for the player's team info is sent before
		/// storing. v is dereferenced without a check, so it must be a mapping with a "stage"
		/// entry.
		/// </summary>
		public static void SetStageType(Logic.LPC.LPCValue v)
		{
			if (v.AsMapping["stage"].AsString != "vote" && v.AsMapping["stage"].AsString != "sign_up") {
				Operation.CmdGetCrossMyTeamInfo.Go();
			}

			stageType = v;
		}

		public static string GetCrossStage()
		{
			if (stageType == null)
				return string.Empty;

			return stageType.AsMapping["stage"].AsString;
		}

		/// <summary>
		/// Returns 0 when there is no stage data, "timeout" is not a mapping, or the key is absent.
		/// With the example above, "normal2" gives 1435072377.
		/// </summary>
		public static int GetCrossStageTime(string group)
		{
			if (stageType == null || !stageType.AsMapping["timeout"].IsMapping)
				return 0;

			if (stageType.AsMapping["timeout"].AsMapping.ContainsKey(group))
				return stageType.AsMapping["timeout"].AsMapping[group].AsInt;

			return 0;
		}


		public static bool IsFinishSelect()
		{
			// With no stage data, GetCrossStage is empty, which is not "none", so this returns
			// true. It is false only while the stage is "none" and the server time has not passed
			// the "vote" timeout.
			if (GetCrossStage() != "none" || Communicate.ServerTime > GetCrossStageTime("vote")) {
				return true;
			}

			return false;
		}

		public static void SetChampion(Logic.LPC.LPCValue v)
		{
			lastChampion = v;
		}

		public static string GetLastChampion()
		{
			// Requires a mapping with a "dist" entry; otherwise returns an empty string.
			if (lastChampion == null || !lastChampion.IsMapping || !lastChampion.AsMapping.ContainsKey("dist"))
				return string.Empty;

			return lastChampion.AsMapping["dist"].AsString;
		}

		/// <summary>
		/// Builds display text. If there is no champion name, it uses the fallback text only.
		/// Otherwise it formats the name, win_total and chop (each 0 when absent), then a blank
		/// line and one formatted line per member with name, level and style description.
		/// </summary>
		public static string GetLastChampionDesc()
		{
			string desc = string.Empty;
			if (lastChampion == null || !lastChampion.IsMapping || lastChampion.AsMapping["name"] == null) {
				desc += L.CrossWarM_1;
			} else {
				string name = lastChampion.AsMapping["name"].AsString;
				int win_total = 0;
				int chop = 0;
				if (lastChampion.AsMapping["win_total"] != null) {
					win_total = lastChampion.AsMapping["win_total"].AsInt;
				}
				if (lastChampion.AsMapping["chop"] != null) {
					chop = lastChampion.AsMapping["chop"].AsInt;
				}
				// Defaults to an empty array so the member loop is skipped when "members" is
				// missing or is not an array.
				Logic.LPC.LPCValue members = Logic.LPC.LPCValueFactory.CreateArray();
				if (lastChampion.AsMapping["members"] != null && lastChampion.AsMapping["members"].IsArray) {
					members = lastChampion.AsMapping["members"];
				}
				desc += string.Format(L.CrossWarM_2, name, win_total, chop);
				string update_desc = "\n\n";
				if (members != null && members.AsArray.Count > 0) {
					foreach (Logic.LPC.LPCValue mem in members.AsArray.Values) {
						// Each member must be a mapping with "style", "name" and "level"; none of
						// these is checked.
						string mem_style = PlayerStyle.DescCN(mem.AsMapping["style"].AsInt);
						string mem_name = mem.AsMapping["name"].AsString;
						int mem_level = mem.AsMapping["level"].AsInt;
						update_desc += string.Format(L.CrossWarM_3, mem_name, mem_level, mem_style);
					}
				}
				desc += update_desc;
			}

			return desc;
		}

		public static void SetGroupDesc(Logic.LPC.LPCValue v)
		{
			groupDesc = v;
		}

		public static Logic.LPC.LPCValue GetGroupDesc()
		{
			return groupDesc;
		}

		public static string GetGroupName()
		{
			if (groupDesc == null)
				return string.Empty;

			// Assumes groupDesc is a mapping with a "group" entry whenever it is non-null.
			return groupDesc.AsMapping["group"].AsString;
		}

		public static void SetGroupChampion(Logic.LPC.LPCValue v)
		{
			groupChampion = v;
		}

		public static Logic.LPC.LPCValue GetGroupChampion()
		{
			return groupChampion;
		}

		public static bool IsCrossGroupFinished(string levelStage, string group)
		{
			// A group counts as finished once groupChampion has an entry for that level stage and
			// group, whatever its contents.
			if (groupChampion == null || !groupChampion.IsMapping || !groupChampion.AsMapping.ContainsKey(levelStage) ||
				!groupChampion.AsMapping[levelStage].AsMapping.ContainsKey(group))
				return false;

			return true;
		}

		public static bool IsGroupChampion(string levelStage, string group, string teamRid)
		{
			if (groupChampion == null || !groupChampion.IsMapping || !groupChampion.AsMapping.ContainsKey(levelStage) ||
			    !groupChampion.AsMapping[levelStage].AsMapping.ContainsKey(group))
				return false;

			// Array of team rids for the group, matched by exact string.
			Logic.LPC.LPCArray lastFour = groupChampion.AsMapping[levelStage].AsMapping[group].AsArray;

			foreach (Logic.LPC.LPCValue v in lastFour.Values) {
				if(v.AsString == teamRid)
					return true;
			}

			return false;
		}

		public static void SetMyTeamInfo(Logic.LPC.LPCValue v)
		{
			// Non-array input is ignored and leaves earlier info in place. Valid input also marks
			// the player as in a team.
			if (v == null || !v.IsArray)
				return;

			CrossWar.inTeam = true;
			myTeamInfo = v.AsArray;
		}
			
		public static Logic.LPC.LPCArray GetMyTeamInfo()
		{
			// When nothing is stored, a new empty array is returned each call and is not kept.
			if(myTeamInfo == null)
				return Logic.LPC.LPCValueFactory.CreateArray().AsArray;

			return myTeamInfo;
		}

		/// <summary>
		/// Replaces the server team data and recomputes myTeamData. The first team in
		/// key-enumeration order whose "team_member" list contains the player's rid wins, and that
		/// also sets CrossWar.inTeam.
		/// </summary>
		public static void SetMyServerTeamInfo(Logic.LPC.LPCValue data)
		{
			myServerTeamsData = data;
			// Cleared before validation, so a null or non-mapping payload leaves the player with
			// no team data.
			myTeamData = null;

			if (data == null || !data.IsMapping || data.IsUndefined)
				return;

			Logic.LPC.LPCMapping teams = data.AsMapping;
			List<string> emptyKeys = new List<string>();

			foreach (object key in teams.Keys) {
				// Undefined or null entries are collected rather than removed here, so the mapping
				// is not changed while its keys are being enumerated.
				if (!teams[(string)key].IsUndefined && teams[(string)key] != null) {
					if (myTeamData == null) {
						Logic.LPC.LPCMapping team = teams[(string)key].AsMapping;
						// Each defined team must be a mapping with a "team_member" array of rid
						// strings.
						for (int i=0; i < team["team_member"].AsArray.Count; i++) {
							if (team["team_member"].AsArray[i].AsString == ME.GetRid()) {
								CrossWar.inTeam = true;
								myTeamData = team;
								break;
							}
						}
					}
				} else {
					emptyKeys.Add((string)key);
				}
			}

			// Pruning happens on the stored value itself, so callers of GetMyServerTeamInfo never
			// see the undefined entries.
			foreach (string key in emptyKeys)
				myServerTeamsData.AsMapping.Remove(key);
		}

		public static Logic.LPC.LPCValue GetMyServerTeamInfo()
		{
			return myServerTeamsData;
		}

		public static Logic.LPC.LPCMapping GetMyTeamData()
		{
			return myTeamData;
		}

		/// <summary>
		/// Maps the team's "type" to the group name at the same index. A type equal to
		/// LevelStage[2] gives "group3"; an unknown type gives an empty string.
		/// </summary>
		public static string GetMyTeamGroup()
		{
			if (myTeamData == null)
				return string.Empty;
			
			string key = myTeamData["type"].AsString;
			int index = LevelStage.IndexOf(myTeamData["type"].AsString);
			if (index >= 0 && index < LevelStage.Count)
				return GroupStep [index];
			
			return string.Empty;
		}

		private static string GetLevelStageByLevel(int level)
		{
			// Level 96 or higher matches no bound and falls through to the first stage.
			for (int i = 0; i < Level.Count; ++i) {
				if (level <= Level[i])
					return LevelStage[i];
			}
			return LevelStage[0];
		}

		public static bool IsGroupStage(string group)
		{
			if (GroupStep.IndexOf(group) >= 0)
				return true;

			return false;
		}
		
		/// <summary>
		/// True for every stage that is not a group stage, group_prepare, sign_up, none or vote,
		/// including the empty stage reported when no stage data has arrived.
		/// </summary>
		public static bool IsFinalStage()
		{
			string stage = GetCrossStage();
			if (IsGroupStage(stage) || stage == "group_prepare") {
				return false;
			}
			if (stage == "sign_up" || stage == "none" || stage == "vote") {
				return false;
			}
			return true;
		}

		public static Logic.LPC.LPCMapping GetMyServerTeamInfo(string teamRid)
		{
			// Assumes the stored value is a mapping and each entry is a team mapping.
			if (myServerTeamsData != null && myServerTeamsData.AsMapping.ContainsKey(teamRid)) {
				return myServerTeamsData.AsMapping[teamRid].AsMapping;
			}

			return null;
		}

		public static Logic.LPC.LPCMapping GetMyServerTeamMemberInfo(string teamRid, string memberRid)
		{
			Logic.LPC.LPCMapping data = GetMyServerTeamInfo(teamRid);

			if (data != null) {
				// Looks the member up by "rid" in the team's "members_info" array. It returns null
				// when the team or the member is absent.
				Logic.LPC.LPCArray members = data["members_info"].AsArray;
				for (int i=0; i < members.Count; i++) {
					if (members[i].AsMapping["rid"].AsString == memberRid)
						return members[i].AsMapping;
				}
			}

			return null;
		}

        public static bool IsHighGroup()
        {
            // True only when the group description's "group" entry is a string equal to this fixed
            // literal.
            if (GetGroupDesc() != null
                && GetGroupDesc().IsMapping
                && GetGroupDesc().AsMapping["group"] != null
                && GetGroupDesc().AsMapping["group"].IsString
                && GetGroupDesc().AsMapping["group"].AsString == "高级区")
            {
                return true;
            }
            return false;
        }
		/// <summary>
		/// A non-final payload replaces crossGroup with its "grouping". The first final payload
		/// after group data (or at start) starts a fresh mapping keyed by "type". Later final
		/// payloads add or overwrite their own type. For example, group, then final A, then final B
		/// gives {A, B}; another final A replaces only A.
		/// </summary>
		public static void SetCrossGroup(Logic.LPC.LPCValue v)
		{
			if (crossGroup != null) {
				if (v.AsMapping["group"].AsString != "final") {
					crossGroup = v.AsMapping["grouping"];
					preDataType = "group";
				} else if(preDataType != "final") {
					crossGroup = Logic.LPC.LPCValueFactory.CreateMapping();
					preDataType = "final";
					crossGroup.AsMapping.Add(v.AsMapping["type"].AsString, v.AsMapping["grouping"]);
				} else if (crossGroup.AsMapping.ContainsKey(v.AsMapping["type"].AsString)) {
					crossGroup.AsMapping[v.AsMapping["type"].AsString] = v.AsMapping["grouping"];
				} else {
					crossGroup.AsMapping.Add(v.AsMapping["type"].AsString, v.AsMapping["grouping"]);
				}
			} else {
				// With no prior data, the same split applies, and a final payload always starts a
				// new type-keyed mapping.
				if (v.AsMapping["group"].AsString != "final") {
					crossGroup = v.AsMapping["grouping"];
					preDataType = "group";
				} else {
					preDataType = "final";
					crossGroup = Logic.LPC.LPCValueFactory.CreateMapping();
					crossGroup.AsMapping.Add(v.AsMapping["type"].AsString, v.AsMapping["grouping"]);
				}
			}
		}

		public static Logic.LPC.LPCValue GetCrossGroup()
		{
			// Returns a new empty mapping, not stored, when nothing has been set.
			if(crossGroup == null)
				return Logic.LPC.LPCValueFactory.CreateMapping();

			return crossGroup;
		}

		public static Logic.LPC.LPCValue GetPlayerData(string teamRid, string PlayerRid)
		{
			if (crossGroup == null || !crossGroup.IsMapping)
				return null;

			// The lookup path follows the current stage, not preDataType. It is correct only while
			// the stage and the shape left by SetCrossGroup agree.
			if (IsGroupStage(GetCrossStage()) || GetCrossStage() == "group_prepare") {
				if (crossGroup.AsMapping.ContainsKey(teamRid)) {
					Logic.LPC.LPCValue team = crossGroup.AsMapping[teamRid];
					Logic.LPC.LPCValue members = team.AsMapping["members_info"];
					foreach (Logic.LPC.LPCValue member in members.AsArray.Values) {
						if (member.AsMapping["rid"].AsString == PlayerRid)
							return member;
					}
				}
			} else {
				// Final shape: searches every type's team mapping for the rid, then that team's
				// members.
				foreach (Logic.LPC.LPCValue type in crossGroup.AsMapping.Values) {
					foreach (string teamKey in type.AsMapping.Keys) {
						if (teamKey == teamRid) {
							Logic.LPC.LPCValue members = type.AsMapping[teamKey].AsMapping["members_info"];
							foreach (Logic.LPC.LPCValue member in members.AsArray.Values) {
								if (member.AsMapping["rid"].AsString == PlayerRid)
									return member;
							}
						}
					}
				}
			}
			return null;
		}

		public static string GetTeamName(string teamRid)
		{
			if (crossGroup == null || !crossGroup.IsMapping)
				return string.Empty;
			
			if (IsGroupStage(GetCrossStage()) || GetCrossStage() == "group_prepare") {
				if (crossGroup.AsMapping.ContainsKey(teamRid)) {
					return crossGroup.AsMapping[teamRid].AsMapping["team_name"].AsString;
				}
			} else {
				foreach (Logic.LPC.LPCValue type in crossGroup.AsMapping.Values) {
					foreach (string teamKey in type.AsMapping.Keys) {
						if (teamKey == teamRid) {
							return type.AsMapping[teamKey].AsMapping["team_name"].AsString;
						}
					}
				}
			}
			// Falls back to the rid itself when the team is not found, so callers always get
			// something displayable.
			return teamRid;
		}

		public static Logic.LPC.LPCValue GetTeamMembers(string teamRid)
		{
			if (crossGroup == null || !crossGroup.IsMapping)
				return null;
			
			if (IsGroupStage(GetCrossStage()) || GetCrossStage() == "group_prepare") {
				if (crossGroup.AsMapping.ContainsKey(teamRid)) {
					return crossGroup.AsMapping[teamRid].AsMapping["members_info"];
				}
			} else {
				foreach (Logic.LPC.LPCValue type in crossGroup.AsMapping.Values) {
					foreach (string teamKey in type.AsMapping.Keys) {
						if (teamKey == teamRid) {
							return type.AsMapping[teamKey].AsMapping["members_info"];
						}
					}
				}
			}
			return null;
		}

		public static void SetCrossFightingDetail(Logic.LPC.LPCValue v)
		{
			crossFightingDetail = v;
		}
		
		public static Logic.LPC.LPCValue GetCrossFightingDetail()
		{
			return crossFightingDetail;
		}

		public static string GetCrossFightingLevelStage()
		{
			// Assumes a non-null detail is a mapping.
			if (crossFightingDetail == null || !crossFightingDetail.AsMapping.ContainsKey("type"))
				return string.Empty;
			
			return crossFightingDetail.AsMapping["type"].AsString;
		}

		/// <summary>
		/// True only when a look-on value is set and differs from the detail's "dist1". When it
		/// matches or is unset, the formation is shown as-is.
		/// </summary>
		public static bool IsReverseFormation()
		{
			if (crossFightingDetail == null || CrossWarM.GetCrossLookOn() == string.Empty)
				return false;
			
			if (crossFightingDetail.AsMapping["dist1"].AsString == CrossWarM.GetCrossLookOn())
				return false;

			return true;
		}

		/// <summary>
		/// Each entry of "result" is one bout: 0 counts against side 1 and 1 counts against side 2.
		/// For result [0,1,1], index 0 is dead for side 1, while index 1 is dead for side 2.
		/// </summary>
		public static bool IsPlayerDead(string rid, int index, int side)
		{
			if (crossFightingDetail == null)
				return false;
			
			Logic.LPC.LPCValue result = crossFightingDetail.AsMapping["result"];
			if (result == null || !result.IsArray || index >= result.AsArray.Count)
				return false;

			int dead = result.AsArray[index].AsInt;
			if (side == 1 && dead == 0 || side == 2 && dead == 1) {
				return true;
			}
			
			return false;
		}

		/// <summary>
		/// Needs more than four bouts; otherwise 0. It counts bouts lost by the given side and
		/// returns -1 at three or more, else 1. For [0,0,1,0,1], side 1 has three losses and gets
		/// -1, while side 2 has two and gets 1.
		/// </summary>
		public static int GetTeamResult(int side)
		{
			if (crossFightingDetail == null)
				return 0;

			Logic.LPC.LPCValue result = crossFightingDetail.AsMapping["result"];
			if (result == null || !result.IsArray || result.AsArray.Count <= 4)
				return 0;

			int dead = 0;
			for (int i = 0; i < result.AsArray.Count; ++i) {
				int d = result.AsArray[i].AsInt;
				if (side == 1 && d == 0 || side == 2 && d == 1) {
					dead++;
				}
			}
			
			if (dead >= 3)
				return -1;
			
			return 1;
		}

		public static int GetFightingRound()
		{
			if (crossFightingDetail == null)
				return 0;

			Logic.LPC.LPCValue result = crossFightingDetail.AsMapping["result"];
			if (result == null || !result.IsArray)
				return 0;
			
			// Number of bouts recorded so far.
			return result.AsArray.Count;
		}

		public static int GetNextFightingTime()
		{
			if (crossFightingDetail == null)
				return 0;
			
			// Assumes "next" is present whenever the detail is non-null.
			return crossFightingDetail.AsMapping["next"].AsInt;
		}

		public static void SetFinalSchedule(Logic.LPC.LPCValue v)
		{
			finalSchedule = v;
		}

		public static Logic.LPC.LPCValue GetFinalSchedule(string levelStage)
		{
			if (finalSchedule == null || !finalSchedule.IsMapping || !finalSchedule.AsMapping.ContainsKey(levelStage))
				return null;

			return finalSchedule.AsMapping[levelStage];
		}

		public static List<string> GetFinalScheduleLevelStageList()
		{
			List<string> list = new List<string>();
			if (finalSchedule == null || !finalSchedule.IsMapping)
				return list;

			// The list order is whatever order the mapping enumerates its keys in.
			foreach(string levelStage in finalSchedule.AsMapping.Keys)
				list.Add(levelStage);

			return list;
		}

		public static int GetFinalTeamNum(string levelStage)
		{
			if (finalSchedule == null || !finalSchedule.IsMapping || !finalSchedule.AsMapping.ContainsKey(levelStage))
				return 0;

			// Number of teams scheduled in the level stage's bracket, or 0 if that stage is
			// unknown.
			return finalSchedule.AsMapping[levelStage].AsArray.Count;
		}

		/// <summary>
		/// For each level stage whose result list is empty, a first round listing every schedule
		/// index is added. An 8-team schedule gives [[0,1,2,3,4,5,6,7]], so round-based getters can
		/// assume at least one round. finalSchedule must already hold every key of v. The passed
		/// value is modified in place.
		/// </summary>
		public static void SetFinalResult(Logic.LPC.LPCValue v)
		{
			finalResult = v;
			foreach (string levelStage in finalResult.AsMapping.Keys) {
				Logic.LPC.LPCValue levelStageResult = finalResult.AsMapping[levelStage];
				if (levelStageResult.AsArray.Count == 0) {
					Logic.LPC.LPCValue record = Logic.LPC.LPCValueFactory.CreateArray();
					for (int i = 0; i < finalSchedule.AsMapping[levelStage].AsArray.Count; i++) {
						record.AsArray.Add(Logic.LPC.LPCValueFactory.Create(i));
					}
					levelStageResult.AsArray.Add(record);
				}
			}
		}

		public static Logic.LPC.LPCValue GetFinalResult(string levelStage)
		{
			if (finalResult == null || !finalResult.IsMapping || !finalResult.AsMapping.ContainsKey(levelStage))
				return null;

			return finalResult.AsMapping[levelStage];
		}

		public static string GetSafeLevelStage(int level)
		{
			// A player with a team always uses the team's "type". Level and final data only matter
			// when the player has no team.
			if (GetMyTeamData() != null) {
				return GetMyTeamData()["type"].AsString;
			}

			// sign_up / none / vote / group_prepare
			string levelStage = GetLevelStageByLevel(level);

			// Without final results, the level-derived stage is used even if no bracket exists for
			// it.
			if (finalResult == null || !finalResult.IsMapping)
				return levelStage;

			List<string> list = new List<string>();
			// Exact match with a final key wins at once. Otherwise the keys are collected and
			// sorted with GameUtil.StringCompare for the fallback search.
			foreach (string key in finalResult.AsMapping.Keys) {
				if (levelStage == key) {
					return key;
				}
				list.Add(key);
			}

			list.Sort(delegate (string x, string y) {
				return GameUtil.StringCompare(x, y);
			});

			// 防止这么几种情况：0008在0008_0013合并的0008_0013_final中，但user等级却为0004，
			// 导致参赛选手信息取不到大数据或查看不了赛程
			int index = 0;
			// index stays 0 when the level exceeds every bound, matching GetLevelStageByLevel's
			// fallback.
			for (int i = 0; i < Level.Count; ++i) {
				if (level <= Level[i]) {
					index = i;
					break;
				}
			}

			// Picks the first sorted key at or above the player's stage index. For example, at
			// level 70 (index 2), sorted keys at indexes [4, 1] choose the first.
			for (int i = 0; i < list.Count; ++i) {
				if (LevelStage.IndexOf(list[i]) >= index) {
					return list[i];
				}
			}

			// A key not found in LevelStage has IndexOf -1, so it always qualifies here.
			for (int i = 0; i < list.Count; ++i) {
				if (LevelStage.IndexOf(list[i]) <= index) {
					return list[i];
				}
			}

			if (list.Count == 0)
				return levelStage;

			return list[0];
		}

		/// <summary>
		/// True once at most four teams remain, or always for an 8-team bracket.
		/// </summary>
		public static bool IsLastFourMatch(string levelStage)
		{
			int restNum = GetFinalRestNum(levelStage);
			if (restNum <= 4 || GetFinalTeamNum(levelStage) == 8)
				return true;

			return false;
		}

		/// <summary>
		/// Counts teams still in the bracket. With a single round, that is its size. If the
		/// previous round is not exactly twice the last, the last round is still being filled, so
		/// the previous size is returned. Rounds sized [8,4] give 4; [8,4,1] gives 4, since 4 is
		/// not 2. It returns 0 when there is no data.
		/// </summary>
		public static int GetFinalRestNum(string levelStage)
		{
			if (finalResult == null || !finalResult.IsMapping || !finalResult.AsMapping.ContainsKey(levelStage))
				return 0;
			
			Logic.LPC.LPCArray results = finalResult.AsMapping[levelStage].AsArray;
			if (results.Count == 1)
				return results[0].AsArray.Count;

			if (results[results.Count - 2].AsArray.Count != results[results.Count - 1].AsArray.Count * 2) {
				return results[results.Count - 2].AsArray.Count;
			}

			return results[results.Count - 1].AsArray.Count;
		}

		public static string GetTeamRidByTeamIndex(string levelStage, int index)
		{
			// Requires both final structures for the level stage, although only the schedule is
			// read.
			if (finalResult == null || !finalResult.IsMapping || !finalResult.AsMapping.ContainsKey(levelStage) ||
				finalSchedule == null || !finalSchedule.IsMapping || !finalSchedule.AsMapping.ContainsKey(levelStage))
				return string.Empty;

			if (finalSchedule.AsMapping[levelStage].AsArray.Count <= index)
				return string.Empty;

			return finalSchedule.AsMapping[levelStage].AsArray[index].AsString;
		}

		/// <summary>
		/// Finds the earliest round with at most `final` teams and returns their rids through the
		/// schedule. With round sizes [16,8,4] and final 8, it returns the eight teams. It returns
		/// an empty list if no round is that small.
		/// </summary>
		public static List<string> GetFinalTeamByRound(string levelStage, int final)
		{
			List<string> list = new List<string>();
			if (finalResult == null || !finalResult.IsMapping || !finalResult.AsMapping.ContainsKey(levelStage) ||
				finalSchedule == null || !finalSchedule.IsMapping || !finalSchedule.AsMapping.ContainsKey(levelStage))
				return list;

			Logic.LPC.LPCArray results = finalResult.AsMapping[levelStage].AsArray;
			for (int i = 0; i < results.Count; ++i) {
				Logic.LPC.LPCValue final_data = results[i];
				if (final_data.AsArray.Count > final)
					continue;

				foreach (Logic.LPC.LPCValue value in final_data.AsArray.Values) {
					list.Add(finalSchedule.AsMapping[levelStage].AsArray[value.AsInt].AsString);
				}

				break;
			}

			return list;
		}

		/// <summary>
		/// Like GetFinalTeamByRound but returns schedule indexes. It also requires the round before
		/// the match to hold exactly final*2 entries: sizes [16,7] with final 8 return the seven
		/// indexes, while [12,7] return nothing.
		/// </summary>
		public static List<int> GetFinalTeam(string levelStage, int final)
		{
			List<int> list = new List<int>();
			if (finalResult == null || !finalResult.IsMapping || !finalResult.AsMapping.ContainsKey(levelStage) ||
			    finalSchedule == null || !finalSchedule.IsMapping || !finalSchedule.AsMapping.ContainsKey(levelStage))
				return list;
			
			Logic.LPC.LPCArray results = finalResult.AsMapping[levelStage].AsArray;

			for (int index = 0; index < results.Count; ++index) {
				Logic.LPC.LPCValue final_data = results[index];
				if (final_data.AsArray.Count > final)
					continue;

				if (index > 0) {
					Logic.LPC.LPCValue pre_final_data = results[index - 1];
					if (pre_final_data.AsArray.Count != final * 2) {
						break;
					}
				}
				
				foreach (Logic.LPC.LPCValue value in final_data.AsArray.Values) {
					list.Add(value.AsInt);
				}

				break;
			}
			
			return list;
		}

		/// <summary>
		/// Rounds a team count up to a bracket size of 4, 8, 16 or 32. For example, 3 gives 4, 5
		/// gives 8 and 17 gives 32; counts of 2 or less, or above 32, are returned unchanged.
		/// </summary>
		private static int _getRealTopRound(int teamCount)
		{
			int result = teamCount;
			if(teamCount <= 4 && teamCount > 2)
				result = 4;
			else if(teamCount <= 8 && teamCount > 4)
				result = 8;
			else if(teamCount <= 16 && teamCount > 8)
				result = 16;
			else if(teamCount <= 32 && teamCount > 16)
				result = 32;

			return result;
		}

		/// <summary>
		/// Returns 0 before the group stages, and -1 during group stages or when the team never
		/// appears. In finals, it returns 0 when data is missing. Otherwise it scans rounds from
		/// latest to earliest and returns the bracket size of the latest round holding the team.
		/// </summary>
		public static int GetTeamTopRound(string levelStage, string teamRid)
		{
			string stage = GetCrossStage();
			if (stage == "sign_up" || stage == "none" || stage == "vote") {
				return 0;
			}
			if (!IsGroupStage(stage) && GetCrossStage() != "group_prepare") {
				if (finalResult == null || !finalResult.IsMapping || !finalResult.AsMapping.ContainsKey(levelStage) ||
				    finalSchedule == null || !finalSchedule.IsMapping || !finalSchedule.AsMapping.ContainsKey(levelStage))
					return 0;
				
				Logic.LPC.LPCArray results = finalResult.AsMapping[levelStage].AsArray;
				for (int i = results.Count - 1; i >= 0; --i) {
					Logic.LPC.LPCValue final_data = results[i];
					foreach (Logic.LPC.LPCValue data in final_data.AsArray.Values) {
						if (finalSchedule.AsMapping[levelStage].AsArray[data.AsInt].AsString == teamRid) {
							int count = final_data.AsArray.Count;
							// A two-team round counts as 3 while it is still the latest round.
							// Once a one-entry round follows, the runner-up gets 2 and the winner,
							// found first in that round, gets 1.
							if (count == 2 && results[results.Count - 1].AsArray.Count > 1) {
								return count + 1;
							}
							return _getRealTopRound(count);
						}
					}
				}
			}

			return -1;
		}

		public static void SetFinalRoundStage(Logic.LPC.LPCValue v)
		{
			finalRoundStage = v;
		}

		/// <summary>
		/// Assumes a non-null round stage is a mapping. Returns null for an unknown level stage.
		/// </summary>
		public static Logic.LPC.LPCValue GetFinalRoundStage(string levelStage)
		{
			if (finalRoundStage == null || !finalRoundStage.AsMapping.ContainsKey(levelStage))
				return null;

			return finalRoundStage.AsMapping[levelStage];
		}

		public static string GetRoundStage(string levelStage)
		{
			if (finalRoundStage == null || !finalRoundStage.AsMapping.ContainsKey(levelStage))
				return string.Empty;

			return finalRoundStage.AsMapping[levelStage].AsMapping["type"].AsString;
		}

		public static int GetRoundNestTime(string levelStage)
		{
			if (finalRoundStage == null || !finalRoundStage.AsMapping.ContainsKey(levelStage))
				return 0;

			return finalRoundStage.AsMapping[levelStage].AsMapping["timeout"].AsInt;
		}

		/// <summary>
		/// Allows a bet on team `name` only under all of these conditions: the level stage is the
		/// viewer's own; the round is in its "rest" phase during final or final_prepare; no bet is
		/// stored; and the team has a real opponent in the current round.
		/// </summary>
		public static bool CanBetOn(string levelStage, string name)
		{
			if (finalRoundStage == null || !finalRoundStage.AsMapping.ContainsKey(levelStage))
				return false;

			string safeLevelStage = GetSafeLevelStage(ME.user.QueryAttrib("level"));
			if (GetMyTeamData() != null) {
				safeLevelStage = GetMyTeamData()["type"].AsString;
			}
			// Bets are limited to the viewer's own level stage, which is the team's type when the
			// viewer has a team.
			if (levelStage != safeLevelStage)
				return false;

			if (finalRoundStage.AsMapping[levelStage].AsMapping["type"].AsString != "rest" ||
				(GetCrossStage() != "final" && GetCrossStage() != "final_prepare"))
			    return false;

			if (!string.IsNullOrEmpty(GetCrossBtnOn()))
				return false;
			
			if (name == string.Empty)
				return false;

			if (finalResult == null || !finalResult.IsMapping || !finalResult.AsMapping.ContainsKey(levelStage) ||
				finalSchedule == null || !finalSchedule.IsMapping || !finalSchedule.AsMapping.ContainsKey(levelStage))
				return false;

			Logic.LPC.LPCArray scheduleList = finalSchedule.AsMapping[levelStage].AsArray;
			int scheduleIndex = 0;
			// If the name is not in the schedule, scheduleIndex stays 0, so schedule index 0 is
			// checked instead.
			for (int i = 0; i < scheduleList.Count; i++) {
				if (scheduleList[i].AsString == name) {
					scheduleIndex = i;
					break;
				}
			}
			
			int currentIndex = -1;
			// The current round is the last entry, which SetFinalResult guarantees exists.
			Logic.LPC.LPCValue currentRecord = finalResult.AsMapping[levelStage].AsArray[finalResult.AsMapping[levelStage].AsArray.Count - 1];
			for (int i = 0; i < currentRecord.AsArray.Count; i++) {
				if (currentRecord.AsArray[i].AsInt == scheduleIndex) {
					currentIndex = i;
					break;
				}
			}
			
			if (currentIndex == -1)
				return false;

			// Opponents sit in adjacent pairs (0-1, 2-3, ...). For current round [2,5,6,1],
			// schedule index 6 is at position 2, so its opponent is at position 3, which is
			// schedule index 1.
			int safeIndex = 0;
			if (currentIndex % 2 == 0) {
				safeIndex = currentIndex + 1;
			} else {
				safeIndex = currentIndex - 1;
			}

			// A missing partner position, or a partner whose schedule rid is empty, means there is
			// no match to bet on.
			if (currentRecord.AsArray.Count <= safeIndex || string.IsNullOrEmpty(scheduleList[currentRecord.AsArray[safeIndex].AsInt].AsString))
				return false;

			return true;
		}
		
		/// <summary>
		/// Decides whether the team at schedule index `index` has been knocked out. It is false
		/// with one round or while the team is still in the current round, and true if it was
		/// already absent from the previous round. Otherwise it is true only when its
		/// previous-round opponent has reached the current round.
		/// </summary>
		public static bool IsTeamLose(string levelStage, int index)
		{
			if (index < 0)
				return false;
			
			if (finalResult == null || !finalResult.IsMapping || !finalResult.AsMapping.ContainsKey(levelStage) ||
			    finalSchedule == null || !finalSchedule.IsMapping || !finalSchedule.AsMapping.ContainsKey(levelStage))
				return false;
			
			Logic.LPC.LPCArray results = finalResult.AsMapping[levelStage].AsArray;
			if (results.Count == 1)
				return false;
			
			int currentIndex = -1;
			Logic.LPC.LPCValue currentRecord = results[results.Count - 1];
			for (int i = 0; i < currentRecord.AsArray.Count; i++) {
				if (currentRecord.AsArray[i].AsInt == index) {
					currentIndex = i;
					break;
				}
			}
			
			if (currentIndex != -1)
				return false;

			int loseToRecordIndex = -1;
			// Previous [0,1,2,3] with current [1]: team 0 sat at position 0, its partner 1
			// advanced, so the result is true. Team 2's partner 3 has not advanced yet, so the
			// result is false.
			Logic.LPC.LPCValue loseToRecord = results[results.Count - 2];
			for (int i = 0; i < loseToRecord.AsArray.Count; i++) {
				if (loseToRecord.AsArray[i].AsInt == index) {
					loseToRecordIndex = i;
					break;
				}
			}

			if (loseToRecordIndex == -1)
				return true;

			int safeIndex = -1;
			if (loseToRecordIndex % 2 == 0) {
				safeIndex = loseToRecordIndex + 1;
			} else {
				safeIndex = loseToRecordIndex - 1;
			}

			int safeRecordIndex = -1;
			for (int i = 0; i < currentRecord.AsArray.Count; i++) {
				if (currentRecord.AsArray[i].AsInt == loseToRecord.AsArray[safeIndex].AsInt) {
					safeRecordIndex = i;
					break;
				}
			}
			
			if (safeRecordIndex == -1)
				return false;

			return true;
		}

		public static string GetCrossLookOn()
		{
			// Reads the "cross_look_on" value stored on the player object.
			return ME.user.Query<string>("cross_look_on");
		}

		public static void SetCrossBtnOn(string v)
		{
			crossBetOn = v;
		}

		public static string GetCrossBtnOn()
		{
			return crossBetOn;
		}

		public static bool IsFinalMatch()
		{
			if (GetCrossStage() == "final_prepare" || GetCrossStage() == "final" || GetCrossStage() == "final_finish")
				return true;

			return false;
		}

		/// <summary>
		/// Builds five bet tiers in fixed order, from the 2-to-1 stage down to the 32-to-16 stage.
		/// Each tier has a gem cost taken from COST plus fixed "money" and "other" values. A new
		/// array is built on every call.
		/// </summary>
		public static Logic.LPC.LPCValue GetBetOnDesc()
		{
			Logic.LPC.LPCValue result = Logic.LPC.LPCValueFactory.CreateArray();

			Logic.LPC.LPCValue r1 = Logic.LPC.LPCValueFactory.CreateMapping();
			r1.AsMapping.Add("gem", Logic.LPC.LPCValueFactory.Create(COST.MATCH_BET_2_TO_1));
			r1.AsMapping.Add("money", Logic.LPC.LPCValueFactory.Create(999999));
			r1.AsMapping.Add("other", Logic.LPC.LPCValueFactory.Create(5));
			result.AsArray.Add(r1);

			Logic.LPC.LPCValue r2 = Logic.LPC.LPCValueFactory.CreateMapping();
			r2.AsMapping.Add("gem", Logic.LPC.LPCValueFactory.Create(COST.MATCH_BET_4_TO_2));
			r2.AsMapping.Add("money", Logic.LPC.LPCValueFactory.Create(540000));
			r2.AsMapping.Add("other", Logic.LPC.LPCValueFactory.Create(4));
			result.AsArray.Add(r2);

			Logic.LPC.LPCValue r3 = Logic.LPC.LPCValueFactory.CreateMapping();
			r3.AsMapping.Add("gem", Logic.LPC.LPCValueFactory.Create(COST.MATCH_BET_8_TO_4));
			r3.AsMapping.Add("money", Logic.LPC.LPCValueFactory.Create(300000));
			r3.AsMapping.Add("other", Logic.LPC.LPCValueFactory.Create(3));
			result.AsArray.Add(r3);

			Logic.LPC.LPCValue r4 = Logic.LPC.LPCValueFactory.CreateMapping();
			r4.AsMapping.Add("gem", Logic.LPC.LPCValueFactory.Create(COST.MATCH_BET_16_TO_8));
			r4.AsMapping.Add("money", Logic.LPC.LPCValueFactory.Create(240000));
			r4.AsMapping.Add("other", Logic.LPC.LPCValueFactory.Create(3));
			result.AsArray.Add(r4);

			Logic.LPC.LPCValue r5 = Logic.LPC.LPCValueFactory.CreateMapping();
			r5.AsMapping.Add("gem", Logic.LPC.LPCValueFactory.Create(COST.MATCH_BET_32_TO_16));
			r5.AsMapping.Add("money", Logic.LPC.LPCValueFactory.Create(150000));
			r5.AsMapping.Add("other", Logic.LPC.LPCValueFactory.Create(2));
			result.AsArray.Add(r5);

			return result;
		}

		public static void SetCrossRecord(Logic.LPC.LPCValue v)
		{
			// Non-mapping input is ignored. The mapping is kept by reference, not copied.
			if (v == null || !v.IsMapping)
				return;

			crossRecord = v.AsMapping;
		}

		public static Logic.LPC.LPCArray GetCrossRecord(string levelStage, string group)
		{
			// Assumes each level-stage entry is a mapping and each group entry an array. Returns
			// null when either key is absent.
			if (crossRecord == null || !crossRecord.ContainsKey(levelStage) || !crossRecord[levelStage].AsMapping.ContainsKey(group))
				return null;

			return crossRecord[levelStage].AsMapping[group].AsArray;
		}

		/// <summary>
		/// Builds a record [slaver1, slaver2, side, dieout] and stores it under type and group. It
		/// does nothing when "record_id" is absent, when either rid is missing or not a string, or
		/// when "defeat" or "dieout" is missing or negative.
		/// </summary>
		public static void RefreshCrossRecord(Logic.LPC.LPCValue v)
		{
			if (v == null || !v.IsMapping || v.AsMapping["record_id"] == null)
				return;

			string levelStage = v.AsMapping["type"].AsString;
			string group = v.AsMapping["group"].AsString;
			int record_id = v.AsMapping["record_id"].AsInt;

			string rid1 = string.Empty;
			string rid2 = string.Empty;
			int winner = -1;
			int dieout = -1;
			if (v.AsMapping["slaver1"] != null && v.AsMapping["slaver1"].IsString) {
				rid1 = v.AsMapping["slaver1"].AsString;
			}
			if (v.AsMapping["slaver2"] != null && v.AsMapping["slaver2"].IsString) {
				rid2 = v.AsMapping["slaver2"].AsString;
			}
			if (v.AsMapping["defeat"] != null) {
				winner = v.AsMapping["defeat"].AsInt;
			}
			if (v.AsMapping["dieout"] != null) {
				dieout = v.AsMapping["dieout"].AsInt;
			}
			if (string.IsNullOrEmpty(rid1) || string.IsNullOrEmpty(rid2) || winner < 0 || dieout < 0)
				return;

			Logic.LPC.LPCValue record = Logic.LPC.LPCValueFactory.CreateArray();
			record.AsArray.Add(Logic.LPC.LPCValueFactory.Create(rid1));
			record.AsArray.Add(Logic.LPC.LPCValueFactory.Create(rid2));
			// Only a "defeat" value of 1 is stored as side 1; any other non-negative value, such
			// as 0 or 2, becomes side 2.
			if (winner == 1) {
				record.AsArray.Add(Logic.LPC.LPCValueFactory.Create(1));
			} else {
				record.AsArray.Add(Logic.LPC.LPCValueFactory.Create(2));
			}
			record.AsArray.Add(Logic.LPC.LPCValueFactory.Create(dieout));

			// Creates the level-stage and group containers as needed, so the first record of a
			// group starts a new array.
			if (crossRecord == null || !crossRecord.ContainsKey(levelStage)) {
				if (crossRecord == null)
					crossRecord = Logic.LPC.LPCValueFactory.CreateMapping().AsMapping;
				crossRecord.Add(levelStage, Logic.LPC.LPCValueFactory.CreateMapping());
				crossRecord[levelStage].AsMapping.Add(group, Logic.LPC.LPCValueFactory.CreateArray());
				crossRecord[levelStage].AsMapping[group].AsArray.Add(record);
			} else if (!crossRecord[levelStage].AsMapping.ContainsKey(group)) {
				crossRecord[levelStage].AsMapping.Add(group, Logic.LPC.LPCValueFactory.CreateArray());
				crossRecord[levelStage].AsMapping[group].AsArray.Add(record);
			} else if (crossRecord[levelStage].AsMapping[group].AsArray.Count <= record_id) {
				crossRecord[levelStage].AsMapping[group].AsArray.Add(record);
			} else {
				crossRecord[levelStage].AsMapping[group].AsArray[record_id] = record;
			}
		}

		/// <summary>
		/// Returns the record position at which the team takes its second loss. Losses at positions
		/// 1 and 4 give 4. It returns 0 when the group has no records and int.MaxValue when the
		/// team has fewer than two losses.
		/// </summary>
		public static int GetTeamLoseIndex(string levelStage, string group, string teamRid)
		{
			int index = 0;
			Logic.LPC.LPCArray record = GetCrossRecord(levelStage, group);
			if (record == null)
				return index;

			for (int i = 0; i < record.Count; ++i) {
				Logic.LPC.LPCValue v = record[i];
				// A loss is slot 0 with side 2 winning, or slot 1 with side 1 winning. This is the
				// same rule GetTeamLose uses.
				if ((v.AsArray[0].AsString == teamRid && v.AsArray[2].AsInt == 2) || (v.AsArray[1].AsString == teamRid && v.AsArray[2].AsInt == 1))
					index++;

				if (index >= 2)
					return i;
			}
			return int.MaxValue;
		}

		public static int GetTeamWin(string levelStage, string group, string teamRid)
		{
			int win = 0;
			Logic.LPC.LPCArray record = GetCrossRecord(levelStage, group);
			if (record == null)
				return win;
			
			foreach (Logic.LPC.LPCValue v in record.Values) {
				// A win is slot 0 with side 1 winning, or slot 1 with side 2 winning.
				if ((v.AsArray[0].AsString == teamRid && v.AsArray[2].AsInt == 1) || (v.AsArray[1].AsString == teamRid && v.AsArray[2].AsInt == 2))
					win++;
			}

			return win;
		}

		public static int GetTeamLose(string levelStage, string group, string teamRid)
		{
			int lose = 0;
			Logic.LPC.LPCArray record = GetCrossRecord(levelStage, group);
			if (record == null)
				return lose;
			
			foreach (Logic.LPC.LPCValue v in record.Values) {
				if ((v.AsArray[0].AsString == teamRid && v.AsArray[2].AsInt == 2) || (v.AsArray[1].AsString == teamRid && v.AsArray[2].AsInt == 1))
					lose++;
			}
			
			return lose;
		}

		/// <summary>
		/// Shows the prepare-stage hint at most once per session. Before login, it waits for login.
		/// While outside the city, or while the world map or cross-war screen exists, it waits for
		/// the next scene load and retries.
		/// </summary>
		public static void NotifyFestivalMessage()
		{
			if (hasHint)
				return;
			if (!ME.isInGame)
			{
				// Removing before adding keeps repeated calls from stacking the same handler.
				ME.eventLoginOK -= LoginOk;
				ME.eventLoginOK += LoginOk;
			}
			else
			{
				if (!RoomM.IsInCity() || (WorldMapControl.singleton != null) || (CrossWar.singleton != null))
				{
					SceneM.eventLoaded -= SeceneOk;
					SceneM.eventLoaded += SeceneOk;
				}
				else
				{
					string message = string.Empty;
					if (CrossWarM.GetCrossStage() == "final_prepare")
					{
						message = L.MsgNotifyActivityTime_6;
					}
					else if (CrossWarM.GetCrossStage() == "group_prepare")
					{
						message = L.MsgNotifyActivityTime_7;
					}

					if (message != string.Empty)
						MessageM.ShowMessage(message);
					// Set even when no message applies, so later calls return at once, including
					// those from the scene-load handler that stays subscribed.
					hasHint = true;
				}
			}
		}

		static void LoginOk()
		{
			// After login, waits for the next scene load before checking again.
			SceneM.eventLoaded += SeceneOk;
		}

		static void SeceneOk(string secene)
		{
			// Re-runs the check on each scene load; once hasHint is set, the check returns
			// immediately.
			NotifyFestivalMessage();
		}
	}
}
