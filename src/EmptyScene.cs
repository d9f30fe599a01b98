/// <summary>
/// 场景 Empty
/// </summary>
public class EmptyScene : Scene
{
}
