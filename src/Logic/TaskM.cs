/*
 * Keeps task log entries from msg_task_log_update in a static mapping and merges each update by
 * task name. Init empties it, and GetTaskInfo returns one entry by name.
 */
using Logic.LPC;

namespace Logic
{
    /// <summary>
    /// 任务：msg_task_log_update 送来 任务名 → 任务数据（state、step ……），任务名如 "newbie@rid"
    /// </summary>
    public static class TaskM
    {
        static LPCMapping tasks = new LPCMapping();

        public class TaskLogUpdate : MsgHandler
        {
            public string GetName()
            {
                return "msg_task_log_update";
            }

            public void Go(LPCValue para)
            {
                if (para == null || !para.IsMapping)
                    return;
                foreach (object k in para.AsMapping.Keys)
                    tasks[k] = para.AsMapping[k];
            }
        }

        public static void Init()
        {
            tasks = new LPCMapping();
        }

        public static LPCValue GetTaskInfo(string name)
        {
            return tasks[name];
        }
    }
}
