using UnityEngine;

/// <summary>
/// 公会界面：各个面板往说明面板（infoPanel）上加的按钮的图
/// </summary>
public class GroupUI : MonoBehaviour
{
    public static GroupUI singleton;

    public ScrollInfoPanel infoPanel;
    public Texture agreeBtn;
    public Texture refuseBtn;
    public Texture announceBtn;
    public Texture jigsawBtn;
    public Texture joinBtn;
    public Texture manageBtn;
    public Texture removeBtn;
    public Texture reNameBtn;
    public Texture returnBtn;
    public Texture succeedBtn;

    void Awake()
    {
        singleton = this;
    }

    void OnDestroy()
    {
        if (singleton == this)
            singleton = null;
    }
}
