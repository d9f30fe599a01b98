/*
 * Keeps a two-way map between upper-cased message names and numeric ids, filled from "name id"
 * text lines, and dispatches incoming messages. Receive only queues a message. Update empties the
 * queue in arrival order: it runs the handler registered for the message's id, then schedules each
 * hook registered under its name through Scheduler.Call. Hooks are stored per name and per owner,
 * so each owner has at most one hook per message. Disconnected drops anything still queued and
 * then raises eventDisconnect.
 */
using System.Collections.Generic;
using Logic.LPC;

namespace Logic
{
    /// <summary>
    /// 消息管理：消息名和编号，收到的消息先交给处理器，再调用登记的回调
    /// </summary>
    public static class MsgM
    {
        public delegate void DisconnectHook();

        public static event DisconnectHook eventDisconnect;
        public static bool debug;

        /// <summary>
        /// Name lookups ignore case because every name is upper-cased before it is stored,
        /// registered or looked up.
        /// </summary>
        static Dictionary<string, int> ids = new Dictionary<string, int>();
        static Dictionary<int, string> names = new Dictionary<int, string>();
        static Dictionary<int, MsgHandler> agents = new Dictionary<int, MsgHandler>();
        static Dictionary<string, List<KeyValuePair<string, MsgHook>>> hooks = new Dictionary<string, List<KeyValuePair<string, MsgHook>>>();
        static Queue<KeyValuePair<int, LPCValue>> inbox = new Queue<KeyValuePair<int, LPCValue>>();

        // 每行：消息名 编号
        public static void LoadMessageFile(string kind, string[] lines)
        {
            foreach (string line in lines)
            {
                string[] v = GameUtil.Explode(line.Trim(), " ");
                // A line that doesn't split into exactly two parts is skipped. A second part that
                // isn't a number makes int.Parse throw, which stops the loading of the remaining
                // lines.
                if (v.Length == 2) AddMessage(v[0], int.Parse(v[1]));
            }
        }

        public static void AddMessage(string name, int id)
        {
            ids[name.ToUpper()] = id;
            // Adding a name or id again overwrites the old entry. If an id is reused for a new
            // name, the old name still maps to that id in ids.
            names[id] = name.ToUpper();
        }

        public static int MsgID(string name)
        {
            int id;
            // An unknown name gives 0 instead of throwing.
            return ids.TryGetValue(name.ToUpper(), out id) ? id : 0;
        }

        public static string MsgName(int id)
        {
            string name;
            return names.TryGetValue(id, out name) ? name : null;
        }

        public static void RegisterAgent(int id, MsgHandler handler)
        {
            agents[id] = handler;
        }

        public static void RegisterDoneHook(string msg, string owner, MsgHook hook)
        {
            List<KeyValuePair<string, MsgHook>> list;
            if (!hooks.TryGetValue(msg.ToUpper(), out list)) hooks[msg.ToUpper()] = list = new List<KeyValuePair<string, MsgHook>>();
            // Registering again with the same owner replaces that owner's earlier hook instead of
            // adding a second one.
            list.RemoveAll(h => h.Key == owner);
            list.Add(new KeyValuePair<string, MsgHook>(owner, hook));
        }

        public static void RemoveDoneHook(string msg, string owner)
        {
            List<KeyValuePair<string, MsgHook>> list;
            if (hooks.TryGetValue(msg.ToUpper(), out list)) list.RemoveAll(h => h.Key == owner);
        }

        // Communicate收到一条消息
        public static void Receive(int id, LPCValue para)
        {
            inbox.Enqueue(new KeyValuePair<int, LPCValue>(id, para));
        }

        // 每帧由Scheduler驱动
        public static void Update()
        {
            while (inbox.Count > 0)
            {
                KeyValuePair<int, LPCValue> msg = inbox.Dequeue();
                // An id with no known name gives null here. Such a message still reaches its
                // handler but skips the hooks below.
                string name = MsgName(msg.Key);
                if (debug) UnityEngine.Debug.Log("收到消息 " + name);
                MsgHandler handler;
                // The handler runs at once, before any hook is scheduled, so the hooks see what
                // the handler has already stored. An id with no registered handler is passed over
                // without error.
                if (agents.TryGetValue(msg.Key, out handler)) handler.Go(msg.Value);
                // The hook list is copied before the loop, so a hook that registers or removes
                // hooks doesn't change this iteration.
                List<KeyValuePair<string, MsgHook>> list;
                // 每个钩子各自出错各自报：一个坏钩子（如登出时随界面销毁、没解除的）不挡住同一消息后面的钩子
                if (name != null && hooks.TryGetValue(name, out list))
                    foreach (KeyValuePair<string, MsgHook> h in list.ToArray()) Scheduler.Call(delegate { h.Value(name, msg.Value); });
            }
        }

        public static void Disconnected()
        {
            // The queue is cleared before subscribers run, so a later Update dispatches nothing
            // left over from the old connection.
            inbox.Clear();
            if (eventDisconnect != null) eventDisconnect();
        }
    }
}
