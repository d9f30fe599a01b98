/// <summary>
/// 场景 StaticMap
/// </summary>
public class StaticMapScene : Scene
{
}
