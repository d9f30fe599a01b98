/*
 * Shrinks the button to 90% of its scale while it is pressed and restores the saved scale on
 * release.
 */
using UnityEngine;

/// <summary>
/// 按钮按下时缩小，松开时复原
/// </summary>
public class ButtonClickEffect : MonoBehaviour
{
    Vector3 scale;
    bool pressed;

    void OnPress(bool isPressed)
    {
        // Repeated press or release events are ignored, so the saved scale is never overwritten
        // with one that is already shrunk.
        if (isPressed == pressed)
            return;
        pressed = isPressed;
        if (isPressed)
        {
            scale = transform.localScale;
            transform.localScale = scale * 0.9f;
        }
        else
            transform.localScale = scale;
    }
}
