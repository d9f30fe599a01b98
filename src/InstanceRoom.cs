/*
 * One room of the instance map, numbered by its object name. Init sets its status from the arrival
 * and open lists. Update spawns or removes the visible monster model each frame from InstanceM's
 * visible data. The other methods toggle the room, its light and guide, and load or check its
 * InstanceTextureLoader textures.
 */
using UnityEngine;
using Logic;

/// <summary>
/// 副本地图上的一个房间（物体名是房间号）：状态、驻点、离镜头近时才显示、灯光、贴图的预先载入
/// </summary>
public class InstanceRoom : MonoBehaviour
{
    public enum RoomStatus
    {
        DISABLE,
        NEW_LAND,
        OPEN,
        ARRIVE,
        CLOSE,
    }

    public int rno;
    public RoomStatus status = RoomStatus.DISABLE;
    public Vector3[] ArrestPoints;
    // 离镜头多远以内显示
    public float activeDistance = 3f;
    public GameObject lightOb;
    public GameObject guideOb;
    GameObject monsterNpc;

    // 副本的出口房间（exit_rno），同 TaskInstanceRoom.isExist
    public bool isExist
    {
        get { return InstanceM.IsExitRoom(rno); }
    }

    // 打开的动画在放
    public bool bPlaying
    {
        get
        {
            foreach (InstanceRoomAni ani in GetComponentsInChildren<InstanceRoomAni>(true))
                if (ani.isPlaying)
                    return true;
            return false;
        }
    }

    public void Init()
    {
        rno = GameUtil.atoi(gameObject.name);
        // 到过的房间相邻的房间也开着（同 InstanceMap.InitRoom）：地图起来前送到的打开消息，地图不会再去打开
        status = InstanceM.IsArrive(rno) ? RoomStatus.ARRIVE
            : InstanceM.IsOpen(rno) || System.Array.Exists(InstanceM.OpenedList, r => InstanceM.IsAdjacent(r, rno)) ? RoomStatus.OPEN : RoomStatus.DISABLE;
        foreach (InstanceRoomAni ani in GetComponentsInChildren<InstanceRoomAni>(true))
            ani.Init();
    }

    // 房间里看得见的怪（msg_notify_instance_visible）：模型挂在场景的 模型/怪物模型 下，以怪的名字命名（同 TaskInstanceRoom）；打过了撤掉
    void Update()
    {
        Dbase dbase = InstanceM.GetVisibleData(rno);
        if (dbase == null || dbase.Query("fighted", 0) == 1 || dbase.Query("class_id", 0) == 0)
        {
            if (monsterNpc != null)
                Destroy(monsterNpc);
            return;
        }
        // The parent is looked up only while no model exists, so the model is created once and
        // stays until the data shows it was fought or empty.
        GameObject monsters = monsterNpc == null ? GameObject.Find("模型/怪物模型") : null;
        if (monsters != null)
        {
            monsterNpc = NpcGO.Create(dbase, monsters.transform, BuiltinResourceM.Get("temp_model") as GameObject, -1).transform.parent.gameObject;
            monsterNpc.transform.position = transform.position;
        }
    }

    public bool CheckActive(Vector3 cameraPos)
    {
        // Both vectors become Vector2, so only x and y count. Offsets of 2 and 2 give about 2.83,
        // which is within the default of 3.
        return Vector2.Distance(transform.position, cameraPos) <= activeDistance;
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void LightOn()
    {
        if (lightOb != null)
            lightOb.SetActive(true);
    }

    public void LightOff()
    {
        if (lightOb != null)
            lightOb.SetActive(false);
    }

    public void ShowGuide()
    {
        if (guideOb != null)
            guideOb.SetActive(true);
    }

    public void PreDownload()
    {
        foreach (InstanceTextureLoader loader in GetComponentsInChildren<InstanceTextureLoader>(true))
            if (!loader.loaded)
                loader.Show();
    }

    public bool HadDownload()
    {
        foreach (InstanceTextureLoader loader in GetComponentsInChildren<InstanceTextureLoader>(true))
            if (!loader.loaded)
                return false;
        return true;
    }
}
