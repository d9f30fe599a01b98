using UnityEngine;
using Logic;

/// <summary>
/// 野外探险进度面板：第 index 个探险的进度
/// </summary>
public class InstanceMoorProgress : MonoBehaviour
{
    public delegate void CloseHandler();

    public UILabel progress;

    public static void ShowMoorProgress(int index, CloseHandler onClose)
    {
        FullScreenUICtr.Open("prefabs/pathing/InstanceMoorProgress", prefab =>
        {
            GameObject go = GameObjectLoader.Instantiate(prefab, FullScreenHardPoint.instance.transform);
            InstanceMoorProgress ui = go.GetComponent<InstanceMoorProgress>();
            if (ui.progress != null)
                ui.progress.text = InstanceM.GetMoorInstanceProgress(index).ToString();
        });
    }
}
