/*
 * Shows the child named light while the button is pressed and hides it on release, and does
 * nothing if there is no such child.
 */
using UnityEngine;

/// <summary>
/// 按钮按下时亮起（子物体 light 显示）
/// </summary>
public class CButtonLightEffect : MonoBehaviour
{
    void OnPress(bool isPressed)
    {
        Transform light = transform.Find("light");
        if (light != null)
            light.gameObject.SetActive(isPressed);
    }
}
