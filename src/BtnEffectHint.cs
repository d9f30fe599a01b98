/*
 * Starts or stops a hint effect on the button through EffectHintTool. isPlaying makes repeated
 * Play or Stop calls do nothing, so the effect is shown or detached only once per change.
 */
using UnityEngine;

/// <summary>
/// 按钮上提示有事可做的特效
/// </summary>
public class BtnEffectHint : MonoBehaviour
{
    public bool isPlaying;

    public static BtnEffectHint Get(GameObject go)
    {
        return U3DUtil.Get<BtnEffectHint>(go);
    }

    public void Play()
    {
        if (isPlaying)
            return;
        isPlaying = true;
        EffectHintTool.Get(gameObject).ShowEffect();
    }

    public void Stop()
    {
        if (!isPlaying)
            return;
        isPlaying = false;
        EffectHintTool.Get(gameObject).DetachEffect();
    }
}
