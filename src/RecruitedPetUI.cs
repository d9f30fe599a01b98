/*
 * Top-level recruit screen. Init publishes itself as the static instance, adds a background and a
 * shared ScrollInfoPanel, and creates return, recruit, refresh and fetch buttons on that panel.
 * The three action buttons and the two tab buttons report clicks through UIRoot.Broadcast, using
 * the method names in the constants. Any component under a UI root that defines a method of that
 * name, such as RecruitedPetSlots, receives the call. The three SP labels are filled in Start and
 * kept current through dbase trigger fields, which are registered in Init and removed in
 * OnDestroy.
 */
using System;
using Logic;
using Logic.LPC;

public class RecruitedPetUI : UnityEngine.MonoBehaviour
{
	
	/// <summary>
	/// Each value is a method name passed to UIRoot.Broadcast. Renaming a receiving method without
	/// changing its constant stops that method from being called.
	/// </summary>
	public const string OnRecruitedPetEvent = "OnRecruitedPetEventHandler";
	public const string OnRefreshPetEvent = "OnRefreshPetEventHandler";
	public const string OnFetchPetEvent = "OnFetchPetEventHandler";
	public const string OnNormalPetEvent = "OnNormalPetEventHandler";
	public const string OnEcsPetEvent = "OnEcsPetEventHandler";
	public const string OnPetSelectedEvent = "OnPetSelectedEventHandler";
	
	public UILabel whiteSP;										// 普通SP
	public UILabel blueSP;										// 公会SP
	public UILabel goldSP;										// 赠送SP
	
	public const string ice = "冰系背景";
	public const string fire = "火系背景";
	public const string thunder = "雷系背景";
	public const string dark = "冥系背景";
	public const string mask = "遮罩";
	
	
	/// <summary>
	/// These are static, so other components reach the panel and buttons without holding a
	/// reference. Each Init overwrites them with the newest instance.
	/// </summary>
	public static ScrollInfoPanel infoPanel;
	public static RecruitedPetUI instance;
	
	public UnityEngine.Texture returnIcon;
	public UnityEngine.Texture recruitedIcon;
	public UnityEngine.Texture refreshIcon;
	public UnityEngine.Texture fetchIcon;
	
	public UnityEngine.GameObject returnBtn;
	public UnityEngine.GameObject recruitedBtn;
	public UnityEngine.GameObject refreshBtn;
	public UnityEngine.GameObject fetchBtn;
	
	public UnityEngine.Texture moneyIcon;
	public UnityEngine.Texture gemIcon;
	
	public CButton NormalBtn;
	public CButton EcsBtn;

	void Awake()
	{
		Scheduler.Call(delegate() {
			Init();

		});
	}
	
