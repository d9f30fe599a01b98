/*
 * Shows how many things are left to do on an activity menu button, and hides the label when the
 * count is zero or negative.
 */
using UnityEngine;

/// <summary>
/// 活动菜单按钮上的提示数字：还有几件可做，0 时不显示
/// </summary>
public class ActivityMenuHint : MonoBehaviour
{
    public UILabel hint;

    public void ShowHint(int num)
    {
        hint.text = num.ToString();
        hint.gameObject.SetActive(num > 0);
    }
}
