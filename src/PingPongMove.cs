/*
 * Play records the current local position as the origin and Update then swings the object between
 * the origin and origin + offset. Stop snaps it back. A repeated Play or Stop does nothing, so the
 * origin is never re-captured mid-swing.
 */
using UnityEngine;

/// <summary>
/// 来回移动（提示点击的按钮）：Play 开始在原位和偏移处之间往返，Stop 停下并回到原位
/// </summary>
public class PingPongMove : MonoBehaviour
{
    static readonly Vector3 offset = new Vector3(10f, 0f, 0f);
    const float period = 1f;

    Vector3 origin;
    float startTime;
    bool playing;

    public static PingPongMove Get(GameObject go)
    {
        return U3DUtil.Get<PingPongMove>(go);
    }

    public void Play()
    {
        if (playing) return;
        // The origin is taken at Play time, so moving the object while it is stopped shifts where
        // the swing starts.
        origin = transform.localPosition;
        startTime = Time.time;
        playing = true;
    }

    public void Stop()
    {
        if (!playing) return;
        playing = false;
        transform.localPosition = origin;
    }

    void Update()
    {
        // PingPong over (elapsed × 2 / period) reaches 1 after half a period and returns at a full
        // period: at 0.25 s the factor is 0.5, giving 5 units along x.
        if (playing)
            transform.localPosition = origin + offset * Mathf.PingPong((Time.time - startTime) * 2f / period, 1f);
    }
}
