/*
 * Handles MSG_GAMBLE_LIST by storing the list and costs in InstanceM, then refreshing
 * InstanceRaffleUI when it is open and the list is non-empty.
 */
using Logic.LPC;

namespace Logic
{
	// 副本抽奖列表：bonus_info 十个奖励（选中的 selected 为 1），cost_info 每次抽的花费，mop_bonus 扫荡得到的奖励
	public class MsgGambleList : MsgHandler
	{
		public string GetName()
		{
			return "MSG_GAMBLE_LIST";
		}

		public void Go(LPCValue para)
		{
			InstanceM.SetGambleList(para);
			InstanceM.SetGambleCost(para);
			InstanceRaffleUI ui = InstanceRaffleUI.instance;
			// 空的列表：还没有，界面接着等（InstanceRaffleUI 打开时也这样看）
			if (ui == null || InstanceM.GetGambleList().AsMapping.Count == 0)
				return;
			// 打开时在等列表：界面像打开时有了列表那样刷新（抽奖按钮、花费），它那时藏起了抽奖按钮
			bool waited = ui.waiting.activeSelf;
			// waited is read before this call, so it reflects whether the waiting object was shown
			// when the list arrived.
			ui.SetWaiting(false);
			if (ui.IsWaitUpdata || waited)
				ui.UpdataShow();
			else
				ui.loopCirle.ResetGambleList();
		}
	}
}
