/*
 * Plans movement on the instance map in two steps. The first FindPath runs a breadth-first search
 * over the logical room graph and returns the rooms to pass through. The second turns that room
 * list into world waypoints through arrest points and anchor paths, and records which room each
 * waypoint belongs to. Both waypoint trims rely on IsInLine, a tolerant 2D point-on-segment test.
 */
using UnityEngine;
using System.Collections.Generic;

public class InstancePathing {

    /// <summary>
    /// Returns null when start and target are equal or the target is unreachable. Intermediate
    /// rooms must have status ARRIVE, but the target may have any status.
    /// </summary>
    public static List<int> FindPath(int fromRno, int toRno) {
        if (fromRno == toRno) {
            return null;
        }

        List<int> list = new List<int>();
        // parents[k] is the list index of the room that reached list[k]; the start points to index
        // 0, which ends the walk back.
        List<int> parents = new List<int>();
        list.Add(fromRno);
        parents.Add(0);

        for (int index = 0; index < list.Count; index++) {
            int rno = list[index];
            foreach (int n in Logic.InstanceM.GetLogicMap(rno)) {
                if (list.Contains(n)) {
                    continue;
                }
                if (n == toRno) {
                    list.Add(n);
                    parents.Add(index);
                    goto L;
                }
                if (InstanceMap.FindRoom(n).status != 
                    InstanceRoom.RoomStatus.ARRIVE) {
                    continue;
                }
                list.Add(n);
                parents.Add(index);
            }
        }
        return null;
    L:;
        // Example: list [1,2,4] with parents [0,0,1] walks 4, then 2, and stops at index 0, giving
        // [2,4]; the start room is left out.
        List<int> path = new List<int>();
        int i = list.Count - 1;
        while (i != 0) {
            path.Add(list[i]);
            i = parents[i];
        }
        path.Reverse();
        return path;
    }

    /// <summary>
    /// roomPath must be non-empty. The route starts at the current room's nearest arrest point,
    /// then its first one, and crosses each room through an anchor path (the reverse path is used
    /// if only that exists) to the room's first arrest point. It ends at dstPos.
    /// </summary>
    public static List<Vector3> FindPath(List<int> roomPath,
        Vector3 dstPos, int currRno, out Dictionary<Vector3, int> pos2rno) {
        pos2rno = new Dictionary<Vector3, int>();

        Vector3 modelPos = CharModel.FindModel(Logic.ME.GetRid()).
            transform.position;
        Vector3 point2 = InstanceAnchorPoint.GetNearestPoint(
            modelPos, InstanceArrestPoint.GetPoints(currRno));
        List<Vector3> list = new List<Vector3>();
        list.Add(point2);
        list.Add(InstanceArrestPoint.GetPoints(currRno)[0]);
        for (int i = 0; i < roomPath.Count; i++) {
            int lastRno, rno = roomPath[i];
            if (i == 0) {
                lastRno = currRno;
            } else {
                lastRno = roomPath[i - 1];
            }
            List<Vector3> fromPath =
                InstanceAnchorPoint.GetPath(lastRno, rno);
            if (fromPath != null && fromPath.Count > 0) {
                list.AddRange(fromPath);
            } else {
                fromPath = InstanceAnchorPoint.GetPath(rno, lastRno);
                if (fromPath != null) {
                    for (int j = fromPath.Count - 1; j >= 0; j--) {
                        list.Add(fromPath[j]);
                    }
                }
            }
            list.Add(InstanceArrestPoint.GetPoints(rno)[0]);
            pos2rno[InstanceArrestPoint.GetPoints(lastRno)[0]] = lastRno;
        }
        pos2rno[dstPos] = roomPath[roomPath.Count - 1];
        list.Add(dstPos);
        // Searching from the end, the last segment that contains the model position becomes the
        // new start; earlier points are dropped.
        for (int i = list.Count - 1; i >= 1; i--) {
            if (!IsInLine(list[i - 1], list[i], 
                modelPos)) {
                continue;
            }
            list = list.GetRange(i, list.Count - i);
            break;
        }

        // The first segment, starting from the model, that contains dstPos cuts the route there,
        // so the route ends at the destination without overshooting.
        for (int i = 0; i < list.Count; i++) {
            Vector3 from = modelPos, to = list[i];
            if (i > 0) {
                from = list[i-1];
            }
            if (!IsInLine(from, to, dstPos)) {
                continue;
            }
            list = list.GetRange(0, i);
            list.Add(dstPos);
            break;
        }
        return list;
    }
    /// <summary>
    /// Only x and y are checked, with a 0.05 tolerance. The line from start through pos is
    /// projected to end's x, or to end's y when steep, and compared with end. For start (0,0) and
    /// end (2,2), pos (1,1) projects to y=2 and matches, while pos (1,0) gives y=0 and fails.
    /// </summary>
    static bool IsInLine(Vector3 start, Vector3 end, Vector3 pos) {
        if (start == pos || end == pos) {
            return true;
        }
        const float delta = 0.05f;
        if (pos.x < Mathf.Min(start.x, end.x) - delta ||
            pos.x > Mathf.Max(start.x, end.x) + delta ||
            pos.y < Mathf.Min(start.y, end.y) - delta ||
            pos.y > Mathf.Max(start.y, end.y) + delta) {
            return false;
        }

        if (Mathf.Abs(start.x - end.x) < delta) {
            return Mathf.Abs(pos.x - start.x) < delta ||
                Mathf.Abs(pos.x - end.x) < delta;
        }

        float k = Mathf.Abs((pos.y - start.y) / (pos.x - start.x));
        if (k <= 1) {
            float y = (pos.y - start.y) / (pos.x - start.x) *
                (end.x - start.x) + start.y;
            return Mathf.Abs(y - end.y) < delta;
        }
        float x = (pos.x - start.x) / (pos.y - start.y) *
                (end.y - start.y) + start.x;
        return Mathf.Abs(x - end.x) < delta;
    }
}
