/// <summary>
/// 场景 TaskInstance
/// </summary>
public class TaskInstanceScene : Scene
{
}
