/*
 * StartFade records the current scale and enables the component. Each frame Update lowers alpha
 * and applies it to both scale and widget transparency. At zero it restores the recorded scale.
 */
using UnityEngine;

/// <summary>
/// 图标放大并淡出：spot 是放大到的倍数，colorSpeed 是每秒淡出的量
/// </summary>
public class ScaleFade : MonoBehaviour
{
    public float colorSpeed = 1f;
    public float spot = 1.5f;
    float alpha;
    Vector3 scale;

    public static ScaleFade Get(GameObject go)
    {
        return U3DUtil.Get<ScaleFade>(go);
    }

    public void StartFade()
    {
        scale = transform.localScale;
        alpha = 1f;
        enabled = true;
    }

    void Update()
    {
        if (alpha <= 0f)
            return;
        alpha -= colorSpeed * Time.deltaTime;
        // Lerp runs from spot× at alpha 0 to 1× at alpha 1, so with spot 1.5 and colorSpeed 1 the
        // icon is 1.25× after 0.5 s.
        transform.localScale = Vector3.Lerp(scale * spot, scale, Mathf.Max(alpha, 0f));
        UIWidget w = GetComponent<UIWidget>();
        if (w != null)
            w.alpha = Mathf.Max(alpha, 0f);
        // The scale snaps back when the fade ends, leaving the widget invisible at its original
        // size.
        if (alpha <= 0f)
            transform.localScale = scale;
    }
}
