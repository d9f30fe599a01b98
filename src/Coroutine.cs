/*
 * Runs iterator coroutines outside MonoBehaviour. Each dispatched iterator gets a Service holding
 * a stack of nested iterators; it is stepped once at once, then on every Update call. Step
 * advances the top iterator until it yields a value other than an IEnumerator or runs out. A
 * yielded IEnumerator is pushed and run as a sub-routine, and a yielded WWW parks the service
 * until isDone. A service leaves the shared list when its stack empties (done then runs), when its
 * owner is destroyed, when Stop gets its name, or when MoveNext throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 游戏自己的协程调度：DispatchService挂起一个迭代器，由Scheduler每帧调用Update推进。
/// 有宿主的协程在宿主销毁后停止（宿主不活动时照常推进，ChargeAfterUI 先隐藏自己再靠协程显示）；可按名字停止。
/// </summary>
public class Coroutine
{
    class Service
    {
        public Stack<IEnumerator> stack = new Stack<IEnumerator>();
        public GameObject owner;
        public bool hasOwner;
        public Action done;
        public string name;
        public Func<bool> ready;
    }

    static List<Service> services = new List<Service>();

    public static void DispatchService(IEnumerator itr, GameObject owner = null, Action done = null, string name = "")
    {
        // hasOwner tells no owner apart from a destroyed one, since Unity's == null is true for
        // both.
        Service s = new Service { owner = owner, hasOwner = !ReferenceEquals(owner, null), done = done, name = name ?? string.Empty };
        s.stack.Push(itr);
        services.Add(s);
        Step(s);
    }

    public static void Stop(string name)
    {
        services.RemoveAll(s => s.name == name);
    }

    public static void Update()
    {
        // Walks a copy because Step, Stop or a done callback can change the list mid-loop. The
        // Contains check skips services removed earlier in this pass.
        foreach (Service s in services.ToArray())
        {
            if (!services.Contains(s)) continue;
            if (s.hasOwner && s.owner == null)
            {
                services.Remove(s);
                continue;
            }
            if (s.ready == null || s.ready()) Step(s);
        }
    }

    static void Step(Service s)
    {
        s.ready = null;
        while (s.stack.Count > 0)
        {
            IEnumerator top = s.stack.Peek();
            bool more;
            try
            {
                more = top.MoveNext();
            }
            catch
            {
                // Removed before rethrowing, so a failing iterator is not stepped again on later
                // updates.
                services.Remove(s);
                throw;
            }
            if (!more)
            {
                s.stack.Pop();
                continue;
            }
            object y = top.Current;
            if (y is IEnumerator)
            {
                s.stack.Push((IEnumerator)y);
                continue;
            }
            if (y is WWW)
            {
                WWW www = (WWW)y;
                s.ready = () => www.isDone;
            }
            // Any other yielded value, null included, waits for the next Update.
            return;
        }
        services.Remove(s);
        if (s.done != null) s.done();
    }
}
