/// <summary>
/// 场景 Login
/// </summary>
public class LoginScene : Scene
{
}
