/*
 * Each DownLoad overload adds a Request to one static queue. The ready time of a Request is the
 * current realtime clock plus its delay. The first request starts the Load coroutine, and the
 * running flag keeps a second loop from starting. Each pass waits a frame, then loads every due
 * request from Resources in HIGHT, NORMAL, LOW order. It passes each result to its hook through
 * Scheduler.Call. When the queue is empty the loop ends and clears running, so the next DownLoad
 * starts it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 资源下载：DownLoad排队，按优先级在以后的帧里载入并回调（由Coroutine服务推进）
/// </summary>
public static class ResourceCtr
{
    public enum PRIORITY
    {
        HIGHT,
        NORMAL,
        LOW,
    }

    public delegate void DownLoadHook(Object ob);

    class Request
    {
        public string path;
        public DownLoadHook hook;
        public PRIORITY priority;
        public float time;
    }

    static List<Request> queue = new List<Request>();
    static bool running;

    // delay：至少等待的毫秒数
    public static void DownLoad(string path, DownLoadHook hook, PRIORITY priority = PRIORITY.NORMAL, int delay = 0)
    {
        // delay is in milliseconds on the unscaled clock: 500 means ready 0.5 s later, even while
        // timeScale is 0.
        queue.Add(new Request { path = path, hook = hook, priority = priority, time = Time.realtimeSinceStartup + delay / 1000f });
        if (!running)
        {
            running = true;
            // Starting only when not running means requests added during a pass join the existing
            // loop.
            Coroutine.DispatchService(Load());
        }
    }

    // 目录加文件名
    public static void DownLoad(string dir, string name, DownLoadHook hook, PRIORITY priority = PRIORITY.NORMAL, int delay = 0)
    {
        DownLoad(dir + name, hook, priority, delay);
    }

    // 载入失败时调用 failHook；cache 是否缓存：资源每次都直接从 Resources 载入，不另外缓存
    public static void DownLoad(string path, DownLoadHook hook, DownLoadHook failHook, PRIORITY priority, bool cache, int delay)
    {
        DownLoad(path, delegate(Object ob)
        {
            // If the load fails and failHook is null, hook still runs with null. The cache
            // argument has no effect here.
            if (ob == null && failHook != null) failHook(ob);
            else if (hook != null) hook(ob);
        }, priority, delay);
    }

    public static void DownLoad(string path, DownLoadHook hook, DownLoadHook failHook, PRIORITY priority = PRIORITY.NORMAL, int delay = 0)
    {
        DownLoad(path, hook, failHook, priority, true, delay);
    }

    // 载入的预设实例化到 parent 下
    public static void DownLoad(string path, GameObject parent, PRIORITY priority)
    {
        DownLoad(path, delegate(Object ob)
        {
            if (parent != null && ob != null) GameObjectLoader.InstantiateLayer(ob as GameObject, parent.transform);
        }, priority);
    }

    // 载入的图贴到 UITexture 上
    public static void DownLoad(string path, UITexture target, PRIORITY priority = PRIORITY.NORMAL)
    {
        DownLoad(path, delegate(Object ob)
        {
            if (target != null && ob != null) target.mainTexture = ob as Texture;
        }, priority);
    }

    public static int GetCount(PRIORITY priority)
    {
        // Counts requests still waiting, including those whose delay has not passed.
        return queue.FindAll(r => r.priority == priority).Count;
    }

    static IEnumerator Load()
    {
        while (queue.Count > 0)
        {
            // Waiting first means a hook never runs inside the DownLoad call that queued it.
            yield return null;
            foreach (PRIORITY p in new PRIORITY[] { PRIORITY.HIGHT, PRIORITY.NORMAL, PRIORITY.LOW })
            {
                // FindAll takes a snapshot, so requests queued by callbacks in this pass wait for
                // the next frame. Delayed requests keep the loop turning each frame until they are
                // due.
                foreach (Request r in queue.FindAll(x => x.priority == p && x.time <= Time.realtimeSinceStartup))
                {
                    queue.Remove(r);
                    // Loading is synchronous, and a missing path gives null, which is still passed
                    // to the hook.
                    Object ob = Resources.Load(r.path);
                    if (ob == null) Debug.LogWarning("资源不存在：" + r.path);
                    // 一个回调出错不停下后面的载入
                    if (r.hook != null) Scheduler.Call(delegate { r.hook(ob); });
                }
            }
        }
        // Clearing running only after the queue empties lets the next DownLoad restart the loop.
        running = false;
    }
}
