/*
 * Accepts the compose-pet message by name and ignores its payload.
 */
using Logic.LPC;
 
namespace Logic
{
	public class MsgNotifyComposePet : MsgHandler
	{
		public string GetName()
		{
			return "MSG_NOTIFY_COMPOSE_PET";
		}

		public void Go(LPCValue para)
		{
		
		}
	}
}
