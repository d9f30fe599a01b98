using System.Collections.Generic;
using UnityEngine;

namespace Logic
{
    /// <summary>
    /// 日志：写到Unity的Debug日志；Trace可以按文件关闭
    /// </summary>
    public class LogImpl : Log
    {
        HashSet<string> disabled = new HashSet<string>();

        public void Init()
        {
            disabled.Clear();
        }

        public void To(string file, string msg)
        {
            Debug.Log("[" + file + "] " + msg);
        }

        public void Trace(string file, string format, params object[] args)
        {
            if (disabled.Contains(file)) return;
            Debug.Log("[" + file + "] " + Format(format, args));
        }

        public void Print(string format, params object[] args)
        {
            Debug.Log(Format(format, args));
        }

        public void Error(string file, string format, object[] args)
        {
            Debug.LogError("[" + file + "] " + Format(format, args));
        }

        public void EnableTrace(string file, bool enable)
        {
            if (enable) disabled.Remove(file); else disabled.Add(file);
        }

        static string Format(string format, object[] args)
        {
            return args == null || args.Length == 0 ? format : string.Format(format, args);
        }
    }
}
