/*
 * OnEnter loads the Unity level with the given name, and subclasses may override either hook.
 */
using UnityEngine;

/// <summary>
/// 场景处理器：进入时载入同名的Unity场景，离开时无事可做
/// </summary>
public abstract class Scene
{
    public virtual void OnEnter(string name)
    {
        Application.LoadLevel(name);
    }

    public virtual void OnLeave(string name)
    {
    }
}
