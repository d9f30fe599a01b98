/*
 * Drives a sign-in reward screen with two modes, a new-server track and a monthly track, each
 * shown as pages of ten reward slots covering indices 1 to 30. Start registers dbase triggers on
 * the "can_sign_in", "sign_in" and "m_sign_in" fields, wires the button handlers and the
 * OnlineRewardManager events, then calls ShowFrame, which picks the first mode from those
 * attributes. Each Show*Frame method sets state and signTime first, because every Set* helper it
 * calls afterwards reads them. Clicking the slot just after signTime, while signing is allowed,
 * sends the sign-in command. OnDestroy removes the triggers and event handlers that Start added.
 */
using UnityEngine;
using MelmeTor.Debug;
using MelmeTor.File;
using MelmeTor.Tcp;
using MelmeTor.BitConverter;
using MelmeTor.ZLib;
using MelmeTor.Http;
using MelmeTor.Tools;
using MelmeTor.Encode;
using System;
using Logic;
using static Logic.Operation;
using Logic.LPC;
using Ionic.Zlib;
using System.Collections.Generic;


public class RegisterRewardUI : MonoBehaviour
{
	/// <summary>
	/// Values stored in state, and passed as the first argument of the "CALC_REGISTER_REWARD_INFO"
	/// formula.
	/// </summary>
	public static int STATE_NEWSERVER = 0;
	public static int STATE_MONTH = 1;
	
	/// <summary>
	/// Start and SetRewardItem index entries 0 to 9, so this list must hold at least ten items.
	/// </summary>
	public List<RegisterRewardItem> itemList;
	public List<UISprite> inlineList;
	public List<UISprite> outline1List;
	public List<UISprite> outline2List;
	public UISprite background;
	public Texture moneyIcon;
	public Texture gemIcon;
	public Texture returnIcon;
	public GameObject nextReward;
	public UITexture nextRewardIcon;
	public UILabel nextRewardLabel1;
	public UILabel nextRewardLabel2;
	public GameObject onlineReward;
	public CButton onlineRewardBtn;
	public UILabel onlineRewardTitle;
	public UILabel onlineRewardLabel;
	/// <summary>
	/// Index of the first slot on the current page; the code only ever sets it to 1, 11 or 21.
	/// </summary>
	int beginIndex = 1;
	public CButton prevPageBtn;
	public CButton nextPageBtn;
	public GameObject newServer;
	public CButton newServerBtn;
	public UILabel newServerTitle;
	public GameObject month;
	public CButton monthBtn;
	public UILabel monthTitle;
	public UISprite leftBottom;
	public UISprite rightBottom;
	ScrollInfoPanel infoPanel;
	Vector3 originalScale;
	
	/// <summary>
	/// Either STATE_NEWSERVER or STATE_MONTH; it selects the attribute, the can_sign_in bit, the
	/// sprite set and the sign-in command.
	/// </summary>
	int state;
	/// <summary>
	/// Sign-ins already done in the current mode, read from "sign_in" or "m_sign_in"; slots with
	/// index &lt;= signTime are drawn as checked.
	/// </summary>
	int signTime;
	/// <summary>
	/// True when the can_sign_in bit for the current mode is clear; it gates the highlighted slot
	/// and claiming in OnItemClick.
	/// </summary>
	bool canSignIn;
	void Awake()
	{
		// Builds the info panel under the "Panel" child, with money and gem attributes and a
		// return button bound to OnReturnClick, then adds a background prefab to the same parent.
		Scheduler.Call( ()=>{
			GameObject prefab = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
			GameObject infoPanelObj = GameObjectLoader.InstantiateLayer(prefab, transform.FindChild("Panel"));
			infoPanel = infoPanelObj.GetComponent<ScrollInfoPanel>();
			infoPanel.AddAttribInfo("money", moneyIcon);
			infoPanel.AddAttribInfo("gem", gemIcon);
			infoPanel.AddButton(returnIcon, OnReturnClick);
			
			GameObject bgPrefab = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/Background");
			GameObjectLoader.InstantiateLayer(bgPrefab, transform.FindChild("Panel"));
		});

		
	}
	
