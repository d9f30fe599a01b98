using UnityEngine;

/// <summary>
/// 活动界面：quickSelectMenu 是打开时直接选中的页
/// </summary>
public class ActivityUI : MonoBehaviour
{
    public static ActivityUI singleton;
    public static string quickSelectMenu;

    public ScrollInfoPanel infoPanel;

    void Awake()
    {
        singleton = this;
    }

    void OnDestroy()
    {
        if (singleton == this)
            singleton = null;
    }

    // 返回：关掉活动界面
    public void ReturnBtnClick()
    {
        FullScreenUICtr.Close();
        Destroy(gameObject);
    }
}
