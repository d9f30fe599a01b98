/*
 * Fades widget alpha from startAlpha to endAlpha over duration after Play; isEnd starts true, so
 * nothing changes until Play.
 */
using UnityEngine;

/// <summary>
/// 淡入淡出：Play 后在 duration 秒里把自己和子节点上控件的透明度从 startAlpha 变到 endAlpha，完了 isEnd 为真
/// </summary>
public class NGUI_Fade : MonoBehaviour
{
    public float startAlpha = 1f;
    public float endAlpha = 0f;
    public float duration = 0.5f;
    public bool isEnd = true;

    float time;

    public void Play()
    {
        time = 0f;
        isEnd = false;
        SetAlpha(startAlpha);
    }

    void Update()
    {
        if (isEnd)
            return;
        time += Time.deltaTime;
        // Example: fading from 1 to 0 over 0.5 s gives alpha 0.5 at 0.25 s.
        float t = duration <= 0f ? 1f : Mathf.Clamp01(time / duration);
        SetAlpha(Mathf.Lerp(startAlpha, endAlpha, t));
        isEnd = t >= 1f;
    }

    void SetAlpha(float alpha)
    {
        // Widgets are fetched on every call, so active children added during the fade are
        // included.
        foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
            w.alpha = alpha;
    }
}
