/*
 * Stores an all-user compensation payload in ActivityM and marks the reward type as AllUser.
 */
using Logic.LPC;

namespace Logic
{
	public class MsgNotifyAllUserCompensateInfo : MsgHandler
	{
		public string GetName()
		{
			return "MSG_NOTIFY_ALL_USER_COMPENSATE_INFO";
		}

		public void Go(LPCValue para)
		{
			// While the type is already AllUser, any payload replaces the stored one. Otherwise
			// only a non-empty compensate_info mapping is accepted.
			if (ActivityM.rewardType != "AllUser") {
				if (para == null ||
					para.IsMapping == false ||
					(para.AsMapping ["compensate_info"] == null) ||
					para.AsMapping ["compensate_info"].IsMapping == false ||
					para.AsMapping ["compensate_info"].AsMapping.Count == 0) {
					return;
				}
			}
			ActivityM.sysCompensationReward = para;
			ActivityM.rewardType = "AllUser";
		}
	}
}
