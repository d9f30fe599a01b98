/// <summary>
/// 世界地图的一张分图
/// </summary>
public class WorldMapHell : WorldMap
{
    // 上次看的页，再打开时回到这页
    public static int lastHellPage = 1;

    public override void OpenMap()
    {
        gameObject.SetActive(true);
        // Restores the remembered page before drawing it.
        CurPage = lastHellPage;
        UpdatePage(CurPage);
    }

    protected override void UpdatePage(int page)
    {
        // Saved before base.UpdatePage, so every page change routed through UpdatePage is
        // remembered.
        lastHellPage = page;
        base.UpdatePage(page);
    }

    public override void CloseMap()
    {
        // Closing only hides the object, leaving lastHellPage as it was.
        gameObject.SetActive(false);
    }
}
