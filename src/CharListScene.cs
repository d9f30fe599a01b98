/// <summary>
/// 场景 CharList
/// </summary>
public class CharListScene : Scene
{
}
