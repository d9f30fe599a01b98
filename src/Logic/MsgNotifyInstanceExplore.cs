/*
 * Clears the instance exploration state for the room number given in rno.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgNotifyInstanceExplore : MsgHandler
	{
		public string GetName()
		{
			return "msg_notify_instance_explore";
		}

		public void Go(LPCValue para)
		{
			InstanceM.ClearExplore(para.AsMapping["rno"].AsInt);
		}
	}
}
