/*
 * Keeps an LPC mapping reached by slash-separated paths, plus named triggers that watch paths.
 * Set, Delete and Absorb write first and then call Fire, which hands each matching trigger's task
 * to Scheduler.Call; ReplaceEntireDbase calls the tasks directly instead. The static Express
 * helpers run Query and Set on any bare mapping through a throwaway Dbase that has no triggers.
 */
using System;
using System.Collections.Generic;
using Logic.LPC;

namespace Logic
{
    /// <summary>
    /// 数据库：一个映射，按 "a/b/c" 路径查询和设置；设置或删除时触发关注该字段的任务
    /// </summary>
    public class Dbase
    {
        class Trigger
        {
            public string name;
            public string[] fields;
            public Task task;
        }

        LPCMapping data;
        List<Trigger> triggers = new List<Trigger>();

        public Dbase()
            : this(new LPCMapping())
        {
        }

        public Dbase(LPCValue data)
            : this(data.AsMapping)
        {
        }

        public Dbase(LPCMapping data)
        {
            this.data = data;
        }

        public LPCMapping QueryEntireDbase()
        {
            return data;
        }

        public void ReplaceEntireDbase(LPCMapping m)
        {
            LPCMapping old = data;
            data = m;
            // Fires each trigger at most once, on its first field that existed before or exists
            // now. It passes the new value, which is null when the field is gone, and fires even
            // when the value is unchanged. Looping over a copy lets tasks register or remove
            // triggers while this runs.
            foreach (Trigger t in triggers.ToArray())
                foreach (string f in t.fields)
                {
                    LPCValue nv = ExpressQuery<LPCValue>(f, m, null);
                    if (ExpressQuery<LPCValue>(f, old, null) != null || nv != null)
                    {
                        t.task.Go(f, nv);
                        break;
                    }
                }
        }

        public LPCValue Query(string path)
        {
            string[] keys = path.Split('/');
            LPCMapping m = data;
            for (int i = 0; i < keys.Length; i++)
            {
                LPCValue v = m[keys[i]];
                int n;
                // A key that is missing as a string but is written as digits is retried as an
                // integer key, so "items/3" can reach integer key 3.
                if (v == null && int.TryParse(keys[i], out n)) v = m[n];
                // Stops at the last key, or returns null when a value on the way is missing or is
                // not a mapping.
                if (v == null || i == keys.Length - 1) return v;
                if (!v.IsMapping) return null;
                m = v.AsMapping;
            }
            return null;
        }

        public T Query<T>(string path)
        {
            return Convert<T>(Query(path), default(T));
        }

        public T Query<T>(string path, T def)
        {
            return Convert<T>(Query(path), def);
        }

        public void Set(string path, LPCValue v)
        {
            string[] keys = path.Split('/');
            LPCMapping m = data;
            for (int i = 0; i < keys.Length - 1; i++)
            {
                LPCValue sub = m[keys[i]];
                // Missing or non-mapping values on the way are replaced by new mappings, so
                // setting "a/b" when "a" holds 5 discards the 5.
                if (sub == null || !sub.IsMapping)
                {
                    sub = LPCValueFactory.CreateMapping();
                    m[keys[i]] = sub;
                }
                m = sub.AsMapping;
            }
            m[keys[keys.Length - 1]] = v;
            Fire(path, v);
        }

        // 一条更新的几个字段：先都设好再逐个触发（映射没有次序，触发里读到的别的字段已是这条更新的）
        public void Absorb(LPCMapping fields, string except)
        {
            // Only top-level keys are written here, so a key containing a slash is stored as one
            // literal key. The excepted key is neither written nor fired.
            foreach (object k in fields.Keys)
                if (k.ToString() != except) data[k.ToString()] = fields[k];
            foreach (object k in fields.Keys)
                if (k.ToString() != except) Fire(k.ToString(), fields[k]);
        }

        public void Set(string path, int v) { Set(path, LPCValueFactory.Create(v)); }

        public void Set(string path, string v) { Set(path, LPCValueFactory.Create(v)); }

        public void Delete(string path)
        {
            int i = path.LastIndexOf('/');
            // A path with no slash removes a top-level key. If the parent is missing or is not a
            // mapping, nothing is removed and nothing fires.
            LPCValue parent = i < 0 ? LPCValueFactory.Create(data) : Query(path.Substring(0, i));
            if (parent == null || !parent.IsMapping) return;
            parent.AsMapping.Remove(path.Substring(i + 1));
            Fire(path, null);
        }

        public void Clear()
        {
            ReplaceEntireDbase(new LPCMapping());
        }

        // 在一个映射里按路径查询和设置
        public static T ExpressQuery<T>(string path, LPCMapping m, T def)
        {
            return new Dbase(m).Query<T>(path, def);
        }

        public static void ExpressSet(string path, LPCMapping m, LPCValue v)
        {
            new Dbase(m).Set(path, v);
        }

        // 同一个名字可以关注几组字段；同名又关注同一字段的，换掉原来的
        public void RegisterTriggerField(string name, string[] fields, Task task)
        {
            foreach (Trigger t in triggers.FindAll(t => t.name == name))
            {
                // Example: with "x" watching a and b, registering "x" for b and c leaves the old
                // registration on a only and adds a new one on b and c.
                t.fields = Array.FindAll(t.fields, f => Array.IndexOf(fields, f) < 0);
                if (t.fields.Length == 0) triggers.Remove(t);
            }
            triggers.Add(new Trigger { name = name, fields = fields, task = task });
        }

        public void RegisterTriggerField(string name, string[] fields, Task.taskFunc func)
        {
            RegisterTriggerField(name, fields, new Task(func));
        }

        public void RemoveTriggerField(string name)
        {
            triggers.RemoveAll(t => t.name == name);
        }

        // 路径或它的上级字段被关注时触发；每个触发各自出错各自报，不打断设值的人（同一条更新的其余字段照设）
        void Fire(string path, LPCValue v)
        {
            foreach (Trigger t in triggers.ToArray())
                foreach (string f in t.fields)
                    if (path == f || path.StartsWith(f + "/") || f.StartsWith(path + "/"))
                    {
                        Scheduler.Call(delegate { t.task.Go(path, v); });
                        // Makes one call per trigger, even when several of its fields match.
                        break;
                    }
        }

        /// <summary>
        /// LPC值转成调用者要的类型，没有值时用缺省值
        /// </summary>
        public static T Convert<T>(LPCValue v, T def)
        {
            if (v == null || v.IsUndefined) return def;
            Type t = typeof(T);
            object r;
            // The type checks run in order. Numbers stored as strings are parsed, and bool is true
            // for any non-zero int. A string result turns an int into its digits and any other
            // value into LPC save text. Any type not listed here gives back the default.
            if (t == typeof(LPCValue) || t == typeof(object)) r = v;
            else if (t == typeof(int)) r = v.IsString ? int.Parse(v.AsString) : v.AsInt;
            else if (t == typeof(float)) r = v.IsString ? float.Parse(v.AsString) : v.AsFloat;
            else if (t == typeof(bool)) r = v.AsInt != 0;
            else if (t == typeof(string)) r = v.IsString ? v.AsString : v.IsInt ? v.AsInt.ToString() : LPCSaveString.SaveToString(v);
            else if (t == typeof(LPCMapping)) r = v.AsMapping;
            else if (t == typeof(LPCArray)) r = v.AsArray;
            else if (t == typeof(byte[])) r = v.AsBuffer;
            else r = def;
            return (T)r;
        }
    }
}
