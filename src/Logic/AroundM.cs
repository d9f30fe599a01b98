/*
 * Records the room the player enters in a shared Dbase under current_room. The handler is
 * registered for MSG_ENTER_ROOM in Init. When the new room is outside a task instance, the handler
 * also clears the task-instance data.
 */
using Logic.LPC;

namespace Logic
{
    /// <summary>
    /// 周围：当前房间的数据（current_room）；进入房间的消息先由它记下，再交给登记的回调
    /// </summary>
    public static class AroundM
    {
        public static Dbase dbase = new Dbase();

        class EnterRoom : MsgHandler
        {
            public string GetName()
            {
                return "msg_enter_room";
            }

            public void Go(LPCValue para)
            {
                // The room is stored before the task-instance check runs.
                dbase.Set("current_room", para);
                // 出了任务副本：这次看到的怪物随之作废，下次进来以服务器的为准
                if (!TaskInstanceM.IsInTaskInstance())
                    TaskInstanceM.Clear();
            }
        }

        public static void Init()
        {
            // Must run before room messages arrive, or current_room is never updated.
            MsgM.RegisterAgent(MsgM.MsgID("MSG_ENTER_ROOM"), new EnterRoom());
        }
    }
}
