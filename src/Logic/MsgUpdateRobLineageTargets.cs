/*
 * Stores the whole payload, unparsed, in LineageChipM.robLineageTarget. It replaces the previous
 * value each time this message arrives.
 */
using Logic.LPC;

namespace Logic
{
    /// <summary>
    /// 可掠夺血统碎片的对手（target_list）和已掠夺次数（rob_count），LineageChipM 和 RobLineage 读取
    /// </summary>
    public class MsgUpdateRobLineageTargets : MsgHandler
    {
        public string GetName()
        {
            return "msg_update_rob_lineage_targets";
        }

        public void Go(LPCValue para)
        {
            LineageChipM.robLineageTarget = para;
        }
    }
}
