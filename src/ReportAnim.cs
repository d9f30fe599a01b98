/*
 * Tweens this object in local space to destPos on Start, using the set delay, duration and ease
 * type.
 */
using UnityEngine;

public class ReportAnim : MonoBehaviour
{
    //Mid icon anim parameters
    public float delay = 0;
    public Vector3 destPos;
    public float time = 0.1f;
    public iTween.EaseType type = iTween.EaseType.easeOutBack;

    void Start()
    {
        iTween.MoveTo(gameObject, iTween.Hash("position", destPos, "islocal", true, "easetype", type, "time", time, "delay", delay));
    }
}
