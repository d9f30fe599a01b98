using UnityEngine;
using Logic;

/// <summary>
/// 野外探险进度面板：第 index 个探险的进度，关掉时回调
/// </summary>
public class InstanceMoorProgress : MonoBehaviour
{
    public delegate void CloseHandler();

    public static InstanceMoorProgress instance;
    public UILabel progress;
    CloseHandler onClose;

    void Awake()
    {
        instance = this;
    }

    public static void ShowMoorProgress(int index, CloseHandler onClose)
    {
        FullScreenUICtr.Open("prefabs/pathing/InstanceMoorProgress", prefab =>
        {
            GameObject go = GameObjectLoader.Instantiate(prefab, FullScreenHardPoint.instance.transform);
            InstanceMoorProgress ui = go.GetComponent<InstanceMoorProgress>();
            ui.onClose = onClose;
            if (ui.progress != null)
                ui.progress.text = InstanceM.GetMoorInstanceProgress(index).ToString();
        });
    }

    public void Close()
    {
        FullScreenUICtr.Close();
        Destroy(gameObject);
        if (onClose != null)
            onClose();
    }
}
