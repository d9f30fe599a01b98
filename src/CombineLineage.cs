/*
 * Lists the lineages that can be combined from chips, page by page, and shows the chips and
 * description of the chosen one. The list comes from the CALC_DEVILBLOOD formula for the player's
 * level and is loaded in Start. UpdateLineage draws the current page, and SetSelected maps a
 * clicked slot back to its entry. SetSelected fills the chip grid and pushes text into the info
 * panel that DevilBlood owns. That panel is shared with the rob view, so OnEnable rebuilds its
 * buttons each time this panel is shown.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic;
using Logic.LPC;
using static Logic.Operation;

public class CombineLineage : MonoBehaviour {
	public Texture returnBtn;
	public Texture CombinBtn;
	public Texture smeltBtn;
	public CButton upPage;
	public CButton downPage;
	public UILabel pageLable;
	public List<GameObject> items;
	private GameObject selected;
	private int lineageId;
	public List<GameObject> chips;
	public UITexture selectedIocn;

	private LPCValue data;

	/// <summary>
	/// Pages are 1-based, and page and MaxPage stay between 1 and MaxPage after any click.
	/// </summary>
	private int page = 1;
	private int MaxPage = 1;
	/// <summary>
	/// This is the page that was showing when a slot was last clicked. SetSelected uses it instead
	/// of page, so the selected entry still resolves after the user pages away.
	/// </summary>
	private int selectedPage = 1;
	
	private void Awake()
	{
		// The setup is deferred through Scheduler.Call, so handlers and the trigger are registered
		// on the scheduler's turn rather than inside Awake.
		Scheduler.Call(delegate()
		{
			upPage.ClickHandler += delegate(GameObject sender)
			{
				// Wraps around from the first page to the last. With MaxPage 3, page 1 becomes 4
				// and is then decremented to 3.
				if(page <= 1)
				{
					page = MaxPage+1;
				}
				page--;
				UpdateLineage();
			};
			
			downPage.ClickHandler += delegate(GameObject sender)
			{
				// Wraps around from the last page to the first: page is set to 0 and then
				// incremented to 1.
				if(page >= MaxPage)
				{
					page = 0;
				}
				page++;
				UpdateLineage();
			};
        
			for (int i=0; i<items.Count;++i)
			{
				items[i].GetComponent<CButton>().ClickHandler += delegate(GameObject sender)
				{
					selectedPage = page;
					SetSelected(sender);
				};
			}
			
			// When the player's lineage_chip or level fields change, the selection and the page
			// are redrawn. The trigger is keyed by this object's instance id, and OnDestroy
			// removes it with the same key.
			ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new string[]{"lineage_chip","level"},
			                                             new Task(delegate(object para, object[] list) {
				SetSelected(selected);
				UpdateLineage();
			}));
		});
	}
	
	// Use this for initialization
	void Start () {
		// InitLineage must run before UpdateLineage, because UpdateLineage reads data and MaxPage.
		InitLineage();
		UpdateLineage();
	}
	
	void OnDestroy () {
		Scheduler.Call(delegate()
		{
			// The trigger is removed only while ME.isInGame is true.
			if(ME.isInGame)
				ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
		});
	}

	/// <summary>
	/// Builds the info-panel lines for one lineage. The lines are its name, the chip count, two
	/// values from one formula, the properties at max level, and the lineage skill text.
	/// </summary>
	List<string> GetLinageDesc(int lineageId){
		int debrisCount = data.AsArray[lineageId - 72].AsMapping["count"].AsInt;
		List<string> infos = new List<string>();
		if(ME.user == null){
			return infos;
		}
		infos.Add(string.Format(L.CombineLineage_1, "[ffc75a]", LineageM.GetLineageName(lineageId)));                                                
		infos.Add(string.Format(L.CombineLineage_2, "[d9d9d9]",LineageChipM.GetLineageChipByID(lineageId),debrisCount));
		// Integer arithmetic is used throughout. For count 5 and level 20, (2*20+5)/10 is 4, so
		// the shown value is (5+4)*100 = 900.
		infos.Add(string.Format(L.CombineLineage_3, "[d9d9d9]",(debrisCount +(2 * ME.user.QueryAttrib("level") + 5)/10) * 100));
		infos.Add(string.Format(L.CombineLineage_7, "[d9d9d9]",(debrisCount +(2 * ME.user.QueryAttrib("level") + 5)/10) * 100));
		infos.Add(string.Format(L.CombineLineage_4,"[d9d9d9]",LineageM.GetLineageName(lineageId)));
		LPCValue minStarProp = LineageM.GetLineageProperty(lineageId,LineageM.GetLineageRealLevel(LineageM.GetLineageMaxLevel(lineageId)));
		// For a max level of 22 this gives (22-2)/5-1 = 3. The value picks the color of the last
		// property and is passed to the skill description.
		int minStar = (LineageM.GetLineageMaxLevel(lineageId) - 2) / 5 -1;
		string propColor = SkillM.GetSkillColor(LineageM.GetLineageRarity(lineageId)-1);
		int itemCount = 0;
		foreach(LPCValue item in minStarProp.AsArray.Values){
			string text = string.Empty;
			// The last property gets the color for minStar. All earlier properties use the color
			// for the lineage rarity.
			if(itemCount == minStarProp.AsArray.Count - 1){
				text = string.Format("\n{0}{1}",SkillM.GetSkillColor(minStar),PropM.GetPropDesc(item.AsMapping["prop"]));
			}else{
				text = string.Format(L.CombineLineage_5,propColor,PropM.GetPropDesc(item.AsMapping["prop"]));	
			}
			if(text != string.Empty)
				infos.Add(text);
			itemCount++;
		}
		// The skill text is computed for the character chosen in PlayerSelector, or for the user
		// when that rid resolves to no Char.
		Char skillOwner = Rid.FindObjectByRid(PlayerSelector.singleton.selectedRid) as Char;
		if (skillOwner == null)
			skillOwner = ME.user;
		List<string> propInfo = SkillM.GetLineageSkillDesc(skillOwner, minStar, LineageM.GetLineageSkill(lineageId));
		if(propInfo != null && propInfo.Count > 0)
			infos.AddRange(propInfo);
		return infos;
	}

	/// <summary>
	/// A null sender does nothing, which lets callers pass the possibly unset selected field
	/// safely. Otherwise the slot becomes the selection, and its chip grid, icon, text and button
	/// states are refreshed.
	/// </summary>
	void SetSelected(GameObject sender)
	{
		if(sender == null)
			return;
        selected = sender;
		// Converts the slot to a global entry index. With 4 items, the third slot on page 2 gives
		// 2 + 1*4 = 6.
		int index = items.IndexOf(selected) + (selectedPage - 1) * items.Count;
		int maxCount = data.AsArray[index].AsMapping["count"].AsInt;
		lineageId = data.AsArray[index].AsMapping["id"].AsInt;
		LPCValue debriss = LineageChipM.GetLineageByID(lineageId);
		ResourceCtr.DownLoad("Textures/DevilBlood/devilBlood_", lineageId.ToString(),
		                     delegate(UnityEngine.Object ob)
		                     {
			selectedIocn.mainTexture = ob as Texture;

		});
		int myNum = 0;
		// The first maxCount chip slots show how many of each chip the player holds. myNum counts
		// the chips with a positive amount.
		for (int i = 0; i < maxCount; i++)
		{
			GameObject amount = U3DUtil.FindChild(chips[i],"Amount");
			amount.SetActive(true);
			if(debriss != null && debriss.IsArray && i <debriss.AsArray.Count && debriss.AsArray[i].AsInt > 0)
			{
				myNum++;
				amount.GetComponent<UILabel>().text = debriss.AsArray[i].AsString;
			}else
			{
				amount.GetComponent<UILabel>().text = "0";
			}
			U3DUtil.FindChild(chips[i],"BG").SetActive(true);
			U3DUtil.FindChild(chips[i],"Sprite (图标框)").GetComponent<UISprite>().spriteName = "方形框70";
			GameObject icon = U3DUtil.FindChild(chips[i],"Icon");
			icon.SetActive(true);
		}
		
		// Slots beyond the number of chips this lineage needs are hidden and given the locked
		// frame sprite.
		for (int i = maxCount; i < chips.Count; i++)
		{
			U3DUtil.FindChild(chips[i],"Amount").SetActive(false);
			U3DUtil.FindChild(chips[i],"BG").SetActive(false);
			U3DUtil.FindChild(chips[i],"Icon").SetActive(false);
			U3DUtil.FindChild(chips[i],"Sprite (图标框)").GetComponent<UISprite>().spriteName = "方形锁70";
		}
		DevilBlood.singleton.infoPanel.UpdateText(GetLinageDesc(lineageId));
		// Buttons 1 and 2 are enabled and get a hint effect only when every required chip is held.
		// Otherwise they are disabled and any effect is detached. The null checks keep effects
		// from stacking on repeated calls.
		if(myNum >= maxCount)
		{
			DevilBlood.singleton.infoPanel.EnableButton(1, true, false);
			DevilBlood.singleton.infoPanel.EnableButton(2, true, false);
			if(DevilBlood.singleton.infoPanel.GetButton(1) != null && DevilBlood.singleton.infoPanel.GetButton(1).GetComponent<EffectHintTool>() == null)
			EffectHintTool.Get(DevilBlood.singleton.infoPanel.GetButton(1)).AttachEffect("EffectPrefabs/ep_ef_ui_008_1", DevilBlood.singleton.infoPanel.GetButton(1).transform, new Vector3(-162f,48f,0f));
			if(DevilBlood.singleton.infoPanel.GetButton(2) != null && DevilBlood.singleton.infoPanel.GetButton(2).GetComponent<EffectHintTool>() == null)
			EffectHintTool.Get(DevilBlood.singleton.infoPanel.GetButton(2)).AttachEffect("EffectPrefabs/ep_ef_ui_008_1", DevilBlood.singleton.infoPanel.GetButton(2).transform, new Vector3(-162f,48f,0f));
		}else
		{
			DevilBlood.singleton.infoPanel.EnableButton(1, false, false);
			DevilBlood.singleton.infoPanel.EnableButton(2, false, false);
			if(DevilBlood.singleton.infoPanel.GetButton(1) != null && DevilBlood.singleton.infoPanel.GetButton(1).GetComponent<EffectHintTool>() != null)
				EffectHintTool.Get(DevilBlood.singleton.infoPanel.GetButton(1)).DetachEffect();
			if(DevilBlood.singleton.infoPanel.GetButton(2) != null && DevilBlood.singleton.infoPanel.GetButton(2).GetComponent<EffectHintTool>() != null)
				EffectHintTool.Get(DevilBlood.singleton.infoPanel.GetButton(2)).DetachEffect();
		}
	}
	
	void InitLineage(){
		data = ScriptM.Formula<LPCValue>("CALC_DEVILBLOOD",ME.user.QueryAttrib("level"));
		// Page count is rounded up, so 10 entries give 3 pages.
		MaxPage = Mathf.CeilToInt(data.AsArray.Count/4.0f);
	}
	
	void UpdateLineage(){
		pageLable.text = string.Format("{0}/{1}",page,MaxPage);

		// Counts the visible slots on this page. With 10 entries, 4 items and page 3, this is
		// min(10-8, 4) = 2.
		int onSale = Mathf.Min(data.AsArray.Count - items.Count * (page - 1),items.Count);
		// Captured for the async texture callback, which skips the update if the user has changed
		// page before the download finishes.
		int curPage = page;
		int pageItemCount = items.Count;

		for (int i = 0; i < onSale; ++i)
		{
			items[i].SetActive(true);
			UILabel label = U3DUtil.FindChild(items [i], "Label").GetComponent<UILabel>();
			int chipId = data.AsArray[i + (page - 1) * pageItemCount].AsMapping["id"].AsInt;
			int count = LineageChipM.GetLineageChipByID(chipId);
			int maxCount = data.AsArray[i + (page - 1) * pageItemCount].AsMapping["count"].AsInt;
			label.text = string.Format("{0}/{1}",count,maxCount);
			int itemIndex = i;
			ResourceCtr.DownLoad("Textures/DevilBlood/devilBlood_", chipId.ToString(),
			                     delegate(UnityEngine.Object ob)
			                     {
				if(items == null || items[itemIndex] == null || curPage != page)
					return;
				GameObject icon = U3DUtil.FindChild(items [itemIndex], "Texture");	
				icon.GetComponent<UITexture>().mainTexture = ob as Texture;
				// The icon is grayed while fewer chips are held than needed.
				if(count < maxCount)
					GrayCtr.StartGray(icon);
				else
					GrayCtr.StopGray(icon);
			});
		}
		
		// Slots with no entry on this page, such as on a partial last page, are hidden.
		for (int i = onSale; i < items.Count; ++i)
		{
			items[i].SetActive(false);
		}
	}

	void OnEnable()
	{
		Scheduler.Call(
			delegate()
			{
				// The info panel is shared with the rob view, so it is cleared and its buttons are
				// re-added in a fixed order each time.
				ScrollInfoPanel panel = DevilBlood.singleton.infoPanel;
				panel.Clear();
				panel.ClearButton();
				panel.AddButton(returnBtn, delegate(int index)
				                {
					DevilBlood.singleton.Close();
				});
				panel.AddButton(CombinBtn, delegate(int index)
				                {
					if(selected != null)
					{
						// Combining needs one free baggage slot. An empty string from GetFreePos
						// means there is none.
						if(ME.user.baggage.GetFreePos(1) == string.Empty)
						{		
							MessageM.ShowMessage(L.CombineLineage_6);
							return;
						}
						CmdCombineLineage.Go(lineageId);
					}
				});
				panel.AddButton(smeltBtn, delegate(int index)
				                {
					if(selected != null)
					{
						// Smelting asks for confirmation first. The command is sent only from the
						// dialog callback.
						MenuFactory.ShowBoolDialog(string.Empty, string.Format(L.RobLineage_13, 
				           		"[d9d9d9]", "[ffc75a]", LineageM.GetLineageName(lineageId), "[d9d9d9]"),
				      	delegate(UnityEngine.GameObject dialog)
				     	{
							CmdSmeltLineage.Go(lineageId);
						});
					}
				});
				// Both action buttons start disabled. SetSelected then enables them again if a
				// complete lineage is still selected.
				panel.EnableButton(1, false, false);
				panel.EnableButton(2, false, false);
				SetSelected(selected);
		});
	}
}
