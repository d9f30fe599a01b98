/*
 * Shows a full-screen panel for one instance: its rounds appear as a horizontal grid of items,
 * with extras that depend on the instance type. Wilderness instances get function buttons, normal
 * instances a treasure option, festival activities a shop button, and weekend events three bonus
 * boxes. Show either loads the prefab and runs again, or calls Init on the live panel. Init
 * rebuilds InstancePanel_Data, lays out the grid, picks a default round and calls Redraw. Triggers
 * registered in Awake redraw the panel when watched user fields change. Paging reruns Init with
 * another instance name, and the static curPage tracks the current page.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Logic;
using Logic.LPC;

/// <summary>
/// The static instance field points at the live panel and is read by Show, Hide and GetAllTreature.
/// </summary>
public class InstancePanel2 : MonoBehaviour 
{
	/// <summary>
	/// Assigned inside Awake's scheduled callback; Show treats null as "no panel yet" and loads the
	/// prefab.
	/// </summary>
	public 	static InstancePanel2	instance;
	public 	Texture					iconMoney;
	public 	Texture					iconGem;		
	public 	Texture					iconTitle;
	public 	Texture					iconSpringTitle;
	public  Texture					iconAnniversaryTitle;
	public 	Texture					iconVigor;
	public  Texture					iconNationalChip;	//十一活动扫荡券
	public  Texture					iconChristmasChip;
	public  Texture					iconSpringChip;
	public 	Texture					btBack;
	public 	Texture					btEnter;
	public 	Texture					btContinue;
	public 	Texture					btMopup;
	public 	Texture					btBonus;
	public 	Texture					btTreasure;
	public 	Texture					btOpen;
	public 	Texture					btFight;
	public  List<Texture>			btBonusList;
	public 	GameObject				panelPrefab;
	public 	GameObject				itemParent;
	public  CButton					lArraw;
	public	CButton					rArraw;
	/// <summary>
	/// Zero-based page of a paged festival or weekend event. It is static, so it outlives a
	/// destroyed panel, and Init recomputes it from the instance name each time.
	/// </summary>
	public	static	int				curPage;
	/// <summary>
	/// -1 means no round selected; the Selected setter compares it, as a string, with the names of
	/// itemParent's children.
	/// </summary>
	private	int						selectedIndex = -1;
	public  List<Texture>			tagList		= new List<Texture>();
	public 	Grid					optGrid;
	public	GameObject				optPrefab;
	public	InstancePanel2Opt		treasureOpt;			//副本宝藏选项
	public	InstancePanel2Opt1		festivalOpt;			//活动副本选项
	public	InstancePanel2Opt4		weekendOpt;				//周末副本选项
	public	CButton					exchangeBtn;			//副本商店按钮
	public	InstancePanel_Data		data;
	public	string					instanceName;
	public	InstanceM.InstanceType	instanceType;
	public	bool					IsOpenInstance	= true;

	public	GameObject			forbidden_panel;		
	public 	UILabel				lblJigsawTime;

	/// <summary>
	/// Round to preselect on the next Init, set when the INSTANCE_TELEPORT status names a round of
	/// this instance. Init consumes and clears it, except for Elite instances, which never use it.
	/// </summary>
	public static	int			lastIndex = -1;
	/// <summary>
	/// Global weekend box id, computed as curPage * InstancePanel2Opt4.btnCount + button number (1
	/// to 3); -1 means no box is selected.
	/// </summary>
	private int					selectedBoxId;
	public	 Grid				grid;

	[HideInInspector]
	public	ScrollInfoPanel		info;
	[HideInInspector]
	public	CommonTitle			title;

    public static	void				Show(string instanceName, InstanceM.InstanceType type)
	{
		Show(instanceName, type, -1);
    }

    /// <summary>
    /// An empty name does nothing. The model position is reset first. For a wilderness instance,
    /// AutoOpenMoor may open a function UI instead of this panel; in that case
    /// WorldMapControl.lastInstance is cleared and the method returns. With no live panel, the
    /// prefab is loaded, placed under the full-screen hard point, and Show runs again with the same
    /// arguments.
    /// </summary>
    public  static void 				Show(string instanceName, InstanceM.InstanceType type, int defIndex)
	{
		if (string.IsNullOrEmpty(instanceName))
		{
			return;
		}
        // 进入副本坐标重置
        Logic.ME.SetModelPos(-1, Vector3.zero, Vector3.zero);

		if (type == InstanceM.InstanceType.WILDERNESS && InstancePanel2.AutoOpenMoor(instanceName))
		{
			WorldMapControl.lastInstance = string.Empty;
			return;
		}
		if (instance == null)
		{
			FullScreenUICtr.Open("prefabs/pathing/InstancePanel2",
				prefab =>
				{
					GameObject fullScreenHardPoint = FullScreenHardPoint.instance.gameObject;
					GameObjectLoader.Instantiate(prefab, fullScreenHardPoint.transform);
					Show(instanceName, type, defIndex);
				});
		}
		else
		{
			if (instance != null)
				instance.Init(instanceName, type, defIndex);
		}
	}

	/// <summary>
	/// Returns false while the moor instance is unfinished. Otherwise it checks the moor function
	/// ids in a fixed order: pet, jigsaw, enhance, exchange, extract, fruit, grab, then pet
	/// evaluate. It opens the UI of the first id above zero and returns true, so at most one UI
	/// opens even when several ids are set. Exchange and extract both open the skill book UI.
	/// </summary>
	private	static	bool	AutoOpenMoor(string instanceName)
	{
		if (!InstanceM.IsMoorInstanceFinished(instanceName))
		{
			return	false;
		}
		//宠物传送
		if (InstanceM.GetMoorPetHeroID(instanceName) > 0)
		{
			RecruitedHeroUI.Show(InstanceM.GetMoorPetHeroID(instanceName), true);
			return	true;
		}
		//拼图传送
		else if (InstanceM.GetMoorRigsawID(instanceName) > 0)
		{
			FullScreenUICtr.Open("prefabs/Jigsaw/Jigsaw",
				prefab =>
				{
					GameObject fullScreenHardPoint = FullScreenHardPoint.instance.gameObject;
					GameObject jigsaw = GameObjectLoader.Instantiate(prefab, fullScreenHardPoint.transform);
					jigsaw.GetComponent<JigsawUI>().InitGrid(InstanceM.GetMoorRigsawID(instanceName));
				});
			return	true;
		}
		//装备强化传送
		else if (InstanceM.GetMoorEnhanceID(instanceName) > 0)
		{
			InstancePanel2.MoorOpen("prefabs/PetStore/PetSacrificeUI");
			return	true;
		}
		//技能融合传送
		else if (InstanceM.GetMoorExchangeID(instanceName) > 0)
		{
			InstancePanel2.MoorOpen("prefabs/SkillBookUI/SkillBookUI");
			return	true;
		}
		//技能补充传送
		else if (InstanceM.GetMoorExtractID(instanceName) > 0)
		{
			InstancePanel2.MoorOpen("prefabs/SkillBookUI/SkillBookUI");
			return	true;
		}
		//果实强化传送
		else if (InstanceM.GetMoorFruitID(instanceName) > 0)
		{
			InstancePanel2.MoorOpen("prefabs/TalentFarm/TalentFarm");
			return	true;
		}
		//英雄速度强化传送
		else if (InstanceM.GetMoorGrabID(instanceName) > 0)
		{
			InstancePanel2.MoorOpen("prefabs/DevilBlood/DevilBlood");
			return	true;
		}
		else if (InstanceM.GetPetEvaluateID(instanceName) > 0)
		{
			InstancePanel2.MoorOpen("prefabs/PetStore/PetEvaluation");
			return	true;
		}
		return	false;
	}

	/// <summary>
	/// Does nothing when no panel exists; the static instance field is not reassigned here.
	/// </summary>
	public	static	void	Hide()
	{
		if(instance != null)
        {
            GameObject.Destroy(instance.gameObject);
        }
	}

	/// <summary>
	/// Setting stores the index and, for weekend instances, resets the box highlight, which also
	/// sets selectedBoxId to -1. Each item child whose name differs from the index is deselected. A
	/// matching child is selected, and the treasure option's mask is hidden. Redraw assigns the
	/// current value back to rerun this logic.
	/// </summary>
	public int Selected
	{
		get { return selectedIndex; }
		set
		{
			selectedIndex = value;
			if (instanceType == InstanceM.InstanceType.WEEKEND)
			{
				SetBonusBoxLight(0);
			}

			foreach (Transform t in itemParent.transform)
			{
				if (t.name != selectedIndex.ToString())
					t.GetComponent<InstancePanel_Item>().Select = false;
				else
				{
					t.GetComponent<InstancePanel_Item>().Select = true;
					treasureOpt.mask.gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// All setup runs through Scheduler.Call. It adds the background, info panel and title prefabs
	/// as layered children and hooks the page arrows.
	/// </summary>
	void	Awake()
	{
		Scheduler.Call(delegate()
		{
			instance = this;			
			GameObject background = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/Background");
			GameObjectLoader.InstantiateLayer(background, this.transform);

			GameObject infoGo = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
			GameObject go = GameObjectLoader.InstantiateLayer(infoGo, this.transform);
			info = go.GetComponent<ScrollInfoPanel>();

			// Must follow the assignment of info, because AddCloseButton clears and fills info's
			// button row.
			AddCloseButton();
			info.scrollText.maxWidth = 760f;

			GameObject titleGo = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/Title");
			go = GameObjectLoader.InstantiateLayer(titleGo, this.transform);
			title = go.GetComponent<CommonTitle>();
	
			// Both triggers are keyed by this object's instance id, so OnDestroy can remove them
			// together. Bonus and mop-up field changes redraw the whole panel; vigor changes only
			// refresh the title.
			Logic.ME.user.dbase.RegisterTriggerField(GetInstanceID().ToString(), new string[] { "ins_bonus", "mop_up_times", "ins_mop_up", "ac_ins_fight_times", "activity_ins_mop_up" }, new Task(delegate(object para, object[] param)
	        {
				if (instance != null)
				{
					Redraw();
				}
	        }));
	        Logic.ME.user.dbase.RegisterTriggerField(GetInstanceID().ToString(), new string[] { "vigor" }, new Task(delegate(object para, object[] param)
	        {
				if (instance != null)
				{
					SetVigor();
				}
	        }));

	        // panelPrefab is only a template that Init clones for each round, so it stays hidden.
	        panelPrefab.SetActive(false);

	        lArraw.ClickHandler += delegate(GameObject sender)
	        {
	        	OnPageUp();
	        };
	        rArraw.ClickHandler += delegate(GameObject sender)
	        {
	        	OnPageDown();
	        };
		});	
	}

	/// <summary>
	/// Adds the type-specific extras based on instanceType at the time the scheduled call runs.
	/// Later paging calls only Init, so these extras are never added twice.
	/// </summary>
	void	Start()
	{
		Scheduler.Call(delegate()
		{
			if (instanceType == InstanceM.InstanceType.WILDERNESS)
			{
				AddMoorOpition();
			}
			else if (instanceType == InstanceM.InstanceType.Normal)
			{
				AddInstanceOption();
			}
			else if (instanceType == InstanceM.InstanceType.FestivalActivity)
			{
				exchangeBtn.gameObject.SetActive(true);
				exchangeBtn.ClickHandler += this.ExchangeBtnClick;
			}
			else if (instanceType == InstanceM.InstanceType.WEEKEND)
			{
				AddWeekendOption();
			}

			// The money and gem rows are always added; the festival or weekend chip row below
			// depends on the current event. National, Labour and Christmas festivals use
			// iconNationalChip, while Spring and Anniversary use iconSpringChip.
			info.AddAttribInfo("money", this.iconMoney);
			info.AddAttribInfo("gem", this.iconVigor);

			if (InstanceM.isFestivalActivity() && instanceType == InstanceM.InstanceType.FestivalActivity)
			{
				if (ActivityM.curFestivalType == ActivityM.FestivalType.NationalDay)
				{
					info.AddAttribInfo("ac_ins_chip", iconNationalChip);
				}
				else if (ActivityM.curFestivalType == ActivityM.FestivalType.LabourDay)
				{
					info.AddAttribInfo("ac_ins_chip", iconNationalChip);
				}
				else if (ActivityM.curFestivalType == ActivityM.FestivalType.ChristmasDay)
				{
					info.AddAttribInfo("ac_ins_chip", iconNationalChip);
				}
				else if (ActivityM.curFestivalType == ActivityM.FestivalType.SpringDay)
				{
					info.AddAttribInfo("ac_ins_chip", iconSpringChip);
				}
				else if (ActivityM.curFestivalType == ActivityM.FestivalType.Anniversary)
				{
					info.AddAttribInfo("ac_ins_chip", iconSpringChip);
				}
			}
			else if (ActivitySceneM.weekendEnable && instanceType == InstanceM.InstanceType.WEEKEND && ActivitySceneM.curASType == ActivitySceneM.ActivityScene.ChristmasEve)
			{
				info.AddAttribInfo("weekend_chip", iconChristmasChip);
			}
		});
	}

    /// <summary>
    /// Removes the dbase triggers registered in Awake, using the same instance-id key.
    /// </summary>
    void    OnDestroy()
    {
        Scheduler.Call(delegate()
        {
            ME.user.dbase.RemoveTriggerField(GetInstanceID().ToString());
        });

    }

	private	void	Init(string instance, InstanceM.InstanceType type)
	{
		Init(instance, type, -1);
	}

	/// <summary>
	/// Page from name: SpringFestival2, Anniversary2 and Weekendday2 map to page 1, Weekendday3 to
	/// 2, Weekendday4 to 3, and any other name to 0. Because paging methods call Init with these
	/// names, Init ends up agreeing with the curPage they already changed.
	/// </summary>
	private	void	Init(string instance, InstanceM.InstanceType type, int defIndex)
	{
		instanceName = instance;
        if(instance == "SpringFestival2" || instance == "Anniversary2" || instance == "Weekendday2")
        {
            curPage = 1;   
        }
        else if(instance == "Weekendday3")
        {
            curPage = 2; 
        }
        else if (instance == "Weekendday4")
        {
            curPage = 3;
        }
        else
        {
            curPage = 0;
        }
		instanceType = type;
		data = new InstancePanel_Data(instance, type);


		// Reuses a child named after the round index when one exists, otherwise clones the
		// template. Either way the child is activated, because the template itself is inactive.
		for (int i = 0; i < data.RoundCount; i++)
		{
			Transform transRel = itemParent.transform.FindChild(i.ToString());
			if (transRel == null)
			{
				transRel = GameObjectLoader.InstantiateLayer(panelPrefab, itemParent.transform).transform;
			}
            GameObject abc = transRel.gameObject;
			abc.SetActive(true);
		}

        // Sets the row offset by type; only Normal also shrinks the row to 0.96 scale.
        if (type == InstanceM.InstanceType.WILDERNESS)
        {
            itemParent.transform.localPosition = new Vector3(-74,-256, 0);
        }
		else if (type == InstanceM.InstanceType.Normal)
		{
			itemParent.transform.localPosition = new Vector3(-74, -275, 0);
			itemParent.transform.localScale = new Vector3(0.96f, 0.96f, 1);
		}
		else if (type == InstanceM.InstanceType.FestivalActivity || type == InstanceM.InstanceType.WEEKEND)
		{
			itemParent.transform.localPosition = new Vector3(-150,-256, 0);
		}
        else
        {
            itemParent.transform.localPosition = new Vector3(0, -256, 0);
        }


		grid = Grid.Get(itemParent);

		// Each cell is 104 wide and 256 high, and the total width is 104 per round. For example, 5
		// rounds give 520, laid out around the middle X axis.
		grid.H = grid.cellHigh = 256f;
		grid.cellWidth = 104f;
		grid.W = grid.cellWidth*data.RoundCount;
		grid.appandDir = Grid.Dir.XMidAxis;
		
		grid.Reposition();


		// After each item is initialised, the INSTANCE_TELEPORT status name is compared with the
		// Chinese name of "<instance>_<i>". A match stores i in lastIndex.
		for (int i = 0; i < data.RoundCount; i++)
		{
			GameObject curGameObject = grid.children[i].gameObject;
			curGameObject.GetComponent<InstancePanel_Item>().Init(instance, i);
			string teleportInst = string.Empty;
			LPCValue lpc = StatusM.QueryCondition(ME.user, "INSTANCE_TELEPORT");
			if (lpc != null)
			{
				teleportInst = lpc.AsMapping["name"].AsString;
			}
			if (!string.IsNullOrEmpty(teleportInst) && teleportInst.Equals(InstanceM.GetNameCN(string.Format("{0}_{1}", instance, i))))
			{
				lastIndex = i;
			}
		}

		// Selection priority: a valid defIndex whose round is enterable comes first; if that round
		// is not enterable, the earlier selectedIndex is kept. Next is a pending teleport round,
		// except for Elite. Otherwise the code scans from the last round down to the first
		// enterable one. For example, with rounds 0-2 open and 3-4 locked, round 2 is selected.
		if (defIndex > -1 && defIndex < grid.children.Count)
		{
			InstancePanel_Item item = grid.children[defIndex].GetComponent<InstancePanel_Item>();
			if (item.data.EnterEnable)
				Selected = item.data.index;
		}
		else if (lastIndex >= 0 && instanceType != InstanceM.InstanceType.Elite)
		{
			Selected = lastIndex;
			lastIndex = -1;
		}
		else
		{
			int iii = grid.children.Count - 1;
			for (int i = iii; i >= 0; i--)
			{
				InstancePanel_Item item = grid.children[i].GetComponent<InstancePanel_Item>();
				if (item.data.EnterEnable)
				{
					Selected = item.data.index;
					break;
				}
			}
		}

		Redraw();
        
        // 周末活动宝箱是否有可开启的宝箱
        if (weekendOpt != null)
        {
            weekendOpt.SetBtnShine();
        }
	}

	/// <summary>
	/// Refreshes the title, recomputes round data, reapplies the selection and redraws every
	/// InstancePass child. The option grid appears only for wilderness instances, and the arrows
	/// are decided last.
	/// </summary>
	private	void	Redraw()
	{
        SetVigor();
		data.UpdateRounds();
		// Self-assignment on purpose: it reruns the setter so the item highlights match the
		// refreshed data.
		Selected = this.Selected;

		foreach (InstancePass i in U3DUtil.GetComponentsInChildren<InstancePass>(this.gameObject))
		{
            i.Redraw();
		}

		if (data.type != InstanceM.InstanceType.WILDERNESS)
		{
			optGrid.gameObject.SetActive(false);
		}
		else
		{
			optGrid.gameObject.SetActive(true);
		}

        // 副本普通 精英 十一活动 外传副本 王宫副本副本不允许翻页
        if (data.type == InstanceM.InstanceType.Normal
                || data.type == InstanceM.InstanceType.Elite
                || data.type == InstanceM.InstanceType.WILDERNESS
            || (data.type == InstanceM.InstanceType.FestivalActivity && ActivityM.curFestivalType != ActivityM.FestivalType.Anniversary && ActivityM.curFestivalType != ActivityM.FestivalType.SpringDay)
            || (data.type == InstanceM.InstanceType.WEEKEND && ActivitySceneM.curASType != ActivitySceneM.ActivityScene.ChristmasEve)
                )
        {
            lArraw.gameObject.SetActive(false);
            rArraw.gameObject.SetActive(false);
            return;
        }
        if (data.type == InstanceM.InstanceType.FestivalActivity)
        {
            int curCP = InstanceM.GetAnnualCp();
            // The festival arrows toggle between pages 0 and 1 once the annual cp reaches 5. For
            // example, with cp 6 on page 0, only the right arrow shows.
            lArraw.gameObject.SetActive(curCP >= 5 && curPage == 1);
            rArraw.gameObject.SetActive(curCP >= 5 && curPage == 0);
        }
        else if (data.type == InstanceM.InstanceType.WEEKEND)
        {
            int curCp = ActivitySceneM.GetWeekendCp();
            // On weekend pages, the left arrow needs cp of at least 5 and a page above 0. The
            // right arrow shows on any page except the last, page 3; OnPageDown enforces the cp
            // requirement instead.
            lArraw.gameObject.SetActive(curCp >= 5 && curPage != 0);
            rArraw.gameObject.SetActive(curPage != 3);
        }
	}

	/// <summary>
	/// Returns early when data is null, because the vigor trigger from Awake can fire before Init
	/// has created data.
	/// </summary>
	private	void	SetVigor()
	{
        if (data == null)
        {
            return;
        }
        string  vigor = Logic.ME.user.QueryAttrib("vigor").ToString();
        string  maxVigor = Logic.ME.user.QueryAttrib("max_vigor").ToString();
        // This local shadows the title field, so the component is reached through this.title
        // below. The title text is the round set's Chinese name followed by the vigor/max string.
        string  title = string.Format(L.InstancePanel2_3, vigor, maxVigor);
		if (data.type == InstanceM.InstanceType.FestivalActivity && ActivityM.curFestivalType == ActivityM.FestivalType.SpringDay)
		{
            this.title.SetTitle(iconSpringTitle, data.CnName + title);
		}
		else if (data.type == InstanceM.InstanceType.FestivalActivity && ActivityM.curFestivalType == ActivityM.FestivalType.Anniversary)
		{
			this.title.SetTitle(iconAnniversaryTitle, data.CnName + title);
		}
		else
		{
            this.title.SetTitle(iconTitle, data.CnName + title);
		}
	}

	/// <summary>
	/// Clears every info button before re-adding Back, so callers that add their own buttons must
	/// call this first. Back clears the world map's last instance and sets its tab index: 5 for
	/// Elite, 4 for weekend or festival, and no change for other types. It then hides this panel
	/// and shows the map without replaying sound.
	/// </summary>
	public	void	AddCloseButton()
	{
		info.ClearButton();
		info.AddButton(btBack,
			delegate(int index)
			{
				WorldMapControl.lastInstance = string.Empty;
				if (instanceType == InstanceM.InstanceType.Elite)
				{
					WorldMapControl.lastIndex = 5;
				}
                else if (instanceType == InstanceM.InstanceType.WEEKEND || instanceType == InstanceM.InstanceType.FestivalActivity)
                {
                    WorldMapControl.lastIndex = 4;
                }

                InstancePanel2.Hide();
				WorldMapControl.isRePlaySound = false;
				WorldMapControl.Show();
                NewBie.RecordNewbieOp("InstancePanel", "Back2WorldMapControl");
			});
	}

    /// <summary>
    /// Does nothing on page 0. For festivals, it reloads the first instance of SpringDay or
    /// Anniversary; other festival types only decrement curPage. For weekends, it loads
    /// Weekendday{curPage+1}, so going from page 2 to page 1 loads Weekendday2. It also resets the
    /// box highlight and button icons.
    /// </summary>
    private void OnPageUp()
    {
        if (curPage == 0)
        {
            return;
        }
        curPage--;
		if (instanceType == InstanceM.InstanceType.FestivalActivity)
		{
			if (ActivityM.curFestivalType == ActivityM.FestivalType.SpringDay)
			{
				Init("SpringFestival1", InstanceM.InstanceType.FestivalActivity);
			}
			else if (ActivityM.curFestivalType == ActivityM.FestivalType.Anniversary)
			{
				Init("Anniversary1", InstanceM.InstanceType.FestivalActivity);
			}
		}
        else if (instanceType == InstanceM.InstanceType.WEEKEND)
        {
            Init(string.Format("Weekendday{0}", curPage + 1), InstanceM.InstanceType.WEEKEND);
            SetBonusBoxLight(0);
            if (weekendOpt != null)
            {
                weekendOpt.SetBtnIcon();
            }
            
        }
    }

    /// <summary>
    /// Festival paging stops at page 1. Weekend paging stops at page 3 and requires a weekend cp of
    /// at least (curPage+1)*5. For example, moving from page 0 needs 6 &gt; cp + 1 to be false, so
    /// cp must be at least 5; moving from page 1 needs cp of at least 10. When blocked, a message
    /// shows the instance's Chinese name, if one is known.
    /// </summary>
    private void OnPageDown()
    {
		if (instanceType == InstanceM.InstanceType.FestivalActivity)
		{
			if (curPage == 1)
			{
				return;
			}
			curPage++;
			if (ActivityM.curFestivalType == ActivityM.FestivalType.SpringDay)
			{
				Init("SpringFestival2", InstanceM.InstanceType.FestivalActivity);
			}
			else if (ActivityM.curFestivalType == ActivityM.FestivalType.Anniversary)
			{
				Init("Anniversary2", InstanceM.InstanceType.FestivalActivity);
			}
		}
        else if (instanceType == InstanceM.InstanceType.WEEKEND)
        {
            if (curPage == 3)
            {
                return;
            }
            int curNeedCP = (curPage + 1) * 5 + 1;
            if (curNeedCP > ActivitySceneM.GetWeekendCp() + 1)
            {
                if (ActivitySceneM.weekendInstanceCn.ContainsKey(instanceName))
                {
                    MessageM.ShowMessage(string.Format(L.InstancePanel2_25, ActivitySceneM.weekendInstanceCn[instanceName].ToString()));
                }
                return;

            }

            curPage++;
            Init(string.Format("Weekendday{0}", curPage + 1), InstanceM.InstanceType.WEEKEND);
            SetBonusBoxLight(0);

            if (weekendOpt != null)
            {
                weekendOpt.SetBtnIcon();
            }            
            
        }
    }

	/// <summary>
	/// Handles each moor function the same way, in the same order as AutoOpenMoor. A nonzero id
	/// gets a clone of optPrefab in optGrid with its icon set. Its click handler rechecks
	/// completion, alerting with the instance's cn name if unfinished, and otherwise opens the UI
	/// and sets IsOpenInstance to false. A failed clone aborts all remaining buttons, including the
	/// graying step.
	/// </summary>
	private	void	AddMoorOpition()
	{
		if (instanceType != InstanceM.InstanceType.WILDERNESS)
		{
			return;
		}
		GameObject opt = null;
		int id = InstanceM.GetMoorPetHeroID(instanceName);
		// Instance names are looked up by their en key. A missing row stops the method before any
		// button is created.
		IRow row = GameConfig_instance_name.instance.FindByKey("en", instanceName);
		if (row == null)
		{
			Debug.LogWarning("获取副本" + instanceName + "名称信息失败");
			return;
		}
		// Captured by every click handler below for its "not finished" alert text.
		string des = row.Query<string>("cn");
		//召唤宠物
		if (id == 0)
		{
			optGrid.Reposition();
		}
		else
		{
			opt = GameObjectLoader.InstantiateLayer(optPrefab, optGrid.transform);
			if (opt == null)
			{
				Debug.LogWarning("创建荒野功能按钮失败");
				return;
			}
			opt.SetActive(true);
			opt.GetComponent<WorldMoorFunc>().SetIcon("pet");
			opt.GetComponent<CButton>().ClickHandler += delegate(GameObject sender)
			{
				if (!InstanceM.isFinishMoor(this.instanceName))
				{
					App.alart.Show(string.Format(L.InstancePanel2_4, des));
					return;
				}
                if (instanceType == InstanceM.InstanceType.WILDERNESS)
                {
                    RecruitedHeroUI.Show(InstanceM.GetMoorPetHeroID(instanceName), true);
                    IsOpenInstance = false;
                }
			};
			optGrid.Reposition();
		}

		//拼图
		id = InstanceM.GetMoorRigsawID(instanceName);
		if (id == 0)
		{
			optGrid.Reposition();
		}
		else
		{
			opt = GameObjectLoader.InstantiateLayer(optPrefab, optGrid.transform);
			if (opt == null)
			{
				Debug.LogWarning("创建荒野功能按钮失败");
				return;
			}
			opt.SetActive(true);
			opt.GetComponent<WorldMoorFunc>().SetIcon("jigsaw");
			opt.GetComponent<CButton>().ClickHandler += delegate(GameObject sender)
			{
				if (!InstanceM.isFinishMoor(this.instanceName))
				{
					App.alart.Show(string.Format(L.InstancePanel2_5, des));
					return;
				}
				FullScreenUICtr.Open("prefabs/Jigsaw/Jigsaw",
					prefab =>
					{
						GameObject fullScreenHardPoint = FullScreenHardPoint.instance.gameObject;
						GameObject jigsaw = GameObjectLoader.Instantiate(prefab, fullScreenHardPoint.transform);
						jigsaw.GetComponent<JigsawUI>().InitGrid(InstanceM.GetMoorRigsawID(instanceName));
						// Set inside the load callback, so it changes only after the jigsaw prefab
						// has been instantiated.
						IsOpenInstance = false;
					});

			};
			optGrid.Reposition();
		}

	    id = InstanceM.GetMoorEnhanceID(instanceName);
	    //祭坛
		if (id == 0)
		{
			optGrid.Reposition();
		}
		else
		{
			opt = GameObjectLoader.InstantiateLayer(optPrefab, optGrid.transform);
			if (opt == null)
			{
				Debug.LogWarning("创建荒野功能按钮失败");
				return;
			}
			opt.SetActive(true);
			opt.GetComponent<WorldMoorFunc>().SetIcon("enhance");
			opt.GetComponent<CButton>().ClickHandler += delegate(GameObject sender)
			{
				if (!InstanceM.isFinishMoor(this.instanceName))
				{
					App.alart.Show(string.Format(L.InstancePanel2_6, des));
					return;
				}
				InstancePanel2.MoorOpen("prefabs/PetStore/PetSacrificeUI");
				IsOpenInstance = false;
			};
			optGrid.Reposition();
		}

		id = InstanceM.GetMoorExchangeID(instanceName);
        //技能融合
		if (id == 0)
		{
			optGrid.Reposition();
		}
		else
		{
			opt = GameObjectLoader.InstantiateLayer(optPrefab, optGrid.transform);
			if (opt == null)
			{
				Debug.LogWarning("创建荒野功能按钮失败");
				return;
			}
			opt.SetActive(true);
			opt.GetComponent<WorldMoorFunc>().SetIcon("exchange");
			opt.GetComponent<CButton>().ClickHandler += delegate(GameObject sender)
			{
				if (!InstanceM.isFinishMoor(this.instanceName))
				{
					App.alart.Show(string.Format(L.InstancePanel2_7, des));
					return;
				}
				InstancePanel2.MoorOpen("prefabs/SkillBookUI/SkillBookUI");
				IsOpenInstance = false;
			};
			optGrid.Reposition();
		}

		id = InstanceM.GetMoorExtractID(instanceName);
	    //萃取
		if (id == 0)
		{
			optGrid.Reposition();
		}
		else
		{
			opt = GameObjectLoader.InstantiateLayer(optPrefab, optGrid.transform);
			if (opt == null)
			{
				Debug.LogWarning("创建荒野功能按钮失败");
				return;
			}
			opt.SetActive(true);
			opt.GetComponent<WorldMoorFunc>().SetIcon("extract");
			opt.GetComponent<CButton>().ClickHandler += delegate(GameObject sender)
			{
				if (!InstanceM.isFinishMoor(this.instanceName))
				{
					App.alart.Show(string.Format(L.InstancePanel2_8, des));
					return;
				}
				InstancePanel2.MoorOpen("prefabs/SkillBookUI/SkillBookUI");
				IsOpenInstance = false;
			};
			optGrid.Reposition();
		}

		id = InstanceM.GetMoorFruitID(instanceName);
	    //果实强化
		if (id == 0)
		{
			optGrid.Reposition();
		}
		else
		{
			opt = GameObjectLoader.InstantiateLayer(optPrefab, optGrid.transform);
			if (opt == null)
			{
				Debug.LogWarning("创建荒野功能按钮失败");
				return;
			}
			opt.SetActive(true);
			opt.GetComponent<WorldMoorFunc>().SetIcon("fruit");
			opt.GetComponent<CButton>().ClickHandler += delegate(GameObject sender)
			{
				if (!InstanceM.isFinishMoor(this.instanceName))
				{
					App.alart.Show(string.Format(L.InstancePanel2_9, des));
					return;
				}
				InstancePanel2.MoorOpen("prefabs/TalentFarm/TalentFarm");
				IsOpenInstance = false;
			};
			optGrid.Reposition();
		}

		id = InstanceM.GetMoorGrabID(instanceName);
	    //英雄速度强化
		if (id == 0)
		{
			optGrid.Reposition();
		}
		else
		{
			opt = GameObjectLoader.InstantiateLayer(optPrefab, optGrid.transform);
			if (opt == null)
			{
				Debug.LogWarning("创建荒野功能按钮失败");
				return;
			}
			opt.SetActive(true);
			opt.GetComponent<WorldMoorFunc>().SetIcon("grab");
			opt.GetComponent<CButton>().ClickHandler += delegate(GameObject sender)
			{
				if (!InstanceM.isFinishMoor(this.instanceName))
				{
					App.alart.Show(string.Format(L.InstancePanel2_10, des));
					return;
				}
				InstancePanel2.MoorOpen("prefabs/DevilBlood/DevilBlood");
				IsOpenInstance = false;
			};
            optGrid.Reposition();
		}

        id = InstanceM.GetPetEvaluateID(instanceName);
        //宠物评审
        if (id == 0)
        {
            optGrid.Reposition();
        }
        else
        {
            opt = GameObjectLoader.InstantiateLayer(optPrefab, optGrid.transform);
            if (opt == null)
            {
                Debug.LogWarning("创建荒野功能按钮失败");
                return;
            }
            opt.SetActive(true);
            opt.GetComponent<WorldMoorFunc>().SetIcon("evaluate");
            opt.GetComponent<CButton>().ClickHandler += delegate(GameObject sender)
            {
                if (!InstanceM.isFinishMoor(this.instanceName))
                {
                    App.alart.Show(string.Format(L.InstancePanel2_10, des));
                    return;
                }
                InstancePanel2.MoorOpen("prefabs/PetStore/PetEvaluation");
                IsOpenInstance = false;
            };
            optGrid.Reposition();
        }

		//是否有满足条件
		if (!InstanceM.isFinishMoor(this.instanceName))
		{
			optGrid.Reposition();
			foreach (Transform child in optGrid.children)
			{
				GrayCtr.StartGray(child.gameObject);
			}

		}
	}

    //副本
	private	void	AddInstanceOption()
    {
		// Only for Normal instances. Collects the indices of rounds that pass the treasure status
		// check and hands them to the treasure option with the instance name. It is skipped when
		// data has not been created yet.
		if (instanceType == InstanceM.InstanceType.Normal)
        {
            treasureOpt.gameObject.SetActive(true);
			if (data != null)
			{
				List<int> ids = new List<int>();
				for (int i = 0; i < data.rounds.Count; i++)
				{
					if (data.rounds[i].CheckStatus(L.InstancePanel2_11, 2))
					{
						ids.Add(data.rounds[i].index);
					}
				}
                treasureOpt.Init(data.CnName, ids.ToArray());
			}

        }
    }

	//周末活动
	private	void	AddWeekendOption()
	{
		// The three box buttons need colliders added at runtime to receive clicks. btn2's collider
		// is shrunk to 0.8 on X and Y. Each button reports its own number, 1 to 3, to
		// WeekendBtnEvent.
		if (weekendOpt == null)
		{
			return;
		}


		weekendOpt.gameObject.SetActive(true);
		if (weekendOpt.btn1 != null)
		{
			weekendOpt.btn1.gameObject.AddComponent<BoxCollider>();
            U3DUtil.Get<CButton>(weekendOpt.btn1.gameObject).ClickHandler += delegate(GameObject sender)
            {
                WeekendBtnEvent(1);
            };
		}
		if (weekendOpt.btn2 != null)
		{
			BoxCollider boxCollider = weekendOpt.btn2.gameObject.AddComponent<BoxCollider>();
			boxCollider.size = new Vector3(0.8f, 0.8f, 1f);
			U3DUtil.Get<CButton>(weekendOpt.btn2.gameObject).ClickHandler += delegate(GameObject sender)
			{
				WeekendBtnEvent(2);
			};
		}
		if (weekendOpt.btn3 != null)
		{
			weekendOpt.btn3.gameObject.AddComponent<BoxCollider>();
            U3DUtil.Get<CButton>(weekendOpt.btn3.gameObject).ClickHandler += delegate(GameObject sender)
            {
                WeekendBtnEvent(3);
            };
		}
	}

	/// <summary>
	/// Highlights the clicked box and converts its button number to a global id. For example, page
	/// 2 with a btnCount of 3 and button 1 gives 7. It then rebuilds the info buttons so repeated
	/// clicks never stack Open buttons. The Open button is grayed when the box cannot be taken.
	/// </summary>
	private	void	WeekendBtnEvent(int indexId)
	{
		SetBonusBoxLight(indexId);
		selectedBoxId = curPage * InstancePanel2Opt4.btnCount + indexId;
		SetBonusBoxDesc(selectedBoxId);
		AddCloseButton();

		// The handler reads selectedBoxId when clicked, not now, so a later reset to -1 changes
		// which box it tries to open.
		GameObject btn = info.AddButton(btOpen, delegate(int index)
			{
				OpenBonusBox(selectedBoxId);
			});
		if (ActivitySceneM.CanGetBonusBox(selectedBoxId))
		{
			GrayCtr.StopGray(btn);
		}
		else
		{
			GrayCtr.StartGray(btn);
		}
	}

    /// <summary>
    /// 自动选择宝箱，主要在额外宝箱获得后调用这个事件
    /// </summary>
    public  void    SelectBonusBox()
    {
        if (selectedBoxId > 0)
        {
            this.WeekendBtnEvent(selectedBoxId - curPage * InstancePanel2Opt4.btnCount);
        }
    }

    /// <summary>
    /// 设置周末活动宝箱光特效
    /// </summary>
    private void    SetBonusBoxLight(int index)
    {
        if (weekendOpt == null || weekendOpt.btn1 == null || weekendOpt.btn2 == null || weekendOpt.btn3 == null)
        {
            return;
        }

        Vector3 smSize1 = new Vector3(105, 93, 1);
        Vector3 baseSize1 = new Vector3(115, 102, 1);
        Vector3 smSize2 = new Vector3(125, 106, 1);
        Vector3 baseSize2 = new Vector3(137, 117, 1);
        if (weekendOpt.btn1.mainTexture != null)
        {
            if (weekendOpt.btn1.mainTexture.name == "Weekend_1")
            {
                weekendOpt.btn1.transform.localScale = index == 1 ? baseSize1 : smSize1;
            }
            else
            {
                weekendOpt.btn1.transform.localScale = index == 1 ? baseSize2 : smSize2;
            }
            
        }
        if (weekendOpt.btn2.mainTexture != null)
        {
            if (weekendOpt.btn2.mainTexture.name == "Weekend_2")
            {
                weekendOpt.btn2.transform.localScale = index == 2 ? baseSize1 : smSize1;
            }
            else
            {
                weekendOpt.btn2.transform.localScale = index == 2 ? baseSize2 : smSize2;
            }
        }
        if (weekendOpt.btn3.mainTexture != null)
        {
            if (weekendOpt.btn3.mainTexture.name == "Weekend_3")
            {
                weekendOpt.btn3.transform.localScale = index == 3 ? baseSize1 : smSize1;
            }
            else
            {
                weekendOpt.btn3.transform.localScale = index == 3 ? baseSize2 : smSize2;
            }
            
        }

        if (weekendOpt.btn1.gameObject.GetComponent<TextureScaleFade>() != null)
        {
            weekendOpt.btn1.gameObject.GetComponent<TextureScaleFade>().timeSpace = index == 1 ? InstancePanel2Opt4.waitShineTimeSpan : InstancePanel2Opt4.shineTimeSpan;
        }
        if (weekendOpt.btn2.gameObject.GetComponent<TextureScaleFade>() != null)
        {
            weekendOpt.btn2.gameObject.GetComponent<TextureScaleFade>().timeSpace = index == 2 ? InstancePanel2Opt4.waitShineTimeSpan : InstancePanel2Opt4.shineTimeSpan;
        }
        if (weekendOpt.btn3.gameObject.GetComponent<TextureScaleFade>() != null)
        {
            weekendOpt.btn3.gameObject.GetComponent<TextureScaleFade>().timeSpace = index == 3 ? InstancePanel2Opt4.waitShineTimeSpan : InstancePanel2Opt4.shineTimeSpan;
        }

        weekendOpt.btn1.alpha = index == 1 ? 1 : InstancePanel2Opt4.initAlpha;
        weekendOpt.btn2.alpha = index == 2 ? 1 : InstancePanel2Opt4.initAlpha;
        weekendOpt.btn3.alpha = index == 3 ? 1 : InstancePanel2Opt4.initAlpha;

        //异常处理，主动取消选择状态
        if (index == 0)
        {
            selectedBoxId = -1;
        }
    }

    private void    SetBonusBoxDesc(int boxId)
    {
		// The box text comes from a script formula given the box id and two flags: whether the box
		// can be opened and whether its bonus was already taken.
		string desc = ScriptM.Formula<string>("CALC_WEEKEND_BONUS_BOX_DESC", boxId, ActivitySceneM.CanOpenBonusBox(boxId), ActivitySceneM.HasGetWeekendBonus(boxId));
		info.UpdateText(desc);
    }

    /// <summary>
    /// Does nothing when the box cannot be taken. Missing chips are bought with gems: for example,
    /// cost 10, 4 chips held and a rate of 5 give 6 missing chips and 30 gems. The gem balance is
    /// checked only when the dialog is confirmed; if short, the recharge dialog opens instead of
    /// sending the command.
    /// </summary>
    private void    OpenBonusBox(int id)
    {
        if (ActivitySceneM.CanGetBonusBox(id))
        {
            int cost = ActivitySceneM.GetBonusBoxCost(id);
            int chip = ME.user.QueryAttrib("weekend_chip");
            if (cost > chip)
            {
                int lackChip = cost - chip;
                int gemCost = lackChip * ActivitySceneM.GetBonusBoxGemRate(id);
                MenuFactory.ShowBoolDialog(string.Empty, string.Format(L.InstancePanel2_24, lackChip, gemCost),
                    delegate(GameObject btn)
                    {
                        if (gemCost > ME.user.QueryGem())
                        {
                            MenuFactory.ShowRechargeDialog();
                            return;
                        }
                        Logic.Operation.CmdGetActivityBoxBonus.Go("weekend", id);
                    });
            }
            else
            {
                Logic.Operation.CmdGetActivityBoxBonus.Go("weekend", id);
            }
        }
    }

    /// <summary>
    /// 设置剩余拼图可领取的时间
    /// </summary>
    private void    UpdateJigsawTime()
    {
        if (lblJigsawTime != null)
        {
            TimeSpan ts = Logic.GameUtil.GetTimeSpan(Logic.ActivityM.festivalActivityEndTime);
            if (ts.Days >= 1)
            {
                this.lblJigsawTime.text = string.Format(L.InstancePanel2_21, ts.Days, ts.Hours , "[d9d9d9]");
            }
            else if (ts.Hours >= 1)
            {
                this.lblJigsawTime.text = string.Format(L.InstancePanel2_22, ts.Hours, ts.Minutes , "[d9d9d9]");
            }
            else if (ts.Seconds >= 0)
            {
                this.lblJigsawTime.text = string.Format(L.InstancePanel2_23, ts.Minutes, ts.Seconds , "[d9d9d9]");
            }
            else
            {
                this.lblJigsawTime.text = string.Empty;
            }
        }
    }

    /// <summary>
    /// 国庆拼图活动拼图碎片用
    /// </summary>
    private void    OpenNationalJigsaw(int suitID)
    {
        // Opens the jigsaw UI under the full-screen hard point and starts it on the given suit.
        FullScreenUICtr.Open("prefabs/Jigsaw/Jigsaw",
			prefab =>
			{
				GameObject fullScreenHardPoint = FullScreenHardPoint.instance.gameObject;
				GameObject jigsaw = GameObjectLoader.Instantiate(prefab, fullScreenHardPoint.transform);
				jigsaw.GetComponent<JigsawUI>().InitGrid(suitID);
			});
    }

	/// <summary>
	/// Shared by AutoOpenMoor and the moor buttons. It only loads and places the prefab, with no
	/// further initialisation, unlike the jigsaw path.
	/// </summary>
	private	static	void	MoorOpen(string path)
	{
		FullScreenUICtr.Open(path,
			prefab =>
			{
				GameObject fullScreenHardPoint = FullScreenHardPoint.instance.gameObject;
				GameObjectLoader.InstantiateLayer(prefab, fullScreenHardPoint.transform);
			});
	}

	/// <summary>
	/// Reads the static instance's data rather than this object's. It returns true only when every
	/// round passes the status check, so an empty round list also gives true.
	/// </summary>
	public	bool	GetAllTreature()
	{
		for (int i = 0; i < instance.data.rounds.Count; i++)
		{
			if (!instance.data.rounds[i].CheckStatus(L.InstancePanel2Opt_4, 2))
			{
				return	false;
			}
		}
		return	true;
	}

	private	void	ExchangeBtnClick(GameObject sender)
	{
		// Downloads the shop prefab at high priority and places it under the scene object named
		// "Model"; if no such object exists, nothing is shown.
		ResourceCtr.DownLoad("prefabs/instance/ui_InstanceShop", delegate(UnityEngine.Object prefab)
			{
				GameObject model = GameObject.Find("Model");
				if (model == null)
				{
					return;
				}
				GameObjectLoader.InstantiateLayer(prefab as GameObject, model.transform);

			}, ResourceCtr.PRIORITY.HIGHT);
	}
}
