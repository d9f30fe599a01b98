/*
 * Shows a paged reward popup built from an LPC array of mappings, each tagged by bonus_type.
 * ShowReward instantiates the dialog, offsets it in depth by the static counter, and routes the
 * array to SetReward, SetEvocationNewReward or SetEnchaseReward. SetReward creates four reusable
 * RewardItem slots, and ShowCurPageReward fills them and the detail text for the current page.
 * Clicks, Return or Escape go through ButtonClicked, which advances pages until the last one, then
 * raises confirmBtnClicked and destroys the dialog; OnDestroy decrements counter and may open the
 * LordPetAcDialog.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Logic;
using Logic.LPC;

public class RewardDialog : MonoBehaviour
{
	/// <summary>
	/// While true, Start keeps the dialog hidden and ButtonClicked ignores input.
	/// </summary>
	public static bool isWait = false;
	/// <summary>
	/// Reward slots per page, which is also the number of offsets firstPos must hold.
	/// </summary>
	static int PageSize = 4;
	/// <summary>
	/// Count of open dialogs: ShowReward increments it, OnDestroy decrements it, and each dialog
	/// copies it into index so that Update reacts only in the dialog whose index equals it.
	/// </summary>
	public static int counter = 0;
	public delegate void Confirm();
	public delegate void OnConfirmHandler( GameObject sender );
	/// <summary>
	/// Raised when the last page is confirmed; when nothing is subscribed, the EscHandle component
	/// is enabled instead.
	/// </summary>
	public static event OnConfirmHandler confirmBtnClicked;
	int index = 0;
	//--------------------------------------------
	public static bool isShowing;

	public LPCValue bonusValue;

	/// <summary>
	/// Zero-based current page and last page; SetReward sets MaxPage, and ButtonClicked advances
	/// curPage up to it.
	/// </summary>
	int curPage = 0;
	int MaxPage = 0;

	public GameObject item;

	public CButton confirmBtn;
	public Transform panel;
	public UILabel title;

	public CButton checkBtn;
	public UILabel tip;
	public UILabel detail;
	public UILabel desc;
	public CButton closeBtn;
	public GameObject check;
	public bool selected = false;
	/// <summary>
	/// Lord pet step read in Awake; OnDestroy compares it with the step at that point.
	/// </summary>
	int lastStep = 0;
	/// <summary>
	/// Entries that are neither title nor other, as counted by SetReward; paging covers the first
	/// rewardCount entries of the array.
	/// </summary>
	int rewardCount = 0;
	
	List<GameObject> items = new List<GameObject>();
	
	/// <summary>
	/// Left x offset for a row of 1 to 4 items spaced 90 apart, indexed by item count minus one:
	/// with 3 items the row starts at -90 and gives -90, 0, 90, centered on 0.
	/// </summary>
	int[] firstPos = new int[]{ 0, -45, -90, -135 };
	static public void ShowReward(LPCValue result)
	{
		isShowing = true;
		GameObject dialog = ResourceLoader<GameObject, DefaultParser>.RawObject( "prefabs/dialog/rewardDialog" );
		GameObject go = GameObjectLoader.InstantiateLayer(dialog, GameObject.Find( "Model" ).transform);
		RewardDialog rd = go.GetComponent<RewardDialog>();
		counter++;
		if (counter>0) 
		{
			// Each dialog pushes its panel 100 further along -z per open dialog, so the second
			// open one sits at z-200, and hides the panel's Texture child.
			Transform tPanel = go.transform.FindChild( "rewardDialogPanel" );
			Vector3 pos = tPanel.localPosition;
			tPanel.localPosition = new Vector3(pos.x,pos.y,pos.z-100*counter);
			tPanel.FindChild( "Texture" ).gameObject.SetActive( false );
		}
		if( rd != null ) 
		{
			rd.index = counter;
			int type = 0;//0不用改 1描述 2镶嵌
			// Scans in order: the first desc entry sets type 1, the first enchase entry sets type
			// 2, and an other entry found first writes its content into tip and ends the scan with
			// type 0.
			for (int i=0; i<result.AsArray.Count; i++) 
			{
				LPCValue var =result.AsArray[i];
				if(var.AsMapping["bonus_type"].AsString=="desc"){
					type = 1;
					break;
				}
				if (var.AsMapping["bonus_type"].AsString== "enchase") {
					type = 2;
					break;
				}
				if (var.AsMapping["bonus_type"].AsString== "other") {//敲奖励特殊处理 其它类型
					rd.tip.text = var.AsMapping["content"].AsString;
					break;
				}
			}
			// The default tip is used only when type is 0 and no other entry has filled tip.
			if (type==0&&rd.tip.text==string.Empty)
					rd.tip.text = L.RewardDIALOG_1;
			switch (type) {
			case 0:
				rd.SetReward (result);
				break;
			case 1:
				rd.tip.text = L.RewardDIALOG_2;//风火精炼成功
				rd.SetEvocationNewReward (result);
				break;
			case 2:
				rd.tip.text = L.RewardDIALOG_3;//羽晶镶嵌成功
				rd.SetEnchaseReward (result);
				break;
			}
		}
	}


	void Awake()
	{
		// The confirm button is wired to the same ButtonClicked that Update calls for keys and
		// clicks.
		Scheduler.Call( delegate() {
			confirmBtn.ClickHandler += ButtonClicked;
			MsgM.eventDisconnect += DestroyDialog;
			if( ME.isInGame )
				lastStep = ActivityM.GetLordPetStep();
		});
	}
	
	IEnumerator Start()
	{
		// The first child holds the visible dialog; it stays hidden while the Combat scene is
		// current or isWait is set, checked once per frame.
		Transform child = transform.GetChild(0);
		child.gameObject.SetActive( false );
		while( SceneM.CurrScene == "Combat" || isWait )
			yield return null;
		child.gameObject.SetActive( true );
	}

	void Update()
	{
		Scheduler.Call( delegate() {
			if(Input.GetMouseButtonDown(0)||Input.GetKeyDown( KeyCode.Return )||Input.GetKeyDown(KeyCode.Escape)){
				// Mouse clicks on the confirm button are excluded because that click already
				// reaches ButtonClicked through confirmBtn.ClickHandler and would otherwise be
				// handled twice.
				if( index == counter && !( Input.GetMouseButtonDown(0) && UICamera.hoveredObject == confirmBtn.gameObject ) ) //最新一个弹出款为准
					ButtonClicked(gameObject);
			}
		});
	}

	void OnDestroy()
	{
		if( ME.isInGame )
		{
			int curStep = ActivityM.GetLordPetStep();
			// The LordPetAcDialog opens only when the step was -1 at Awake and is 0 or more now.
			if( curStep >= 0 && lastStep == -1 )
			{
				GameObject dialog = ResourceLoader<GameObject, DefaultParser>.RawObject( "prefabs/dialog/LordPetAcDialog" );
				GameObjectLoader.Instantiate( dialog, GameObject.Find("Model").transform );
			}
		}
		isShowing = false;
		// After this decrement, the open dialog whose index equals the new count is the one Update
		// responds to.
		counter--;
		MsgM.eventDisconnect -= DestroyDialog;
	}
	
	void DestroyDialog()
	{
		Destroy(gameObject);
	}

	void ButtonClicked( GameObject sender )
	{
		if( isWait ) return;
		// Before the last page, a confirm shows the next page and keeps the dialog open.
		if (curPage<MaxPage) {
			curPage++;
			ShowCurPageReward();
		} else {
			if (confirmBtnClicked != null)
				confirmBtnClicked(this.gameObject);
			else
			{
				EscHandle eh = gameObject.GetComponent<EscHandle>();
				eh.enabled = true;
			}
			SoundPlay.Play("ef_btn_001",false,false);
			Destroy(gameObject);
		}
	}
	
	public void SetEvocationNewReward(LPCValue reward)
	{
		// Type 1 layout: title entries are prepended to the title, desc fills desc, and every
		// other entry gets a new RewardItem under panel.
		Vector3 pos = item.transform.localPosition;
		int rewardCnt = reward.AsArray.Count;
		bonusValue = reward;
		if(rewardCnt<=0)
			return ;
		// The row offset uses the entry count minus two, and each item then steps 90 by its index
		// i in the whole array, not by how many items were placed.
		rewardCnt = rewardCnt - 2;
		for( int i=0; i<reward.AsArray.Count; i++ )
		{
			LPCValue itemData = reward.AsArray[i];
			string bonusType = itemData.AsMapping["bonus_type"].AsString;
			if( bonusType == "title" )
			{
				if(itemData.AsMapping.ContainsKey("content"))
					title.text = itemData.AsMapping["content"].AsString + "\n" + title.text;
			}
			else if( bonusType == "desc" )
			{
				desc.text = itemData.AsMapping["content"].AsString;
			}
			else if( bonusType== "pet")
			{
				GameObject go = GameObjectLoader.InstantiateLayer(item,panel);
				go.SetActive( true );
				go.transform.localPosition = new Vector3(firstPos[rewardCnt-1]+(90*i),pos.y,pos.z);
				RewardItem rd = go.GetComponent<RewardItem>();
				rd.SetItem( itemData );
				// A pet entry replaces the whole title with its recommendation text, including
				// anything added by earlier title entries.
				title.text = "[b6ff83]"+PetM.GetRecommendDesc(itemData.AsMapping["class_id"].AsInt);
			}else if( bonusType== "upgrade")
			{
				GameObject go = GameObjectLoader.InstantiateLayer(item,panel);
				go.SetActive( true );
				go.transform.localPosition = new Vector3(firstPos[rewardCnt-1]+(90*i),pos.y,pos.z);
				RewardItem rd = go.GetComponent<RewardItem>();
				rd.SetItem( itemData );
			}
			else
			{
				GameObject go = GameObjectLoader.InstantiateLayer(item,panel);
				go.SetActive( true );
				go.transform.localPosition = new Vector3(firstPos[rewardCnt-1]+(90*i),pos.y,pos.z);
				RewardItem rd = go.GetComponent<RewardItem>();
				rd.SetItem( itemData );
				
				string rewardName = RewardM.GetTargetName( bonusType );
				if( !string.IsNullOrEmpty(rewardName) )
				{
					// A missing, zero or negative amount shows the name alone; a positive amount
					// is appended, so 5 gives name +5, each line carrying the [ffc75a] tag.
					if( itemData.AsMapping.ContainsKey("amount")&&itemData.AsMapping["amount"].AsInt >= 0 ) 
					{
						int amount = itemData.AsMapping["amount"].AsInt;
						if( amount == 0)
							detail.text += "[ffc75a]" + rewardName + "\n";
						else
						{
							string flag = amount >= 0 ? "+" : "-";
							detail.text += string.Format( "{0}{1} {2}{3}", "[ffc75a]", rewardName, flag, Mathf.Abs(amount) ) + "\n";
						}
					}
					else
						detail.text += "[ffc75a]" + rewardName + "\n";
				}
			}
		}
	}

	/// <summary>
	/// Type 2 layout: each enchase entry is placed at x 0 and adds its colored position text, a
	/// newline, and its property text to desc.
	/// </summary>
	public void SetEnchaseReward(LPCValue reward)
	{
		bonusValue = reward;
		int rewardCnt = reward.AsArray.Count;
		if(rewardCnt<=0)
			return ;
		for( int i=0; i<reward.AsArray.Count; i++ ) 
		{
			LPCValue itemData = reward.AsArray[i];
			string bonusType = itemData.AsMapping["bonus_type"].AsString;
			if( bonusType == "title" )
			{
				title.text = itemData.AsMapping["content"].AsString;
			}
			else if( bonusType == "enchase" )
			{
				GameObject go = GameObjectLoader.InstantiateLayer(item,panel);
				go.SetActive( true );
				Vector3 pos = item.transform.localPosition;
				go.transform.localPosition = new Vector3(0,pos.y,pos.z);
				RewardItem rd = go.GetComponent<RewardItem>();
				rd.SetItem( itemData );
				int id = itemData.AsMapping["id"].AsInt;
				desc.text +=  BlackSmithUIM.GetEnchaseColor( id ) + BlackSmithUIM.GetEnchasePosDasc( id, true ) + "\n";
				desc.text += BlackSmithUIM.GetEnchasePropDasc( id, true );
			}
		}
	}

	/// <summary>
	/// Type 0 layout: title and other entries are removed from the count, and the last title with
	/// content becomes the title text.
	/// </summary>
	public void SetReward(LPCValue reward)
	{
		bonusValue = reward;
		rewardCount = bonusValue.AsArray.Count;
		if(rewardCount<=0)
			return ;
		for( int i=0; i<bonusValue.AsArray.Count; i++ )
		{
			string bonusType = bonusValue.AsArray[i].AsMapping["bonus_type"].AsString;
			// The count drives MaxPage = (rewardCount-1)/PageSize: 9 rewards give 8/4 = 2, so
			// pages 0 to 2; if every entry is title or other, (0-1)/4 truncates to 0.
			if (bonusType == "title" || bonusType == "other")
				rewardCount--;
			if( bonusType == "title"  && bonusValue.AsArray[i].AsMapping.ContainsKey("content"))
				title.text = bonusValue.AsArray[i].AsMapping["content"].AsString;
		}

		//计算最大页码
		MaxPage = (rewardCount-1)/PageSize;

		
		//进来是页码肯定是0
		for( int i=0; i<PageSize; i++ )
		{
			// Exactly PageSize slots are created once and reused by every page; ShowCurPageReward
			// shows or hides them.
			GameObject go = GameObjectLoader.InstantiateLayer(item, panel);
			items.Add(go);
		}
		ShowCurPageReward();
	}
	
	public void ShowCurPageReward()
	{
		bool haveTitleDesc = (rewardCount!=bonusValue.AsArray.Count);
		string content = string.Empty;
		Vector3 pos = item.transform.localPosition;
		// Page p covers entries p*4 to p*4+3, and rewardCnt is how many of them exist: 9 rewards
		// on page 2 give min(4, 1) = 1, placing one slot at firstPos[0] = 0.
		int beginIndex = curPage*PageSize;
		int rewardCnt = Mathf.Min(PageSize, rewardCount-curPage*PageSize);
		for( int i=0; i<PageSize; i++ )
		{
			// Slots past the last counted reward are hidden, as slots 1 to 3 are on that last
			// page.
			if(beginIndex+i>=rewardCount){
				items[i].SetActive( false );
				continue;
			}
			LPCValue itemData = bonusValue.AsArray[beginIndex+i];
			string bonusType = itemData.AsMapping["bonus_type"].AsString;
			// A title or other entry ends this page's loop, so the slots after it are neither
			// filled nor hidden here.
			if(bonusType=="title"||bonusType=="other")
				break;
			//设置基本奖励内容
			GameObject go = items[i];
			go.SetActive( true );
			go.transform.localPosition = new Vector3(firstPos[rewardCnt-1]+(90*i),pos.y,pos.z);
			RewardItem rd = go.GetComponent<RewardItem>();
			rd.SetItem( itemData );
			
			//文字详情
			if( bonusType == "item" || bonusType == "devil" )
			{
				int beginindex = title.text.Length;
				int class_id = itemData.AsMapping["class_id"].AsInt;
				LPCValue colorspare = itemData.AsMapping["color"];
				// Without a color field the line uses the [d9d9d9] tag.
				string color_str = "[d9d9d9]";
				if(colorspare !=null){
					color_str = ColorLPC.GetNGUIColor( colorspare.AsInt );
				}
				
				//变色虫
				if( class_id == 52600 )
				{
					int lineageId = itemData.AsMapping["lineage_id"].AsInt;
					if(lineageId != 0)
						content += string.Format(L.RewardDialog_1,LineageM.GetLineageName( lineageId ),ItemM.GetItemName( class_id ), color_str );
					else
						content += color_str+Logic.ItemM.GetItemName( class_id ) + "\n";
				}
				else if( class_id == 54507 ) {
					string old_content = string.Empty;
					Dictionary<string,string> itemDesc = ItemM.GetDescTable(class_id);
					int skill_level = -1;
					int skill_id = -1;
					if(itemData !=null){
						if(itemData.AsMapping["skill_level"]!=null)
						   skill_level = itemData.AsMapping["skill_level"].AsInt;
						if(itemData.AsMapping["skill_id"]!=null)
						   skill_id = itemData.AsMapping["skill_id"].AsInt;
					}
					// Missing skill data returns before detail.text is assigned, so the label
					// keeps its earlier text.
					if(skill_id==-1||skill_level==-1)
						return ;
					string skill_name = string.Empty;
					Dbase skillInfo = SkillM.GetSkillInfo( skill_id );
					skill_name = skillInfo.Query("name", string.Empty);
					string level_str = SkillM.skillLevelDesc[skill_level];;
					string nc = SkillM.GetSkillColor(skill_level);
					old_content = string.Format(L.RewardDialog_2,nc,itemDesc["name"],skill_name, level_str);
					content += string.Format("{0}\n", old_content);
				} else if(class_id == 54508) {
					int ex_skill_id = -1;
					if(itemData !=null){
						if(itemData.AsMapping["ex_skill_id"]!=null)
							ex_skill_id = itemData.AsMapping["ex_skill_id"].AsInt;
					}
					// The same early return happens when ex_skill_id is absent or is not found in
					// the ex skill table.
					if(ex_skill_id==-1)
						return ;
					IRow exSkillInfo = GameConfig_ios_ex_skills.instance.FindByKey("id", ex_skill_id);
					if(exSkillInfo==null)
						return;
					string desc = ColorLPC.GetNGUIColor(exSkillInfo.Query<int>("color"));
					string exSkillName = exSkillInfo.Query<string>("name");
					content += string.Format("{0}{1}{2}\n",desc,exSkillName,ItemM.GetDescTable(class_id)["name"]);
				}
				else
				{
					// An amount above 1 is appended after RewardDialog_6; an amount of 1 or a
					// missing amount shows just the name.
					if(itemData.AsMapping["amount"]!=null&&itemData.AsMapping["amount"].AsInt>1 )
						content += color_str + Logic.ItemM.GetItemName( class_id ) + L.RewardDialog_6 +itemData.AsMapping["amount"].AsInt.ToString()+ "\n";
					else
						content += color_str + Logic.ItemM.GetItemName( class_id ) + "\n";
				}
			}
			else if( bonusType == "pet" )
			{
				LPCValue colorspare = itemData.AsMapping["color"];
				string type = PetM.GetPetTypeByColor(colorspare.AsInt);
				int class_id = itemData.AsMapping["class_id"].AsInt;
				// The pet line is colored by its color value and formatted with the pet type
				// derived from that color and the monster base name.
				content += string.Format(ColorLPC.GetNGUIColor( colorspare.AsInt ) + L.RewardDialog_3, type, PropertyM.QueryMonsterBase(class_id).Query("name",string.Empty));
			}
			else if( bonusType == "god" )
			{
				int rank = itemData.AsMapping["rank"].AsInt;
				content += string.Format(L.RewardDialog_4, "[ffc75a]", MiracleM.GetGodName( rank ));
			} 
			else if( bonusType == "totem" )
			{
				string totemPos = itemData.AsMapping["pos"].AsString;
				// pos is mapped through EquipM.pos2type to the type name shown.
				string str = EquipM.pos2type[totemPos].ToString();
				content += "[ffc75a]" + str + L.RewardDialog_5 + "\n";
			} 
			else if(bonusType == "ac_ins_chip")
			{
				string name = ActivityM.GetFestChipName();
				// A positive amount gives an untagged name +amount, zero adds nothing, and a
				// missing or negative amount gives the [ffc75a]-tagged name.
				if( itemData.AsMapping.ContainsKey("amount")&&itemData.AsMapping["amount"].AsInt >= 0 ) 
				{
					int amount = itemData.AsMapping["amount"].AsInt;
					if( amount>0 )
						content += string.Format( "{0} +{1}", name, amount ) + "\n";
				}
				else
					content += "[ffc75a]" + name + "\n";
			}
			else if( bonusType == "darkgolden"||bonusType == "suit"||bonusType == "pet_equip"||bonusType == "normal")
			{
				// class_id is used when present; without it, darkgolden derives the class from id,
				// the other types use id and step, and the class stays 0 when step is missing.
				int classID = 0;
				if(itemData.AsMapping["class_id"]!=null)
					classID = itemData.AsMapping["class_id"].AsInt;
				else
				{
					int id = itemData.AsMapping["id"].AsInt;
					if(bonusType == "darkgolden")
						classID = ActivityM.GetDarkEquipClassID(id);
					else if(itemData.AsMapping["step"] != null)
						classID = ActivityM.GetSuitEquipClassID(id,itemData.AsMapping["step"].AsInt);
				}
				Dictionary<string,string> itemDesc = ItemM.GetDescTable(classID);
				
				// Only classes whose description table has a name add a line, colored by that
				// table's color.
				if(itemDesc.ContainsKey("name")){
					string color_str = ColorLPC.GetNGUIColor( itemDesc["color"] );
					content += color_str + itemDesc["name"] + "\n";
				}
			}
			else if( bonusType == "equip_chip_id" )
			{
				int cid = itemData.AsMapping["id"].AsInt;
				content += EquipChipM.GetColor(cid) + EquipChipM.GetName(cid);
			}
			else if( bonusType == "qualifying_win_point")
			{
				content += itemData.AsMapping["desc"].AsString;
			}
			else
			{
				// Any other type is named by RewardM.GetTargetName and skipped when that gives
				// nothing; a color field replaces the [ffc75a] default, and amounts follow the
				// same rule as in SetEvocationNewReward.
				string rewardName = RewardM.GetTargetName( bonusType );
				if( !string.IsNullOrEmpty(rewardName) )
				{
					string color_str = "[ffc75a]";
					if( itemData.AsMapping.ContainsKey("color") ) 
						color_str = ColorLPC.GetNGUIColor(itemData.AsMapping["color"].AsInt);
					if( itemData.AsMapping.ContainsKey("amount")&&itemData.AsMapping["amount"].AsInt >= 0 ) 
					{
						int amount = itemData.AsMapping["amount"].AsInt;
						if( amount == 0)
							content += color_str + rewardName + "\n";
						else
						{
							string flag = amount >= 0 ? "+" : "-";
							content += color_str + string.Format( "{0} {1}{2}", rewardName, flag, Mathf.Abs(amount) ) + "\n";
						}
					}
					else
						content += color_str + rewardName + "\n";
				}
			}
		}
		// The whole page text replaces detail in a single assignment.
		detail.text = content;
	}

	public bool ContainReward(string rewardName)
	{
		// Matches by substring on bonus_type, so rewardName pet also matches pet_equip; entries
		// without bonus_type are skipped.
		int length = bonusValue.AsArray.Count;
		LPCValue itemData = null;
		for (int i = 0; i < length; i++) {
			itemData = bonusValue.AsArray[i];
			if (itemData != null && itemData.AsMapping["bonus_type"] != null && itemData.AsMapping["bonus_type"].AsString.Contains(rewardName)) {
				return true;
			}
		}

		return false;
	}
}
