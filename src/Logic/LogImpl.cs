/*
 * Implements Log by sending every message to Unity's Debug log and appending the same text to
 * debugLogList. Only Trace consults the disabled set that EnableTrace edits and Init empties; To,
 * Print and Error always write.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Logic
{
    /// <summary>
    /// 日志：写到Unity的Debug日志；Trace可以按文件关闭
    /// </summary>
    public class LogImpl : Log
    {
        /// <summary>
        /// Files whose Trace calls are dropped; an empty set means all traces are on.
        /// </summary>
        HashSet<string> disabled = new HashSet<string>();

        // 写过的日志，调试窗口（GDLog）显示
        public List<string> debugLogList = new List<string>();

        void Add(string line)
        {
            // Nothing in this class removes entries, so the list grows with every logged line.
            debugLogList.Add(line);
        }

        public void Init()
        {
            disabled.Clear();
        }

        public void To(string file, string msg)
        {
            Add("[" + file + "] " + msg);
            Debug.Log("[" + file + "] " + msg);
        }

        public void Trace(string file, string format, params object[] args)
        {
            if (disabled.Contains(file)) return;
            Add("[" + file + "] " + Format(format, args));
            Debug.Log("[" + file + "] " + Format(format, args));
        }

        public void Print(string format, params object[] args)
        {
            Add(Format(format, args));
            Debug.Log(Format(format, args));
        }

        public void Error(string file, string format, object[] args)
        {
            Add("[" + file + "] " + Format(format, args));
            Debug.LogError("[" + file + "] " + Format(format, args));
        }

        public void EnableTrace(string file, bool enable)
        {
            if (enable) disabled.Remove(file); else disabled.Add(file);
        }

        static string Format(string format, object[] args)
        {
            // With no args the format is used verbatim, so braces need no escaping; otherwise
            // string.Format applies and a bad placeholder throws FormatException.
            return args == null || args.Length == 0 ? format : string.Format(format, args);
        }
    }
}
