/*
 * Shrinks this object to zero scale over 0.2 seconds with iTween, then sends message to target.
 */
using UnityEngine;

/// <summary>
/// 对话框的出场缩放动画，结束时向目标发消息
/// </summary>
public class SwfChangeScale : MonoBehaviour
{
    public void StartEndAnimation(GameObject target, string message)
    {
        iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.2f, "oncomplete", message, "oncompletetarget", target));
    }
}
