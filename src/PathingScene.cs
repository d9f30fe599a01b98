/// <summary>
/// 场景 Pathing：主城，玩家的模型在城里走动的点（UserMoveController）下
/// </summary>
public class PathingScene : Scene
{
    public override void OnEnter(string name)
    {
        base.OnEnter(name);
        // The parent is looked up through the lambda, giving null if no UserMoveController exists
        // then.
        UserGO.LoadOnEnter(() => UserMoveController.instance == null ? null : UserMoveController.instance.transform);
    }
}
