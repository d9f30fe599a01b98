/*
 * Only logs a failed instance-room entry with its payload. No state changes.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgNotifyEnterRoomFail : MsgHandler
	{
		public string GetName()
		{
			return "msg_notify_enter_room_fail";
		}

		public void Go(LPCValue para)
		{
			App.log.Print("进入副本失败：{0}", para.ToString());
		}
	}
}
