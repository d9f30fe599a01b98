/*
 * Awake publishes the scene's pool object as instance. Init destroys every child parked under it,
 * so Init needs Awake to have run first.
 */
using UnityEngine;

/// <summary>
/// 对象池：场景里常驻的一个物体，回收的物体挂在它下面备用
/// </summary>
public class Pool : MonoBehaviour
{
    public static Pool instance;

    void Awake()
    {
        instance = this;
    }

    public static void Init()
    {
        for (int i = instance.transform.childCount - 1; i >= 0; i--)
            Destroy(instance.transform.GetChild(i).gameObject);
    }
}
