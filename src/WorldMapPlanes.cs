/// <summary>
/// 世界地图的一张分图
/// </summary>
public class WorldMapPlanes : WorldMap
{
    public override void OpenMap()
    {
        gameObject.SetActive(true);
        UpdatePage(CurPage);
    }

    public override void CloseMap()
    {
        gameObject.SetActive(false);
    }
}
