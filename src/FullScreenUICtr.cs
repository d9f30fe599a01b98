/*
 * Open counts requests per path and loads the prefab at high priority. Its callback shows the
 * black backdrop, hands the prefab to func to place, and starts TakeOffBlack on the hard point.
 * TakeOffBlack hides the backdrop once the hard point has one child left. Close closes the hard
 * point and hides the backdrop directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 全屏界面：载入界面的预设交给调用者挂到FullScreenHardPoint下，并遮黑后面的场景；关闭时清掉
/// </summary>
public static class FullScreenUICtr
{
    public delegate void OpenFunc(GameObject prefab);

    static Dictionary<string, int> asks = new Dictionary<string, int>();  // 每个界面要求打开的次数

    public static void Open(string path, OpenFunc func)
    {
        int ask;
        asks.TryGetValue(path, out ask);
        // Each call captures its own number: two Opens before loading get 1 and 2, and only the
        // callback holding 2 goes on.
        asks[path] = ++ask;
        ResourceCtr.DownLoad(path, delegate(Object ob)
        {
            // 载入前又要求打开同一个界面：只由最后一次打开（界面自己查的 instance 那时还是空的，不然会打开两个）
            if (asks[path] != ask) return;
            // 挂载点已随离开的场景销毁、新场景还没进入：不打开（Unity 里回调碰到已销毁的挂载点即出错，界面不会留到新场景）
            if (FullScreenHardPoint.instance == null) return;
            FullScreenHardPoint.ShowBlack(true);
            func(ob as GameObject);
            // The coroutine is owned by the hard point, so its wait ends if the point is destroyed
            // with its scene.
            Coroutine.DispatchService(TakeOffBlack(FullScreenHardPoint.instance.transform), FullScreenHardPoint.instance.gameObject);
        }, ResourceCtr.PRIORITY.HIGHT);
    }

    // 只Destroy自己的界面（不经Close）关掉后，挂载点上只剩黑底时撤掉它
    static IEnumerator TakeOffBlack(Transform point)
    {
        while (point.childCount > 1)
            yield return null;
        FullScreenHardPoint.ShowBlack(false);
    }

    public static void Close()
    {
        FullScreenHardPoint.Close();
        FullScreenHardPoint.ShowBlack(false);
    }
}
