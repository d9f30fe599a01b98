/*
 * Drives a totem slot's look: the write-only selected property toggles the frame, SetLevel writes
 * the number, and each skips a missing reference.
 */
using UnityEngine;

/// <summary>
/// 图腾格子：选中框和等级
/// </summary>
public class TotemItemUI : MonoBehaviour
{
    public GameObject selectedFrame;
    public UILabel levelLabel;

    public bool selected
    {
        set { if (selectedFrame != null) selectedFrame.SetActive(value); }
    }

    public void SetLevel(int level)
    {
        if (levelLabel != null)
            levelLabel.text = level.ToString();
    }
}
