/*
 * Runs the full-screen world map screen. It pairs each tab button with a WorldMap page view and
 * lets the player page through the selected map with the left and right arrows or with swipes. The
 * static Show method opens or reactivates the UI, then reopens the instance panel named by
 * lastInstance. Hide, Back2MainCity and LeaveThenEnter move the player out of the world map,
 * instances or task instances. Awake and Start pass InitOnWake and JumpPage to Scheduler.Call.
 * JumpPage reads maps, so it depends on InitOnWake having filled it first. The static fields
 * outlive any single UI object, and a disconnect handler resets them to their defaults.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Logic;
using System;
using static Logic.Operation;
using Client;
using Logic.LPC;

/// <summary>
/// 剧情推图界面控制UI预设体名:WorldMapUI
/// </summary>
public class WorldMapControl : MonoBehaviour
{
    #region Field

    /// <summary>
    /// Set by InitOnWake. Show and Hide use it to tell whether the UI has already been
    /// instantiated.
    /// </summary>
    public static WorldMapControl singleton;

    private string   _enterMapName = string.Empty;
    /// <summary>
    /// Set from outside before Show, for example by WorldMapOpenStandalon.AutoOpen. JumpPage
    /// consumes it to open the Hell tab and then clears it.
    /// </summary>
    public static bool isTaskInstance = false;
    /// <summary>
    /// Consumed by JumpPage to open the Moor tab, or the Hell tab when Moor is disabled. Show also
    /// clears it when lastInstance is Thousands.
    /// </summary>
    public static bool isSearchInstance = false;
    public bool isEnterRoom;
    /// <summary>
    /// Lets the ChargeBefore dialog in Show appear only once. It is cleared when that dialog is
    /// instantiated and is not reset on disconnect.
    /// </summary>
    public static bool isChargeBefore = true;
    /// <summary>
    /// Once set, the qualifying sign-up message in Show is never repeated. The disconnect handler
    /// does not reset it either.
    /// </summary>
    public static bool isQualifyingBefore = false;
    /// <summary>
    /// Name of the instance whose panel Show reopens. It is cleared by Back2MainCity, the return
    /// button and a disconnect.
    /// </summary>
    public static string lastInstance = string.Empty;
    public static bool isRePlaySound = true;
    static string _myRoomName = string.Empty;

    public CButton btnHell;     // 恶魔大陆
    public CButton btnMain;     // 黑暗禁地
    public CButton btnMoor;     // 荒野
    public CButton btnPlanes;   // 战域
    public CButton btnActivity; //活动
    public CButton btnEtile;    // 魔王之塔

    public CButton btnReturn;
    public CButton btnLeftArrow;
    public CButton btnRightArrow;
    

    public GameObject NodeHellParent;
    public GameObject NodeMainLineParent;
    public GameObject NodeMoorParent;
    public GameObject NodePlanesParent;
    public GameObject NodeActivityParent;
    public GameObject NodeEliteParent;

    /// <summary>
    /// Filled in InitOnWake in the order Hell, Main, Moor, Planes, Activity, Elite. GetLastMap and
    /// GetLastBtn walk it in that insertion order to turn lastIndex into an entry.
    /// </summary>
    private Dictionary<CButton, WorldMap> maps = new Dictionary<CButton, WorldMap>();
    /// <summary>
    /// Button whose Mask child is currently shown. SetSelectedMask hides that mask before
    /// highlighting a new button.
    /// </summary>
    public static CButton lastSelectedBtn;
    /// <summary>
    /// Map currently open. OpenMapBy closes it before opening another, and SetBtnEnable and the
    /// arrow handlers compare it against the entries in maps.
    /// </summary>
    public static WorldMap lastMap;
    /// <summary>
    /// Also serves as the position in maps that GetLastMap and GetLastBtn look up.
    /// </summary>
    public static int lastIndex = 1;    //0恶魔,1黑暗,2荒野,3战域,4活动,5魔王之塔

    #endregion

    #region Properties

    /// <summary>
    /// The value is lower-cased on assignment, so it must be non-null. Readers always see the
    /// lower-case form.
    /// </summary>
    public static string myRoomName
    {
        get
        {
            return _myRoomName;
        }
        set
        {
            _myRoomName = value.ToLower();
        }
    }
    /// <summary>
    /// Lower-cased on assignment in the same way as myRoomName, so null must not be assigned.
    /// </summary>
    public string enterMapName
    {
        get
        {
            return _enterMapName;
        }
        set
        {
            _enterMapName = value.ToLower();
        }
    }

    #endregion

    #region Static and Class

    /// <summary>
    /// Registers a disconnect handler once, the first time the type is used. The handler returns
    /// all navigation state to defaults: no pending instance or search flag, no remembered instance
    /// or room, page 1 on each paged map, no open map, and the main line tab (index 1).
    /// </summary>
    static WorldMapControl()
    {
        Logic.MsgM.eventDisconnect += delegate()
        {
            isTaskInstance = false;
            isSearchInstance = false;
            lastInstance = string.Empty;
            myRoomName = string.Empty;
            WorldMapMainLine.lastMainLinePage = 1;
            WorldMapElite.lastElitePage = 1;
            WorldMapHell.lastHellPage = 1;
            WorldMapMoor.lastMoorPage = 1;
            lastMap = null;
            lastIndex = 1;
        };
    }

    /// <summary>
    /// 隐藏界面，先判断是否在世界地图，若在世界地图，仅关闭，否则先关闭再瞬移
    /// </summary>
    public static void Hide(bool stopSound)
    {
        // With stopSound true the player is actually moved. They go from the world map room back
        // to town, or back to the main city when in a city outside the Pathing scene; otherwise
        // only the full-screen UI is closed. With false, only the existing UI object is
        // deactivated.
        if (stopSound)
        {
            // 还在世界地图中
            if (RoomM.IsWorldMap(AroundM.dbase.Query("current_room/rno", 0)))
                CmdBackTown.Go();
            else if (RoomM.IsInCity() && SceneM.currScene != "Pathing")
                Back2MainCity();
            else
                FullScreenUICtr.Close();
        }
        else
        {
            if (singleton != null) singleton.gameObject.SetActive(false);
        }
           
    }
    /// <summary>
    /// 显示剧情推图界面
    /// </summary>
    public static void Show()
    {
        // 让玩家停下来
        ME.SetModelPos(-1, Vector3.zero, Vector3.zero);

        // Clears the world_map marker that WorldMapOpenStandalon.AutoOpen checks, so that marker
        // does not trigger another automatic open.
        ME.dbase.Delete("world_map");

        // When no UI exists, the prefab is loaded and the callback instantiates it under the
        // full-screen hard point and calls Show again. The rest of this method still runs in this
        // first call as well as in the repeated one.
        if (singleton == null)
            FullScreenUICtr.Open("prefabs/pathing/WorldMapUI", delegate(GameObject prefab)
            {
                GameObject modelLayer = FullScreenHardPoint.instance.gameObject;
                GameObjectLoader.Instantiate(prefab, modelLayer.transform);
                Show();
            });
        else if (singleton != null)
        {
            // 回到世界地图：收起开在它上面的全屏界面
            foreach (Transform screen in singleton.transform.parent)
                if (screen != singleton.transform && screen.name != "Mask") U3DUtil.DelayDestroy(screen.gameObject);
            singleton.gameObject.SetActive(true);
        }
        // Moor progress is shown only when the user's moor_bonus is an array with at least one
        // entry. The callback passed to it does nothing.
        LPCValue moor = Logic.ME.user.Query("moor_bonus");
        if (moor != null && moor.IsArray && moor.AsArray.Count > 0)
        {
            InstanceMoorProgress.ShowMoorProgress(0, delegate()
            {

            });
        }

        // Thousands returns to the activity tab (index 4) instead of reopening a panel. Dropping
        // the search flag makes JumpPage fall through to lastIndex.
        if (lastInstance == "Thousands")
        {
            lastIndex = 4;
            isSearchInstance = false;
        }

        // Any other remembered instance picks a panel type by name: the festival names only while
        // the festival activity is running, then the weekend names, then non-moor instances as
        // Elite or NORMAL, and moor instances last.
        if (!string.IsNullOrEmpty(lastInstance) && lastInstance != "Thousands")
        {
            if (lastInstance == "NationalDay" || lastInstance == "ChristmasDay" || lastInstance == "SpringFestival1" || lastInstance == "SpringFestival2" || 
                lastInstance == "Anniversary1" || lastInstance == "Anniversary2" || lastInstance == "LabourDay")
            {
                if (ActivityM.festivalActivityEndTime > 0 && InstanceM.isFestivalActivity())
                    InstancePanel2.Show(lastInstance, InstanceM.InstanceType.FestivalActivity);
            }
            else if (lastInstance == "Weekendday1" || lastInstance == "Weekendday2" || lastInstance == "Weekendday3" || lastInstance == "Weekendday4")
            {
                InstancePanel2.Show(lastInstance, InstanceM.InstanceType.WEEKEND);
            }
            else if (!InstanceM.isMoorInstance(lastInstance))
            {
                if (InstanceM.IsEliteInstance(lastInstance))
                {
                    InstancePanel2.Show(lastInstance, InstanceM.InstanceType.Elite);
                }
                else
                {
                    InstancePanel2.Show(lastInstance, InstanceM.InstanceType.NORMAL);
                }
            }
            else if (InstanceM.isMoorInstance(lastInstance))
            {
                // For a moor instance, a Show with the panel flag unset only selects the moor tab
                // (index 2) and sets the flag. A later Show, finding the flag set, opens the
                // WILDERNESS panel.
                if (!InstancePanel2.instance.IsOpenInstance)
                {
                    lastIndex = 2;
                    InstancePanel2.instance.IsOpenInstance = true;
                }
                else
                {
                    InstancePanel2.Show(lastInstance, InstanceM.InstanceType.WILDERNESS);
                }
            }
                
        }
        // The reminder needs all three: a conforming level, the SignUp time step, and signUpRound
        // equal to 0.
        if (!isQualifyingBefore)
        {
            if (QualifyingM.IsLevelConform() && QualifyingM.GetTimeStep() == QualifyingTimeStep.SignUp && QualifyingM.signUpRound == 0)
            {
                isQualifyingBefore = true;
                MessageM.ShowMessage(L.QualifyingM_17);
            }
        }
        // The ChargeBefore dialog is offered only to users with no VIP spending, while
        // isChargeBefore is still set. The latest instance score must also be for the
        // L.Instance_ChangeTip instance, with its L.InstanceReport_5 value going from 0 to 1.
        LPCValue v = InstanceM.GetInstanceScore();
        if (VipM.GetUserVipCost() <= 0 && 
            v != null && v.AsMapping["instance"].AsString == L.Instance_ChangeTip && isChargeBefore && v.AsMapping["old_value"].AsMapping[L.InstanceReport_5].AsInt == 0 && v.AsMapping["new_value"].AsMapping[L.InstanceReport_5].AsInt == 1)
        {
            ResourceCtr.DownLoad("prefabs/VipChargeDialog/ChargeBefore", delegate(UnityEngine.Object prefab)
            {
                var modelLayer = GameObject.Find("Model");
                // isChargeBefore is checked again here because several downloads may complete;
                // only the first callback to get here instantiates the dialog.
                if (prefab == null || modelLayer == null || !isChargeBefore)
                {
                    return;
                }
                isChargeBefore = false;
                GameObjectLoader.InstantiateLayer(prefab as GameObject, modelLayer.transform);
            }, ResourceCtr.PRIORITY.HIGHT);
        }
    }
    /// <summary>
    /// Clears lastInstance and leaves wherever the player is, checked in this order: the world map
    /// room goes back to town, a task instance is left by the model room number, an ordinary
    /// instance is teleported out of, and a city room is re-entered. If none of these match, only
    /// the newbie record is written.
    /// </summary>
    public static void Back2MainCity()
    {
        NewBie.RecordNewbieOp("WorldMapControl", "Back2MainCity");
        lastInstance = string.Empty;
        // 还在世界地图中
        if (RoomM.IsWorldMap(AroundM.dbase.Query("current_room/rno", 0)))
            CmdBackTown.Go();
        // 在任务副本 或 武学副本
        else if (TaskInstanceM.IsInTaskInstance())
            CmdLeaveInstance.Go(ME.dbase.Query("model_rno", 0));
        else if (InstanceM.IsInInstance())
            CmdInstanceTeleport.Go();
        // 充值回来
        else if (RoomM.IsInCity())
            MsgCB.DoEnterRoom();
    }

    public delegate void EnterFunc();
    /// <summary>
    /// Runs func once the player is in a city or the world map, leaving any instance first. The
    /// waiting happens in a coroutine started through Coroutine.DispatchService.
    /// </summary>
    public static void LeaveThenEnter(EnterFunc func)
    {
        Coroutine.DispatchService(_LeaveThenEnter(func));
    }

    static IEnumerator _LeaveThenEnter(EnterFunc func)
    {
        // 还在世界地图中
        if (RoomM.IsWorldMap(AroundM.dbase.Query("current_room/rno", 0)))
        {
            // Already on the world map, so func runs at once without waiting a frame.
            func();
            yield break;
        }
        // 先发送离开消息，等到收到RoomChange时，再传
        SceneM.currScene = "WorldMap";
        if (InstanceM.IsInInstance())
        {
            SceneM.currScene = "Pathing";
            CmdInstanceTeleport.Go();
        }
        else if (TaskInstanceM.IsInTaskInstance())
            CmdLeaveInstance.Go(ME.dbase.Query("model_rno", 0),false);

        // Polls once per frame. func is not called until RoomM reports either a city or a world
        // map room.
        while (!RoomM.IsInCity() && !RoomM.IsWorldMap(AroundM.dbase.Query("current_room/rno", 0)))
        {
            yield return null;
        }
        HintM.CheckHellHint();
        // 收到了RoomChange
        func();
    }
    #endregion

    #region IMonoBehaviour
    void Awake()
    {
        Scheduler.Call(InitOnWake);
    }

    void Start()
    {
        Scheduler.Call(JumpPage);
    }

    /// <summary>
    /// Removes the swipe handler that InitOnWake registers under the same key.
    /// </summary>
    void OnDestroy()
    {
        TouchCtr.Remove("WorldMapControl");
    }
    #endregion

    #region Private

    /// <summary>
    /// Sets singleton, wires every tab and arrow button, and builds maps. JumpPage, SetBtnEnable
    /// and the arrow handlers look up maps by button, so they need this to have run.
    /// </summary>
    void InitOnWake()
    {
        singleton = this;
        HintM.CheckHellHint();
        btnReturn.ClickHandler += OnReturnClickHandler;
        btnLeftArrow.ClickHandler += OnLeftClickHandler;
        btnRightArrow.ClickHandler += OnRightClickHandler;
        
        btnHell.ClickHandler += OnHellBtnClickHandler;
        btnMain.ClickHandler += OnMainBtnClickHandler;
        btnMoor.ClickHandler += OnMoorBtnClickHandler;
        btnPlanes.ClickHandler += OnPlanesClickHandler;
        btnActivity.ClickHandler += OnActivityBtnClickHandler;
        btnEtile.ClickHandler += OnEtileBtnClickHandler;

        // Swipe paging is enabled only once the newbie step has reached 2000.
        if(NewBie.Step >= 2000) TouchCtr.Register("WorldMapControl",OnPhoneTouch);

        // Insertion order must match the lastIndex numbering, 0 to 5, because GetLastMap and
        // GetLastBtn count entries to find a tab.
        maps.Add(btnHell, WorldMap.Get<WorldMapHell>(NodeHellParent));
        maps.Add(btnMain, WorldMap.Get<WorldMapMainLine>(NodeMainLineParent));
        maps.Add(btnMoor, WorldMap.Get<WorldMapMoor>(NodeMoorParent));
        maps.Add(btnPlanes, WorldMap.Get<WorldMapPlanes>(NodePlanesParent));
        maps.Add(btnActivity, WorldMap.Get<WorldMapActivity>(NodeActivityParent));
        maps.Add(btnEtile, WorldMap.Get<WorldMapElite>(NodeEliteParent));

        // The moor map gets its search button, search cost, remaining-count label and background
        // from children of this UI found by name. All four start hidden.
        WorldMapMoor moormap = maps[btnMoor] as WorldMapMoor;
        moormap.mapItemlist = moormap.GetComponent<WorldMapList>();
        moormap.searchBtn = U3DUtil.FindChildDeep(this.gameObject, "搜索按钮").GetComponent<CButton>();
        moormap.moorCost = U3DUtil.FindChildDeep(this.gameObject, "搜索按钮").GetComponent<WorldMoorSearchCost>();
        moormap.leftSearchTimes = U3DUtil.FindChildDeep(this.gameObject, "剩余次数").GetComponent<UILabel>();
        moormap.bg = U3DUtil.FindChildDeep(this.gameObject, "剩余次数背景");
        moormap.searchBtn.gameObject.SetActive(false);
        moormap.moorCost.gameObject.SetActive(false);
        moormap.leftSearchTimes.gameObject.SetActive(false);
        moormap.bg.SetActive(false);
        // The main line, Hell and Activity maps each take the WorldMapList from their own object.
        // Planes and Elite are not given one here.
        WorldMapMainLine mainlinemap = maps[btnMain] as WorldMapMainLine;
        mainlinemap.mapItemlist = mainlinemap.GetComponent<WorldMapList>();
        WorldMapHell helllinemap = maps[btnHell] as WorldMapHell;
        helllinemap.mapItemlist = helllinemap.GetComponent<WorldMapList>();
        WorldMapActivity activitylinemap = maps[btnActivity] as WorldMapActivity;
        activitylinemap.mapItemlist = activitylinemap.GetComponent<WorldMapList>();
    }

    /// <summary>
    /// Each tab handler records its index in lastIndex, opens its map and refreshes the activity
    /// button hint. The Hell tab also rechecks the hell and abyss hints first.
    /// </summary>
    void OnHellBtnClickHandler(GameObject sender)
    {
        lastIndex = 0;
        HintM.CheckHellHint();
        HintM.CheckAbyssBonus();
        OpenMapBy(btnHell);
        if(btnActivity != null)
        btnActivity.GetComponent<ActivitySceneHint>().SetActivityBtnHint();
    }

    void OnMainBtnClickHandler(GameObject sender)
    {
        lastIndex = 1;
        OpenMapBy(btnMain);
        if (btnActivity != null)
        btnActivity.GetComponent<ActivitySceneHint>().SetActivityBtnHint();
    }

    void OnMoorBtnClickHandler(GameObject sender)
    {
        lastIndex = 2;
        OpenMapBy(btnMoor);
        if (btnActivity != null)
        btnActivity.GetComponent<ActivitySceneHint>().SetActivityBtnHint();
    }

    /// <summary>
    /// Clicking Planes when lastIndex is already 3 does nothing, whereas the other tabs reopen
    /// their map when clicked again.
    /// </summary>
    void OnPlanesClickHandler(GameObject sender)
    {
        if (lastIndex == 3)
        {
            return;
        }
        lastIndex = 3;
        OpenMapBy(btnPlanes);
        if (btnActivity != null)
        btnActivity.GetComponent<ActivitySceneHint>().SetActivityBtnHint();
    }

    /// <summary>
    /// Unlike the other tabs, this one does not refresh the activity hint.
    /// </summary>
    void OnActivityBtnClickHandler(GameObject sender)
    {
        lastIndex = 4;
        OpenMapBy(btnActivity);
    }

    void OnEtileBtnClickHandler(GameObject sender)
    {
        lastIndex = 5;
        OpenMapBy(btnEtile);
        if (btnActivity!= null)
        btnActivity.GetComponent<ActivitySceneHint>().SetActivityBtnHint();
    }

    /// <summary>
    /// 类似于推荐副本的点击按钮后效果
    /// </summary>
    /// <param name="index">0恶魔,1黑暗,2荒野,3战域,4活动,5魔王之塔</param>
    public void FastEnter(int index)
    {
        // Only indexes 1 and 2 get their own map here. Any other index, for example 5, opens the
        // Hell tab while lastIndex still records 5.
        lastIndex = index;
        OpenMapBy(index == 1 ? btnMain : index == 2 ? btnMoor : btnHell);
    }

    /// <summary>
    /// A left swipe pages forward like the right arrow, and any other direction pages back. Swipes
    /// are ignored while the UI is inactive.
    /// </summary>
    void OnPhoneTouch(TouchCtr.DIR dir)
    {
        if (!this.gameObject.activeInHierarchy) return;

        if (TouchCtr.IsLeft(dir))
            OnRightClickHandler(null);
        else
            OnLeftClickHandler(null);
    }

    /// <summary>
    /// Going back from page 1 of the main line moves to the Hell tab, which comes before it. Other
    /// maps stop at page 1 and then return without refreshing the arrows.
    /// </summary>
    void OnLeftClickHandler(GameObject sender)
    {
        if (lastMap == maps[btnMain] && lastMap.CurPage == 1)
        {
            OnHellBtnClickHandler(btnHell.gameObject);
            return;
        }
        if (lastMap != null)
        {
            if (lastMap.CurPage == 1)
            {
                lastMap.CurPage = 1;
                return;
            }
            lastMap.CurPage--;
        }
        
        SetBtnEnable();
    }

    /// <summary>
    /// From the Hell tab, the right arrow moves to the main line tab. The Elite map advances only
    /// while more than one elite page is open and the current page is below 3. Other maps stop at
    /// TotalPage or lastPage(); for example, with TotalPage 5 and lastPage() 3, page 3 is the last
    /// one reachable.
    /// </summary>
    void OnRightClickHandler(GameObject sender)
    {
        if (lastMap == maps[btnHell])
        {
            OnMainBtnClickHandler(btnHell.gameObject);
            return;
        }
        if (lastMap != null)
        {
            if (lastMap == maps[btnEtile])
            {
                if (InstanceM.EliteOpenedPage() > 1 && (lastMap as WorldMapElite).CurPage < 3)
                {
                    (lastMap as WorldMapElite).CurPage += 1;
                }
                else
                {
                    return;
                }
             }
            else
            {
                if (lastMap.CurPage == lastMap.TotalPage || lastMap.lastPage() <= lastMap.CurPage)
                {
                    return;
                }
                lastMap.CurPage += 1;
            }
            

        }
        
        SetBtnEnable();
    }

    /// <summary>
    /// Clears lastInstance so the next Show does not reopen an instance panel, then leaves through
    /// Hide(true).
    /// </summary>
    void OnReturnClickHandler(GameObject sender)
    {
        lastInstance = string.Empty;
        Hide(true);
        HintM.CheckHellHint();
    }

    /// <summary>
    /// Chooses the first tab to show: Hell after a task instance, Moor after a search if Moor is
    /// enabled (else Hell), the main line at newbie step 390, and otherwise the tab at lastIndex.
    /// Consumed flags are cleared so that later calls fall back to lastIndex.
    /// </summary>
    private void JumpPage()
    {
        // Replaces any map left over from an earlier UI object with this object's map for
        // lastIndex, so that OpenMapBy closes the right map.
        lastMap = GetLastMap();
        if (isTaskInstance)
        {
            OpenMapBy(btnHell);
            isTaskInstance = false;
        }
        else if (isSearchInstance)
        {
            if ((maps[btnMoor] as WorldMapMoor).isMoorEnable())
            {
                OpenMapBy(btnMoor);
            }
            else
            {
                OpenMapBy(btnHell);
            }
            isSearchInstance = false;
        }
        else if (NewBie.Step == 390)        // 指向主线
        {
            OpenMapBy(btnMain);
        }
        else
            OpenMapBy(GetLastBtn());
    }

    /// <summary>
    /// Moves the selection highlight between buttons. Every tab button must have a child named
    /// Mask.
    /// </summary>
    void SetSelectedMask(CButton curBtn)
    {
        if (lastSelectedBtn != null)
        {
            lastSelectedBtn.transform.FindChild("Mask").gameObject.SetActive(false);
        }
        curBtn.transform.FindChild("Mask").gameObject.SetActive(true);
        lastSelectedBtn = curBtn;
    }

    /// <summary>
    /// Closes the previously open map before opening the one paired with sender, then refreshes the
    /// tabs and arrows.
    /// </summary>
    void OpenMapBy(CButton sender)
    {
        SetSelectedMask(sender);

        if (lastMap != null)
        {
            lastMap.CloseMap();
        }
        lastMap = maps[sender];
        maps[sender].OpenMap();
        SetBtnEnable();
    }

    /// <summary>
    /// Tabs are shown as follows: Moor when the moor map is enabled, Planes at level 20 or more
    /// with a non-empty cross stage, Activity when its scene is enabled, and Elite when elite is
    /// opened. An arrow counts as enabled when it shows the plain sprite with its BoxCollider on,
    /// and disabled when it shows the greyed sprite with the collider off.
    /// </summary>
    public void SetBtnEnable()
    {
        btnMoor.gameObject.SetActive((maps[btnMoor] as WorldMapMoor).isMoorEnable());
        btnPlanes.gameObject.SetActive(ME.user.QueryAttrib("level") >= 20 && CrossWarM.GetCrossStage() != string.Empty);
        btnActivity.gameObject.SetActive(ActivitySceneM.ActivitySceneEnable);

        btnEtile.gameObject.SetActive(InstanceM.IsEliteOpened());

        // Hell sits before the main line, so its left arrow is always off and its right arrow
        // always on, leading to the main line.
        if (lastMap == maps[btnHell])
        {
            
            btnLeftArrow.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "翻页2（置灰）";
            btnRightArrow.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "翻页2";
            btnLeftArrow.GetComponent<BoxCollider>().enabled = false;
            btnRightArrow.GetComponent<BoxCollider>().enabled = true;
        }
        else if(lastMap == null)
        { }
        else
        {
            // A single-page map disables both arrows.
            if (lastMap.TotalPage == 1)
            {
                btnLeftArrow.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "翻页2（置灰）";
                btnRightArrow.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "翻页2（置灰）";
                btnLeftArrow.GetComponent<BoxCollider>().enabled = false;
                btnRightArrow.GetComponent<BoxCollider>().enabled = false;
            }
            else
            {
                // On page 1, the left arrow is on only for the main line, where it leads back to
                // Hell. The right arrow follows lastPage(); for example, lastPage() 1 with
                // TotalPage 3 turns it off. Elite then overrides both arrows.
                if (lastMap.CurPage == 1)
                {
                    if (lastMap == maps[btnMain])
                    {
                        btnLeftArrow.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "翻页2";
                        btnLeftArrow.GetComponent<BoxCollider>().enabled = true;
                    }
                    else
                    {
                        btnLeftArrow.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "翻页2（置灰）";
                        btnLeftArrow.GetComponent<BoxCollider>().enabled = false;
                    }

                    if (lastMap.lastPage() > lastMap.CurPage)
                    {
                        btnRightArrow.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "翻页2";
                        btnRightArrow.GetComponent<BoxCollider>().enabled = true;
                    }
                    else
                    {
                        btnRightArrow.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "翻页2（置灰）";
                        btnRightArrow.GetComponent<BoxCollider>().enabled = false;
                    }

                    if (lastMap == maps[btnEtile])
                    {
                        btnLeftArrow.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "翻页2（置灰）";
                        btnLeftArrow.GetComponent<BoxCollider>().enabled = false;

                        // Elite's right arrow on page 1 depends only on more than one elite page
                        // being opened.
                        if (InstanceM.EliteOpenedPage() > 1)
                        {
                            btnRightArrow.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "翻页2";
                            btnRightArrow.GetComponent<BoxCollider>().enabled = true;
                        }
                        else
                        {
                            btnRightArrow.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "翻页2（置灰）";
                            btnRightArrow.GetComponent<BoxCollider>().enabled = false;
                        }
                    }
                }
                else if (lastMap.CurPage == lastMap.TotalPage)
                {
                    btnLeftArrow.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "翻页2";
                    btnRightArrow.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "翻页2（置灰）";
                    btnLeftArrow.GetComponent<BoxCollider>().enabled = true;
                    btnRightArrow.GetComponent<BoxCollider>().enabled = false;
                }
                else
                {
                    // On a middle page the left arrow is on. For Elite, the right arrow stays on
                    // while EliteOpenedPage exceeds the current page; for example, page 2 with 2
                    // pages opened turns it off.
                    btnLeftArrow.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "翻页2";
                    btnLeftArrow.GetComponent<BoxCollider>().enabled = true;
                    if (lastMap == maps[btnEtile])
                    {
                        if (InstanceM.EliteOpenedPage() > lastMap.CurPage)
                        {
                            btnRightArrow.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "翻页2";
                            btnRightArrow.GetComponent<BoxCollider>().enabled = true;
                        }
                        else
                        {
                            btnRightArrow.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "翻页2（置灰）";
                            btnRightArrow.GetComponent<BoxCollider>().enabled = false;
                        }
                    }
                    else if (lastMap.lastPage() > lastMap.CurPage)
                    {
                        btnRightArrow.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "翻页2";
                        btnRightArrow.GetComponent<BoxCollider>().enabled = true;
                    }
                    else
                    {
                        btnRightArrow.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "翻页2（置灰）";
                        btnRightArrow.GetComponent<BoxCollider>().enabled = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the map at position lastIndex in maps. If lastIndex is outside 0 to 5, it returns
    /// the main line map.
    /// </summary>
    WorldMap GetLastMap()
    {
        int len = 0;
        foreach (KeyValuePair<CButton, WorldMap> item in maps)
        {
            if (len == lastIndex)
            {
                return item.Value;
            }
            len++;
        }
        return maps[btnMain];
    }

    /// <summary>
    /// Same lookup as GetLastMap, but returns the button. It falls back to btnMain.
    /// </summary>
    CButton GetLastBtn()
    {
        int len = 0;
        foreach (KeyValuePair<CButton, WorldMap> item in maps)
        {
            if (len == lastIndex)
            {
                return item.Key;
            }
            len++;
        }
        return btnMain;
    }

    #endregion
}
