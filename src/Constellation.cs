/*
 * Sets the background sprite from the background number and lays out the star points. Children
 * with an index below max are shown. Those below level are lit, and the rest are grayed through
 * GrayCtr.
 */
using UnityEngine;

/// <summary>
/// 血统的星座：预设的子节点依次是星点，前 max 个显示，前 level 个点亮，其余置灰
/// </summary>
public class Constellation : MonoBehaviour
{
    // background：星座背景的图
    public void SetPoint(int background, int level, int max)
    {
        UISprite bg = GetComponent<UISprite>();
        if (bg != null)
            bg.spriteName = background.ToString();
        UpdatePoint(level, max);
    }

    public void UpdatePoint(int level, int max)
    {
        // Example: max 5 and level 3 on seven children shows children 0 to 4 and lights 0 to 2.
        for (int i = 0; i < transform.childCount; i++)
            transform.GetChild(i).gameObject.SetActive(i < max);
        SetPoint(level);
    }

    public void SetPoint(int level)
    {
        for (int i = 0; i < transform.childCount; i++)
            GrayCtr.SetGrayType(transform.GetChild(i).gameObject, i >= level);
    }

    // 全部熄灭
    public void Clear()
    {
        SetPoint(0);
    }
}
