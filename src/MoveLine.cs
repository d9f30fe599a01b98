/*
 * Moves the object from startPos toward endPos over time seconds after Play, then jumps to
 * stopPos, which may differ from endPos.
 */
using UnityEngine;

/// <summary>
/// Play 后在 time 秒内把物体从 startPos 移到 endPos（本地坐标），最后停在 stopPos，完了 isEnd 为真
/// </summary>
public class MoveLine : MonoBehaviour
{
    public Vector3 startPos;
    public Vector3 endPos;
    public Vector3 stopPos;
    public float time = 0.3f;
    public bool isEnd = true;
    float passed;

    public void Play()
    {
        passed = 0f;
        isEnd = false;
        transform.localPosition = startPos;
    }

    void Update()
    {
        if (isEnd)
            return;
        passed += Time.deltaTime;
        // A non-positive time finishes in one frame; with time 0.3, t is 0.5 after 0.15 s,
        // halfway.
        float t = time <= 0f ? 1f : Mathf.Clamp01(passed / time);
        transform.localPosition = Vector3.Lerp(startPos, endPos, t);
        if (t >= 1f)
        {
            transform.localPosition = stopPos;
            isEnd = true;
        }
    }
}
