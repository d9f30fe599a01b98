using UnityEngine;

/// <summary>
/// 副本地图上玩家的走动：MoveTo 走向某个房间的一个点，到了记下所在房间
/// </summary>
public class InstanceUserMoveController : MonoBehaviour
{
    public static InstanceUserMoveController instance;
    public float speed = 5f;
    bool walking;
    Vector3 target;
    int targetRno;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    Transform Mover
    {
        get { return transform.parent != null ? transform.parent : transform; }
    }

    // 正在走时不接受新的移动，force 时总可以
    public static bool CheckMove(bool force)
    {
        return instance != null && (force || !instance.walking);
    }

    public static void MoveTo(int rno, Vector3 pos, bool force)
    {
        if (!CheckMove(force))
            return;
        instance.targetRno = rno;
        instance.target = pos;
        instance.walking = true;
    }

    public void CancelWalk()
    {
        walking = false;
    }

    void Update()
    {
        if (!walking)
            return;
        Mover.position = Vector3.MoveTowards(Mover.position, target, speed * Time.deltaTime);
        if (Mover.position == target)
        {
            walking = false;
            Logic.ME.SetModelPos(targetRno, target, Mover.eulerAngles);
        }
    }
}
