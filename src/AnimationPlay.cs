/*
 * Plays named clips on the first Animation component found on the object or its children, and that
 * component is looked up again on every access. Play and GetAniLen check the name first with
 * Exist, so an unknown name, or a state without a clip, gives false or a length of 0 rather than
 * an error.
 */
using UnityEngine;

/// <summary>
/// 模型的动作：按名字播放模型上 Animation 里的动作，fade 是过渡时间
/// </summary>
public class AnimationPlay : MonoBehaviour
{
    Animation Anim
    {
        get { return GetComponentInChildren<Animation>(); }
    }

    public bool Exist(string name)
    {
        Animation anim = Anim;
        if (anim != null)
            foreach (AnimationState s in anim)
                if (s.name == name && s.clip != null)
                    return true;
        return false;
    }

    public float GetAniLen(string name)
    {
        return Exist(name) ? Anim[name].clip.length : 0f;
    }

    public bool IsPlaying
    {
        get { return Anim != null && Anim.isPlaying; }
    }

    public bool IsPlayingAni(string name)
    {
        return Anim != null && Anim.IsPlaying(name);
    }

    public bool Play(string name)
    {
        return Play(name, 0f, 1f);
    }

    public bool Play(string name, float fade)
    {
        return Play(name, fade, 1f);
    }

    public bool Play(string name, float fade, float speed)
    {
        if (!Exist(name))
            return false;
        Anim.CrossFade(name, fade);
        return true;
    }
}
