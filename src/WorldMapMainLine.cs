/// <summary>
/// 世界地图的一张分图
/// </summary>
public class WorldMapMainLine : WorldMap
{
    // 上次看的页，再打开时回到这页
    public static int lastMainLinePage = 1;

    public override void OpenMap()
    {
        gameObject.SetActive(true);
        CurPage = lastMainLinePage;
        UpdatePage(CurPage);
    }

    protected override void UpdatePage(int page)
    {
        // Recording the page in the static field before the base class draws it lets OpenMap
        // reopen on it after closing; every instance shares the one value.
        lastMainLinePage = page;
        base.UpdatePage(page);
    }

    public override void CloseMap()
    {
        gameObject.SetActive(false);
    }
}
