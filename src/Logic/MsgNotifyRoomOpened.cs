/*
 * Traces the opened room, has InstanceM open it, then calls PhoneCache's InstanceMonster.
 */
using Logic.LPC;
using Net;

namespace Logic
{
	public class MsgNotifyRoomOpened : MsgHandler
	{
		public string GetName()
		{
			return "msg_notify_room_opened";
		}

		public void Go(LPCValue para)
		{
			App.log.Trace("MsgNotifyRoomOpened.cs", "副本房间打开了: {0}", para.ToString());
			InstanceM.OpenRoom(para);
			PhoneCache.instance.InstanceMonster();
		}
	}
}
