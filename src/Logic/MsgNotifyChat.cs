/*
 * Handles msg_chat by passing each payload unchanged to ChatRoomM.AddMessage, which keeps it for
 * the chat screen.
 */
using Logic.LPC;

namespace Logic
{
    /// <summary>
    /// 聊天消息（type 频道，sender_name，message）：记进聊天室，聊天界面从 ChatRoomM 读
    /// </summary>
    public class MsgNotifyChat : MsgHandler
    {
        public string GetName()
        {
            return "msg_chat";
        }

        public void Go(LPCValue para)
        {
            ChatRoomM.AddMessage(para);
        }
    }
}
