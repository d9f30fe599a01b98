/// <summary>
/// 场景 CharCreate
/// </summary>
public class CharCreateScene : Scene
{
}
