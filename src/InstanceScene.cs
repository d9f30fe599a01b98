/// <summary>
/// 场景 Instance
/// </summary>
public class InstanceScene : Scene
{
}
