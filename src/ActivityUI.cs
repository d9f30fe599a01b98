using System.Collections.Generic;
using UnityEngine;
using Logic;

/// <summary>
/// 活动界面：quickSelectMenu 是打开时直接选中的页
/// </summary>
public class ActivityUI : MonoBehaviour
{
    public static ActivityUI singleton;
    public static string quickSelectMenu;

    public ScrollInfoPanel infoPanel;
    public GameObject opActivityPanel;
    public List<OpActivityPanel> opPanels = new List<OpActivityPanel>();
    public GameObject returnBtn;

    void Awake()
    {
        singleton = this;
        returnBtn.GetComponent<CButton>().ClickHandler += delegate { ReturnBtnClick(); };
    }

    // 开着的运营活动按开始时间各开一个面板
    void Start()
    {
        List<int> ids = new List<int>();
        foreach (int id in ActivityM.OpActivitysTime.AsMapping.Keys)
            if (ActivityM.InOpActivity(id))
                ids.Add(id);
        ids.Sort((a, b) => ActivityM.OpActivitysTime.AsMapping[a].AsArray[0].AsInt.CompareTo(ActivityM.OpActivitysTime.AsMapping[b].AsArray[0].AsInt));
        foreach (int id in ids)
        {
            GameObject go = GameObjectLoader.InstantiateLayer(opActivityPanel, opActivityPanel.transform.parent);
            OpActivityPanel panel = go.GetComponent<OpActivityPanel>();
            panel.SetData(id);
            go.SetActive(true);
            go.SendMessage("InitReward");
            panel.Init();
            panel.UpdateHint();
            opPanels.Add(panel);
        }
        // 其余面板打开时各自初始化：菜单上的提示，要的数据
        foreach (ActivityPanel panel in GetComponentsInChildren<ActivityPanel>(true))
            if (!(panel is OpActivityPanel))
                panel.Init();
        // 直接选中的页（界面里以它为名的面板）
        Transform page = string.IsNullOrEmpty(quickSelectMenu) ? null : transform.Find(quickSelectMenu);
        if (page != null)
            page.gameObject.SetActive(true);
        quickSelectMenu = null;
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