	// Use this for initialization
	void Start () {
		// Trigger keys are prefixed with this GameObject's instance ID, so each instance registers
		// its own keys; OnDestroy removes them using the same strings.
		Logic.ME.user.dbase.RegisterTriggerField(this.gameObject.GetInstanceID().ToString()+"can_sign_in", new string[]{"can_sign_in"}
		, new Task(
		(para, list) => {
			CanSignInChange();
		}));
		Logic.ME.user.dbase.RegisterTriggerField(this.gameObject.GetInstanceID().ToString()+"sign_in", new string[]{"sign_in"}
		, new Task(
		(para, list) => {
			SignInChange();
		}));
		Logic.ME.user.dbase.RegisterTriggerField(this.gameObject.GetInstanceID().ToString()+"m_sign_in", new string[]{"m_sign_in"}
		, new Task(
		(para, list) => {
			MonthSignInChange();
		}));
		
		prevPageBtn.ClickHandler += OnPrevPageClick;
		nextPageBtn.ClickHandler += OnNextPageClick;
		newServerBtn.ClickHandler += OnNewServerClick;
		monthBtn.ClickHandler += OnMounthClick;
		onlineRewardBtn.ClickHandler += OnOnlineRewardClick;
		OnlineRewardManager.stateChange += OnlineRewardStateChange;
		OnlineRewardManager.timeChange += OnlineRewardTimeChange;
		// Hooks the first ten items, one for each slot on a page.
		for(int i=0; i<10; i++)
		{
			itemList[i].GetComponent<CButton>().ClickHandler += OnItemClick;
		}
		
		
		ShowFrame();
	}
	
	void OnDestroy()
	{
		Logic.ME.user.dbase.RemoveTriggerField(this.gameObject.GetInstanceID().ToString()+"can_sign_in");
		Logic.ME.user.dbase.RemoveTriggerField(this.gameObject.GetInstanceID().ToString()+"sign_in");
		Logic.ME.user.dbase.RemoveTriggerField(this.gameObject.GetInstanceID().ToString()+"m_sign_in");
		OnlineRewardManager.stateChange -= OnlineRewardStateChange;
		OnlineRewardManager.timeChange -= OnlineRewardTimeChange;
		
		EffectHintTool.Get(newServer).DetachEffect();
		EffectHintTool.Get(month).DetachEffect();
	}
	
	void ShowFrame()
	{
		newServerTitle.text = L.Register_12;
		monthTitle.text = L.Register_13;
		onlineRewardTitle.text = L.Register_14;	
		
		// The new-server frame opens only when bit 0 of can_sign_in is clear and fewer than 30
		// sign-ins are done; for example, can_sign_in 2 with sign_in 12 opens it, while
		// can_sign_in 1 opens the monthly frame.
		if(((Logic.ME.user.QueryAttrib("can_sign_in") & 0x01) == 0) && Logic.ME.user.QueryAttrib("sign_in") < 30)
		{
			ShowNewServerFrame();
		}
		else
		{
			// Once the new-server track reaches 30, its button is hidden and the bottom pieces and
			// month button are re-centred at x -35, 35 and 0; rightBottom takes leftBottom's y and
			// z.
			if(Logic.ME.user.QueryAttrib("sign_in") >= 30)
			{
				newServer.SetActive(false);
				Vector3 pos = leftBottom.transform.localPosition;
				leftBottom.transform.localPosition = new Vector3(-35, pos.y, pos.z);
				rightBottom.transform.localPosition = new Vector3(35, pos.y, pos.z);
				month.transform.localPosition = new Vector3(0, -20, 0);
			}
			ShowMonthFrame();
		}
		
		
		
		// Sets the online-reward button and label once here, because the manager events only
		// report later changes.
		OnlineRewardStateChange();
		OnlineRewardTimeChange();
	}
	
	void ShowNewServerFrame()
	{
		state = STATE_NEWSERVER;
		signTime = Logic.ME.user.QueryAttrib("sign_in");
		
		nextReward.SetActive(true);
		// The next-reward preview belongs only to the new-server mode; ShowMonthFrame hides it.
		SetNextReward();
		// SetBeginIndex runs before SetPageBtn and SetRewardItem, which read beginIndex, and
		// SetCanSignIn runs before SetRewardItem, which reads canSignIn.
		SetBeginIndex();
		SetCanSignIn();
		SetPageBtn();
		SetBackground();
		SetRewardItem();
	}
	
