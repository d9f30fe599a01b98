/*
 * Base for button hints. InitOnAwake and UpdateHint are handed to Scheduler.Call from Awake and
 * Start instead of being run there, and subclasses override them.
 */
using UnityEngine;

/// <summary>
/// 按钮上提示的基类：醒来时 InitOnAwake，开始时 UpdateHint 查一次（主城的按钮每次进城重建）
/// </summary>
public class BaseHint : MonoBehaviour
{
    void Awake()
    {
        Scheduler.Call(InitOnAwake);
    }

    void Start()
    {
        Scheduler.Call(UpdateHint);
    }

    public virtual void InitOnAwake()
    {
    }

    public virtual void UpdateHint()
    {
    }
}
