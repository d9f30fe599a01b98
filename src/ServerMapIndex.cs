/// <summary>
/// 离开副本后回到哪张世界地图（ME.dbase 的 world_map）：和 WorldMapOpenStandalon 的 NORMAL、DEMON 同值，
/// 决斗界面关掉时设成 PVP
/// </summary>
public enum ServerMapIndex
{
    Global = 1,
    PVP = 5,
}