	void Start()
	{
		Scheduler.Call(delegate() {
			// The bracketed hex prefix is an NGUI color tag; the change handlers below reuse the
			// same colors.
			whiteSP.text = string.Format("{0}{1}", "[b6ff83]", ME.user.Query<int>("sp"));
			blueSP.text = string.Format("{0}{1}", "[46bfb8]", ME.user.Query<int>("bsp"));
			goldSP.text = string.Format("{0}{1}", "[ffc75a]", ME.user.Query<int>("gsp"));
		});
	}
	void OnDestroy()
	{
		Scheduler.Call(delegate() {
			// The keys are built as in Init, from the instance id plus the field name, so this
			// removes the triggers that Init registered.
			ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString() + "sp");
			ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString() + "bsp");
			ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString() + "gsp");
		});
	}
	
	#region DBASE
	
	protected void OnSPChanged(object para, object [] list)
	{
		whiteSP.text = string.Format("{0}{1}", "[b6ff83]", ME.user.Query<int>("sp"));
	}
	
	protected void OnBSPChanged(object para, object [] list)
	{
		blueSP.text = string.Format("{0}{1}", "[46bfb8]", ME.user.Query<int>("bsp"));
	}
	
	protected void OnGSPChanged(object para, object [] list)
	{
		goldSP.text = string.Format("{0}{1}", "[ffc75a]", ME.user.Query<int>("gsp"));
	}
	
	#endregion
	
	
	public static void MakeGray(UnityEngine.GameObject go, bool isGray)
	{
		// Tints every sprite, label and texture under go: gray at alpha 0.7 when isGray, white at
		// alpha 1 otherwise. Sprites named 选中遮罩 stay white and opaque in both cases.
		UISprite[] sp = go.GetComponentsInChildren<UISprite>();
		UILabel[] lab = go.GetComponentsInChildren<UILabel>();
		UITexture[] tex  = go.GetComponentsInChildren<UITexture>();
		
		for(int i = 0; i < sp.Length; i++) {
			if(sp[i].spriteName.Equals("选中遮罩")) {
				sp[i].color =  UnityEngine.Color.white;
				sp[i].alpha = 1.0f;
				continue;
			}
			
			sp[i].color = isGray ? UnityEngine.Color.gray : UnityEngine.Color.white;
			sp[i].alpha = isGray ? 0.7f : 1.0f;
		}
		
		for(int i = 0; i < lab.Length; i++) {
			lab[i].color = isGray ? UnityEngine.Color.gray : UnityEngine.Color.white;
			lab[i].alpha = isGray ? 0.7f : 1.0f;
		}
		
		for(int i = 0; i < tex.Length; i++) {
			tex[i].color = isGray ? UnityEngine.Color.gray : UnityEngine.Color.white;
			tex[i].alpha = isGray ? 0.7f : 1.0f;
		}
	}

	public virtual void Init()
	{
		instance = this;
	
		UnityEngine.GameObject GB = ResourceLoader< UnityEngine.GameObject,DefaultParser>.RawObject("prefabs/Background");
		GameObjectLoader.InstantiateLayer(GB, transform.FindChild("Panel"));
		
		ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString() + "sp", new string[]{"sp"}, new Task(OnSPChanged));
		ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString() + "bsp", new string[]{"bsp"}, new Task(OnBSPChanged));
		ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString() + "gsp", new string[]{"gsp"}, new Task(OnGSPChanged));
		
		UnityEngine.GameObject prefab = ResourceLoader< UnityEngine.GameObject,DefaultParser>.RawObject("prefabs/InfoPanel");
		UnityEngine.GameObject infoPanelObj = GameObjectLoader.InstantiateLayer(prefab, transform);
		
		infoPanel = infoPanelObj.GetComponent<ScrollInfoPanel>();
		infoPanel.AddAttribInfo("money", moneyIcon);
		infoPanel.AddAttribInfo("gem", gemIcon);

		// AddButton returns the button object, which is stored so that
		// RecruitedPetSlots.ResetBtnState can show, hide and move the buttons.
		returnBtn 			= infoPanel.AddButton(returnIcon, delegate(int index) {
			FullScreenUICtr.Close();
		});
		recruitedBtn		= infoPanel.AddButton(recruitedIcon, delegate(int index) {
			UIRoot.Broadcast(OnRecruitedPetEvent, this);
		});
		refreshBtn			= infoPanel.AddButton(refreshIcon, delegate(int index) {
			UIRoot.Broadcast(OnRefreshPetEvent, this);
		});
		fetchBtn			= infoPanel.AddButton(fetchIcon, delegate(int index) {
			UIRoot.Broadcast(OnFetchPetEvent, this);
		});
		// The mask child marks the active tab. The normal tab starts active, and each click moves
		// the mask before broadcasting.
		U3DUtil.FindChild(NormalBtn.gameObject, mask).SetActive(true);
		U3DUtil.FindChild(EcsBtn.gameObject, mask).SetActive(false);
		NormalBtn.ClickHandler += delegate (UnityEngine.GameObject sender) {
			U3DUtil.FindChild(NormalBtn.gameObject, mask).SetActive(true);
			U3DUtil.FindChild(EcsBtn.gameObject, mask).SetActive(false);
			UIRoot.Broadcast(OnNormalPetEvent, this);
		};
		EcsBtn.ClickHandler += delegate (UnityEngine.GameObject sender) {
			U3DUtil.FindChild(NormalBtn.gameObject, mask).SetActive(false);
			U3DUtil.FindChild(EcsBtn.gameObject, mask).SetActive(true);
			UIRoot.Broadcast(OnEcsPetEvent, this);
		};
	}
}
