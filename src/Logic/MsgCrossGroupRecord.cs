/*
 * Handles msg_cross_group_record by passing the whole payload to CrossWarM.SetCrossRecord.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgCrossGroupRecord : MsgHandler
	{
		public string GetName()
		{
			return "msg_cross_group_record";
		}

		public void Go(LPCValue para)
		{
			CrossWarM.SetCrossRecord(para);
		}
	}
}
