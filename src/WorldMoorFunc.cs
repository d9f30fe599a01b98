/*
 * Sets the sprite of an optional UISprite icon; with no icon assigned, SetIcon does nothing.
 */
using UnityEngine;

/// <summary>
/// 世界地图上的功能按钮图标
/// </summary>
public class WorldMoorFunc : MonoBehaviour
{
    public UISprite icon;

    public void SetIcon(string spriteName)
    {
        if (icon != null)
            icon.spriteName = spriteName;
    }
}
