/// <summary>
/// 场景 Splash
/// </summary>
public class SplashScene : Scene
{
}
