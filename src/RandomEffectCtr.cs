/*
 * After StartRandomShow schedules the component, Update replays the Animation on the same object
 * and then schedules the next play.
 */
using UnityEngine;

/// <summary>
/// 每隔 min 到 max 秒随机重放一次物体上的动画（登录界面按钮的光效）
/// </summary>
public class RandomEffectCtr : MonoBehaviour
{
    public int min = 5;
    public int max = 10;
    float next;

    public static void StartRandomShow(GameObject ob)
    {
        U3DUtil.Get<RandomEffectCtr>(ob).Schedule();
    }

    void Schedule()
    {
        // Random.Range with ints excludes the upper bound, so max + 1 makes it inclusive: 5 to 10
        // whole seconds.
        next = Time.time + Random.Range(min, max + 1);
    }

    void Update()
    {
        // next starts at 0, so an unscheduled component plays on its first frame.
        if (Time.time < next)
            return;
        Animation ani = GetComponent<Animation>();
        if (ani != null)
            ani.Play();
        Schedule();
    }
}
