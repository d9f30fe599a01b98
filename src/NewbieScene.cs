/// <summary>
/// 场景 Newbie
/// </summary>
public class NewbieScene : Scene
{
}
