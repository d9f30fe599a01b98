/// <summary>
/// 世界地图的一张分图
/// </summary>
public class WorldMapMoor : WorldMap
{
    public CButton searchBtn;
    public WorldMoorSearchCost moorCost;
    public UILabel leftSearchTimes;
    public UnityEngine.GameObject bg;

    // 上次看的页，再打开时回到这页
    public static int lastMoorPage = 1;

    public override void OpenMap()
    {
        gameObject.SetActive(true);
        CurPage = lastMoorPage;
        UpdatePage(CurPage);
    }

    protected override void UpdatePage(int page)
    {
        // The page is stored in the static field before drawing, so OpenMap returns to it after
        // the map has been closed.
        lastMoorPage = page;
        base.UpdatePage(page);
    }

    // 有开放的野外探险
    public bool isMoorEnable()
    {
        // True when at least one active moor instance is listed; an empty list gives false.
        return Logic.InstanceM.GetActiveMoorInstanceList().Count > 0;
    }

    public override void CloseMap()
    {
        gameObject.SetActive(false);
    }
}
