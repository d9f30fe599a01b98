/*
 * Shows the abyss floor-selection screen and keeps it in step with the player's data. Show opens
 * the prefab once and afterwards routes each call to Init on the single live instance. Init loads
 * the floor data, binds one AbyssAdventureItem per round and picks a starting selection. Redraw
 * refreshes the title, the rounds, every item's highlight and the page arrows. Awake registers a
 * trigger on the "ins_bonus" field that calls Redraw, and OnDestroy removes it under the same key.
 * The static instance is shared with every item, which reads its data, info panel and textures.
 */
using UnityEngine;
using System.Collections.Generic;
using Logic;

public class AbyssAdventure : MonoBehaviour
{
	// 挂载UI本身
	static public AbyssAdventure instance;

	// 需要资源
	public Texture iconMoney;
	public Texture iconGem;
	public Texture iconTitle;
	public Texture iconVigor;
	public Texture btBack;
	public Texture btEnter;
	public Texture btContinue;
	public Texture btBonus;
	public List<Texture> btBonusList;
	public List<Texture> tagList = new List<Texture>();

    public CButton lArraw;
    public CButton rArraw;

	public InstancePanel_Data data;
	public string instanceName;

	public List<GameObject> items;

	[HideInInspector]
	public ScrollInfoPanel info;
	[HideInInspector]
	public CommonTitle title;

	int selectedIndex = -1;
	#region 通天塔新功能：快速移动到用户当前所在的层数
	public static int lastIndex = -1;
	#endregion
	/// <summary>
	/// 显示副本选择面板
	/// </summary>
	/// <param name="instanceName">Instance name.</param>
	static public void Show(string instanceName)
	{  
		// A null or empty name leaves the screen unchanged.
		if (string.IsNullOrEmpty(instanceName))
		{
			return;
		}

		Logic.ME.SetModelPos(-1, Vector3.zero, Vector3.zero);

		//关卡选择界面还没有被创建
		if (instance == null)
		{
			// On first use the prefab is loaded and placed under the full-screen hard point, then
			// Show runs again so that it takes the Init path once Awake has set instance.
			FullScreenUICtr.Open("prefabs/pathing/AbyssAdventure", (GameObject prefab) => {
				GameObject fsPanel = FullScreenHardPoint.instance.gameObject;
                GameObjectLoader.Instantiate(prefab, fsPanel.transform);
                AbyssAdventure.Show(instanceName);
			});
		}
		//关卡选择界面已经被创建
		else
		{
			if (instance != null)	instance.Init(instanceName);
		}
	}

    static public void Hide()
	{            
		if (instance != null)
		{
			Destroy(instance.gameObject);
		}
	}

	// 被选中一个index
	public int Selected
	{
		get
		{
			return selectedIndex;
		}
		set
		{
			// Exactly one item, the one at this index, is marked selected; a value of -1 or one
			// past the end deselects every item.
			selectedIndex = value;
			for (int i = 0; i < items.Count; i++)
			{
				if (i != selectedIndex)
				{
					items[i].GetComponent<AbyssAdventureItem>().Select = false;
				}
				else
				{
					items[i].GetComponent<AbyssAdventureItem>().Select = true;
				}
			}
		}
	}

