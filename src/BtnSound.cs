/*
 * Plays the named sound whenever the button receives NGUI's OnClick.
 */
using UnityEngine;

/// <summary>
/// 按钮点击音效
/// </summary>
public class BtnSound : MonoBehaviour
{
    public string soundName = "ef_btn_001";

    void OnClick()
    {
        SoundPlay.Play(soundName);
    }
}