	void ShowMonthFrame()
	{
		state = STATE_MONTH;
		signTime = Logic.ME.user.QueryAttrib("m_sign_in");
		
		nextReward.SetActive(false);
		SetBeginIndex();
		SetCanSignIn();
		SetPageBtn();
		SetBackground();
		SetRewardItem();
	}
	
	
	/// <summary>
	/// Fills the ten slots of the current page with index = beginIndex + i. Example: beginIndex 11,
	/// signTime 13, canSignIn true gives slots 11–13 checked, slot 14 pulsing and slots 15–20 grey.
	/// Each slot's reward data is the first element of the formula result for (state, index).
	/// </summary>
	void SetRewardItem()
	{
		for(int i=0; i<10; i++)
		{
			RegisterRewardItem item = itemList[i];		
			int index = beginIndex + i;
			// Slots are reused across pages and modes, so earlier check, grey or scaling state is
			// cleared before the new one is applied.
			item.Reset();
			item.SetItem(ScriptM.Formula<LPCValue>("CALC_REGISTER_REWARD_INFO", state, index).AsArray[0], index);
			if(index <= signTime)
			{
				item.ShowCheck();
			}
			else if(index == (signTime + 1) && canSignIn == true)
			{
				item.StartBackgroundScale();
			}
			else
			{
				item.ShowGray();
			}
		}
	}
	
	/// <summary>
	/// The new-server mode uses the sprite names ending in "2"; the monthly mode uses the other
	/// set.
	/// </summary>
	void SetBackground()
	{
		if(state == STATE_NEWSERVER)
		{
			foreach(UISprite sprite in inlineList)
			{
				sprite.spriteName = "内框2";
			}
			foreach(UISprite sprite in outline1List)
			{
				sprite.spriteName = "外框线2";
			}
			foreach(UISprite sprite in outline2List)
			{
				sprite.spriteName = "外框线竖2";
			}
			background.spriteName = "透明界面底2";
		}
		else
		{
			foreach(UISprite sprite in inlineList)
			{
				sprite.spriteName = "内框1";
			}
			foreach(UISprite sprite in outline1List)
			{
				sprite.spriteName = "外框线1";
			}
			foreach(UISprite sprite in outline2List)
			{
				sprite.spriteName = "外框线竖1";
			}
			background.spriteName = "透明界面底";
		}
	}
	
	/// <summary>
	/// Opens the page that holds slot signTime + 1, capped at the third page: signTime 9 gives 1
	/// (next slot 10), signTime 10 gives 11, and signTime 30 gives 21.
	/// </summary>
	void SetBeginIndex()
	{
		if(signTime < 10)
		{
			beginIndex = 1;
		}
		else if(signTime < 20)
		{
			beginIndex = 11;
		}
		else
		{
			beginIndex = 21;
		}
	}
	
	/// <summary>
	/// Effects are detached first, so calling this again does not stack them. Bit 0 of can_sign_in
	/// is the new-server flag and bit 1 the monthly flag. The hint effect goes on each button whose
	/// bit is clear, whichever mode is shown, while canSignIn tracks only the current mode's bit.
	/// </summary>
	void SetCanSignIn()
	{
		EffectHintTool.Get(newServer).DetachEffect();
		EffectHintTool.Get(month).DetachEffect();
		
		canSignIn = (state == STATE_NEWSERVER) ? ((Logic.ME.user.QueryAttrib("can_sign_in") & 0x01) == 0): ((Logic.ME.user.QueryAttrib("can_sign_in") & 0x02) == 0);
		
		if((Logic.ME.user.QueryAttrib("can_sign_in") & 0x02) == 0)
		{
			EffectHintTool.Get(month).AttachEffect("EffectPrefabs/ep_ef_ui_008_1", month.transform, new Vector3(0, 0, -10), new Vector3(1f, 1f, 1f));
		}
		if((Logic.ME.user.QueryAttrib("can_sign_in") & 0x01) == 0)
		{
			EffectHintTool.Get(newServer).AttachEffect("EffectPrefabs/ep_ef_ui_008_1", newServer.transform, new Vector3(0, 0, -10), new Vector3(1f, 1f, 1f));
		}
	}
	
