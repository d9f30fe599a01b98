/*
 * Show sets isShow and opens the prefab. Start fills the grid with reward rows by slot number, and
 * OnDestroy clears isShow.
 */
using UnityEngine;
using Logic;

/// <summary>
/// 世界首领界面：Show 打开它，isShow 表示它开着（退出登录时清掉）；列出前十名（world_boss/top）、最后一击（11）、
/// 参与奖励（12，首领没开时），各带奖励（WorldBossRewardItem）
/// </summary>
public class WorldBossUI : MonoBehaviour
{
    public static bool isShow;

    public GameObject itemPrefab;
    public UIGrid grid;
    public GameObject returnBtn;

    public static void Show()
    {
        isShow = true;
        FullScreenUICtr.Open("prefabs/WorldBoss/ui_WorldBoss", delegate(GameObject prefab)
        {
            FullScreenHardPoint.Attack(prefab);
        });
    }

    void Start()
    {
        returnBtn.GetComponent<CButton>().ClickHandler += delegate { Destroy(gameObject); };
        // Rank rows are capped at 10 even when the top list is longer.
        int top = Mathf.Min(WorldBossManager.topInfo.AsArray.Count, 10);
        for (int i = 1; i <= 12; i++)
        {
            // Rank slots beyond the top count are skipped, and slot 11 needs a mapping in
            // killerInfo. Slot 12 has no condition here, so it is added every time. Example: 3 top
            // entries and no killer give rows 1, 2, 3 and 12.
            if (i > top && i <= 10 || i == 11 && (WorldBossManager.killerInfo == null || !WorldBossManager.killerInfo.IsMapping))
                continue;
            GameObject item = GameObjectLoader.Instantiate(itemPrefab, grid.transform);
            // Each row is named by its slot number.
            item.name = i.ToString();
            item.GetComponent<WorldBossRewardItem>().SetItem(i, WorldBossRewardItem.STATE_RANK);
        }
        grid.repositionNow = true;
    }

    void OnDestroy()
    {
        isShow = false;
    }
}
