/*
 * A single marker that is moved to a monster's position and shown for one second. Show clears
 * isFinished and schedules Finish through Invoke, and Finish hides the marker and sets isFinished
 * again.
 */
using UnityEngine;

/// <summary>
/// 副本地图上开战前怪物头上的感叹号：Show 挂到怪物上，显示一会儿后 isFinished
/// </summary>
public class InstanceExclamation : MonoBehaviour
{
    public static InstanceExclamation singleton;
    public bool isFinished = true;

    void Awake()
    {
        singleton = this;
    }

    void OnDestroy()
    {
        if (singleton == this)
            singleton = null;
    }

    public void Show(GameObject monster)
    {
        isFinished = false;
        transform.position = monster.transform.position;
        gameObject.SetActive(true);
        Invoke("Finish", 1f);
    }

    void Finish()
    {
        isFinished = true;
        gameObject.SetActive(false);
    }
}
