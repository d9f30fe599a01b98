/*
 * Moves the object in a straight line, in local space, from from to to over time seconds, and
 * starts again at from each time it is enabled.
 */
using UnityEngine;

/// <summary>
/// 把物体在 time 秒内从 from 移到 to（本地坐标），到了 isFinished 为真
/// </summary>
public class CommonMove : MonoBehaviour
{
    public Vector3 from;
    public Vector3 to;
    public float time;
    public bool isFinished;
    float passed;

    void OnEnable()
    {
        passed = 0f;
        isFinished = false;
        transform.localPosition = from;
    }

    void Update()
    {
        if (isFinished)
            return;
        passed += Time.deltaTime;
        // A time of zero or less jumps straight to the end on the first frame; with a time of 2,
        // after 0.5 seconds t is 0.25.
        float t = time <= 0f ? 1f : Mathf.Clamp01(passed / time);
        transform.localPosition = Vector3.Lerp(from, to, t);
        isFinished = t >= 1f;
    }
}
