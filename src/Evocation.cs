/*
 * Switches between two panels: ChangeToEvocation and ChangeToHarvest each show one panel and hide
 * the other. Both, like every Oper_ method, refresh the three counters from EvocationM static
 * fields. The static instance exposes the live screen.
 */
using UnityEngine;
using Logic;

/// <summary>
/// 招魂界面：招魂页和收获页，服务器的招魂消息（EvocationM）到了以后切换页、刷新次数
/// </summary>
public class Evocation : MonoBehaviour
{
    public static Evocation instance;

    public GameObject evocationPanel;
    public GameObject harvestPanel;
    public UILabel spLabel;
    public UILabel bspLabel;
    public UILabel gspLabel;
    public GameObject returnBtn;

    void Awake()
    {
        instance = this;
        // 返回：关掉招魂界面（同新招魂界面的返回）
        returnBtn.GetComponent<CButton>().ClickHandler += delegate { FullScreenUICtr.Close(); };
    }

    void OnDestroy()
    {
        // Compared first, so an older screen being destroyed does not clear a newer one set in its
        // Awake.
        if (instance == this)
            instance = null;
    }

    void Refresh()
    {
        spLabel.text = EvocationM.iEvoNum_SP.ToString();
        bspLabel.text = EvocationM.iEvoNum_BSP.ToString();
        gspLabel.text = EvocationM.iEvoNum_GSP.ToString();
    }

    public void ChangeToEvocation()
    {
        evocationPanel.SetActive(true);
        harvestPanel.SetActive(false);
        Refresh();
    }

    public void ChangeToHarvest()
    {
        evocationPanel.SetActive(false);
        harvestPanel.SetActive(true);
        Refresh();
    }

    public void Oper_do_evocation() { Refresh(); }

    public void Oper_soul_init() { Refresh(); }

    public void Oper_soul_upgrade_money() { Refresh(); }

    public void Oper_soul_upgrade_gem() { Refresh(); }
}
