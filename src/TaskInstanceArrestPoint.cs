/*
 * Gives each task-instance room's stay points with z forced to 0; they are read from the numbered
 * children once, then served from the cache on that component.
 */
using UnityEngine;

/// <summary>
/// 任务副本房间的驻点（房间的子物体“驻点”）：它的子物体 1、2…… 的位置，z 为 0，第一个是房间的中心
/// </summary>
public class TaskInstanceArrestPoint : InstanceArrestPoint
{
    public static new Vector3[] GetPoints(int rno)
    {
        TaskInstanceRoom room = TaskInstanceMap.FindRoom(rno);
        if (room == null)
        {
            Debug.LogError(string.Format("房间{0}不存在", rno));
            return null;
        }
        TaskInstanceArrestPoint ap = room.transform.Find("驻点").GetComponent<TaskInstanceArrestPoint>();
        if (ap.points == null || ap.points.Length == 0)
        {
            ap.points = new Vector3[ap.transform.childCount];
            // Index i runs from 1 to childCount to match the child names, so the child named 2
            // lands in points[1].
            for (int i = 1; i <= ap.points.Length; i++)
            {
                Vector3 p = ap.transform.Find(i.ToString()).position;
                ap.points[i - 1] = new Vector3(p.x, p.y, 0f);
            }
        }
        return ap.points;
    }
}
