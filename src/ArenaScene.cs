/// <summary>
/// 场景 Arena
/// </summary>
public class ArenaScene : Scene
{
}
