/*
 * Moves a model along a copied list of points, and Update consumes the first point once the model
 * reaches it. Reaching a point that is a key in anchors records that room through ME.SetModelPos.
 * Both finishing the path and StopMove raise eventStop with the truncated position.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 模型沿着一串点走；经过的点若是某个房间的锚点就记下模型到了那个房间；走完或停下时通知 eventStop
/// </summary>
public class ModelMoveCtr : MonoBehaviour
{
    public delegate void StopHandler(LogicPos pos);

    public event StopHandler eventStop;
    public float speed = 1f;
    public bool isMoving;
    List<Vector3> path = new List<Vector3>();
    Dictionary<Vector3, int> anchors;

    public void InstanceMove(List<Vector3> points, Vector3 end, Dictionary<Vector3, int> anchors)
    {
        path = new List<Vector3>(points);
        // end is appended unless the list already finishes on it, so the path is never empty.
        if (path.Count == 0 || path[path.Count - 1] != end)
            path.Add(end);
        this.anchors = anchors;
        isMoving = true;
    }

    public void StopMove()
    {
        if (!isMoving)
            return;
        isMoving = false;
        path.Clear();
        Stopped();
    }

    void Stopped()
    {
        if (eventStop != null)
            eventStop(new LogicPos((int)transform.position.x, (int)transform.position.y));
    }

    void Update()
    {
        if (!isMoving)
            return;
        Vector3 target = path[0];
        transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        if (transform.position != target)
            return;
        int rno;
        // The lookup matches exact Vector3 keys, so anchors must use the same values as the path
        // points.
        if (anchors != null && anchors.TryGetValue(target, out rno))
            Logic.ME.SetModelPos(rno, target, transform.eulerAngles);
        path.RemoveAt(0);
        if (path.Count == 0)
        {
            isMoving = false;
            Stopped();
        }
    }
}
