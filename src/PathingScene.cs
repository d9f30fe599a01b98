/// <summary>
/// 场景 Pathing
/// </summary>
public class PathingScene : Scene
{
}
