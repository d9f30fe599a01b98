/*
 * Each frame compares Time.time with the next trigger time. When it is reached, a ScaleFade starts
 * on this object and the next pulse is set timeSpace seconds later. next starts at 0, so the first
 * pulse happens on the first frame.
 */
using UnityEngine;

/// <summary>
/// 图片每隔 timeSpace 秒闪一次（放大后复原）
/// </summary>
public class TextureScaleFade : MonoBehaviour
{
    public float timeSpace = 1f;
    float next;

    void Update()
    {
        if (Time.time < next)
            return;
        next = Time.time + timeSpace;
        ScaleFade.Get(gameObject).StartFade();
    }
}
