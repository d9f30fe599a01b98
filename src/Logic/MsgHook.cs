using Logic.LPC;

namespace Logic
{
    /// <summary>
    /// 消息处理完后的回调
    /// </summary>
    public delegate void MsgHook(string cmd, LPCValue para);
}
