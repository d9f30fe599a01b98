/// <summary>
/// 场景 Instance：玩家的模型和副本地图上的走动（InstanceUserMoveController）同在一个移动的点下
/// </summary>
public class InstanceScene : Scene
{
    public override void OnEnter(string name)
    {
        base.OnEnter(name);
        // Loads the user model under the move controller's parent, or under null when there is no
        // controller yet.
        UserGO.LoadOnEnter(() => InstanceUserMoveController.instance == null ? null : InstanceUserMoveController.instance.transform.parent);
    }
}
