/*
 * Sets the text of the UILabel on this object and does nothing when no label is attached.
 */
using UnityEngine;

/// <summary>
/// 带颜色标记的文字
/// </summary>
public class StyledText : MonoBehaviour
{
    public void refreshText(string text)
    {
        UILabel label = GetComponent<UILabel>();
        if (label != null)
            label.text = text;
    }
}
