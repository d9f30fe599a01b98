/*
 * Places the player on terrain cells and walks it along an AStar path. Start reads the saved pos
 * and snaps there, and MoveToExit replaces the current path. Update moves toward one cell centre
 * at a time at speed cells per second.
 */
using UnityEngine;

/// <summary>
/// 主城里玩家的走动：位置是地形的格子（Terrain），ShiftTo 直接放到那一格，MoveToExit 按 AStar 找的路一格格走过去
/// </summary>
public class UserMoveController : MonoBehaviour
{
    public static UserMoveController instance;
    public float speed = 5f;    // 每秒走的格子数
    LogicPos[] path;    // 在走的路，走完或没有时为 null
    int step;

    void Awake()
    {
        instance = this;
    }

    // 主城载入时站到玩家的位置（pos，同 MsgCB 在主城里进房间时）
    void Start()
    {
        int x, y, z;
        POS.Read(Logic.ME.user.Query<string>("pos"), out x, out y, out z);
        ShiftTo(new LogicPos(x, y));
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    static Vector3 ToWorld(LogicPos pos)
    {
        return Terrain.TerrainToWorldPos(pos);
    }

    public void ShiftTo(LogicPos pos)
    {
        // Clearing path stops any walk in progress, so Update does not pull the model back toward
        // the old route.
        path = null;
        transform.position = ToWorld(pos);
    }

    // 找不到路（障碍围住、没有地形）就不走
    public void MoveToExit(LogicPos pos)
    {
        // Starts from the cell under the current position, even in the middle of a step; a null
        // result makes Update do nothing.
        path = AStar.FindPath(Terrain.WorldToTerrainPos(transform.position), pos);
        step = 0;
    }

    void Update()
    {
        if (path == null || step >= path.Length)
            return;
        Vector3 target = ToWorld(path[step]);
        // Example: speed 5 covers 5/12, about 0.417 units per second; MoveTowards lands exactly on
        // the target, so the equality check then advances step.
        transform.position = Vector3.MoveTowards(transform.position, target, speed * Terrain.CELL * Time.deltaTime);
        if (transform.position == target)
            step++;
    }
}
