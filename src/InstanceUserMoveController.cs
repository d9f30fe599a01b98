/*
 * Moves the player through the one live controller held in instance. MoveTo checks that a move may
 * start and finds the rooms from the model's current room. It then turns them into points and
 * anchor rooms and hands them to the parent's ModelMoveCtr.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 副本地图上玩家的走动：MoveTo 按 InstancePathing 找出经过的房间和点，交给模型所在物体（父物体）的 ModelMoveCtr 去走，
/// 经过房间的驻点时记下所在房间
/// </summary>
public class InstanceUserMoveController : MonoBehaviour
{
    public static InstanceUserMoveController instance;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    ModelMoveCtr Mover
    {
        // Looked up on every access, because the component sits on the parent and not on this
        // object.
        get { return transform.parent.GetComponent<ModelMoveCtr>(); }
    }

    // 正在走时不接受新的移动，force 时总可以
    public static bool CheckMove(bool force)
    {
        return instance != null && (force || !instance.Mover.isMoving);
    }

    public static void MoveTo(int rno, Vector3 pos, bool force)
    {
        if (!CheckMove(force))
            return;
        int modelRno = InstanceMap.GetModelRno();
        List<int> rooms = new List<int>();
        // A target in the same room skips room pathing. If no path is found between rooms, the
        // move is dropped.
        if (modelRno != rno)
        {
            rooms = InstancePathing.FindPath(modelRno, rno);
            if (rooms == null)
                return;
        }
        else
        {
            rooms.Add(rno);
        }
        Dictionary<Vector3, int> anchors;
        List<Vector3> points = InstancePathing.FindPath(rooms, pos, modelRno, out anchors);
        instance.Mover.InstanceMove(points, pos, anchors);
    }

    public void CancelWalk()
    {
        Mover.StopMove();
    }
}
