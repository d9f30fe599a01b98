/// <summary>
/// 任务副本房间的移动瞄点（房间的子物体“移动瞄点”）：子物体“去往房间号_序号”是通往那个房间要走的点
/// </summary>
public class TaskInstanceAnchorPoint : InstanceAnchorPoint
{
}