	/// <summary>
	/// Only the arrow sprites change here; the actual page limits are enforced in OnPrevPageClick
	/// and OnNextPageClick.
	/// </summary>
	void SetPageBtn()
	{
		if(beginIndex == 1)
		{
			prevPageBtn.gameObject.GetComponent<UISprite>().spriteName = "箭头（置灰）";
			nextPageBtn.gameObject.GetComponent<UISprite>().spriteName = "箭头";
		}
		else if(beginIndex == 21)
		{
			prevPageBtn.gameObject.GetComponent<UISprite>().spriteName = "箭头";
			nextPageBtn.gameObject.GetComponent<UISprite>().spriteName = "箭头（置灰）";
		}
		else
		{
			prevPageBtn.gameObject.GetComponent<UISprite>().spriteName = "箭头";
			nextPageBtn.gameObject.GetComponent<UISprite>().spriteName = "箭头";
		}
	}
	
	/// <summary>
	/// Picks the preview by signTime thresholds 7, 12 and 22; for example, signTime 10 takes the
	/// second branch. The captured position, rotation and scale are applied in the download
	/// callback together with the texture.
	/// </summary>
	void SetNextReward()
	{
		string iconPath = string.Empty;
		Vector3 pos = new Vector3();
		Quaternion rotation = new Quaternion(0f, 0f, 0f, 0f);
		Vector3 scale = new Vector3();
          if (this.signTime < 7) {
              iconPath = "Textures/monsterHalfIcon/monsterhalficon_31026";
              this.nextRewardLabel1.text = L.Register_2;
              this.nextRewardLabel2.text = L.Register_3;
              pos = new Vector3(115f, -10f, 5f);
              scale = new Vector3(135, 140, 0f);
          }
          else if (this.signTime < 12) {
              iconPath = "Textures/miracle/baal";
              this.nextRewardLabel1.text = L.Register_4;
              this.nextRewardLabel2.text = L.Register_5;
              pos = new Vector3(115f, 0f, 0f);
              scale = new Vector3(200f, 100f, 0f);
          }
          else if (this.signTime < 22) {
              iconPath = "Textures/miracle/mastema";
              this.nextRewardLabel1.text = L.Register_6;
              this.nextRewardLabel2.text = L.Register_7;
              pos = new Vector3(110f, -10f, 5f);
              scale = new Vector3(260f, 130f, 0f);
          }
          else {
              iconPath = "Textures/monsterHalfIcon/monsterhalficon_30021";
              this.nextRewardLabel1.text = L.Register_8;
              this.nextRewardLabel2.text = L.Register_9;
              pos = new Vector3(45f, -17f, 0f);
              rotation = new Quaternion(0f, 180f, 0f, 0f);
              scale = new Vector3(140f, 150f, 1f);
          }
          ResourceCtr.DownLoad(iconPath, delegate(UnityEngine.Object ob) {
              this.nextRewardIcon.mainTexture = ob as Texture;
              this.nextRewardIcon.transform.localPosition = pos;
              this.nextRewardIcon.transform.localRotation = rotation;
              this.nextRewardIcon.transform.localScale = scale;
          }, ResourceCtr.PRIORITY.NORMAL, 0);
	}
	
	/// <summary>
	/// Refreshes the main-menu activity hint before destroying this object; OnDestroy then
	/// unregisters everything.
	/// </summary>
	void OnReturnClick(int index)
	{
		if(MainMenu.instance != null)
		{
			MainMenu.instance.registerBtn.GetComponent<MainMenuItem>().UpdateActivityHint();
		}
		Destroy(this.gameObject);
	}
	
