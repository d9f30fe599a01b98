/*
 * Moves the player's model to the first arrest point of the room given in rno, after cancelling
 * any walk in progress.
 */
using Logic.LPC;
using Net;

namespace Logic
{
	public class MsgNotifyInstanceTransport : MsgHandler
	{
		public string GetName()
		{
			return "msg_notify_instance_transport";
		}

		public void Go(LPCValue para)
		{
			int nowRno = para.AsMapping ["rno"].AsInt;
			InstanceUserMoveController.instance.CancelWalk ();
			CharModel model = CharModel.FindModel (ME.GetRid ());
			// The parent transform is moved, not the model's own transform.
			model.transform.parent.transform.position = InstanceArrestPoint.GetPoints(nowRno) [0];
		}
	}
}
