/*
 * Builds and drives the instance map scene, whose state is held by a single static instance. Start
 * runs Init, which downloads the map prefab for the current room's world map. InitMapInfo
 * instantiates the prefab and indexes its child rooms and bridges by room number. Only when that
 * map and two effect prefabs have arrived is bInit set and the enter-instance command sent. After
 * that, a 0.2 s repeating update shows, hides and lights rooms and bridges around the follow
 * target, skipping work unless something moved or a change set _forceUpdate. Room-enter messages
 * and open events mark rooms ARRIVE and their logical neighbours OPEN.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InstanceMap : MonoBehaviour {
    public static InstanceMap instance;
    private Dictionary<int, InstanceRoom> rooms = new Dictionary<int, InstanceRoom>();
    private List<InstanceRoom> roomList = new List<InstanceRoom>();
    private List<InstanceBridge> bridges = new List<InstanceBridge>();
    /// <summary>
    /// Set by Show; for one second after it, forceUpdate stays true, so rooms refresh while the map
    /// reappears.
    /// </summary>
    public static float time = 0;
    public static bool bInit {
        get { return instance != null && instance._bInit; }
        set { if (instance != null) instance._bInit = value; }
    }
    bool _bInit = false;
    Vector3 lastestPos = Vector3.zero;
    bool _forceUpdate = false;
    /// <summary>
    /// False until the map is initialized, a follow controller exists and the map object is active.
    /// Otherwise it is true inside the one-second window after Show, or when flagged, or when the
    /// follow target has moved more than 0.05 units since the last refresh.
    /// </summary>
    public bool forceUpdate {
        get {
            if (!bInit ||
                InstanceFollowCtr.instance == null ||
                !map.activeInHierarchy) {
                return false;
            }
            if (Time.time - time < 1 || _forceUpdate) {
                return true;
            }
            return Vector3.Distance(lastestPos, 
                InstanceFollowCtr.instance.transform.position) > 0.05f;
        }
    }
    bool isMainLineMap = false;
    public bool IsMainLineMap {
        get { return isMainLineMap; }
    }
    /// <summary>
    /// Static, so the instantiated map object is shared by every static helper and outlives any one
    /// InstanceMap component.
    /// </summary>
    static GameObject map = null;
    GameObject _hoverOb = null;
    public static GameObject hover {
        get { return instance == null ? null : instance._hoverOb; }
    }

    void Awake() {
        instance = this;
    }

    /// <summary>
    /// Work is wrapped in Scheduler.SafeCallFunc. The room-enter hook and the eventOpen
    /// subscription registered here are removed again in OnDestroy under the same key.
    /// </summary>
    void Start() {
        Scheduler.Call(new Scheduler.SafeCallFunc(()=>{
            Init();
        
            if (SceneM.CurrScene != "FullScreenUI" &&
                SceneM.PreScene != "FullScreenUI") {
                Logic.InstanceM.PlayInstanceSound();
            }
            Logic.MsgM.RegisterDoneHook("MSG_ENTER_ROOM", "InstanceMap",
                delegate(string cmd, Logic.LPC.LPCValue para) {
                    if (Logic.InstanceM.IsInInstance()) {
                        OpenRoom(Logic.AroundM.dbase.Query("current_room/rno", 0));
                        ShowRoomGuide();
                    }
                });
            InvokeRepeating("UpdateMap", 0.2f, 0.2f);
            Logic.InstanceM.eventOpen += OnRoomOpen;
        }));
    }

    void ShowRoomGuide() {
        foreach (InstanceRoom room in rooms.Values) {
            room.ShowGuide();
        }
    }

    void OnDestroy() {
        Scheduler.Call(new Scheduler.SafeCallFunc(()=>{
            bInit = false;

            SoundPlay.StopByType("instance_bonus", true);

            Logic.MsgM.RemoveDoneHook("MSG_ENTER_ROOM", "InstanceMap");
            Logic.InstanceM.eventOpen -= OnRoomOpen;
        }));
    }

    /// <summary>
    /// Discards the previous room and bridge tables and clears bInit before starting the load
    /// coroutine, so lookups see an empty map until loading completes.
    /// </summary>
    public void Init() {
        lastestPos = Vector3.zero;
        _forceUpdate = true;
        bInit = false;

        rooms = new Dictionary<int, InstanceRoom>();
        bridges = new List<InstanceBridge>();

        Coroutine.DispatchService(_Init(), gameObject);
    }

    /// <summary>
    /// The two effect prefabs and the map are requested at high priority. The loop below waits on
    /// the static map field, which only InitMapInfo assigns.
    /// </summary>
    IEnumerator _Init() {
        GameObject efMap = null;
        GameObject flag = null;
        ResourceCtr.DownLoad("EffectPrefabs/ef_map_001",
            delegate(Object prefab) {
                efMap = prefab as GameObject;
            }, ResourceCtr.PRIORITY.HIGHT, 300);
        ResourceCtr.DownLoad("EffectPrefabs/InstanceFlag",
            delegate(Object prefab) {
                flag = prefab as GameObject;
            }, ResourceCtr.PRIORITY.HIGHT, 300);

        int rno = Logic.AroundM.dbase.Query("current_room/rno", 0);
        string name = Logic.InstanceM.GetWorldMapEn(rno);

        isMainLineMap = Logic.InstanceM.IsMainLineMap(rno);

        ResourceCtr.DownLoad("instance/" + name,
            delegate(Object ob) {
                if (this == null) {
                    return;
                }
                Coroutine.DispatchService(
                    InitMapInfo(ob as GameObject),
                    gameObject);
            }, delegate(Object ob) {
                App.alart.Show(L.InstanceMap_1);
            }, ResourceCtr.PRIORITY.HIGHT, 0);

        // bInit becomes true only after all three loads land. If the map download fails, an alert
        // is shown and this loop keeps waiting.
        while (efMap == null ||
            flag == null ||
            map == null){
            yield return null;
        }
        bInit = true;
        Logic.Operation.CmdNotifyEnterInstance.Go();
    }

    /// <summary>
    /// If the prefab's InstanceStyle names an atlas, that atlas is loaded first. It is then given
    /// to every child UISprite that has no atlas of its own.
    /// </summary>
    IEnumerator InitMapInfo(GameObject prefab) {
        UIAtlas atlas = null;
        string atlasName = prefab.GetComponent<InstanceStyle>().atlas;
        if (!string.IsNullOrEmpty(atlasName)) {
            ResourceCtr.DownLoad("instance_atlas/" + atlasName,
                delegate(Object o) {
                    atlas = (o as GameObject).GetComponent<UIAtlas>();
                }, delegate(Object o) {
                    App.alart.Show(L.InstanceMap_2);
                }, ResourceCtr.PRIORITY.HIGHT, 0);
            while (atlas == null) {
                yield return null;
            }
        }

        map = Instantiate(prefab) as GameObject;
        map.name = "Map";
        if (atlas != null) {
            foreach (UISprite u in U3DUtil.GetComponentsInChildren<UISprite>(map)) {
                if (u.atlas == null) {
                    u.atlas = atlas;
                }
            }
        }
        InitRoomAndBridge(map);

        //副本首次进入，清除掉hover 显示
        _hoverOb = null;
        if (InstanceFollowCtr.instance != null) {
            InstanceFollowCtr.instance.InitPos();
        }
        ShowRoomGuide();

        App.log.Trace("InstanceMap", "副本地图初始化完成");
    }

    /// <summary>
    /// InvokeRepeating calls this every 0.2 s; the real work runs through Scheduler as SafeUpdate.
    /// </summary>
    void UpdateMap() {
        Scheduler.Call(new Scheduler.SafeCallFunc(SafeUpdate));
    }

    /// <summary>
    /// Clears the force flag and records the follow position first, so the next poll skips work
    /// unless the target moves again.
    /// </summary>
    void SafeUpdate() {
        if (!forceUpdate) {
            return;
        }
        _forceUpdate = false;
        lastestPos = InstanceFollowCtr.instance.transform.position;

        for (_i = 0; _i < roomList.Count; _i++) {
            _room = roomList[_i];
            if (_room == null) {
                continue;
            }
            bool bHide = !_room.CheckActive(
                InstanceFollowCtr.instance.transform.position);
            if (bHide) {
                _room.Hide();
            } else {
                _room.Show();
            }
        }

        foreach (InstanceBridge bridge in bridges) {
            if (bridge == null) {
                continue;
            }
            // A bridge is hidden when both end rooms are inactive. It is also hidden when its from
            // room is DISABLE or its to room is NEW_LAND, even if an end is visible.
            bool bHideBridge = (
                FindRoom(bridge.fromRno).gameObject.activeInHierarchy == false &&
                FindRoom(bridge.toRno).gameObject.activeInHierarchy == false
                ) ||
                FindRoom(bridge.fromRno).status == 
                InstanceRoom.RoomStatus.DISABLE ||
                FindRoom(bridge.toRno).status == 
                InstanceRoom.RoomStatus.NEW_LAND;
            if (bHideBridge) {
                bridge.Hide();
            } else {
                bridge.Show();
            }
        }
        
        RoomLightCtrl();
    }

    /// <summary>
    /// Reused loop fields for SafeUpdate's room scan.
    /// </summary>
    int _i = 0;
    InstanceRoom _room = null;
    /// <summary>
    /// Lights the room the model is nearest plus every room in its logical map, and turns all other
    /// rooms off. A bridge is lit if either end is the current room or one of those neighbours.
    /// </summary>
    void RoomLightCtrl() {
        int curRno = GetModelRno();
        if (FindRoom(curRno) == null) {
            return;
        }
        
        FindRoom(curRno).LightOn();
        List<int> map = Logic.InstanceM.GetLogicMap(curRno);
        foreach (int rno in map) {
            if (FindRoom(rno) == null) {
                Debug.LogError("房间" + rno + "不存在");
                continue;
            }
            FindRoom(rno).LightOn();
        }
        foreach (int rno in rooms.Keys) {
            if (rno == curRno || map.Contains(rno)) {
                continue;
            }
            rooms[rno].LightOff();
        }
        
        foreach (InstanceBridge bridge in bridges) {
            if (bridge.fromRno == curRno ||
                bridge.toRno == curRno ||
                map.Contains(bridge.fromRno) ||
                map.Contains(bridge.toRno)) {
                bridge.LightOn();
            } else {
                bridge.LightOff();
            }
        }
    }

    /// <summary>
    /// Called from outside to reactivate the map. It restores room statuses from the opened list
    /// and opens the report when the user has LOTTERY status.
    /// </summary>
    public static void Show() {
        if (map != null) {
            time = Time.time;
            map.SetActive(true);
            instance.InitRoom();
            if (Logic.ME.user.status.CheckStatus("LOTTERY")) {
                ShowResult();
            }
        }
    }

    public static void Hide() {
        if (map != null) {
            map.SetActive(false);
        }
    }

    /// <summary>
    /// Returns null when no InstanceMap exists or the number is not indexed; callers must check
    /// before using the result.
    /// </summary>
    public static InstanceRoom FindRoom(int rno) {
        if (instance == null ||
            !instance.rooms.ContainsKey(rno)) {
            return null;
        }
        return instance.rooms[rno];
    }

    public static Dictionary<int, InstanceRoom> FindRoom() {
        if (instance == null) {
            return null;
        }
        return instance.rooms;
    }

    public static List<InstanceBridge> GetBridges() {
        if (instance == null) {
            return null;
        }
        return instance.bridges;
    }

    /// <summary>
    /// Starts from the server's current room number. If the player model exists, it instead picks
    /// the active room whose arrest point lies closest to the model, provided that point is within
    /// 100 units.
    /// </summary>
    public static int GetModelRno() {
        int currRno = Logic.AroundM.dbase.Query("current_room/rno", 0);

        if (CharModel.FindModel(Logic.ME.GetRid()) == null) {
            return currRno;
        }

        Vector3 modelPos = CharModel.FindModel(Logic.ME.GetRid()).
            transform.position;
        float distance = 100;
        foreach (int r in instance.rooms.Keys) {
            if (FindRoom(r).gameObject.activeInHierarchy == false) {
                continue;
            }
            foreach (Vector3 point in
                     InstanceArrestPoint.GetPoints(r)) {
                     float d = Vector3.Distance(modelPos, point);
                     if (d < distance) {
                         currRno = r;
                         distance = d;
                     }
                 }
        }
        return currRno;
    }

    /// <summary>
    /// If the room is unknown, a single zero vector is returned instead of null, so callers can
    /// still index element 0.
    /// </summary>
    public static Vector3[] GetArrestPoints(int rno) {
        InstanceRoom room = FindRoom(rno);
        if (room == null) {
            return new Vector3[]{Vector3.zero};
        }
        return U3DUtil.FindChild(room.gameObject, "驻点").
            GetComponent<InstanceArrestPoint>().
            points;
    }

    public static Vector3[] GetAnchorPoints(int fromRno, int toRno) {
        InstanceRoom room = FindRoom(fromRno);
        if (room == null) {
            return new Vector3[]{Vector3.zero};
        }
        return U3DUtil.FindChild(room.gameObject, "移动瞄点").
            GetComponent<InstanceAnchorPoint>().
            GetPoints(toRno);
    }

    /// <summary>
    /// Marks the instance as reporting and not mop-up. When the full-screen hard point does not
    /// exist yet, it schedules itself again through a 0.3 delay timer until it does.
    /// </summary>
    public static void ShowResult() {
        Logic.InstanceM.isOnReporting = true;
        Logic.InstanceM.isMop = false;
        if (FullScreenHardPoint.instance == null) {
            new Logic.Timer(null, 0.3f, new Task(
                new Task.taskFunc(delegate(object para, object[] list) {
                    ShowResult();
                })));
            return;
        }
        FullScreenUICtr.Open("prefabs/instance/InstanceReport",
            delegate(GameObject prefab) {
                GameObject parent = FullScreenHardPoint.instance.gameObject;
                // Skips opening if a report or raffle panel is already attached, so repeated calls
                // do not stack panels.
                if (U3DUtil.FindChild(parent, "InstanceReport") != null ||
                    U3DUtil.FindChild(parent, "InstanceRaffle") != null) {
                    return;
                }
                GameObject gui = GameObjectLoader.Instantiate(prefab, parent.transform);
                gui.name = "InstanceReport";

                SoundPlay.Stop();
                SoundPlay.Play(
                    SoundPlay.GetSoundFile("instance_bonus"),
                    false, true);
            });
    }

    /// <summary>
    /// Every opened room is set to ARRIVE before any OpenRoom call, so the neighbour pass never
    /// downgrades an already visited room to OPEN.
    /// </summary>
    void InitRoom() {
        foreach (int rno in Logic.InstanceM.OpenedList) {
            rooms[rno].status = InstanceRoom.RoomStatus.ARRIVE;
        }
        foreach (int rno in Logic.InstanceM.OpenedList) {
            OpenRoom(rno);
        }
        _forceUpdate = true;
    }

    /// <summary>
    /// Room numbers come from child names under the map's element container. A nonzero reuse ID
    /// lets one prefab serve several instances by offsetting every number. For example, with reuse
    /// ID 1000, room child "5" becomes 1005 and its anchor child "6_2" becomes "1006_2".
    /// </summary>
    void InitRoomAndBridge(GameObject map) {
        int currRno = Logic.AroundM.dbase.Query("current_room/rno", 0);
        int reuseId = Logic.InstanceM.GetReuseID(currRno);
        foreach(Transform t in U3DUtil.FindChild(map, "格子/格子元素").transform) {
            if (t.GetComponent<InstanceRoom>() != null) {
                if (reuseId != 0) {
                    InstanceRoom room = t.GetComponent<InstanceRoom>();
                    // Renaming here makes the dictionary key below use the offset number.
                    int rno = System.Convert.ToInt32(t.name) + reuseId;
                    room.name = rno.ToString();
                    GameObject ob = U3DUtil.FindChild(t.gameObject, "移动瞄点");
                    if (ob != null &&
                        ob.GetComponent<InstanceAnchorPoint>() != null) {
                        InstanceAnchorPoint anchor = ob.GetComponent<InstanceAnchorPoint>();
                        if (anchor.transform.childCount > 0) {
                            for (int i = 0; 
                                i < anchor.transform.childCount; 
                                i++) {
                                Transform trans = anchor.transform.GetChild(i);
                                if (trans != null) {
                                    // Anchor child names are split on "_"; only the first part, a
                                    // target room number, is offset. CollectPoints then re-reads
                                    // them under the new names.
                                    string[] rnos = Logic.GameUtil.Explode(trans.name, "_");
                                    trans.name = 
                                        string.Format("{0}_{1}", 
                                            System.Convert.ToInt32(rnos[0]) + reuseId,
                                            rnos[1]);
                                }
                            }
                            anchor.CollectPoints();
                        }
                    }
                }
                rooms[System.Convert.ToInt32(t.name)] = t.GetComponent<InstanceRoom>();
                t.GetComponent<InstanceRoom>().Init();
            } else {
                // Any child without an InstanceRoom is treated as a bridge and gets an
                // InstanceBridge component if it lacks one.
                InstanceBridge bridge = t.GetComponent<InstanceBridge>();
                if (bridge == null) {
                    bridge = t.gameObject.AddComponent<InstanceBridge>();
                }
                if (reuseId != 0) {
                    bridge.fromRno += reuseId;
                    bridge.toRno += reuseId;
                    bridge.name = string.Format("{0}->{1}", 
                        bridge.fromRno, bridge.toRno);
                }
                bridges.Add(bridge);
            }
        }
        // Snapshot of the rooms used by SafeUpdate's indexed loop.
        roomList = new List<InstanceRoom>(rooms.Values);
    }

    /// <summary>
    /// Marks the room ARRIVE, then sets its logical neighbours that are not ARRIVE to OPEN. If the
    /// player's model is moving under a ModelMoveCtr, the neighbour step waits in _DelayOpenRoom
    /// until the move ends.
    /// </summary>
    void OpenRoom(int rno) {
        if (!rooms.ContainsKey(rno)) {
            return;
        }
        rooms[rno].status = InstanceRoom.RoomStatus.ARRIVE;

        if (CharModel.FindModel(Logic.ME.GetRid()) != null &&
            CharModel.FindModel(Logic.ME.GetRid()).transform.parent != null &&
            CharModel.FindModel(Logic.ME.GetRid()).transform.parent.
                    GetComponent<ModelMoveCtr>() != null &&
            CharModel.FindModel(Logic.ME.GetRid()).transform.parent.
                    GetComponent<ModelMoveCtr>().isMoving) {
            Coroutine.DispatchService(_DelayOpenRoom(rno), gameObject);
            return;
        }

        foreach (int openRno in Logic.InstanceM.GetLogicMap(rno)) {
            if (!rooms.ContainsKey(openRno)) {
                continue;
            }
            if (rooms[openRno].status == InstanceRoom.RoomStatus.ARRIVE) {
                continue;
            }
            rooms[openRno].status = InstanceRoom.RoomStatus.OPEN;
        }
        _forceUpdate = true;
    }

    void OnRoomOpen(int rno) {
        // 这种情况一般是清除掉副本时候，还有副本的消息服务，selectTask发过来
        if (instance == null || !bInit) 
            return;

        OpenRoom(rno);
    }

    /// <summary>
    /// Same neighbour opening as OpenRoom, run once the player's ModelMoveCtr stops moving or is
    /// gone.
    /// </summary>
    IEnumerator _DelayOpenRoom(int rno) {
        ModelMoveCtr move = CharModel.FindModel(Logic.ME.GetRid()).
            transform.parent.GetComponent<ModelMoveCtr>();
        while (move != null && move.isMoving) {
            yield return null;
        }
        foreach (int openRno in Logic.InstanceM.GetLogicMap(rno)) {
            if (!rooms.ContainsKey(openRno)) {
                continue;
            }
            if (rooms[openRno].status == InstanceRoom.RoomStatus.ARRIVE) {
                continue;
            }
            rooms[openRno].status = InstanceRoom.RoomStatus.OPEN;
        }
        _forceUpdate = true;
    }
}
