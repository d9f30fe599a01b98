/*
 * Traces the received instance explore flag bits to the log, then passes the payload to InstanceM.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgNotifyInstanceExploreBits : MsgHandler
	{
		public string GetName()
		{
			return "msg_notify_instance_explore_bits";
		}

		public void Go(LPCValue para)
		{
			App.log.Trace("MsgNotifyInstanceExploreBits.cs", "取得副本标志位：{0}", para.ToString());
			InstanceM.SetExploreBits(para);
		}
	}
}
