/*
 * In Awake, sets the sibling label's text once from key r.
 */
using UnityEngine;

/// <summary>
/// 界面文字的本地化：r 是语言表的键，标签显示该键的文字
/// </summary>
public class LocalizeCtr : MonoBehaviour
{
    public string r;

    void Awake()
    {
        GetComponent<UILabel>().text = L._(r);
    }
}
