/*
 * Wires the main city menu's buttons once at Start. Buttons with a FunctionPath load their panel
 * prefab under the full-screen hard point, while the world map, skill and lineage buttons call
 * their own openers. instance is the live menu, which lets static Reset re-run every
 * MainMenuItem's UpdateData and relayout the grid. CheckActive compares the player's level with
 * client_config.
 */
using UnityEngine;
using Logic;

// 主城的主菜单：功能按钮（MainMenuItem）排在 grid 里
public class MainMenu : MonoBehaviour
{
    public static MainMenu instance;
    public UIGrid grid;
    public GameObject registerBtn;
    public CButton worldMap;
    public CButton skillBtn;    // 右侧菜单的技能按钮
    public CButton lineageBtn;  // 右侧菜单的血统按钮

    void Awake()
    {
        instance = this;
    }

    // 菜单按钮打开各自的界面：按钮上的 FunctionPath 给出界面的预设，挂到整屏界面挂载点下
    void Start()
    {
        foreach (FunctionPath function in GetComponentsInChildren<FunctionPath>(true))
        {
            // Copying the path now means each click handler loads the path read at wiring time.
            string path = function.path;
            function.GetComponent<CButton>().ClickHandler += delegate(GameObject sender)
            {
                ResourceCtr.DownLoad(path, FullScreenHardPoint.instance.gameObject, ResourceCtr.PRIORITY.HIGHT);
            };
        }
        // 世界地图按钮打开世界地图（整屏界面，WorldMapControl.Show 会回到上次的章节）
        worldMap.ClickHandler += delegate(GameObject sender) { WorldMapControl.Show(); };
        // 右侧菜单：技能打开技能面板，血统打开血统界面（带选人栏，如七日任务打开它）
        skillBtn.ClickHandler += delegate(GameObject sender) { PetSkillPanel.ShowSkillPanel(); };
        lineageBtn.ClickHandler += delegate(GameObject sender)
        {
            FullScreenUICtr.Open("prefabs/lineage/Lineage", delegate(GameObject prefab)
            {
                GameObject ob = GameObjectLoader.Instantiate(prefab, FullScreenHardPoint.instance.transform);
                PlayerSelector.singleton.Show();
                FunctionSelect.CurrPanel = ob;
            });
        };
    }

    void OnDestroy()
    {
        // Only clears the static if it still points here, so a newer menu's registration survives.
        if (instance == this)
            instance = null;
    }

    // 功能是否已开放：client_config 中以功能名为 name 的一行给出开放等级，没有这一行的功能总是开放
    public static bool CheckActive(string name)
    {
        IRow row = GameConfig_client_config.instance == null ? null : GameConfig_client_config.instance.FindByKey("name", name);
        // Example: config_value "10" opens the function at level 10, not 9; a missing config table
        // also counts as open.
        return row == null || ME.user.QueryAttrib("level") >= int.Parse(row.Query<string>("config_value"));
    }

    // 按开放情况重新排出菜单按钮（出现新功能、回到主界面时）
    public static void Reset(bool downMenu)
    {
        if (instance == null)
            return;
        foreach (MainMenuItem item in instance.GetComponentsInChildren<MainMenuItem>(true))
            item.UpdateData(null, null);
        // Reposition runs after all items have updated, so the layout reflects their new state.
        instance.grid.Reposition();
    }
}
