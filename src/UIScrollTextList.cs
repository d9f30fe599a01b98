/*
 * Keeps a list of lines and a first-visible index, and writes the visible window into the first
 * child UILabel. Every change funnels into UpdateText(). It trims the list to maxLines, clamps
 * first and rebuilds the label text.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 滚动文本：若干行文字显示在子节点的标签里，超出高度时只显示能放下的行
/// </summary>
public class UIScrollTextList : MonoBehaviour
{
    public float maxHeight;
    public float maxWidth;
    public float lineHeight = 20f;
    public int maxLines = 100000;

    List<string> lines = new List<string>();
    int first;

    UILabel Label { get { return GetComponentInChildren<UILabel>(); } }

    /// <summary>
    /// Window size in lines: maxHeight 100 and lineHeight 20 give 5, never below 1; with maxHeight
    /// 0 or less every line shows.
    /// </summary>
    int Visible { get { return maxHeight > 0 ? Mathf.Max(1, Mathf.FloorToInt(maxHeight / lineHeight)) : lines.Count; } }

    public void UpdateText(List<string> text)
    {
        // Copies the input so later changes to the caller's list do not reach the display, and
        // scrolls back to the top.
        lines = text == null ? new List<string>() : new List<string>(text); // (no description: nothing shown)
        first = 0;
        UpdateText();
    }

    public void UpdateText(string text)
    {
        UpdateText(new List<string>(text.Split('\n')));
    }

    public void UpdateText()
    {
        while (lines.Count > maxLines) lines.RemoveAt(0);
        // Oldest lines are trimmed first; the clamp then keeps the window inside the list, so 12
        // lines with 5 visible allow first from 0 to 7.
        first = Mathf.Clamp(first, 0, Mathf.Max(0, lines.Count - Visible));
        UILabel label = Label;
        if (label != null && maxWidth > 0) label.lineWidth = (int)maxWidth;
        if (label != null) label.text = string.Join("\n", lines.GetRange(first, Mathf.Min(Visible, lines.Count - first)).ToArray());
    }

    public void Add(string line)
    {
        lines.Add(line);
        // Adding does not move first, so the view stays put unless ShowLastText is called.
        UpdateText();
    }

    // 滚到最后几行
    public void ShowLastText()
    {
        first = Mathf.Max(0, lines.Count - Visible);
        UpdateText();
    }
}
