/*
 * Holds button textures for the panels and the static singleton. Tabs and panels pair by index.
 * Start wires every tab to ShowPanel and opens the third panel when the user is in a group, the
 * first otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 公会界面：各个面板往说明面板（infoPanel）上加的按钮的图；页签（tabs）切换面板（panels：联盟列表、成员、活动），
/// 在联盟里时先开活动页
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
    public List<GameObject> tabs;
    public List<GameObject> panels;

    void Awake()
    {
        singleton = this;
    }

    void Start()
    {
        for (int i = 0; i < tabs.Count; i++)
            tabs[i].GetComponent<CButton>().ClickHandler += ShowPanel;
        // Needs at least three tabs and panels.
        ShowPanel(tabs[GroupM.IsInGroup() ? 2 : 0]);
    }

    void ShowPanel(GameObject sender)
    {
        // sender must be one of tabs; its position picks the panel, and every other panel is
        // hidden before that one is shown.
        int index = tabs.IndexOf(sender);
        for (int i = 0; i < panels.Count; i++)
            if (i != index)
                panels[i].SetActive(false);
        panels[index].SetActive(true);
    }

    void OnDestroy()
    {
        if (singleton == this)
            singleton = null;
    }
}
