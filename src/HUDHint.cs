/*
 * MoveUp or MoveUpAndScale records the start position and scale and starts progress. Update moves
 * the text up by distance times progress. When scaling, it also grows it up to twice the start
 * scale. The object is destroyed at progress 1.
 */
using UnityEngine;

/// <summary>
/// 飘字：向上移动 distance，speed 是每秒移动的比例；MoveUpAndScale 同时放大；到了就销毁
/// </summary>
public class HUDHint : MonoBehaviour
{
    public float distance = 30f;
    public float speed = 1f;
    bool scale;
    /// <summary>
    /// -1 means not started, so Update does nothing until a Move call.
    /// </summary>
    float passed = -1f;
    Vector3 start, startScale;

    public static HUDHint Get(GameObject go)
    {
        return U3DUtil.Get<HUDHint>(go);
    }

    public void MoveUp()
    {
        scale = false;
        Begin();
    }

    public void MoveUpAndScale()
    {
        scale = true;
        Begin();
    }

    void Begin()
    {
        start = transform.localPosition;
        startScale = transform.localScale;
        passed = 0f;
    }

    void Update()
    {
        if (passed < 0f)
            return;
        // speed scales progress per second: speed 2 reaches the end after 0.5 s.
        passed += Time.deltaTime * speed;
        float t = Mathf.Clamp01(passed);
        transform.localPosition = start + Vector3.up * distance * t;
        if (scale)
            transform.localScale = startScale * (1f + t);
        if (t >= 1f)
            Destroy(gameObject);
    }
}
