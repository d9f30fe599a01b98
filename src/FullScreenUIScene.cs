/// <summary>
/// 场景 FullScreenUI
/// </summary>
public class FullScreenUIScene : Scene
{
}
