using UnityEngine;

/// <summary>
/// 在 time 秒内把物体缩到 to 倍，放完 isEnd 为真；loop 时反复播放直到 Stop；一个物体上可以有几个，用 flag 区分
/// </summary>
public class Reduce : MonoBehaviour
{
    public string flag = string.Empty;
    public float to = 0.8f;
    public float time = 0.2f;
    public bool isEnd = true;
    Vector3 from;
    float passed;
    bool loop;

    public void Play()
    {
        Play(false);
    }

    public void Play(bool loop)
    {
        this.loop = loop;
        from = transform.localScale;
        passed = 0f;
        isEnd = false;
    }

    public void Stop()
    {
        if (!isEnd)
            transform.localScale = from;
        isEnd = true;
    }

    void Update()
    {
        if (isEnd)
            return;
        passed += Time.deltaTime;
        float t = time <= 0f ? 1f : Mathf.Clamp01(passed / time);
        transform.localScale = Vector3.Lerp(from, from * to, t);
        if (t < 1f)
            return;
        if (loop)
        {
            transform.localScale = from;
            passed = 0f;
        }
        else
            isEnd = true;
    }
}
