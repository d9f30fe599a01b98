/*
 * Entering the scene queues the player model under the parent of whichever
 * TaskInstanceUserMoveController exists once loading finishes; if none exists, no model is loaded.
 */
using UnityEngine;

/// <summary>
/// 场景 TaskInstance：玩家的模型和任务副本上的走动（TaskInstanceUserMoveController）同在一个移动的点下
/// </summary>
public class TaskInstanceScene : Scene
{
    public override void OnEnter(string name)
    {
        base.OnEnter(name);
        UserGO.LoadOnEnter(delegate
        {
            TaskInstanceUserMoveController mover = Object.FindObjectOfType<TaskInstanceUserMoveController>();
            return mover == null ? null : mover.transform.parent;
        });
    }
}
