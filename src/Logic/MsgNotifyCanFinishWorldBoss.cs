/*
 * Updates whether the world boss can be supplemented. Any non-zero value enables it, and a missing
 * key leaves it unchanged.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgNotifyCanFinishWorldBoss : MsgHandler
	{
		public string GetName()
		{
			return "MSG_NOTIFY_CAN_FINISH_WORLD_BOSS";
		}

		public void Go(LPCValue para)
		{
			if (para.AsMapping ["can_finish_world_boss"] != null) {
				WorldBossManager.canSupplement = para.AsMapping ["can_finish_world_boss"].AsInt == 0 ? false : true;
			}
		}
	}
}
