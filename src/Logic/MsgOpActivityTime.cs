using Logic.LPC;

namespace Logic
{
    /// <summary>
    /// 运营活动：time 活动号到 ({开始, 结束})，menu 活动号到菜单名，panel 活动号到 ({奖励项, 标题, 说明, 宣传图地址})
    /// </summary>
    public class MsgOpActivityTime : MsgHandler
    {
        public string GetName()
        {
            return "msg_op_activity_time";
        }

        public void Go(LPCValue para)
        {
            ActivityM.OpActivitysTime = para.AsMapping["time"];
            ActivityM.OpActivitysMenu = para.AsMapping["menu"];
            ActivityM.OpActivitysPanel = para.AsMapping["panel"];
        }
    }
}