	void Awake()
	{
        Scheduler.Call(() =>
        {
            // The info panel must exist before AddCloseButton runs, because that method clears and
            // fills info's buttons.
            instance = this;
            
            GameObject go = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/Background");
            GameObjectLoader.InstantiateLayer(go, transform);
            
            go = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
            GameObject infoPanel = GameObjectLoader.InstantiateLayer(go, transform);
            info = infoPanel.GetComponent<ScrollInfoPanel>();
            info.AddAttribInfo("money", iconMoney);
            info.AddAttribInfo("gem", iconVigor);

            AddCloseButton();

            go = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/Title");
            GameObject titlePanel = GameObjectLoader.InstantiateLayer(go, transform);
            title = titlePanel.GetComponent<CommonTitle>();

            // The key is this component's instance ID, so OnDestroy can remove exactly this
            // trigger.
            ME.user.dbase.RegisterTriggerField(GetInstanceID().ToString(),
                 new string[] { "ins_bonus" }, new Task((object para, object[] list) =>
                 {
                     if (instance != null)
                     {
                         Redraw();
                     }
                 }));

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

    void OnDestroy()
    {
        Scheduler.Call(() =>
        {
            ME.user.dbase.RemoveTriggerField(GetInstanceID().ToString());
        });
    }

    void Init(string instance)
    {	
		// 加载副本数据
		data = new InstancePanel_Data(instance, InstanceM.InstanceType.ABYSS);
		// items must hold at least RoundCount entries, because each round i is bound to items[i].
		for (int i = 0; i < data.RoundCount; i++)
		{
			GameObject item = items[i];
			item.GetComponent<AbyssAdventureItem>().Init(instance, i);

			#region 通天塔功能更新: 快速进入当前层
			string currentRnn = "";
			Logic.LPC.LPCValue value = Logic.StatusM.QueryCondition(Logic.ME.user, "INSTANCE_TELEPORT");
			if (value != null)
			{
				currentRnn = value.AsMapping["name"].AsString;
			}
				
			// 判断当前玩家所在层是否为遍历的层数--初始化当前层级为玩家的层数
			if(!string.IsNullOrEmpty(currentRnn) && currentRnn.Equals(Logic.InstanceM.GetNameCN(instance+"_"+i)))
			{
				lastIndex = i;	// 当前玩家层数
			}
			#endregion
		}

		// 设置上次层数功能
		#region 通天塔新功能：快速移动到用户当前所在的层数
		if(lastIndex >= 0)
		{
			Selected = lastIndex;
			lastIndex = -1;	//reset 为下次新手进入做准备
		}
		#endregion
		else
		{
			// With no remembered floor, the highest-indexed item that can be entered is selected.
			for (int i = items.Count-1; i >= 0; i--)
			{
				AbyssAdventureItem item = items[i].GetComponent<AbyssAdventureItem>();
				if (item.data.EnterEnable)
				{
					Selected = item.data.index;
					break;
				}
			}
		}
		this.instanceName = instance;
		Redraw();
	}

	void Redraw()
	{
		// 设置标题
		title.SetTitle(iconTitle, data.CnName, string.Empty);
		// 更新tower信息
		data.UpdateRounds();

		// Assigning the property to itself re-runs the setter after UpdateRounds, so the selected
		// item rebuilds its buttons and info from fresh data.
		Selected = Selected;

        foreach (InstancePass child in U3DUtil.GetComponentsInChildren<InstancePass>(gameObject))
        {
            child.Redraw();
        }

        List<string> allAbyss = AbyssM.Layers;
        List<string> allAbyss_fighted = AbyssM.FightedLayers;

        // The left arrow is hidden on the first layer of the full list. The right arrow is hidden
        // on its last layer, and it is greyed when this is the last layer already fought.
        if ( allAbyss.IndexOf(data.EnName) == 0)
        {
            lArraw.gameObject.SetActive(false);
        }
        else
        {
            lArraw.gameObject.SetActive(true);
        }

        if (allAbyss.IndexOf(data.EnName) == allAbyss.Count - 1)
        {
            rArraw.gameObject.SetActive(false);
        }
        else
        {
            rArraw.gameObject.SetActive(true);
        }

        if (allAbyss_fighted.IndexOf(data.EnName) == allAbyss_fighted.Count - 1)
        {
            rArraw.GetComponent<UISlicedSprite>().spriteName = "箭头（置灰）";
        }
        else
        {
            rArraw.GetComponent<UISlicedSprite>().spriteName = "箭头";
        }
    }
	
	public void AddCloseButton()
	{
        // Clearing first keeps repeated calls from stacking buttons; item selection relies on this
        // to rebuild the button row.
        info.ClearButton();
        info.AddButton(btBack, delegate(int index)
        {
            WorldMapControl.lastInstance = string.Empty;
            Hide();
            WorldMapControl.isRePlaySound = false;
            WorldMapControl.Show();
        });
	}

    void OnPageUp()
    {
        // Paging back steps through all layers, while paging forward steps only through fought
        // layers.
        List<string> All = AbyssM.Layers;
        int index = All.IndexOf(data.EnName);
        if (index == 0)
        {
            return;
        }
        Show(All[index - 1]);
    }

    void OnPageDown()
    {
        List<string> All_fighted = AbyssM.FightedLayers;
        int index = All_fighted.IndexOf(data.EnName);
        if (index == All_fighted.Count - 1)
        {
            return;
        }
        Show(All_fighted[index + 1]);
    }
}
