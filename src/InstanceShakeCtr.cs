using UnityEngine;

/// <summary>
/// 镜头震动：震动的 time 秒里 IsPlaying 为真，物体在原位附近随机偏移 range
/// </summary>
public class InstanceShakeCtr : MonoBehaviour
{
    public float time = 0.3f;
    public float range = 0.05f;
    public bool IsPlaying;
    float end;
    Vector3 origin;

    public void Shake()
    {
        if (!IsPlaying)
            origin = transform.localPosition;
        end = Time.time + time;
        IsPlaying = true;
    }

    void Update()
    {
        if (!IsPlaying)
            return;
        if (Time.time >= end)
        {
            IsPlaying = false;
            transform.localPosition = origin;
            return;
        }
        transform.localPosition = origin + new Vector3(Random.Range(-range, range), Random.Range(-range, range), 0f);
    }
}
