/*
 * Handles msg_evocation_info_new by keeping the whole payload in EvocationM.evocationNew.
 */
using Logic.LPC;

namespace Logic
{
    /// <summary>
    /// 新版招魂的结果（attrib、fast_mode、evocation_info），EvocationNew 收到后显示
    /// </summary>
    public class MsgEvocationInfoNew : MsgHandler
    {
        public string GetName()
        {
            return "msg_evocation_info_new";
        }

        public void Go(LPCValue para)
        {
            EvocationM.evocationNew = para;
        }
    }
}
