/// <summary>
/// 场景 Combat
/// </summary>
public class CombatScene : Scene
{
}
