/*
 * Inside a Scheduler.Call callback, loads the world-map prefab for the current room and
 * instantiates it. It then registers every TaskInstanceRoom by room number and fires
 * CmdNotifyEnterInstance. Once ready, UpdateMap runs every 0.2 s and on each monster message. It
 * shows the rooms near the player position and lights the current room plus its logic-map
 * neighbours. The static instance lets FindRoom and GetModelRno serve other classes; FindRoom
 * returns null until Init has filled the table, and again after this object is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 任务副本（深渊……）的地图：TaskInstance 场景载入当前房间所在世界地图的地图（instance/名字），房间在
/// 格子/格子元素 下，物体名是房间号；离玩家近的房间显示，玩家所在的和相邻的房间亮着，怪物消息到了就刷新
/// </summary>
public class TaskInstanceMap : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, and cleared in OnDestroy only while it still points here, so an older map
    /// going away does not unregister a newer one.
    /// </summary>
    static TaskInstanceMap instance;
    public static GameObject hover;
    Dictionary<int, TaskInstanceRoom> rooms = new Dictionary<int, TaskInstanceRoom>();
    GameObject map;
    bool _bInit;

    public static bool bInit
    {
        get { return instance != null && instance._bInit; }
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        Scheduler.Call(delegate
        {
            int rno = Logic.AroundM.dbase.Query("current_room/rno", 0);
            ResourceCtr.DownLoad("instance/" + Logic.InstanceM.GetWorldMapEn(rno), delegate(Object ob)
            {
                // The download can finish after this component is destroyed; the check keeps Init
                // from running on a dead object.
                if (this != null)
                    Init(ob as GameObject);
            }, delegate(Object ob)
            {
                App.alart.Show(L.InstanceMap_1);
            }, ResourceCtr.PRIORITY.HIGHT);
            Logic.MsgM.RegisterDoneHook("MSG_TASKINSTANCE_MONSTERS", "TaskInstanceMap", delegate(string cmd, Logic.LPC.LPCValue para)
            {
                UpdateMap();
            });
            // Polling covers player movement between monster messages; UpdateMap returns at once
            // until _bInit is set.
            InvokeRepeating("UpdateMap", 0.2f, 0.2f);
        });
    }

    void OnDestroy()
    {
        // The hook is removed under the same name it was registered with.
        Logic.MsgM.RemoveDoneHook("MSG_TASKINSTANCE_MONSTERS", "TaskInstanceMap");
        // 地图是场景的根物体，随场景一起去掉
        if (map != null)
            Destroy(map);
        if (instance == this)
            instance = null;
    }

    void Init(GameObject prefab)
    {
        map = Instantiate(prefab) as GameObject;
        map.name = "Map";
        foreach (TaskInstanceRoom room in U3DUtil.GetComponentsInChildren<TaskInstanceRoom>(map))
        {
            // Keyed by rno, so a duplicate room number keeps the last room found; inactive rooms
            // are included in the search.
            rooms[room.rno] = room;
            room.Init();
        }
        // Set only after every room is registered and initialised, so UpdateMap and bInit do not
        // see a half-filled table.
        _bInit = true;
        Logic.Operation.CmdNotifyEnterInstance.Go();
    }

    void UpdateMap()
    {
        if (!_bInit)
            return;
        Vector3 center = CharModel.CalcInstancePosition(null);
        int curRno = GetModelRno();
        List<int> near = Logic.InstanceM.GetLogicMap(curRno);
        foreach (TaskInstanceRoom room in rooms.Values)
        {
            if (room.CheckActive(center))
                room.Show();
            else
                room.Hide();
            // Lighting is independent of showing: a neighbour can be lit while hidden, since
            // visibility depends only on CheckActive with the player position.
            if (room.rno == curRno || near.Contains(room.rno))
                room.LightOn();
            else
                room.LightOff();
        }
    }

    public static TaskInstanceRoom FindRoom(int rno)
    {
        TaskInstanceRoom room;
        return instance != null && instance.rooms.TryGetValue(rno, out room) ? room : null;
    }

    // 玩家模型离哪个显示着的房间的驻点最近就在哪个房间，没有模型时是当前房间
    public static int GetModelRno()
    {
        int currRno = Logic.AroundM.dbase.Query("current_room/rno", 0);
        if (instance == null || CharModel.FindModel(Logic.ME.GetRid()) == null)
            return currRno;

        Vector3 modelPos = CharModel.CalcInstancePosition(null);
        // Starts at 100, so stay points 100 units or farther never win; if none is closer, the
        // room number from the data is kept. Example: points at distances 3 and 1.5 in rooms 4 and
        // 7 give 7.
        float distance = 100;
        foreach (TaskInstanceRoom room in instance.rooms.Values)
        {
            // Hidden rooms are skipped, so the player is only placed in a displayed room.
            if (!room.gameObject.activeInHierarchy)
                continue;
            foreach (Vector3 point in TaskInstanceArrestPoint.GetPoints(room.rno))
            {
                float d = Vector3.Distance(modelPos, point);
                if (d < distance)
                {
                    currRno = room.rno;
                    distance = d;
                }
            }
        }
        return currRno;
    }
}
