/*
 * Swaps a UISprite on the same object through numbered frame names, one per frameTime seconds,
 * looping on Time.time.
 */
using UnityEngine;

/// <summary>
/// 序列帧动画：按时间轮换 UISprite 的帧名 name_0, name_1 ...
/// </summary>
public class SwfChangeFrame : MonoBehaviour
{
    public string frameName;
    public int frameCount = 1;
    public float frameTime = 0.1f;

    void Update()
    {
        UISprite sprite = GetComponent<UISprite>();
        // The frame is taken from the global clock, not counted per object: at time 2.35 with
        // frameTime 0.1 and 4 frames, 23 % 4 shows frame 3.
        if (sprite != null && frameCount > 0)
            sprite.spriteName = frameName + "_" + ((int)(Time.time / frameTime) % frameCount);
    }
}
