/*
 * Scales the object, under Update, from its scale at Play to to times that scale over time
 * seconds. isEnd stays true until Play and turns true again at the end.
 */
using UnityEngine;

/// <summary>
/// 在 time 秒内把物体从原大放大到 to 倍，放完 isEnd 为真
/// </summary>
public class Enlarge : MonoBehaviour
{
    public float to = 1.2f;
    public float time = 0.2f;
    public bool isEnd = true;
    Vector3 from;
    float passed;

    public void Play()
    {
        from = transform.localScale;
        passed = 0f;
        isEnd = false;
    }

    void Update()
    {
        if (isEnd)
            return;
        passed += Time.deltaTime;
        // A zero or negative time jumps to the final scale. With time 0.2, 0.1 s passed and to
        // 1.2, t is 0.5, giving 1.1 times the start scale.
        float t = time <= 0f ? 1f : Mathf.Clamp01(passed / time);
        transform.localScale = Vector3.Lerp(from, from * to, t);
        isEnd = t >= 1f;
    }
}
