/*
 * One-shot timers on Unity's real time. Creating a timer registers it, and Update, run once per
 * frame, fires each due timer once and removes it. A named timer replaces any earlier timer with
 * the same name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Logic
{
    /// <summary>
    /// 定时器：到时执行一次任务；同名的定时器只保留最新的一个
    /// </summary>
    public class Timer
    {
        static long lastId;
        static List<Timer> timers = new List<Timer>();

        /// <summary>
        /// Ids increase with each timer created.
        /// </summary>
        public readonly long id = ++lastId;
        public readonly string name;
        float time;
        Task task;

        public Timer(string name, float seconds, Task task)
        {
            this.name = name;
            this.task = task;
            // realtimeSinceStartup does not scale with Time.timeScale, so timers run even while
            // the game is paused.
            time = Time.realtimeSinceStartup + seconds;
            // The old timer of that name is deleted before this one is added, so the new one is
            // not removed. A null or empty name allows any number of timers.
            if (!string.IsNullOrEmpty(name)) Delete(name);
            timers.Add(this);
        }

        public static void Delete(string name)
        {
            timers.RemoveAll(t => t.name == name);
        }

        // 每帧由Scheduler驱动
        public static void Update()
        {
            foreach (Timer t in timers.ToArray())
            {
                // The loop runs over a copy so tasks can add or delete timers. A failed Remove
                // means an earlier task in this pass deleted the timer, so it does not fire.
                if (t.time > Time.realtimeSinceStartup || !timers.Remove(t)) continue;
                t.task.Go();
            }
        }
    }
}
