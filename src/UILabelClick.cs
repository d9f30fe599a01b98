/*
 * On click, takes the text of the UILabel on the same object and raises onUILabekClicked with the
 * first [url=...] value, or with the whole text when there is none.
 */
using UnityEngine;

/// <summary>
/// 可以点的文字：点了把文字里的链接（[url=...] 中的地址，没有时是整段文字）交给 onUILabekClicked
/// </summary>
public class UILabelClick : MonoBehaviour
{
    public delegate void LabelClicked(string url);

    public event LabelClicked onUILabekClicked;

    public void SetLabel(string text)
    {
        UILabel label = GetComponent<UILabel>();
        if (label != null)
            label.text = text;
    }

    void OnClick()
    {
        UILabel label = GetComponent<UILabel>();
        string text = label == null ? string.Empty : label.text;
        // Only the first match counts: "see [url=abc]here[/url]" gives abc, "[url=]" gives an
        // empty string, and a missing label gives an empty string.
        System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(text, @"\[url=([^\]]*)\]");
        if (onUILabekClicked != null)
            onUILabekClicked(m.Success ? m.Groups[1].Value : text);
    }
}
