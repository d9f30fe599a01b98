/*
 * Plans movement in two stages: a breadth-first search over room numbers, then conversion of that
 * room list into world points. The room search grows list alongside a parallel parents list of
 * indices and walks back from the target. The point stage chains the nearest stay point in the
 * current room, the room centres and the anchor points between rooms. It records in pos2rno which
 * room each centre, and the destination, belongs to.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 任务副本的寻路：房间按副本的逻辑地图相连，还有没打的怪（或宝物）的房间只能作终点，不能穿过
/// </summary>
public class TaskInstancePathing
{
    // 从 fromRno 到 toRno 要经过的房间（不含 fromRno），走不到时为 null
    public static List<int> FindPath(int fromRno, int toRno)
    {
        // The same room yields null, exactly like an unreachable target.
        if (fromRno == toRno)
            return null;

        List<int> list = new List<int> { fromRno };
        // parents[i] is the index in list that the room at i was reached from; the 0 for the start
        // is never followed because the walk back stops at index 0.
        List<int> parents = new List<int> { 0 };
        for (int index = 0; index < list.Count; index++)
        {
            foreach (int n in Logic.InstanceM.GetLogicMap(list[index]))
            {
                // Rooms already queued, and rooms absent from the loaded map, are skipped.
                if (list.Contains(n) || TaskInstanceMap.FindRoom(n) == null)
                    continue;
                Logic.Dbase data = Logic.TaskInstanceM.GetVisibleData(n);
                // A room with visible data and fighted 0 blocks passage unless it is the target;
                // rooms without visible data pass.
                if (n != toRno && data != null && data.Query("fighted", 0) == 0)
                    continue;
                list.Add(n);
                parents.Add(index);
                if (n != toRno)
                    continue;
                List<int> path = new List<int>();
                // Example: start 1 queues 2 and 5, then 5 reaches 9; list is 1,2,5,9 with parents
                // 0,0,0,2, which collects 9,5 and reverses it to 5,9.
                for (int i = list.Count - 1; i != 0; i = parents[i])
                    path.Add(list[i]);
                path.Reverse();
                return path;
            }
        }
        return null;
    }

    // 走的点：当前房间的驻点，经过各房间之间的瞄点和各房间的驻点，到目的点；pos2rno 记着走到哪个点就到了哪个房间
    public static List<Vector3> FindPath(List<int> roomPath, Vector3 dstPos, int currRno, out Dictionary<Vector3, int> pos2rno)
    {
        pos2rno = new Dictionary<Vector3, int>();
        List<Vector3> list = new List<Vector3>();
        Vector3 modelPos = CharModel.CalcInstancePosition(null);
        list.Add(TaskInstanceAnchorPoint.GetNearestPoint(modelPos, TaskInstanceArrestPoint.GetPoints(currRno)));
        int lastRno = currRno;
        foreach (int rno in roomPath)
        {
            if (rno != currRno)
            {
                list.Add(TaskInstanceArrestPoint.GetPoints(lastRno)[0]);
                List<Vector3> anchors = GetAnchors(lastRno, rno);
                // Anchors are stored on the source room; if lastRno has none toward rno, the route
                // stored on rno toward lastRno is used backwards.
                if (anchors == null && (anchors = GetAnchors(rno, lastRno)) != null)
                    anchors.Reverse();
                if (anchors != null)
                    list.AddRange(anchors);
                list.Add(TaskInstanceArrestPoint.GetPoints(rno)[0]);
            }
            // Recorded even for the current room, which adds no points but still marks its centre.
            pos2rno[TaskInstanceArrestPoint.GetPoints(rno)[0]] = rno;
            lastRno = rno;
        }
        pos2rno[dstPos] = lastRno;
        list.Add(dstPos);
        return list;
    }

    static List<Vector3> GetAnchors(int fromRno, int toRno)
    {
        // A room without a 移动瞄点 child has no anchors toward any room; CollectPoints runs on every
        // call before the lookup.
        Transform t = TaskInstanceMap.FindRoom(fromRno).transform.Find("移动瞄点");
        if (t == null)
            return null;
        TaskInstanceAnchorPoint anchor = t.GetComponent<TaskInstanceAnchorPoint>();
        anchor.CollectPoints();
        Vector3[] points = anchor.GetPoints(toRno);
        return points == null ? null : new List<Vector3>(points);
    }
}
