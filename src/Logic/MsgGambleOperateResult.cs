/*
 * Handles MSG_GAMBLE_OPERATE_RESULT by recording rid on InstanceRaffleUI, only when the UI is open
 * and rid is present.
 */
using Logic.LPC;

namespace Logic
{
	// 抽奖结果：oper、oper_info（抽中的格子），抽中装备时 rid 是它的 rid
	public class MsgGambleOperateResult : MsgHandler
	{
		public string GetName()
		{
			return "MSG_GAMBLE_OPERATE_RESULT";
		}

		public void Go(LPCValue para)
		{
			if (InstanceRaffleUI.instance != null && para.AsMapping["rid"] != null)
				InstanceRaffleUI.instance.curRid = para.AsMapping["rid"].AsString;
		}
	}
}
