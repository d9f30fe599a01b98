using UnityEngine;

/// <summary>
/// 充值商店界面
/// </summary>
public class AppstoreUI : MonoBehaviour
{
    public static void Open()
    {
        FullScreenUICtr.Open("prefabs/Appstore/AppstoreUI", delegate(GameObject prefab)
        {
            GameObjectLoader.Instantiate(prefab, FullScreenHardPoint.instance.transform);
        });
    }
}
