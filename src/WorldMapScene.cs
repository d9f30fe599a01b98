/// <summary>
/// 场景 WorldMap
/// </summary>
public class WorldMapScene : Scene
{
}
