/*
 * Moves the object with the given rid to the given position string. Unknown rids are ignored.
 */
using Logic.LPC;
using Net;

namespace Logic
{
	public class MsgNotifyPosUpdated : MsgHandler
	{
		public string GetName()
		{
			return "msg_notify_pos_updated";
		}

		public void Go(LPCValue para)
		{
			LPCMapping map = para.AsMapping;
			string pos = map["pos"].AsString;
			string rid = map["rid"].AsString;
			Property p = Rid.FindObjectByRid(rid);
			if (p == null) {
				return;
			}
			p.move.SetPos(pos);
		}
	}
}
