/*
 * Builds the activity window when it starts. Each non-operational ActivityPanel already in the
 * hierarchy gets a menu item through AddPage, and so does one clone of the opActivityPanel
 * template for each running operational activity. AddPage gives the page its menuHint label and a
 * click that calls Select. Pages are then initialised and their hints updated, and Select shows
 * only the chosen page. singleton lets panels reach infoPanel, and quickSelectMenu names the item
 * to open on and is cleared after one use.
 */
using System.Collections.Generic;
using UnityEngine;
using Logic;

/// <summary>
/// 活动界面：菜单上每页一项（页的 menuHint 就是它的菜单项，页的 Init 按活动开着与否显示它），
/// 选中一项只显示那一页；quickSelectMenu 是打开时直接选中的菜单项
/// </summary>
public class ActivityUI : MonoBehaviour
{
    public static ActivityUI singleton;
    public static string quickSelectMenu;

    public ScrollInfoPanel infoPanel;
    public GameObject opActivityPanel;
    public List<OpActivityPanel> opPanels = new List<OpActivityPanel>();
    public GameObject returnBtn;
    public UIGrid menu;
    public GameObject menuItem;     // 菜单项的模板：带 ActivityMenuHint（可领奖励的数字）
    public List<ActivityPanel> pages = new List<ActivityPanel>();

    void Awake()
    {
        singleton = this;
        returnBtn.GetComponent<CButton>().ClickHandler += delegate { ReturnBtnClick(); };
    }

    void Start()
    {
        // 界面里的各页打开时各自初始化：菜单项，要的数据
        foreach (ActivityPanel panel in GetComponentsInChildren<ActivityPanel>(true))
            if (!(panel is OpActivityPanel))
            {
                AddPage(panel, panel.name);
                panel.Init();
                panel.UpdateHint();
            }
        // 开着的运营活动按开始时间各开一页，菜单项以活动的 menu 为名
        List<int> ids = new List<int>();
        // Only activities that InOpActivity reports as running get a page. They are ordered by the
        // first element of their time array, so an activity with 100 there comes before one with
        // 200.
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
            // InitReward is protected in ActivityPanel, so it is reached through SendMessage
            // rather than a direct call.
            go.SendMessage("InitReward");
            AddPage(panel, ActivityM.OpActivitysMenu.AsMapping[id].AsString);
            panel.Init();
            panel.UpdateHint();
            opPanels.Add(panel);
        }
        menu.Reposition();
        // 直接选中的菜单项，没有就选第一个显示的
        ActivityPanel page = pages.Find(p => p.menuHint.gameObject.activeSelf && p.menuHint.name == quickSelectMenu)
            ?? pages.Find(p => p.menuHint.gameObject.activeSelf);
        Select(page);
        quickSelectMenu = null;
    }

    // 一页的菜单项
    void AddPage(ActivityPanel panel, string name)
    {
        GameObject item = GameObjectLoader.InstantiateLayer(menuItem, menu.transform);
        item.name = name;
        panel.menuHint = item.GetComponent<UILabel>();
        item.GetComponent<CButton>().ClickHandler += delegate { Select(panel); };
        pages.Add(panel);
    }

    // 选中一页：只显示它
    public void Select(ActivityPanel page)
    {
        foreach (ActivityPanel p in pages)
            p.gameObject.SetActive(p == page);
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
