/*
 * Drives the full-screen layer-selection panel for the tower instance type. Show opens the prefab
 * once and then calls Init, which builds the panel data for one layer, picks one of two pages of
 * three DemonCityItem slots plus a DemonTreasureItem, chooses a default selection and calls
 * Redraw. Awake wires the shared info panel, the title, the arrows and the data triggers, and
 * Redraw reruns when "ins_bonus" changes. Items reach back through the static instance to drive
 * selection, the info-panel buttons and the title, so instance must be set before any item reacts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DemonCity : MonoBehaviour
{
    /// <summary>
    /// Number of layer slots per page; it also converts a layer index to steps, since each layer
    /// covers three steps.
    /// </summary>
    public const int pageSize = 3;
    /// <summary>
    /// Set inside the deferred Awake callback and read by the item classes, so it stays null until
    /// that callback has run.
    /// </summary>
    public static DemonCity instance;
    public Texture iconMoney;
    public Texture iconGem;
    public Texture iconTitle;
    public Texture iconVigor;
    public Texture btBack;
    public Texture btEnter;
    public Texture btContinue;
    public Texture btBonus;
    public Texture btTreasure;
    public List<Texture> btBonusList;
    public List<Texture> tagList = new List<Texture>();

    public UISprite ExtrasBtn;
    public CButton lArraw, rArraw;
    /// <summary>
    /// Slot to preselect on the next Init when the teleport status names one of its rounds; Init
    /// resets it to -1 after using it.
    /// </summary>
    public static int lastIndex = -1;
    private int layerIndex;

    public InstancePanel_Data data;
    [HideInInspector]
    public string instanceName;

    /// <summary>
    /// Index into items, or -1 when no layer slot is selected.
    /// </summary>
    private int selectedIndex = -1;
    [HideInInspector]
    public List<GameObject> items;  // 左右两页中的任意一页

    /// <summary>
    /// Holds eight entries in this layout: 0-2 are the page-0 slots, 3-5 the page-1 slots, and 6
    /// and 7 the treasure entries for pages 0 and 1.
    /// </summary>
    public List<GameObject> allItems;
    public DemonTreasureItem curTreasure;
    public GameObject page0;
    public GameObject page1;

    [HideInInspector]
    public ScrollInfoPanel info;
    [HideInInspector]
    public CommonTitle title;



    /// <summary>
    /// 显示恶魔城主界面，实现层级替换
    /// 传入参数规范(string)instanceName
    /// </summary>
    /// <param name="instanceName"></param>
    public static void Show(string instanceName)
    {
        // An empty name is ignored, so nothing opens or reinitialises.
        if (string.IsNullOrEmpty(instanceName))
            return;

        // 禁用模型
        Logic.ME.SetModelPos(-1, Vector3.zero, Vector3.zero);

        // 如果panel还不存在，此时忽略show，后面awake调用时会补上show
        if (instance == null)
        {
            // On first use the prefab is loaded and placed under the full-screen hard point, and
            // then Show runs again for the same name.
            FullScreenUICtr.Open("prefabs/DemonCity/DemonCity", delegate(GameObject prefab)
            {
                var hardPoint_FullScreenUI = FullScreenHardPoint.instance.gameObject;
                GameObject g = GameObjectLoader.Instantiate(prefab, hardPoint_FullScreenUI.transform);
                Show(instanceName);
                return;
            });

            return;
        }
        // With the panel already open, only its contents are rebuilt, so arrow paging reuses this
        // object.
        if (instance != null)
            instance.Init(instanceName);
    }

    public static void Hide()
    {
        if (instance != null)
            UnityEngine.Object.Destroy(instance.gameObject);
    }

    /// <summary>
    /// Setting this pushes the selection to every slot on the current page. Any value other than -1
    /// also clears the treasure selection. Assigning the current value again repaints every slot
    /// and rebuilds the info buttons.
    /// </summary>
    public int Selected
    {
        get
        {
            return selectedIndex;
        }
        set
        {
            selectedIndex = value;
            for (int i = 0; i < items.Count; i++)
            {
                if (i != selectedIndex)
                    items[i].GetComponent<DemonCityItem>().Select = false;
                else
                    items[i].GetComponent<DemonCityItem>().Select = true;
            }
			if (selectedIndex != -1 && curTreasure != null)
				curTreasure.Select = false;
        }
    }

    private void Awake()
    {
        // Deferred through Scheduler, so instance, info and title are still null when Awake
        // returns.
        Scheduler.Call(delegate()
                             {
                                 DemonCity.instance = this;

                                 // 初始化右侧信息栏
                                 var prefab = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/InfoPanel");
                                 var g = GameObjectLoader.InstantiateLayer(prefab, transform);
                                 info = g.GetComponent<ScrollInfoPanel>();
                                 // The entry order in the info panel follows these two calls.
                                 info.AddAttribInfo("money", iconMoney);
                                 info.AddAttribInfo("gem", iconVigor);
                                 // Puts the back button on first, before any slot adds its own
                                 // buttons.
                                 AddCloseButton();

                                 // 初始化标题
                                 prefab = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/Title");
                                 g = GameObjectLoader.InstantiateLayer(prefab, transform);
                                 title = g.GetComponent<CommonTitle>();

                                 // 监听恶魔城爬塔层数变化
                                 Logic.ME.user.dbase.RegisterTriggerField(GetInstanceID().ToString(), new[] { "ins_bonus" }, new Task(delegate
                                     {
                                         if (instance != null)
                                             Redraw();
                                     }));

                                 // 处理箭头按钮
                                 lArraw.ClickHandler += (sender) => OnPageUp();
                                 rArraw.ClickHandler += (sender) => OnPageDown();
                                 // Skipped while instanceName is empty; Show's own call to Init
                                 // fills the panel in that case.
                                 if (!string.IsNullOrEmpty(instanceName))
                                     Init(instanceName);

                                 if (ExtrasBtn != null)
                                     ExtrasBtn.GetComponent<CButton>().ClickHandler += sender => ExtrasEvent();
                                 
                                 // When the task log updates, the current selection is assigned to
                                 // itself so the slot buttons and texts are rebuilt.
                                 Logic.MsgM.RegisterDoneHook("MSG_TASK_LOG_UPDATE", gameObject.GetInstanceID().ToString(), (cmd, para) => Selected = selectedIndex);

                                 // 监听恶魔城界面Hint
                                 Logic.ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString(), new[] { "jigsaw_suit", "sublimed" },
                                     new Task(delegate { SetExtrasHint(); }));

                                 // 帮助
                                 Coroutine.DispatchService(HelpDialogUI._Show(GetType().ToString(), gameObject), null);
                             });
    }

    private void OnDestroy()
    {
        Scheduler.Call(delegate()
                             {
                                 Logic.ME.user.dbase.RemoveTriggerField(GetInstanceID().ToString());
                                 Logic.ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString());
                                 Logic.MsgM.RemoveDoneHook("MSG_TASK_LOG_UPDATE", gameObject.GetInstanceID().ToString());
                             });
    }


    /// <summary>
    /// Takes the layer's name. Example: layer index 3 is odd, so page 1 is used, the slots are
    /// allItems[3..5] and the treasure entry is allItems[7].
    /// </summary>
    private void Init(string instance)
    {
        data = new InstancePanel_Data(instance, Logic.InstanceM.InstanceType.DEMONCITY);
        List<string> layers = Logic.DemonCityM.Layers;
        layerIndex = layers.IndexOf(data.EnName);
        int pageIndex = layerIndex % 2 > 0 ? 1 : 0;
        SwithchPanel(pageIndex);

        for (int i = 0; i < pageSize; i++)
        {
            GameObject g = items[i];
            g.GetComponent<DemonCityItem>().Init(instance, i);

            //检查是否打开层道具界面
            var strrno = "";
            // The teleport status is queried once per slot; a slot matches when its round name
            // ("<instance>_<i>") resolves to the name stored in the status.
            var value = Logic.StatusM.QueryCondition(Logic.ME.user, "INSTANCE_TELEPORT");
            if (value != null)
                strrno = value.AsMapping["name"].AsString;
            if (!String.IsNullOrEmpty(strrno) && (strrno == Logic.InstanceM.GetNameCN(instance + "_" + i)))
                lastIndex = i;
        }
        GameObject obj = allItems[pageIndex == 0 ? 6 : 7];
        if (obj != null)
        {
            curTreasure = obj.GetComponent<DemonTreasureItem>();
            curTreasure.Init(instance, 1);
        }
        // With no teleport target, the text and the extra info buttons from an earlier selection
        // are cleared.
        if (lastIndex == -1)
        {
            info.UpdateText(string.Empty);

            if (info.isExsitButton(2))
                info.ClearButton(2);
            if (info.isExsitButton(1))
                info.ClearButton(1);
        }

        // 初始化默认可挑战的层
        Selected = -1;
        if (lastIndex >= 0)
        {
            Selected = lastIndex;
            lastIndex = -1;
        }
        else
        {
            // 默认选中最后一个可挑战的层
            for (int i = items.Count - 1; i >= 0; i--)
            {
                DemonCityItem g = items[i].GetComponent<DemonCityItem>();
                if (g.data.EnterEnable)
                {
                    // 超过当前最大进度，而小于最高层的层视为暂时不可挑战
                    if (g.data.step > Logic.DemonCityM.MaxStep && g.data.step != Logic.DemonCityM.HighestStep)
                        continue;

                    if (Logic.DemonCityM.CanFight(g.data.step))
                    {
                        Selected = g.data.index;
                        break;
                    }
                }
            }
        }

        // 更新回调状态
        instanceName = instance;

        // Last step of the layer; for example layer index 1 gives 6. A layer missing from Layers
        // gives index -1, which makes this 0 and skips the extras button.
        int index = (layerIndex + 1) * pageSize;
        if (index > 0)
            SetExtras(index);

        Redraw();
    }

    /// <summary>
    /// Takes the sprite for the extras button from that step. An empty name keeps the current
    /// sprite.
    /// </summary>
    private void SetExtras(int step)
    {
        string iconName = Logic.DemonCityM.GetBtnName(step);
        if (!string.IsNullOrEmpty(iconName))
            ExtrasBtn.spriteName = iconName;
        SetExtrasHint();
    }

    private void SetExtrasHint()
    {
        // First step of the layer, for example 4 for layer index 1. ExtrasEvent uses the same
        // step.
        int step = 1 + layerIndex * pageSize;
        int suitID = Logic.DemonCityM.GetJigsawSuitID(step);
        bool isSublime = Logic.DemonCityM.GetIsSublime(step);
        if (ExtrasBtn != null)
        {
            // Shows the hint effect when the layer has a jigsaw suit whose effect is due, or when
            // it is a sublime layer and the user's "sublimed" attribute is not yet positive.
            if ((suitID > 0 && Logic.DemonCityM.IsShowJigsawEffect(suitID)) || (isSublime && Logic.ME.user.QueryAttrib("sublimed") <= 0))
                EffectHintTool.Get(ExtrasBtn.gameObject).AttachEffect("EffectPrefabs/ef_ui_008_2", ExtrasBtn.transform.parent, ExtrasBtn.transform.localPosition, new Vector3(1.1f, 0.85f, 1f));
            else
                EffectHintTool.Get(ExtrasBtn.gameObject).DetachEffect();
        }
    }

    private void ExtrasEvent()
    {
        int step = 1 + layerIndex * pageSize;
        string functionName = Logic.DemonCityM.GetFunctionName(step);
        // With no function name, the jigsaw view opens if the layer has a suit, and otherwise
        // nothing happens. The name "sublime" opens the growth view, and any other name shows a
        // message.
        if (string.IsNullOrEmpty(functionName))
        {
            int suitID = Logic.DemonCityM.GetJigsawSuitID(step);
            if (suitID > 0)
            {
                ResourceCtr.DownLoad("prefabs/Jigsaw/Jigsaw",
                    delegate(UnityEngine.Object prefab)
                    {
                        // The view is parented under the GameObject with this name. If that object
                        // is missing, the loaded prefab is dropped.
                        GameObject fg = GameObject.Find("新界面");
                        if (fg == null)
                            return;
                        GameObject obj = GameObjectLoader.InstantiateLayer(prefab as GameObject, fg.transform);
                        if (obj != null && obj.GetComponent<JigsawUI>() != null)
                            obj.GetComponent<JigsawUI>().InitGrid(suitID);
                    }, ResourceCtr.PRIORITY.HIGHT);
            }
        }
        else if (functionName == "sublime")
            ResourceCtr.DownLoad("prefabs/PetStore/PetGrowth",
                delegate(UnityEngine.Object prefab)
                {
                    GameObject fg = GameObject.Find("新界面");
                    if (fg == null)
                        return;
                    GameObjectLoader.InstantiateLayer(prefab as GameObject, fg.transform);
                }, ResourceCtr.PRIORITY.HIGHT);
        else
            MessageM.ShowMessage(L.DemonCity_7);
    }

    /// <summary>
    /// Rebuilds items from allItems; index 1 takes slots 3-5. Only the matching page object stays
    /// active.
    /// </summary>
    private void SwithchPanel(int index)
    {
        items = new List<GameObject>();
        for (int i = 0; i < pageSize; i++)
        {
            int j = i + index * pageSize;
            items.Add(allItems[j]);
        }

        if (page0 != null)
            page0.SetActive(index == 0);
        if (page1 != null)
            page1.SetActive(index == 1);
    }

    private void Redraw()
    {
        title.SetTitle(iconTitle, data.CnName, "");

        data.UpdateRounds();
        // Self-assignment repaints slot and treasure states after UpdateRounds refreshes the round
        // data.
        Selected = Selected;

        // 重绘周围奖励状态
        InstancePass[] gPasses = U3DUtil.GetComponentsInChildren<InstancePass>(gameObject);
        foreach (InstancePass gPass in gPasses)
            gPass.Redraw();

        // 处理左右箭头按钮
        var layers = Logic.DemonCityM.Layers;
        var fightedLayers = Logic.DemonCityM.FightedLayers;
        // The left arrow hides on the first layer and the right arrow hides on the last layer of
        // the full layer list.
        if (layers.IndexOf(data.EnName) == 0)
            lArraw.gameObject.SetActive(false);
        else
            lArraw.gameObject.SetActive(true);
        if (layers.IndexOf(data.EnName) == layers.Count - 1)
            rArraw.gameObject.SetActive(false);
        else
            rArraw.gameObject.SetActive(true);

        int index = fightedLayers.IndexOf(data.EnName);
        // Uses the first step of the next layer. For fought-layer index 1 this is step 7, and a
        // layer that is not yet fought gives index -1 and step 1.
        var mainline = Logic.DemonCityM.GetMainline((index + 1) * pageSize + 1);
        // The arrow stays visible but is greyed when paging down would be refused; OnPageDown
        // applies the same two checks.
        if (fightedLayers.IndexOf(data.EnName) == fightedLayers.Count - 1 || !Logic.DemonCityM.CanEnterNext(fightedLayers.Count, mainline))
            rArraw.GetComponent<UISlicedSprite>().spriteName = "箭头（置灰）";
        else
            rArraw.GetComponent<UISlicedSprite>().spriteName = "箭头";
    }

    /// <summary>
    /// Clears every info-panel button and adds back only the return button. Slot selection calls
    /// this before adding its own buttons, so buttons never pile up.
    /// </summary>
    public void AddCloseButton()
    {
        info.ClearButton();
        info.AddButton(btBack, (index) =>
        {
            WorldMapControl.lastInstance = string.Empty;
            DemonCity.Hide();
            WorldMapControl.isRePlaySound = false;
            WorldMapControl.Show();
        });
    }

    /// <summary>
    /// Can step back through any layer in Layers.
    /// </summary>
    private void OnPageUp()
    {
        List<string> layers = Logic.DemonCityM.Layers;
        int index = layers.IndexOf(data.EnName);
        if (index == 0)
            return;

        Show(layers[index - 1]);
    }

    /// <summary>
    /// Moves forward only within FightedLayers, and refuses the last fought layer or a next layer
    /// whose mainline requirement is not met.
    /// </summary>
    private void OnPageDown()
    {
        List<string> layers = Logic.DemonCityM.FightedLayers;
        int index = layers.IndexOf(data.EnName);
        if (index == layers.Count - 1)
        {
            MessageM.ShowMessage(L.DemonCity_2);
            return;
        }

        var mainline = Logic.DemonCityM.GetMainline((index + 1) * pageSize + 1);
        if (!Logic.DemonCityM.CanEnterNext(layers.Count, mainline))
        {
            MessageM.ShowMessage(string.Format(L.DemonCity_3, mainline));
            return;
        }

        Show(layers[index + 1]);
    }

    /// <summary>
    /// Counts completed rounds in the current layer, or 0 before Init has run.
    /// </summary>
    public int GetTreatureCount()
    {
        if (data != null)
            return data.NormalProgress;
        else
            return 0;
    }
}
