/*
 * Drives a ranking screen with four category tabs (ladder, level, pet, qualify) and shows five
 * records per page from arrays cached in RankM. Awake builds the info panel and background, wires
 * the page buttons, and registers server reply hooks keyed by this object's instance ID; OnDestroy
 * removes those hooks. Selecting a tab either reuses RankM's cached array or clears it and sends
 * CmdGetTop, whose MSG_TOP reply reaches UpdateData, which redraws from page 0. Tapping a row
 * requests target info, and a reply with a formation opens a full-screen attribute view after
 * saving tab and page into the static curPos, which the next instance's InitMenu reads to restore
 * that view.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic;
using Logic.LPC;
using static Logic.Operation;

public class RankUI : MonoBehaviour
{
    /// <summary>
    /// Rows per page; ShowRecords indexes groupItems[0] to groupItems[PAGE_SIZE-1], so groupItems
    /// needs at least this many entries.
    /// </summary>
    private const int PAGE_SIZE = 5;
	/// <summary>
	/// A button's index in this list is its category: 0 ladder, 1 level, 2 pet, 3 qualify, matching
	/// labels and the switch in ShowRankData.
	/// </summary>
	public List<GameObject> menus;					//类型按钮
	/// <summary>
	/// Row i on page p shows recordData[p * PAGE_SIZE + i].
	/// </summary>
	public List<GameObject> groupItems;				//每页信息
	public GameObject prePage;
	public GameObject nextPage;
	public UILabel pageLabel;
	public UILabel rankInfo;
	
	private int pageIndex = 0;
	/// <summary>
	/// The RankM array for the selected tab; when null, ShowRecords only greys out both page
	/// arrows.
	/// </summary>
	private LPCArray recordData = null;
	/// <summary>
	/// Starts at -1 so the first ShowRankData call is never skipped by its same-tab guard.
	/// </summary>
	private int selectedIndex = -1;
    private string recordType;						//类型
	public static RankUI singleton;
	
	/// <summary>
	/// InitMenu assigns labels[i] to menus[i], so menus may have no more than these four entries.
	/// </summary>
	private string[] labels = {L.RankUI_14, L.RankUI_15, L.RankUI_16, L.RankUI_17};

	//详细信息
	public ScrollInfoPanel infoPanel;
	
	/// <summary>
	/// Tick of the last target-info request; row clicks within 5000 ticks of it are ignored, and it
	/// is reset to 0 once the attribute view opens so the next click goes through at once.
	/// </summary>
	private int ti;
	public Texture returnBtn;
	public Texture moneyIcon;
	public Texture gemIcon;
	
	/// <summary>
	/// Static, so it outlives this component: slot 0 holds recordType and slot 1 pageIndex, written
	/// when the attribute view opens and read back by InitMenu.
	/// </summary>
	private static object[] curPos = new object[3];
	
	void Awake()
	{
		Scheduler.Call(new Scheduler.SafeCallFunc(() => {
			singleton = this;
			GameObject tPrefab = (GameObject)ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
			GameObject tRankUI = GameObjectLoader.InstantiateLayer(tPrefab, this.transform.FindChild("Panel"));
			this.infoPanel = tRankUI.GetComponent<ScrollInfoPanel>();
			this.infoPanel.AddAttribInfo("money", this.moneyIcon);
			this.infoPanel.AddAttribInfo("gem", this.gemIcon);
			
			// The return button shows FunctionSelect if one exists and destroys this screen, which
			// runs OnDestroy and unregisters both hooks.
			this.infoPanel.AddButton(this.returnBtn, delegate(int index){
				if (FunctionSelect.singleton != null)
				{
					FunctionSelect.singleton.Show();
				}
				Destroy(gameObject);
			});
			GameObject tPrefab1 = (GameObject)ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/Background");
			GameObjectLoader.InstantiateLayer(tPrefab1, this.transform.FindChild("Panel"));

			// The previous-page button moves back through PageDown and the next-page button moves
			// forward through PageUp.
			prePage.GetComponent<CButton>().ClickHandler += PageDown;
			nextPage.GetComponent<CButton>().ClickHandler += PageUp;
			
			// 注册服务端返回消息
			MsgM.RegisterDoneHook("MSG_TOP", this.gameObject.GetInstanceID().ToString(), delegate(string cmd, LPCValue para){
				// The reply is handed to UpdateData, which stores it in RankM and redraws the
				// current tab from page 0.
				UpdateData(para);
			});
			
			// The hook key is the instance ID string, the same key OnDestroy uses to remove it.
			MsgM.RegisterDoneHook("MSG_NOTIFY_TOP_TARGET_INFO", this.gameObject.GetInstanceID().ToString(), delegate(string cmd, LPCValue para) {
				// Replies without a target_info mapping that contains rid are ignored without any
				// message.
				if (para != null && para.IsMapping
					&& para.AsMapping["target_info"] != null 
					&& para.AsMapping["target_info"].IsMapping
					&& para.AsMapping["target_info"].AsMapping["rid"] != null)
				{
					// A missing or empty formation shows a message instead of the view and leaves
					// ti unchanged, so the five-second wait still applies.
					if (para.AsMapping["target_info"].AsMapping["formation"] == null || para.AsMapping["target_info"].AsMapping["formation"].AsArray.Count == 0)
					{
						MessageM.ShowMessage(L.RankUI_18);
						return;
					}
				
					ShowRankAttribute(para);
					ti = 0;
				}
			});
		}));
	}
	
	void Start()
	{
		Scheduler.Call(new Scheduler.SafeCallFunc(() => {
			InitMenu();
			Coroutine.DispatchService(HelpDialogUI._Show(this.GetType().ToString(), this.gameObject), null, null, string.Empty);
		}));
	}
	
	void OnDestroy ()
	{
		Scheduler.Call(new Scheduler.SafeCallFunc(() => {
			MsgM.RemoveDoneHook("MSG_TOP", this.gameObject.GetInstanceID().ToString());
			MsgM.RemoveDoneHook("MSG_NOTIFY_TOP_TARGET_INFO", this.gameObject.GetInstanceID().ToString());
		}));
	}
	
	void InitMenu()	//类型
	{
		for (int i = 0;i < menus.Count;i++)
		{
			GameObject label = U3DUtil.FindChild(menus[i], "Label");
			if (label != null && label.GetComponent<UILabel>() != null)
			{
				label.GetComponent<UILabel>().text = labels[i];
			}
			// Clicking the tab that is already selected jumps back to page 0 of the current data
			// without a new request, because ShowRankData would return early for the same index.
			menus[i].GetComponent<CButton>().ClickHandler += delegate(GameObject sender) {
				pageIndex = 0;
				if (this.selectedIndex == menus.IndexOf(sender)) { ShowRecords(0); return; }
				ShowRankData(sender);
			};
		}
		
		for (int i = 0;i < groupItems.Count;i++)
		{
			// Every row shares one handler, which finds the clicked row by comparing the sender
			// against groupItems.
			groupItems[i].AddComponent<CButton>().ClickHandler += SetRecordSelected;
		}
		
		//页面还原
		if (curPos != null && curPos[0] != null)
		{
			if (curPos[1] != null)
			{
				// pageIndex is restored before ShowRankData, so cached data reopens on the saved
				// page; if a request is sent instead, UpdateData redraws from page 0.
				pageIndex = (int)curPos[1];
			}
			string lastRecordType = curPos[0].ToString();
			if (lastRecordType == "ladder")
			{
				ShowRankData(menus[0]);
			}
			else if (lastRecordType == "level")
			{
				ShowRankData(menus[1]);
			}
			else if (lastRecordType == "pet")
			{
				ShowRankData(menus[2]);
			}
			else if (lastRecordType == "qualify")
			{
				ShowRankData(menus[3]);
			}
			// Cleared after use so the saved position is restored only once.
			curPos = new object[3];
		}
		else
		{
			ShowRankData(menus[0]);
		}
		
		// The player's own ranks are read from RankM only here, once during setup.
		ShowMyRankInfo();
	}
	
	void ShowRankData(GameObject sender)
	{
		// Reselecting the current tab does nothing here; the same-tab case is handled in the click
		// handler.
		if (this.selectedIndex == menus.IndexOf(sender)) {return;}
		
		this.selectedIndex = menus.IndexOf(sender);
		SetMenuSelected(sender);
		
		switch (this.selectedIndex)
		{
		case 0:	//天梯
			this.recordType = "ladder";
			// A new request goes out when this category's autoRefresh flag is set or its cache is
			// null or empty; the cache is nulled first, and the rows are redrawn only when MSG_TOP
			// arrives.
			if (RankM.autoRefresh[0] || RankM.ladderRankData == null || RankM.ladderRankData.Count == 0)
			{
				RankM.ladderRankData = null;
				CmdGetTop.Go("ladder");
			}
			else
			{
				this.recordData = RankM.ladderRankData;
				ShowRecords(pageIndex);
			}
			infoPanel.UpdateText(L.RankUI_19);
			break;
		case 1:	//等级
			this.recordType = "level";
			if (RankM.autoRefresh[1] || RankM.levelRankData == null || RankM.levelRankData.Count == 0)
			{
				RankM.levelRankData = null;
				CmdGetTop.Go("level");
			}
			else
			{
				this.recordData = RankM.levelRankData;
				ShowRecords(pageIndex);
			}
			infoPanel.UpdateText(L.RankUI_19);
			break;
		case 2:	//宠物
			this.recordType = "pet";
			if (RankM.autoRefresh[2] || RankM.petRankData == null || RankM.petRankData.Count == 0)
			{
				RankM.petRankData = null;
				CmdGetTop.Go("pet");
			}
			else
			{
				this.recordData = RankM.petRankData;
				ShowRecords(pageIndex);
			}
			infoPanel.UpdateText(L.RankUI_20);
			break;
		case 3: //竞技
			this.recordType = "qualify";
			if (RankM.autoRefresh[3] || RankM.qualifyRankData == null || RankM.qualifyRankData.Count == 0)
			{
				RankM.qualifyRankData = null;
				CmdGetTop.Go("qualify");
			}
			else
			{
				this.recordData = RankM.qualifyRankData;
				ShowRecords(pageIndex);
			}
			infoPanel.UpdateText(L.RankUI_19);
			break;
		default:break;
		}
	}
	
	/// <summary>
	/// Turns on the SelectOb child of the given menu and turns it off on every other menu; menus
	/// without that child are skipped.
	/// </summary>
	void SetMenuSelected(GameObject menu)
	{
		foreach (GameObject ob in menus)
		{
			if (ob != null)
			{
				GameObject temp = U3DUtil.FindChild(ob, "SelectOb");
				if (temp != null)
				{
					if (ob == menu)
					{
						temp.SetActive(true);
					}
					else
					{
						temp.SetActive(false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Maps the clicked row to record index pageIndex * PAGE_SIZE + i, e.g. page 2, row 3 gives 13;
	/// rows past the end of the data, or clicks inside the 5000-tick wait, do nothing.
	/// </summary>
	void SetRecordSelected(GameObject sender)
	{
		if (this.groupItems != null)
		{
			for (int i = 0;i < this.groupItems.Count;i++)
			{
				GameObject menu = this.groupItems[i];
				if (menu != null)
				{
					GameObject temp = U3DUtil.FindChild(menu, "SelectOb");
					if (temp != null)
					{
						if (menu == sender)
						{
							LPCValue value = null;
							if (this.recordData != null && pageIndex * PAGE_SIZE + i < this.recordData.Count)
							{
								value = this.recordData[pageIndex * PAGE_SIZE + i];
							}
							
							if (value == null) {return;}
							
							//检查时间
							if (GameUtil.Tick - ti < 5000) {return;}
							ti = GameUtil.Tick;
							
							ShowSelectInfo(this.recordType, value);
							if (this.recordType == "qualify")
							{
								// Qualify records keep the id sent with the request in column 2;
								// the other categories keep it in column 1.
								CmdGetTopTargetInfo.Go(value.AsArray[2].AsString, this.recordType);
							}
							else
							{
								CmdGetTopTargetInfo.Go(value.AsArray[1].AsString, this.recordType);
							}
						}
						else
						{
							// Every row other than the clicked one loses its highlight.
							temp.SetActive(false);
						}
					}
				}
			}
		}
	}

	void ShowSelectInfo(string style, LPCValue data)
	{
		string tip = string.Empty;
		if (data != null)
		{
			string rank = string.Empty;
			string name = string.Empty;
			switch(style)
			{
			case "ladder":
			{
				//rank
				if (data.AsArray[0] != null)
				{
					rank = data.AsArray[0].AsInt.ToString();
				}
				
				//name
				if (data.AsArray[2] != null)
				{
					name = string.Format("{0}{1}", "[ffc75a]", data.AsArray[2].AsString);
				}
				
				int percent = 0;
				int totalCount = data.AsArray[7].AsInt;
				int winCount = data.AsArray[6].AsInt;
				if (totalCount != 0)
				{
					percent = winCount * 100 / totalCount;
				}
				
				//desc
				tip += string.Format("{0}{1}（{2}）", "[ffc75a]", name, PlayerStyle.DescCN(data.AsArray[3].AsInt));
				tip += string.Format(L.RankUI_7, "[d9d9d9]", data.AsArray[4].AsInt, rank, percent, data.AsArray[5].AsInt);
			}
				break;
			case "level":
			{
				//rank
				if (data.AsArray[0] != null)
				{
					rank = data.AsArray[0].AsInt.ToString();
				}
				
				//name
				if (data.AsArray[2] != null)
				{
					name = string.Format("{0}{1}", "[ffc75a]", data.AsArray[2].AsString);
				}
				
				//desc
				tip += string.Format("{0}{1}（{2}）", "[ffc75a]", name, PlayerStyle.DescCN(data.AsArray[3].AsInt));
				tip += string.Format(L.RankUI_8, "[d9d9d9]", data.AsArray[4].AsInt, rank, data.AsArray[6].AsInt, data.AsArray[5].AsInt);
			}
				break;
			case "pet":
			{
				//rank
				if (data.AsArray[0] != null)
				{
					rank = data.AsArray[0].AsInt.ToString();
				}
				
				//name
				if (data.AsArray[8] != null)
				{
					int class_id = data.AsArray[8].AsInt;
					IRow table = GameConfig_monster.instance.FindByKey("class_id", class_id);
					if (table != null)
					{
						name = string.Format("{0}{2}{1}", "[ffc75a]", table.Query<string>("name"), ColorLPC.GetNGUIColor(data.AsArray[7].AsInt));
						
						string style2 = MonsterStyle.GetStyleCN(table.Query<int>("style"));
						
						//desc
						tip += string.Format("{0}（{1}）", name, style2);
						tip += string.Format(L.RankUI_9, "[d9d9d9]", data.AsArray[4].AsInt, rank, data.AsArray[2].AsString, data.AsArray[6].AsInt);
					}
				}
			}
				break;
			default:break;
			}
		}
	}
	
	/// <summary>
	/// Runs only if both FunctionSelect and PlayerSelector singletons exist: it hides
	/// FunctionSelect, attaches the prefab, passes it the whole reply, and saves tab and page into
	/// curPos so the ranking screen can restore them later.
	/// </summary>
	void ShowRankAttribute(LPCValue data)
	{
		FullScreenUICtr.Open("prefabs/Rank/RankAttribute", (prefab)=>{
			if(FunctionSelect.singleton != null && PlayerSelector.singleton != null)
			{
				FunctionSelect.singleton.Hide();
				GameObject go = FullScreenHardPoint.Attack(prefab);
				if(go != null && go.GetComponent<RankAttributeUI>() != null)
				{
					RankAttributeUI uiCtr = go.GetComponent<RankAttributeUI>();
					if(uiCtr != null)
					{
						uiCtr.Init(data);
						curPos[0] = this.recordType;
						curPos[1] = this.pageIndex;
					}
				}
			}
		});
	}

	/// <summary>
	/// Removes every row highlight; ShowRecords calls it so a selection does not carry over to
	/// another page.
	/// </summary>
	void ClearSelect()
	{
		for (int i = 0;i < this.groupItems.Count;i++)
		{
			GameObject menu = this.groupItems[i];
			if (menu != null)
			{
				GameObject temp = U3DUtil.FindChild(menu, "SelectOb");
				if (temp != null)
				{
					temp.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// After RankM stores the reply, the array for the currently selected tab is picked up; if
	/// recordType matches none of the four names, recordData stays as it was.
	/// </summary>
	void UpdateData(LPCValue para)
	{
		RankM.UpdateData(para);

		switch (this.recordType)
		{
		case "ladder":
		{
			this.recordData = RankM.ladderRankData;
		}
			break;
		case "level":
		{
			this.recordData = RankM.levelRankData;
		}
			break;
		case "pet":
		{
			this.recordData = RankM.petRankData;
		}
			break;
		case "qualify":
		{
			this.recordData = RankM.qualifyRankData;
		}
			break;
		}
		
		this.ShowRecords(0);
	}

	/// <summary>
	/// Stops at page 0.
	/// </summary>
	void PageDown(GameObject sender)
	{
		if (pageIndex <= 0)
		{
			return;
		}
		this.ShowRecords(pageIndex -= 1);
	}
	
	void PageUp(GameObject sender)
	{
		// Stops when the next page would start at or past the end, e.g. with 12 records page 1
		// advances (10 < 12) but page 2 does not (15 >= 12).
		if (this.recordData.Count <= (pageIndex + 1) * PAGE_SIZE)
		{
			return;
		}
		this.ShowRecords(pageIndex += 1);
	}
	
	void ShowMyRankInfo()
	{
		if (this.rankInfo != null)
		{
			// Ranks of 0 or below show the L.RankUI_2 text; positive ranks get a three-space
			// prefix.
			string rank1 = RankM.myLadderRank > 0 ? "   " + RankM.myLadderRank.ToString() : L.RankUI_2;
			string rank2 = RankM.myLevelRank > 0 ? "   " + RankM.myLevelRank.ToString() : L.RankUI_2;
			string rank3 = RankM.myQualifyRank > 0 ? "   " + RankM.myQualifyRank.ToString() : L.RankUI_2;
			this.rankInfo.text = string.Format(L.RankUI_3, rank1, rank2, "[ffc75a]", "[d9d9d9]", "[b6ff83]", rank3);
		}
	}

	/// <summary>
	/// Fills all PAGE_SIZE rows, clearing those past the end or holding null, then sets each
	/// arrow's sprite and collider by whether an earlier or later page exists.
	/// </summary>
	public void ShowRecords(int page)
	{
		if (this.recordData == null)
		{
			// 下一页，最大那页
			if (this.prePage != null && this.prePage.GetComponent<UISprite>() != null)
			{
				this.prePage.GetComponent<UISprite>().spriteName = "箭头（置灰）";
				this.prePage.GetComponent<BoxCollider>().enabled = false;
			}
			
			if (this.nextPage != null && this.nextPage.GetComponent<UISprite>() != null)
			{
				this.nextPage.GetComponent<UISprite>().spriteName = "箭头（置灰）";
				this.nextPage.GetComponent<BoxCollider>().enabled = false;
			}
			return;
		}
		
		// pageIndex is updated only when there is data, so a null recordData leaves the page
		// unchanged.
		pageIndex = page;
		
		int temp = page * PAGE_SIZE;
		for (int i = 0;i < PAGE_SIZE;i++)
		{
			int currentIndex = temp + i;
			if (currentIndex >= this.recordData.Count || recordData[currentIndex] == null)
			{
				SetItemInfo(groupItems[i], null);
				continue;
			}
			SetItemInfo(groupItems[i], recordData[currentIndex]);
		}
		
		// 下一页，最大那页
		if (this.prePage != null && this.prePage.GetComponent<UISprite>() != null)
		{
			if (page > 0)
			{
				this.prePage.GetComponent<UISprite>().spriteName = "箭头";
				this.prePage.GetComponent<BoxCollider>().enabled = true;
			}
			else
			{
				this.prePage.GetComponent<UISprite>().spriteName = "箭头（置灰）";
				this.prePage.GetComponent<BoxCollider>().enabled = false;
			}
		}
		
		if (this.nextPage != null && this.nextPage.GetComponent<UISprite>() != null)
		{
			if (recordData.Count > temp + PAGE_SIZE)
			{
				this.nextPage.GetComponent<UISprite>().spriteName = "箭头";
				this.nextPage.GetComponent<BoxCollider>().enabled = true;
			}
			else
			{
				this.nextPage.GetComponent<UISprite>().spriteName = "箭头（置灰）";
				this.nextPage.GetComponent<BoxCollider>().enabled = false;
			}
		}
		
		// 显示总页数和当前页面
		pageLabel.text = string.Format(L.GroupRecordPanel_3, page + 1, (recordData.Count - 1)/PAGE_SIZE + 1);
		ClearSelect();
	}
	
	/// <summary>
	/// The Icon child is shown only when there is data; for every category except pet, the
	/// description is indented by eight spaces.
	/// </summary>
	void SetItemInfo(GameObject item, LPCValue data)
	{
		if (item == null) {return;}
		
		GameObject icon = U3DUtil.FindChild(item, "Icon");
		if (icon != null)
		{
			icon.SetActive(data != null);
		}
				
		string rank = string.Empty;
		string name = string.Empty;
		string desc = string.Empty;
		desc = this.GetLable(out rank, out name, data);
		if (this.recordType != "pet")
		{
			desc = "        " + desc;
		}
		SetLable(item, "Icon/Rank", rank);
		SetLable(item, "Name", name);
		SetLable(item, "Desc", desc);
		SetIcon(item, data);
	}
	
	void SetLable(GameObject ob, string type, string content)
	{
		GameObject label = U3DUtil.FindChild(ob, type);
		if (label != null && label.GetComponent<UILabel>() != null)
		{
			label.GetComponent<UILabel>().text = content;
		}
	}
	
	void SetIcon(GameObject item, LPCValue data)
	{
		// Returns early for empty rows, so their texture is left as it was while SetItemInfo hides
		// the Icon object.
		if (data == null || !data.IsArray || string.IsNullOrEmpty(this.recordType)) {return;}
		
		GameObject iconOb = U3DUtil.FindChild(item, "Icon/Icon");
		if (iconOb != null && iconOb.GetComponent<UITexture>() != null)
		{
			UITexture icon = iconOb.GetComponent<UITexture>();
			string path = string.Empty;
			// Pet uses the class id in column 8; qualify uses the small icon from column 4,
			// replaced by the portrait in column 7 when the array has exactly 8 entries and that
			// value is a positive int.
			if (this.recordType.Equals("pet") && data.AsArray[8] != null)
			{
				path = TextureLoader.GetMonsterIconbyClassId(data.AsArray[8].AsInt);
			}
			else if (this.recordType.Equals("qualify") && data.AsArray[4] != null)
			{
				path = TextureLoader.GetPlayerSmallIcon(data.AsArray[4].AsInt);
				//背景
				if (data.AsArray.Count == 8
					&& data.AsArray[7] != null
					&& data.AsArray[7].IsInt
					&& data.AsArray[7].AsInt > 0)
				{
					path = TextureLoader.GetPlayerPortraitIcon(data.AsArray[7].AsInt);
				}
			}
			else if (data.AsArray[3] != null)
			{
				// Ladder and level use the small icon from column 3; a ladder array of 9 entries
				// with a positive int in column 8 uses that portrait, otherwise an 8-entry array
				// with a positive int in column 7 does.
				path = TextureLoader.GetPlayerSmallIcon(data.AsArray[3].AsInt);
				
				//背景
				if (this.recordType.Equals("ladder") && data.AsArray.Count == 9
					&& data.AsArray[8] != null
					&& data.AsArray[8].IsInt
					&& data.AsArray[8].AsInt > 0)
				{
					path = TextureLoader.GetPlayerPortraitIcon(data.AsArray[8].AsInt);
				}
				//背景
				else if (data.AsArray.Count == 8
					&& data.AsArray[7] != null
					&& data.AsArray[7].IsInt
					&& data.AsArray[7].AsInt > 0)
				{
					path = TextureLoader.GetPlayerPortraitIcon(data.AsArray[7].AsInt);
				}
			}
				
			ResourceCtr.DownLoad(path, delegate(Object ob){
				// The icon may be destroyed before the download finishes, so it is checked again
				// in the callback.
				if (icon != null)
				{
					icon.mainTexture = ob as Texture;
				}
			}, ResourceCtr.PRIORITY.NORMAL, 0);
		}
	}
	
	/// <summary>
	/// Fills rank and name through out parameters and returns the description; all three are empty
	/// for null or non-array data, for an unknown recordType, or for a pet whose config row is not
	/// found.
	/// </summary>
	string GetLable(out string rank, out string name, LPCValue data)
	{
		rank = string.Empty;
		name = string.Empty;
		
		if (data == null || !data.IsArray)
		{
			return string.Empty;
		}
		
		// 天梯赛
		if (this.recordType == "ladder")
		{
			//rank
			if (data.AsArray[0] != null)
			{
				rank = data.AsArray[0].AsInt.ToString();
			}
			
			//name
			if (data.AsArray[2] != null)
			{
				name = string.Format(L.PropertyDescM_78, "[ffc75a]", data.AsArray[2].AsString);
			}

			int percent = 0;
			int totalCount = data.AsArray[7].AsInt;
			int winCount = data.AsArray[6].AsInt;
			if (totalCount != 0)
			{
				// Integer win rate, e.g. 7 wins in 9 games gives 77; with no games played it stays
				// 0.
				percent = winCount * 100 / totalCount;
			}
			
			//desc
			return string.Format(L.RankUI_4, PlayerStyle.DescCN(data.AsArray[3].AsInt), data.AsArray[4].AsInt, percent, data.AsArray[5].AsInt, "[b6ff83]", "[df624d]", "[d9d9d9]");
		}	//等级赛
		else if (this.recordType == "level")
		{
			//rank
			if (data.AsArray[0] != null)
			{
				rank = data.AsArray[0].AsInt.ToString();
			}
			
			//name
			if (data.AsArray[2] != null)
			{
				name = string.Format("{0}【{1}】", "[ffc75a]", data.AsArray[2].AsString);
			}
			
			//desc
			return string.Format(L.RankUI_5, PlayerStyle.DescCN(data.AsArray[3].AsInt), data.AsArray[4].AsInt, data.AsArray[6].AsInt, data.AsArray[5].AsInt, "[b6ff83]", "[df624d]", "[d9d9d9]");
		}	//宠物赛
		else if (this.recordType == "pet")
		{
			//rank
			if (data.AsArray[0] != null)
			{
				rank = data.AsArray[0].AsInt.ToString();
			}
			
			//name
			if (data.AsArray[8] != null)
			{
				int class_id = data.AsArray[8].AsInt;
				IRow table = GameConfig_monster.instance.FindByKey("class_id", class_id);
				if (table != null)
				{
					// The pet name takes its color from column 7 and its name and style from the
					// monster config row found through the class id in column 8.
					name = string.Format("{0}{2}【{1}】", "[ffc75a]", table.Query<string>("name"), ColorLPC.GetNGUIColor(data.AsArray[7].AsInt));
					
					string style2 = MonsterStyle.GetStyleCN(table.Query<int>("style"));
					
					//desc
					return string.Format(L.RankUI_6, "[b6ff83]", style2, data.AsArray[4].AsInt, data.AsArray[2].AsString, data.AsArray[6].AsInt, "[df624d]", "[d9d9d9]");
				}
			}
		} 	// 竞技赛
		else if (this.recordType == "qualify") 
		{
			if (data.AsArray[0] != null) 
			{
				rank = data.AsArray[0].AsInt.ToString();
			}
			
			if (data.AsArray[3] != null) 
			{
				name = string.Format("{0}【{1}】", "[ffc75a]", data.AsArray[3].AsString);
			}
			// Qualify records are laid out differently: the name is in column 3, style in column
			// 4, and column 1 holds a level that QualifyingM turns into a name.
			return string.Format(L.RankUI_21, PlayerStyle.DescCN(data.AsArray[4].AsInt), data.AsArray[5].AsInt, QualifyingM.GetQualityNameByLevel(data.AsArray[1].AsInt), data.AsArray[6].AsInt, "[b6ff83]", "[df624d]", "[d9d9d9]");
		}
		
		return string.Empty;
	}
}
