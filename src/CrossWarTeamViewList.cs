/*
 * Shows the player's server-side cross-war team list next to a scrolling info panel that holds a
 * return button, a chat button and the text for the selected team or member. Awake, deferred
 * through Scheduler.Call, builds the panel and background and caches the player's level. A trigger
 * rebuilds the buttons when that level changes, and message hooks rebuild the list through
 * SetServerTeamList; OnDestroy removes both. Start requests the team and cross-war info. Update
 * refreshes a countdown from the static GetTimeDesc while the player has a team. SetServerTeamList
 * destroys the old rows, sorts team ids by stage bucket, then by average top-three level, then by
 * leader rank, and creates one row per team.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic;
using Logic.LPC;


public class CrossWarTeamViewList : MonoBehaviour {

	public Texture returnTex;
	public Texture chatTex;
	
	public UILabel	CrossLvlResumeLabel;
	public UILabel CrossTimeResumeLabel;
	
	public List<GameObject> teamMemberInfos;
	public GameObject teamItem;
	public UIGrid teamListGrid;
	
	private List<GameObject>	itemList = new List<GameObject>();
	/// <summary>
	/// Static handle to the instance, assigned in Awake's deferred callback.
	/// </summary>
	static public CrossWarTeamViewList singleton = null;
	private ScrollInfoPanel infoPanel;

	private LPCMapping curSelectedTeamData = null;

	/// <summary>
	/// Static so that the static GetTimeDesc can pick the final-stage type from it; the level
	/// trigger keeps it current.
	/// </summary>
	private static int level;

	private void Awake() {
		Scheduler.Call(() => {
			singleton = this;
			GameObject obj = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
			GameObject uiObj = GameObjectLoader.InstantiateLayer(obj, transform.FindChild("Panel"));
			infoPanel = uiObj.GetComponent<ScrollInfoPanel>();

			GameObject back = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/Background");
			GameObjectLoader.InstantiateLayer(back, GetComponentInChildren<UIPanel>().transform);
			U3DUtil.FindChild(gameObject, "Panel/Tittle/Label").GetComponent<UILabel>().text = "[ffc75a]" + L.CrossWarTeamViewList_1;
			// The trigger is keyed by this object's instance id, the same key OnDestroy uses to
			// remove it; level is also read right after registering so it holds a value before any
			// change arrives.
			ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new string[]{"level"}, new Task((object para, object[] list) => {
				level = ME.user.QueryAttrib("level");
				SetButtons();
			}));
			level = ME.user.QueryAttrib("level");
	
			for(int i = 0; i < teamMemberInfos.Count; ++i) {
				teamMemberInfos[i].GetComponent<CButton>().ClickHandler += OnMemberClick;
			}
	
			// Both message hooks use the same instance-id key that OnDestroy removes them by.
			Logic.MsgM.RegisterDoneHook("MSG_CROSS_NOTIFY_MY_TEAMS", gameObject.GetInstanceID().ToString(), SetServerTeamList);
			MsgM.RegisterDoneHook("MSG_CROSS_FINAL_RESULT", gameObject.GetInstanceID().ToString(), delegate(string cmd, LPCValue para)
			{					
				// The final-result hook ignores its payload and rebuilds the list from CrossWarM's
				// current data.
				SetServerTeamList(null, null);
			});
			ChatRoomM.eventNewChat += OnNewChat;
			SetButtons();
		});
	}
	
	private void Start() {
		Scheduler.Call(() => {
			Logic.Operation.CmdGetCrossMyTeamInfo.Go();
			Logic.Operation.CmdGetCrossInfo.Go();
		});
	}
	
	private void OnDestroy() {
		Scheduler.Call(() => {
			MsgM.RemoveDoneHook("MSG_CROSS_NOTIFY_MY_TEAMS", gameObject.GetInstanceID().ToString());
			ChatRoomM.eventNewChat -= OnNewChat;
			MsgM.RemoveDoneHook("MSG_CROSS_FINAL_RESULT", gameObject.GetInstanceID().ToString());			
			if(ME.isInGame) {
				ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
			}
		});
	}
	
	private void Update() {
		if(CrossTimeResumeLabel != null && CrossWarM.GetMyTeamData() != null) {
			CrossTimeResumeLabel.text = GetTimeDesc();
		}
	}

	/// <summary>
	/// Picks the countdown text from the cross stage. During group_prepare it shows the weekday and
	/// time the player's group starts; during a group stage it shows group countdowns; otherwise it
	/// shows final-stage texts. It returns an empty string when no branch matches.
	/// </summary>
	public static string GetTimeDesc() {
		string cstage = CrossWarM.GetCrossStage();
		if(cstage == "group_prepare") {
			System.DateTime gp_stage_time = GameUtil.GetServerTime(CrossWarM.GetCrossStageTime(CrossWarM.GetMyTeamGroup()));
			return L.CrossWarTeamViewList_12 + GameUtil.GetWeekStr(CrossWarM.GetCrossStageTime(CrossWarM.GetMyTeamGroup())) + gp_stage_time.ToString("HH：mm");
		}
		if(CrossWarM.IsGroupStage(cstage)) {
			LPCMapping myTeamData = CrossWarM.GetMyTeamData();
			if(myTeamData==null)
				return string.Empty;
			string type = myTeamData["type"].AsString;
			string group = myTeamData["group"].AsString;
			// The countdown applies only while the player's group is unfinished and its place in
			// GroupStep is at or after the current stage; otherwise the group counts as over and
			// the final_prepare start time is shown.
			if(!CrossWarM.IsCrossGroupFinished(type,group) && CrossWarM.GroupStep.IndexOf(CrossWarM.GetMyTeamGroup()) >= CrossWarM.GroupStep.IndexOf(cstage)) {
				// When the current stage is the player's group, a rest round counts down to that
				// round's timeout and a gaming round shows a fixed text; any other round state
				// falls through to the empty string.
				if(cstage == CrossWarM.GetMyTeamGroup()) {
					//打比赛阶段
					if(CrossWarM.GetRoundStage(type) == "rest") {
						LPCValue gr = CrossWarM.GetFinalRoundStage(type);
						if(gr == null)
							return string.Empty;
						int mstime = gr.AsMapping["timeout"].AsInt;

						return L.CrossWar_2 + GetTimeDesc(mstime - Communicate.ServerTime);
					}
					else if(CrossWarM.GetRoundStage(type) == "gaming") {
						return L.CrossWar_3;
					}
				}
				else {
					// The player's group comes later, so this counts down to the start of its
					// stage.
					return L.CrossWar_1 + GetTimeDesc(CrossWarM.GetCrossStageTime(CrossWarM.GetMyTeamGroup()) - Communicate.ServerTime);
				}
			}
			else {
				System.DateTime fp_stage_time = GameUtil.GetServerTime(CrossWarM.GetCrossStageTime("final_prepare"));
				return string.Format(L.CrossWar_11,GameUtil.GetWeekStr(CrossWarM.GetCrossStageTime("final_prepare")),fp_stage_time.ToString("HH：mm"));
			}
		}
		else {
			//决赛阶段
			if(cstage == "final_prepare") {
				return L.CrossWarTeamViewList_6 + GetTimeDesc(CrossWarM.GetCrossStageTime("final") - Communicate.ServerTime);
			}
			else if(cstage == "final") {
				// In the final, the type comes from the cached level rather than from the team
				// data.
				string type = CrossWarM.GetSafeLevelStage(level);
				if(CrossWarM.GetRoundStage(type) == "rest") {
					// While no team is recorded for round 1, this shows the countdown to the rest
					// timeout; once one is recorded, it shows a fixed text instead.
					if( CrossWarM.GetFinalTeam(type,1).Count == 0) {
						LPCValue fr = CrossWarM.GetFinalRoundStage(type);
						if(fr == null)
							return string.Empty;
						int mstime = fr.AsMapping["timeout"].AsInt;
						return L.CrossWarTeamViewList_7 + GetTimeDesc(mstime - Communicate.ServerTime);
					}
					else {
						return L.CrossWarTeamViewList_8;
					}
				}
				else if(CrossWarM.GetRoundStage(type) == "gaming") {
					return L.CrossWarTeamViewList_9;
				}
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// Treats t as seconds and formats it as hh：mm：ss with full-width colons. For 3725: hour 1, 125
	/// left gives minute 2, second 5, so the result is 01：02：05. Zero or negative gives all zeros,
	/// and hours do not wrap at 24.
	/// </summary>
	private static string GetTimeDesc(int t) {
		if(t <= 0) {
			return "00：00：00";
		}
		int hour = t / 3600;
		int minute = t % 3600 / 60;
		int second = t % 3600 % 60;
		return string.Format("{0}：{1}：{2}", hour.ToString("D2"), minute.ToString("D2"), second.ToString("D2"));
	}

	private void SetButtons() {
		// Rebuilds from scratch, so a level change can add or drop the chat button without making
		// duplicates.
		infoPanel.ClearButton();
		
		infoPanel.AddButton(returnTex, (int index) => {
			WorldMapControl.Show();
		});
		
		// The chat button appears only at level 20 or higher.
		if(ME.user.QueryAttrib("level") >= 20) {//只开放这么高等级
			infoPanel.AddButton(chatTex, (int index) => {
				// The chat log is shown and scrolled to its end both before the dialog opens and
				// after ShowChatDialog returns.
				ShowInfo(ChatUIM.chatMsg);
				infoPanel.scrollText.ShowLastText();
				TypeChatDialog.ShowChatDialog(L.CHATDIALOG_1, (string text, int sandType) => {
					OnSend(text, sandType);
				});
				ShowInfo(ChatUIM.chatMsg);
				infoPanel.scrollText.ShowLastText();
			});
		}
	}
	
	private void OnNewChat(LPCValue msg)
	{
		ShowInfo(ChatUIM.chatMsg);
	}

	private void OnSend(string text, int sandType)
	{
		// Literal backslash-n sequences are removed after trimming, and empty results are dropped.
		// When ChatUIM.canSay holds a message, that message goes to the panel instead of sending,
		// unless sandType is 1.
		text = text.Trim();
		text = text.Replace("\\n", string.Empty);
		if(string.IsNullOrEmpty(text))
			return;
		string canSay = ChatUIM.canSay;
		if(!string.IsNullOrEmpty(canSay) && sandType != 1) {
			infoPanel.AddString(canSay);
			return;
		}
		ChatUIM.Send(text, sandType);
	}

	public void ShowInfo(List<string> msg)
	{
		infoPanel.UpdateText(msg);
		infoPanel.scrollText.ShowLastText();
	}
	
	private void OnMemberClick(GameObject sender) {
		// index is the clicked slot. A slot past the end of the member array gets an empty rid,
		// and a null lookup leaves the panel unchanged.
		int index = teamMemberInfos.IndexOf(sender);
		if(curSelectedTeamData == null)
			return;
		var mems = curSelectedTeamData["team_member"].AsArray;
		string rid = mems.Count>index? mems[index].AsString  : string.Empty;
		var info = CrossWarM.GetMyServerTeamMemberInfo(curSelectedTeamData["team_rid"].AsString, rid);
		if(info == null)
			return;
		List<string> details = new List<string>();
		details.Add("[e4751b]" + info["name"].AsString);
		// Rank falls back to 0 when it is missing or undefined.
		details.Add(string.Format(L.CrossWarTeam_9, (info.ContainsKey("rank")&&!info["rank"].IsUndefined)?info["rank"].AsInt : 0,"[d9d9d9]"));
		details.Add(string.Format(L.CrossWarTeam_7,info["level"].AsInt,"[d9d9d9]"));
		details.Add(string.Format(L.CrossWarTeam_8, info["arena_score"].AsInt,"[d9d9d9]"));
		ShowInfo(details);
	}

	public void SetTeamSelected(LPCMapping teamInfo) {
		curSelectedTeamData = teamInfo;
		// Every slot is refreshed. SetMemberUI hides slots that have no member info and the text
		// skips them; the text starts with the team name and a blank line.
		var mems = teamInfo["team_member"].AsArray;
		List<string> text = new List<string>();
		
		text.Add(string.Format("[e4751b]" + teamInfo["team_name"].AsString + "[d9d9d9]"));
		text.Add("");
		for(int i = 0; i < teamMemberInfos.Count; i++) {
			string rid = mems.Count>i? mems[i].AsString  : string.Empty;
			var info = CrossWarM.GetMyServerTeamMemberInfo(teamInfo["team_rid"].AsString, rid);
			SetMemberUI(teamMemberInfos[i], info);
			if(info == null)
				continue;
			text.Add (string.Format(L.CrossWarGroup_8, info["name"].AsString, info["level"].AsInt, PlayerStyle.DescCN(info["style"].AsInt), info["arena_score"].AsInt));
		}
		ShowInfo(text);
	}
	
	private void SetMemberUI(GameObject ob, LPCMapping v) {
		GameObject icon = U3DUtil.FindChild(ob, "Icon");
		GameObject level = U3DUtil.FindChild(ob, "Level");
		GameObject name = U3DUtil.FindChild(ob, "Name");
		
		if(v == null) {
			icon.SetActive(false);
			level.SetActive(false);
			name.SetActive(false);
			return;
		}
		
		icon.SetActive(true);
		level.SetActive(true);
		name.SetActive(true);
		name.GetComponent<UILabel>().text = string.Format("{0}{1}", "[b6ff83]", v["name"].AsString);
		
		level.GetComponent<UILabel>().text = v["level"].AsString;
		
		// Uses the class big icon by default, and a portrait when portrait_id is a positive int or
		// a string other than "0".
		string url = TextureLoader.GetPlayerBigIcon(v["style"].AsInt);
		if(v["portrait_id"].IsInt && v["portrait_id"].AsInt > 0) {
			url = TextureLoader.GetPlayerPortraitIcon(v["portrait_id"].AsInt);
		} 
		else if(v["portrait_id"].IsString && v["portrait_id"].AsString != "0") {
			url = TextureLoader.GetPlayerPortraitIcon(v["portrait_id"].AsString);//新头像系统
		}
		
		// The download finishes later, so the callback checks icon, which Unity's overloaded ==
		// reports as null once the object is destroyed.
		ResourceCtr.DownLoad(url, delegate(UnityEngine.Object texture)
		             {//UI的texture为空就有问题
			if(icon==null)
				return;
			icon.GetComponent<UITexture>().mainTexture = texture as Texture;
		}, ResourceCtr.PRIORITY.NORMAL);	
	}
	
	//top3 Average Level 求出前3名玩家的平均等级
	private int[] _GetAverageLevelAndMaxRank(LPCMapping teamData) {
		// Returns the floored average of the three highest member levels together with the
		// leader's rank, the leader being the first team_member rid; the rank stays 0 if missing.
		// The first three levels are kept as they come, and each later level replaces the smallest
		// kept one after a descending sort. For levels 30,50,40,60: keep 30,50,40, sort to
		// 50,40,30, 60 replaces 30, and the average is 150/3 = 50.
		LPCArray mem_info = teamData["members_info"].AsArray;
		string l_rid = teamData["team_member"].AsArray[0].AsString;
		int leader_rank = 0;
		var list = new List<int>();
		for(int i = 0; i < mem_info.Count; ++i) {
			if(mem_info[i].AsMapping["rid"].AsString == l_rid) {
				if(mem_info[i].AsMapping.ContainsKey("rank") && !mem_info[i].AsMapping["rank"].IsUndefined) {
					leader_rank = mem_info[i].AsMapping["rank"].AsInt;
				}
			}
			int lvl = mem_info[i].AsMapping["level"].AsInt;
			if(list.Count<3)
				list.Add(lvl);
			else {
				list.Sort((x,y)=>{
					if(x>y)
						return -1;
					if(x<y)
						return 1;
					return 0;
				});
				if(lvl>list[2]) {
					list[2] = lvl;
				}
			}
		}
		int alv = 0;
		for(int j=0;j<list.Count;++j)
			alv += list[j];
		// Integer division already truncates before FloorToInt, e.g. 131/3 gives 43.
		int[] no = new int[] { Mathf.FloorToInt(alv/list.Count), leader_rank};
		return no;
	}
	
	//小组赛排序
	private List<string> _GroupStageSortTeams(LPCMapping teams) {
		// Three buckets: teams whose dieout is present and not 1 come first, teams without dieout
		// come second, and dieout 1 comes last. Within each bucket, higher average level comes
		// first, then lower leader rank. Bucket order is kept when the buckets are flattened.
		var ni = new List<List<KeyValuePair<string,int[]>>>();
		for(int i=0;i<3;++i)
			ni.Add(new List<KeyValuePair<string, int[]>>());
		foreach(var key in teams.Keys) {
			var team = teams[key].AsMapping;
		 	int[] alv = _GetAverageLevelAndMaxRank(team);
			var kv = new KeyValuePair<string, int[]>(team["team_rid"].AsString, alv);
			if(team.ContainsKey("dieout")) {
				int score = team["dieout"].AsInt;
				if(score == 1) {
					ni[2].Add(kv);
				}
				else {
					ni[0].Add(kv);
				}
			}
			else {
				ni[1].Add(kv);
			}
		}
		foreach(var l in ni) {
			l.Sort((x,y)=>{
				int[] ax = x.Value;
				int[] ay = y.Value;
				if(ax[0] > ay[0])
					return -1;
				if(ax[0] < ay[0])
					return 1;
				if(ax[1]>ay[1])
					return 1;
				if(ax[1]<ay[1])
					return -1;
				return 0;
			});
		}
		var ret = new List<string>();
		foreach(var ll in ni) {
			foreach(var l in ll) {
				ret.Add(l.Key);
			}
		}
		return ret;
	}
	
	//决赛赛排序
	private List<string> _FinalStageSortTeams(LPCMapping teams) {
		// Nine buckets by the top round from GetTeamTopRound: rounds 1,2,3,4,8 and 16 go to
		// buckets 0–5, any other value to 6, round 0 to 7, and -1 or any team with dieout to 8.
		// Sorting within buckets matches the group stage.
		var ni = new List<List<KeyValuePair<string,int[]>>>();
		for(int i=0;i<9;++i)
			ni.Add(new List<KeyValuePair<string, int[]>>()); 
		foreach(var key in teams.Keys) {
			var team = teams[key].AsMapping;
			int[] alv = _GetAverageLevelAndMaxRank(team);
			var kv = new KeyValuePair<string, int[]>(team["team_rid"].AsString, alv);
			int ftround = CrossWarM.GetTeamTopRound(team["type"].AsString,team["team_rid"].AsString);
			if(ftround == -1 || team.ContainsKey("dieout")) {
				ni[8].Add(kv);
				continue;
			}
			else if(ftround == 0) {
				ni[7].Add(kv);
				continue;
			}
			else if(ftround == 1) {
				ni[0].Add(kv);
				continue;
			}
			else if(ftround == 2) {
				ni[1].Add(kv);
				continue;
			}
			else if(ftround == 3) {
				ni[2].Add(kv);
				continue;
			}
			else if(ftround == 4) {
				ni[3].Add(kv);
				continue;
			}
			else if(ftround == 8) {
				ni[4].Add(kv);
				continue;
			}
			else if(ftround == 16) {
				ni[5].Add(kv);
				continue;
			}
			else {
				ni[6].Add(kv);
				continue;
			}
		}
		foreach(var l in ni) {
			l.Sort((x,y)=>{
				int[] ax = x.Value;
				int[] ay = y.Value;
				if(ax[0] > ay[0])
					return -1;
				if(ax[0] < ay[0])
					return 1;
				if(ax[1]>ay[1])
					return 1;
				if(ax[1]<ay[1])
					return -1;
				return 0;
			});
		}
		var ret = new List<string>();
		foreach(var ll in ni) {
			foreach(var l in ll) {
				ret.Add(l.Key);
			}
		}
		return ret;
	}
	
	public void SetServerTeamList(string cmd, LPCValue para) {
		//删除所有实例
		foreach(var go in itemList) {
			GameObject.DestroyImmediate(go);
		}
		itemList.Clear();
		if(CrossWarM.GetMyTeamData() != null)
		{
			CrossLvlResumeLabel.text = "[b6ff83]" + string.Format(L.CrossWarTeamViewList_10, CrossWarM.GetMyTeamData()["type"].AsString);
		}
	
		var teams = CrossWarM.GetMyServerTeamInfo();
		// Team data that is null, undefined or not a mapping leaves the list empty.
		if(teams == null || teams.IsUndefined) {
			return;
		}
		if(!teams.IsMapping)
			return;
		var mp = teams.AsMapping;

		List<string> keyList = new List<string>();
		// The sort order depends on whether the cross war is in its final stage.
		if(CrossWarM.IsFinalStage()) {
			keyList = _FinalStageSortTeams(mp);
		}
		else {
			keyList = _GroupStageSortTeams(mp);
		}
		CrossWarTeamViewItem first = null;
		foreach(var key in keyList) {
			var team = mp[key].AsMapping;
			GameObject go = GameObjectLoader.InstantiateLayer(teamItem, teamListGrid.transform);
			itemList.Add(go);
			go.SetActive(true);
			go.GetComponent<CrossWarTeamViewItem>().SetData(team);
			if(null==first)
				first = go.GetComponent<CrossWarTeamViewItem>();
		}
		// When the player has no team of their own, the first row in sorted order is selected by
		// default.
		if(null!=first && CrossWarM.GetMyTeamData() == null)
			first.SetSelected(true);
		teamListGrid.Reposition();
	}
}
