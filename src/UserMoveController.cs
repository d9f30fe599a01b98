using UnityEngine;

/// <summary>
/// 主城里玩家的走动：一格一个单位，ShiftTo 直接放到那一格，MoveToExit 走过去
/// </summary>
public class UserMoveController : MonoBehaviour
{
    public static UserMoveController instance;
    public float speed = 5f;
    bool walking;
    Vector3 target;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    static Vector3 ToWorld(LogicPos pos)
    {
        return new Vector3(pos.x, 0f, pos.y);
    }

    public void ShiftTo(LogicPos pos)
    {
        walking = false;
        transform.position = ToWorld(pos);
    }

    public void MoveToExit(LogicPos pos)
    {
        target = ToWorld(pos);
        walking = true;
    }

    void Update()
    {
        if (!walking)
            return;
        transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        walking = transform.position != target;
    }
}
