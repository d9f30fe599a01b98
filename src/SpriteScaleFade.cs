/*
 * Compares Time.time in milliseconds with next and starts a ScaleFade on this object once per
 * interval, the first time on the first frame.
 */
using UnityEngine;

/// <summary>
/// 底图每隔 timeSpace 毫秒闪一次（放大后复原）
/// </summary>
public class SpriteScaleFade : MonoBehaviour
{
    public float timeSpace = 1000f;
    float next;

    void Update()
    {
        if (Time.time * 1000f < next)
            return;
        next = Time.time * 1000f + timeSpace;
        ScaleFade.Get(gameObject).StartFade();
    }
}