	/// <summary>
	/// Any click shows the slot's description. Only the slot at signTime + 1, while canSignIn is
	/// true, attempts a claim. An "item" reward needs GetFreePos(1), and a "pet" reward
	/// GetFreePos(2), to return a non-empty position; otherwise a message and the error sound play
	/// and no command is sent.
	/// </summary>
	void OnItemClick(GameObject sender)
	{
		RegisterRewardItem item = sender.GetComponent<RegisterRewardItem>();
		infoPanel.UpdateText(item.Desc);
		if(item.Index == signTime + 1 && canSignIn)
		{
			if(item.Type == "item" && Logic.ME.user.baggage.GetFreePos(1) == string.Empty)
			{
				MessageM.ShowMessage(L.Register_10);
				SoundPlay.Play("ef_btn_011", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
				return;
			}
			else if(item.Type == "pet" && Logic.ME.user.baggage.GetFreePos(2) == string.Empty)
			{
				MessageM.ShowMessage(L.Register_11);
				SoundPlay.Play("ef_btn_011", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
				return;
			}
			// The check animation starts locally before the command is sent; the dbase triggers
			// later refresh signTime and canSignIn.
			item.StartCheckMove();
			if(state == STATE_NEWSERVER)
			{
				Logic.Operation.CmdDoSignInBonus.Go( "newbie" );
			}
			else
			{
				Logic.Operation.CmdDoSignInBonus.Go( "per_month" );
			}
		}else{
			SoundPlay.Play("ef_btn_011", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
		}
	}
	
	/// <summary>
	/// Moves one page of ten, guarded at the first page; signTime and the slot states are
	/// recomputed by SetRewardItem.
	/// </summary>
	void OnPrevPageClick(GameObject sender)
	{
		if(beginIndex == 1)
		{
			return;
		}
		beginIndex -= 10;
		SetRewardItem();
		SetPageBtn();
		SoundPlay.Play("ef_btn_002", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
	}
	
	/// <summary>
	/// Moves one page of ten, guarded at the last page starting at 21.
	/// </summary>
	void OnNextPageClick(GameObject sender)
	{
		if(beginIndex == 21)
		{
			return;
		}
		beginIndex += 10;
		SetRewardItem();
		SetPageBtn();
		SoundPlay.Play("ef_btn_002", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
	}
	
	void OnOnlineRewardClick(GameObject sender)
	{
		OnlineRewardDialog.ShowFrame(null);
	}
	
	/// <summary>
	/// Re-runs the full show path, which also resets beginIndex to the page holding the next slot.
	/// </summary>
	void OnNewServerClick(GameObject sender)
	{
		ShowNewServerFrame();
	}
	void OnMounthClick(GameObject sender)
	{
		ShowMonthFrame();

	}
	
	/// <summary>
	/// Re-evaluates only canSignIn and the hint effects; the slots are not redrawn here.
	/// </summary>
	void CanSignInChange()
	{
		SetCanSignIn();
	}
	
	/// <summary>
	/// Updates arriving while the monthly mode is shown are ignored; otherwise signTime and the
	/// preview are refreshed.
	/// </summary>
	void SignInChange()
	{
		if(state != STATE_NEWSERVER)
		{
			return;
		}
		signTime = Logic.ME.user.QueryAttrib("sign_in");	
		SetNextReward();
		SoundPlay.Play("ef_btn_029", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
	}
	/// <summary>
	/// Updates arriving while the new-server mode is shown are ignored.
	/// </summary>
	void MonthSignInChange()
	{
		if(state != STATE_MONTH)
		{
			return;
		}
		signTime = Logic.ME.user.QueryAttrib("m_sign_in");	
		SoundPlay.Play("ef_btn_029", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
	}
	
	void OnlineRewardStateChange()
	{
		onlineReward.SetActive(OnlineRewardManager.isShow);
	}
	
	/// <summary>
	/// Splits remainTime seconds into hh:mm:ss; for example, 3725 becomes "01", "02", "05". When
	/// time is up and the label already shows the ready text, it returns early so the pulse tween
	/// is not restarted on every tick. A non-zero originalScale means a pulse is running; a new
	/// countdown restores that scale, clears the marker and stops the tween.
	/// </summary>
	void OnlineRewardTimeChange()
	{
		int remainTime = OnlineRewardManager.remainTime;
		if(remainTime <= 0 && onlineRewardLabel.text == L.Register_1)
		{
			return;
		}
		
		if(remainTime > 0)
		{
			onlineRewardLabel.text = string.Format(L.Register_15, ((int)(remainTime/3600)).ToString("D2"),((int)((remainTime%3600)/60)).ToString("D2"),(remainTime%60).ToString("D2"));
			if(originalScale != Vector3.zero)
			{
				onlineRewardBtn.transform.localScale = originalScale;
				originalScale = Vector3.zero;
				iTween.Stop(onlineRewardBtn.gameObject);
			}
		}
		else
		{
			onlineRewardLabel.text = L.Register_1;
			// Saves the resting scale before the pulse starts, so the countdown branch can restore
			// it.
			originalScale = onlineRewardBtn.transform.localScale;
			iTween.ScaleTo(onlineRewardBtn.gameObject, iTween.Hash("scale", new Vector3(85f, 61f, 1f), "time", 0.5f, "loopType", "pingPong", "easeType", iTween.EaseType.easeInExpo));
		}
	}

}
