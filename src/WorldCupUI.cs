using UnityEngine;

/// <summary>
/// 世界杯界面：Show 打开它
/// </summary>
public class WorldCupUI : MonoBehaviour
{
    public static void Show()
    {
        FullScreenUICtr.Open("prefabs/WorldCup/ui_WorldCup", delegate(GameObject prefab)
        {
            FullScreenHardPoint.Attack(prefab);
        });
    }
}
