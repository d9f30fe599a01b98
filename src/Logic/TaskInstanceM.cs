/*
 * Caches each room's monster data for task instances, keyed by room number, as sent by
 * msg_taskinstance_monsters. It answers which monster blocks a room and whether a room was already
 * fought. The instance kind comes from the current room's task_instance field in AroundM. Updates
 * merge into the cache, so Clear is needed to drop rooms left from an earlier instance.
 */
using System.Collections.Generic;
using Logic.LPC;

namespace Logic
{
    /// <summary>
    /// 任务副本（深渊、押镖、宝藏……）：当前房间的 current_room/task_instance 是副本类型；
    /// msg_taskinstance_monsters 送来 房间号 → 房间里看得见的怪物（或宝物），打过的 fighted 为 1；
    /// 房间的 pre_rno 是要先打掉哪个房间的怪才能进这个房间
    /// </summary>
    public static class TaskInstanceM
    {
        static Dictionary<int, Dbase> visible = new Dictionary<int, Dbase>();

        public class TaskInstanceMonsters : MsgHandler
        {
            public string GetName()
            {
                return "msg_taskinstance_monsters";
            }

            public void Go(LPCValue para)
            {
                if (para == null || !para.IsMapping)
                    return;
                foreach (var rno in para.AsMapping.Keys)
                {
                    // Room keys are converted to int, and a later message for the same room
                    // replaces its data.
                    visible[System.Convert.ToInt32(rno)] = new Dbase(para.AsMapping[rno]);
                }
            }
        }

        static string Kind
        {
            // This is an empty string outside any instance, which is what IsInTaskInstance checks
            // for.
            get { return AroundM.dbase.Query<string>("current_room/task_instance", string.Empty); }
        }

        public static void Clear() { visible.Clear(); }

        public static bool IsInTaskInstance() { return Kind != string.Empty; }

        public static bool IsInEscortInstance() { return Kind == "escort"; }

        public static bool IsTreasureInstanceRoom() { return Kind == "treasure"; }

        public static Dbase GetVisibleData(int rno)
        {
            Dbase d;
            return visible.TryGetValue(rno, out d) ? d : null;
        }

        // 挡着这个房间的怪：pre_rno 房间的怪还没打时是它，否则是房间自己的
        public static Dbase GetPreMonster(int rno)
        {
            Dbase d = GetVisibleData(rno);
            Dbase pre = d == null ? null : GetVisibleData(d.Query<int>("pre_rno"));
            // Room 5 with pre_rno 3 returns room 3's data while room 3 has fighted 0, and returns
            // room 5's data once room 3 has fighted 1.
            return pre != null && pre.Query<int>("fighted") == 0 ? pre : d;
        }

        // 这个房间已经进去打过了
        public static bool CheckEnter(int rno)
        {
            Dbase d = GetVisibleData(rno);
            return d != null && d.Query<int>("fighted") != 0;
        }
    }
}
