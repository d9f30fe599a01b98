/*
 * Contract for server message handlers: GetName gives the message name and Go receives its
 * payload.
 */
using Logic.LPC;

namespace Logic
{
    /// <summary>
    /// 消息处理器：GetName给出它处理的消息，RegisterCmds按名字注册
    /// </summary>
    public interface MsgHandler
    {
        string GetName();

        void Go(LPCValue para);
    }
}
