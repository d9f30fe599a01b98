using UnityEngine;

/// <summary>
/// 世界首领界面：Show 打开它，isShow 表示它开着（退出登录时清掉）
/// </summary>
public class WorldBossUI : MonoBehaviour
{
    public static bool isShow;

    public static void Show()
    {
        isShow = true;
        FullScreenUICtr.Open("prefabs/WorldBoss/ui_WorldBoss", delegate(GameObject prefab)
        {
            FullScreenHardPoint.Attack(prefab);
        });
    }

    void OnDestroy()
    {
        isShow = false;
    }
}
