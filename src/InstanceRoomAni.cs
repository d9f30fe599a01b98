/*
 * Slides the object from origin + offset back to origin over time seconds. Init must record origin
 * before Play, and PlaySound is separate from the motion.
 */
using UnityEngine;

/// <summary>
/// 房间打开时的动画：从 offset 处移回原位，放的时候播放 sound
/// </summary>
public class InstanceRoomAni : MonoBehaviour
{
    public Vector3 offset = new Vector3(0f, 0.2f, 0f);
    public float time = 0.5f;
    public string sound = "ef_btn_018";
    public bool isPlaying;
    Vector3 origin;
    float passed;

    public void Init()
    {
        origin = transform.localPosition;
    }

    public void ResetPos()
    {
        transform.localPosition = origin + offset;
    }

    public void Play()
    {
        ResetPos();
        passed = 0f;
        isPlaying = true;
    }

    public void PlaySound()
    {
        SoundPlay.Play(sound);
    }

    void Update()
    {
        if (!isPlaying)
            return;
        passed += Time.deltaTime;
        // A time of zero or less jumps straight to the end. With time 0.5, after 0.25 s t is 0.5,
        // halfway back.
        float t = time <= 0f ? 1f : Mathf.Clamp01(passed / time);
        transform.localPosition = Vector3.Lerp(origin + offset, origin, t);
        isPlaying = t < 1f;
    }
}
