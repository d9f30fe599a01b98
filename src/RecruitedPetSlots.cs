/*
 * Shows a paged list of recruitable pets in a fixed set of pageSize slot objects, which init
 * creates once and SetPageContent refills for each page. Page content comes from
 * PetRecruitM.FilterMonster for the current pageType. The arrows switch between 箭头 and the grayed
 * sprite to mark the first and last page. Selection is kept in the static curSlot and preSlot,
 * which drive the info panel text, the skill slots and the recruit, refresh and fetch buttons
 * owned by RecruitedPetUI.instance. Server messages and baggage changes update the shown slots
 * through hooks registered in init and removed in OnDestroy.
 */
using System;
using System.Collections.Generic;
using Logic;
using Logic.LPC;

public class RecruitedPetSlots : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Filter type passed to PetRecruitM.FilterMonster; 193 is the type TurnToNormalPage selects
	/// and 194 the one TurnToEssencePage selects.
	/// </summary>
	public int pageType = 193;
	public int curPage = 1;
	public int pageSize = 5;
	public const string GrayArrowName = "箭头（置灰）";
	public const string ArrowName = "箭头";
	public CButton rightArrow;
	public CButton leftArrow;
	public UnityEngine.GameObject childPref;

	public List<RecruitedPetSlot> myChildren = new List<RecruitedPetSlot>();
	public int totalPage = 0;

	public int maxSize = 5;

	public RecruitedPetSkillSlots skillSlots;
	public RecruitedPetModel model;
	
	/// <summary>当前选中的宠物槽</summary>
	public static RecruitedPetSlot curSlot;
	
	/// <summary>以前选中的宠物槽</summary>
	public static RecruitedPetSlot preSlot;
	
	void Awake()
	{
		Scheduler.Call(delegate() {
			init();
		});
	}
	
	void Start()
	{
		Scheduler.Call(delegate() {
			rightArrow.ClickHandler += TurnNextPage;
			leftArrow.ClickHandler += TurnLastPage;
			SetPageContent(curPage, pageType);
		});
	}
	
	void OnDestroy()
	{
		Scheduler.Call(delegate() {
			rightArrow.ClickHandler -= TurnNextPage;
			leftArrow.ClickHandler -= TurnLastPage;
			// These hook keys must match the ones used in init, including the instance-id prefix
			// on the recruit-info hook.
			Logic.MsgM.RemoveDoneHook("MSG_RECRUIT_PET_INFO", gameObject.GetInstanceID().ToString () + "RecruitedPetSlots");
			Logic.MsgM.RemoveDoneHook("MSG_NORMAL_BONUS_RESULT", "RecruitedPetSlots");
			Logic.ME.user.baggage.eventCarryChange -= OnBaggageEventHandler;
		});
	}
	
	/// <summary>
	/// 点击进入下一页的响应
	/// </summary>
	/// <param name="sender">Sender.</param>
	public void TurnNextPage(UnityEngine.GameObject sender)
	{
		// With a single page nothing happens, not even the click sound.
		if(totalPage == 1) {
			return;
		}
		if(curPage < totalPage) {
			UISprite preArrow = leftArrow.GetComponent<UISprite>();
			UISprite nextArrow = rightArrow.GetComponent<UISprite>();
			if(nextArrow.spriteName.Equals(GrayArrowName)) {
				nextArrow.spriteName = ArrowName;
			}
			
			// curPage is incremented before SetPageContent reads it. After that the left arrow is
			// un-grayed, and the right arrow is grayed once the last page is reached.
			SetPageContent(++curPage, pageType);
			if(preArrow.spriteName.Equals(GrayArrowName) && curPage > 1) {
				preArrow.spriteName = ArrowName;
			}
			if(curPage == totalPage && !nextArrow.spriteName.Equals(GrayArrowName)) {
				nextArrow.spriteName = GrayArrowName;
			}

			SoundPlay.Play("ef_btn_002", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
		}
		
	}

	/// <summary>
	/// 点击返回上一页的响应
	/// </summary>
	/// <param name="sender">Sender.</param>
	public void TurnLastPage(UnityEngine.GameObject sender)
	{
		if(totalPage == 1) {
			return;
		}
		if(curPage > 1) {
			UISprite preArrow = leftArrow.GetComponent<UISprite>();
			UISprite nextArrow = rightArrow.GetComponent<UISprite>();
			if(preArrow.spriteName.Equals(GrayArrowName)) {
				preArrow.spriteName = ArrowName;
			}
			
			// Mirrors TurnNextPage. On reaching page 1 the left arrow is grayed and the right
			// arrow is forced back to normal.
			SetPageContent(--curPage, pageType);
			if(nextArrow.spriteName.Equals(GrayArrowName) && curPage < totalPage) {
				nextArrow.spriteName = ArrowName;
			}
			if(curPage == 1) {
				if(!preArrow.spriteName.Equals(GrayArrowName)) {
					preArrow.spriteName = GrayArrowName;
				}
				if(nextArrow.spriteName.Equals(GrayArrowName)) {
					nextArrow.spriteName = ArrowName;
				}
			}
			SoundPlay.Play("ef_btn_002", false, false, SoundPlay.SoundPlayMode.INTERRUPT);
		}
		
	}
	
	/// <summary>
	/// 切换到“普通宠库”
	/// </summary>
	public void TurnToNormalPage(UnityEngine.GameObject sender)
	{
		pageType = 193;

		// ResetPageNum returns to page 1 and recounts pages for the new type before the slots are
		// cleared and refilled.
		ResetPageNum(pageType);

		resetChildren();
		SetPageContent(curPage, pageType);
	}
	
	/// <summary>
	/// 切换到“洗练宠库”
	/// </summary>
	public void TurnToEssencePage(UnityEngine.GameObject sender)
	{
		pageType = 194;

		ResetPageNum(pageType);

		resetChildren();
		SetPageContent(curPage, pageType);
	}
	
	public void init()
	{
		MsgM.RegisterDoneHook("MSG_RECRUIT_PET_INFO", gameObject.GetInstanceID().ToString() + "RecruitedPetSlots", OnMsgEventHandler);	
		MsgM.RegisterDoneHook("MSG_NORMAL_BONUS_RESULT", "RecruitedPetSlots", OnBonusComming);
		Logic.ME.user.baggage.eventCarryChange += OnBaggageEventHandler;
		ResetPageNum(193);
		UISprite preArrow = leftArrow.GetComponent<UISprite>();
		UISprite nextArrow = rightArrow.GetComponent<UISprite>();
		preArrow .spriteName = GrayArrowName;
		if (totalPage == 1) {
			nextArrow.spriteName = GrayArrowName;
		}

		// Any slot components already listed are destroyed before pageSize new ones are cloned
		// from childPref. Each new slot is named by its index, 0 to pageSize-1.
		foreach( RecruitedPetSlot c in myChildren) {
			UnityEngine.Object.DestroyImmediate(c);
		}
		
		myChildren.Clear();
		
		for(int i = 0; i < pageSize; i++) {
			UnityEngine.GameObject childObj = GameObjectLoader.InstantiateLayer(childPref, this.transform);
			childObj.SetActive(true);
			RecruitedPetSlot recruitedPetSlot = childObj.GetComponent<RecruitedPetSlot>();

			myChildren.Add(recruitedPetSlot);
			recruitedPetSlot.name = i.ToString();
		}
		GetComponent<UIGrid>().repositionNow = true;

	}
	
	/// <summary>
	/// The parameter curPage shadows the field. Page n shows rows from (n-1)*pageSize onward: page
	/// 2 with pageSize 5 fills the slots from rows 5 to 9, and slots past the end of the list are
	/// hidden. When the first slot holds a pet, it is clicked so that it becomes selected.
	/// </summary>
	public void SetPageContent(int curPage, int type)
	{
		resetChildren();
		int startIndex = curPage * pageSize - pageSize;
		List<IRow> row = PetRecruitM.FilterMonster(type);
		
		if(myChildren != null && myChildren.Count > 0) {
			for(int i = 0; i < pageSize; i++) {
				if(startIndex + i < row.Count ) {
					int petId = row[startIndex + i].Query<int>("id");
					RecruitedPet pet = new RecruitedPet(petId);
					myChildren[i].gameObject.SetActive(true);
					myChildren[i].FillTheSlot(pet);
					myChildren[i].Pet.FetchThePetInfo();
				
				}
				else {
					myChildren[i].gameObject.SetActive(false);			
				}
				
			}
		}
		
		if(myChildren[0].Pet != null)
			myChildren[0].OnClickHandler();
	}
	
	/// <summary>
	/// 初始化每个槽数据
	/// </summary>
	private void resetChildren()
	{
		// Restores the size of the current and previous slots before forgetting them, then clears
		// every slot's content.
		if(curSlot != null)
			curSlot.ResetSlotSize();
		if(preSlot != null)
			preSlot.ResetSlotSize();
		preSlot = null;
		curSlot = null;
		foreach(RecruitedPetSlot slot in myChildren) {
			slot.ResetSlot();
		}
	}
	
	/// <summary>
	/// 槽被选中了
	/// </summary>
	/// <param name="sender">Sender.</param>
	private void OnPetSelectedEventHandler(RecruitedPetSlot sender)
	{
		// Only the previous slot's size is restored. curSlot and preSlot then both point at the
		// sender, so the next selection restores this one.
		if(preSlot != null)
			preSlot.ResetSlotSize();
		
		sender.mask.gameObject.SetActive(true);
		curSlot = sender;
		preSlot = curSlot;
		ResetBtnState();
	}
	
	private void OnMsgEventHandler (string cmd, Logic.LPC.LPCValue para)
	{
		// Messages are ignored while nothing is selected. Every shown slot whose pet id equals the
		// message id is updated and grayed. The info text, skill slots and buttons are refreshed
		// only when that pet is the selected one; the panel shows its description if it is valid
		// and its recruit condition otherwise.
		if (curSlot == null)
			return;

		int id = para.AsMapping["id"].AsInt;
		foreach (RecruitedPetSlot slot in myChildren) {
			if (slot.Pet != null && slot.Pet.ID == id) {
				slot.Pet.UpdateThePet(para);
				slot.GraySlot();
			}
		}
		if (curSlot.Pet != null && curSlot.Pet.ID == id) {
			if(!curSlot.Pet.isInvalid) {
				  RecruitedPetUI.infoPanel.UpdateText(curSlot.Pet.GetPetRecruitDes());
			}
			else {
				RecruitedPetUI.infoPanel.UpdateText(curSlot.Pet.GetPetRecruitCond());
			}
			skillSlots.Redraw(curSlot);

			ResetBtnState();
		}
	}
	
	private void ResetBtnState()
	{
		// There are three states. No pet or an invalid pet hides all three buttons. An already
		// recruited pet shows only refresh, at x = -8. Any other pet shows recruit and refresh,
		// with refresh at x = -94. Each button is checked with Unity's object truth test before
		// use.
		if(curSlot.Pet == null || curSlot.Pet.isInvalid) {
			if(RecruitedPetUI.instance.recruitedBtn) 
				RecruitedPetUI.instance.recruitedBtn.gameObject.SetActive(false);
			if(RecruitedPetUI.instance.refreshBtn)
				RecruitedPetUI.instance.refreshBtn.gameObject.SetActive(false);
			if(RecruitedPetUI.instance.fetchBtn) {
				RecruitedPetUI.instance.fetchBtn.gameObject.SetActive(false);
			}
		}
		else if(curSlot.Pet.IsRecruitedPet()) {
			if(RecruitedPetUI.instance.fetchBtn) {
				RecruitedPetUI.instance.fetchBtn.SetActive(false);
			}
			if(RecruitedPetUI.instance.refreshBtn){
				RecruitedPetUI.instance.refreshBtn.SetActive(true);
			}
			if(RecruitedPetUI.instance.recruitedBtn){
				RecruitedPetUI.instance.recruitedBtn.SetActive(false);
			}
			if(RecruitedPetUI.instance.refreshBtn != null) {
				UnityEngine.Vector3 tmp = RecruitedPetUI.instance.refreshBtn.transform.localPosition;
				RecruitedPetUI.instance.refreshBtn.transform.localPosition = new UnityEngine.Vector3(-8, tmp.y, tmp.z);	
			}
		}
		else {
			if(RecruitedPetUI.instance.recruitedBtn){
				RecruitedPetUI.instance.recruitedBtn.SetActive(true);
			}
			if(RecruitedPetUI.instance.refreshBtn){
				RecruitedPetUI.instance.refreshBtn.SetActive(true);
			}
			if(RecruitedPetUI.instance.fetchBtn){
				RecruitedPetUI.instance.fetchBtn.SetActive(false);
			}
			if(RecruitedPetUI.instance.refreshBtn != null) {
				UnityEngine.Vector3 tmp = RecruitedPetUI.instance.refreshBtn.transform.localPosition;
				RecruitedPetUI.instance.refreshBtn.transform.localPosition = new UnityEngine.Vector3(-94, tmp.y, tmp.z);	
			}
		}
	}
	
	/// <summary>
	/// 初始化当前页数与总页数
	/// </summary>
	private void ResetPageNum(int type)
	{
		curPage = 1;
		 
		// Ceiling division: 12 pets with pageSize 5 give remain 2 and 12 / 5 + 1 = 3 pages. 10
		// pets give 2 pages, and fewer than 5, including none, give 1 page.
		int totalNum = PetRecruitM.FilterMonster(type).Count;
		
		if(totalNum < pageSize) {
			totalPage = 1;	
		}
		else {
			int remain = totalNum % pageSize;
			if(remain == 0) {
				totalPage = totalNum / pageSize;
			}
			else {
				totalPage = totalNum / pageSize + 1;
			}
		}

		UISprite preArrow = leftArrow.GetComponent<UISprite>();
		UISprite nextArrow = rightArrow.GetComponent<UISprite>();
		// The left arrow is always grayed because the page has just been reset to 1.
		preArrow .spriteName = GrayArrowName;

		if (totalPage == 1) {
			nextArrow.spriteName = GrayArrowName;
		}
		else if(nextArrow.spriteName.Equals(GrayArrowName)){
			nextArrow.spriteName = ArrowName;
		}

	}
	
	/// <summary>
	/// 拥有物更新
	/// </summary>
	/// <param name="pos">Position.</param>
	private void OnBaggageEventHandler(string [] pos)
	{
		// Only the selected slot's recruited icon is refreshed; the positions passed in pos are
		// not examined.
		if(curSlot != null && curSlot.Pet != null) {
			curSlot.SetPetRecruitedIcon();
		}
	}
	/// <summary>
	/// 根据Id排序升级. 
	/// </summary>
	/// <returns>The compare.</returns>
	private static int Compare(RecruitedPetSlot a, RecruitedPetSlot b)
    {
		// Orders slots by ascending SlotId, returning -1, 1 or 0.
		if(a.SlotId < b.SlotId) {
			return -1;
		}
		else if(a.SlotId > b.SlotId) {
			return 1;
		}
		else {
			return 0;
		}
    }
	
	/// <summary>
	/// 被选中宠物成功招募.
	/// </summary>
	/// <param name="cmd">Cmd.</param>
	/// <param name="para">Para.</param>
	private void OnBonusComming(string cmd, Logic.LPC.LPCValue para)
	{
		
		if(para != null) {
			var petId = para.AsMapping["result"].AsArray[0].AsMapping["class_id"].AsInt;
			if(petId == 52600) {
				if(this == null || RecruitedPetUI.instance == null || RecruitedPetUI.instance.fetchBtn == null)
					return;
			}
		}
		
	}
	
	private void OnNormalPetEventHandler(RecruitedPetUI sender)
	{
		// The name matches RecruitedPetUI.OnNormalPetEvent, which RecruitedPetUI broadcasts when
		// its normal tab button is clicked.
		TurnToNormalPage(null);	
	}
	
	private void OnEcsPetEventHandler(RecruitedPetUI sender)
	{
		// Reached the same way, through RecruitedPetUI.OnEcsPetEvent from the EcsBtn click.
		TurnToEssencePage(null);	
	}

}
