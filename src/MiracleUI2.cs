/*
 * Tracks the open miracle panel in instance and passes the chosen god to it through the static
 * selectedRank.
 */
using UnityEngine;

// 神迹界面：Open(rank) 打开它并选中那位神（路径见 DailyTaskM.TaskNames 的 miracle/Miracle2）
public class MiracleUI2 : MonoBehaviour
{
    public static MiracleUI2 instance;
    public static int selectedRank;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    public static void Open(int rank)
    {
        // Set before the download so the panel, created afterwards, can read which god to select.
        selectedRank = rank;
        ResourceCtr.DownLoad("prefabs/miracle/Miracle2", FullScreenHardPoint.instance.gameObject, ResourceCtr.PRIORITY.HIGHT);
    }
}
