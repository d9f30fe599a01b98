/// <summary>
/// 世界地图的一张分图：战域，其上是跨服战（PlanesWar）
/// </summary>
public class WorldMapPlanes : WorldMap
{
    public override void OpenMap()
    {
        gameObject.SetActive(true);
        UpdatePage(CurPage);
        PlanesWar.Show(transform);
    }

    public override void CloseMap()
    {
        // PlanesWar is closed before the map is hidden, the reverse of OpenMap, which shows it
        // over this map's transform after drawing the page.
        PlanesWar.Close();
        gameObject.SetActive(false);
    }
}
